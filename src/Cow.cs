/*
 * Plays an eating animation from a random point and moos at random intervals, using a random clip
 * each time.
 */
using System;
using UnityEngine;

public class Cow : MonoBehaviour {
    public AudioClip[] moos;

    void Start()
    {
        // The random start time keeps several cows from animating in step.
        animation["EAT2"].time = UnityEngine.Random.Range(0f, 5f);
        Invoke("Moo", UnityEngine.Random.Range(5, 40));
    }
    void Moo()
    {
        audio.PlayOneShot(moos[UnityEngine.Random.Range(0, moos.Length)]);
        // Moo schedules itself again, so it repeats every 10 to 49 whole seconds.
        Invoke("Moo", UnityEngine.Random.Range(10, 50));
    }
}
