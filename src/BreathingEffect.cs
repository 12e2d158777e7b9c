/*
 * Scales the object on a sine wave around its starting scale; with scaleMultiplier 0.1 the size
 * swings between 90% and 110%.
 */
using UnityEngine;

public class BreathingEffect : MonoBehaviour
{
    public float scaleMultiplier = 0.1f; // Intensity of the breathing effect
    public float speed = 1.0f;

    private Vector3 initialScale;

    void Start()
    {
        initialScale = transform.localScale;
    }

    void Update()
    {
        float scaleFactor = 1 + Mathf.Sin(Time.time * speed) * scaleMultiplier;
        transform.localScale = initialScale * scaleFactor;
    }
}
