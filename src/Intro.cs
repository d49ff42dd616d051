/*
 * Plays a start animation on one button. When it is pressed, it plays a click, disables the
 * button, triggers its exit animations after 0.1 s and loads build index 1 after 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;


public class Intro : MonoBehaviour
{
    private const float animationTime = 0.25f;
    public Button button;
    public Animator buttonAnimator;
    public Animator textAnimator;

    

    void Start()
    {
        button.interactable = true;
        buttonAnimator.SetTrigger("start");
    }

    
    public void ButtonPressed()
    {
        FindObjectOfType<AudioManager>().Play("Click");
        
        // Disabling the button first keeps a repeat press from starting the scene load twice.
        button.interactable = false;
        buttonAnimator.SetTrigger("chosen");
        StartCoroutine(TriggerAnim());
        StartCoroutine(StartGameDelay());
    }

    IEnumerator TriggerAnim()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        buttonAnimator.SetTrigger("reduced");
        textAnimator.SetTrigger("end");
    }

    IEnumerator StartGameDelay()
    {
        yield return new WaitForSecondsRealtime(animationTime);
        SceneManager.LoadScene(1);
    }
}
