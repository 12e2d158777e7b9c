using UnityEngine.UI;
using System.Collections;

using UnityEngine;
/// <summary>
/// Fades the Image from opaque to transparent when the game starts, then turns the object off.
/// </summary>
public class FadeImage : MonoBehaviour
{
    public Image imageToFade; // Reference to the UI Image
    public float fadeDuration = 2f; // Duration over which the fade happens

    private void Awake()
    {
        EventManager.SubscribeToEvent(EventType.StartGame, StartToFade);

        // Replaces any Inspector value with the Image on this same object.
        imageToFade = GetComponent<Image>();
    }
    void StartToFade(params object[] parameterContainer)
    {
        StartCoroutine(FadeOutImage());
    }
    private IEnumerator FadeOutImage()
    {
        Color imageColor = imageToFade.color;

        for (float t = 0; t < fadeDuration; t += Time.deltaTime)
        {
            float normalizedTime = t / fadeDuration;
            // Starts at alpha 1 whatever the original alpha was; the colour channels are kept.
            imageColor.a = Mathf.Lerp(1f, 0f, normalizedTime);
            imageToFade.color = imageColor;

            yield return null;
        }

        // Ensure the alpha is exactly 0 at the end
        imageColor.a = 0f;
        imageToFade.color = imageColor;

        // A disabled object stops its coroutines, so this must be the last step.
        gameObject.SetActive(false);
    }
}
