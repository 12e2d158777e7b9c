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
        // Only the first state registered under a name gets its fsm link; a replacement state
        // keeps no link back.
        if (!_allStates.ContainsKey(name))
        {
            _allStates[name] = state;
            state.fsm = this;
        }
        else
        {
            _allStates[name] = state;
        }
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
