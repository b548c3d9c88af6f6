/*
 * Selects part number partNum in the GameManager when this icon is clicked.
 */
using UnityEngine;

public class PartIcon : MonoBehaviour
{
    public int partNum;
    GameManager gm;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void OnMouseDown()
    {
        gm.activePart = partNum;
    }
}
