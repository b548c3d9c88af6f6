using UnityEngine;

public class FuelTank : RocketPart {

    public float capacity = 10f;

	// Use this for initialization
	new void Start () {
        base.Start();
        // Adds capacity to the rocket's maxFuel, so the parent must be set before Start runs.
        r.maxFuel += capacity;
	}
}
