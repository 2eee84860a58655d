/*
 * Keeps an Image showing the English or Japanese sprite, following LanguageController's current
 * language and its change event for as long as the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class TranslatableImage : MonoBehaviour
{
    public Sprite english;
    public Sprite japanese;
    private Image img;

    private void Awake()
    {
        img = GetComponent<Image>();
    }


    private void handleLanguageChange(bool isEnglish)
    {
        if (isEnglish)
        {
            img.sprite = english;
        } else
        {
            img.sprite = japanese;
        }
    }

    /// <summary>
    /// Applying the current language right after subscribing keeps the sprite correct even if the
    /// language changed while this was disabled.
    /// </summary>
    private void OnEnable()
    {
        LanguageController.OnLanguageChanged += handleLanguageChange;
        handleLanguageChange(LanguageController.isEnglish);
    }

    /// <summary>
    /// Unsubscribing here stops a disabled image from reacting to language changes.
    /// </summary>
    private void OnDisable()
    {
        LanguageController.OnLanguageChanged -= handleLanguageChange;
    }
}
