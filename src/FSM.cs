using System.Collections.Generic;

public class FSM
{
    Dictionary<EnemyStates, State> _allStates = new Dictionary<EnemyStates, State>();

    private State _currentState;

    public void Update()
    {
        _currentState?.OnUpdate();
    }

    public void AddState(EnemyStates name, State state)
    {
        // A state added under a known name replaces the old one, and gets its fsm link too.
        _allStates[name] = state;
        state.fsm = this;
    }

    public void ChangeState(EnemyStates name)
    {
        _currentState?.OnExit();

        // An unknown name keeps the current state, but it still receives OnExit and then OnEnter
        // again.
        if (_allStates.ContainsKey(name))
        {
            _currentState = _allStates[name];
        }

        _currentState?.OnEnter();
    }
}
