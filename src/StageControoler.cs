/*
 * Scrolls three background layers to the right at different speeds while a flag is set, giving a
 * parallax effect. Show puts every layer back at the start x and begins the scroll, and Stop only
 * freezes them where they are.
 */
using UnityEngine;
using UnityEngine.UI;
public class StageControoler : MonoBehaviour {
    public Transform far;
    public Transform mid;
    public Transform near;

    bool move;

    private BattleController bCtrl;

    /// <summary>
    /// Every layer starts at this x each time Show runs.
    /// </summary>
    float beginX = -2.0f;

    /// <summary>
    /// Units per second. The near layer moves fastest, so after 10 s far, mid and near have moved
    /// 0.2, 0.3 and 0.4.
    /// </summary>
    float farSpeed = 0.02f;
    float midSpeed = 0.03f;
    float nearSpeed = 0.04f;

    void Awake()
    {
        bCtrl = GameObject.Find("Board").GetComponent<BattleController>();
        move = false;
    }

    public void Show()
    {
        far.localPosition = new Vector3(beginX, 0, 0);
        // The small z offsets keep the three layers in a fixed depth order. Update writes the same
        // values back every frame.
        mid.localPosition= new Vector3(beginX, 0, -0.01f);
        near.localPosition = new Vector3(beginX, 0, -0.02f);
        move = true;
    }

    public void Stop()
    {
        move = false;
    }

    void Update()
    {
        if(move)
        {
            far.localPosition = new Vector3(far.localPosition.x + Time.deltaTime * farSpeed, 0, 0);
            mid.localPosition = new Vector3(mid.localPosition.x + Time.deltaTime * midSpeed, 0, -0.01f);
            near.localPosition = new Vector3(near.localPosition.x + Time.deltaTime * nearSpeed, 0, -0.02f);
        }
    }
}
