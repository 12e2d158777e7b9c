/*
 * Turns a gear around its Y axis in bursts. Every rotationInterval seconds it plays the small-gear
 * sound and starts a burst of rotationsInARow steps of rotationAngle degrees. Each step waits
 * rotationIntervalInRow seconds and then turns at rotationSpeed degrees per second.
 * targetRotationY adds up the step angles without wrapping, and a step ends when the yaw is within
 * 0.01° of it. Clearing _canRotate freezes the timers and any step in progress.
 */
using UnityEngine;

public class GearRotation : MonoBehaviour
{
    [Header("Rotation Settings")]
    public float rotationAngle = 30f;
    public float rotationInterval = 5f;
    public float rotationSpeed = 500f;
    public int rotationsInARow = 2;
    public float rotationIntervalInRow = 0.5f;

    private float timer = 0f;
    private bool isRotating = false;
    private int currentRotationCount = 0;
    private float targetRotationY;
    private float inRowTimer;
    public bool _canRotate = true;

    private void Start()
    {
        _canRotate = true;
        targetRotationY = transform.eulerAngles.y;
    }

    private void Update()
    {
        if (_canRotate)
        {
            Rotate();
        }
    }

    private void Rotate()
    {
        // The timer keeps running during a burst and is only reset when one starts; with the
        // defaults, a burst takes about 2 × (0.5 + 30 / 500) ≈ 1.12 s, so bursts begin every 5 s.
        timer += Time.deltaTime;

        if (!isRotating && timer >= rotationInterval)
        {
            currentRotationCount = 0;
            timer = 0f;
            AudioManager.instance.PlayOneShot(FMODEvents.instance.SmallGear, transform.position);
            StartNextRotation();
        }

    
        if (isRotating)
        {
            inRowTimer += Time.deltaTime;

            if (inRowTimer >= rotationIntervalInRow)
            {
                // MoveTowardsAngle takes the shorter way round and never passes the target.
                float newY = Mathf.MoveTowardsAngle(transform.eulerAngles.y, targetRotationY, rotationSpeed * Time.deltaTime);
                transform.eulerAngles = new Vector3(transform.eulerAngles.x, newY, transform.eulerAngles.z);

                // Compared as angles, since eulerAngles wraps while the target keeps growing.
                if (Mathf.Abs(Mathf.DeltaAngle(newY, targetRotationY)) < 0.01f)
                {
                    isRotating = false;
                    currentRotationCount++;
                    // Reset so that the next step in the burst waits the full in-row interval
                    // again.
                    inRowTimer = 0f; 

                    if (currentRotationCount < rotationsInARow)
                    {
                        AudioManager.instance.PlayOneShot(FMODEvents.instance.SmallGear, transform.position);
                        StartNextRotation();
                    }
                }
            }
        }
    }

    private void StartNextRotation()
    {
        isRotating = true;
        targetRotationY += rotationAngle;
    }
}
