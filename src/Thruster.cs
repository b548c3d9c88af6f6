/*
 * An engine part that pushes up along its own local y axis. It stays idle after Start until the
 * rocket calls On at launch and Off when fuel runs out, and each call switches force, particles
 * and sound together.
 */
using UnityEngine;

public class Thruster : RocketPart
{
    public float thrust;
    public AudioClip rocketLoop;
    public AudioClip rocketStop;
    private Vector3 totalThrust;
    private ParticleSystem[] emitters;

    // Use this for initialization
    new void Start()
    {
        base.Start();
        totalThrust = new Vector3(0, thrust, 0);
        // The force component is added here and stays at zero until On runs.
        gameObject.AddComponent<ConstantForce>();
        emitters = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem emitter in emitters)
        {
            // The emitters are stopped until launch so exhaust does not show while the rocket is
            // being built.
            emitter.Stop();
        }
    }

    public void On()
    {
        foreach (ParticleSystem emitter in emitters)
        {
            emitter.Play();
        }
        constantForce.relativeForce = totalThrust;
        if (audio != null)
        {
            audio.Play();
            // This switches to the loop clip 0.1 seconds before the start clip ends, which avoids
            // a gap.
            Invoke("LoopSound", audio.clip.length - 0.1f);
        }
    }

    public void LoopSound()
    {
        audio.clip = rocketLoop;
        audio.Play();
    }

    public void Off()
    {
        foreach (ParticleSystem emitter in emitters)
        {
            emitter.Stop();
        }
        constantForce.relativeForce = Vector3.zero;
        if (audio != null)
        {
            // A start clip still playing must not hand over to the loop clip after shutdown.
            CancelInvoke("LoopSound");
            audio.clip = rocketStop;
            audio.loop = false;
            audio.Play();
        }
    }
}
