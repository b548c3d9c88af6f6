/*
 * Shakes this object, meant for the main camera, around the position it had at Start. Shake sets a
 * duration and strength, and Update then jitters the position until the timer runs out.
 */
using System;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    bool shake;
    float time, timer;
    float intensity;
    Vector3 pos;

    // Use this for initialization
    void Start()
    {
        pos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (shake)
        {
            // The offset is scaled by the time left, so the shake fades linearly to nothing; with
            // t = 2 and i = 0.1, the first frame moves up to 0.2 units.
            transform.position = pos + UnityEngine.Random.insideUnitSphere * intensity * timer;
            timer -= Time.deltaTime;

            if (timer < 0f)
                shake = false;
        }
    }

    public void Shake(float t, float i)
    {
        time = t;
        timer = time;
        intensity = i;
        shake = true;
    }
}
