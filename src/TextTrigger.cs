/*
 * Shows a TextMeshPro message only while a Player-tagged collider is inside this trigger. The
 * message is hidden in Start, shown on enter and hidden on exit, and every step is skipped when no
 * text is assigned.
 */
using TMPro;
using UnityEngine;

public class TextTrigger : MonoBehaviour
{
    public TextMeshProUGUI messageText;

    private void Start()
    {
        if (messageText != null)
        {
            // The text's whole game object is deactivated, which also hides any children it has.
            messageText.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && messageText != null)
        {
            messageText.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && messageText != null)
        {
            messageText.gameObject.SetActive(false);
        }
    }
}
