/*
 * Implements a patrolling enemy driven by an FSM. Start builds a Patrol state between _pointA and
 * _pointB and a Chase state, then enters Patrol; Update only forwards to the FSM. The states call
 * IsPlayerInFieldOfView, which looks for player-layer colliders within _viewRadius and within half
 * of _viewAngle on either side of forward. A candidate also needs no obstacle-layer hit on the
 * line to it. A successful check stores that transform, and GetPlayerPosition returns its live
 * position, or the world origin before any player has been seen.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// The Range attributes only bound the values in the Inspector.
    /// </summary>
    [SerializeField] [Range(1, 20)] protected float _viewRadius = 10;
    [SerializeField] [Range(1, 360)] protected float _viewAngle = 90;
    [SerializeField] protected LayerMask _obstacleLayer;
    [SerializeField] protected LayerMask _playerLayer;
    public Transform _pointA;
    public Transform _pointB;
    public float patrolSpeed = 2f;
    public float rotationSpeed = 5f;

    private FSM _fsm;
    public Vector3 targetPoint;
    private Transform playerTransform;

    void Start()
    {
        _fsm = new FSM();
        InitializeFSM();
    }

    void Update()
    {
        _fsm.Update();
    }

    private void InitializeFSM()
    {
        _fsm.AddState(EnemyStates.Patrol, new PatrolState(this, _pointA, _pointB));
        _fsm.AddState(EnemyStates.Chase, new ChaseState(this));
        _fsm.ChangeState(EnemyStates.Patrol);
    }

    public bool IsPlayerInFieldOfView()
    {
        foreach (var target in Physics.OverlapSphere(transform.position, _viewRadius, _playerLayer))
        {
            Transform playerT = target.transform;
            Vector3 dirToPlayer = (playerT.position - transform.position).normalized;

            // The angle test is strict: with _viewAngle 90, a target must be less than 45° from
            // forward.
            if (Vector3.Angle(transform.forward, dirToPlayer) < _viewAngle / 2)
            {
                float distToPlayer = Vector3.Distance(transform.position, playerT.position);

                // The ray stops at the player's distance, so obstacles behind the player do not
                // block sight.
                if (!Physics.Raycast(transform.position, dirToPlayer, distToPlayer, _obstacleLayer))
                {
                    // The first visible collider wins, and the transform is kept after sight is
                    // lost.
                    playerTransform = playerT;
                    return true;
                }
            }
        }
        return false;
    }

    public Vector3 GetPlayerPosition()
    {
        return playerTransform != null ? playerTransform.position : Vector3.zero;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, _viewRadius);

        // The cone edges are offset by the enemy's current yaw so the gizmo turns with it.
        Vector3 rightEdge = GetDirFromAngle(_viewAngle / 2 + transform.eulerAngles.y);
        Vector3 leftEdge = GetDirFromAngle(-_viewAngle / 2 + transform.eulerAngles.y);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position + rightEdge.normalized * _viewRadius);
        Gizmos.DrawLine(transform.position, transform.position + leftEdge.normalized * _viewRadius);
    }

    private Vector3 GetDirFromAngle(float angleInDegrees)
    {
        // Converts a yaw in degrees to a flat direction: 0 gives +Z and 90 gives +X.
        return new Vector3(Mathf.Sin(angleInDegrees * Mathf.Deg2Rad), 0, Mathf.Cos(angleInDegrees * Mathf.Deg2Rad));
    }
}
