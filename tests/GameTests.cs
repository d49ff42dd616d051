using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the scenes as the start builds them, pressing buttons as a player does. The tests share
/// the engine's one world, so they sit in one class and run one at a time.
/// </summary>
public class GameTests
{
    private readonly StringWriter output = new StringWriter();

    /// <summary>
    /// Runs once per process, so the builders are listed a single time however many tests run.
    /// </summary>
    static GameTests()
    {
        Scenes.Register();
    }

    /// <summary>
    /// Runs before each test: deleting the keys puts scores and toggles at their defaults, and Boot
    /// clears the kept flags, so the first scene load destroys what the previous test kept.
    /// </summary>
    public GameTests()
    {
        foreach (string key in new[] { "Score", "HighScore", "SFX", "Music" })
        {
            PlayerPrefs.DeleteKey(key);
        }
        Console.SetOut(output);
        PlayerLoop.Boot();
    }

    static void Open(params string[] buttons)
    {
        foreach (string button in buttons)
        {
            // Fails with the button's name when it is not on the current screen, so each name must
            // be on the screen the previous press led to.
            Assert.True(Scenes.Press(button), button);
            PlayerLoop.RunUntilIdle();
        }
    }

    static void Run(float seconds)
    {
        // Counts frame time, not wall time: 0.2 is about twelve frames of 1/60 s.
        for (double time = 0; time < seconds; time += PlayerLoop.frameTime)
        {
            PlayerLoop.Frame();
        }
    }

    string Heard()
    {
        string heard = output.ToString().Trim();
        output.GetStringBuilder().Clear();
        return heard;
    }

    [Fact]
    public void IntroButtonClicksTurnsOffAndOpensTheMenuAfterItsTransition()
    {
        Intro intro = Object.FindObjectOfType<Intro>();
        // Drops the Theme heard during Boot, leaving only the click.
        Heard();
        Scenes.Press("play");
        Assert.False(intro.button.interactable);
        Assert.Equal("[sound] Click", Heard());
        Run(0.2f);
        Assert.True(intro.textAnimator.GetBool("end"));
        // The end flag is already set, but the load comes only after the waiting finishes.
        Assert.Equal(0, PlayerLoop.scene);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(1, PlayerLoop.scene);
    }

    [Fact]
    public void MenuButtonsTurnAllThreeOffThenStartOptionsOrQuit()
    {
        bool quit = false;
        // The handler stays on the static event; quit is checked only after all three cases, by
        // which time the quit case has raised it.
        Application.quitting += () => quit = true;
        foreach (var (button, scene) in new[] { ("start", 2), ("options", 3), ("quit", 1) })
        {
            PlayerLoop.Boot();
            Open("play");
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            Scenes.Press(button);
            // Checked before any frame: the press alone turns all three off, while the scene
            // change or quit comes in later frames.
            Assert.False(menu.startButton.interactable || menu.optionsButton.interactable || menu.quitButton.interactable);
            Assert.False(quit);
            PlayerLoop.RunUntilIdle();
            Assert.Equal(scene, PlayerLoop.scene);
        }
        Assert.True(quit);
    }

    [Fact]
    public void RoundScoresOneGuessShowsTheOtherTwoAsWrongAndRedraws()
    {
        Open("play", "start");
        GameManager game = Object.FindObjectOfType<GameManager>();
        var animators = new[] { game.xAnimator, game.yAnimator, game.zAnimator };
        var drawn = new bool[3];
        // Repeats until each of the three positions has been the hidden one, with 200 rounds as a
        // bound.
        for (int round = 0; round < 200 && drawn.Contains(false); round++)
        {
            int score = int.Parse(game.scoreText.text);
            Heard();
            Scenes.Press("x");
            // Only the x guess counts: the y press must add no sound, as the single expected line
            // shows.
            Scenes.Press("y");
            Run(0.2f);
            int[] hidden = Enumerable.Range(0, 3).Where(i => !animators[i].GetBool("xyz"[i] + "IsWrong")).ToArray();
            Assert.Single(hidden);
            drawn[hidden[0]] = true;
            // Example: if z is hidden, x and y show as wrong, xyzClick plays and the score falls
            // to 0; if x is hidden, xyzClickRight plays and the score rises by one.
            bool right = hidden[0] == 0;
            Assert.Equal(right ? "[sound] xyzClickRight" : "[sound] xyzClick", Heard());
            PlayerLoop.RunUntilIdle();
            Assert.Equal(right ? score + 1 : 0, int.Parse(game.scoreText.text));
            Assert.True(game.xButton.interactable && game.yButton.interactable && game.zButton.interactable);
            Assert.DoesNotContain(Enumerable.Range(0, 3), i => animators[i].GetBool("xyz"[i] + "IsWrong") || animators[i].GetBool("xyz"[i] + "Selected"));
        }
        Assert.DoesNotContain(false, drawn);
    }

    [Fact]
    public void BeatenHighScoreIsSavedAndBothAreRestoredOnReturnAndAfterARestart()
    {
        PlayerPrefs.SetInt("Score", 5);
        PlayerPrefs.SetInt("HighScore", 3);
        Open("play", "start");
        GameManager game = Object.FindObjectOfType<GameManager>();
        // A saved score above the high score lifts it: 5 against 3 shows and saves 5 for both.
        Assert.Equal(("5", "5"), (game.scoreText.text, game.highScoreText.text));
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore", 0));
        Open("z");
        var shown = (game.scoreText.text, game.highScoreText.text);
        // z is a guess: right gives 6 and 6, wrong resets the score to 0 and keeps the high score
        // at 5.
        Assert.Contains(shown, new[] { ("6", "6"), ("0", "5") });
        Assert.Equal(shown, (PlayerPrefs.GetInt("Score", -1).ToString(), PlayerPrefs.GetInt("HighScore", -1).ToString()));
        Open("menu", "start");
        game = Object.FindObjectOfType<GameManager>();
        Assert.Equal(shown, (game.scoreText.text, game.highScoreText.text));
        // Boot keeps PlayerPrefs, so after this restart the values come only from the saved keys.
        PlayerLoop.Boot();
        Open("play", "start");
        game = Object.FindObjectOfType<GameManager>();
        Assert.Equal(shown, (game.scoreText.text, game.highScoreText.text));
    }

    [Fact]
    public void GamesMenuButtonReturnsToTheMenuAfterItsTransition()
    {
        Open("play", "start");
        Scenes.Press("menu");
        Run(0.15f);
        Assert.Equal(2, PlayerLoop.scene);
        PlayerLoop.RunUntilIdle();
        Assert.Equal(1, PlayerLoop.scene);
    }

    [Fact]
    public void SoundOffSilencesEverySoundButTheThemeAndItsOwnClickFollowsTheNewValue()
    {
        Open("play", "options");
        Heard();
        Open("sound");
        Assert.Equal(0, PlayerPrefs.GetInt("SFX", 1));
        Assert.True(Object.FindObjectOfType<Options>().soundAnimator.GetBool("off"));
        // With SFX at 0, these clicks and the x guess stay silent, so nothing is printed.
        Open("reset", "menu", "start", "x");
        Assert.Equal("", Heard());
        PlayerLoop.Boot();
        // The new scene 0 still plays its Theme with SFX off.
        Assert.Equal("[sound] Theme", Heard());
        Open("play", "options", "sound");
        // The play and options clicks stay silent; only the sound button's click is heard, because
        // it follows the value the press just turned back on.
        Assert.Equal("[sound] Click", Heard());
        Assert.Equal(1, PlayerPrefs.GetInt("SFX", 0));
    }

    [Fact]
    public void MusicToggleMutesAndUnmutesTheTheme()
    {
        Open("play", "options");
        AudioSource theme = AudioManager.instance.sounds.Single(s => s.name == "Theme").source;
        Open("music");
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
        Assert.True(theme.mute);
        Open("music");
        Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
        Assert.False(theme.mute);
    }

    [Fact]
    public void ResetDeletesBothScoresAfterItsDelayAndStaysPressable()
    {
        PlayerPrefs.SetInt("Score", 4);
        PlayerPrefs.SetInt("HighScore", 7);
        Open("play", "options");
        Scenes.Press("reset");
        Run(0.15f);
        // At 0.15 s the delete has not happened yet.
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore", -1));
        PlayerLoop.RunUntilIdle();
        Assert.Equal((-1, -1), (PlayerPrefs.GetInt("Score", -1), PlayerPrefs.GetInt("HighScore", -1)));
        Assert.True(Object.FindObjectOfType<Options>().resetButton.interactable);
        Open("menu", "start");
        GameManager game = Object.FindObjectOfType<GameManager>();
        Assert.Equal(("0", "0"), (game.scoreText.text, game.highScoreText.text));
    }

    [Fact]
    public void OptionsShowTheSavedStatesAndItsMenuButtonReturnsToTheMenu()
    {
        PlayerPrefs.SetInt("SFX", 0);
        Open("play", "options");
        Options options = Object.FindObjectOfType<Options>();
        Assert.True(options.soundAnimator.GetBool("off"));
        // Music was deleted in the constructor, so its toggle does not show off.
        Assert.False(options.musicAnimator.GetBool("off"));
        Open("menu");
        Assert.Equal(1, PlayerLoop.scene);
    }

    [Fact]
    public void FirstAudioManagerLivesOnStartsTheThemeOnceAndWarnsOfAnUnknownSound()
    {
        AudioManager first = AudioManager.instance;
        Open("play", "start", "menu", "options", "menu");
        Assert.Same(first, Assert.Single(Object.FindObjectsOfType<AudioManager>()));
        // Counts everything printed since the constructor, Boot included: the theme starts once
        // across all these scene loads.
        Assert.Single(output.ToString().Split('\n'), line => line.Trim() == "[sound] Theme");
        Heard();
        first.Play("Nope");
        Assert.Equal("Warning: Sound: Nope not found!", Heard());
    }
}
