/*
 * A cargo part that is tinted by its type once it has joined the rocket through the base Start.
 */
using UnityEngine;

public class Cargo : RocketPart
{

    public CargoTypes type;

    /// <summary>
    /// The order matters, because OrderHandler casts each type to an int (Beer 0 through Tea 4) and
    /// compares it with an order's part indices.
    /// </summary>
    public enum CargoTypes
    {
        Beer,
        UsedNappies,
        Food,
        Garbage,
        Tea
    }

    // Use this for initialization
    new void Start()
    {
        // This attaches the part to its parent rocket before anything else runs; the new Start
        // hides the base one, so it must be called here.
        base.Start();

        switch (type)
        {
            case CargoTypes.Beer:
                renderer.material.color = Color.red;
                break;
            case CargoTypes.UsedNappies:
                renderer.material.color = Color.blue;
                break;
            case CargoTypes.Food:
                renderer.material.color = Color.yellow;
                break;
            case CargoTypes.Garbage:
                renderer.material.color = Color.green;
                break;
            case CargoTypes.Tea:
                renderer.material.color = Color.white;
                break;
        }
    }
}
