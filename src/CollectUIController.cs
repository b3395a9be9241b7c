/*
 * Drives a three-tab collection screen with commander, unit and event lists. Init builds one
 * button per entry for each list, works out the page counts and hover tips, and starts ChooseHero.
 * Each Choose coroutine slides every side panel out, shows only its own button container, resets
 * to page 1, prints the share of set flags and deselects everything. PageUp and PageDown tell
 * which tab is open from which container is active. They scroll that container and select the
 * first entry of the new page. Detail and lock panels slide between a hidden x and leftX over 0.1
 * s. A panel's active flag records whether it is currently shown. currentPage is shared by all
 * three tabs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 收集品界面逻辑处理脚本
/// </summary>
public class CollectUIController : MonoBehaviour {

    /// <summary>
    /// 指挥官按钮的背景节点
    /// </summary>
    public RectTransform commanderButtonback;
    /// <summary>
    /// 商品按钮的背景节点
    /// </summary>
    public RectTransform unitButtonback;
    /// <summary>
    /// 好感度请求按钮的背景节点
    /// </summary>
    public RectTransform eventButtonback;
    /// <summary>
    /// 页数文本
    /// </summary>
    public Text pageCount;
    /// <summary>
    /// 解锁比例文本
    /// </summary>
    public Text unlockRate;

    /// <summary>
    /// 返回按钮
    /// </summary>
    public Button backButton;
    /// <summary>
    /// 上翻页按钮
    /// </summary>
    public Button pageUpButton;
    /// <summary>
    /// 下翻页按钮
    /// </summary>
    public Button pageDownButton;
    /// <summary>
    /// 指挥官按钮
    /// </summary>
    public Button commanderButton;
    /// <summary>
    /// 商品按钮
    /// </summary>
    public Button unitButton;
    /// <summary>
    /// 好感度请求按钮
    /// </summary>
    public Button eventButton;

    /// <summary>
    /// 指挥官按钮脚本列表
    /// </summary>
    [HideInInspector]
    public List<Button> commanderButtons;
    /// <summary>
    /// 商品按钮脚本列表
    /// </summary>
    [HideInInspector]
    public List<Button> unitButtons;
    /// <summary>
    /// 好感度请求按钮脚本列表
    /// </summary>
    [HideInInspector]
    public List<Button> eventButtons;

    /// <summary>
    /// 指挥官展示界面脚本
    /// </summary>
    public CollectCommanderController commanderCtrl;
    /// <summary>
    /// 商品展示界面脚本
    /// </summary>
    public CollectUnitController unitCtrl;
    /// <summary>
    /// 好感度请求展示界面脚本
    /// </summary>
    public CollectEventController eventCtrl;
    /// <summary>
    /// 指挥官解锁条件界面脚本
    /// </summary>
    public CollectCommanderLock commanderLock;
    /// <summary>
    /// 商品解锁条件界面脚本
    /// </summary>
    public CollectUnitLock unitLock;

    /// <summary>
    /// 最大指挥官页数
    /// </summary>
    int maxHeroPage = 0;
    /// <summary>
    /// 最大商品页数
    /// </summary>
    int maxUnitPage = 0;
    /// <summary>
    /// 最大好感度请求页数
    /// </summary>
    int maxEventPage = 0;
    /// <summary>
    /// 当前页数
    /// </summary>
    int currentPage = 1;

    /// <summary>
    /// 经过类型组装的正确左界面横坐标
    /// </summary>
    int leftX = -523;
    /// <summary>
    /// 经过类型组装的正确右界面横坐标
    /// </summary>
    int rightX = -200;
    /// <summary>
    /// 经过类型组装的正确商品右界面横坐标
    /// </summary>
    int rightXUnit = -120;

    /// <summary>
    /// 界面初始化，只在进入界面的时候一次
    /// </summary>
    public void Init()
    {
        //摧毁所有的指挥官按钮
        for (int i = commanderButtonback.childCount - 1; i >= 0; i--)
        {
            // Each container is emptied before its list is rebuilt, so calling Init again leaves
            // one button per entry rather than a second set.
            Destroy(commanderButtonback.GetChild(i).gameObject);
        }
        //摧毁所有的商品按钮
        for (int i = unitButtonback.childCount - 1; i >= 0; i--)
        {
            Destroy(unitButtonback.GetChild(i).gameObject);
        }
        //摧毁所有的好感度请求按钮
        for (int i = eventButtonback.childCount - 1; i >= 0; i--)
        {
            Destroy(eventButtonback.GetChild(i).gameObject);
        }
        //初始化按钮列表
        commanderButtons = new List<Button>();
        // The lists are created anew, so index i in each list is the button built for entry i
        // below. SelectHero, SelectUnit and SelectEvent index the lists on that assumption.
        unitButtons = new List<Button>();
        eventButtons = new List<Button>();
        //生成指挥官脚本
        for (int i = 0; i < Informations.commanderCollectionCount; i++)
        {
            //生成按钮
            GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/collectCommandertButton")) as GameObject;
            // With worldPositionStays set to false, each button keeps the prefab's local layout
            // inside the container, which lays the buttons out.
            obj.transform.SetParent(commanderButtonback, false);
            // Passes the entry index to the button script so the button shows that entry.
            obj.GetComponent<CollectCommanderButton>().Show(i);
            // Only the Button is stored. SelectHero fetches the CollectCommanderButton component
            // from it again on every call.
            commanderButtons.Add(obj.GetComponent<Button>());
        }
        
        //生成商品脚本
        for (int i = 0; i < Informations.unitCollectionCount; i++)
        {
            //生成按钮
            GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/collectUnittButton")) as GameObject;
            obj.transform.SetParent(unitButtonback, false);
            // CollectUnitButton.Show pads i + 1 to three digits (index 4 shows "005") and grays
            // its icon when the unit flag for i is false.
            obj.GetComponent<CollectUnitButton>().Show(i);
            unitButtons.Add(obj.GetComponent<Button>());
        }

        //生成好感度请求脚本
        for (int i = 0; i < Informations.eventCollectionCount; i++)
        {
            //生成按钮
            GameObject obj = Instantiate(Resources.Load("Prefabs/UI/Collection/collectEventButton")) as GameObject;
            obj.transform.SetParent(eventButtonback, false);
            // CollectEventButton.Show loads prefab "event" + i for the icon and grays all of its
            // images when the event flag for i is false.
            obj.GetComponent<CollectEventButton>().Show(i);
            eventButtons.Add(obj.GetComponent<Button>());
        }
      
        //设定当前页码
        currentPage = 1;
        //计算最大页码
        maxHeroPage = Informations.commanderCollectionCount / 12;
        // This is a ceiling division at 12 commander buttons per page. For 25 entries, 25 / 12 =
        // 2, and the remainder 1 adds a page, giving 3. For 24 entries the result is exactly 2.
        if (Informations.commanderCollectionCount % 12 > 0)
        {
            maxHeroPage += 1;
        }
        // Units use 20 per page, so 41 entries give 2 + 1 = 3 pages.
        maxUnitPage = Informations.unitCollectionCount / 20;
        if (Informations.unitCollectionCount % 20 > 0)
        {
            maxUnitPage += 1;
        }
        // Events use 8 per page, so 16 entries give 2 pages and 17 give 3.
        maxEventPage = Informations.eventCollectionCount / 8;
        if (Informations.eventCollectionCount % 8 > 0)
        {
            maxEventPage += 1;
        }
        //选择指挥官
        StartCoroutine(ChooseHero());

        //设定提示
        string command = LanguageCollect.Instance.GetMenuName(4402);
        string commander = LanguageCollect.Instance.GetMenuName(4403);
        string storage = LanguageCollect.Instance.GetMenuName(4404);
        // Entry 4402 becomes the commander tab's help tip, 4403 the unit tab's and 4404 the event
        // tab's, whatever the local variable names suggest.
        commanderButton.GetComponent<HoverTipController>().SetData(TipType.Help, command);
        unitButton.GetComponent<HoverTipController>().SetData(TipType.Help, commander);
        eventButton.GetComponent<HoverTipController>().SetData(TipType.Help, storage);
    }

    /// <summary>
    /// 切换到指挥官标签
    /// </summary>
    public IEnumerator ChooseHero()
    {
        // None of these is yielded, so all five slide-outs run at once while this method carries
        // on in the same frame.
        StartCoroutine(CommanderUIOut());
        StartCoroutine(UnitUIOut());
        StartCoroutine(EventUIOut());
        StartCoroutine(CommanderLockOut());
        StartCoroutine(UnitLockOut());
        //设置页码
        currentPage = 1;
        //设置按钮
        pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(false);
        // Page 1 means the up arrow is disabled and the down arrow is enabled.
        pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);

        //设置按钮可见性
        commanderButtonback.anchoredPosition = new Vector2(0f, 0f);
        // Setting the container's anchoredPosition to zero scrolls it back to page 1, matching
        // currentPage. Only this container stays active, which is how PageUp and PageDown tell
        // which tab is showing.
        commanderButtonback.gameObject.SetActive(true);
        unitButtonback.gameObject.SetActive(false);
        eventButtonback.gameObject.SetActive(false);

        //更新按钮状态
        commanderButton.GetComponent<SelectOption>().Select(true);
        unitButton.GetComponent<SelectOption>().Select(false);
        eventButton.GetComponent<SelectOption>().Select(false);

        //更新页码文本
        pageCount.text = currentPage + "/" + maxHeroPage;

        //计算解锁率
        int rate = 0;
        // Counts the commander entries whose flag is set.
        for (int i = 0; i < Informations.commanderCollectionCount; i++)
        {
            if (Controller.commanderCollections[i])
            {
                rate += 1;
            }
        }
        // The percentage is an integer rounded down: 7 of 30 gives 7 * 100 / 30 = 23, shown as
        // "23%". Multiplying before dividing matters, because 7 / 30 would give 0.
        rate = rate * 100 / Informations.commanderCollectionCount;
        unlockRate.text = rate + "%";

        //重置到首项
        yield return StartCoroutine(SelectHero(-1));
    }

    /// <summary>
    /// 切换到商品标签
    /// </summary>
    public IEnumerator ChooseUnit()
    {
        // Same sequence as ChooseHero, but for the unit container, its 20-per-page count and the
        // unit flags.
        StartCoroutine(CommanderUIOut());
        StartCoroutine(UnitUIOut());
        StartCoroutine(EventUIOut());
        StartCoroutine(CommanderLockOut());
        StartCoroutine(UnitLockOut());
        //设置页码
        currentPage = 1;
        //设置按钮
        pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(false);
        // Each tab switch starts at page 1, so the arrows get the same reset here.
        pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);

        //设置按钮可见性
        unitButtonback.anchoredPosition = new Vector2(0f, 0f);
        // Only the unit container stays active, which tells the paging code the unit tab is open.
        commanderButtonback.gameObject.SetActive(false);
        unitButtonback.gameObject.SetActive(true);
        eventButtonback.gameObject.SetActive(false);

        //更新按钮状态
        commanderButton.GetComponent<SelectOption>().Select(false);
        unitButton.GetComponent<SelectOption>().Select(true);
        eventButton.GetComponent<SelectOption>().Select(false);

        //更新页码文本
        pageCount.text =currentPage + "/" + maxUnitPage;

        //计算解锁率
        int rate = 0;
        // The unit unlock share is computed the same way: 3 of 40 flags set gives 300 / 40 = 7%.
        for (int i = 0; i < Informations.unitCollectionCount; i++)
        {
            if (Controller.unitCollections[i])
            {
                rate += 1;
            }
        }
        rate = rate * 100 / Informations.unitCollectionCount;
        unlockRate.text = rate + "%";
        //重置到首项
        yield return StartCoroutine(SelectUnit(-1));
    }

    /// <summary>
    /// 切换到好感度请求标签
    /// </summary>
    public IEnumerator ChooseEvent()
    {
        // The event tab has no lock panel of its own, but the commander and unit lock panels are
        // still slid out so neither stays over the event list.
        StartCoroutine(CommanderUIOut());
        StartCoroutine(UnitUIOut());
        StartCoroutine(EventUIOut());
        StartCoroutine(CommanderLockOut());
        StartCoroutine(UnitLockOut());
        //设置页码
        currentPage = 1;
        //设置按钮
        pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(false);
        pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);

        //设置按钮可见性
        eventButtonback.anchoredPosition = new Vector2(0f, 0f);
        // Only the event container stays active, which makes PageUp and PageDown use the event
        // branch.
        commanderButtonback.gameObject.SetActive(false);
        unitButtonback.gameObject.SetActive(false);
        eventButtonback.gameObject.SetActive(true);

        //更新按钮状态
        commanderButton.GetComponent<SelectOption>().Select(false);
        unitButton.GetComponent<SelectOption>().Select(false);
        eventButton.GetComponent<SelectOption>().Select(true);

        //更新页码文本
        pageCount.text = currentPage + "/" + maxEventPage;

        //计算解锁率
        int rate = 0;
        // Counts the set event flags, the same flags CollectEventButton uses to gray its icons.
        for (int i = 0; i < Informations.eventCollectionCount; i++)
        {
            if (Controller.eventCollections[i])
            {
                rate += 1;
            }
        }
        // Rounded down as in the other tabs: 5 of 8 gives 500 / 8 = 62%.
        rate = rate * 100 / Informations.eventCollectionCount;
        unlockRate.text = rate + "%";
        //重置到首项
        yield return StartCoroutine(SelectEvent(-1));
    }

    /// <summary>
    /// 按钮选中动画
    /// </summary>
    /// <param name="order">序列id</param>
    public IEnumerator SelectHero(int order)
    {
        // Every button is updated, and only the one whose index equals order is marked selected.
        // With -1, as passed by ChooseHero, none is.
        for (int i = 0; i < Informations.commanderCollectionCount; i++)
        {
            commanderButtons[i].GetComponent<CollectCommanderButton>().Select(i == order);
        }
        //关联原数据
        if (order >= 0 && order < Informations.commanderCollectionCount)
        {
            // A true flag shows the detail panel and a false flag shows the lock panel for the
            // same index. The other panel is slid out without waiting, and this coroutine waits
            // only for the incoming one.
            if (Controller.commanderCollections[order])
            {
                StartCoroutine(CommanderLockOut());
                yield return StartCoroutine(CommanderUIIn(order));
            }
            else
            {
                StartCoroutine(CommanderUIOut());
                yield return StartCoroutine(CommanderLockIn(order));
            }
        }
        else
        {
            // An out-of-range order, such as -1, hides both panels and leaves nothing selected.
            StartCoroutine(CommanderUIOut());
            yield return StartCoroutine(CommanderLockOut());
        }
    }

    /// <summary>
    /// 按钮选中动画
    /// </summary>
    /// <param name="order">序列id</param>
    public IEnumerator SelectUnit(int order)
    {
        // Unit selection follows the same pattern as SelectHero, using the unit buttons and flags.
        for (int i = 0; i < Informations.unitCollectionCount; i++)
        {
            unitButtons[i].GetComponent<CollectUnitButton>().Select(i == order);
        }
        //关联原数据
        if (order >= 0 && order < Informations.unitCollectionCount)
        {
            // Unit entries with a set flag get the detail panel; the others get the unit lock
            // panel.
            if (Controller.unitCollections[order])
            {
                StartCoroutine(UnitLockOut());
                yield return StartCoroutine(UnitUIIn(order));
            }
            else
            {
                StartCoroutine(UnitUIOut());
                yield return StartCoroutine(UnitLockIn(order));
            }
        }
        else
        {
            StartCoroutine(UnitUIOut());
            yield return StartCoroutine(UnitLockOut());
        }
    }

    /// <summary>
    /// 按钮选中动画
    /// </summary>
    /// <param name="order">序列id</param>
    public IEnumerator SelectEvent(int order)
    {
        // Event selection marks buttons the same way, but there is only one event panel to move.
        for (int i = 0; i < Informations.eventCollectionCount; i++)
        {
            eventButtons[i].GetComponent<CollectEventButton>().Select(i == order);
        }
        //关联原数据
        if (order >= 0 && order < Informations.eventCollectionCount)
        {
            // Events have no lock panel. EventUIIn shows the detail panel whatever the flag, and
            // CollectEventController.Show itself chooses between the info and need text.
            yield return StartCoroutine(EventUIIn(order));
        }
        else
        {
            yield return StartCoroutine(EventUIOut());
        }
    }

    /// <summary>
    /// 上翻页前往指定上页
    /// </summary>
    public IEnumerator PageUp()
    {
        // On page 1 nothing changes.
        if (currentPage > 1)
        {
            //更新页码
            currentPage -= 1;
            // The active container decides the tab. After any Choose call exactly one is active.
            if (commanderButtonback.gameObject.activeSelf)
            {
                //页面滑动动画
                int height = (currentPage - 1) * 234;
                // The container moves up by 234 units per page, so page 3 sits at y = 468.
                // AnchorTo animates this over 0.1 s.
                commanderButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
                pageCount.text = currentPage + "/" + maxHeroPage;

                //更新当前页的指挥官
                int order = (currentPage - 1) * 12;
                // The first entry of the new page is selected, so returning to page 2 of
                // commanders selects index 12. The arrow update waits until the panel has slid in.
                yield return StartCoroutine(SelectHero(order));
                //更新按钮
                if (currentPage < maxHeroPage)
                {
                    // After moving back there is always a later page, so the down arrow is turned
                    // on again while currentPage is below the maximum.
                    pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);
                }
            }
            else if (unitButtonback.gameObject.activeSelf)
            {
                //页面滑动动画
                int height = (currentPage - 1) * 236;
                // Unit pages are 236 units apart, so page 2 sits at y = 236.
                unitButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
                pageCount.text = currentPage + "/" + maxUnitPage;

                //更新当前页的商品
                int order = (currentPage - 1) * 20;
                // Unit page 2 starts at index 20 and page 3 at index 40.
                yield return StartCoroutine(SelectUnit(order));
                //更新按钮
                if (currentPage < maxUnitPage)
                {
                    pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);
                }
            }
            else if (eventButtonback.gameObject.activeSelf)
            {
                //页面滑动动画
                int height = (currentPage - 1) * 240;
                // Event pages are 240 units apart.
                eventButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
                pageCount.text = currentPage + "/" + maxEventPage;

                //更新当前页的好感度请求
                int order = (currentPage - 1) * 8;
                // Event pages start every 8 entries, so page 2 selects index 8.
                yield return StartCoroutine(SelectEvent(order));
                //更新按钮
                if (currentPage < maxEventPage)
                {
                    pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(true);
                }
            }
            //判断是否第一页
            if (currentPage <= 1)
            {
                // Reaching page 1 disables the up arrow.
                pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            }
        }
    }

    /// <summary>
    /// 下翻页前往指定下页
    /// </summary>
    public IEnumerator PageDown()
    {
        // Each branch checks both that its container is active and that a next page exists. On the
        // last page of the open tab, none of the branches runs.
        if (commanderButtonback.gameObject.activeSelf && currentPage < maxHeroPage)
        {
            //更新页码
            currentPage += 1;
            //页面滑动动画
            int height = (currentPage - 1) * 234;
            // Same spacing as PageUp: moving to page 2 slides the commander list to y = 234.
            commanderButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
            pageCount.text = currentPage + "/" + maxHeroPage;
            //更新当前页的指挥官
            int order = (currentPage - 1) * 12;
            // The first entry of the new page is selected, for example index 12 on commander page
            // 2.
            yield return StartCoroutine(SelectHero(order));
            //判断是否最后一页
            if (currentPage >= maxHeroPage)
            {
                // The down arrow is disabled only once the last page has been reached.
                pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            }
        }
        else if (unitButtonback.gameObject.activeSelf && currentPage < maxUnitPage)
        {
            //更新页码
            currentPage += 1;
            //页面滑动动画
            int height = (currentPage - 1) * 236;
            // Unit pages are 236 units apart, matching PageUp.
            unitButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
            pageCount.text = currentPage + "/" + maxUnitPage;
            //更新当前页的商品
            int order = (currentPage - 1) * 20;
            // Unit page 2 selects index 20.
            yield return StartCoroutine(SelectUnit(order));
            //判断是否最后一页
            if (currentPage >= maxUnitPage)
            {
                // At the last unit page no further paging is possible, so the down arrow is turned
                // off.
                pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            }
        }
        else if (eventButtonback.gameObject.activeSelf && currentPage < maxEventPage)
        {
            //更新页码
            currentPage += 1;
            //页面滑动动画
            int height = (currentPage - 1) * 240;
            // Event pages are 240 units apart.
            eventButtonback.GetComponent<RectTransform>().AnchorTo(new Vector2(0, height), 0.1f);
            pageCount.text = currentPage + "/" + maxEventPage;
            //更新当前页的好感度请求
            int order = (currentPage - 1) * 8;
            // Event page 2 selects index 8.
            yield return StartCoroutine(SelectEvent(order));
            //判断是否最后一页
            if (currentPage >= maxEventPage)
            {
                // Reaching the last event page disables the down arrow.
                pageDownButton.GetComponent<ArrowLeftRightButton>().Enable(false);
            }
        }

        //上翻页免除禁用
        if (currentPage > 1)
        {
            // This runs even when no branch moved the page, so the up arrow is also re-enabled
            // whenever the current page is past 1.
            pageUpButton.GetComponent<ArrowLeftRightButton>().Enable(true);
        }
    }

    /// <summary>
    /// 指挥官界面抽出
    /// </summary>
    IEnumerator CommanderUIOut()
    {
        // Only x changes, so the panel slides horizontally to rightX. The 0.1 s wait matches the
        // AnchorTo duration, and only then is the panel deactivated. CommanderUIIn reads that
        // active flag to decide whether to replay the slide-in.
        Vector2 target = new Vector2(rightX, commanderCtrl.GetComponent<RectTransform>().anchoredPosition.y);
        commanderCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
        yield return new WaitForSeconds(0.1f);
        commanderCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// 商品界面抽出
    /// </summary>
    IEnumerator UnitUIOut()
    {
        // The unit detail panel hides at rightXUnit (-120) rather than rightX (-200).
        Vector2 target = new Vector2(rightXUnit, unitCtrl.GetComponent<RectTransform>().anchoredPosition.y);
        unitCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
        yield return new WaitForSeconds(0.1f);
        unitCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// 好感度请求界面抽出
    /// </summary>
    IEnumerator EventUIOut()
    {
        // The event panel hides at rightX, like the commander panel.
        Vector2 target = new Vector2(rightX, eventCtrl.GetComponent<RectTransform>().anchoredPosition.y);
        eventCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
        yield return new WaitForSeconds(0.1f);
        eventCtrl.gameObject.SetActive(false);
    }

    /// <summary>
    /// 指挥官解锁条件界面抽出
    /// </summary>
    IEnumerator CommanderLockOut()
    {
        // The commander lock panel uses the same hidden x and timing as the detail panels.
        Vector2 target = new Vector2(rightX, commanderLock.GetComponent<RectTransform>().anchoredPosition.y);
        commanderLock.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
        yield return new WaitForSeconds(0.1f);
        commanderLock.gameObject.SetActive(false);
    }

    /// <summary>
    /// 商品解锁条件界面抽出
    /// </summary>
    IEnumerator UnitLockOut()
    {
        // The unit lock panel hides at rightX, unlike the unit detail panel.
        Vector2 target = new Vector2(rightX, unitLock.GetComponent<RectTransform>().anchoredPosition.y);
        unitLock.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
        yield return new WaitForSeconds(0.1f);
        unitLock.gameObject.SetActive(false);
    }

    /// <summary>
    /// 指挥官界面载入
    /// </summary>
    /// <param name="order">序列id</param>
    IEnumerator CommanderUIIn(int order)
    {
        // Only an inactive panel is placed at the hidden x and slid to leftX. A panel already
        // showing is refreshed in place, so picking another entry does not replay the slide.
        if (!commanderCtrl.gameObject.activeSelf)
        {
            Vector2 source = new Vector2(rightX, commanderCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 target = new Vector2(leftX, commanderCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            // The position is set before SetActive, so the panel's first drawn frame is at the
            // hidden x.
            commanderCtrl.GetComponent<RectTransform>().anchoredPosition = source;
            commanderCtrl.gameObject.SetActive(true);
            // Show runs before the slide starts, so the panel moves in already filled with the
            // chosen entry.
            commanderCtrl.Show(order);
            commanderCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // The panel is already visible, so only its content changes and nothing is waited for.
            commanderCtrl.Show(order);
        }

    }

    /// <summary>
    /// 商品界面载入
    /// </summary>
    /// <param name="order">序列id</param>
    IEnumerator UnitUIIn(int order)
    {
        // Same as CommanderUIIn, but the unit panel starts from rightXUnit.
        if (!unitCtrl.gameObject.activeSelf)
        {
            Vector2 source = new Vector2(rightXUnit, unitCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 target = new Vector2(leftX, unitCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            unitCtrl.GetComponent<RectTransform>().anchoredPosition = source;
            unitCtrl.gameObject.SetActive(true);
            unitCtrl.Show(order);
            unitCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // A unit panel that is already showing is only refilled.
            unitCtrl.Show(order);
        }
        
    }

    /// <summary>
    /// 好感度请求界面载入
    /// </summary>
    /// <param name="order">序列id</param>
    IEnumerator EventUIIn(int order)
    {
        // The event panel slides in from rightX to leftX when it is inactive.
        if (!eventCtrl.gameObject.activeSelf)
        {
            Vector2 source = new Vector2(rightX, eventCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 target = new Vector2(leftX, eventCtrl.GetComponent<RectTransform>().anchoredPosition.y);
            eventCtrl.GetComponent<RectTransform>().anchoredPosition = source;
            eventCtrl.gameObject.SetActive(true);
            eventCtrl.Show(order);
            eventCtrl.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // Calls CollectEventController.Show, which rebuilds the picture and text for the new
            // index.
            eventCtrl.Show(order);
        }
    }

    /// <summary>
    /// 指挥官解锁条件界面载入
    /// </summary>
    /// <param name="order">序列id</param>
    IEnumerator CommanderLockIn(int order)
    {
        // The commander lock panel appears with the same slide as the detail panels.
        if (!commanderLock.gameObject.activeSelf)
        {
            Vector2 source = new Vector2(rightX, commanderLock.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 target = new Vector2(leftX, commanderLock.GetComponent<RectTransform>().anchoredPosition.y);
            commanderLock.GetComponent<RectTransform>().anchoredPosition = source;
            commanderLock.gameObject.SetActive(true);
            commanderLock.Show(order);
            commanderLock.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // A lock panel that is already showing just gets the new index.
            commanderLock.Show(order);
        }

    }

    /// <summary>
    /// 商品解锁条件界面载入
    /// </summary>
    /// <param name="order">序列id</param>
    IEnumerator UnitLockIn(int order)
    {
        // The unit lock panel slides in from rightX, not rightXUnit.
        if (!unitLock.gameObject.activeSelf)
        {
            Vector2 source = new Vector2(rightX, unitLock.GetComponent<RectTransform>().anchoredPosition.y);
            Vector2 target = new Vector2(leftX, unitLock.GetComponent<RectTransform>().anchoredPosition.y);
            unitLock.GetComponent<RectTransform>().anchoredPosition = source;
            unitLock.gameObject.SetActive(true);
            unitLock.Show(order);
            unitLock.GetComponent<RectTransform>().AnchorTo(target, 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // The unit lock panel is already showing, so it is only refilled for the new index.
            unitLock.Show(order);
        }
    }
}
