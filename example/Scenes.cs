/*
 * Supplies the build's scene list. Register puts one builder per build index into
 * PlayerLoop.scenes, in the same order as names, so PlayerLoop.scene indexes both. Each builder
 * only creates GameObjects and wires the script's button, text and animator fields. The player
 * loop runs a builder after destroying the old scene's unkept objects and calls Awake and Start
 * later, so those fields are set before the scripts first run. Press is the input side: it finds a
 * live button by its GameObject name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the four scenes in code, as their scene files would: 0 intro, 1 menu, 2 game, 3 options.
/// Each button's GameObject is named for what a player types to press it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Indexed by build index when the host prints a screen, so the order must match the builders
    /// in Register.
    /// </summary>
    public static readonly string[] names = { "intro", "menu", "game", "options" };

    public static void Register()
    {
        // Must run before PlayerLoop.Boot, whose first frame calls scenes[0].
        PlayerLoop.scenes.AddRange(new Action[] { BuildIntro, BuildMenu, BuildGame, BuildOptions });
    }

    /// <summary>
    /// Clicks the button of that name on the screen; false when there is none.
    /// </summary>
    public static bool Press(string name)
    {
        // Only components on live objects are searched, so buttons of a destroyed scene never
        // match; if two share a name, the first in object order wins.
        Button button = Array.Find(Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name);
        // Click does nothing on a button that is not interactable, yet Press still returns true,
        // since it reports only that the button exists.
        button?.Click();
        return button != null;
    }

    static void BuildIntro()
    {
        var intro = new GameObject("Intro").AddComponent<Intro>();
        intro.button = MakeButton("play", intro.ButtonPressed, out intro.buttonAnimator);
        intro.textAnimator = new GameObject("title").AddComponent<Animator>();
        AddAudioManager();
    }

    static void BuildMenu()
    {
        var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.startButton = MakeButton("start", menu.StartPressed, out menu.startAnimator);
        menu.optionsButton = MakeButton("options", menu.OptionsPressed, out menu.optionsAnimator);
        menu.quitButton = MakeButton("quit", menu.QuitPressed, out menu.quitAnimator);
        AddAudioManager();
    }

    static void BuildGame()
    {
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.xButton = MakeButton("x", game.XPressed, out game.xAnimator);
        game.yButton = MakeButton("y", game.YPressed, out game.yAnimator);
        game.zButton = MakeButton("z", game.ZPressed, out game.zAnimator);
        game.menuButton = MakeButton("menu", game.MenuPressed, out game.menuAnimator);
        game.scoreText = MakeText("score", out game.scoreAnimator);
        game.highScoreText = MakeText("high score", out game.highScoreAnimator);
        AddAudioManager();
    }

    static void BuildOptions()
    {
        var options = new GameObject("Options").AddComponent<Options>();
        options.musicButton = MakeButton("music", options.MusicPressed, out options.musicAnimator);
        options.soundButton = MakeButton("sound", options.SoundPressed, out options.soundAnimator);
        options.resetButton = MakeButton("reset", options.ResetPressed, out options.resetAnimator);
        options.menuButton = MakeButton("menu", options.MenuPressed, out options.menuAnimator);
        AddAudioManager();
    }

    /// <summary>
    /// Animator and Button share one GameObject, so its name is both the label printed on screen
    /// and the word Press matches.
    /// </summary>
    static Button MakeButton(string name, Action pressed, out Animator animator)
    {
        var gameObject = new GameObject(name);
        animator = gameObject.AddComponent<Animator>();
        Button button = gameObject.AddComponent<Button>();
        button.onClick.AddListener(pressed);
        return button;
    }

    static Text MakeText(string name, out Animator animator)
    {
        var gameObject = new GameObject(name);
        animator = gameObject.AddComponent<Animator>();
        return gameObject.AddComponent<Text>();
    }

    /// <summary>
    /// Every scene holds one; only the first lives on, as AudioManager's summary says.
    /// </summary>
    static void AddAudioManager()
    {
        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Theme is the only looping sound.
        audio.sounds = new[] { MakeSound("Theme", true), MakeSound("Click"), MakeSound("xyzClick"), MakeSound("xyzClickRight") };
    }

    static Sound MakeSound(string name, bool loop = false)
    {
        // The clip carries the sound's name because AudioSource prints its clip's name, which
        // gives lines such as "[sound] Click".
        return new Sound { name = name, loop = loop, clip = new AudioClip { name = name } };
    }
}
