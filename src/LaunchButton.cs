/*
 * Starts the countdown of the current rocket when this object is clicked.
 */
using UnityEngine;

public class LaunchButton : MonoBehaviour {

    GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnMouseDown()
    {
        gm.activeRocket.Prelaunch();
    }
}
