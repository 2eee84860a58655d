/*
 * Checks that toggling the language at once switches the listeners that are enabled, that a
 * disabled listener or one on an inactive object keeps its old state, and that it catches up with
 * the current language as soon as it is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests : SceneTest {
    [Fact]
    public void ToggleTellsEnabledListenersAndADisabledOneSyncsWhenEnabled() {
        GameObject promptObject = new GameObject("Prompt");
        // The prompt is added while its object is inactive, so its first set up comes from
        // activating the object and not from AddComponent.
        promptObject.SetActive(false);
        TranslatablePrompt prompt = promptObject.AddComponent<TranslatablePrompt>();
        prompt.instructionsEN = new GameObject("EN");
        prompt.instructionsJP = new GameObject("JP");
        promptObject.SetActive(true);
        Image image = new GameObject("Image", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        TranslatableImage translatable = image.gameObject.AddComponent<TranslatableImage>();
        translatable.english = new Sprite();
        translatable.japanese = new Sprite();

        Add<LanguageToggle>("Toggle").toggleLanguage();
        Assert.False(prompt.instructionsEN.activeSelf);
        Assert.True(prompt.instructionsJP.activeSelf);
        Assert.Same(translatable.japanese, image.sprite);

        translatable.enabled = false;
        promptObject.SetActive(false);
        // The second toggle returns to English while both listeners are off.
        LanguageController.toggleLanguage();
        Assert.Same(translatable.japanese, image.sprite);
        Assert.True(prompt.instructionsJP.activeSelf);

        translatable.enabled = true;
        promptObject.SetActive(true);
        // These hold with no step after re-enabling, so the catch-up happens in the enable itself.
        Assert.Same(translatable.english, image.sprite);
        Assert.True(prompt.instructionsEN.activeSelf);
        Assert.False(prompt.instructionsJP.activeSelf);
    }
}
