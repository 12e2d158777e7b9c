using UnityEngine;

/// <summary>
/// Enemy state that moves the agent straight at the player's position at patrolSpeed and turns it
/// to face that position. Once the player leaves the field of view, it hands control back to Patrol
/// through the FSM. OnEnter and OnExit do nothing.
/// </summary>
public class ChaseState : State
{
    public ChaseState(Enemy enemy)
    {
        _agent = enemy;
    }

    public override void OnEnter()
    {
    }

    public override void OnExit()
    {
    }

    public override void OnUpdate()
    {
        ChasePlayer();

        // The view check runs after moving, and a successful check refreshes the player transform
        // that GetPlayerPosition reads on the next frame.
        if (!_agent.IsPlayerInFieldOfView())
        {
            fsm.ChangeState(EnemyStates.Patrol);
        }
    }

    private void ChasePlayer()
    {
        Vector3 playerPosition = _agent.GetPlayerPosition();
        // MoveTowards never overshoots, so the agent stops exactly on the player's position.
        _agent.transform.position = Vector3.MoveTowards(_agent.transform.position, playerPosition, _agent.patrolSpeed * Time.deltaTime);

        Vector3 direction = (playerPosition - _agent.transform.position).normalized;
        // Once the agent stands on the target the direction is zero, and LookRotation needs a
        // non-zero vector.
        if (direction != Vector3.zero)
        {
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            // The interpolation factor is a fraction per frame: at rotationSpeed 5 and 60 fps the
            // agent turns about 8% of the remaining angle each frame.
            _agent.transform.rotation = Quaternion.Slerp(_agent.transform.rotation, targetRotation, _agent.rotationSpeed * Time.deltaTime);
        }
    }
}
