/*
 * Tests the nested state machine and the event binder by having states and handlers append lines
 * to one shared log, then asserting on the exact order of those lines. The nested State subclass
 * records every enter, update and leave with the neighbouring state's id, using -1 for none. Tests
 * call back into the machine from OnEnter to check transitions and resets that are raised while
 * another transition is still running. The binder tests check duplicate binds, unbinding one
 * binding, and unbinding all of them by counting handler calls.
 */
using System;
using System.Collections.Generic;
using LSTools;
using Xunit;

public class FrameworkTests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so every test starts with an empty log
    /// that its states and handlers share.
    /// </summary>
    readonly List<string> m_Log = new List<string>();

    /// <summary>Logs what the machine does to it; OnEnter runs inside HandleEnter.</summary>
    class State : AState
    {
        readonly List<string> m_Log;
        /// <summary>
        /// Tests set this to call back into the state machine while a transition is still entering
        /// this state.
        /// </summary>
        public Action OnEnter;

        public State(int id, List<string> log) : base(id) { m_Log = log; }

        protected override void HandleEnter(AState prev)
        {
            // A null neighbour is logged as -1, the same value CurrentStateId reports when no
            // state is current.
            m_Log.Add($"enter {Id} from {(prev == null ? -1 : prev.Id)}");
            OnEnter?.Invoke();
        }

        protected override void HandleUpdate()
        {
            m_Log.Add($"update {Id}");
            // Logging before the base call makes a parent's update line come before its child
            // machine's, as the nested-machine test expects ("update 1", then "update 5").
            base.HandleUpdate();
        }

        protected override void HandleLeave(AState next) => m_Log.Add($"leave {Id} to {(next == null ? -1 : next.Id)}");
    }

    [Fact]
    public void ATransitionRaisedWhileEnteringIsTheOneThatStays()
    {
        var fsm = new AState.StateMachine();
        State load = new State(1, m_Log), play = new State(2, m_Log);
        // Entering load immediately transitions to play, so load is left before the outer
        // TransitionTo returns.
        load.OnEnter = () => fsm.TransitionTo(play);

        fsm.TransitionTo(load);

        Assert.Same(play, fsm.GetCurrentState());
        Assert.Equal(new[] { "enter 1 from -1", "leave 1 to 2", "enter 2 from 1" }, m_Log);
    }

    [Fact]
    public void ResetLeavesTheStateAndNoneIsCurrent()
    {
        var fsm = new AState.StateMachine();
        State unload = new State(3, m_Log);
        unload.OnEnter = () => fsm.Reset();

        fsm.TransitionTo(unload);
        // The log has no "update 3", so once the machine is reset, Update ticks nothing.
        fsm.Update();

        Assert.Null(fsm.GetCurrentState());
        Assert.Equal(-1, fsm.CurrentStateId);
        Assert.Equal(new[] { "enter 3 from -1", "leave 3 to -1" }, m_Log);
    }

    [Fact]
    public void AStateTicksItsChildMachineAndLeavingItLeavesTheChild()
    {
        var fsm = new AState.StateMachine();
        State parent = new State(1, m_Log), child = new State(5, m_Log), next = new State(2, m_Log);
        fsm.TransitionTo(parent);
        // parent.FSM is the parent's own machine; the child is logged as entered from -1 because
        // that machine had no state yet.
        parent.FSM.TransitionTo(child);

        fsm.Update();
        Assert.Equal(5, parent.FSM.CurrentStateId);
        fsm.TransitionTo(next);

        // The parent's leave is logged before its child's leave to -1, and both come before the
        // next state is entered.
        Assert.Equal(new[] { "enter 1 from -1", "enter 5 from -1", "update 1", "update 5", "leave 1 to 2", "leave 5 to -1", "enter 2 from 1" }, m_Log);
        Assert.Equal(-1, parent.FSM.CurrentStateId);
    }

    [Fact]
    public void TheBinderKeepsOneBindingPerEventAndHandler()
    {
        var binder = new AEventBinder();
        AEvent first = new AEvent(), second = new AEvent();
        var pair = new AEvent<int, string>();
        Action handler = () => m_Log.Add("called");
        Action<int, string> pairHandler = (n, s) => m_Log.Add(s + n);

        binder.Bind(first, handler);
        // The repeated bind adds nothing: first.Invoke logs "called" only once.
        binder.Bind(first, handler);
        binder.Bind(second, handler);
        binder.Bind(pair, pairHandler);
        binder.Bind(pair, pairHandler);
        first.Invoke();
        second.Invoke();
        pair.Invoke(1, "pair");
        Assert.Equal(new[] { "called", "called", "pair1" }, m_Log);

        m_Log.Clear();
        // Unbinding first must leave second's binding of the same handler in place.
        binder.Unbind(first, handler);
        first.Invoke();
        second.Invoke();
        Assert.Equal(new[] { "called" }, m_Log);
    }

    [Fact]
    public void UnbindingAllDropsEveryBindingAndForgetsThem()
    {
        var binder = new AEventBinder();
        var evt = new AEvent<int>();
        var plain = new AEvent();
        Action<int> handler = n => m_Log.Add("got " + n);
        binder.Bind(evt, handler);
        binder.Bind(plain, () => m_Log.Add("plain"));

        // The call with no arguments drops the bindings of both events, whatever their handler
        // types.
        binder.Unbind();
        evt.Invoke(1);
        plain.Invoke();
        // After binding again, one Invoke logs exactly one line, so the binder kept no trace of
        // the dropped binding.
        binder.Bind(evt, handler);
        evt.Invoke(2);

        Assert.Equal(new[] { "got 2" }, m_Log);
    }
}
