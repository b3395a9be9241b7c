/*
 * Fills a tactics banner with a commander's portrait, tactic name and tactic description, looked
 * up from the commander id. A speed line keeps sweeping across the banner every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class TacticsShow : MonoBehaviour {
    public RectTransform speendLine;
    float speed = 960.0f;
    public Image heroHead;
    public Text tacticsName;
    public Text tacticsDesc;
    public void Show(int co)
    {
        Commander c = Informations.Instance.GetCommander(co);
        CommanderTactics ct = Informations.Instance.GetCommanderTactics(c.tactics);
        string spriteAll = "Portraits/commanderImages";
        // Commander ids start at 1 here, so id 1 takes the first sprite in the sheet, index 0.
        heroHead.sprite = Resources.LoadAll<Sprite>(spriteAll)[co - 1];
        tacticsName.text = LanguageCollect.Instance.GetMenuName(ct.name);
        tacticsDesc.text = LanguageCollect.Instance.GetMenuName(ct.info);
    }

    void Update()
    {
        // Moves right at 960 units per second until x reaches 480, then jumps back to (0, 0), so
        // one sweep takes about 0.5 s. The reset also sets y to 0.
        if(speendLine.anchoredPosition.x < 480.0f)
        {
            speendLine.anchoredPosition = new Vector2(speendLine.anchoredPosition.x+Time.deltaTime*speed, speendLine.anchoredPosition.y);
        }
        else
        {
            speendLine.anchoredPosition = new Vector2(0.0f, 0.0f);
        }
    }
}
