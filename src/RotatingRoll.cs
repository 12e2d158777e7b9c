/*
 * Spins this object about its local Z axis, easing its speed toward a target every frame.
 * StopRotatingSmoothly sets that target to 0, so the roll slows to a stop.
 */
using UnityEngine;

public class RotatingRoll : MonoBehaviour
{
    [SerializeField] public float _rotationSpeed = 150f;
    private float targetRotationSpeed = 150f;

    [SerializeField] private float smoothStopSpeed = 5f;

    void Update()
    {
        // Example: at 50 frames per second with smoothStopSpeed 5, each frame closes 10% of the
        // gap, so a speed of 150 heading to 0 drops to 135.
        _rotationSpeed = Mathf.Lerp(_rotationSpeed, targetRotationSpeed, Time.deltaTime * smoothStopSpeed);

        transform.Rotate(0, 0, _rotationSpeed * Time.deltaTime);
    }

    public void StopRotatingSmoothly()
    {
        targetRotationSpeed = 0f;
    }
}
