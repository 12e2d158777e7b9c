/// <summary>
/// Names of the enemy states registered in the FSM.
/// </summary>
public enum EnemyStates
{
    Patrol,
    Chase
}
