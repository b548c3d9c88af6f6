using UnityEngine;

public class ActivePartDisplay : MonoBehaviour {

    GameManager gm;
    
	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
	    // Reads the selected part from the GameManager every frame, so it follows scroll-wheel and
	    // icon changes.
	    guiText.text = gm.ActivePart().name + "\n$" + gm.ActivePart().cost;
	}
}
