/*
 * Shows a preview of the selected part by swapping the mesh on its first child. The mesh array is
 * indexed the same way as GameManager.parts.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class PartPlacer : MonoBehaviour
{
    public Mesh[] partMeshes;
    [HideInInspector]
    public int activePart;

    public void ChangeMesh(int newPartIndex)
    {
        activePart = newPartIndex;
        // The mesh goes on child 0, the same child whose rotation GameManager resets.
        transform.GetChild(0).GetComponent<MeshFilter>().mesh = partMeshes[activePart];
    }
}
