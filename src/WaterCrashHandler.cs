/*
 * Plays one particle system and destroys its own GameObject 1.5 seconds later from a coroutine
 * started by Play.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;

public class WaterCrashHandler : MonoBehaviour, IWidget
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

        yield return new WaitForSeconds(1.5f);

        // Unity's overloaded null test becomes true once this component is destroyed, and Destroy
        // is then skipped.
        Debugger.Assert(this != null, "WaterCrashHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
