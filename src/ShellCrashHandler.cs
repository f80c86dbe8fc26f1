/*
 * Plays its particle system together with the sound named by the caller, then destroys its own
 * GameObject 1.5 seconds later from a coroutine started by Play.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using UnityEngine;

public class ShellCrashHandler : MonoBehaviour, IWidget
{
    public ParticleSystem particle;

    public void DoDataExchange()
    {

    }

    public void Play(string soundName)
    {
        StartCoroutine(StartAnimation(soundName));
    }

    IEnumerator StartAnimation(string soundName)
    {
        particle.Play();
        BMSoundHelper.Play(soundName, false, 1f);

        yield return new WaitForSeconds(1.5f);

        Debugger.Assert(this != null, "ShellCrashHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }
}
