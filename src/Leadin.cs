/*
 * Plays the opening logo sequence and then loads the StartGame scene. After 1.5 s the first logo
 * is hidden and a sound plays, and after another 1.5 s the scene loads. When isChina is set, the
 * second logo is hidden first and 1.5 s more pass, 4.5 s in all; advice is shown only in that
 * case.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.SceneManagement;

public class Leadin : MonoBehaviour
{
    public GameObject publishLogo;
    public GameObject companyLogo;
    public GameObject advice;

    public bool isChina;

    private void Start()
    {
        advice.SetActive(isChina);
        StartCoroutine(Show());
    }

    private IEnumerator Show()
    {
        yield return new WaitForSeconds(1.5f);
        publishLogo.SetActive(false);
        SoundController.Instance.PlaySound("Effect/UI/companySound");
        yield return new WaitForSeconds(1.5f);
        if (isChina)
        {
            companyLogo.SetActive(false);
            yield return new WaitForSeconds(1.5f);
        }
        SceneManager.LoadScene("StartGame");
    }

}
