/*
 * Plays one particle system and destroys its own GameObject one second later, a shorter wait than
 * the 1.5 seconds used by the other crash handlers.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;

public class TimeBombOverHandler : MonoBehaviour, IWidget
{
    public ParticleSystem particle;

    public void DoDataExchange()
    {
    }

    public void Play()
    {
        StartCoroutine(StartAnimation());
    }

    IEnumerator StartAnimation()
    {
        particle.Play();

        yield return new WaitForSeconds(1.0f);
        Debugger.Assert(this != null, "TimeBombOverHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
