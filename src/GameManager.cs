/*
 * Runs part placement and the player's money. Each frame it casts a ray from the mouse: clicking a
 * rocket-tagged collider buys the selected part and attaches it to the active rocket, while
 * hovering moves a preview placer there. The scroll wheel cycles the selected part. Rockets
 * replace activeRocket through SpawnNewRocket, and other scripts read and change wallet.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public RocketManager rocketPrefab;
    public RocketPart[] parts;
    public PartPlacer placer;
    public AudioClip moneyChaChing;

    [HideInInspector]
    public int activePart = 0;
    [HideInInspector]
    public RocketManager activeRocket;

    Ray ray;
    RaycastHit hit;
    RocketPart temp;
    bool wheelScrolled = false;
    bool canCreate = true;
    private int _wallet = 75000;
    /// <summary>
    /// Only an increase plays the cash sound, so spending stays silent.
    /// </summary>
    public int wallet
    {
        get { return _wallet; }
        set
        {
            if (value > _wallet)
                audio.PlayOneShot(moneyChaChing);
            _wallet = value;
        }
    }

    // Use this for initialization
    void Start()
    {
        activeRocket = GameObject.Find("BasicRocket").GetComponent<RocketManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (canCreate)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.tag == "Rocket")
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // The parent is set in the same frame as Instantiate and before the part's
                        // Start runs, which is what lets RocketPart.Start find the RocketManager
                        // on its parent.
                        temp = Instantiate(parts[activePart], hit.point, Quaternion.identity) as RocketPart;
                        temp.transform.parent = activeRocket.transform;
                        // This pushes the part one unit outward along the line from the clicked
                        // object's centre through the hit point, so it sits against the surface.
                        temp.transform.position += (temp.transform.position - hit.transform.position).normalized;
                        // Zeroing z keeps every part in the rocket's flat plane.
                        temp.transform.position = Vector3.Scale(temp.transform.position, new Vector3(1, 1, 0));
                        wallet -= temp.cost;
                        audio.Play();
                    }
                    else
                    {
                        // Moving halfway each frame smooths the preview instead of snapping it.
                        placer.transform.position = Vector3.Lerp(placer.transform.position, hit.point, 0.5f);

                        placer.transform.forward = (hit.point - hit.transform.position);
                        placer.transform.position = Vector3.Scale(placer.transform.position, new Vector3(1, 1, 0));
                        // Child rotation is reset to world zero so the preview mesh stays upright,
                        // whichever way the parent faces.
                        placer.transform.GetChild(0).transform.eulerAngles = Vector3.zero;
                        placer.ChangeMesh(activePart);
                    }
                }
                else
                    placer.transform.position = Vector3.Lerp(placer.transform.position, Vector3.down * 5, 0.5f);
            }
            else
                placer.transform.position = Vector3.Lerp(placer.transform.position, Vector3.down * 5, 0.5f);
        }

        // The 0.09 threshold ignores tiny wheel noise. The wheelScrolled latch allows one step per
        // scroll motion until the wheel settles again, and the index wraps, so scrolling up from
        // the last part selects part 0.
        if (Mathf.Abs(Input.GetAxis("Mouse ScrollWheel")) > 0.09f)
        {
            if (!wheelScrolled)
            {
                wheelScrolled = true;
                if (Input.GetAxis("Mouse ScrollWheel") > 0)
                    activePart++;
                else
                    activePart--;
                if (activePart >= parts.Length)
                    activePart = 0;
                else if (activePart < 0)
                    activePart = parts.Length - 1;
            }
        }
        else
            wheelScrolled = false;

        if (Input.GetKeyDown(KeyCode.Escape))
            Application.LoadLevel("menu");
    }

    public RocketPart ActivePart()
    {
        return parts[activePart];
    }

    /// <summary>
    /// A launching rocket calls this by name through Invoke.
    /// </summary>
    public void SpawnNewRocket()
    {
        activeRocket = Instantiate(rocketPrefab, Vector3.zero, Quaternion.identity) as RocketManager;
    }
}
