using UnityEngine;

public class NoseCone : RocketPart {

	// Use this for initialization
	new void Start () {
        base.Start();
	}
}
