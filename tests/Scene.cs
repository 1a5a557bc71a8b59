/*
 * Resets the game's shared state for each test and gives helpers to build objects, step frames and
 * make stock message and reward windows. Restart begins a fresh session over the same data folder,
 * so a test can check what survives a relaunch. Tests run one at a time because they share these
 * static instances and a process-wide environment variable.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew, with player prefs in a folder of its own and nobody signed in. Objects are built
// under an inactive root, as a scene is loaded, and Play() sends them Awake and OnEnable.
public abstract class Scene {
    protected GameObject root;

    protected Scene() {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        MultiplayerSocial.instance.view = false;
        Stars.instance.rank = 0;
        PlayGamesPlatform.Instance = new PlayGamesPlatform();
        Restart();
    }

    protected void Restart() {
        Host.Reset();
        // A new SecurePrefs reads back what the previous one stored under the same path.
        SecurePrefs.instance = new SecurePrefs();
        root = new GameObject("Scene");
        root.SetActive(false);
    }

    protected void Play() {
        root.SetActive(true);
    }

    protected static void Frames(int n) {
        // Each frame advances 0.02 s, so 50 frames make one second.
        for (int i = 0; i < n; i++) Host.Frame(0.02f);
    }

    protected GameObject Child(Component parent = null, float x = 0, float y = 0) {
        GameObject o = new GameObject("Child");
        // Passing false keeps the given position local to the new parent; with no parent the
        // object goes under root.
        o.transform.SetParent(parent == null ? root.transform : parent.transform, false);
        o.transform.localPosition = new Vector3(x, y);
        return o;
    }

    protected T Add<T>(Component parent = null) where T : Component, new() {
        return Child(parent).AddComponent<T>();
    }

    protected MsgManager Msg() {
        MsgManager msg = Add<MsgManager>();
        msg.text = Add<Text>(msg);
        // The message text doubles as the window, so hiding the window hides the text object.
        msg.window = msg.text.gameObject;
        msg.window.SetActive(false);
        msg.okButton = Child(msg);
        return msg;
    }

    protected RewardScreen RewardWindow() {
        RewardScreen screen = Add<RewardScreen>();
        screen.window = Child(screen);
        screen.window.SetActive(false);
        screen.titleText = Add<Text>(screen);
        screen.reward = Add<Reward>(screen);
        screen.reward.valueText = Add<Text>(screen.reward);
        screen.reward.icon = Add<Image>(screen.reward);
        // Tests tell the reward icon apart by these sprite names.
        screen.reward.gemSprite = Sprite("gem", 1, 1);
        screen.reward.moneySprite = Sprite("money", 1, 1);
        return screen;
    }

    protected static Sprite Sprite(string name, int width, int height, float pixelsPerUnit = 100) {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
        s.name = name;
        return s;
    }
}
