/*
 * Abstract base for the enemy's states; the state machine and the patrol points are assigned from
 * outside.
 */
using UnityEngine;

public abstract class State
{
    protected Enemy _agent;
    public Transform _pointA;
    public Transform _pointB;

    public FSM fsm;

    public abstract void OnEnter();
    public abstract void OnUpdate();
    public abstract void OnExit();
}
