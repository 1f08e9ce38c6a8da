using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HealthBarHandler : MonoBehaviour
{
    private static Image healthBarImage;

    private void Awake()
    {
        // Taken here so it is ready before Player.Start sets the first value
        healthBarImage = GetComponent<Image>();
    }

    // Fills the bar to the value given, 0 to 1 (health out of 10)
    public static void SetHealthBarValue(float value)
    {
        healthBarImage.fillAmount = value;
    }

    // Flashes the bar red for a moment, then restores its colour
    public static IEnumerator HealthBarTakeDamage()
    {
        Color normal = healthBarImage.color;
        healthBarImage.color = Color.red;
        yield return new WaitForSeconds(0.2f);
        healthBarImage.color = normal;
    }

    // Shows or hides the bar
    public static void HealthBarActive(bool active)
    {
        healthBarImage.enabled = active;
    }
}
