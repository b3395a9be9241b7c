/*
 * Draws one policy cell of the player faction's policy tree. Show looks up the policy and its
 * status by 1-based order, picks the frame sprite from that status, and replaces the icon under
 * picBack with a new prefab. Select only toggles the highlight object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PolicyButton : MonoBehaviour
{
    public RectTransform picBack;
    public Image box;
    public Text nameText;

    public GameObject selected;

    public Sprite boxSprite1;
    public Sprite boxSprite2;
    public Sprite boxSprite3;
    public Sprite boxSprite4;

    public void Show(int order)
    {
        Faction playFaction = Informations.Instance.GetFaction(Controller.playFaction);
        Policy policy = Informations.Instance.GetPolicy(playFaction.policyId, order);
        // policyStatus is 0-based, so order 1 reads index 0.
        PolicyStatus status = playFaction.policyStatus[order - 1];

        for (int i = picBack.childCount - 1; i >= 0; i--)
        {
            Destroy(picBack.GetChild(i).gameObject);
        }

        // Status 2 and status 1 each get their own frame. Otherwise the frame depends on whether
        // GetAblePolicy lists this order, and only the unavailable case switches to the black icon
        // set.
        string path = "Prefabs/UI/Policy/PolicyIcon/policyIcon" + policy.icon.ToString();
        if (status.learned == 2)
        {
            box.sprite = boxSprite1;
        }
        else if (status.learned == 1)
        {
            box.sprite = boxSprite2;
        }
        else if (playFaction.GetAblePolicy().Contains(order))
        {
            box.sprite = boxSprite3;
        }
        else
        {
            box.sprite = boxSprite4;
            path = "Prefabs/UI/Policy/PolicyIconBlack/policyIcon" + policy.icon.ToString();
        }

        nameText.text = LanguageCollect.Instance.GetMenuName(policy.name);
        GameObject icon = Instantiate(Resources.Load(path)) as GameObject;
        icon.transform.SetParent(picBack, false);
    }

    public void Select(bool s)
    {
        selected.SetActive(s);
    }
}
