/*
 * Instance wrapper that forwards toggleLanguage to the static LanguageController.
 */
using UnityEngine;


public class LanguageToggle : MonoBehaviour
{
    
    public void toggleLanguage()
    {
        LanguageController.toggleLanguage();
    }
}
