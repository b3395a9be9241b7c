/*
 * Drives the player's upper-left battle panel: the commander portrait, the turn counter, the
 * tactics name and gauge, the tactics button, and a command list of four buttons that slides in
 * and out. Show fills the panel and must set tacticsName before ShowTP, because ShowTP puts that
 * name into the ready tip. The tactics button has two versions, one shown only when the language
 * setting is CN, and each state change goes to the active one. OnCommand starts a slide coroutine,
 * and the swifting flag blocks further clicks until that coroutine ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleLeftUpController : MonoBehaviour
{

    public BattleController bCtrl;

    public RectTransform headBack;

    public Text turnNum;



    public Text turnCount;

    public Text tacticsName;

    public Image tacticsBar;

    public Button tacticsButton;
    public Button tacticsCNButton;

    public Sprite tacticsImageEmpty;

    public Sprite tacticsImageFull;

    public Animator tacticsButtonAnim;

    public Animator tacticsButtonCNAnim;

    public Sprite tacticsButtonBandImage;

    public Sprite tacticsButtonBandCNImage;

    public Button commandButton;

    public GameObject commandList;

    public Button missionButton;

    public Button infoButton;

    public Button optionButton;

    public Button retreatButton;

    /// <summary>
    /// Filled in Awake in the order mission, info, option, retreat. SelectCommandButtons addresses
    /// the buttons by these indices, 0 to 3.
    /// </summary>
    private SelectButton[] selectButtons;
    [HideInInspector]
    private Vector3 commandListPosDown = new Vector3(35f, -189f, 0f);
    [HideInInspector]
    private Vector3 commandListPosUp = new Vector3(35f, 11f, 0f);

    /// <summary>
    /// True while a slide coroutine runs. Each coroutine clears it when it ends.
    /// </summary>
    private bool swifting;

    #region Base
    private void Awake()
    {
        selectButtons = new SelectButton[4] { missionButton.GetComponent<SelectButton>(), infoButton.GetComponent<SelectButton>(), optionButton.GetComponent<SelectButton>(), retreatButton.GetComponent<SelectButton>() };
        swifting = false;
        if (Controller.languageSelect == "CN")
        {
            tacticsCNButton.gameObject.SetActive(true);
            tacticsButton.gameObject.SetActive(false);
        }
        else
        {
            tacticsCNButton.gameObject.SetActive(false);
            tacticsButton.gameObject.SetActive(true);
        }
    }
    #endregion

    #region DataSet
    public void Show()
    {
        int captainOrder = 0;
        if (bCtrl.playerFleet != null)
        {
            captainOrder = bCtrl.playerFleet.commander;
        }
        else
        {
            // Without a player fleet, the portrait number is the player faction's colour style
            // plus 100. The check below treats such numbers as having no commander tactics.
            captainOrder = Informations.Instance.GetFaction(Controller.playFaction).colorStyle + 100;
        }
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Destroy(headBack.GetChild(i).gameObject);
        }
        GameObject obj = Instantiate(Resources.Load<GameObject>("Prefabs/UI/HeroHeadBattle/heroHeadBattle" + captainOrder.ToString()));
        obj.transform.SetParent(headBack, false);
        turnNum.text = LanguageCollect.Instance.GetMenuName(2287);
        if (bCtrl.turnCount < 10)
        {
            turnCount.text = "0" + bCtrl.turnCount + "/30";
        }
        else
        {
            turnCount.text = bCtrl.turnCount + "/30";
        }
        if (captainOrder < 100)
        {
            tacticsName.text = LanguageCollect.Instance.GetMenuName(Informations.Instance.GetCommanderTactics(Informations.Instance.GetCommander(captainOrder).tactics).name);
            tacticsName.GetComponent<HoverTipController>().SetData(TipType.Tactics, Informations.Instance.GetCommander(captainOrder).tactics);
        }
        else
        {
            tacticsName.text = LanguageCollect.Instance.GetMenuName(2380);
            tacticsName.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2380));
        }
        SetTipData();
        ShowTP();
    }
    #endregion

    #region Swift
    private void SetTipData()
    {
        commandButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4545));
        missionButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4546));
        infoButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4547));
        optionButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4548));
        retreatButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4549));
    }

    public void ShowTP()
    {
        // Below the maximum, the bar shows the fill ratio, and the tactics button is disabled with
        // its band sprite and a not-ready tip. At the maximum, the bar is full, and the button is
        // enabled and animated with a tip that names the tactics.
        if (bCtrl.playerTP < bCtrl.playerTPMax)
        {
            tacticsBar.fillAmount = (float)bCtrl.playerTP / (float)bCtrl.playerTPMax;
            tacticsBar.sprite = tacticsImageEmpty;
            tacticsBar.GetComponent<Animator>().enabled = false;
            if (Controller.languageSelect == "CN")
            {
                tacticsButtonCNAnim.enabled = false;
                tacticsCNButton.enabled = false;
                tacticsCNButton.image.sprite = tacticsButtonBandCNImage;
                tacticsCNButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4569));
            }
            else
            {
                tacticsButtonAnim.enabled = false;
                tacticsButton.enabled = false;
                tacticsButton.image.sprite = tacticsButtonBandImage;
                tacticsButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4569));
            }
        }
        else
        {
            tacticsBar.fillAmount = 1f;
            tacticsBar.sprite = tacticsImageFull;
            tacticsBar.GetComponent<Animator>().enabled = false;
            string tacticsTip = LanguageCollect.Instance.GetMenuName(4570, tacticsName.text);
            if (Controller.languageSelect == "CN")
            {
                tacticsButtonCNAnim.enabled = true;
                tacticsCNButton.enabled = true;
                tacticsCNButton.GetComponent<HoverTipController>().SetData(TipType.Help, tacticsTip);
            }
            else
            {
                tacticsButtonAnim.enabled = true;
                tacticsButton.enabled = true;
                tacticsButton.GetComponent<HoverTipController>().SetData(TipType.Help, tacticsTip);
            }

        }
    }

    public void OnCommand()
    {
        // Clicks during a slide are ignored. The list's current active state decides whether the
        // click opens or closes it.
        if (!swifting)
        {
            if (commandList.activeSelf)
            {
                swifting = true;
                StartCoroutine(ICommandOff());
            }
            else
            {
                swifting = true;
                StartCoroutine(ICommandOn());
            }
        }
    }

    public IEnumerator ICommandOn()
    {
        // The command button is selected here only if it is not selected already, and ICommandOff
        // does the reverse, so repeated opens or closes leave it in the matching state.
        if (!commandButton.GetComponent<SelectButton>().selected)
        {
            commandButton.GetComponent<SelectButton>().Select();
        }
        // The list is moved to the up position before it is activated, so it always slides down
        // from the same place. SelectCommandButtons(-1) clears any selected entry.
        commandList.GetComponent<RectTransform>().anchoredPosition = commandListPosUp;
        commandList.SetActive(true);
        SelectCommandButtons(-1);
        commandList.GetComponent<RectTransform>().AnchorTo(commandListPosDown, 0.1f);
        // The wait matches the 0.1 seconds given to AnchorTo, so swifting clears when the slide is
        // over.
        yield return new WaitForSeconds(0.1f);
        swifting = false;
    }

    public IEnumerator ICommandOff()
    {
        if (commandButton.GetComponent<SelectButton>().selected)
        {
            commandButton.GetComponent<SelectButton>().Select();
        }
        SelectCommandButtons(-1);
        commandList.GetComponent<RectTransform>().AnchorTo(commandListPosUp, 0.1f);
        yield return new WaitForSeconds(0.1f);
        // The list is deactivated only after the slide up, so it stays visible while it moves.
        commandList.SetActive(false);
        swifting = false;
    }

    public void SelectCommandButtons(int order)
    {
        // Select is called on each selected button that is not at order, and on the button at
        // order. With order -1 no index matches, so only buttons that are currently selected are
        // called.
        for (int i = 0; i < 4; i++)
        {
            if ((i != order) && (selectButtons[i].selected))
            {
                selectButtons[i].Select();
            }
            else if (i == order)
            {
                selectButtons[i].Select();
            }
        }
    }


    #endregion
}
