/*
 * Unit-checks EventManager dispatch and FSM transitions directly, without loading a scene.
 */
using System.Collections.Generic;
using Xunit;

public class RulesTests
{
    [Fact]
    public void AnEventReachesEachOfItsReceiversAndNoOther()
    {
        // _events is static and filled by other tests, so it is cleared first.
        EventManager._events.Clear();
        List<string> heard = new List<string>();
        EventManager.SubscribeToEvent(EventType.Hear, p => heard.Add("a" + p[0]));
        EventManager.SubscribeToEvent(EventType.Hear, p => heard.Add("b" + p[0]));
        EventManager.SubscribeToEvent(EventType.Pause, p => heard.Add("pause"));
        // Both Hear receivers run in subscription order with the argument true, giving "aTrue"
        // then "bTrue". The Pause receiver is untouched, and Restart, which has no receiver, adds
        // nothing.
        EventManager.ExecuteEvent(EventType.Hear, true);
        EventManager.ExecuteEvent(EventType.Restart);
        Assert.Equal(new[] { "aTrue", "bTrue" }, heard);
    }

    /// <summary>
    /// Records each callback with its hash code so the two probes can be told apart in one list.
    /// </summary>
    class Probe : State
    {
        public readonly List<string> calls;

        public Probe(List<string> calls)
        {
            this.calls = calls;
        }

        public override void OnEnter() => calls.Add("enter " + GetHashCode());
        public override void OnUpdate() => calls.Add("update " + GetHashCode());
        public override void OnExit() => calls.Add("exit " + GetHashCode());
    }

    [Fact]
    public void ChangeStateExitsTheOldThenEntersTheNewWhichUpdates()
    {
        List<string> calls = new List<string>();
        Probe patrol = new Probe(calls);
        Probe chase = new Probe(calls);
        FSM fsm = new FSM();
        fsm.AddState(EnemyStates.Patrol, patrol);
        fsm.AddState(EnemyStates.Chase, chase);
        // Update before any ChangeState records nothing, and the first change enters Patrol
        // without an exit. The chase state ends up holding the machine in fsm.
        fsm.Update();
        fsm.ChangeState(EnemyStates.Patrol);
        fsm.ChangeState(EnemyStates.Chase);
        fsm.Update();
        Assert.Equal(new[] { "enter " + patrol.GetHashCode(), "exit " + patrol.GetHashCode(), "enter " + chase.GetHashCode(), "update " + chase.GetHashCode() }, calls);
        Assert.Same(fsm, chase.fsm);
    }
}
