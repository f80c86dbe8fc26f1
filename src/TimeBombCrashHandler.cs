/*
 * Plays one particle system chosen by block color, then destroys its own GameObject 1.5 seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;

public class TimeBombCrashHandler : MonoBehaviour, IWidget
{
    public ParticleSystem[] particles;

    public void DoDataExchange()
    {
    }

    public void Play(BlockColor color)
    {
        StartCoroutine(StartAnimation(color));
    }

    IEnumerator StartAnimation(BlockColor _color)
    {
        // Values at or below NONE end the coroutine without playing anything or destroying the
        // object.
        if (_color <= BlockColor.NONE)
        {
            yield break;
        }

        // The index is the enum value minus one, so a color with value 1 plays particles[0].
        particles[(int)_color - 1].Play();

        yield return new WaitForSeconds(1.5f);
        Debugger.Assert(this != null, "TimeBombCrashHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
