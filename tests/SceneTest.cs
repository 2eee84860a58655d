/*
 * Gives every scene test the same start: the engine is reset before and after each test and the
 * language is set to English, plus helpers to add components and compare vectors within 0.001.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, in English.
public abstract class SceneTest : IDisposable {
    protected SceneTest() {
        Engine.Reset();
        LanguageController.isEnglish = true;
    }

    public void Dispose() => Engine.Reset();

    protected static T Add<T>(string name, Vector3 position = default) where T : Component {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        return go.AddComponent<T>();
    }

    protected static void Steps(int count) {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"expected {expected}, got {actual}");
}
