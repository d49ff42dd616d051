/*
 * Drives a three-button menu whose buttons are all enabled and animated in at Start. Any press
 * plays a click, disables every button, marks the chosen one and shrinks all three after 0.1 s.
 * After 0.25 s the press takes effect: Start loads build index 2, Options loads index 3 and Quit
 * calls Application.Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


public class MainMenu : MonoBehaviour
{
    private const float animationTime = 0.25f;
    public Button startButton;
    public Button optionsButton;
    public Button quitButton;

    public Animator startAnimator;
    public Animator optionsAnimator;
    public Animator quitAnimator;

    void Start()
    {
        EnableButtons();
        startAnimator.SetTrigger("start");
        optionsAnimator.SetTrigger("start");
        quitAnimator.SetTrigger("start");
    }

    void EnableButtons()
    {
        startButton.interactable = true;
        optionsButton.interactable = true;
        quitButton.interactable = true;
    }

    void DisableButtons()
    {
        startButton.interactable = false;
        optionsButton.interactable = false;
        quitButton.interactable = false;
    }

    public void StartPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        // Disabling every button on any press keeps two delayed actions from being queued at once.
        DisableButtons();
        startAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerAnim());
        StartCoroutine(StartGameDelay());
    }

    public void OptionsPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        DisableButtons();
        optionsAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerAnim());
        StartCoroutine(OptionsDelay());
    }

    public void QuitPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        DisableButtons();
        quitAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerAnim());
        StartCoroutine(QuitDelay());
    }

    /// <summary>
    /// All three handlers share this, so every button gets the reduced trigger whichever one was
    /// chosen.
    /// </summary>
    IEnumerator TriggerAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        startAnimator.SetTrigger("reduced");
        optionsAnimator.SetTrigger("reduced");
        quitAnimator.SetTrigger("reduced");
    }

    IEnumerator StartGameDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        SceneManager.LoadScene(2); 
    }

    IEnumerator OptionsDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        SceneManager.LoadScene(3);
    }

    IEnumerator QuitDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        // Application.Quit has no effect in the Unity editor, so this only ends a built player.
        Application.Quit();
    }
}
