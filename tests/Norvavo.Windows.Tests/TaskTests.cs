/*
 * These xUnit tests drive a GenericSectionController through a small task area. A section is built
 * from XML that names a default task, and EchoArea registers two task types. Each test requests
 * tasks by their TaskName, answers or closes them, and then checks the section's TaskList and
 * CurrentTask. EchoTask exposes the protected result, switch and close calls so a test can act as
 * a running task.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Xunit;

[TaskName("Echo Task")]
public class EchoTask : GenericTaskController
{
    public EchoTask() { _control = new Label { Text = "echo" }; SetTitle("Echo"); }
    /// <summary>
    /// The result is reported before closing, and the tests expect the request's ResultHandler to
    /// receive it and the task to leave TaskList.
    /// </summary>
    public void Answer(bool ok) { OnResult(new ResultObject(ok)); Close(); }
    /// <summary>
    /// The test for blocking expects true here when the requested task started and stays running.
    /// </summary>
    public bool Ask(TaskRequest request) { return OnSwitchTo(request); }
}

[TaskName("Quitter")]
public class Quitter : GenericTaskController
{
    /// <summary>
    /// Closing inside the constructor means the task is already closed while the section is still
    /// starting it.
    /// </summary>
    public Quitter() { Close(); }
}

public class EchoArea : GenericAreaController
{
    /// <summary>
    /// Without these registrations the section cannot resolve the names "Echo Task" and "Quitter".
    /// </summary>
    public EchoArea() { RegisterTask(typeof(EchoTask)); RegisterTask(typeof(Quitter)); }
}

public class Key : ParametersObject
{
    /// <summary>
    /// The tests expect UniqueHash to equal this string, so two Keys with the same text count as
    /// the same parameters.
    /// </summary>
    public Key(string key) { __Data = key; }
}

public class TaskTests
{
    public static GenericSectionController Section()
    {
        var section = new GenericSectionController(Xml.Of("<section default='Echo Task'/>"));
        section.RegisterTaskArea(new EchoArea());
        return section;
    }

    /// <summary>
    /// The cast assumes the switch left the new echo task current.
    /// </summary>
    static EchoTask Start(GenericSectionController s, string key)
    {
        s.SwitchTo(new TaskRequest("Echo Task") { Parameters = new Key(key) });
        return (EchoTask)s.CurrentTask.Task;
    }

    [Fact]
    public void RequestReachesItsTaskAndTheResultComesBack()
    {
        var s = Section();
        ResultEventArgs got = null;
        s.SwitchTo(new TaskRequest("Echo Task") { ResultHandler = (o, e) => got = e });

        var task = (EchoTask)s.CurrentTask.Task;
        Assert.Same(s, task.Section);
        task.Answer(true);

        Assert.True(got.ResultObject.Success);
        Assert.Empty(s.TaskList);
        Assert.Null(s.CurrentTask);
    }

    /// <summary>
    /// With the same key the second request is expected to reuse the running task, giving 1 in the
    /// list; with a different key a second task starts, giving 2.
    /// </summary>
    [Theory]
    [InlineData("a", "a", 1)]
    [InlineData("a", "b", 2)]
    public void SameParametersSwapToTheRunningTaskOthersStartAnother(string first, string second, int running)
    {
        var s = Section();
        var firstTask = Start(s, first);
        int results = 0;

        s.SwitchTo(new TaskRequest("Echo Task") { Parameters = new Key(second), ResultHandler = (o, e) => results++ });

        Assert.Equal(running, s.TaskList.Count);
        // The current task is expected first in TaskList.
        Assert.Same(s.TaskList[0], s.CurrentTask);
        Assert.Equal(running == 1, s.CurrentTask.Task == firstTask);
        Assert.Equal(second, s.CurrentTask.Parameters.UniqueHash());
        ((EchoTask)s.CurrentTask.Task).Answer(true);
        // The second request's handler gets exactly one answer, even when that request was served
        // by the first task.
        Assert.Equal(1, results);
    }

    [Fact]
    public void ClosingTheCurrentTaskShowsTheMostRecentOther()
    {
        var s = Section();
        var a = Start(s, "a");
        var b = Start(s, "b");
        Start(s, "c");
        // After a, b and c start, making a current means that closing it should show c, then b.
        s.SwapTo(s.TaskList.Find(t => t.Task == a), null);

        a.Close();
        Assert.Equal("c", s.CurrentTask.Parameters.UniqueHash());
        s.CurrentTask.Task.Close();
        Assert.Same(b, s.CurrentTask.Task);
        b.Close();
        Assert.Null(s.CurrentTask);
    }

    [Fact]
    public void TaskThatClosesWhileStartingIsDropped()
    {
        var s = Section();
        s.SwitchTo(new TaskRequest("Quitter"));

        Assert.Empty(s.TaskList);
        Assert.Null(s.CurrentTask);

        // A task that blocks itself on the switch when it succeeds, as the browsers do, stays
        // closable when the requested task closed while starting.
        var a = Start(s, "a");
        var request = new TaskRequest("Quitter") { RequestMode = RequestMode.StartBlocked };
        // Quitter closes while starting, so the test expects this branch to leave a unblocked.
        if (a.Ask(request)) { a.Blocked = true; a.BlockTask = request.RunningTask; }
        Assert.False(a.Blocked);
        a.Close();
        Assert.Empty(s.TaskList);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BlockedTaskSendsUserToItsBlockerUntilTheResultArrives(bool byClose)
    {
        var s = Section();
        var a = Start(s, "a");
        var request = new TaskRequest("Echo Task") { Parameters = new Key("b"), RequestMode = RequestMode.StartBlocked };
        request.ResultHandler = (o, e) => { };
        Assert.True(a.Ask(request));
        a.Blocked = true;
        a.BlockTask = request.RunningTask;
        var aDescription = s.TaskList.Find(t => t.Task == a);

        // Closing a blocked task or swapping to it must leave it open and show its blocker
        // instead.
        if (byClose) a.Close(); else s.SwapTo(aDescription, null);
        Assert.False(a.IsClosed);
        Assert.Same(request.RunningTask, s.CurrentTask);

        ((EchoTask)request.RunningTask.Task).Answer(true);
        // The blocker's result unblocks a and makes it current again.
        Assert.False(a.Blocked);
        Assert.Same(aDescription, s.CurrentTask);
        a.Close();
        Assert.Empty(s.TaskList);
    }

    [Fact]
    public void RequestForATaskNoAreaHandlesIsRefused()
    {
        var s = Section();
        s.SwitchTo(new TaskRequest("No Such Task"));
        Assert.Empty(s.TaskList);
    }

    [Fact]
    public void SwapToATaskNotRunningFails()
    {
        var s = Section();
        // This description was built directly and never started by the section.
        Assert.Throws<ApplicationException>(() => s.SwapTo(new TaskDescription("Echo Task", new EchoTask(), null), null));
    }

    [Fact]
    public void AreaRegisteredTwiceIsRefused()
    {
        var s = Section();
        var area = new EchoArea();
        s.RegisterTaskArea(area);
        // The same area instance is registered a second time here.
        Assert.Throws<ApplicationException>(() => s.RegisterTaskArea(area));
    }
}
