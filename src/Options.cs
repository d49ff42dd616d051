/*
 * Runs the settings screen, which toggles the SFX and Music preferences, clears saved scores and
 * returns to the menu. Both preferences are stored in PlayerPrefs as 1 for on, the default, and 0
 * for off. AudioManager reads SFX when playing a sound and reads Music each frame for the theme.
 * Awake sets each button animator's off flag from the stored value before Start animates the
 * buttons in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class Options : MonoBehaviour
{
    private const float animationTime = 0.25f;

    public Button musicButton;
    public Button soundButton;
    public Button resetButton;
    public Button menuButton;

    public Animator musicAnimator;
    public Animator soundAnimator;
    public Animator resetAnimator;
    public Animator menuAnimator;

    private void Awake()
    {
        // Reading with a default of 1 means a first run shows both settings as on.
        if(PlayerPrefs.GetInt("SFX", 1) == 0)
            soundAnimator.SetBool("off", true);
        else
            soundAnimator.SetBool("off", false);
        if (PlayerPrefs.GetInt("Music", 1) == 0)
            musicAnimator.SetBool("off", true);
        else
            musicAnimator.SetBool("off", false);
    }
    void Start()
    {
        EnableButtons();
        musicAnimator.SetTrigger("start");
        soundAnimator.SetTrigger("start");
        resetAnimator.SetTrigger("start");
        menuAnimator.SetTrigger("start");
    }

    void EnableButtons()
    {
        musicButton.interactable = true;
        soundButton.interactable = true;
        resetButton.interactable = true;
        menuButton.interactable = true;
    }

    void DisableButtons()
    {
        musicButton.interactable = false;
        soundButton.interactable = false;
        resetButton.interactable = false;
        menuButton.interactable = false;
    }

    public void SoundPressed()
    {
        if (PlayerPrefs.GetInt("SFX", 1) == 0)
        {
            PlayerPrefs.SetInt("SFX", 1);
            soundAnimator.SetBool("off", false);
        }
        else
        {
            PlayerPrefs.SetInt("SFX", 0);
            soundAnimator.SetBool("off", true);
        }

        // The click plays after the toggle, so it is heard when SFX is turned on and skipped when
        // SFX is turned off.
        FindObjectOfType<AudioManager>().Play("Click");
    }

    public void MusicPressed()
    {
        // Here the click comes first; the Music preference only mutes "Theme", so the click plays
        // whenever SFX is on.
        FindObjectOfType<AudioManager>().Play("Click");
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            PlayerPrefs.SetInt("Music", 1);
            musicAnimator.SetBool("off", false);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 0);
            musicAnimator.SetBool("off", true);
        }
    }

    public void ResetPressed()
    {
        // Reset does not disable the buttons, so the screen stays usable while the score reset
        // runs.
        FindObjectOfType<AudioManager>().Play("Click");
        resetAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerResetAnim());
        StartCoroutine(ResetScoresDelay());
    }

    public void MenuPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        DisableButtons();
        menuAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerAnim());
        StartCoroutine(ExitToMenuDelay());
    }

    IEnumerator TriggerAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        musicAnimator.SetTrigger("reduced");
        soundAnimator.SetTrigger("reduced");
        resetAnimator.SetTrigger("reduced");
        menuAnimator.SetTrigger("reduced");
    }

    IEnumerator ExitToMenuDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        SceneManager.LoadScene(1);
    }

    IEnumerator TriggerResetAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        resetAnimator.SetTrigger("reduced");
    }

    IEnumerator ResetScoresDelay()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        // Once the keys are deleted, GetInt returns its default of 0, so the game's next Start
        // begins with a score and high score of zero.
        PlayerPrefs.DeleteKey("HighScore");
        PlayerPrefs.DeleteKey("Score");
        resetAnimator.SetTrigger("chosen");
        resetAnimator.SetTrigger("start");
    }
}
