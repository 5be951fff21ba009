/*
 * Checks that a dispatch calls the listeners registered when it began, even if a listener changes
 * the list mid-dispatch, that a repeated add registers once, and that a disposed dispatcher calls
 * nothing.
 */
using System;
using System.Collections.Generic;
using Interface.Base;
using Xunit;

public class EventDispatcherTests
{
    [Fact]
    public void DispatchRunsOverASnapshotAndIgnoresDuplicates()
    {
        var dispatcher = new EventDispatcher();
        var calls = new List<string>();
        Action<IEvent> late = e => calls.Add("late");
        Action<IEvent> second = e => calls.Add("second");
        Action<IEvent> first = e =>
        {
            calls.Add("first " + (e.target == dispatcher) + " " + e.eventData);
            dispatcher.RemoveEventListener("change", second);
            dispatcher.AddEventListener("change", late);
        };
        dispatcher.AddEventListener("change", first);
        // The repeated add is ignored, so the first dispatch logs "first" once.
        dispatcher.AddEventListener("change", first);
        dispatcher.AddEventListener("change", second);

        // Second still runs and late doesn't, though first changed the list.
        dispatcher.DispatchEvent(new CustomEvent("change", 1));
        Assert.Equal(new[] { "first True 1", "second" }, calls);

        calls.Clear();
        // The changes take effect on this dispatch.
        dispatcher.DispatchEvent(new CustomEvent("change", 2));
        Assert.Equal(new[] { "first True 2", "late" }, calls);

        calls.Clear();
        dispatcher.Dispose();
        dispatcher.DispatchEvent(new CustomEvent("change"));
        Assert.Empty(calls);
    }
}
