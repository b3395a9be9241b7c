/*
 * Fades a black image from transparent to opaque over one second and then loads a scene; after
 * FakeLoad it fades to black without loading. The component stays disabled from Start until
 * SetLevelName or FakeLoad enables it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeOut : MonoBehaviour
{
    public Image sprite;
    float timeTick;
    string levelName;
    bool fake;

    void Start()
    {
        this.enabled = false;
        timeTick = 1;
        sprite.color = new Color(0, 0, 0, 0);
        sprite.enabled = false;
    }

    void Update()
    {
        if (timeTick < 1)
        {
            timeTick += Time.deltaTime;
            timeTick = Mathf.Clamp(timeTick, 0, 1);
            sprite.color = new Color(0, 0, 0, timeTick);
        }
        else
        {
            // LoadScene is called on every frame while the alpha stays at 1.
            if (!fake) SceneManager.LoadScene(levelName);
        }
    }

    /// <summary>
    /// After FakeLoad the fade is not restarted, so the named scene loads as soon as the screen is
    /// fully black; fake is then cleared.
    /// </summary>
    public void SetLevelName(string SenceName)
    {
        levelName = SenceName;
        this.enabled = true;
        sprite.enabled = true;
        if (!fake)
        {
            timeTick = 0;
        }
        fake = false;
    }

    public void FakeLoad()
    {
        this.enabled = true;
        sprite.enabled = true;
        timeTick = 0;
        fake = true;
    }
}
