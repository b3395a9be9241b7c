/*
 * Drives one dialogue panel that slides in from the right, shows a speaker portrait and name,
 * types text one character at a time and slides back out. Scripted lines are fetched by id and
 * chained through nextId: Dialogue picks the first handler, then Event, Talk, RoomEvent and
 * RoomTalk call each other and pass their own id as previous, so each step can decide whether to
 * swap the backdrop or the portrait, and the last step slides out and runs the callback. The short
 * and button variants use the talking flag to refuse overlapping requests. They reuse MoveIn,
 * ShowSpeaker and MoveOut to reset and animate the same panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueController : MonoBehaviour
{
    public RectTransform talkUI;

    public GameObject eventBack;
    public GameObject talkBack;

    public RectTransform headBack;
    public RectTransform NameLightBack;
    public Text speakerName;
    public Text talkText;

    public RectTransform selectOptionBack;
    /// <summary>
    /// Filled in option order by the SelectOption methods, so index i matches optionNames[i];
    /// MoveIn empties it along with the option objects.
    /// </summary>
    public List<Button> selectOptionButtons = new List<Button>();
    /// <summary>
    /// Index into selectOptionButtons of the highlighted option, written by Select; it keeps its
    /// last value until Select runs again.
    /// </summary>
    public int selectOrder;

    public GameObject arrow;
    public GameObject checkBack;
    public GameObject okBack;
    public GameObject cancelBack;

    public Button checkButton;
    public Button okButton;
    public Button cancelButton;
    public Text checkButtonText;
    public Text okButtonText;
    public Text cancelButtonText;


    public GameObject reportUI;
    public RectTransform goldReporttList;
    public RectTransform supplyReporttList;
    public Text goldLeftCount;
    public Text supplyLeftCount;
    public Text reportGoldTotal;
    public Text reportSupplyTotal;

    public delegate void TalkCallback();
    /// <summary>
    /// Turned on by MoveIn and ReportIn; MoveOut turns it off only when asked to.
    /// </summary>
    public GameObject mask;

    /// <summary>
    /// Guard for the short and button methods: while it is true, a new request of that kind returns
    /// at once without showing anything. The Dialogue chain neither reads nor sets it.
    /// </summary>
    private bool talking = false;

    /// <summary>
    /// Anchored positions: center is the on-screen place, right is where talkUI starts and where it
    /// leaves to, and up is where eventShowUI waits above the screen.
    /// </summary>
    public Vector3 menuTransformCenter = new Vector3(0f, 0f, 0f);
    public Vector3 menuTransformRight = new Vector3(960f, 0f, 0f);
    public Vector3 menuTransformUp = new Vector3(0f, 540f, 0f);

    public RectTransform eventShowUI;
    public EventShow eventShow;

    /// <summary>
    /// Entry point for a scripted chain. Type 1 runs the room version with its roomData; otherwise
    /// speaker 0 starts with an event line and any other speaker with a talk line. Passing 0 as
    /// previous marks the first line of the chain.
    /// </summary>
    public IEnumerator Dialogue(int id, TalkCallback call, bool isMask)
    {
        talkText.text = "";
        Dialogue d = Informations.Instance.GetDialogue(id);
        if (d.type == 1)
        {
            yield return StartCoroutine(RoomDialogue(id, d.roomData, call, isMask));
        }
        else if (d.speaker == 0)
        {
            yield return StartCoroutine(Event(id, 0, call, isMask));
        }
        else
        {
            yield return StartCoroutine(Talk(id, 0, call, isMask));

        }
    }

    /// <summary>
    /// Shows one narration line with no portrait, then hands over to the next line. Example: A
    /// (speaker 3) followed by B (speaker 0): B sees pre.speaker 3, so the panel slides out and
    /// back in with the event backdrop. Two event lines in a row keep the panel in place.
    /// </summary>
    public IEnumerator Event(int id, int previous, TalkCallback call, bool isMask)
    {
        Dialogue d = Informations.Instance.GetDialogue(id);
        if (previous == 0)
        {
            yield return StartCoroutine(MoveIn(false));
        }
        else
        {
            Dialogue pre = Informations.Instance.GetDialogue(previous);
            if (pre.speaker > 0)
            {
                yield return StartCoroutine(MoveOut(isMask));
                yield return StartCoroutine(MoveIn(false));
            }
        }
        yield return StartCoroutine(TalkWriter(LanguageCollect.Instance.GetMenuName(d.dialogue)));

        // A nextId of 0 or less ends the chain. Each step waits for the nested coroutine, so the
        // outer caller resumes only after the whole chain and its callback have finished.
        if (d.nextId > 0)
        {
            Dialogue next = Informations.Instance.GetDialogue(d.nextId);
            // Short pause between the key press that closed this line and the start of the next
            // one.
            yield return new WaitForSeconds(0.1f);
            if (next.speaker == 0)
            {
                yield return StartCoroutine(Event(d.nextId, id, call, isMask));
            }
            else
            {
                yield return StartCoroutine(Talk(d.nextId, id, call, isMask));
            }
        }
        else
        {
            // isMask goes to MoveOut's ifButton, so the mask is hidden at the end only when isMask
            // is true. The callback runs after the panel has gone.
            yield return StartCoroutine(MoveOut(isMask));
            call?.Invoke();
        }
    }

    /// <summary>
    /// Shows one spoken line with a portrait. Coming from an event line, the panel is rebuilt with
    /// the talk backdrop; after that rebuild pre.speaker is 0 and d.speaker is not, so the portrait
    /// cleared by MoveIn is loaded again. Consecutive lines by the same speaker keep one portrait.
    /// </summary>
    public IEnumerator Talk(int id, int previous, TalkCallback call, bool isMask)
    {
        Dialogue d = Informations.Instance.GetDialogue(id);
        if (previous == 0)
        {
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(d.speaker));
        }
        else
        {
            Dialogue pre = Informations.Instance.GetDialogue(previous);
            
            if (pre.speaker == 0)
            {
                yield return StartCoroutine(MoveOut(isMask));
                yield return StartCoroutine(MoveIn(true));
            }
            if (pre.speaker != d.speaker)
            {
                yield return StartCoroutine(ShowSpeaker(d.speaker));
            }
        }

        yield return StartCoroutine(TalkWriter(LanguageCollect.Instance.GetMenuName(d.dialogue)));

        if (d.nextId > 0)
        {
            Dialogue next = Informations.Instance.GetDialogue(d.nextId);
            yield return new WaitForSeconds(0.1f);
            if (next.speaker == 0)
            {
                yield return StartCoroutine(Event(d.nextId, id, call, isMask));
            }
            else
            {
                yield return StartCoroutine(Talk(d.nextId, id, call, isMask));
            }
        }
        else
        {
            yield return StartCoroutine(MoveOut(isMask));
            call?.Invoke();
        }

    }

    /// <summary>
    /// Room version of Dialogue: the eventShow view drops from above to the center first. roomData
    /// must hold at least five values, indices 0 to 4, for eventShow.Show. The chain then runs
    /// through RoomEvent and RoomTalk, which follow Event and Talk but also manage the view.
    /// </summary>
    public IEnumerator RoomDialogue(int id, int[] roomData, TalkCallback call, bool isMask)
    {
        eventShowUI.anchoredPosition = menuTransformUp;
        eventShowUI.gameObject.SetActive(true);
        eventShow.Show(roomData[0], roomData[1], roomData[2], roomData[3], roomData[4]);
        eventShowUI.AnchorTo(menuTransformCenter, 0.2f);

        talkText.text = "";
        if (Informations.Instance.GetDialogue(id).speaker == 0)
        {
            yield return StartCoroutine(RoomEvent(id, 0, call, isMask));
        }
        else
        {
            yield return StartCoroutine(RoomTalk(id, 0, call, isMask));
        }
    }

    public IEnumerator RoomEvent(int id, int previous, TalkCallback call, bool isMask)
    {
        Dialogue d = Informations.Instance.GetDialogue(id);
        if (previous == 0)
        {
            yield return StartCoroutine(MoveIn(false));
        }
        else
        {
            Dialogue pre = Informations.Instance.GetDialogue(previous);
            if (pre.speaker > 0)
            {
                yield return StartCoroutine(MoveOut(isMask));
                yield return StartCoroutine(MoveIn(false));
            }
        }
        yield return StartCoroutine(TalkWriter(LanguageCollect.Instance.GetMenuName(d.dialogue)));

        if (d.nextId > 0)
        {
            Dialogue next = Informations.Instance.GetDialogue(d.nextId);
            yield return new WaitForSeconds(0.1f);
            if (next.speaker == 0)
            {
                yield return StartCoroutine(RoomEvent(d.nextId, id, call, isMask));
            }
            else
            {
                yield return StartCoroutine(RoomTalk(d.nextId, id, call, isMask));
            }
        }
        else
        {
            // The view moves back up while MoveOut runs. It is deactivated only after MoveOut's
            // 0.2 s wait, so its slide is visible before it disappears.
            eventShowUI.AnchorTo(menuTransformUp, 0.2f);
            yield return StartCoroutine(MoveOut(isMask));
            eventShowUI.gameObject.SetActive(false);
            call?.Invoke();
        }
    }

    IEnumerator RoomTalk(int id, int previous, TalkCallback call, bool isMask)
    {
        Dialogue d = Informations.Instance.GetDialogue(id);
        if (previous == 0)
        {
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(d.speaker));
        }
        else
        {
            Dialogue pre = Informations.Instance.GetDialogue(previous);
            if (pre.speaker == 0)
            {
                yield return StartCoroutine(MoveOut(isMask));
                yield return StartCoroutine(MoveIn(true));
            }
            if (pre.speaker != d.speaker)
            {
                yield return StartCoroutine(ShowSpeaker(d.speaker));
            }
        }
        // Tells the room view who is talking before the text is typed. This runs for every line,
        // including when the portrait is kept.
        eventShow.Speak(d.speaker);
        yield return StartCoroutine(TalkWriter(LanguageCollect.Instance.GetMenuName(d.dialogue)));

        if (d.nextId > 0)
        {
            Dialogue next = Informations.Instance.GetDialogue(d.nextId);
            yield return new WaitForSeconds(0.1f);
            if (next.speaker == 0)
            {
                yield return StartCoroutine(RoomEvent(d.nextId, id, call, isMask));
            }
            else
            {
                yield return StartCoroutine(RoomTalk(d.nextId, id, call, isMask));
            }
        }
        else
        {
            eventShowUI.AnchorTo(menuTransformUp, 0.2f);
            yield return StartCoroutine(MoveOut(isMask));
            eventShowUI.gameObject.SetActive(false);
            call?.Invoke();
        }

    }

    /// <summary>
    /// Types the string at one character per 0.04 s with a sound per character, then waits for a
    /// fresh key press. Example: a 10-character line takes about 0.4 s if no key is held. The key
    /// check comes after the wait and the sound, so the first character is shown before a held key
    /// jumps to the full text.
    /// </summary>
    IEnumerator TalkWriter(string dialogue)
    {
        talkText.text = "";
        char[] cc = dialogue.ToCharArray();
        for (int i = 0; i < cc.Length; i++)
        {
            talkText.text += cc[i].ToString();
            yield return new WaitForSeconds(0.04f);
            SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
            if (Input.anyKey)
            {
                talkText.text = dialogue;
                break;
            }
        }
        // The arrow marks that the line is complete and waiting for input.
        arrow.SetActive(true);
        // Key presses during this 0.3 s pause are not counted, because anyKeyDown is checked only
        // after it.
        yield return new WaitForSeconds(0.3f);
        while (true)
        {
            if (Input.anyKeyDown)
            {
                arrow.SetActive(false);
                break;
            }
            // Yielding 0 resumes on the next frame, so anyKeyDown is checked once per frame.
            yield return 0;
        }
    }

    /// <summary>
    /// Replaces the portrait with the Resources prefab named heroHeadBig plus the id, so every id
    /// shown needs such a prefab; Resources.Load returns null when none exists. The portrait and
    /// the name bar start at x scale 0 and are scaled to full width over 0.2 s. The 0.2 s wait
    /// matches that duration, and the name comes from the commander's name through LanguageCollect.
    /// </summary>
    IEnumerator ShowSpeaker(int id)
    {
        Commander c = Informations.Instance.GetCommander(id);
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(headBack.GetChild(i).gameObject);
        }
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/HeroHeadBig/heroHeadBig" + id));
        go.transform.SetParent(headBack, false);
        go.GetComponent<RectTransform>().localScale = new Vector3(0f, 1f, 1f);
        go.GetComponent<RectTransform>().ScaleTo(new Vector3(1f, 1f, 1f), 0.2f);
        NameLightBack.gameObject.SetActive(true);
        NameLightBack.localScale = new Vector3(0, 1, 1);
        speakerName.text = LanguageCollect.Instance.GetMenuName(c.name);
        NameLightBack.ScaleTo(new Vector3(1, 1, 1), 0.2f);
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Resets the panel before sliding it in: the panel is placed off to the right, old portrait
    /// and option objects are destroyed, the option list is cleared, button listeners are removed
    /// and optional parts are hidden. talk true selects the talk backdrop, false the event
    /// backdrop.
    /// </summary>
    IEnumerator MoveIn(bool talk)
    {
        mask.gameObject.SetActive(true);
        talkUI.anchoredPosition = menuTransformRight;
        if (!talkUI.gameObject.activeSelf)
        {
            talkUI.gameObject.SetActive(true);
        }
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(headBack.GetChild(i).gameObject);
        }
        for (int i = selectOptionBack.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(selectOptionBack.GetChild(i).gameObject);
        }
        selectOptionButtons.Clear();

        // The ok, cancel and check buttons are reused across panels, so listeners left from an
        // earlier panel are dropped here and again in MoveOut.
        okButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
        checkButton.onClick.RemoveAllListeners();

       
        NameLightBack.gameObject.SetActive(false);
        arrow.SetActive(false);
        checkBack.SetActive(false);
        okBack.SetActive(false);
        cancelBack.SetActive(false);
        reportUI.SetActive(false);
        talkText.text = "";

        if (talk)
        {
            eventBack.SetActive(false);
            talkBack.SetActive(true);
        }
        else
        {
            eventBack.SetActive(true);
            talkBack.SetActive(false);
        }
        SoundController.Instance.PlaySound("Effect/UI/panelFly");
        talkUI.AnchorTo(menuTransformCenter, 0.2f);
        // Waits out the 0.2 s slide passed to AnchorTo before the caller writes text.
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// The mask is hidden only when ifButton is true, so callers can keep it up between panels that
    /// follow each other.
    /// </summary>
    public IEnumerator MoveOut(bool ifButton = true)
    {
        if (ifButton)
        {
            mask.gameObject.SetActive(false);
        }
        SoundController.Instance.PlaySound("Effect/UI/panelFly");
        talkUI.AnchorTo(menuTransformRight, 0.2f);
        okButton.onClick.RemoveAllListeners();
        cancelButton.onClick.RemoveAllListeners();
        checkButton.onClick.RemoveAllListeners();
        // The text is cleared and the panel deactivated only after the 0.2 s slide, so the old
        // line stays visible while the panel leaves.
        yield return new WaitForSeconds(0.2f);
        talkText.text = "";
        talkUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the panel as a report. It does the same reset and slide as MoveIn with the talk
    /// backdrop, and also clears the gold and supply entry lists. It shows the check button
    /// disabled, labelled with menu name 1829. Entries are added afterwards with ReportEntryGold
    /// and ReportEntrySupply.
    /// </summary>
    public IEnumerator ReportIn(int commander)
    {
        mask.gameObject.SetActive(true);
        talkUI.anchoredPosition = menuTransformRight;
        if (!talkUI.gameObject.activeSelf)
        {
            talkUI.gameObject.SetActive(true);
        }
        for (int i = headBack.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(headBack.GetChild(i).gameObject);
        }
        for (int i = selectOptionBack.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(selectOptionBack.GetChild(i).gameObject);
        }
        
        NameLightBack.gameObject.SetActive(false);
        arrow.SetActive(false);
        checkBack.SetActive(true);
        checkButton.GetComponent<TalkUIButton>().Enable(false);
        checkButtonText.text = LanguageCollect.Instance.GetMenuName(1829);
        okBack.SetActive(false);
        cancelBack.SetActive(false);
        reportUI.SetActive(true);
        eventBack.SetActive(false);
        talkBack.SetActive(true);
        for (int i = goldReporttList.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(goldReporttList.GetChild(i).gameObject);
        }
        for (int i = supplyReporttList.childCount - 1; i >= 0; i--)
        {
            Object.Destroy(supplyReporttList.GetChild(i).gameObject);
        }
        goldLeftCount.text = "";
        supplyLeftCount.text = "";
        talkText.text = "";
        SoundController.Instance.PlaySound("Effect/UI/panelFly");
        talkUI.AnchorTo(menuTransformCenter, 0.2f);
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(ShowSpeaker(commander));
    }
    /// <summary>
    /// Adds one row to the gold list. Rows keep insertion order and are removed only by ReportIn.
    /// </summary>
    public void ReportEntryGold(string reportTitle, int count)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/ReportEntry"));
        go.transform.SetParent(goldReporttList, false);
        go.GetComponent<ReportEntry>().ShowGold(reportTitle, count);
    }

    /// <summary>
    /// Same as ReportEntryGold, but for the supply list.
    /// </summary>
    public void ReportEntrySupply(string reportTitle, int count)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/ReportEntry"));
        go.transform.SetParent(supplyReporttList, false);
        go.GetComponent<ReportEntry>().ShowSupply(reportTitle, count);
    }

    /// <summary>
    /// Opens the talk panel, types speakText inline, then shows ok and cancel with labels looked up
    /// by id. Unlike TalkWriter it shows no arrow and waits for no key, so the buttons appear as
    /// soon as typing ends. The panel stays open after the coroutine finishes. If talking is
    /// already true, the call does nothing.
    /// </summary>
    public IEnumerator TalkTwoButton(int commanderId, string speakText,
        int okbuttonName, int cancelbuttonName)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }

            okButtonText.text = LanguageCollect.Instance.GetMenuName(okbuttonName);
            cancelButtonText.text = LanguageCollect.Instance.GetMenuName(cancelbuttonName);

            okBack.SetActive(true);
            cancelBack.SetActive(true);

            // talking is cleared as soon as the buttons show, so it only blocks requests that
            // overlap the slide-in and the typing.
            talking = false;
        }
    }

    /// <summary>
    /// Same sequence as TalkTwoButton, with the check button shown as well.
    /// </summary>
    public IEnumerator TalkThreeButton(int commanderId, string speakText,
        int okbuttonName, int checkbuttonName, int cancelbuttonName)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }
            okButtonText.text = LanguageCollect.Instance.GetMenuName(okbuttonName);
            checkButtonText.text = LanguageCollect.Instance.GetMenuName(checkbuttonName);
            cancelButtonText.text = LanguageCollect.Instance.GetMenuName(cancelbuttonName);

            okBack.SetActive(true);
            checkBack.SetActive(true);
            cancelBack.SetActive(true);

            talking = false;
        }
    }

    /// <summary>
    /// Like TalkTwoButton, but before the buttons appear it creates one selectOption object per
    /// entry of optionNames, in list order, and highlights the first. Example: three names give
    /// buttons 0 to 2 and selectOrder 0. An empty list creates no options, and Select(0) then
    /// highlights nothing.
    /// </summary>
    public IEnumerator SelectOptionTwoButton(int commanderId, string speakText,
        int okbuttonName, int cancelbuttonName, List<int> optionNames, bool isMask)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }

            int len = optionNames.Count;
            for (int i = 0; i < len; i++)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption"));
                go.transform.SetParent(selectOptionBack, false);
                go.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(optionNames[i]);
                selectOptionButtons.Add(go.GetComponent<Button>());
            }
            // MoveIn has already emptied selectOptionButtons, so index 0 here is the first new
            // option.
            Select(0);
            okButtonText.text = LanguageCollect.Instance.GetMenuName(okbuttonName);
            cancelButtonText.text = LanguageCollect.Instance.GetMenuName(cancelbuttonName);

            okBack.SetActive(true);
            cancelBack.SetActive(true);

            talking = false;
        }
    }

    /// <summary>
    /// Same typing sequence, showing only the check button.
    /// </summary>
    public IEnumerator TalkOneButton(int commanderId, string speakText,
        int checkButtonName, bool isMask)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }
            checkButtonText.text = LanguageCollect.Instance.GetMenuName(checkButtonName);
            checkBack.SetActive(true);

            talking = false;
        }
    }

    /// <summary>
    /// Option list as in SelectOptionTwoButton, with only the check button.
    /// </summary>
    public IEnumerator SelectOptionOneButton(int commanderId, string speakText,
        int checkButtonName, List<int> optionNames, bool isMask = false)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }

            int len = optionNames.Count;
            for (int i = 0; i < len; i++)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption"));
                go.transform.SetParent(selectOptionBack, false);
                go.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(optionNames[i]);
                selectOptionButtons.Add(go.GetComponent<Button>());
            }
            Select(0);
            checkButtonText.text = LanguageCollect.Instance.GetMenuName(checkButtonName);
            checkBack.SetActive(true);

            talking = false;
        }
    }

    /// <summary>
    /// Option list as in SelectOptionTwoButton, with the ok, check and cancel buttons.
    /// </summary>
    public IEnumerator SelectOptionThreeButton(int commanderId, string speakText,
        int okbuttonName, int checkbuttonName, int cancelbuttonName, List<int> optionNames, bool isMask = false)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            talkText.text = "";
            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(commanderId));
            talkText.text = "";
            char[] cc = speakText.ToCharArray();
            for (int i = 0; i < cc.Length; i++)
            {
                talkText.text += cc[i].ToString();
                yield return new WaitForSeconds(0.04f);
                SoundController.Instance.PlaySound("Effect/WriteSound/HighVoice");
                if (Input.anyKey)
                {
                    talkText.text = speakText;
                    break;
                }
            }

            int len = optionNames.Count;
            for (int i = 0; i < len; i++)
            {
                GameObject go = (GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption"));
                go.transform.SetParent(selectOptionBack, false);
                go.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(optionNames[i]);
                selectOptionButtons.Add(go.GetComponent<Button>());
            }
            Select(0);
            okButtonText.text = LanguageCollect.Instance.GetMenuName(okbuttonName);
            checkButtonText.text = LanguageCollect.Instance.GetMenuName(checkbuttonName);
            cancelButtonText.text = LanguageCollect.Instance.GetMenuName(cancelbuttonName);

            okBack.SetActive(true);
            checkBack.SetActive(true);
            cancelBack.SetActive(true);

            talking = false;
        }
    }

    /// <summary>
    /// Records the chosen index and tells every option whether it is the chosen one. An order
    /// outside 0 to Count-1 leaves every option unselected, but selectOrder still takes that value.
    /// The click sound plays on each call, including the automatic Select(0).
    /// </summary>
    public void Select(int order)
    {
        SoundController.Instance.PlaySound("Effect/UI/buttonL");
        selectOrder = order;
        for (int i = selectOptionButtons.Count - 1; i >= 0; i--)
        {
            selectOptionButtons[i].GetComponent<SelectOption>().Select(i == order);
        }
    }

    /// <summary>
    /// Shows one narration string without a portrait, waits for a key, then slides out; blockColor
    /// is passed to MoveOut's ifButton. talking stays true until the panel has gone and is cleared
    /// before the callback runs, so the callback can start another short line.
    /// </summary>
    public IEnumerator EventShort(string speakText, TalkCallback call = null, bool blockColor = false)
    {
        if(!talking)
        {
            talking = true; //是否对话并选择框正在进行

            yield return StartCoroutine(MoveIn(false));
            yield return StartCoroutine(TalkWriter(speakText));
            yield return StartCoroutine(MoveOut(blockColor));
            talking = false;
            call?.Invoke();
        }
    }

    /// <summary>
    /// Same as EventShort, but with the talk backdrop and the speaker's portrait.
    /// </summary>
    public IEnumerator TalkShort(int speaker, string speakText, TalkCallback call = null, bool blockColor = false)
    {
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(speaker));
            yield return StartCoroutine(TalkWriter(speakText));
            yield return StartCoroutine(MoveOut(blockColor));
            talking = false;
            call?.Invoke();
        }
    }

    /// <summary>
    /// eventShow.Speak runs before the talking check, so the room view switches speaker even when
    /// the request is refused.
    /// </summary>
    public IEnumerator RoomTalkShort(int speaker, string speakText, TalkCallback call = null, bool isMask = false)
    {
        eventShow.Speak(speaker);
        if (!talking)
        {
            talking = true; //是否对话并选择框正在进行

            yield return StartCoroutine(MoveIn(true));
            yield return StartCoroutine(ShowSpeaker(speaker));
            yield return StartCoroutine(TalkWriter(speakText));
            yield return StartCoroutine(MoveOut(isMask));
            talking = false;
            call?.Invoke();
        }
    }
}
