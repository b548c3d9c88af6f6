using UnityEngine;

public class WalletDisplay : MonoBehaviour {
    GameManager gm;

	// Use this for initialization
	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	// Update is called once per frame
	void Update () {
        // Reads the wallet each frame, so it can show negative values after overspending.
        guiText.text = "$" + gm.wallet;
	}
}
