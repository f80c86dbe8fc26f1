/*
 * Plays either the death or the crack particle system, depending on isDeath, then destroys its own
 * GameObject 1.2 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using UnityEngine;

public class WoodCrashHandler : MonoBehaviour, IWidget
{
    public ParticleSystem crack;
    public ParticleSystem death;

    public void DoDataExchange()
    {

    }

    public void Play(bool isDeath)
    {
        StartCoroutine(StartAnimation(isDeath));
    }

    IEnumerator StartAnimation(bool isDeath)
    {
        // Only one system plays per call; isDeath true chooses death, and false chooses crack.
        if (isDeath)
        {
            death.Play();
        }
        else
        {
            crack.Play();
        }

        yield return new WaitForSeconds(1.2f);

        Debugger.Assert(this != null, "WoodCrashHandler  == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
