/*
 * Spins this object about its local Y axis at _rotationSpeed degrees per second while _isMachineOn
 * is true.
 */
using UnityEngine;

public class RotatingBlades : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed = 20f;
    public bool _isMachineOn = true;

    void Update()
    {
        if (_isMachineOn)
        {
            transform.Rotate(0, _rotationSpeed * Time.deltaTime, 0);
        }
    }
}
