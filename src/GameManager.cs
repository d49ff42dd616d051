/*
 * Runs a guessing round in which one of three buttons is secretly correct: a correct pick adds one
 * to the score and a wrong pick resets it to zero. Start loads score and high score from
 * PlayerPrefs and calls ReloadScene, which clears animator flags, saves the scores, draws a new
 * hidden choice and re-enables the buttons. Each press disables the buttons and starts timed
 * coroutines for the result animations. After animationTime it calls ReloadScene again for the
 * next round. Scores are static, so they are shared by every GameManager instance.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Choices are numbered 1 to numberOfOptions: button X is 1, Y is 2 and Z is 3.
    /// </summary>
    private const int numberOfOptions = 3;
    private int hiddenElement;
    private const float animationTime = 0.4f;
    private static int playerScore;
    private static int playerHighScore;

    public Button xButton;
    public Button yButton;
    public Button zButton;
    public Button menuButton;
    public Animator xAnimator;
    public Animator yAnimator;
    public Animator zAnimator;
    public Animator menuAnimator;
    public Animator scoreAnimator;
    public Animator highScoreAnimator;
    public Text scoreText;
    public Text highScoreText;
    
    private static int GetRandomNumber()
    {
        using (var rng = new RNGCryptoServiceProvider())
        {
            var b = Convert.ToByte(numberOfOptions);
            var randomNumber = new byte[1];
            // Rejection sampling keeps the draw uniform by redrawing any byte at or above the
            // largest multiple of b. With b = 3, 255 % 3 is 0, so the cutoff is 255 and only 255
            // is redrawn. That leaves 0..254, which gives 85 values per remainder, so the result
            // is 1, 2 or 3 with equal chance.
            do
            {
                rng.GetBytes(randomNumber);
            }
            while (randomNumber[0] >= byte.MaxValue - byte.MaxValue % b);
            return randomNumber[0] % b + 1;
        }
    }

    void Start()
    {
        menuAnimator.SetTrigger("start");

        playerScore = PlayerPrefs.GetInt("Score", 0);
        playerHighScore = PlayerPrefs.GetInt("HighScore", 0);

        ReloadScene();
    }

    void ReloadScene()
    {
        xAnimator.SetBool("xSelected", false);
        yAnimator.SetBool("ySelected", false);
        zAnimator.SetBool("zSelected", false);
        
        xAnimator.SetBool("xIsWrong", false);
        yAnimator.SetBool("yIsWrong", false);
        zAnimator.SetBool("zIsWrong", false);

        // The high score is only updated here, so a new best is saved when the next round loads,
        // after the delay.
        if (playerScore > playerHighScore)
        {
            playerHighScore = playerScore;
            PlayerPrefs.SetInt("HighScore", playerHighScore);
        }

        // Saving the current score lets Start restore it when the game scene is entered again.
        PlayerPrefs.SetInt("Score", playerScore);

        scoreText.text = playerScore.ToString();
        highScoreText.text = playerHighScore.ToString();

        SetHiddenElement();
        EnableButtons();
    }

    void SetHiddenElement()
    {
        hiddenElement = GetRandomNumber();
    }

    void EnableButtons()
    {
        xButton.interactable = true;
        yButton.interactable = true;
        zButton.interactable = true;
        menuButton.interactable = true;
    }

    /// <summary>
    /// The X, Y and Z handlers differ only in the number they test and the animator they touch. The
    /// score changes at once, but it is not displayed or saved until ReloadScene runs.
    /// </summary>
    public void XPressed()
    {
        if (hiddenElement == 1)
            FindObjectOfType<AudioManager>().Play("xyzClickRight");
        else
            FindObjectOfType<AudioManager>().Play("xyzClick");
        // Buttons stay disabled until ReloadScene re-enables them, so a second press cannot count
        // twice in one round.
        DisableButtons();
        xAnimator.SetBool("xSelected", true);
        StartCoroutine(TriggerResultAnim());
        if (hiddenElement == 1)
        {
            playerScore++;
        }
        else
        {
            playerScore = 0;
            // A wrong pick also clears its own selected flag after 0.24 s (0.6 × 0.4), before the
            // 0.4 s reload clears every flag.
            StartCoroutine(ResetInvertion(1));
        }
        StartCoroutine(ReloadSceneDelay());
    }

    public void YPressed()
    {
        if (hiddenElement == 2)
            FindObjectOfType<AudioManager>().Play("xyzClickRight");
        else
            FindObjectOfType<AudioManager>().Play("xyzClick");
        DisableButtons();
        yAnimator.SetBool("ySelected", true);
        StartCoroutine(TriggerResultAnim());
        if (hiddenElement == 2)
        {
            playerScore++;
        }
        else
        {
            playerScore = 0;
            StartCoroutine(ResetInvertion(2));
        }
        StartCoroutine(ReloadSceneDelay());
    }

    public void ZPressed()
    {
        if (hiddenElement == 3)
            FindObjectOfType<AudioManager>().Play("xyzClickRight");
        else
            FindObjectOfType<AudioManager>().Play("xyzClick");
        DisableButtons();
        zAnimator.SetBool("zSelected", true);
        StartCoroutine(TriggerResultAnim());
        if (hiddenElement == 3)
        {
            playerScore++;
        }
        else
        {
            playerScore = 0;
            StartCoroutine(ResetInvertion(3));
        }
        StartCoroutine(ReloadSceneDelay());
    }

    public void MenuPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        DisableButtons();
        // Nothing is saved here: the last ReloadScene already wrote the score, and Start reads it
        // back when the game is entered again.
        menuAnimator.SetTrigger("chosen");
        scoreAnimator.SetTrigger("exit");
        highScoreAnimator.SetTrigger("exit");
        StartCoroutine(TriggerMenuAnim());
        StartCoroutine(ExitToMenuDelay());
    }

    void DisableButtons()
    {
        xButton.interactable = false;
        yButton.interactable = false;
        zButton.interactable = false;
        menuButton.interactable = false;
        return;
    }

    IEnumerator TriggerResultAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        // 0.1 s after the press, the two buttons that were not correct are marked wrong, so the
        // correct one stays unmarked whatever was chosen.
        switch (hiddenElement)
        {
            case 1:
                yAnimator.SetBool("yIsWrong", true);
                zAnimator.SetBool("zIsWrong", true);
                break;

            case 2:
                xAnimator.SetBool("xIsWrong", true);
                zAnimator.SetBool("zIsWrong", true);
                break;

            case 3:
                yAnimator.SetBool("yIsWrong", true);
                xAnimator.SetBool("xIsWrong", true);
                break;
        }
    }

    IEnumerator ResetInvertion(int element)
    {
        yield return new WaitForSecondsRealtime(0.6f*animationTime);
        switch (element)
        {
            case 1:
                xAnimator.SetBool("xSelected", false);
                break;

            case 2:
                yAnimator.SetBool("ySelected", false);
                break;

            case 3:
                zAnimator.SetBool("zSelected", false);
                break;
        }
    }

    IEnumerator ReloadSceneDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        ReloadScene();
    }

    /// <summary>
    /// Sets all three wrong flags, not only the two losing ones, before the 0.2 s menu load.
    /// </summary>
    IEnumerator TriggerMenuAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        xAnimator.SetBool("xIsWrong", true);
        yAnimator.SetBool("yIsWrong", true);
        zAnimator.SetBool("zIsWrong", true);
        menuAnimator.SetTrigger("reduced");
    }

    IEnumerator ExitToMenuDelay()
    {
        yield return new WaitForSecondsRealtime(0.5f*animationTime);
        // Build index 1 is the same scene that Intro and Options load.
        SceneManager.LoadScene(1);
    }
}
