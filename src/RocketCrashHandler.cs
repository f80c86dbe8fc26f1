/*
 * Plays a one-shot rocket blast along a column, a row or both from a board cell, then destroys its
 * own GameObject. Play starts a coroutine that does four things. It places four particle systems
 * at offsets set by the cell index. It tweens each one 15 cells along its axis over one second. It
 * chooses which ones to play from the BlockItem type and the useItem flag. Then it waits 1.5
 * seconds and calls Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using PriveLio.Diagnostics;
using UnityEngine;

public class RocketCrashHandler : MonoBehaviour, IWidget
{
    public ParticleSystem particle_col;
    public ParticleSystem particle_row;
    public ParticleSystem particle_item_col;
    public ParticleSystem particle_item_row;

    public void DoDataExchange()
    {

    }

    public void Play(Point point, BlockItem type, bool useItem)
    {
        StartCoroutine(StartAnimation(point, type, useItem));
    }

    IEnumerator StartAnimation(Point point, BlockItem type, bool useItem)
    {
        BMSoundHelper.Play("firerocket", false, 1f);

        var originalPosition = transform.position;
        // Column emitters start (point.y + 2) cells below this object and row emitters start
        // (point.x + 2) cells to its left; for example, point.y = 3 with sizeY 1 puts the column
        // start 5 units down.
        particle_col.transform.position = new Vector3(originalPosition.x, originalPosition.y - (point.y + 2) * Coordinate.sizeY, originalPosition.z);
        particle_row.transform.position = new Vector3(originalPosition.x - (point.x + 2) * Coordinate.sizeX, originalPosition.y, originalPosition.z);
        particle_item_col.transform.position = new Vector3(originalPosition.x, originalPosition.y - (point.y + 2) * Coordinate.sizeY, originalPosition.z);
        particle_item_row.transform.position = new Vector3(originalPosition.x - (point.x + 2) * Coordinate.sizeX, originalPosition.y, originalPosition.z);

        // Each tween moves its emitter by 15 cell sizes along its own axis from its start within
        // one second. All four move whether or not they are played below.
        HOTween.To( particle_col.gameObject.transform, 1, new TweenParms().Prop("position", new Vector3(originalPosition.x, originalPosition.y - (point.y + 2) * Coordinate.sizeY + Coordinate.sizeY * 15.0f, originalPosition.z)));
        HOTween.To( particle_row.gameObject.transform, 1, new TweenParms().Prop("position", new Vector3(originalPosition.x - (point.x + 2) * Coordinate.sizeX + Coordinate.sizeX * 15.0f, originalPosition.y, originalPosition.z)));
        HOTween.To( particle_item_col.gameObject.transform, 1, new TweenParms().Prop("position", new Vector3(originalPosition.x, originalPosition.y - (point.y + 2) * Coordinate.sizeY + Coordinate.sizeY * 15.0f, originalPosition.z)));
        HOTween.To( particle_item_row.gameObject.transform, 1, new TweenParms().Prop("position", new Vector3(originalPosition.x - (point.x + 2) * Coordinate.sizeX + Coordinate.sizeX * 15.0f, originalPosition.y, originalPosition.z)));

        // Item emitters play only when useItem is set and type is exactly COL or ROW; COLROW and
        // BIGCOLROW never use them.
        if( type == BlockItem.COL && useItem )
        {
            particle_item_col.startSize = 1.6f;
            particle_item_col.Play();
        }
        else if (type == BlockItem.ROW && useItem)
        {
            particle_item_row.startSize = 1.6f;
            particle_item_row.Play();
        }

        if ( type == BlockItem.COL )
        {
            particle_col.startSize = 1.6f;
            particle_col.Play();
        }
        else if( type == BlockItem.ROW )
        {
            particle_row.startSize = 1.6f;
            particle_row.Play();
        }
        else if( type == BlockItem.COLROW )
        {
            particle_col.startSize = 1.6f;
            particle_row.startSize = 1.6f;
            particle_col.Play();
            particle_row.Play();
        }
        else if( type == BlockItem.BIGCOLROW )
        {
            // BIGCOLROW plays the same two emitters as COLROW, but with start size 4 instead of
            // 1.6.
            particle_col.startSize = 4f;
            particle_row.startSize = 4f;
            particle_col.Play();
            particle_row.Play();
        }

        // The 1.5-second wait outlasts the one-second tweens before the object is destroyed.
        yield return new WaitForSeconds(1.5f);

        Debugger.Assert(this != null, "RocketCrashHandler == null");
        if( this != null )
        {
            Destroy(gameObject);
        }
    }

}
