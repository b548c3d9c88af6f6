using UnityEngine;

/// <summary>
/// An order banner: two cargo types, as indexes of Cargo.CargoTypes, and how many of each are
/// still wanted. OrderHandler sets oh and dest, and counts the quantities down in CheckOrder.
/// </summary>
public class OrderTag : MonoBehaviour
{
    [HideInInspector]
    public Vector3 dest;
    [HideInInspector]
    public OrderHandler oh;
    [HideInInspector]
    public int part1index, part2index, part1quantity, part2quantity;

    TextMesh[] quantities;

    // Use this for initialization
    void Start()
    {
        // Two different types: the second is offset from the first by 1 to length - 1, wrapping.
        part1index = Random.Range(0, oh.cargoIcons.Length);
        part2index = (part1index + Random.Range(1, oh.cargoIcons.Length)) % oh.cargoIcons.Length;
        part1quantity = Random.Range(1, 4);
        part2quantity = Random.Range(1, 4);

        Renderer[] icons = GetComponentsInChildren<Renderer>();
        icons[0].material.mainTexture = oh.cargoIcons[part1index];
        icons[1].material.mainTexture = oh.cargoIcons[part2index];
        quantities = GetComponentsInChildren<TextMesh>();
    }

    // Update is called once per frame
    void Update()
    {
        // Glides into its slot, as the placer glides to the cursor.
        transform.position = Vector3.Lerp(transform.position, dest, Time.deltaTime * 5);
        quantities[0].text = "x" + part1quantity;
        quantities[1].text = "x" + part2quantity;
    }

    public void Delete()
    {
        Destroy(gameObject);
    }
}
