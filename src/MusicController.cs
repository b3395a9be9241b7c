/*
 * Fades the GameObject's AudioSource in or out over half a second; SetInfo picks direction and
 * volume, Update drives it.
 */
using UnityEngine;

/// <summary>
/// 淡入淡出背景音樂的特效
/// </summary>
public class MusicController : MonoBehaviour
{
    bool isShow;
    float volume;
    float timeTick;

    void Start() {

    }
    
    void Update() {
        timeTick += Time.deltaTime;

        // t = timeTick * 2 spans 0 to 1 in 0.5 s: fading in to 0.8, 0.25 s gives 0.4.
        if (timeTick < 0.5f) {
            if (isShow)
                GetComponent<AudioSource>().volume = Mathf.Lerp(0, volume, timeTick * 2);
            else
                GetComponent<AudioSource>().volume = Mathf.Lerp(volume, 0, timeTick * 2);
        }
        else {
            // Fade-in removes only this component; fade-out destroys the whole GameObject.
            if (isShow) {
                GetComponent<AudioSource>().volume = volume;
                Destroy(this);
            }
            else {
                Destroy(gameObject);
            }
        }
    }

    public void SetInfo(bool isShow, float volume) {
        this.isShow = isShow;
        this.volume = volume;

        if (isShow) {
            GetComponent<AudioSource>().volume = 0;
        }
    }
}
