/*
 * Moves an enemy back and forth between two points while watching for the player, as one state of
 * the enemy's state machine. OnEnter aims at point B, and each OnUpdate takes one patrol step and
 * then switches to the chase state when the player is in view.
 */
using UnityEngine;

public class PatrolState : State
{
    public PatrolState(Enemy enemy, Transform pointA, Transform pointB) {
        _agent = enemy;
        _pointA = pointA;
        _pointB = pointB;
    }

    public override void OnEnter() {
        // Patrol always starts toward point B, whatever the enemy's current position.
        _agent.targetPoint = _pointB.position;
    }

    public override void OnExit() { }

    public override void OnUpdate() {
        Patrol();

        if (_agent.IsPlayerInFieldOfView()) {
            fsm.ChangeState(EnemyStates.Chase);
        }
    }

    private void Patrol() {
        _agent.transform.position = Vector3.MoveTowards(_agent.transform.position, _agent.targetPoint, _agent.patrolSpeed * Time.deltaTime);

        if (Vector3.Distance(_agent.transform.position, _agent.targetPoint) < .1f) {
            // Within 0.1 units the target flips to the other point; a target that equals neither
            // point flips to A.
            _agent.targetPoint = _agent.targetPoint == _pointA.position ? _pointB.position : _pointA.position;
        }

        Vector3 direction = (_agent.targetPoint - _agent.transform.position).normalized;
        // Skips turning when the direction is zero, which LookRotation cannot use.
        if (direction != Vector3.zero) {
            Quaternion targetRotation = Quaternion.LookRotation(direction);
            _agent.transform.rotation = Quaternion.Slerp(_agent.transform.rotation, targetRotation, _agent.rotationSpeed * Time.deltaTime);
        }
    }
}
