/*
 * Plays the story credits scene: Awake shows the fade-in overlay, sets the skip text, starts music
 * and launches Play, which brings the back button in after 2 s and, 60 s later, takes it out and
 * hands "Strategy" to fadeOut. Skip runs the same ending at once, with a click sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class StoryController : MonoBehaviour {
    public FadeOut fadeOut;
    public GameObject fadeIn;
    public GameObject credits;
    public Credits story;

    public RectTransform buttonBack;
    /// <summary>
    /// ButtonBackIn places the button at backRight and then moves it to backCenter; ButtonBacOut
    /// moves it back to backRight.
    /// </summary>
    Vector3 backRight = new Vector3(410, -220, 0);
    Vector3 backCenter = new Vector3(-70, -220, 0);

    public Text skipText;

    void Awake() {
        fadeIn.SetActive(true);
        buttonBack.gameObject.SetActive(false);
        skipText.text = LanguageCollect.Instance.GetMenuName(2220);

        SoundController.Instance.PlayBackgroundMusic("Music/02Event");

        StartCoroutine(Play());
    }

    IEnumerator Play() {

        credits.SetActive(true);
        yield return new WaitForSeconds(2);
        StartCoroutine(ButtonBackIn());

        yield return new WaitForSeconds(60);
        StartCoroutine(ButtonBacOut());

        fadeOut.SetLevelName("Strategy");
    }

    IEnumerator ButtonBackIn() {
        buttonBack.anchoredPosition = backRight;
        buttonBack.gameObject.SetActive(true);
        buttonBack.AnchorTo(backCenter, 0.5f);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator ButtonBacOut() {
        buttonBack.AnchorTo(backRight, 0.5f);
        yield return new WaitForSeconds(0.5f);
        buttonBack.gameObject.SetActive(false);
    }

    public void Skip() {

        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        StartCoroutine(ButtonBacOut());
        fadeOut.SetLevelName("Strategy");
    }
}
