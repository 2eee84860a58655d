/*
 * Shows one of two instruction objects for the current language and switches them when
 * LanguageController raises its change event.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatablePrompt : MonoBehaviour
{

    public GameObject instructionsEN;
    public GameObject instructionsJP;

    /// <summary>
    /// Both objects are always set, so exactly one of the two is active after each call.
    /// </summary>
    private void handleLanguageChange(bool isEnglish)
    {
        if (isEnglish)
        {
            instructionsEN.SetActive(true);
            instructionsJP.SetActive(false);
        } else
        {
            instructionsEN.SetActive(false);
            instructionsJP.SetActive(true);
        }
    }

    private void OnEnable()
    {
        LanguageController.OnLanguageChanged += handleLanguageChange;
        // Runs once on enable so the right instructions show before any change event arrives.
        handleLanguageChange(LanguageController.isEnglish);
    }

    private void OnDisable()
    {
        LanguageController.OnLanguageChanged -= handleLanguageChange;
    }
}
