/*
 * Plays a Spine open or close animation while the trap object is hidden, then shows the trap again
 * and hands this object to BMPool.Abandon instead of destroying it. Reset first clears all tracks
 * and restores the setup pose, so a reused instance does not carry over an old animation.
 */
using System.Collections;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using UnityEngine;
using Spine.Unity;

public class TrapPoolHandler : BMRecycler
{
    public SkeletonAnimation trapAni;
    
    public void DoDataExchange()
    {

    }

    public void Play(GameObject trap, bool isOpen)
    {
        StartCoroutine(StartAnimation(trap, isOpen));
    }

    IEnumerator StartAnimation(GameObject trap, bool isOpen)
    {
        Reset();

        // The trap stays hidden for 0.167 seconds while the animation plays in its place.
        trap.SetActive(false);

        trapAni.state.SetAnimation(0, isOpen ? "ani_trap_open" : "ani_trap_close", false);

        yield return new WaitForSeconds(0.167f);

        trap.SetActive(true);

        Debugger.Assert(this != null, "TrapHandler == null");
        if( this != null )
        {
            BMPool.Abandon(gameObject);
        }
    }

    void Reset()
    {
        trapAni.state.ClearTracks();
        trapAni.skeleton.SetToSetupPose();
    }

}
