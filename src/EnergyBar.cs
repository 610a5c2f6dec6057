using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Energy drains slowly in light and ten times faster in darkness, clamped to the range 0 to
/// maxFillAmount.
/// </summary>
public class EnergyBar : MonoBehaviour
{
    public bool isInLight;
    public float maxFillAmount = 1f;
    public float depletionRate = 0.1f;

    private Image fillImage;
    /// <summary>
    /// Other scripts add to this directly; the clamp here brings it back into range.
    /// </summary>
    public float currentFillAmount;

    public AudioSource audioSource;

    void Start()
    {
        fillImage = GetComponent<Image>();
    }

    void Update()
    {
        if (isInLight)
        {
            // Decrease the current fill amount based on the depletion rate
            currentFillAmount -= depletionRate * Time.deltaTime;
            // Ensure the current fill amount stays within the valid range
            currentFillAmount = Mathf.Clamp(currentFillAmount, 0f, maxFillAmount);
        }
        else
        {
            // Decrease the current fill amount based on the depletion rate
            currentFillAmount -= depletionRate * 10 * Time.deltaTime;
            // Ensure the current fill amount stays within the valid range
            currentFillAmount = Mathf.Clamp(currentFillAmount, 0f, maxFillAmount);

        }
        if (currentFillAmount <= 0)
        {
            Debug.Log("You Dead AF");
        }

        // With the default maximum 1 and a rate of 0.1, a full bar lasts 10 seconds in light or 1
        // second in darkness.
        fillImage.fillAmount = currentFillAmount / maxFillAmount;
    }


    public void SetIsInLight(bool value)
    {
        isInLight = value;

    }



}
