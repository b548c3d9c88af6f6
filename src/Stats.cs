/*
 * Holds the session records in static fields, which keeps them through level loads. Each setter
 * stores a value only if it beats the old one and reports whether it did. Update cycles the three
 * records on a text display every ten seconds and handles the menu keys.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
    static int topWallet, highestRocket, mostMissions;
    float t;

    public static bool SetTopWallet(int record)
    {
        if (record > topWallet)
        {
            topWallet = record;
            return true;
        }
        return false;
    }
    public static bool SetHighestRocket(float record)
    {
        if (record > highestRocket)
        {
            // Heights are stored as whole metres, while the comparison uses the raw float.
            highestRocket = (int)record;
            return true;
        }
        return false;
    }
    public static bool SetMostMissions(int record)
    {
        if (record > mostMissions)
        {
            mostMissions = record;
            return true;
        }
        return false;
    }

    public void Update()
    {
        t += Time.deltaTime;
        // The cycle shows the wallet for 0–3.3 seconds, the altitude up to 6.6, then the orders;
        // at t = 14.5 the remainder 4.5 shows altitude.
        if (t % 10 < 3.3f)
        {
            guiText.text = "Fattest Wallet: $" + topWallet;
        }
        else if (t % 10 < 6.6f)
        {
            guiText.text = "Highest Altitude: " + highestRocket + "m";
        }
        else
        {
            guiText.text = "Most Orders Fufilled: " + mostMissions;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
        else if (Input.anyKeyDown)
            Application.LoadLevel("game");
    }
}
