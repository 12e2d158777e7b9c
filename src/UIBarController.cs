using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empties the bar image while isDepleting is set, stopping once it reaches 0.
/// </summary>
public class UIBarController : MonoBehaviour
{
    public Image barImage;
    public float depletionSpeed = 0.5f; // Fill amount lost per second
    public bool isDepleting;

    private void Awake()
    {
        if (barImage == null)
        {
            barImage = GetComponent<Image>();
        }
    }

    private void Update()
    {
        if (!isDepleting)
            return;

        barImage.fillAmount -= depletionSpeed * Time.deltaTime;

        if (barImage.fillAmount <= 0f)
        {
            barImage.fillAmount = 0f;
            isDepleting = false;
        }
    }
}
