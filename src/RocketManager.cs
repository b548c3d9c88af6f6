/*
 * Controls one rocket from building to its end. Before launch the rocket is kinematic and full of
 * fuel. Prelaunch schedules a countdown and Launch, which frees the body, fires every thruster and
 * asks the GameManager for the next rocket. In flight it applies the shared wind, pays out at peak
 * altitude, shows its own camera inset above 11 m, checks the order once, and burns fuel until the
 * thrusters stop and it destroys itself. It shares records and messages through the static Stats,
 * AltitudeDisplay and MessageText.
 */
using UnityEngine;

public class RocketManager : MonoBehaviour
{
    [HideInInspector]
    public float totalFuel;
    [HideInInspector]
    public float maxFuel;

    int countdown = 3;
    bool launching, launched, postlaunch, maxalt;
    Camera myCam;
    Color skyColor;
    Vector3 windAdder;

    GameManager gm;
    OrderHandler oh;

    // Use this for initialization
    void Start()
    {
        // The rocket stays still while parts are added; Launch releases it.
        rigidbody.isKinematic = true;

        myCam = GetComponentInChildren<Camera>();
        myCam.enabled = false;
        skyColor = myCam.backgroundColor;
        // A camera with higher depth draws later, so the newest rocket's view appears on top of
        // older ones.
        myCam.depth = Time.time * 0.001f;

        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        oh = GameObject.Find("OrderHandler").GetComponent<OrderHandler>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only x and z are replaced by the wind; the y part of the force is kept.
        windAdder = constantForce.relativeForce;
        windAdder.x = WindSock.wind.x * .02f;
        windAdder.z = WindSock.wind.z * .02f;
        constantForce.relativeForce = windAdder;

        if (AltitudeDisplay.alt < transform.position.y)
        {
            AltitudeDisplay.alt = (int)transform.position.y;
        }

        if (launched)
        {
            // The first frame of falling marks the peak. It pays 20 per whole metre, so a peak of
            // 150.8 m earns 3,000.
            if (rigidbody.velocity.y < 0 && !maxalt)
            {
                maxalt = true;
                gm.wallet += (int)transform.position.y * 20;
                if (Stats.SetTopWallet(gm.wallet))
                    MessageText.Set("New wallet record: $" + gm.wallet);
                SetAltRecord();
            }
            if (transform.position.y > 11)
            {
                myCam.enabled = true;
                Rect r = myCam.rect;
                // The inset follows the rocket sideways; at x = 10 it starts at 0.525 of the
                // screen width, clamped to 0–0.85.
                r.x = Mathf.Clamp(.425f + transform.position.x * .01f, 0f, .85f);
                myCam.rect = r;
                // The sky darkens with height and reaches black at 1,000 m; at 500 m it is
                // halfway.
                myCam.backgroundColor = Color.Lerp(skyColor, Color.black, transform.position.y * 0.001f);
                myCam.transform.eulerAngles = Vector3.zero;
                // The postlaunch flag makes the order check run only once per flight.
                if (!postlaunch)
                {
                    postlaunch = true;
                    oh.CheckOrder();
                }
            }
            else if (transform.position.y < 10) // To prevent a pop
            {
                myCam.enabled = false;
            }

            // Once the fuel is set to zero, neither branch runs again, so the thrusters are shut
            // off and Destroy is scheduled a single time.
            if (totalFuel < 0) // running out of fuel
            {
                totalFuel = 0f; // just to stop negative numbers
                foreach (Thruster thr in GetComponentsInChildren<Thruster>())
                {
                    thr.Off();
                }
                Debug.Log(rigidbody.velocity.y);
                // Destruction waits 5 seconds plus the vertical speed, so a rocket still rising
                // lasts longer, and one falling at 5 m/s or faster goes at once.
                Invoke("Destroy", 5 + rigidbody.velocity.y);
            }
            else if (totalFuel > 0)
            {
                // Fuel drains one unit per second for each thruster; four thrusters use 4 units a
                // second.
                totalFuel -= Time.deltaTime * GetComponentsInChildren<Thruster>().Length;
            }
        }
        else // Keep the meter in the GreenZone before launch (in case of any parts that dim that meter)
            totalFuel = maxFuel;
        if (Input.GetKey(KeyCode.Space) && !launching) // If I want to test launch quickly
        {
            Prelaunch();
        }
    }

    /// <summary>
    /// Shows 3, 2, 1 over the three scheduled calls.
    /// </summary>
    void Beep()
    {
        audio.Play();
        MessageText.Set(countdown.ToString());
        countdown--;
    }

    void Launch()
    {
        if (!launched)
        {
            launched = true;
            rigidbody.isKinematic = false;

            int thrusters = 0;
            MessageText.Set("");
            countdown = 3;
            // Spawn a new rocket
            GameObject.Find("GameManager").GetComponent<GameManager>().Invoke("SpawnNewRocket", 5f);

            foreach (Thruster thr in GetComponentsInChildren<Thruster>())
            {
                thr.On();
                thrusters++;
            }

            // Integer division makes the shake grow in steps; with 8 thrusters it lasts min(1 + 2,
            // 3) = 3 seconds at intensity 0.1 + 2 × 0.01 = 0.12.
            Camera.main.GetComponent<CameraShake>().Shake(Mathf.Min(1 + thrusters / 4, 3), Mathf.Min(0.1f + thrusters / 3 * 0.01f, 3));
        }
    }

    /// <summary>
    /// Invoke reaches this method by its name. The call inside takes an argument, so it resolves to
    /// the engine's Object.Destroy.
    /// </summary>
    void Destroy()
    {
        SetAltRecord();
        Destroy(gameObject);
    }

    public void Prelaunch() // For Obj Button Handler
    {
        // The launching flag makes repeated clicks or Space presses schedule the countdown only
        // once.
        if (!launching)
        {
            launching = true;
            Invoke("Beep", 0.1f);
            Invoke("Beep", 0.6f);
            Invoke("Beep", 1.1f);
            Invoke("Launch", 1.6f);
        }
    }

    void SetAltRecord()
    {
        Debug.Log("Trying to set new altitude record...");
        if (Stats.SetHighestRocket(transform.position.y))
        {
            MessageText.Set("New Altitude Record: " + (int)transform.position.y + "m");
        }
        else
            Debug.Log("The record was not broken.");
    }
}
