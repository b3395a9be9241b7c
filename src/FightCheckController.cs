/*
 * Fills a two-panel battle engagement preview with each troop's stats, map icon, rank badge,
 * chosen action, estimated damage and hit chance, and attaches hover tips that break those numbers
 * down. AttackShow draws the attacker's view, with the defender on the left and the attacker on
 * the right; it picks the defender's response automatically in a fixed priority order and opens
 * the attack command panel. CounterShow draws the defender's view, with the sides swapped, and
 * builds one option button per possible response. Each of those buttons calls CounterShow again
 * with its order, so every click redraws the whole preview and leaves the choice in counterOrder.
 * GetHitTexts and GetDamageTexts build label-to-value dictionaries for the tooltips, and
 * FightViewShow and ViewFightCheck keep the fight-view scrollbar in step with the saved setting in
 * Informations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// バトルの交戦確認をコントロールする
/// </summary>
public class FightCheckController : MonoBehaviour
{
    // パネル群
    public RectTransform leftPanel;
    public RectTransform rightPanel;

    // 攻撃・防御アイコン
    public GameObject leftAttackArrow;
    /// <summary>
    /// Each side shows exactly one of its two arrows: AttackShow turns on the left defence arrow
    /// and the right attack arrow, and CounterShow does the reverse.
    /// </summary>
    public GameObject leftDefenceArrow;

    // 攻撃・防御テキスト
    public Text leftAttackText;
    /// <summary>
    /// Only AttackShow writes leftDefenceText and only CounterShow writes leftAttackText, so the
    /// label that is not shown keeps its last value.
    /// </summary>
    public Text leftDefenceText;

    // アクションアイコンと名称
	public RectTransform	leftActionIconBack;
	/// <summary>
	/// Gets the weapon or shield name, or the "none" label, and also carries a hover tip whose kind
	/// depends on which of these it shows.
	/// </summary>
	public Text 			leftActionName;
	/// <summary>
	/// Shows a damage-type label read from menu id 2343 + damageType for weapons, or 2343 itself
	/// for a shield.
	/// </summary>
	public Text				leftActiontType;

    // 命中
    public GameObject leftHit;
    /// <summary>
    /// Shown as the per-hit figure alone, or as "N×count" when the weapon fires more than once,
    /// e.g. "12×3".
    /// </summary>
    public Text leftHitDamage;
    /// <summary>
    /// Hit chance from CheckHit with a trailing "%"; its hover tip holds the GetHitTexts breakdown.
    /// </summary>
    public Text leftHitRate;

    // 所属ユニット
    public Text leftTroopName;
    /// <summary>
    /// Power, energy and morale use the troop's current values, while agility uses Agile directly.
    /// </summary>
    public Text leftPower;
    public Text leftEnergy;
    public Text leftMorale;
    public Text leftAgile;

    // 所属ユニットアイコンとランク
    public Image leftTroopIcon;
    /// <summary>
    /// Container whose children are destroyed on every redraw and replaced by at most one level
    /// prefab.
    /// </summary>
    public RectTransform leftLevel;

    // 所属ユニット情報ヒント
    public Text leftPowerTitle;
    /// <summary>
    /// The four title texts get only hover tips, assigned in SetTipData; their visible text is
    /// never set here.
    /// </summary>
    public Text leftEnergyTitle;
    public Text leftMoraleTitle;
    public Text leftAgileTitle;

    // 攻撃・防御アイコン
    public GameObject rightAttackArrow;
    /// <summary>
    /// Mirror of the left-side fields; which troop each side shows depends on whether AttackShow or
    /// CounterShow drew last.
    /// </summary>
    public GameObject rightDefenceArrow;

    // 攻撃・防御テキスト
    public Text rightAttackText;
    /// <summary>
    /// Only AttackShow writes rightAttackText and only CounterShow writes rightDefenceText.
    /// </summary>
    public Text rightDefenceText;

	// アクションアイコンと名称
	public RectTransform	rightActionIconBack;
	public Text 			rightActionName;
	public Text				rightActiontType;

    // 命中
    public GameObject rightHit;
    /// <summary>
    /// Hidden in AttackShow only if the shield branch does not apply; CounterShow hides it for
    /// "none" and shield responses.
    /// </summary>
    public Text rightHitDamage;
    public Text rightHitRate;

    // 所属ユニット
    public Text rightTroopName;
    public Text rightPower;
    public Text rightEnergy;
    public Text rightMorale;
    public Text rightAgile;

    // 所属ユニットアイコンとランク
    public Image rightTroopIcon;
    /// <summary>
    /// Holds the rank badge of whichever troop is drawn on the right.
    /// </summary>
    public RectTransform rightLevel;

    // 所属ユニット情報ヒント
    public Text rightPowerTitle;
    public Text rightEnergyTitle;
    public Text rightMoraleTitle;
    public Text rightAgileTitle;

    // 交戦画面表示バー
    public Scrollbar fightViewBar;

    // 攻防コマンドパネル
    public GameObject attackCommandBack;
    /// <summary>
    /// The two attack-side buttons get their help tips in SetTipData; their click handlers are not
    /// set in this class.
    /// </summary>
    public Button attackFightButton;
    public Button attackCancelButton;

    // カウンターパネル
    public GameObject counterCommandBack;
    /// <summary>
    /// The counter-side confirm button shares tooltip text 4564 with attackFightButton.
    /// </summary>
    public Button counterFightButton;
    /// <summary>
    /// Parent of the option buttons that CounterShow generates; it is emptied at the start of every
    /// CounterShow call.
    /// </summary>
    public RectTransform counterButtonPanel;
    /// <summary>
    /// Background behind the option buttons, resized to fit their count at the end of CounterShow.
    /// </summary>
    public RectTransform counterButtonBack;

    // 防御時アクション
    public int counterOrder;

    /// <summary>
    /// Used for weapon range checks when deciding if a counterattack can reach, and for the terrain
    /// tile lookup in GetHitTexts.
    /// </summary>
    public BattleController bCtrl;


    /// <summary>
    /// Reassigns every static help tip each time either Show method runs; each target object must
    /// already carry a HoverTipController, since GetComponent returns null otherwise and the
    /// SetData call would throw.
    /// </summary>
    void SetTipData()
    {
        //解説表示処理設定(攻防コマンドパネル)
        attackFightButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4564));      //交戦実行ボタン
        attackCancelButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4565));    //攻撃中止ボタン
        counterFightButton.GetComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(4564));     //防御側交戦ボタン


        //解説表示処理設定(左右ユニット情報)
        leftPowerTitle.GetComponent<HoverTipController>().SetData(TipType.Help,     LanguageCollect.Instance.GetMenuName(4476));    //力
        // Left and right titles use the same four menu ids, so both panels show identical stat
        // help.
        leftEnergyTitle.GetComponent<HoverTipController>().SetData(TipType.Help,    LanguageCollect.Instance.GetMenuName(4477));    //エネルギー
        leftMoraleTitle.GetComponent<HoverTipController>().SetData(TipType.Help,    LanguageCollect.Instance.GetMenuName(4563));    //士気
        leftAgileTitle.GetComponent<HoverTipController>().SetData(TipType.Help,     LanguageCollect.Instance.GetMenuName(4488));    //敏捷

        rightPowerTitle.GetComponent<HoverTipController>().SetData(TipType.Help,   LanguageCollect.Instance.GetMenuName(4476));     //力
        rightEnergyTitle.GetComponent<HoverTipController>().SetData(TipType.Help,   LanguageCollect.Instance.GetMenuName(4477));    //エネルギー
        rightMoraleTitle.GetComponent<HoverTipController>().SetData(TipType.Help,  LanguageCollect.Instance.GetMenuName(4563));     //士気
        rightAgileTitle.GetComponent<HoverTipController>().SetData(TipType.Help,   LanguageCollect.Instance.GetMenuName(4488));     //敏捷
    }

    /// <summary>
    /// 交戦確認描画(攻撃する側のコマンドウィンドウ表示)
    /// </summary>
    public void AttackShow(Troop attackTroop, Troop defenceTroop, Weapon attackWeapon, bool isAmbush)
    {
        // Tips are set before anything else so they are present even if a later step throws.
        SetTipData();

        // 攻防割当
        leftAttackArrow.SetActive(false);
        // In the attacker's view the left panel always belongs to the defender.
        leftDefenceArrow.SetActive(true);

        // 左側のユニット情報を初期化
        for (int i = leftActionIconBack.childCount - 1; i >= 0; i--)
        {
            // Children are removed from last to first; Destroy is deferred to the end of the
            // frame, so the old icons stay in the hierarchy until then.
            Destroy(leftActionIconBack.GetChild(i).gameObject);
        }

        // The defender's name and stats fill the left column.
        leftTroopName.text = defenceTroop.Name;
        leftPower.text = defenceTroop.currentPower.ToString();
        leftEnergy.text = defenceTroop.currentEnergy.ToString();
        leftMorale.text = defenceTroop.currentMorale.ToString();
        leftAgile.text = defenceTroop.Agile.ToString();

        // Becomes true for an ambush or for an attack from the back on a defender without ability
        // 18; it then blocks both weapon counterattacks but not shields.
        bool lockHit = false;

        // 既存ランクアイコンを初期化
        for (int r = leftLevel.childCount - 1; r >= 0; r--)
        {
            // Clears the previous rank badge before a new one may be added below.
            Destroy(leftLevel.GetChild(r).gameObject);
        }

        // Pads Mold to three digits for the sprite sheet name: Mold 7 gives "007", 42 gives "042",
        // and 123 stays "123"; values of 1000 or more keep all their digits.
        string unitIconMold = defenceTroop.unit.Mold.ToString();
        if (defenceTroop.unit.Mold < 10)
        {
            unitIconMold = "00" + unitIconMold;
        }
        else if (defenceTroop.unit.Mold < 100)
        {
            unitIconMold = "0" + unitIconMold;
        }

        // Each faction color style covers four sprites, so colorStyle 5 selects index 20; a style
        // of 20 or more gives an index above 79 and falls back to 0.
        int unitIconPattern = Informations.Instance.GetFaction(defenceTroop.Faction).colorStyle * 4;
        if (unitIconPattern > 79)
        {
            unitIconPattern = 0;
        }

        string iconPath = "MapUnits/mapUnit" + unitIconMold + "Color";
        // LoadAll returns every sprite sliced from the sheet, e.g. "MapUnits/mapUnit007Color"; the
        // index must exist in that array or an IndexOutOfRangeException is thrown.
        leftTroopIcon.sprite = Resources.LoadAll<Sprite>(iconPath)[unitIconPattern];

        // ランクアイコンがある場合、初期化してランクアイコンを追加
        if (defenceTroop.unit.Level > 0)
        {
            ((GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + defenceTroop.unit.Level.ToString()))).transform.SetParent(leftLevel, false);
        }

        // The attacker sits on the right in this view.
        rightAttackArrow.SetActive(true);
        rightDefenceArrow.SetActive(false);

        // An ambush skips the facing check entirely and always locks counter weapons.
        if (isAmbush)
        {
            lockHit = true;
            // Menu text 1682 also labels the ambush bonus row in GetDamageTexts.
            rightAttackText.text = LanguageCollect.Instance.GetMenuName(1682);
        }
        else
        {
            // The facing is only needed when there is no ambush, because the ambush label replaces
            // it.
            Facings attackFacings = FacingsExtensions.GetFacing(attackTroop, defenceTroop);

            // The switch has no default branch, so any other Facings value leaves rightAttackText
            // as a previous call left it.
            switch (attackFacings)
            {
                case Facings.Front:
                    rightAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    break;

                case Facings.Side:
                    // A defender with ability 18 is shown as attacked from the front even from the
                    // side, matching GetDamageTexts, which skips facing bonuses for such a
                    // defender.
                    if (!defenceTroop.unit.AblityIds.Contains(18))
                    {
                        rightAttackText.text = LanguageCollect.Instance.GetMenuName(1680);
                    }
                    else
                    {
                        rightAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    }
                    break;

                case Facings.Back:
                    // At the back, ability 18 also keeps lockHit false, so that defender can still
                    // counter with weapons.
                    if (!defenceTroop.unit.AblityIds.Contains(18))
                    {
                        lockHit = true;
                        rightAttackText.text = LanguageCollect.Instance.GetMenuName(1681);
                    }
                    else
                    {
                        rightAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    }
                    break;
            }
        }

        // 右側のユニット情報を初期化
        for (int i = rightActionIconBack.childCount - 1; i >= 0; i--)
        {
            // The attacker's weapon icon replaces whatever an earlier call put on the right.
            Destroy(rightActionIconBack.GetChild(i).gameObject);
        }

        //攻撃武器アイコンとアビリティ名設定
        GameObject attackWeaponIcon = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + attackWeapon.ability.id)) as GameObject;
        // SetParent with false keeps the prefab's local layout values rather than its world
        // position.
        attackWeaponIcon.transform.SetParent(rightActionIconBack, false);


        //防御側のダメージ軽減タイプ設定
        int defenceActionOrder = 0;
        // The defender's automatic response is picked by the first rule that matches: shield 22
        // against damageType 3, shield 23 against damageType 4, shield 21 against any type, then
        // weapon slot 0, then slot 1. Order 3 means shield, 1 or 2 means slot + 1, and 0 means
        // none.
        if(attackWeapon.ability.damageType == 3 && defenceTroop.Shield != null && defenceTroop.Shield.id == 22 && !isAmbush && !defenceTroop.EffectListContain(TroopEffect.BEEM_FIELD) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12) && defenceTroop.currentEnergy >= defenceTroop.Shield.energy)
        {
            // Every shield rule also requires no ambush, enough energy for the shield, no DISARM,
            // no effect 12 and none of that shield's own blocking effect.
            defenceActionOrder = 3;
        }
        else if(attackWeapon.ability.damageType == 4 && defenceTroop.Shield != null && defenceTroop.Shield.id == 23 && !isAmbush && !defenceTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12) && defenceTroop.currentEnergy >= defenceTroop.Shield.energy)
        {
            defenceActionOrder = 3;
        }
        else if(defenceTroop.Shield != null && defenceTroop.Shield.id == 21 && !isAmbush && !defenceTroop.EffectListContain(TroopEffect.BARRIER) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12) && defenceTroop.currentEnergy >= defenceTroop.Shield.energy)
        {
            // For example, a shield 22 defender facing a damageType 4 weapon matches neither this
            // rule nor the two above, so it falls through to the weapon checks.
            defenceActionOrder = 3;
        }
        else if (defenceTroop.Weapons[0] != null && defenceTroop.Weapons[0].ability.target == 1 && defenceTroop.currentEnergy >= defenceTroop.Weapons[0].Energy && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(5) && !defenceTroop.EffectListContain(6) && !defenceTroop.EffectListContain(12) && !lockHit && bCtrl.GetWeaponRange(defenceTroop, defenceTroop.Weapons[0].ability, true).Contains(attackTroop.point))
        {
            // A weapon counters only when its ability.target is 1, the energy covers it, no
            // DISARM, effect 5, effect 6 or effect 12 is active, lockHit is false, and the
            // attacker's point is inside the weapon's range.
            defenceActionOrder = 1;
        }
        else if (defenceTroop.Weapons[1] != null && defenceTroop.Weapons[1].ability.target == 1 && defenceTroop.currentEnergy >= defenceTroop.Weapons[1].Energy && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(5) && !defenceTroop.EffectListContain(7) && !defenceTroop.EffectListContain(12) && !lockHit && bCtrl.GetWeaponRange(defenceTroop, defenceTroop.Weapons[1].ability, true).Contains(attackTroop.point))
        {
            // Slot 1 uses the same test, except that effect 7 replaces effect 6. Weapons is
            // indexed at 0 and 1, so it must hold at least two slots, with null for an empty one.
            defenceActionOrder = 2;
        }


        // 防御側がダメージ軽減の対象になれない場合
        if (defenceActionOrder == 0)
        {
            // Order 0 shows menu text 2342 in all three label fields, with help tip 2421 on the
            // name.
            leftDefenceText.text = LanguageCollect.Instance.GetMenuName(2342);     //なしor対象外とする

            leftActionName.text = LanguageCollect.Instance.GetMenuName(2342);      //なしor対象外
            leftActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help,LanguageCollect.Instance.GetMenuName(2421));        //対象外
            leftActiontType.text = LanguageCollect.Instance.GetMenuName(2342);     //なしor対象外

            // With no response there is no counter damage or hit chance to show.
            leftHit.SetActive(false);
        }
        // 武器で防御する場合
        else if (defenceActionOrder == 1 || defenceActionOrder == 2)
        {
            // とりあえず使う武器なりシールドなりを取得する
            Weapon tempWeapon = defenceTroop.Weapons[defenceActionOrder - 1];

            //防御武器アイコンとアビリティ名設定
            GameObject weaponIcon = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + tempWeapon.ability.id)) as GameObject;
            // The icon prefab is chosen by the defending weapon's ability id.
            weaponIcon.transform.SetParent(leftActionIconBack, false);


            leftActionName.text = tempWeapon.Name;
            // The tooltip index order - 1 maps order 1 to weapon slot 0 and order 2 to slot 1.
            leftActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitWeapon, defenceTroop.unit, defenceActionOrder - 1);

            // Menu text 2353 marks a weapon counterattack.
            leftDefenceText.text = LanguageCollect.Instance.GetMenuName(2353);

            int damageType = tempWeapon.ability.damageType;
            // For example, damageType 2 reads menu id 2345; a shield response uses 2343 itself.
            leftActiontType.text = LanguageCollect.Instance.GetMenuName(2343 + damageType);

            leftHit.SetActive(true);
            if (tempWeapon.count > 1)
            {
                // The counterattack is estimated with countAttack true and autoFacing 0; because
                // the breakdown adds facing rows only when autoFacing is below 0, this tooltip
                // lists no facing bonus.
                leftHitDamage.text = defenceTroop.GetDamage(attackTroop, tempWeapon, null, true, false, 0) + "×" + tempWeapon.count;
            }
            else
            {
                leftHitDamage.text = defenceTroop.GetDamage(attackTroop, tempWeapon, null, true, false, 0).ToString();
            }
            // The tooltip's first row repeats the GetDamage figure shown here, and the rows below
            // it explain how that figure was built.
            leftHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(defenceTroop, attackTroop, tempWeapon, null, true, false, 0));

            // dodge is false because the attacker is acting, not standing still against the
            // counter.
            leftHitRate.text = defenceTroop.CheckHit(attackTroop, tempWeapon, false, false) + "%";
            leftHitRate.GetComponent<HoverTipController>().SetData(TipType.TextList, GetHitTexts(defenceTroop, attackTroop, tempWeapon, false, false));
        }
        // シールドで防御する場合
        else
        {
            // 使うシールドを取得する
            UnitWeapon tempShield = defenceTroop.Shield;

            //防御武器アイコンとアビリティ名設定
            GameObject shieldIcon = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + tempShield.id)) as GameObject;
            // The shield icon prefab is found by the shield's own id rather than by an ability id.
            shieldIcon.transform.SetParent(leftActionIconBack, false);

            leftDefenceText.text = LanguageCollect.Instance.GetMenuName(2343);        //防御

            // The shield's name field is a menu id resolved through LanguageCollect.
            leftActionName.text = LanguageCollect.Instance.GetMenuName(tempShield.name);
            leftActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitShield, defenceTroop.unit);

            leftActiontType.text = LanguageCollect.Instance.GetMenuName(2343);        //防御

            // A shield deals no damage, so the defender's hit row is hidden.
            leftHit.SetActive(false);
        }

        // アクション名と属性
        rightActionName.text = attackWeapon.Name;
        // The tooltip index is 1 when slot 1's ability id matches the weapon used, otherwise 0; if
        // both slots share that ability id, slot 1 wins.
        int weaponType = 0;
        if (attackTroop.Weapons[1] != null && attackTroop.Weapons[1].ability.id == attackWeapon.ability.id)
        {
            weaponType = 1;
        }
        //解説表示処理設定(武器名)
        rightActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitWeapon, attackTroop.unit, weaponType);

        int damageType2 = attackWeapon.ability.damageType;
        // Uses the same 2343 + damageType lookup as the defender's label.
        rightActiontType.text = LanguageCollect.Instance.GetMenuName(2343 + damageType2);

        rightHit.SetActive(true);
        // When the defender will raise a shield, the attacker's estimate and breakdown are
        // computed against it, so full negations or shield-21 reductions show up here.
        if (defenceActionOrder == 3)
        {
            if (attackWeapon.count > 1)
            {
                rightHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1) + "×" + attackWeapon.count;
            }
            else
            {
                rightHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1).ToString();
            }
            rightHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(attackTroop, defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1));
        }
        else
        {
            // Without a shield response the estimate passes null as the shield.
            if (attackWeapon.count > 1)
            {
                rightHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, null, false, isAmbush, -1) + "×" + attackWeapon.count;
            }
            else
            {
                rightHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, null, false, isAmbush, -1).ToString();
            }
            rightHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(attackTroop, defenceTroop, attackWeapon, null, false, isAmbush, -1));
        }

        // 命中率
        rightHitRate.text = attackTroop.CheckHit(defenceTroop, attackWeapon, defenceActionOrder == 0, false) + "%";
        // dodge is true only when the defender takes no action, which adds a dodge row in
        // GetHitTexts and is passed to CheckHit for the shown rate.
        rightHitRate.GetComponent<HoverTipController>().SetData(TipType.TextList, GetHitTexts(attackTroop, defenceTroop, attackWeapon, defenceActionOrder == 0, false));

        // ユニット情報描画
        rightTroopName.text = attackTroop.Name;

        // The attacker's live stats fill the right column.
        rightPower.text = attackTroop.currentPower.ToString();

        rightEnergy.text = attackTroop.currentEnergy.ToString();

        rightMorale.text = attackTroop.currentMorale.ToString();

        rightAgile.text = attackTroop.Agile.ToString();

        // 既存ランクアイコンを初期化
        for (int r = rightLevel.childCount - 1; r >= 0; r--)
        {
            Destroy(rightLevel.GetChild(r).gameObject);
        }

        // The padding and palette rules are the same as for the defender's icon; the locals are
        // reused for the second troop.
        unitIconMold = attackTroop.unit.Mold.ToString();
        if (attackTroop.unit.Mold < 10)
        {
            unitIconMold = "00" + unitIconMold;
        }
        else if (attackTroop.unit.Mold < 100)
        {
            unitIconMold = "0" + unitIconMold;
        }

        // The attacker's own faction colorStyle picks the palette, with the same fallback to index
        // 0 above 79.
        unitIconPattern = Informations.Instance.GetFaction(attackTroop.Faction).colorStyle * 4;
        if (unitIconPattern > 79)
        {
            unitIconPattern = 0;
        }

        iconPath = "MapUnits/mapUnit" + unitIconMold + "Color";
        rightTroopIcon.sprite = Resources.LoadAll<Sprite>(iconPath)[unitIconPattern];

        // ランクアイコンがある場合、初期化してランクアイコンを追加
        if (attackTroop.unit.Level > 0)
        {
            ((GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + attackTroop.unit.Level.ToString()))).transform.SetParent(rightLevel, false);
        }

        // 交戦表示
        FightViewShow();


        //交戦パネル表示(攻撃側視点)
        attackCommandBack.SetActive(true);
        // Only the attack command panel is shown; the counter panel is hidden so that just one set
        // of buttons is active.
        counterCommandBack.SetActive(false);
    }


    /// <summary>
    /// 交戦確認描画(攻撃される側のコマンドウィンドウ表示)
    /// </summary>
    public void CounterShow(Troop attackTroop, Troop defenceTroop, Weapon attackWeapon, int actionOrder, bool isAmbush)
    {
        // Tips are reapplied on every option-button click, since each click calls this method
        // again.
        SetTipData();
        // Stores the response currently chosen; each option button calls CounterShow again with a
        // new order, so this field always holds the most recent click.
        counterOrder = actionOrder;

        // 攻防割当
        leftAttackArrow.SetActive(true);
        // In the defender's view the attacker is on the left.
        leftDefenceArrow.SetActive(false);

        // lockHit is not used for any label here; it decides later whether the weapon option
        // buttons are enabled.
        bool lockHit = false;
        // The facing is computed up front even for an ambush, but only the non-ambush branch reads
        // it.
        Facings facings = FacingsExtensions.GetFacing(attackTroop, defenceTroop);

        // 交戦属性による命中率低下
        if (isAmbush)
        {
            lockHit = true;
            // The same labels as in AttackShow (1682, 1860, 1680, 1681) now go on the left attack
            // text.
            leftAttackText.text = LanguageCollect.Instance.GetMenuName(1682);
        }
        else
        {
            switch (facings)
            {
                case Facings.Front:
                    leftAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    break;
                case  Facings.Side:
                    // Ability 18 on the defender again turns side and back into the front label,
                    // and at the back it also prevents the lock.
                    if (!defenceTroop.unit.AblityIds.Contains(18))
                    {
                        leftAttackText.text = LanguageCollect.Instance.GetMenuName(1680);
                    }
                    else
                    {
                        leftAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    }
                    break;
                case Facings.Back:
                    if (!defenceTroop.unit.AblityIds.Contains(18))
                    {
                        lockHit = true;
                        leftAttackText.text = LanguageCollect.Instance.GetMenuName(1681);
                    }
                    else
                    {
                        leftAttackText.text = LanguageCollect.Instance.GetMenuName(1860);
                    }
                    break;
            }
        }


        // 左側のユニット情報を初期化
        for (int i = leftActionIconBack.childCount - 1; i >= 0; i--)
        {
            // The left action icon now shows the attacker's weapon, replacing any defender icon
            // from an earlier AttackShow.
            Destroy(leftActionIconBack.GetChild(i).gameObject);
        }


        //攻撃武器アイコンとアビリティ名設定
        GameObject weaponIcon = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + attackWeapon.ability.id)) as GameObject;
        weaponIcon.transform.SetParent(leftActionIconBack, false);

        leftActionName.text = attackWeapon.Name;           //名称
        int weaponType = 0;
        // The same slot-matching rule as in AttackShow picks the tooltip index for the attacker's
        // weapon.
        if (attackTroop.Weapons[1] != null && attackTroop.Weapons[1].ability.id == attackWeapon.ability.id)
        {
            weaponType = 1;
        }
        //解説表示処理設定(武器名)
        leftActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitWeapon, attackTroop.unit, weaponType);

        int damageType = attackWeapon.ability.damageType;
        // The attacker's damage-type label uses offset 2343 + damageType.
        leftActiontType.text = LanguageCollect.Instance.GetMenuName(2343 + damageType); //攻撃属性

        leftHit.SetActive(true);
        if (attackWeapon.count > 1) //ダメージ
        {
            // This unshielded estimate is overwritten further down when the chosen response is the
            // shield.
            leftHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, null, false, isAmbush, -1) + "×" + attackWeapon.count;
        }
        else
        {
            leftHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, null, false, isAmbush, -1).ToString();
        }
        // countAttack is false and autoFacing is -1, so the breakdown includes ambush or facing
        // bonuses.
        leftHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(attackTroop, defenceTroop, attackWeapon, null, false, isAmbush, -1));


        // The first hit rate uses dodge false; if the defender chooses no action, it is recomputed
        // with dodge true further down.
        leftHitRate.text = attackTroop.CheckHit(defenceTroop, attackWeapon, false, false) + "%";   //命中率表示
        leftHitRate.GetComponent<HoverTipController>().SetData(TipType.TextList, GetHitTexts(attackTroop, defenceTroop, attackWeapon, false, false));


        // ユニット情報描画
        leftTroopName.text = attackTroop.Name;

        // The attacker's live stats fill the left column.
        leftPower.text = attackTroop.currentPower.ToString();

        leftEnergy.text = attackTroop.currentEnergy.ToString();

        leftMorale.text = attackTroop.currentMorale.ToString();

        leftAgile.text = attackTroop.Agile.ToString();

        // 既存ランクアイコンを初期化
        for (int r = leftLevel.childCount - 1; r >= 0; r--)
        {
            Destroy(leftLevel.GetChild(r).gameObject);
        }
 
        // Mold is zero-padded to three digits for the sheet name, e.g. 9 gives "009".
        string unitIconMold = attackTroop.unit.Mold.ToString();
        if (attackTroop.unit.Mold < 10)
        {
            unitIconMold = "00" + unitIconMold;
        }
        else if (attackTroop.unit.Mold < 100)
        {
            unitIconMold = "0" + unitIconMold;
        }

        // Faction colorStyle times four picks the sprite; a result above 79 falls back to 0.
        int unitIconPattern = Informations.Instance.GetFaction(attackTroop.Faction).colorStyle * 4;
        if (unitIconPattern > 79)
        {
            unitIconPattern = 0;
        }

        string iconPath = "MapUnits/mapUnit" + unitIconMold + "Color";
        leftTroopIcon.sprite = Resources.LoadAll<Sprite>(iconPath)[unitIconPattern];

        // ランクアイコンがある場合、初期化してランクアイコンを追加
        if (attackTroop.unit.Level > 0)
        {
            ((GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + attackTroop.unit.Level.ToString()))).transform.SetParent(leftLevel, false);
        }



        rightAttackArrow.SetActive(false);
        // The right side now belongs to the defender.
        rightDefenceArrow.SetActive(true);

        // 右側のユニット情報を初期化
        for (int i = rightActionIconBack.childCount - 1; i >= 0; i--)
        {
            // Removes the previous right icon before the response icon is chosen.
            Destroy(rightActionIconBack.GetChild(i).gameObject);
        }

        // actionOrder comes from the caller on the first draw and from an option button after
        // that; 0 means no response.
        if (actionOrder == 0)
        {
            rightDefenceText.text = LanguageCollect.Instance.GetMenuName(2342);

            rightActionName.text = LanguageCollect.Instance.GetMenuName(2342);
            rightActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.Help,LanguageCollect.Instance.GetMenuName(2421));

            rightActiontType.text = LanguageCollect.Instance.GetMenuName(2342);
            
            // No response means no counter numbers on the right.
            rightHit.SetActive(false);


            //命中率再表示
            leftHitRate.text = attackTroop.CheckHit(defenceTroop, attackWeapon, true, false) + "%";   //命中率表示(防衛側アクションなし)
            // With no response the attacker's hit chance is recomputed with dodge true, replacing
            // the rate written earlier in this method.
            leftHitRate.GetComponent<HoverTipController>().SetData(TipType.TextList, GetHitTexts(attackTroop, defenceTroop, attackWeapon, true, false));
        }
        // 武器を設定する場合
        else if (actionOrder == 1 || actionOrder == 2)
        {
            // Orders 1 and 2 map to weapon slots 0 and 1; the slot must be non-null, which holds
            // for the buttons because they are created only for non-null slots.
            Weapon tempWeapon = defenceTroop.Weapons[actionOrder - 1];   

            //防御武器アイコンとアビリティ名設定
            GameObject weaponIcon2 = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + tempWeapon.ability.id)) as GameObject;
            weaponIcon2.transform.SetParent(rightActionIconBack, false);


            rightActionName.text = tempWeapon.Name;

            //解説表示処理設定(武器名)
            rightActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitWeapon, defenceTroop.unit, (actionOrder - 1));

            rightDefenceText.text = LanguageCollect.Instance.GetMenuName(2353);

            int damageType3 = tempWeapon.ability.damageType;
            // The defender's weapon damage type sets the label via 2343 + damageType.
            rightActiontType.text = LanguageCollect.Instance.GetMenuName(2343 + damageType3);

            rightHit.SetActive(true);

            if (tempWeapon.count > 1)
            {
                // Unlike AttackShow, the counter estimate here passes autoFacing -1, so facing
                // bonuses can appear in its breakdown.
                rightHitDamage.text = defenceTroop.GetDamage(attackTroop, tempWeapon, null, true, false, -1) + "×" + tempWeapon.count;
            }
            else
            {
                rightHitDamage.text = defenceTroop.GetDamage(attackTroop, tempWeapon, null, true, false, -1).ToString();
            }
            rightHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(defenceTroop, attackTroop, tempWeapon, null, true, false, -1));

            // The defender's counter hit chance never includes the dodge row.
            rightHitRate.text = defenceTroop.CheckHit(attackTroop, tempWeapon, false, false) + "%";
            rightHitRate.GetComponent<HoverTipController>().SetData(TipType.TextList, GetHitTexts(defenceTroop, attackTroop, tempWeapon, false, false));
        }
        else
        {
            // とりあえず使うシールドを取得する
            UnitWeapon tempShield = defenceTroop.Shield;

            //防御武器アイコンとアビリティ名設定
            GameObject shieldIcon2 = Instantiate(Resources.Load("Prefabs/UI/UnitWeaponIcon/" + "unitWeapon" + tempShield.id)) as GameObject;
            // The icon prefab is looked up by shield id.
            shieldIcon2.transform.SetParent(rightActionIconBack, false);

            rightDefenceText.text = LanguageCollect.Instance.GetMenuName(2343);        //防御

            // The shield name is resolved from its menu id.
            rightActionName.text = LanguageCollect.Instance.GetMenuName(tempShield.name);
            rightActionName.gameObject.GetComponent<HoverTipController>().SetData(TipType.UnitShield, defenceTroop.unit);

            rightActiontType.text = LanguageCollect.Instance.GetMenuName(2343);        //防御


            //シールドに対するダメージ試算
            rightHit.SetActive(false);
            // The right hit row is hidden, but the attacker's damage on the left is recomputed
            // against the shield, replacing the unshielded figure written earlier.
            if (attackWeapon.count > 1)
            {
                leftHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1) + "×" + attackWeapon.count;   //ダメージ表示(シールド判定用)
            }
            else
            {
                leftHitDamage.text = attackTroop.GetDamage(defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1).ToString();   //ダメージ表示(シールド判定用)
            }
            // The left tooltip now shows the shield-aware breakdown, e.g. a full negation row for
            // shield 22 against damageType 3.
            leftHitDamage.GetComponent<HoverTipController>().SetData(TipType.TextList, GetDamageTexts(attackTroop, defenceTroop, attackWeapon, defenceTroop.Shield, false, isAmbush, -1));
        }

        // ユニット情報描画
        rightTroopName.text = defenceTroop.Name;

        // The defender's stats fill the right column.
        rightPower.text = defenceTroop.currentPower.ToString();

        rightEnergy.text = defenceTroop.currentEnergy.ToString();

        rightMorale.text = defenceTroop.currentMorale.ToString();

        rightAgile.text = defenceTroop.Agile.ToString();


        // 既存ランクアイコンを初期化
        for (int r = rightLevel.childCount - 1; r >= 0; r--)
        {
            Destroy(rightLevel.GetChild(r).gameObject);
        }

        // Same three-digit padding as elsewhere: 58 gives "058".
        unitIconMold = defenceTroop.unit.Mold.ToString();
        if (defenceTroop.unit.Mold < 10)
        {
            unitIconMold = "00" + unitIconMold;
        }
        else if (defenceTroop.unit.Mold < 100)
        {
            unitIconMold = "0" + unitIconMold;
        }

        // The defender's faction colorStyle picks the palette, with fallback 0 above 79.
        unitIconPattern = Informations.Instance.GetFaction(defenceTroop.Faction).colorStyle * 4;
        if (unitIconPattern > 79)
        {
            unitIconPattern = 0;
        }

        iconPath = "MapUnits/mapUnit" + unitIconMold + "Color";
        rightTroopIcon.sprite = Resources.LoadAll<Sprite>(iconPath)[unitIconPattern];

        // ランクアイコンがある場合、初期化してランクアイコンを追加
        if (defenceTroop.unit.Level > 0)
        {
            ((GameObject)Instantiate(Resources.Load("Prefabs/UI/Strategy/Level/level" + defenceTroop.unit.Level.ToString()))).transform.SetParent(rightLevel, false);
        }

        // 交戦表示
        FightViewShow();


        //交戦パネル表示(防御側視点)
        attackCommandBack.SetActive(false);
        // Only the counter panel is shown in this view.
        counterCommandBack.SetActive(true);


        // 防御側向けのボタンの表示
        for (int i = counterButtonPanel.childCount - 1; i >= 0; i--)
        {
            // Removes the option buttons built by the previous call, so repeated clicks do not
            // pile up buttons.
            Destroy(counterButtonPanel.GetChild(i).gameObject);
        }

        // Counts every button created, enabled or not, and sizes the background from it.
        int btnCount = 0;

        // A button is offered for a weapon whose ability.target is 1 even when it cannot be used
        // now; it is then shown disabled.
        if (defenceTroop.Weapons[0] != null && defenceTroop.Weapons[0].ability.target == 1)
        {
            GameObject button = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption")) as GameObject;
            button.transform.SetParent(counterButtonPanel, false);
            button.GetComponent<SelectOption>().buttonText.text = defenceTroop.Weapons[0].Name;
            // The lambda captures this call's troops, weapon and ambush flag, so a click redraws
            // the same engagement with order 1.
            button.GetComponent<Button>().onClick.AddListener(() => CounterShow(attackTroop, defenceTroop, attackWeapon, 1, isAmbush));
            // Highlights the button that matches the response now shown.
            button.GetComponent<SelectOption>().Select(actionOrder == 1);
            btnCount++;

            // A new HoverTipController is added to each fresh button instance.
            button.AddComponent<HoverTipController>().SetData(TipType.UnitWeapon, defenceTroop.unit, 0);

            // These conditions are the same ones AttackShow uses to auto-pick slot 0, so lockHit,
            // low energy, DISARM, effects 5, 6 or 12, or an attacker out of range disables it.
            if (!lockHit && defenceTroop.currentEnergy >= defenceTroop.Weapons[0].Energy && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(5) && !defenceTroop.EffectListContain(6) && !defenceTroop.EffectListContain(12) && bCtrl.GetWeaponRange(defenceTroop, defenceTroop.Weapons[0].ability, true).Contains(attackTroop.point))
            {
                button.GetComponent<SelectOption>().Enable(true);
            }
            else
            {
                button.GetComponent<SelectOption>().Enable(false);
            }
        }

        // The slot 1 button follows the same pattern with order 2.
        if (defenceTroop.Weapons[1] != null && defenceTroop.Weapons[1].ability.target == 1)
        {
            GameObject button = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption")) as GameObject;
            button.transform.SetParent(counterButtonPanel, false);
            button.GetComponent<SelectOption>().buttonText.text = defenceTroop.Weapons[1].Name;
            button.GetComponent<Button>().onClick.AddListener(() => CounterShow(attackTroop, defenceTroop, attackWeapon, 2, isAmbush));
            button.GetComponent<SelectOption>().Select(actionOrder == 2);
            btnCount++;

            button.AddComponent<HoverTipController>().SetData(TipType.UnitWeapon,defenceTroop.unit,1);



            // Same as slot 0, except that effect 7 replaces effect 6.
            if (!lockHit && defenceTroop.currentEnergy >= defenceTroop.Weapons[1].Energy && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(5) && !defenceTroop.EffectListContain(7) && !defenceTroop.EffectListContain(12) && bCtrl.GetWeaponRange(defenceTroop, defenceTroop.Weapons[1].ability, true).Contains(attackTroop.point))
            {
                button.GetComponent<SelectOption>().Enable(true);
            }
            else
            {
                button.GetComponent<SelectOption>().Enable(false);
            }
        }

        // A shield button is created for any shield, but whether it is enabled depends on the
        // shield id.
        if (defenceTroop.Shield != null)
        {
            GameObject button = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption")) as GameObject;
            button.transform.SetParent(counterButtonPanel, false);


            /*
                防御シールドの種別に応じて使用可否を設定する。
                シールド側が攻撃弾種を確認できないので、ここで設定する必要あり。
             */
            if (defenceTroop.Shield.id == 22)
            {
                // Shield 22 is usable only against damageType 3, outside an ambush, with enough
                // energy and with none of BEEM_FIELD, DISARM or effect 12.
                button.GetComponent<SelectOption>().Enable(attackWeapon.ability.damageType == 3 && !isAmbush && defenceTroop.currentEnergy >= defenceTroop.Shield.energy && !defenceTroop.EffectListContain(TroopEffect.BEEM_FIELD) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12));
            }
            else if (defenceTroop.Shield.id == 23)
            {
                // Shield 23 is usable only against damageType 4, under the same other conditions,
                // with MAGNETIC_FIELD as its blocking effect.
                button.GetComponent<SelectOption>().Enable(attackWeapon.ability.damageType == 4 && !isAmbush && defenceTroop.currentEnergy >= defenceTroop.Shield.energy && !defenceTroop.EffectListContain(TroopEffect.MAGNETIC_FIELD) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12));
            }
            else
            {
                // Any other shield id uses this rule, which ignores damage type and checks BARRIER
                // instead.
                button.GetComponent<SelectOption>().Enable(defenceTroop.currentEnergy >= defenceTroop.Shield.energy && !isAmbush && !defenceTroop.EffectListContain(TroopEffect.BARRIER) && !defenceTroop.EffectListContain(TroopEffect.DISARM) && !defenceTroop.EffectListContain(12));
            }


            //解説表示処理
            button.AddComponent<HoverTipController>().SetData(TipType.UnitShield, defenceTroop.unit);


            button.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(defenceTroop.Shield.name);
            // A click redraws with order 3, which selects the shield branch above.
            button.GetComponent<Button>().onClick.AddListener(() => CounterShow(attackTroop, defenceTroop, attackWeapon, 3, isAmbush));
            button.GetComponent<SelectOption>().Select(actionOrder == 3);
            btnCount++;
        }

        // 何もしない
        GameObject button2 = Instantiate(Resources.Load("Prefabs/UI/Strategy/Misc/selectOption")) as GameObject;
        // The "none" option is always added, so at least one button exists.
        button2.transform.SetParent(counterButtonPanel, false);
        button2.GetComponent<SelectOption>().buttonText.text = LanguageCollect.Instance.GetMenuName(2342);
        // Choosing it redraws with order 0, which also switches the attacker's hit rate to its
        // dodge version.
        button2.GetComponent<Button>().onClick.AddListener(() => CounterShow(attackTroop, defenceTroop, attackWeapon, 0, isAmbush));
        button2.GetComponent<SelectOption>().Select(actionOrder == 0);
        // Its tooltip reuses help text 2421, which also appears on the action name when no
        // response is chosen.
        button2.AddComponent<HoverTipController>().SetData(TipType.Help, LanguageCollect.Instance.GetMenuName(2421));
        btnCount++;

        // ボタン数に応じて背景のサイズを変更する
        int btnsize = btnCount * 35 + 20;
        // Height is 35 per button plus 20, e.g. two weapons, a shield and "none" give 4 × 35 + 20
        // = 160; with only "none" it is 55, and the width stays 180.
        counterButtonBack.GetComponent<RectTransform>().sizeDelta = new Vector2(180f, btnsize);
    }


    /// <summary>
    /// 交戦画面制御の変更内容を表示する
    /// </summary>
    public void FightViewShow()
    {
        // The scrollbar serves as a two-state switch: 1 means the fight view is on, 0 means off.
        if (Informations.Instance.isfightView)
        {
            fightViewBar.value = 1;
        }
        else
        {
            fightViewBar.value = 0;
        }
    }

    /// <summary>
    /// 交戦画面制御の変更を維持する
    /// </summary>
    public void ViewFightCheck()
    {
        // Only an exact value of 1 counts as on; any position short of the end is stored as off.
        if (fightViewBar.value == 1f)
        {
            Informations.Instance.isfightView = true;
        }
        else
        {
            Informations.Instance.isfightView = false;
        }

        // The setting is written to the saved config on every call.
        RecordController.SaveConfig();
    }





    /// <summary>
    /// 命中率の内訳を取得する
    /// </summary>
    /// <returns>各文字列を格納したDictionary</returns>
    private Dictionary<string, string> GetHitTexts(Troop attack, Troop target, Weapon weapon, bool dodge, bool auto)
    {
        // Keys are localized labels, so each label can be added only once; a second Add with the
        // same key throws ArgumentException, e.g. if effectList held two Tag effects.
        Dictionary<string, string> valuelist = new Dictionary<string, string>();
        // The first row is the final rate from CheckHit; the later rows explain it, and this
        // method never sums them.
        valuelist.Add(LanguageCollect.Instance.GetMenuName(4573), attack.CheckHit(target, weapon, dodge, auto) + "%");

        // Fixed-result cases are checked in order and the first match adds one row and ends the
        // breakdown: damageType 1 or 2, ability 1 with attacker effect 18, READY_ACTION or
        // LOMBARDY give 100%, and damageType 4 against CONVERGING_GUARD gives 0%.
        if (weapon.ability.damageType == 1)
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(4574), "100%");
        }
        else if (weapon.ability.damageType == 2)
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(4575), "100%");
        }
        else if (weapon.ability.id == 1 && attack.EffectListContain(18))
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(1670), "100%");
        }
        else if (weapon.ability.damageType == 4 && target.EffectListContain(TroopEffect.CONVERGING_GUARD))
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(1707), "0%");
        }
        else if (attack.EffectListContain(TroopEffect.READY_ACTION))
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(1686), "100%");
        }
        else if (attack.EffectListContain(TroopEffect.LOMBARDY))
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(2893), "100%");
        }
        else
        {
            // Otherwise the breakdown starts from the weapon's base hit value and lists the
            // modifiers below.
            valuelist.Add(LanguageCollect.Instance.GetMenuName(4576), "+ " + weapon.ability.hit + "%");

            // auto交戦以外の場合要素を加える
            if (!auto)
            {
                // 地形補正
                MapTile tTile = bCtrl.GetTile(target.point);
                // cover is a fraction: 0.25 is shown as "- 25%", with the cast truncating any
                // remainder; the tile row is skipped for auto battles.
                if (tTile.cover > 0)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1669), "- " + (int)(tTile.cover * 100) + "%");
                }
            }

            // 敏捷
            int agilitycheck = (target.Agile - attack.Agile) / 2;
            // Half the agility difference is shown only when the target is faster; integer
            // division truncates, e.g. 15 against 10 gives 5 / 2 = 2, so "- 2%".
            if (agilitycheck > 0)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1887), "- " + agilitycheck + "%");
            }

            // 防御属性による命中補正
            Faction tFaction = Informations.Instance.GetFaction(target.Faction);
            // Faction-specific policy rows apply only to damageType 4 and only when the given
            // policyStatus entry has learned == 2.
            if (weapon.ability.damageType == 4 && target.Faction == 2 && tFaction.policyStatus[18].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(622), "- 5%");
            }
            if (weapon.ability.damageType == 4 && target.Faction == 4 && tFaction.policyStatus[19].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(683), "- 5%");
            }
            // Faction 8's reduction further requires a target unit of Type 1.
            if (weapon.ability.damageType == 4 && target.unit.Type == 1 && target.Faction == 8 && tFaction.policyStatus[23].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(807), "- 10%");
            }
            if (weapon.ability.damageType == 4 && target.Faction == 12 && tFaction.policyStatus[23].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(927), "- 10%");
            }


            // 効果による回避補正
            foreach (TroopEffect itrEffect in target.effectList)
            {
                // Scans every effect on the target; Tag is the only row in this loop that raises
                // the chance.
                if (itrEffect.effect.id == TroopEffectType.Tag)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(2566), "+ 20%");
                }
                if (itrEffect.effect.id == TroopEffect.ASSASSIN_FLY && target.unit.Type == 1)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1691), "- 30%");
                }
                if (itrEffect.effect.id == TroopEffect.EW)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1696), "- 30%");
                }
                if (itrEffect.effect.id == TroopEffect.SWING)
                {
                    // The SWING penalty applies only to target unit types 2, 3 and 4.
                    if (target.unit.Type == 2 || target.unit.Type == 3 || target.unit.Type == 4)
                    {
                        valuelist.Add(LanguageCollect.Instance.GetMenuName(1703), "- 30%");
                    }
                }
            }

            // 回避
            if (dodge)
            {
                // With dodge set, commander talent 53 doubles the dodge penalty from 10% to 20%,
                // and the row label changes with it.
                if (target.unit.Commander != null && target.unit.Commander.talent == 53)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(2554), "- 20%");
                }
                else
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(2342), "- 10%");
                }
            }

            // 防御スキルによる回避
            if (target.unit.Commander != null && target.unit.Commander.talent == 59)
            {
                // Talent 59 adds its 5% row whether or not dodge is set.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(2853), "- 5%");
            }

            // 効果による命中補正
            if (attack.EffectListContain(TroopEffect.RAILGUN_EX))
            {
                // RAILGUN_EX on the attacker is the only bonus added after the penalties.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1711), "+ 10%");
            }
        }
        return valuelist;
    }

    /// <summary>
    /// Builds the damage tooltip rows; its arguments match GetDamage's, so the first row repeats
    /// the figure the panels show.
    /// </summary>
    private Dictionary<string, string> GetDamageTexts(Troop attack, Troop enemy, Weapon weapon, UnitWeapon enemyShield, bool countAttack, bool ambush, int autoFacing)
    {
        Dictionary<string, string> valuelist = new Dictionary<string, string>();


        //ダメージ計算
        valuelist.Add(LanguageCollect.Instance.GetMenuName(4577), attack.GetDamage(enemy, weapon, enemyShield, countAttack, ambush, autoFacing) + "");

        // Every percentage row is taken from this base damage rather than compounded, e.g. with a
        // base of 25 a side attack adds "+ 5".
        int totalDamage = weapon.ability.damage;
        valuelist.Add(LanguageCollect.Instance.GetMenuName(4578), totalDamage + "");


        //反射による補正
        if (enemy.EffectListContain(TroopEffect.MENTALLY_POWER))
        {
            // Three cases negate all damage, show "- base" and end the breakdown: MENTALLY_POWER
            // on the enemy, shield 22 against damageType 3, and shield 23 against damageType 4.
            valuelist.Add(LanguageCollect.Instance.GetMenuName(2565), "- " + totalDamage);
        }
        else if (enemyShield != null && enemyShield.id == 22 && weapon.ability.damageType == 3)
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(556), "- " + totalDamage);
        }
        else if (enemyShield != null && enemyShield.id == 23 && weapon.ability.damageType == 4)
        {
            valuelist.Add(LanguageCollect.Instance.GetMenuName(557), "- " + totalDamage);
        }
        else
        {
            // tFaction is the attacker's faction and eFaction the enemy's; policy checks read each
            // side's own policyStatus.
            Faction tFaction = Informations.Instance.GetFaction(attack.Faction);
            Faction eFaction = Informations.Instance.GetFaction(enemy.Faction);

            // Additive multiplier starting at 1; each row adds or subtracts its fraction, and the
            // sum is applied once below.
            double damageRate = 1;


            // 交戦属性による補正
            if (ambush)
            {
                // An ambush gives +30%, and attacker effect 43 adds a further 60% on top.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1682), "+ " + (int)(totalDamage * 0.3));
                damageRate += 0.3;

                if (attack.EffectListContain(43))
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1695), "+ " + (int)(totalDamage * 0.6));
                    damageRate += 0.6;
                }
            }
            else if (!enemy.unit.AblityIds.Contains(18) && autoFacing < 0)
            {
                // ガンナーは考えない。
                if (FacingsExtensions.GetFacing(attack, enemy) == Facings.Back)
                {
                    // Facing bonuses apply only outside an ambush, only against an enemy without
                    // ability 18, and only when autoFacing is below 0: a back attack gives +30%.
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1681), "+ " + (int)(totalDamage * 0.3));
                    damageRate += 0.3;

                    // Faction 5 with policy 22 learned gets an extra 20% for back or side attacks.
                    if (attack.Faction == 5 && tFaction.policyStatus[22].learned == 2)
                    {
                        valuelist.Add(LanguageCollect.Instance.GetMenuName(716), "+ " + (int)(totalDamage * 0.2));
                        damageRate += 0.2;
                    }

                    if (attack.EffectListContain(43))
                    {
                        valuelist.Add(LanguageCollect.Instance.GetMenuName(1695), "+ " + (int)(totalDamage * 0.6));
                        damageRate += 0.6;
                    }
                }
                else if (FacingsExtensions.GetFacing(attack, enemy) == Facings.Side)
                {
                    // A side attack gives +20%, with the same faction 5 and effect 43 extras.
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1680), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;

                    if (attack.Faction == 5 && tFaction.policyStatus[22].learned == 2)
                    {
                        valuelist.Add(LanguageCollect.Instance.GetMenuName(716), "+ " + (int)(totalDamage * 0.2));
                        damageRate += 0.2;
                    }

                    if (attack.EffectListContain(43))
                    {
                        valuelist.Add(LanguageCollect.Instance.GetMenuName(1695), "+ " + (int)(totalDamage * 0.6));
                        damageRate += 0.6;
                    }
                }
            }


            // 効果による補正
            if (attack.EffectListContain(TroopEffect.QUICKSHOOT))
            {
                // QUICKSHOOT counts only for ability id 1.
                if (weapon.ability.id == 1)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(1690), "+ " + (int)(totalDamage * 0.5));
                    damageRate += 0.5;
                }
            }
            if (enemy.EffectListContain(TroopEffect.CONCENTRATE))
            {
                // CONCENTRATE on the enemy lowers the rate by 30%.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1689), "- " + (int)(totalDamage * 0.3));
                damageRate -= 0.3;
            }
            if (attack.EffectListContain(TroopEffect.CELL_PRODUCTION) && attack.unit.Type == 1)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1694), "+ " + (int)(totalDamage * 0.3));
                damageRate += 0.3;
            }
            if (enemy.EffectListContain(TroopEffect.DEFEND) & countAttack)
            {
                // DEFEND cuts 70% only when the damage being estimated is a counterattack.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1697), "- " + (int)(totalDamage * 0.7));
                damageRate -= 0.7;
            }
            // Several attacker effects count only for a given unit Type or weapon ability id,
            // checked alongside the effect.
            if (attack.EffectListContain(TroopEffect.BACKSTAGE) && attack.unit.Type == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1698), "+ " + (int)(totalDamage * 0.4));
                damageRate += 0.4;
            }
            if (attack.EffectListContain(TroopEffect.HIDE_TACTIC) && attack.unit.Type == 3)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1699), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.RETALIATION) && attack.unit.Type == 1)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1705), "+ " + (int)(totalDamage * 0.3));
                damageRate += 0.3;
            }
            if (attack.EffectListContain(TroopEffect.RAILGUN) && weapon.ability.damageType == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1706), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.DAWN))
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1708), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.GUIDE) && weapon.ability.id == 4)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1709), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.LANDMINE_TACTICS) && weapon.ability.id == 10)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1710), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.RAILGUN_EX))
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1711), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }
            if (attack.EffectListContain(TroopEffect.FLAGSHIP_GUIDE) && attack.unit.flagShip)
            {
                // FLAGSHIP_GUIDE on a flagship doubles the base, so its row shows the whole base
                // value.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(1712), "+ " + totalDamage);
                damageRate += 1;
            }
            if (attack.EffectListContain(TroopEffect.DOOM))
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(2892), "+ " + (int)(totalDamage * 0.5));
                damageRate += 0.5;
            }
            if (attack.EffectListContain(TroopEffect.ALLSPEED_BOOST))
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(2894), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }

            // 関係補正
            if (eFaction.factionSide == 3 && attack.Faction == 2 && tFaction.policyStatus[3].learned == 2)
            {
                // Relation rows depend on the enemy faction's side or the unit type, the
                // attacker's faction and a learned policy; they can raise or lower the rate.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(607), "+ " + (int)(totalDamage * 0.1));
                damageRate += 0.1;
            }
            if (weapon.ability.damageType == 1 && enemy.Faction == 2 && eFaction.policyStatus[10].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(614), "- " + (int)(totalDamage * 0.1));
                damageRate -= 0.1;
            }
            if (eFaction.factionSide != 1 && attack.Faction == 3 && tFaction.policyStatus[1].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(635), "+ " + (int)(totalDamage * 0.05));
                damageRate += 0.05;
            }
            if (enemy.unit.Type == 5 && attack.Faction == 4 && tFaction.policyStatus[11].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(675), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }
            if (eFaction.factionSide == 1 && attack.Faction == 8 && tFaction.policyStatus[0].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(784), "+ " + (int)(totalDamage * 0.1));
                damageRate += 0.1;
            }
            if (eFaction.factionSide == 1 && attack.Faction == 8 && tFaction.policyStatus[18].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(802), "+ " + (int)(totalDamage * 0.15));
                damageRate += 0.15;
            }
            if (attack.unit.Type == 1 && enemy.unit.Type > 1 && enemy.unit.Type < 5 && attack.Faction == 8 && tFaction.policyStatus[22].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(806), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }
            if (attack.unit.Type == 1 && enemy.unit.Type == 5 && attack.Faction == 8 && tFaction.policyStatus[24].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(808), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }
            if (enemy.unit.Type == 5 && attack.Faction == 10 && tFaction.policyStatus[10].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(854), "+ " + (int)(totalDamage * 0.15));
                damageRate += 0.15;
            }
            // Faction 11's reduction applies only to damageType 1 or 2 against a Type 1 unit.
            if (weapon.ability.damageType == 1 || weapon.ability.damageType == 2)
            {
                if (enemy.unit.Type == 1 && enemy.Faction == 11 && eFaction.policyStatus[19].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(893), "- " + (int)(totalDamage * 0.3));
                    damageRate -= 0.3;
                }
            }
            if (enemy.Faction == 15 && attack.Faction == 14 && tFaction.policyStatus[3].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(967), "+ " + (int)(totalDamage * 0.15));
                damageRate += 0.15;
            }
            if (weapon.ability.damageType == 3 && enemy.Faction == 14 && eFaction.policyStatus[23].learned == 2)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(987), "- " + (int)(totalDamage * 0.15));
                damageRate -= 0.15;
            }


            // スキル補正
            if (attack.unit.Commander != null)
            {
                // At most one talent bonus applies, because these are else-if branches, while the
                // skill bonuses below can add up.
                if (attack.unit.Commander.talent == 9 && eFaction.factionSide == 3)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(104), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;
                }
                else if (attack.unit.Commander.talent == 18 && eFaction.factionSide == 4)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(113), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;
                }
                else if (attack.unit.Commander.talent == 28 && eFaction.factionSide == 1)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(123), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;
                }
                else if (attack.unit.Commander.talent == 60 && eFaction.factionSide == 5)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(2854), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;
                }
                // Skills 26 to 29 each add 10% against one unit type, and skill 30 adds 20%
                // against organisms.
                if (attack.unit.Commander.SkillsContain(26) && enemy.unit.Type == 5)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(225), "+ " + (int)(totalDamage * 0.1));
                    damageRate += 0.1;
                }
                if (attack.unit.Commander.SkillsContain(27) && enemy.unit.Type == 1)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(226), "+ " + (int)(totalDamage * 0.1));
                    damageRate += 0.1;
                }
                if (attack.unit.Commander.SkillsContain(28) && enemy.unit.Type == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(227), "+ " + (int)(totalDamage * 0.1));
                    damageRate += 0.1;
                }
                if (attack.unit.Commander.SkillsContain(29) && enemy.unit.Type == 3)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(228), "+ " + (int)(totalDamage * 0.1));
                    damageRate += 0.1;
                }
                if (attack.unit.Commander.SkillsContain(30) && enemy.unit.Organism)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(229), "+ " + (int)(totalDamage * 0.2));
                    damageRate += 0.2;
                }
            }


            // 士気による追加ダメージ
            if (enemy.currentMorale <= 30)
            {
                // Low enemy morale adds damage: 30 or less gives +40%, and 31 to 70 gives +20%.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(4581), "+ " + (int)(totalDamage * 0.4));
                damageRate += 0.4;
            }
            else if (enemy.currentMorale <= 70)
            {
                valuelist.Add(LanguageCollect.Instance.GetMenuName(4580), "+ " + (int)(totalDamage * 0.2));
                damageRate += 0.2;
            }


            // The rate is applied once and truncated, e.g. base 100 with a side attack and enemy
            // morale 50 gives 1 + 0.2 + 0.2 = 1.4, so 140.
            int standardDamage = (int)(totalDamage * damageRate);
            // The shield reduction is kept apart from damageRate because it applies to the already
            // scaled standardDamage.
            double shieldGuardDamageRate = 0;


            // シールドによる軽減
            if (enemyShield != null && enemyShield.id == 21)
            {
                // Only shield 21 reduces damage here, by half, and the rows are computed from
                // standardDamage, e.g. 140 shows "- 70".
                valuelist.Add(LanguageCollect.Instance.GetMenuName(555), "- " + (int)(standardDamage * 0.5));
                shieldGuardDamageRate += 0.5;

                // The faction checks compare one enemy.Faction value, so at most one of them
                // applies and the total reduction is at most 0.5 + 0.15 + 0.2 = 0.85.
                if (enemy.Faction == 1 && eFaction.policyStatus[15].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(589), "- " + (int)(standardDamage * 0.1));
                    shieldGuardDamageRate += 0.1;
                }
                if (enemy.Faction == 2 && eFaction.policyStatus[16].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(620), "- " + (int)(standardDamage * 0.1));
                    shieldGuardDamageRate += 0.1;
                }
                if (enemy.Faction == 4 && eFaction.policyStatus[16].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(680), "- " + (int)(standardDamage * 0.1));
                    shieldGuardDamageRate += 0.1;
                }
                if (enemy.Faction == 10 && eFaction.policyStatus[15].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(859), "- " + (int)(standardDamage * 0.1));
                    shieldGuardDamageRate += 0.1;
                }
                if (enemy.Faction == 11 && eFaction.policyStatus[15].learned == 2)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(889), "- " + (int)(standardDamage * 0.15));
                    shieldGuardDamageRate += 0.15;
                }
                if (enemy.unit.Commander != null && enemy.unit.Commander.talent == 52)
                {
                    valuelist.Add(LanguageCollect.Instance.GetMenuName(147), "- " + (int)(standardDamage * 0.2));
                    shieldGuardDamageRate += 0.2;
                }
            }

            // Applies the combined shield reduction, e.g. 140 with only the base 0.5 gives 70.
            int damage = (int)(standardDamage * (1 - shieldGuardDamageRate));


            //上限補正
            if (enemy.unit.Team &&  damage > (int)(enemy.MaxPower * 0.334))//部隊上限
            {
                // Team units cap damage at MaxPower × 0.334, truncated: MaxPower 300 gives 100, so
                // an estimate of 140 adds "- 40".
                valuelist.Add(LanguageCollect.Instance.GetMenuName(4579), "- " + (damage - (int)(enemy.MaxPower * 0.334)));
                damage = (int)(enemy.MaxPower * 0.334);
            }
            else if (!enemy.unit.Team && damage > enemy.MaxPower)//ユニット上限
            {
                // Non-team units cap damage at MaxPower itself.
                valuelist.Add(LanguageCollect.Instance.GetMenuName(4579), "- " + (damage - enemy.MaxPower));
                damage = enemy.MaxPower;
            }
        }


        // The capped damage only shapes the cap row; the rows returned are labels and display
        // strings.
        return valuelist;
    }

}
