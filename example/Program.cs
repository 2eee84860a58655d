using System;
using System.Linq;
using UnityEngine;

// The start: does the engine's part for the play loop and prints what the game's objects show after each step.
UnityEngine.Random.InitState(args.Length > 0 ? int.Parse(args[0]) : 0);
PlayScene scene = new PlayScene();
Engine.Step();
Show("Start", Trackers() + "; selectors " + string.Join(", ", scene.selectors.speciesSelectors.Select(s => s.gameObject.activeSelf ? Name(s.texture) : "hidden")));

Insect insect = scene.insects[0];
scene.WalkTo(insect.transform.position + Vector3.up);
Show("Walked into " + insect.gameObject.name, $"{Trackers()}; ruler \"{insect.ruler.measurement.text}\" {Shown(insect.ruler.gameObject)}, marker {Shown(insect.marker)}, "
    + $"flags {insect.insectFlagParent.GetComponentsInChildren<MeshRenderer>().Length}, sounds played {insect.GetComponent<AudioSource>().playedOneShots.Count}");

scene.hints.getHint();
Show("Hint asked", $"{Name(scene.hints.hint.texture)} {Shown(scene.hints.hint.gameObject)}");

scene.language.toggleLanguage();
Show("Language toggled", $"English instructions {Shown(scene.prompt.instructionsEN)}, Japanese instructions {Shown(scene.prompt.instructionsJP)}");

scene.ClickMap(0.5f, 0.5f);
RectTransform map = (RectTransform)scene.navigator.transform;
Show("Map clicked", $"expanded {scene.navigator.isExpanded()}, scale {map.localScale}, icon {Name(scene.navigator.scaleIcon.texture)}, at {map.anchoredPosition3D}");

scene.ClickMap(0.75f, 0.25f);
MapMarker marker = UnityEngine.Object.FindObjectOfType<MapMarker>();
Show("Map clicked again", "marker placed at " + marker.transform.position);

scene.WalkTo(new Vector3(marker.transform.position.x, 1, marker.transform.position.z));
Show("Walked to the marker", "marker gone: " + (marker == null));

string Trackers() => string.Join("; ", scene.tracker.species.Select(s => $"{s.speciesType} trackers [{string.Join(", ", s.trackers.Select(t => Name(t.texture)))}] found {s.insectsFound}"));
static string Name(Texture texture) => texture ? texture.name : "-";
static string Shown(GameObject go) => go.activeSelf ? "shown" : "hidden";
static void Show(string step, string result) => Console.WriteLine(step + ": " + result);
