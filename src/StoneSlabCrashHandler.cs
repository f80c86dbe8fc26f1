/*
 * Plays the particle system indexed by a life value along with a sound, then destroys its own
 * GameObject 1.5 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;

public class StoneSlabCrashHandler : MonoBehaviour, IWidget
{
    public ParticleSystem[] particles;

    public void DoDataExchange()
    {
    }

    public void Play(int life)
    {
        StartCoroutine(StartAnimation(life));
    }

    IEnumerator StartAnimation(int life)
    {
        // A negative life ends the coroutine at once, with no effect, sound or Destroy; life must
        // be below particles.Length.
        if (life < 0)
        {
            yield break;
        }

        particles[life].Play();
     
        BMSoundHelper.Play("stoneslab", false, 1f);

        yield return new WaitForSeconds(1.5f);
        Debugger.Assert(this != null, "NormalCrashHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
