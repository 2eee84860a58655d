/*
 * Runs the example play scene and checks insects, the species tracker, the species selectors and
 * the hint system. A fresh PlayScene is built for every test after the base class resets the
 * engine, and each test steps once before acting. Budget reads HintManager's private hintTracker
 * dictionary by reflection to expose the hints left per species, which the asserted numbers tie to
 * finds and draws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The play scene of the example, as the program joins it.
public class PlayTests : SceneTest {
    readonly PlayScene scene;

    /// <summary>
    /// xUnit creates a new instance per test and the base constructor runs first, so every scene is
    /// built on a reset engine.
    /// </summary>
    public PlayTests() {
        scene = new PlayScene();
    }

    /// <summary>
    /// The first two tracker entries serve as species A and B throughout.
    /// </summary>
    Species speciesA => scene.tracker.species[0];
    Species speciesB => scene.tracker.species[1];

    /// <summary>
    /// Throws if the field is renamed or the species has no entry in the dictionary.
    /// </summary>
    int Budget(Species species) =>
        ((Dictionary<Species, int>)typeof(HintManager).GetField("hintTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(scene.hints))[species];

    [Fact]
    public void InsectsStartWithRulerAndMarkerHiddenAndTheirSoundInsideTheClip() {
        Engine.Step();
        foreach (Insect insect in scene.insects) {
            Assert.False(insect.ruler.gameObject.activeSelf);
            Assert.False(insect.marker.activeSelf);
            Assert.Equal(insect.speciesInfo.size + " mm", insect.ruler.measurement.text);
            // The clip position must fall within 0 to 3 seconds.
            Assert.InRange(insect.GetComponent<AudioSource>().time, 0, 3);
        }
        Assert.Equal("8.5 mm", scene.insects[2].ruler.measurement.text);
    }

    [Fact]
    public void WalkingIntoAnInsectFindsItOnceAndLeavingHidesItsRuler() {
        Engine.Step();
        Insect insect = scene.insects[0];
        // The first visit must show marker and ruler, place exactly one flag, play the found sound
        // once and fill only the first of species A's two trackers.
        scene.WalkTo(insect.transform.position);
        Assert.True(insect.marker.activeSelf);
        Assert.True(insect.ruler.gameObject.activeSelf);
        MeshRenderer flag = Assert.Single(insect.insectFlagParent.GetComponentsInChildren<MeshRenderer>());
        Assert.Same(insect.speciesInfo.insectFlagMaterial, flag.material);
        Assert.Equal(new[] { insect.foundIndicator }, insect.GetComponent<AudioSource>().playedOneShots);
        Assert.Equal(new Texture[] { speciesA.found, null }, speciesA.trackers.Select(t => t.texture));
        Assert.Equal(1, speciesA.insectsFound);
        // One find leaves a budget of 1, matching one unfound insect out of two trackers.
        Assert.Equal(1, Budget(speciesA));

        // Walking away hides the ruler but the marker stays as a record of the find.
        scene.WalkTo(new Vector3(0, 1, -40));
        Assert.False(insect.ruler.gameObject.activeSelf);
        Assert.True(insect.marker.activeSelf);

        // Returning shows the ruler again without counting a second find, flag or sound.
        scene.WalkTo(insect.transform.position);
        Assert.True(insect.ruler.gameObject.activeSelf);
        Assert.Equal(1, speciesA.insectsFound);
        Assert.Single(insect.insectFlagParent.GetComponentsInChildren<MeshRenderer>());
        Assert.Single(insect.GetComponent<AudioSource>().playedOneShots);
    }

    [Fact]
    public void TrackerFillsItsTrackersInOrderAndIgnoresFindsBeyondThem() {
        Engine.Step();
        scene.tracker.foundInsect(SpeciesInfo.SpeciesType.SpeciesA);
        scene.tracker.foundInsect(SpeciesInfo.SpeciesType.SpeciesA);
        // The third find exceeds the two trackers, so the count stays at 2 and the budget drops to
        // 0.
        scene.tracker.foundInsect(SpeciesInfo.SpeciesType.SpeciesA);
        Assert.All(speciesA.trackers, tracker => Assert.Same(speciesA.found, tracker.texture));
        Assert.Equal(2, speciesA.insectsFound);
        Assert.Equal(0, Budget(speciesA));
    }

    [Fact]
    public void TrackerLogsAnUnknownSpeciesAndChangesNothing() {
        Engine.Step();
        // Console output is captured, and the finally block restores it even if foundInsect
        // throws, so later tests do not write into this StringWriter.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try {
            scene.tracker.foundInsect(SpeciesInfo.SpeciesType.SpeciesC);
        } finally {
            Console.SetOut(console);
        }
        // Trim drops the line ending that a WriteLine leaves.
        Assert.Equal("Species not found in speciesTracker", log.ToString().Trim());
        Assert.All(scene.tracker.species, species => Assert.Equal(0, species.insectsFound));
    }

    [Fact]
    public void SelectorsHoldTheSpeciesTexturesInOrderAndTheBoxMoves() {
        Engine.Step();
        List<RawImage> selectors = scene.selectors.speciesSelectors;
        Assert.Same(speciesA.found, selectors[0].texture);
        Assert.Same(speciesB.found, selectors[1].texture);
        // The selector beyond the two species is hidden.
        Assert.False(selectors[2].gameObject.activeSelf);
        Near(selectors[0].rectTransform.position, scene.selectors.selectorBox.position);
        scene.selectors.moveSelectorBox(selectors[1].rectTransform.position);
        Near(selectors[1].rectTransform.position, scene.selectors.selectorBox.position);
    }

    [Fact]
    public void HintsComeOnlyForSpeciesWithInsectsLeft() {
        Engine.Step();
        // After species B's find only species A has insects left, so every hint must be one of A's
        // icons.
        scene.tracker.foundInsect(SpeciesInfo.SpeciesType.SpeciesB);
        for (int i = 0; i < 5; i++) {
            // Clearing the texture first means Contains proves each call set a fresh icon.
            scene.hints.hint.texture = null;
            scene.hints.getHint();
            Assert.Contains(scene.hints.hint.texture, speciesA.hintIcons);
            Assert.True(scene.hints.hint.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HintBudgetsAreSpentPerSpeciesThenRefilled() {
        Engine.Step();
        Species[] drawn = new Species[4];
        for (int i = 0; i < drawn.Length; i++) {
            scene.hints.getHint();
            // Single maps the shown icon back to its species and fails if the icon belongs to none
            // or several.
            drawn[i] = scene.tracker.species.Single(species => species.hintIcons.Contains(scene.hints.hint.texture));
        }
        Assert.Equal(2, drawn.Take(3).Count(species => species == speciesA));
        Assert.Equal(1, drawn.Take(3).Count(species => species == speciesB));
        // Starting budgets of 2 for A and 1 for B are spent by the first three draws and then
        // refilled, so a fourth draw of A leaves 1 and a draw of B leaves A at 2.
        Assert.Equal(drawn[3] == speciesA ? 1 : 2, Budget(speciesA));
    }

    [Fact]
    public void AClickOutsideTheHeaderAndTheMapHidesTheHint() {
        Engine.Step();
        scene.hints.getHint();
        // A click at y 700 must leave the hint showing, while one at the centre hides it.
        scene.Click(new Vector2(640, 700));
        Assert.True(scene.hints.hint.gameObject.activeSelf);
        scene.Click(new Vector2(640, 360));
        Assert.False(scene.hints.hint.gameObject.activeSelf);

        scene.hints.getHint();
        // The same hiding must happen through a raw Engine click followed by a short step.
        Engine.Click(new Vector2(640, 360));
        Engine.Step(0.01f);
        Assert.False(scene.hints.hint.gameObject.activeSelf);
    }
}
