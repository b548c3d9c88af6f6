/*
 * Shows the highest altitude reached so far, which rockets write into the shared static field.
 */
using UnityEngine;

public class AltitudeDisplay : MonoBehaviour {
    public static int alt;

    void Update()
    {
        guiText.text = "Record Alt: " + alt + "m";
    }
}
