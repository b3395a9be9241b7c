/*
 * Spawns a hover tooltip as a child of a UI element when the pointer enters it, and removes it
 * when the pointer leaves or the element is disabled. One of the SetData overloads first records
 * the tip kind and its payload: an id with an optional index, a unit with an optional index, a
 * text string, or a label-to-value dictionary. Each overload resets the payload fields it does not
 * use. On pointer enter, the kind picks a prefab under Resources, and the element's screen
 * position picks one of four placement codes. Both the code and the payload go to the matching
 * Show overload of the prefab's BaseHoveTip component, and removal finds those children by the tip
 * tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Selects both the prefab and the Show overload, and Null turns hovering off. Kinds that need the
/// same payload share one branch of the second switch in OnPointerEnter.
/// </summary>
public enum TipType
{
    Null,
    Help,//(id:无) 头脑提示 文本
    Title,//(id:天赋)
    Tactics,//(id:战术)
    Skill,//(id:技能)
    Weapon,//(id:武器,序号)
    Shield,//(id:防护罩)
    Ablity,
    Effect,//(id:效果,序号)
    Faction,//（id：阵营）
    UnitType,//(id:类型)
    UnitData,//（舰船）
    UnitWeapon,//（舰船，序号）
    UnitShield,//（舰船）
    UnitAblity,//（舰队，序号）
    TextList,//文本列表
    PlanetFeature,//名称，序号
}

public class HoverTipController : MonoBehaviour,
        IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Set from the Inspector or by SetData. It is passed to the id-based Show overloads for Title,
    /// Tactics, Skill, Shield, Ablity, Faction, UnitType and PlanetFeature, and with the index for
    /// Weapon and Effect.
    /// </summary>
    public int id;//用于天赋，防护罩，济示，阵营，类型
    public TipType type;
    /// <summary>
    /// Starts at 1, which only matters if the controller is used without any SetData call. Every
    /// overload overwrites it, with 0 where no index is given.
    /// </summary>
    private int count = 1;//用于武器、效果的序号
    private Unit unit;
    string text = "";
    /// <summary>
    /// Payload for TextList. SetData with a dictionary stores the caller's dictionary itself, not a
    /// copy, and every other overload calls Clear on whichever dictionary is held at that moment.
    /// </summary>
    private Dictionary<string, string> texts = new Dictionary<string, string>();

    /// <summary>
    /// Text payload for Help. Clearing the other fields keeps a reused controller from carrying an
    /// old unit, id or list into the next hover.
    /// </summary>
    public void SetData(TipType t, string data)
    {
        type = t;
        text = data;
        id = 0;
        count = 0;
        texts.Clear();
        unit = null;
    }

    /// <summary>
    /// Id plus index payload, used by Weapon and Effect.
    /// </summary>
    public void SetData(TipType t, int i, int c)
    {
        type = t;
        id = i;
        count = c;
        text = "";
        texts.Clear();
        unit = null;
    }

    public void SetData(TipType t, int i)
    {
        type = t;
        id = i;
        count = 0;
        text = "";
        texts.Clear();
        unit = null;
    }

    /// <summary>
    /// Unit payload for UnitData and UnitShield. The unit is kept by reference and read only when
    /// the tip opens, so its values at hover time are shown.
    /// </summary>
    public void SetData(TipType t, Unit data)
    {
        type = t;
        unit = data;
        id = 0;
        count = 0;
        text = "";
        texts.Clear();
    }

    /// <summary>
    /// Unit plus index for UnitWeapon and UnitAblity. The index is handed to the tip unchanged, and
    /// UnitAblityTip uses it on unit.Ablitys, so it must be in range for that list.
    /// </summary>
    public void SetData(TipType t, Unit data,int c)
    {
        type = t;
        unit = data;
        count = c;
        id = 0;
        text = "";
        texts.Clear();
    }

    public void SetData(TipType t, Dictionary<string, string> data)
    {
        type = t;
        texts = data;
        unit = null;
        count = 0;
        id = 0;
        text = "";
    }

    /// <summary>
    /// Builds the tip fresh on every enter; nothing is cached between hovers.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (type == TipType.Null)
        {
            return;
        }
        // Help tips are skipped while Controller.needHelp is false; the other kinds ignore that
        // flag.
        if(type == TipType.Help && !Controller.needHelp)
        {
            return;
        }
        // Prefab names are appended to this Resources folder path. Null has already returned, so
        // every remaining kind gets a name.
        string path = "Prefabs/UI/HoverTips/";
        switch (type)
        {
            case TipType.Help:
                path += "helpPanel";
                break;
            case TipType.Title:
                path += "titlePanel";
                break;
            case TipType.Tactics:
                path += "tacticsPanel";
                break;
            case TipType.Skill:
                path += "skillPanel";
                break;
            case TipType.Weapon:
                path += "weaponPanel";
                break;
            case TipType.Shield:
                path += "shieldPanel";
                break;
            case TipType.Ablity:
                path += "ablityPanel";
                break;
            case TipType.Effect:
                path += "effectPanel";
                break;
            case TipType.Faction:
                path += "factionPanel";
                break;
            case TipType.UnitType:
                path += "unitTypePanel";
                break;
            case TipType.UnitData:
                path += "unitDataPanel";
                break;
            case TipType.UnitWeapon:
                path += "unitWeaponPanel";
                break;
            case TipType.UnitShield:
                path += "unitShieldPanel";
                break;
            case TipType.UnitAblity:
                path += "unitAblityPanel";
                break;
            case TipType.TextList:
                path += "textListPanel";
                break;
            case TipType.PlanetFeature:
                path += "planetFeaturePanel";
                break;
        }
        // Resources.Load returns null for a missing prefab and Instantiate then fails, so each
        // name above must match a prefab under a Resources folder.
        GameObject g = Instantiate(Resources.Load(path)) as GameObject;
        // Parenting to the hovered element lets OnPointerExit and OnDisable find the tip among its
        // children. Passing false keeps the prefab's local layout instead of its world position.
        g.transform.SetParent(gameObject.transform, false);
        Vector2 pos = GetComponent<RectTransform>().position;
        // Flips y so it is measured from the top of the screen: on a 1080 px high screen, pos.y
        // 900 gives newPos.y 180, near the top.
        Vector2 newPos = new Vector2(pos.x, Screen.height - pos.y);
        // The tip root takes the element's size and sits on it at offset zero. Each tip's back
        // panel, anchored to the root's edges, therefore lines up with the element's edges.
        g.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
        g.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // Code 0 means the element is in the left tenth and not in the top tenth, 1 means near the
        // right side, 2 the bottom half, and 3 everything else. The tip scripts open the panel to
        // the right for 0, to the left for 1, above for 2 and below for 3.
        switch (type)
        {
            case TipType.Help:
                // Help uses a narrower right-side test than most kinds: only the rightmost tenth,
                // outside the top and bottom tenths, gives code 1.
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(text,0);
                }
                else if (newPos.x > Screen.width * 0.9 && newPos.y > Screen.height * 0.1
                       && newPos.y < Screen.height * 0.9)
                {
                    g.GetComponent<BaseHoveTip>().Show(text, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(text, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(text, 3);
                }
                break;
            case TipType.Weapon:
            case TipType.Effect:
                // Worked case on 1920x1080: newPos (1700, 180) fails the left test and passes x >
                // 1536 with y between 108 and 972, giving code 1. For Help the same point fails x
                // > 1728 and has y below 540, giving code 3.
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(id, count, 0);
                }
                else if (newPos.x > Screen.width * 0.9 || (newPos.x > Screen.width * 0.8 && newPos.y > Screen.height * 0.1
                       && newPos.y < Screen.height * 0.9))
                {
                    g.GetComponent<BaseHoveTip>().Show(id, count, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(id, count, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(id, count, 3);
                }
                break;
            // These kinds need only the id; count is not passed.
            case TipType.Title:
            case TipType.Tactics:
            case TipType.Skill:
            case TipType.Shield:
            case TipType.Ablity:
            case TipType.Faction:
            case TipType.UnitType:
            case TipType.PlanetFeature:
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(id, 0);
                }
                else if (newPos.x > Screen.width * 0.9 || (newPos.x > Screen.width * 0.8 && newPos.y > Screen.height * 0.1
                       && newPos.y < Screen.height * 0.9))
                {
                    g.GetComponent<BaseHoveTip>().Show(id, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(id, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(id, 3);
                }
                break;
            // The right-side test here is x beyond the right tenth and below the top tenth only,
            // with no 0.8 band and no bottom limit.
            case TipType.UnitData:
            case TipType.UnitShield:
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, 0);
                }
                else if (newPos.x > Screen.width * 0.9 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, 3);
                }
                break;
            // Unit plus index; count goes through as set by SetData.
            case TipType.UnitWeapon:
            case TipType.UnitAblity:
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(unit,count, 0);
                }
                else if (newPos.x > Screen.width * 0.9 || (newPos.x > Screen.width * 0.8 && newPos.y > Screen.height * 0.1
                       && newPos.y < Screen.height * 0.9))
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, count, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, count, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(unit, count, 3);
                }
                break;
            // The stored dictionary is passed as is, and TextListTip turns each entry into one
            // row.
            case TipType.TextList:
                if (newPos.x < Screen.width * 0.1 && newPos.y > Screen.height * 0.1)
                {
                    g.GetComponent<BaseHoveTip>().Show(texts, 0);
                }
                else if (newPos.x > Screen.width * 0.9 || (newPos.x > Screen.width * 0.8 && newPos.y > Screen.height * 0.1
                       && newPos.y < Screen.height * 0.9))
                {
                    g.GetComponent<BaseHoveTip>().Show(texts, 1);
                }
                else if (newPos.y >= Screen.height * 0.5)
                {
                    g.GetComponent<BaseHoveTip>().Show(texts, 2);
                }
                else
                {
                    g.GetComponent<BaseHoveTip>().Show(texts, 3);
                }
                break;
        }
    }
    
    /// <summary>
    /// Removes every child tagged tip, so the spawned prefabs must carry that tag or they stay
    /// after the pointer leaves. Untagged children are left alone, and walking from the last index
    /// down keeps the remaining indices valid.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        for(int i=this.gameObject.transform.childCount - 1; i >= 0; i--)
        {
            if (this.gameObject.transform.GetChild(i).CompareTag("tip"))
            {
                Destroy(this.gameObject.transform.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Same cleanup when the element is disabled, so a tip opened on it does not stay behind if the
    /// element is switched off while hovered.
    /// </summary>
    private void OnDisable()
    {
        for (int i = this.gameObject.transform.childCount - 1; i >= 0; i--)
        {
            if (this.gameObject.transform.GetChild(i).CompareTag("tip"))
            {
                Destroy(this.gameObject.transform.GetChild(i).gameObject);
            }
        }
    }
}
