/*
 * Shows one message at a time for four seconds and fades it out. The state is static, so any
 * script can call Set without holding a reference.
 */
using UnityEngine;

public class MessageText : MonoBehaviour
{
    static string message;
    static float timeout;
    Color orange;

    void Start()
    {
        orange = guiText.font.material.color;
    }

    void Update()
    {
        if (timeout > 0)
        {
            guiText.enabled = true;
            guiText.text = message;
            timeout -= Time.deltaTime;
            // Color.Lerp clamps its fraction to 0–1, so the text stays fully visible for the first
            // three seconds and fades over the last one; at 0.5 seconds left it is halfway to
            // clear.
            guiText.font.material.color = Color.Lerp(Color.clear, orange, timeout);
        }
        else
        {
            guiText.enabled = false;
            // Restores the color taken at Start after the fade has changed it.
            guiText.font.material.color = orange;
        }
    }

    public static void Set(string msg)
    {
        message = msg;
        timeout = 4f;
    }
}
