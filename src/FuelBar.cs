using UnityEngine;

public class FuelBar : MonoBehaviour
{
    GameManager gm;
    Rect rect;
    public bool maxFuel = false;

    // Use this for initialization
    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // pixelInset is a struct, so it is copied, edited and assigned back.
        rect = guiTexture.pixelInset;
        // Width in pixels equals fuel units, e.g. 30 fuel gives a 30 px bar.
        if (maxFuel)
            rect.width = gm.activeRocket.maxFuel;
        else
            rect.width = gm.activeRocket.totalFuel;
        guiTexture.pixelInset = rect;
    }
}
