/*
 * Checks FastAction's listener list: Call runs listeners in the order they were added, adding a
 * delegate that is already there adds no second entry, Remove takes out one listener, and the
 * generic form passes its argument on.
 */
using System.Collections.Generic;
using TMPro;
using Xunit;

public class FastActionTests
{
    [Fact]
    public void ListenersRunInOrderOnceEachAndRemoveTakesOneOut()
    {
        var calls = new List<string>();
        System.Action a = () => calls.Add("a"), b = () => calls.Add("b");
        var action = new FastAction();
        action.Add(a);
        action.Add(b);
        // Adding a again leaves one entry, since the first assert sees "a" only once.
        action.Add(a);
        action.Call();
        Assert.Equal(new[] { "a", "b" }, calls);

        action.Remove(a);
        calls.Clear();
        action.Call();
        Assert.Equal(new[] { "b" }, calls);
    }

    [Fact]
    public void OneArgumentFormPassesItsValue()
    {
        int got = 0;
        var action = new FastAction<int>();
        action.Add(v => got = v);
        action.Call(42);
        Assert.Equal(42, got);
    }
}
