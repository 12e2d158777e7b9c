using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Jitters the local position randomly, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float shakeDuration = 3f;
    public float shakeMagnitude = 0.2f;

    private Vector3 originalPosition;

    void Start()
    {
        // Captured in Start, so any move after that is lost when a shake ends.
        originalPosition = transform.localPosition;  // Store the original position of the camera
    }

    public void StartShake()
    {
        // Overlapping calls run side by side; the first one to finish snaps the position back
        // early.
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        float elapsed = 0f;

        while (elapsed < shakeDuration)
        {
            // Random offset on the X, Y, Z axes
            Vector3 randomOffset = Random.insideUnitSphere * shakeMagnitude;
            transform.localPosition = originalPosition + randomOffset;

            // Increment elapsed time
            elapsed += Time.deltaTime;

            // Wait for the next frame
            yield return null;
        }

        // Reset the camera to its original position after shaking
        transform.localPosition = originalPosition;
    }
}
