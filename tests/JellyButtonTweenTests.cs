/*
 * Checks that JellyButtonTween squashes a tk2d sprite to 0.9 scale on press, grows it to 1.1 while
 * held, and returns it to 1 after release.
 */
using UnityEngine;
using Xunit;

public class JellyButtonTweenTests
{
    [Fact]
    public void PressSquashesTheButtonAndReleaseBringsItBack()
    {
        GameRun.Start();
        var button = new GameObject("button");
        // The object stays inactive while components are added, so the tween wakes only after
        // uiItem is set.
        button.SetActive(false);
        tk2dSprite sprite = button.AddComponent<tk2dSprite>();
        tk2dUIItem item = button.AddComponent<tk2dUIItem>();
        button.AddComponent<JellyButtonTween>().uiItem = item;
        button.SetActive(true);

        item.Press();
        Assert.Equal(0.9f, sprite.scale.x, 3);
        Engine.Run(1.5f);
        Assert.Equal(1.1f, sprite.scale.x, 3);

        item.Release();
        Engine.Run(1.5f);
        Assert.Equal(1f, sprite.scale.x, 3);
    }
}
