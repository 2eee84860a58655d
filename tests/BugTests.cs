/*
 * Checks bug buttons and bug info objects against two shared image panels. A button's icon follows
 * its found flag after a frame, and pressing it puts its own photo and info graphic on the panels,
 * or the default ones while it is not found. A bug's ruler and marker stay hidden until the bug is
 * found, and leaving it hides only the ruler.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BugTests : SceneTest {
    readonly Image photoPanel, infoPanel;

    public BugTests() {
        photoPanel = Add<Image>("Photo panel");
        infoPanel = Add<Image>("Info panel");
    }

    /// <summary>
    /// Every sprite is its own new instance, so Assert.Same can tell which one a script picked; the
    /// Button's image is the Image on the same object.
    /// </summary>
    BugButton NewButton() {
        BugButton button = Add<BugButton>("Bug button");
        button.gameObject.AddComponent<Button>().image = button.gameObject.AddComponent<Image>();
        button.missingIcon = new Sprite();
        button.foundIcon = new Sprite();
        button.defaultPhoto = new Sprite();
        button.defaultInfoGraphic = new Sprite();
        button.bugPhoto = new Sprite();
        button.bugInfoGraphic = new Sprite();
        button.bugPhotoPanel = photoPanel;
        button.bugInfoPanel = infoPanel;
        return button;
    }

    [Fact]
    public void ButtonShowsItsIconByFoundAndFillsThePanelsWhenPressed() {
        BugButton button = NewButton(), other = NewButton();
        Image image = button.GetComponent<Button>().image;
        // The icon is checked only after a step, so it is set during an engine update and not when
        // the components are added.
        Engine.Step();
        Assert.Same(button.missingIcon, image.sprite);
        button.found = true;
        Engine.Step();
        Assert.Same(button.foundIcon, image.sprite);

        button.PressBugButton();
        Assert.Same(button.bugPhoto, photoPanel.sprite);
        Assert.Same(button.bugInfoGraphic, infoPanel.sprite);
        // The other button was never found, so pressing it shows the default sprites rather than
        // its bug's.
        other.PressBugButton();
        Assert.Same(other.defaultPhoto, photoPanel.sprite);
        Assert.Same(other.defaultInfoGraphic, infoPanel.sprite);

        // FindBug changes the icon at once, with no step in between.
        other.FindBug();
        Assert.Same(other.foundIcon, other.GetComponent<Button>().image.sprite);
    }

    [Fact]
    public void BugInfoHidesRulerAndMarkerUntilFoundAndLeftHidesOnlyTheRuler() {
        BugInfoData info = Add<BugInfoData>("Bug");
        info.bugButton = NewButton();
        info.ruler = Add<Ruler>("Ruler");
        info.ruler.measurement = info.ruler.gameObject.AddComponent<TextMesh>();
        info.marker = new GameObject("Marker");
        info.length = 12.5f;
        // This bug has no button, ruler or marker set, and the test expects foundBug and leftBug
        // on it to run without throwing.
        BugInfoData bare = Add<BugInfoData>("Bare bug");
        Engine.Step();
        Assert.False(info.ruler.gameObject.activeSelf);
        Assert.False(info.marker.activeSelf);
        // A length of 12.5 is written as "12.5 mm" once the bug has started.
        Assert.Equal("12.5 mm", info.ruler.measurement.text);

        info.foundBug();
        bare.foundBug();
        Assert.True(info.ruler.gameObject.activeSelf);
        Assert.True(info.marker.activeSelf);
        Engine.Step();
        // Finding the bug also shows the linked button's found icon after the next step.
        Assert.Same(info.bugButton.foundIcon, info.bugButton.GetComponent<Button>().image.sprite);

        info.leftBug();
        bare.leftBug();
        Assert.False(info.ruler.gameObject.activeSelf);
        Assert.True(info.marker.activeSelf);
    }
}
