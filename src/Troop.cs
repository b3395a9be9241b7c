/*
 * Troop is the board component for one battle unit. It wraps a Unit's stored stats with live
 * armour, energy, morale and move values. From the unit, its effective faction's learned policies,
 * its commander and the entries in effectList, it derives max morale, agility, weapons, dodge, hit
 * chance and damage. Actions run as coroutines: they change the numbers first, then yield to bar
 * and text animations, then use CheckDead to route into DeadShow or DisapearShow, award experience
 * through CheckLevelUp and finish with ActionOver. ReActive reopens the troop for a new turn or a
 * chain attack. The BattleController found in Awake owns the tiles, so every position change must
 * clear the old tile's troop and set the new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake dereferences sr, canvas and the three bar objects directly, and the animation coroutines
/// use pow, en, mo, levelBack and effectNameText the same way, so all of these must be assigned on
/// the prefab.
/// </summary>
public class Troop : MonoBehaviour
{
    /// <summary>
    /// Every Max* property, the weapon and shield copies, the ability list and all experience calls
    /// read through unit, so SetTroop has to bind it before any of them is used.
    /// </summary>
    public Unit unit;
    /// <summary>
    /// Picks the jolt direction in HurtAnim and the Be* hit animations; SaveBackUp stores it and
    /// LoadBackUp restores it.
    /// </summary>
    public Directions dir;

    /// <summary>
    /// Its enabled flag hides the troop, its color greys the troop after acting and fades it on
    /// retreat, and its material is cached in Awake for the shader tints.
    /// </summary>
    public SpriteRenderer sr;

    /// <summary>
    /// Found by object name in Awake; all tile lookups, fog checks, camera moves, sprite refreshes
    /// and flagship events go through this reference.
    /// </summary>
    private BattleController battleCtrl;
    /// <summary>
    /// Original side from SetTroop; DeadShow, DisapearShow and their flagship calls read this field
    /// directly, while all other code reads Side, which a temporary override can change.
    /// </summary>
    private Sides side;// 己方、敌方（玩家让AI操作的也是敌方）

    /// <summary>
    /// Live armour. Most changes clamp it between 0 and MaxPower, and CheckDead treats 0 or less as
    /// destroyed.
    /// </summary>
    [HideInInspector]
    public int currentPower;
    /// <summary>
    /// Weapon and ability costs are subtracted from it directly. ChangeEn, Supply and the drain
    /// ability keep it between 0 and MaxEnergy.
    /// </summary>
    [HideInInspector]
    public int currentEnergy;
    /// <summary>
    /// Flank hits, the three big weapons and DOOM expiry lower it with a floor of 0. CheckDead
    /// reports a retreat at 0 only while power is still above 0.
    /// </summary>
    [HideInInspector]
    public int currentMorale;
    /// <summary>
    /// ReActive refills it from MaxMove, and LoadBackUp restores the saved value.
    /// </summary>
    [HideInInspector]
    public int currentMove;

    /// <summary>
    /// Set by DeadShow. Together with isRetreat it stops TurnCheck from reactivating the troop and
    /// gates attacker experience in the Be* methods.
    /// </summary>
    public bool isDestory;//是否被摧毁
    /// <summary>
    /// Set by DisapearShow just before the fade-out that destroys the object.
    /// </summary>
    public bool isRetreat;//是否逃跑

    /// <summary>
    /// ActionOver sets it and ReActive clears it. The attack coroutines test it so they do not end
    /// the action a second time, and RemoveDiveShow re-greys the sprite when it is set.
    /// </summary>
    public bool actionOver;//回合内行动完毕后为真，否则为假

    /// <summary>
    /// Whenever this changes, the old tile's troop must be set to null and the new tile's troop to
    /// this, as Devour, LoadBackUp and TroopTransfer do.
    /// </summary>
    public Point point = new Point(0, 0);
    /// <summary>
    /// Add entries through AddEffect so a repeated effect refreshes its time instead of stacking.
    /// After removing entries, call CheckBadBuff so the tint flags follow.
    /// </summary>
    public List<TroopEffect> effectList = new List<TroopEffect>();

    //界面
    public GameObject powBar;//装甲值条
    /// <summary>
    /// The bars stay hidden except while an animation coroutine shows them.
    /// </summary>
    public GameObject enBar;//EN值条
    public GameObject moBar;//士气条

    /// <summary>
    /// Each image's fillAmount is the value divided by its maximum, eased between the old and new
    /// fraction.
    /// </summary>
    public Image pow;
    public Image en;
    public Image mo;

    /// <summary>
    /// Parent of the level badge prefab. ShowLevel, DeadShow and DisapearShow destroy its children.
    /// </summary>
    public RectTransform levelBack;
    /// <summary>
    /// Shared floating label. Each text animation resets it to y 64, slides it to y 80 and then
    /// clears it, so coroutines that overlap overwrite each other's text.
    /// </summary>
    public Text effectNameText;

    /// <summary>
    /// Hidden together with sr for enemy troops that are not visible.
    /// </summary>
    public Canvas canvas;
    /// <summary>
    /// Animator on the sprite's object. It is enabled while the troop can act and disabled by
    /// ActionOver.
    /// </summary>
    private Animator floatShow;
    /// <summary>
    /// Per-renderer copy taken in Awake, so shader property changes affect only this troop.
    /// </summary>
    private Material material;

    /// <summary>
    /// Hidden when the troop is destroyed or retreats.
    /// </summary>
    public GameObject flagUnit;

    /// <summary>
    /// Snapshot from SaveBackUp that LoadBackUp uses to undo a move. Null means there is nothing to
    /// undo; ActionOver and ReActive both clear it.
    /// </summary>
    public MoveBackUp moveBackUp;

    #region 反抗识别的脸
    /// <summary>
    /// ActionOver hides this object.
    /// </summary>
    public GameObject faceSelect;
    public Button[] faceSelectButtons;

    /// <summary>
    /// Sides.None means no override. Tempt sets it to the tempter's Side, and BuffPass resets it
    /// when BETRAY or PARASITIC runs out.
    /// </summary>
    public Sides tempSide;
    /// <summary>
    /// The Faction property reads this only while tempSide is not None.
    /// </summary>
    public int tempFaction;
    #endregion

    #region 变色动画
    /// <summary>
    /// While true, CheckShader pulses _SpriteFade every frame. Dive sets it only for player-side
    /// troops.
    /// </summary>
    public bool diveShow;//潜伏显示 
    /// <summary>
    /// CheckBadBuff sets these three flags and CheckShader reads them to choose a colour cycle.
    /// </summary>
    private bool poisonShow;
    private bool onFireShow;
    private bool warningShow;
    /// <summary>
    /// Seconds into the current two-second fade cycle.
    /// </summary>
    public float diveTime;
    /// <summary>
    /// Seconds into the current debuff colour cycle, which lasts 2, 4 or 6 seconds depending on how
    /// many flags are set.
    /// </summary>
    private float badEffectTime;
    #endregion

    /// <summary>
    /// Troops this one has destroyed. Awake and SetTroop each start a new list.
    /// </summary>
    public List<Troop> killTroops;


    /// <summary>
    /// Runs before SetTroop, so it touches only components and flags, not unit. Reading sr.material
    /// gives this renderer its own material instance, so later SetFloat and SetColor calls tint
    /// only this troop. With effectList still empty, CheckBadBuff here resets the tint colour to
    /// black.
    /// </summary>
    void Awake()
    {
        moveBackUp = null;
        tempSide = Sides.None;
        tempFaction = 0;
        battleCtrl = GameObject.Find("Board").GetComponent<BattleController>();
        canvas.worldCamera = Camera.main;
        material = sr.material;
        floatShow = sr.GetComponent<Animator>();
        floatShow.enabled = true;
        enBar.SetActive(false);
        powBar.SetActive(false);
        moBar.SetActive(false);
        CheckBadBuff();

        //变色
        diveShow = false;
        onFireShow = false;
        poisonShow = false;
        warningShow = false;

        killTroops = new List<Troop>();
    }

    /// <summary>
    /// Runs every frame; when no flag is set, CheckShader changes nothing.
    /// </summary>
    void Update()
    {
        CheckShader();
    }

    #region 变色动画

    /// <summary>
    /// Drives two independent material animations from Time.deltaTime. The dive fade takes
    /// _SpriteFade from 1 to 0 in the first second and back to 1 in the second: diveTime 0.25 gives
    /// 0.75 and 1.5 gives 0.5. Each debuff colour ramps up for one second and down for one second.
    /// Combinations play their colours in turn and then clear the tint, so the branch order must
    /// keep the three-flag case first and each pair before the single flags.
    /// </summary>
    void CheckShader()
    {
        if (diveShow)//潜伏显示 
        {
            diveTime += Time.deltaTime;
            if (diveTime < 1)
            {
                float fade = 1 - diveTime;
                material.SetFloat("_SpriteFade", fade);
            }
            else if (diveTime < 2)
            {
                float fade = diveTime - 1;
                material.SetFloat("_SpriteFade", fade);
            }
            else
            {
                // The restart happens on the first frame past two seconds, and that frame keeps
                // the previous fade value.
                diveTime = 0;
            }
        }

        // Only one branch runs per frame, so the flags share a single timer and the widest
        // combination wins.
        if (onFireShow && poisonShow && warningShow)//起火&&中毒&&预警
        {
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //红
            {
                // Channels scale with elapsed time and the byte cast truncates. At badEffectTime
                // 0.5 the red pulse is (50, 15, 15), nearing (100, 30, 30) just before 1.
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * badEffectTime), (byte)(30 * badEffectTime), (byte)(30 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                // The falling half mirrors the rise because 2 - badEffectTime runs from 1 down to
                // 0.
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), 255));
            }
            else if (badEffectTime < 3) //绿
            {
                // Offsetting by 2 starts green at zero exactly when red has faded out.
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (badEffectTime - 2)), (byte)(90 * (badEffectTime - 2)), (byte)(20 * (badEffectTime - 2)), 255));
            }
            else if (badEffectTime < 4)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (4 - badEffectTime)), (byte)(90 * (4 - badEffectTime)), (byte)(20 * (4 - badEffectTime)), 255));
            }
            else if (badEffectTime < 5) //黄
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (badEffectTime - 4)), (byte)(100 * (badEffectTime - 4)), (byte)(30 * (badEffectTime - 4)), 255));
            }
            else if (badEffectTime < 6)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (6 - badEffectTime)), (byte)(100 * (6 - badEffectTime)), (byte)(30 * (6 - badEffectTime)), 255));
            }
            else
            {
                // At the end of a full cycle the colour becomes transparent black before the timer
                // restarts.
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (onFireShow && poisonShow)//起火&&中毒
        {
            // Two-colour cycle: red during seconds 0 to 2, green during seconds 2 to 4, then
            // clear.
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //红
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * badEffectTime), (byte)(30 * badEffectTime), (byte)(30 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), 255));
            }
            else if (badEffectTime < 3) //绿
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (badEffectTime - 2)), (byte)(90 * (badEffectTime - 2)), (byte)(20 * (badEffectTime - 2)), 255));
            }
            else if (badEffectTime < 4)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (4 - badEffectTime)), (byte)(90 * (4 - badEffectTime)), (byte)(20 * (4 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (onFireShow && warningShow)//起火&&预警
        {
            // Red during seconds 0 to 2, then yellow during seconds 2 to 4.
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //红
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * badEffectTime), (byte)(30 * badEffectTime), (byte)(30 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), 255));
            }
            else if (badEffectTime < 3) //黄
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (badEffectTime - 2)), (byte)(100 * (badEffectTime - 2)), (byte)(30 * (badEffectTime - 2)), 255));
            }
            else if (badEffectTime < 4)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (4 - badEffectTime)), (byte)(100 * (4 - badEffectTime)), (byte)(30 * (4 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (poisonShow && warningShow)//中毒&&预警
        {
            // Green during seconds 0 to 2, then yellow during seconds 2 to 4.
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //绿
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * badEffectTime), (byte)(90 * badEffectTime), (byte)(20 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (2 - badEffectTime)), (byte)(90 * (2 - badEffectTime)), (byte)(20 * (2 - badEffectTime)), 255));
            }
            else if (badEffectTime < 3) //黄
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (badEffectTime - 2)), (byte)(100 * (badEffectTime - 2)), (byte)(30 * (badEffectTime - 2)), 255));
            }
            else if (badEffectTime < 4)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (4 - badEffectTime)), (byte)(100 * (4 - badEffectTime)), (byte)(30 * (4 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (onFireShow)//起火
        {
            // A single flag gives a two-second pulse of one colour.
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //红
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * badEffectTime), (byte)(30 * badEffectTime), (byte)(30 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(100 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (poisonShow)//中毒
        {
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //绿
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * badEffectTime), (byte)(90 * badEffectTime), (byte)(20 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(40 * (2 - badEffectTime)), (byte)(90 * (2 - badEffectTime)), (byte)(20 * (2 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
        else if (warningShow)//预警
        {
            badEffectTime += Time.deltaTime;
            if (badEffectTime < 1) //黄
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * badEffectTime), (byte)(100 * badEffectTime), (byte)(30 * badEffectTime), 255));
            }
            else if (badEffectTime < 2)
            {
                material.SetColor("_ColorRGBA_Color_1", new Color32((byte)(110 * (2 - badEffectTime)), (byte)(100 * (2 - badEffectTime)), (byte)(30 * (2 - badEffectTime)), 255));
            }
            else
            {
                material.SetColor("_ColorRGBA_Color_1", new Color(0, 0, 0, 0));
                badEffectTime = 0;
            }
        }
    }

    #endregion

    #region 属性

    /// <summary>
    /// Must run before the troop is used. Power and energy start from the unit's current values,
    /// not its maxima. Morale starts at MaxMorale and move at MaxMove, and the kill list is fresh.
    /// unit is assigned first because MaxMorale reads Faction, which reads unit.
    /// </summary>
    public void SetTroop(Unit setUnit, Sides setSide)
    {
        unit = setUnit;
        side = setSide;
        currentPower = unit.power;
        currentEnergy = unit.energy;
        currentMorale = MaxMorale;
        currentMove = MaxMove;
        killTroops = new List<Troop>();
    }

    public string Name
    {
        get { return unit.Name; }
    }

    /// <summary>
    /// Bar fractions, Team damage caps, Team attack counts and the assassination rate all divide or
    /// multiply by this value.
    /// </summary>
    public int MaxPower
    {
        get { return unit.PowerMax; }
    }

    public int MaxEnergy
    {
        get { return unit.EnergyMax; }
    }

    /// <summary>
    /// Starts from Informations.baseMorale. It subtracts 70 for FleetStatus 2 or 30 for FleetStatus
    /// 1, then adds flat faction-policy, commander-skill and talent bonuses. For example,
    /// FleetStatus 2 with skill 32 ends 60 below base. The value is recomputed on every read, so a
    /// policy or commander change moves the cap without touching currentMorale.
    /// </summary>
    public int MaxMorale
    {
        get
        {
            int max = Informations.baseMorale;
            if (unit.FleetStatus == 2) //贤者减70士气
            {
                max -= 70;
            }
            else if (unit.FleetStatus == 1) //勇士减30士气减成
            {
                max -= 30;
            }
            // Uses the effective faction, so a tempted troop is judged by its temporary faction's
            // policies.
            Faction faction = Informations.Instance.GetFaction(Faction);
            // A policy counts only when its learned value equals 2, and the index checked depends
            // on the faction number tested with it.
            if (Faction == 2 && faction.policyStatus[20].learned == 2)//联邦的政体-士气+15%
            {
                max += 15;
            }
            if (Faction == 3 && faction.policyStatus[25].learned == 2)//亚马逊政体-基础士气+20%
            {
                max += 20;
            }
            if (Faction == 8 && faction.policyStatus[11].learned == 2)//飞蝗政体-士气+10%
            {
                max += 10;
            }
            if (Faction == 11 && faction.policyStatus[12].learned == 2)//虚空政体-士气+15
            {
                max += 15;
            }
            if (unit.Commander != null && unit.Commander.SkillsContain(32))//旗舰技能“鼓舞”
            {
                max += 10;
            }
            if (unit.Commander != null && unit.Commander.talent == 57)//爺叔天赋
            {
                max += 10;
            }
            // The floor keeps the value positive; MoraleAnim and GetTemptRate divide by it.
            if (max <= 0)
            {
                max = 5;
            }
            return max;
        }
    }

    public int MaxMove
    {
        get { return unit.Move; }
    }

    /// <summary>
    /// The +20 applies only when FLAGSHIP_GUIDE is active on a flagship. DodgeAdd compares two
    /// troops' values from this property.
    /// </summary>
    public int Agile
    {
        get
        {
            int agile = unit.Agile;
            if (EffectListContain(TroopEffect.FLAGSHIP_GUIDE) && unit.flagShip)//战旗+20灵活
            {
                agile += 20;
            }
            return agile;
        }
    }

    /// <summary>
    /// Any temporary side from Tempt takes precedence over the side set by SetTroop.
    /// </summary>
    public Sides Side
    {
        get
        {
            if (tempSide == Sides.None)
            {
                return side;
            }
            else
            {
                return tempSide;
            }
        }
    }

    /// <summary>
    /// The override is keyed on tempSide, not tempFaction, so tempFaction is ignored whenever
    /// tempSide is None.
    /// </summary>
    public int Faction
    {
        get
        {
            if (tempSide == Sides.None)
            {
                return unit.Faction;
            }
            else
            {
                return tempFaction;
            }
        }
    }

    /// <summary>
    /// DeadShow passes this to AddTp.
    /// </summary>
    public int DestroyExp
    {
        get { return unit.DestoryExp; }
    }

    /// <summary>
    /// Returns the damage of one hit; callers multiply by the hit count. All bonuses are summed
    /// into one ratio starting at 1, then shield 21 scales that sum, and the product with base
    /// damage is truncated and capped. Example: base 100, a back attack (+0.3) and target morale 50
    /// (+0.2) give ratio 1.5 and 150 damage; against a Team unit with MaxPower 300 the cap of 100.2
    /// cuts this to 100. Only the DEFEND reduction reads countAttack, and autoFacing of 0 or more
    /// skips the facing bonus.
    /// </summary>
    public int GetDamage(Troop enemy, Weapon weapon, UnitWeapon enemyShield = null, bool countAttack = false, bool ambush = false, int autoFacing = -1)//autoFacing是自动反击关联值
    {
        // Effect 63 on the troop being hit zeroes the damage.
        if (enemy.EffectListContain(TroopEffect.MENTALLY_POWER))//缴械
        {
            return 0;
        }

        // Shield 22 cancels damage type 3 and shield 23 cancels type 4 before any ratio work.
        if (enemyShield != null && enemyShield.id == 22 && weapon.ability.damageType == 3)
        {
            return 0;
        }
        if (enemyShield != null && enemyShield.id == 23 && weapon.ability.damageType == 4)
        {
            return 0;
        }

        // Both policy tables are looked up through effective factions, so temporary faction
        // changes apply.
        Faction attackFaction = Informations.Instance.GetFaction(Faction);
        Faction defenseFaction = Informations.Instance.GetFaction(enemy.Faction);
        int damage = weapon.ability.damage;
        double ratio = 1;//伤害加成一起加算

        // An ambush always gets the rear bonus of 0.3, plus 0.6 under effect 43, without checking
        // facing.
        if (ambush)//攻击倍率
        {
            ratio += 0.3;
            if (EffectListContain(43))//突击
            {
                ratio += 0.6;
            }
        }
        else if (!enemy.unit.AblityIds.Contains(18) && autoFacing < 0)
        {
            // Targets with ability 18 and calls with autoFacing of 0 or more get no positional
            // bonus. Otherwise a back hit adds 0.3 and a side hit 0.2, each with the same faction
            // 5 policy and effect 43 extras.
            if (FacingsExtensions.GetFacing(this, enemy) == Facings.Back)
            {
                ratio += 0.3;
                if (Faction == 5 && attackFaction.policyStatus[22].learned == 2)//绿色星球政体-背击侧击+20%
                {
                    ratio += 0.2;
                }
                if (EffectListContain(43))//突击
                {
                    ratio += 0.6;
                }
            }
            else if (FacingsExtensions.GetFacing(this, enemy) == Facings.Side)
            {
                ratio += 0.2;
                if (Faction == 5 && attackFaction.policyStatus[22].learned == 2)//绿色星球政体-背击侧击+20%
                {
                    ratio += 0.2;
                }
                if (EffectListContain(43))//突击
                {
                    ratio += 0.6;
                }
            }
        }

        // The effect terms below are independent and additive. Each pairs an effect with a weapon
        // ability id, a damage type or this troop's unit type.
        if (EffectListContain(TroopEffect.QUICKSHOOT) && weapon.ability.id == 1)
        {
            ratio += 0.5;
        }
        if (enemy.EffectListContain(TroopEffect.CONCENTRATE))
        {
            // CONCENTRATE on the target subtracts from the shared ratio, so it offsets bonuses
            // rather than scaling them.
            ratio -= 0.3;
        }

        if (EffectListContain(TroopEffect.CELL_PRODUCTION) && unit.Type == 1)
        {
            ratio += 0.3;
        }
        // DEFEND on the target counts only when countAttack is true, and then removes 0.7.
        if (enemy.EffectListContain(TroopEffect.DEFEND) & countAttack)
        {
            ratio -= 0.7;
        }
        if (EffectListContain(TroopEffect.BACKSTAGE) && unit.Type == 2)
        {
            ratio += 0.4;
        }
        if (EffectListContain(TroopEffect.HIDE_TACTIC) && unit.Type == 3)
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.RETALIATION) && unit.Type == 1)
        {
            ratio += 0.3;
        }
        if (EffectListContain(TroopEffect.RAILGUN) && weapon.ability.damageType == 2)
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.DAWN))
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.GUIDE) && weapon.ability.id == 4)
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.LANDMINE_TACTICS) && weapon.ability.id == 10)
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.RAILGUN_EX))
        {
            ratio += 0.2;
        }
        if (EffectListContain(TroopEffect.FLAGSHIP_GUIDE) && unit.flagShip)
        {
            ratio += 1;
        }
        if (EffectListContain(TroopEffect.DOOM))//引擎过载
        {
            ratio += 0.5;
        }
        if (EffectListContain(TroopEffect.ALLSPEED_BOOST))//秘术攻势
        {
            ratio += 0.2;
        }


        //阵营政体影响伤害
        if (defenseFaction.factionSide == 3 && Faction == 2 && attackFaction.policyStatus[3].learned == 2)//胜利阵营对风精灵-伤害+10%
        {
            ratio += 0.1;
        }
        // These policy terms compare the defender's factionSide and the faction numbers of both
        // troops; each applies only when its policy has learned equal to 2.
        if (weapon.ability.damageType == 1 && enemy.Faction == 2 && defenseFaction.policyStatus[10].learned == 2)//联邦政体-伤害-10%
        {
            ratio -= 0.1;
        }
        if (defenseFaction.factionSide != 1 && Faction == 3 && attackFaction.policyStatus[1].learned == 2)//亚马逊政体-武装方单位伤害+5%
        {
            ratio += 0.05;
        }
        if (enemy.unit.Type == 5 && Faction == 4 && attackFaction.policyStatus[11].learned == 2)//夜族政体-太空舰艇伤害+20%
        {
            ratio += 0.2;
        }

        if (defenseFaction.factionSide == 1 && Faction == 8 && attackFaction.policyStatus[0].learned == 2)//飞蝗-武装方击中伤害+10%
        {
            ratio += 0.1;
        }
        if (defenseFaction.factionSide == 1 && Faction == 8 && attackFaction.policyStatus[18].learned == 2)//飞蝗-被武装方击中伤害+15%
        {
            ratio += 0.15;
        }
        if (unit.Type == 1 && enemy.unit.Type > 1 && enemy.unit.Type < 5 && Faction == 8 && attackFaction.policyStatus[22].learned == 2)//飞蝗-攻击无人机以外的机器-伤害+20%
        {
            ratio += 0.2;
        }
        if (unit.Type == 1 && enemy.unit.Type == 5 && Faction == 8 && attackFaction.policyStatus[24].learned == 2)//飞蝗-攻击太空舰艇伤害+20%
        {
            ratio += 0.2;
        }

        if (enemy.unit.Type == 5 && Faction == 10 && attackFaction.policyStatus[10].learned == 2)//科兹米政体-攻击舰艇伤害+15%
        {
            ratio += 0.15;
        }

        if (weapon.ability.damageType == 1 || weapon.ability.damageType == 2)
        {
            if (enemy.unit.Type == 1 && enemy.Faction == 11 && defenseFaction.policyStatus[19].learned == 2)//虚空政体-被无人机实弹、电磁攻击-伤害-30%
            {
                ratio -= 0.3;
            }
        }

        if (enemy.Faction == 15 && Faction == 14 && attackFaction.policyStatus[3].learned == 2)//奥比斯-攻击天使伤害+15%
        {
            ratio += 0.15;
        }
        if (weapon.ability.damageType == 3 && enemy.Faction == 14 && defenseFaction.policyStatus[23].learned == 2)//天使-防御激光伤害-15%
        {
            ratio -= 0.15;
        }


        // The else-if chain lets only the first matching talent among 9, 18, 28 and 60 apply;
        // skills 26 to 30 stack on top of it.
        if (unit.Commander != null)//指挥官天赋影响
        {
            if (unit.Commander.talent == 9 && defenseFaction.factionSide == 3)//佣兵天赋-武装方伤害+20%
            {
                ratio += 0.2;
            }
            else if (unit.Commander.talent == 18 && defenseFaction.factionSide == 4)//吸血鬼天赋-阴谋阵营攻击伤害+20%
            {
                ratio += 0.2;
            }
            else if (unit.Commander.talent == 28 && defenseFaction.factionSide == 1)//异精天赋-伤害+20%
            {
                ratio += 0.2;
            }
            else if (unit.Commander.talent == 60 && defenseFaction.factionSide == 5)//U博士天赋-伤害+20%
            {
                ratio += 0.2;
            }

            if (unit.Commander.SkillsContain(26) && enemy.unit.Type == 5)//旗舰技能“舰艇特攻”
            {
                ratio += 0.1;
            }
            if (unit.Commander.SkillsContain(27) && enemy.unit.Type == 1)//旗舰技能“机械特攻”
            {
                ratio += 0.1;
            }
            if (unit.Commander.SkillsContain(28) && enemy.unit.Type == 2)//旗舰技能“地面特攻”
            {
                ratio += 0.1;
            }
            if (unit.Commander.SkillsContain(29) && enemy.unit.Type == 3)//旗舰技能“要塞特攻”
            {
                ratio += 0.1;
            }
            if (unit.Commander.SkillsContain(30) && enemy.unit.Organism)//旗舰技能“生化特攻”
            {
                ratio += 0.2;
            }
        }

        #region 士气影响伤害

        // Low target morale raises damage: 30 or less adds 0.4, and 31 to 70 adds 0.2.
        if (enemy.currentMorale <= 30)
        {
            ratio += 0.4;
        }
        else if (enemy.currentMorale <= 70)
        {
            ratio += 0.2;
        }
        #endregion

        #region 防御者防护罩减伤
        // Shield 21 reduces by 0.5 plus faction and talent extras, multiplying the already summed
        // ratio: ratio 1.5 with a 0.6 reduction becomes 0.6.
        if (enemyShield != null && enemyShield.id == 21)//电磁装甲
        {
            double shieldReduce = 0.5;
            if (enemy.Faction == 1 && defenseFaction.policyStatus[15].learned == 2)//卡玛政体-电磁装甲减伤+10%
            {
                shieldReduce += 0.1;
            }
            if (enemy.Faction == 2 && defenseFaction.policyStatus[16].learned == 2)//联邦政体-电磁装甲减伤+10%
            {
                shieldReduce += 0.1;
            }
            if (enemy.Faction == 4 && defenseFaction.policyStatus[16].learned == 2)//夜族政体-电磁装甲减伤+10%
            {
                shieldReduce += 0.1;
            }
            if (enemy.Faction == 10 && defenseFaction.policyStatus[15].learned == 2)//科兹米政体-电磁装甲减伤+10%
            {
                shieldReduce += 0.1;
            }
            if (enemy.Faction == 11 && defenseFaction.policyStatus[15].learned == 2)//虚空军政体-电磁装甲减伤+15%
            {
                shieldReduce += 0.15;
            }
            if (enemy.unit.Commander != null && enemy.unit.Commander.talent == 52)//小鼬鼠天赋-减伤20%
            {
                shieldReduce += 0.2;
            }
            ratio *= (1 - shieldReduce);
        }
        #endregion

        // Truncation happens once, here. A Team unit takes at most a third of MaxPower per hit, so
        // one hit alone cannot finish it; other units cap at MaxPower.
        damage = (int)(damage * ratio);
        if (enemy.unit.Team && damage > enemy.MaxPower * 0.334)
        {
            damage = (int)(enemy.MaxPower * 0.334);
        }
        else if (!enemy.unit.Team && damage > enemy.MaxPower)
        {
            damage = enemy.MaxPower;
        }
        // Stacked reductions can push the ratio below zero, and the floor keeps the result at 0.
        if (damage < 0)
        {
            damage = 0;
        }
        return damage;
    }

    /// <summary>
    /// Returns the percentage points subtracted from an attacker's hit chance. Non-automatic checks
    /// add tile cover (cover 0.2 gives 20). Half of a positive agility lead is added using integer
    /// division (50 against 30 gives 10). Laser-type policies add flat points, and effects add or
    /// subtract per entry. The result can be negative, which raises the attacker's chance.
    /// </summary>
    public int DodgeAdd(Troop enemy, Weapon enemyWeapon, bool auto)
    {
        int add = 0;
        if (!auto)
        {
            // Automatic checks skip the tile lookup, so cover does not count.
            MapTile tile = battleCtrl.GetTile(point);
            if (tile.cover > 0)
            {
                add += (int)(tile.cover * 100);//遮蔽物可以加回避率
            }
        }
        //回避率
        int diff = (Agile - enemy.Agile) / 2;
        if (diff > 0)
        {
            add += diff;//我的灵活度减去对方的灵活度的结果的2分之1可以加进回避率
        }

        Faction faction = Informations.Instance.GetFaction(Faction);
        if (enemyWeapon.ability.damageType == 4 && Faction == 2 && faction.policyStatus[18].learned == 2)//联邦政体-激光免疫+5%
        {
            add += 5;
        }
        if (enemyWeapon.ability.damageType == 4 && Faction == 4 && faction.policyStatus[19].learned == 2)//夜族政体-激光回避+5%
        {
            add += 5;
        }
        if (enemyWeapon.ability.damageType == 4 && unit.Type == 1 && Faction == 8 && faction.policyStatus[23].learned == 2)//飞蝗政体-无人机激光回避+10%
        {
            add += 10;
        }
        if (enemyWeapon.ability.damageType == 4 && Faction == 12 && faction.policyStatus[23].learned == 2)//穆斯佩政体-激光回避+10
        {
            add += 10;
        }

        // Tag from Lock costs 20. SWING adds 30 only for unit types 2 to 4, and ASSASSIN_FLY adds
        // 30 only for type 1.
        foreach (TroopEffect eff in effectList)
        {
            if (eff.effect.id == TroopEffectType.Tag)//锁定
            {
                add -= 20;
            }
            if (eff.effect.id == TroopEffect.ASSASSIN_FLY && unit.Type == 1)//小石头
            {
                add += 30;
            }
            if (eff.effect.id == TroopEffect.EW)//辅助
            {
                add += 20;
            }
            if (eff.effect.id == TroopEffect.SWING)//势力盾
            {
                if (unit.Type == 2 || unit.Type == 3 || unit.Type == 4)
                {
                    add += 30;
                }
            }
        }

        return add;
    }

    public int Vision
    {
        get { return unit.Vision; }
    }

    /// <summary>
    /// Builds a new two-slot array on every read. An empty slot stays null, and each filled slot is
    /// wrapped in a new Weapon and passed through CheckWeapon. Callers comparing a weapon with
    /// Weapons[0] or Weapons[1] therefore compare against objects built at that moment.
    /// </summary>
    public Weapon[] Weapons
    {
        get
        {
            Weapon[] ws = new Weapon[2];
            if (unit.Weapons[0] != null)
            {
                ws[0] = CheckWeapon(new Weapon(unit.Weapons[0], unit.WeaponCounts[0]));
            }
            else
            {
                ws[0] = null;
            }
            if (unit.Weapons[1] != null)
            {
                ws[1] = CheckWeapon(new Weapon(unit.Weapons[1], unit.WeaponCounts[1]));
            }
            else
            {
                ws[1] = null;
            }
            return ws;
        }
    }

    /// <summary>
    /// For Team units the attack count follows remaining armour: above 66.7% of MaxPower gives 3,
    /// above 33.4% gives 2, otherwise 1. With MaxPower 300, power 250 gives 3, 150 gives 2 and 90
    /// gives 1. Other units keep the count taken from unit.WeaponCounts.
    /// </summary>
    Weapon CheckWeapon(Weapon weapon)//武器攻击数
    {
        if (unit.Team)
        {
            if (currentPower > MaxPower * 0.667f)
            {
                weapon.count = 3;
            }
            else if (currentPower > MaxPower * 0.334f)
            {
                weapon.count = 2;
            }
            else
            {
                weapon.count = 1;
            }
        }
        return weapon;
    }
    /// <summary>
    /// Returns a new UnitWeapon copy of the unit's shield, or null without one. GetDamage receives
    /// it as enemyShield, and AttackShield reads its energy and name.
    /// </summary>
    public UnitWeapon Shield
    {
        get
        {
            UnitWeapon w = null;
            if (unit.Shield != null)
            {
                w = new UnitWeapon(unit.Shield);
            }
            return w;
        }
    }

    public List<UnitAbility> Ablitys
    {
        get { return unit.Ablitys; }
    }

    #endregion

    #region 行动

    /// <summary>
    /// Turn-start coroutine. Order: tile recovery, morale recovery in lead range, the cleansing and
    /// charging abilities, damage over time, the death or retreat check, then ReActive,
    /// CheckBadBuff and a visibility refresh for troops still on the board. All value changes apply
    /// even on hidden tiles; the recovery and damage animations are the ones tied to tile.discover.
    /// </summary>
    public IEnumerator TurnCheck()//回合开始判断
    {
        MapTile tile = battleCtrl.GetTile(point);
        // Energy recovery sits inside this check, so a tile with no powerRecover restores no
        // energy either. MaxPower 400 with powerRecover 0.1 adds 40, clamped at MaxPower.
        if (tile.powerRecover > 0)//恢复装甲值和EN值
        {
            int prePower = currentPower;
            int addPower = (int)(MaxPower * tile.powerRecover);
            currentPower += addPower;
            if (currentPower > MaxPower)
            {
                currentPower = MaxPower;
            }
            int preEn = currentEnergy;
            int addEn = (int)(MaxEnergy * tile.energyRecover);
            currentEnergy += addEn;
            if (currentEnergy > MaxEnergy)
            {
                currentEnergy = MaxEnergy;
            }
            if (tile.discover)
            {
                if (prePower < currentPower || preEn < currentEnergy)
                {
                    yield return StartCoroutine(AllValueChange(prePower, currentPower, preEn, currentEnergy));
                }
            }
        }

        // LeadRecover is added and capped at MaxMorale. Talent 50 also grants effect 66 for one
        // turn.
        if (battleCtrl.InLeadRange(this))//恢复士气
        {
            int preMorale = currentMorale;
            currentMorale += unit.LeadRecover;
            if (currentMorale > MaxMorale)
            {
                currentMorale = MaxMorale;
            }
            if (tile.discover)
            {
                if (currentMorale > preMorale)
                {
                    yield return StartCoroutine(MoraleAnim(preMorale, currentMorale, 2383));
                }
            }
            if (unit.Commander != null && unit.Commander.talent == 50)//白骑士天赋
            {
                AddEffect(new TroopEffect(66, 1));
            }
        }
        // Ability 15 strips every bad effect. The list is walked backwards so that removals do not
        // skip entries.
        if (unit.AblityIds.Contains(15))//净化
        {
            bool clear = false;
            for (int i = effectList.Count - 1; i >= 0; i--) 
            {
                TroopEffect eff = effectList[i];
                if (eff.effect.badEffect)
                {
                    effectList.Remove(eff);
                    clear = true;
                }
            }
            if (clear && tile.discover)
            {
                yield return StartCoroutine(TextAnim(503));
            }
        }
        // Ability 23 restores 10% of MaxPower; with MaxPower 400 that is 40.
        if (unit.AblityIds.Contains(23))//充电
        {
            int prePow = currentPower;
            currentPower += (int)(MaxPower * 0.1f);
            if (currentPower > MaxPower)
            {
                currentPower = MaxPower;
            }
            if (tile.discover && prePow != currentPower)
            {
                yield return StartCoroutine(PowerAnim(prePow, currentPower, 511));
            }
        }
        // NuclearHit burns a flat 100 armour per turn and Corrosion 10% of MaxPower, each floored
        // at 0. Both ticks run before the single CheckDead below.
        if (EffectListContain(TroopEffectType.NuclearHit))//起火
        {
            int prePow = currentPower;
            currentPower -= 100;
            if (currentPower < 0)
            {
                currentPower = 0;
            }
            if (tile.discover)
            {
                yield return StartCoroutine(PowerAnim(prePow, currentPower, Informations.Instance.GetUnitEffect(TroopEffectType.NuclearHit).name));
            }
        }
        if (EffectListContain(TroopEffectType.Corrosion))//中毒
        {
            int prePow = currentPower;
            int add = (int)(MaxPower * 0.1);
            currentPower -= add;
            if (currentPower < 0)
            {
                currentPower = 0;
            }
            if (tile.discover)
            {
                yield return StartCoroutine(PowerAnim(prePow, currentPower, Informations.Instance.GetUnitEffect(TroopEffectType.Corrosion).name));
            }
        }

        // AUTISM turns destruction into 1 armour. Ability 20 keeps a troop with 0 morale on the
        // board.
        int deadOrRetreat = CheckDead();
        if (deadOrRetreat == 1)
        {
            if (EffectListContain(TroopEffect.AUTISM))//存在免死效果
            {
                currentPower = 1;
                yield return StartCoroutine(TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                yield return StartCoroutine(DeadShow());
            }
        }
        else if (deadOrRetreat == 2)
        {
            if (unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(TextAnim(508));
            }
            else
            {
                yield return StartCoroutine(DisapearShow());
            }
        }

        // Destroyed and retreated troops are skipped, since their objects are being destroyed.
        if (!isDestory && !isRetreat)
        {
            ReActive();
            CheckBadBuff();
            CheckEnemyVisible(false);
        }
    }

    /// <summary>
    /// Only enemy-side troops change here. On an undiscovered tile, or with DIVING, the sprite and
    /// canvas are disabled; otherwise both are enabled, and when look is true the camera moves to
    /// the troop first.
    /// </summary>
    public void CheckEnemyVisible(bool look = false)
    {
        if (Side == Sides.Enemy || Side == Sides.EnemyAid)//敌方单位的可见性
        {
            if (!isDestory && !isRetreat)
            {
                if (!battleCtrl.GetTile(point).discover)
                {
                    sr.enabled = false;
                    canvas.enabled = false;
                }
                else
                {
                    if (EffectListContain(TroopEffect.DIVING))//潜伏
                    {
                        sr.enabled = false;
                        canvas.enabled = false;
                    }
                    else
                    {
                        if (look)
                        {
                            battleCtrl.SetCam(point);
                        }
                        sr.enabled = true;
                        canvas.enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Heals 50 plus 30% of this healer's MaxPower, capped at what the target is missing. A healer
    /// with MaxPower 400 heals 170, but a target at 900 of 1000 gets 100. All bad effects on the
    /// target are removed first. Experience comes from the healed amount, and the healer's action
    /// ends.
    /// </summary>
    public IEnumerator Heal(Troop target)
    {
        int newExp = 0;
        int prePow = target.currentPower;
        int healPow = 50 + (int)(MaxPower * 0.3);
        double ratio = 1;
        for (int i = target.effectList.Count - 1; i >= 0; i--)
        {
            TroopEffect eff = target.effectList[i];
            if (eff.effect.badEffect)//解除debuff
            {
                target.effectList.Remove(eff);
            }
        }
        target.CheckBadBuff();
        healPow = (int)(healPow * ratio);
        if (target.currentPower + healPow > target.MaxPower)
        {
            healPow = target.MaxPower - target.currentPower;
        }
        target.currentPower += healPow;

        SoundController.Instance.PlaySound("Effect/Map/supply");
        yield return StartCoroutine(target.PowerAnim(prePow, target.currentPower, 510)); //补充_血量

        newExp = unit.GetHealExp(healPow);
        yield return StartCoroutine(CheckLevelUp(newExp));

        ActionOver();
    }

    /// <summary>
    /// Adds recover times MaxPower, so a negative fraction deals damage: MaxPower 500 with -0.3
    /// takes 150. The result is clamped between 0 and MaxPower. A destroyed troop then gets the
    /// AUTISM save or DeadShow; otherwise the bar animates. Morale is not tested, so no retreat
    /// starts here.
    /// </summary>
    public IEnumerator ChangePow(double recover)
    {
        int preValue = currentPower;
        int add = (int)(MaxPower * recover);
        currentPower += add;

        if (currentPower > MaxPower)
            currentPower = MaxPower;
        if (currentPower < 0)
            currentPower = 0;

        if (CheckDead() == 1)
        {
            if (EffectListContain(TroopEffect.AUTISM))//存在免死效果
            {
                currentPower = 1;
                yield return StartCoroutine(TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                yield return StartCoroutine(DeadShow());
            }
        }
        else
        {
            yield return StartCoroutine(PowerAnim(preValue, currentPower));
        }
    }

    /// <summary>
    /// Same pattern for energy; a troop with MaxEnergy 0 is left untouched, so nothing divides by
    /// zero.
    /// </summary>
    public IEnumerator ChangeEn(double recover)
    {
        if (MaxEnergy > 0)
        {
            int preValue = currentEnergy;
            int add = (int)(MaxEnergy * recover);
            currentEnergy += add;
            if (currentEnergy > MaxEnergy)
                currentEnergy = MaxEnergy;
            else if (currentEnergy < 0)
                currentEnergy = 0;
            yield return StartCoroutine(EnergyAnim(preValue, currentEnergy));
        }
    }

    /// <summary>
    /// Pays ability 3's energy whether or not anything is cleared. Experience comes only when at
    /// least one bad effect was removed. The target's label runs alongside and is not awaited.
    /// </summary>
    public IEnumerator Repair(Troop target)
    {
        int newExp = 0;

        int preEn = currentEnergy;
        int cost = Informations.Instance.GetUnitAbility(3).energy;
        currentEnergy -= cost;
        bool clear = false;
        for (int i = target.effectList.Count - 1; i >= 0; i--)
        {
            TroopEffect eff = target.effectList[i];
            if (eff.effect.badEffect)//解除debuff
            {
                target.effectList.Remove(eff);
                clear = true;
            }
        }
        if (clear)
        {
            target.CheckBadBuff();
            StartCoroutine(target.TextAnim(491));
            newExp = unit.GetActionExp(cost);
            yield return StartCoroutine(CheckLevelUp(newExp));
        }

        SoundController.Instance.PlaySound("Effect/Map/supply");
        yield return StartCoroutine(EnergyAnim(preEn, currentEnergy));

        ActionOver();
    }

    /// <summary>
    /// Moves energy up to the target's shortfall, limited by this troop's own energy: a target at
    /// 40 of 100 and a supplier with 30 moves 30. A full target receives nothing, but experience is
    /// still computed from value and the action ends. A target with no energy pool is ignored
    /// entirely, and the action is not ended.
    /// </summary>
    public IEnumerator Supply(Troop target)
    {
        if (target.MaxEnergy > 0)
        {
            int newExp = 0;

            int beginEn = currentEnergy;
            int beginTargetEn = target.currentEnergy;
            int value = target.MaxEnergy - target.currentEnergy;
            if (value > 0)
            {
                if (currentEnergy < value)
                {
                    value = currentEnergy;
                }
                currentEnergy -= value;
                target.currentEnergy += value;
            }

            newExp = unit.GetSupplyExp(value);
            yield return StartCoroutine(CheckLevelUp(newExp));
            StartCoroutine(target.EnergyAnim(beginTargetEn, target.currentEnergy, 490));

            SoundController.Instance.PlaySound("Effect/Map/supply");
            yield return StartCoroutine(EnergyAnim(beginEn, currentEnergy));

            ActionOver();
        }
    }

    /// <summary>
    /// Pays ability 12's energy, then rolls 0 to 99; a roll above GetAssassinRate fails, so a rate
    /// of 12 succeeds on 13 of the 100 values. Both outcomes lunge to the target and back and grant
    /// action experience. Success sets the target's power to 0, records the kill, adds kill
    /// experience and runs its DeadShow; no AUTISM check is made. Ability 11 lets the troop act
    /// again after a kill.
    /// </summary>
    public IEnumerator Assassinate(Troop target)
    {
        int newExp = 0;
        int rate = GetAssassinRate(target);
        int beginEn = currentEnergy;
        int reduce = Informations.Instance.GetUnitAbility(12).energy;
        currentEnergy -= reduce;
        yield return StartCoroutine(EnergyAnim(beginEn, currentEnergy, 500));
        Vector3 pos1 = BattleController.PointToPostion(point);
        Vector3 pos2 = BattleController.PointToPostion(target.point);
        newExp = unit.GetActionExp(reduce);
        if (Random.Range(0, 100) > rate)
        {
            transform.MoveToLocal(pos2, 0.2f);
            yield return new WaitForSeconds(0.5f);
            transform.MoveToLocal(pos1, 0.2f);
            yield return new WaitForSeconds(0.2f);
            yield return StartCoroutine(ActFail());
            yield return StartCoroutine(CheckLevelUp(newExp));

            ActionOver();
        }
        else
        {
            transform.MoveToLocal(pos2, 0.2f);
            yield return new WaitForSeconds(0.5f);

            SoundController.Instance.PlaySound("Effect/Fight/blade");
            transform.MoveToLocal(pos1, 0.2f);
            yield return new WaitForSeconds(0.2f);
            target.currentPower = 0;
            killTroops.Add(target);
            newExp += unit.GetKillExp(target);
            yield return StartCoroutine(target.DeadShow());
            yield return StartCoroutine(CheckLevelUp(newExp));

            // ActionOver runs first so that fog, move range and dive reveals refresh. ReActive
            // then clears actionOver and refills move for the extra action.
            if (unit.AblityIds.Contains(11))//连锁
            {
                ActionOver();
                yield return StartCoroutine(TextAnim(499));
                ReActive();
            }
            else
            {
                ActionOver();
            }
        }
    }

    /// <summary>
    /// Pays ability 14's energy and rolls against GetTemptRate the same way as Assassinate. On
    /// success the target gets BETRAY for one turn, takes this troop's effective side and faction,
    /// is reactivated so it can act, and has its sprite refreshed. BuffPass restores the original
    /// side when BETRAY expires.
    /// </summary>
    public IEnumerator Tempt(Troop target)
    {
        int newExp = 0;
        int rate = GetTemptRate(target);
        int beginEn = currentEnergy;
        int reduce = Informations.Instance.GetUnitAbility(14).energy;
        currentEnergy -= reduce;

        yield return StartCoroutine(EnergyAnim(beginEn, currentEnergy, 502));
        SoundController.Instance.PlaySound("Effect/Map/supply");
        newExp = unit.GetActionExp(reduce);
        if (Random.Range(0, 100) > rate)
        {
            yield return StartCoroutine(ActFail());
        }
        else
        {
            newExp += unit.GetTemptExp(target);
            yield return StartCoroutine(target.TextAnim(2570));
            SoundController.Instance.PlaySound("Effect/UI/join");
            target.AddEffect(new TroopEffect(TroopEffect.BETRAY, 1));
            target.tempSide = Side;
            target.tempFaction = Faction;
            target.ReActive();
            battleCtrl.SetTroopSprite(target);
        }

        yield return StartCoroutine(CheckLevelUp(newExp));

        ActionOver();
    }

    /// <summary>
    /// Always succeeds. The target is set to 0 power and destroyed, and this troop takes its tile.
    /// The target's point is copied first because the target object is destroyed.
    /// </summary>
    public IEnumerator Devour(Troop target)
    {
        int newExp = 0;
        Point p = new Point(target.point.x, target.point.y);
        Vector3 pos = BattleController.PointToPostion(p);
        yield return StartCoroutine(TextAnim(504));
        SoundController.Instance.PlaySound("Effect/Fight/daemonShout");
        transform.MoveToLocal(pos, 0.3f);
        yield return new WaitForSeconds(0.3f);
        target.currentPower = 0;
        killTroops.Add(target);
        newExp += unit.GetKillExp(target);
        yield return StartCoroutine(target.DeadShow());

        // The tiles are updated only after the target's DeadShow, which nulls that tile's troop
        // and would otherwise clear this troop's new entry.
        battleCtrl.GetTile(point).troop = null;
        point = p;
        battleCtrl.GetTile(p).troop = this;
        yield return StartCoroutine(CheckLevelUp(newExp));

        ActionOver();
    }

    /// <summary>
    /// Works only on non-Organism targets; for organisms nothing happens and the action is not
    /// ended. DISARM lasts one turn, or two with talent 46.
    /// </summary>
    public IEnumerator Virus(Troop target)
    {
        if (!target.unit.Organism)
        {
            int newExp = 0;
            int beginEn = currentEnergy;
            int reduce = Informations.Instance.GetUnitAbility(19).energy;
            currentEnergy -= reduce;
            SoundController.Instance.PlaySound("Effect/Map/supply");
            yield return StartCoroutine(EnergyAnim(beginEn, currentEnergy, 507));

            newExp = unit.GetActionExp(reduce);
            yield return StartCoroutine(target.TextAnim(1655));
            int time = 1;
            if (unit.Commander != null && unit.Commander.talent == 46)//病毒篡改天赋
            {
                time++;
            }
            target.AddEffect(new TroopEffect(TroopEffect.DISARM, time));

            yield return StartCoroutine(CheckLevelUp(newExp));
            ActionOver();
        }
    }

    /// <summary>
    /// Gives the target Tag for one turn, which DodgeAdd reads as 20 less dodge.
    /// </summary>
    public IEnumerator Lock(Troop target)
    {
        int newExp = 0;
        int beginEn = currentEnergy;
        int reduce = Informations.Instance.GetUnitAbility(24).energy;
        currentEnergy -= reduce;
        SoundController.Instance.PlaySound("Effect/Map/supply");
        yield return StartCoroutine(EnergyAnim(beginEn, currentEnergy, 1928));

        newExp = unit.GetActionExp(reduce);
        yield return StartCoroutine(target.TextAnim(2566));
        target.AddEffect(new TroopEffect(TroopEffectType.Tag, 1));

        yield return StartCoroutine(CheckLevelUp(newExp));
        ActionOver();
    }

    /// <summary>
    /// Energy is still spent, and the target's miss shake runs alongside the energy bar. ActionOver
    /// is called only if the action is not already over.
    /// </summary>
    public IEnumerator AttackMiss(Troop target, Weapon weapon)
    {
        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        StartCoroutine(target.Miss());
        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));
        // Which slot's fault roll runs depends on comparing the passed weapon with the freshly
        // built Weapons array.
        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        if (!actionOver)
        {
            ActionOver();
        }
    }

    /// <summary>
    /// Resolves an attack absorbed by the target's beam field. No armour is lost, but this troop
    /// pays the weapon energy, the target pays its shield energy and may suffer a field fault, and
    /// rear or side hits still cost morale. Only a retreat is tested afterwards, since power is
    /// unchanged.
    /// </summary>
    public IEnumerator AttackBeemField(Troop target, Weapon weapon)//光束力场反击
    {
        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        StartCoroutine(target.BeemField());
        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));
        yield return StartCoroutine(target.CheckFieldFault());
        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        bool chase = false;
        int tempMorale = target.currentMorale;
        // Ability 18 shields the target from flank morale loss. Faction 15 with policy 0 keeps the
        // facing test but skips the subtraction.
        if (!target.unit.AblityIds.Contains(18))
        {
            if (FacingsExtensions.GetFacing(this, target) == Facings.Back)
            {
                if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                {
                    target.currentMorale -= Informations.backHitMorale;
                }
                if (target.currentMorale < 0)
                {
                    target.currentMorale = 0;
                }
                yield return StartCoroutine(target.MoraleAnim(tempMorale, target.currentMorale, 2234));
            }
            else if (FacingsExtensions.GetFacing(this, target) == Facings.Side)
            {
                if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                {
                    target.currentMorale -= Informations.sideHitMorale;
                }
                if (target.currentMorale < 0)
                {
                    target.currentMorale = 0;
                }
                yield return StartCoroutine(target.MoraleAnim(tempMorale, target.currentMorale, 2233));
            }
        }

        if (target.CheckDead() == 2)
        {
            if (target.unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(target.TextAnim(508));
            }
            else
            {
                yield return StartCoroutine(target.DisapearShow());
                if (unit.AblityIds.Contains(11))//连锁
                {
                    chase = true;
                }
            }
        }

        if (chase)
        {
            ActionOver();
            yield return StartCoroutine(TextAnim(499));
            ReActive();
        }
        else if (!actionOver)
        {
            ActionOver();
        }

    }

    /// <summary>
    /// Same flow as AttackBeemField, except that the target plays the ether field effect.
    /// </summary>
    public IEnumerator AttackMagneticField(Troop target, Weapon weapon)//以太装备反击
    {
        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        StartCoroutine(target.MagneticField());
        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));
        yield return StartCoroutine(target.CheckFieldFault());
        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        bool chase = false;
        int tempMorale = target.currentMorale;
        if (!target.unit.AblityIds.Contains(18))
        {
            if (FacingsExtensions.GetFacing(this, target) == Facings.Back)
            {
                if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                {
                    target.currentMorale -= Informations.backHitMorale;
                }
                if (target.currentMorale < 0)
                {
                    target.currentMorale = 0;
                }
                yield return StartCoroutine(target.MoraleAnim(tempMorale, target.currentMorale, 2234));
            }
            else if (FacingsExtensions.GetFacing(this, target) == Facings.Side)
            {
                if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                {
                    target.currentMorale -= Informations.sideHitMorale;
                }
                if (target.currentMorale < 0)
                {
                    target.currentMorale = 0;
                }
                yield return StartCoroutine(target.MoraleAnim(tempMorale, target.currentMorale, 2233));
            }
        }

        if (target.CheckDead() == 2)
        {
            if (target.unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(target.TextAnim(508));
            }
            else
            {
                yield return StartCoroutine(target.DisapearShow());
                if (unit.AblityIds.Contains(11))//连锁
                {
                    chase = true;
                }
            }
        }

        if (chase)
        {
            ActionOver();
            yield return StartCoroutine(TextAnim(499));
            ReActive();
        }
        else if (!actionOver)
        {
            ActionOver();
        }
    }

    /// <summary>
    /// Attack against a shielded target, following AttackNormal. The target's Shield goes into
    /// GetDamage, its shield energy is taken once when the attack lands, the energy bar animates
    /// beside the armour bar, and the armour change is labelled with the shield's name. countAttack
    /// is always false here.
    /// </summary>
    public IEnumerator AttackShield(Troop target, Weapon weapon, int hitCount)
    {
        int newExp = 0;

        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));

        bool chase = false;
        bool bulkHead1 = false;
        bool bulkHead2 = false;
        if (weapon.ability.damageType == 1)
        {
            if (target.unit.AblityIds.Contains(9))
            {
                bulkHead1 = true;//实弹概率减半
            }
        }
        else if (weapon.ability.damageType == 4)
        {
            if (target.unit.AblityIds.Contains(13))
            {
                bulkHead2 = true;//激光概率减半
            }
        }

        int tempCount = hitCount;
        bool half = false;
        if (bulkHead1 || bulkHead2)
        {
            // Each hit is rolled separately at 50%. Three hits keep 1.5 on average, and losing all
            // of them turns the attack into a miss.
            for (int i = tempCount; i > 0; i--)
            {
                if (Random.Range(0, 100) < 50)
                {
                    hitCount--;
                    half = true;
                }
            }
        }
        if (half)
        {
            if (bulkHead1)
            {
                yield return StartCoroutine(target.TextAnim(1671));
            }
            else if (bulkHead2)
            {
                yield return StartCoroutine(target.TextAnim(1674));
            }
        }

        if (hitCount == 0)
        {
            yield return StartCoroutine(target.Miss());
        }
        else
        {
            int beginTargetPower = target.currentPower;
            int beginTargetEnergy = target.currentEnergy;
            int beginTargetMorale = target.currentMorale;
            int damage = GetDamage(target, weapon, target.Shield, false, false, -1);
            damage *= hitCount;
            yield return StartCoroutine(target.HurtAnim(hitCount));
            // FIRE on the attacker makes type 1 hits apply Corrosion for three turns.
            if (EffectListContain(TroopEffect.FIRE))
            {
                if (weapon.ability.damageType == 1)//实弹被打击禁techBarrier用
                {
                    target.AddEffect(new TroopEffect(TroopEffectType.Corrosion, 3));
                    yield return StartCoroutine(target.TextAnim(559));
                }
            }
            if (!target.unit.AblityIds.Contains(18))
            {
                if (FacingsExtensions.GetFacing(this, target) == Facings.Back)
                {
                    if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                    {
                        target.currentMorale -= Informations.backHitMorale;
                    }
                    if (target.currentMorale < 0)
                    {
                        target.currentMorale = 0;
                    }
                    yield return StartCoroutine(target.MoraleAnim(beginTargetMorale, target.currentMorale, 2234));
                }

                else if (FacingsExtensions.GetFacing(this, target) == Facings.Side)
                {
                    if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                    {
                        target.currentMorale -= Informations.sideHitMorale;
                    }
                    if (target.currentMorale < 0)
                    {
                        target.currentMorale = 0;
                    }
                    yield return StartCoroutine(target.MoraleAnim(beginTargetMorale, target.currentMorale, 2233));
                }
            }

            // Morale is already lowered when armour is subtracted, so CheckDead sees both; power 0
            // takes precedence over morale 0.
            target.currentPower -= damage;
            target.currentEnergy -= target.Shield.energy;
            if (target.currentPower < 0)
            {
                target.currentPower = 0;
            }
            // stamp is 1 for destroyed, 2 for retreated and 0 for standing. Only a standing target
            // receives the weapon's effect and the random fire, thruster and cripple rolls.
            int stamp = target.CheckDead();
            if (stamp == 1)
            {
                StartCoroutine(target.EnergyAnim(beginTargetEnergy, target.currentEnergy));
                yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower, target.Shield.name));
                if (target.EffectListContain(TroopEffect.AUTISM))
                {
                    target.currentPower = 1;
                    yield return StartCoroutine(target.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
                }
                else
                {
                    killTroops.Add(target);
                    newExp += unit.GetKillExp(target);
                    yield return StartCoroutine(target.DeadShow());
                    // Ability 10 drains the victim's remaining energy into this troop, capped at
                    // MaxEnergy.
                    if (unit.AblityIds.Contains(10))//抽取
                    {
                        preEnergy = currentEnergy;
                        currentEnergy = Mathf.Clamp(currentEnergy + target.currentEnergy, 0, MaxEnergy);
                        target.currentEnergy = 0;
                        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, 498));
                    }
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }

            }
            else if (stamp == 2)
            {
                if (target.unit.AblityIds.Contains(20))//不败猎手
                {
                    yield return StartCoroutine(target.TextAnim(508));
                }
                else
                {
                    yield return StartCoroutine(target.DisapearShow());
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }
            }
            else
            {
                StartCoroutine(target.EnergyAnim(beginTargetEnergy, target.currentEnergy));

                SoundController.Instance.PlaySound("Effect/Map/hit");
                if (weapon.Effect == 0)
                {
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower, target.Shield.name));
                }
                else
                {
                    target.AddEffect(new TroopEffect(weapon.Effect, 3));
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower, target.Shield.name, Informations.Instance.GetUnitEffect(weapon.Effect).name));
                }

                yield return StartCoroutine(target.CheckOnFire());
                yield return StartCoroutine(target.CheckThrusterFail());
                yield return StartCoroutine(target.CheckCripple());
            }

            // Experience uses the computed damage, not the armour actually removed, so overkill
            // still counts.
            newExp += unit.GetDamageExp(damage);

            yield return StartCoroutine(CheckLevelUp(newExp));
        }

        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        if (chase)
        {
            ActionOver();
            yield return StartCoroutine(TextAnim(499));
            ReActive();
        }
        else if (!actionOver)
        {
            ActionOver();
        }

    }

    /// <summary>
    /// Main attack coroutine. It pays the weapon's energy and lets special armour cancel hits at
    /// 50% each: ability 9 against type 1 and ability 13 against type 4. It then plays a miss, or
    /// applies GetDamage times the remaining hits with flank morale loss. Destruction, retreat or
    /// survival is handled as in AttackShield. counter is passed to GetDamage as countAttack.
    /// </summary>
    public IEnumerator AttackNormal(Troop target, Weapon weapon, bool counter /*反击不能反击*/, int hitCount)
    {
        int newExp = 0;

        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));

        bool chase = false;
        bool bulkHead1 = false;
        bool bulkHead2 = false;

        if (weapon.ability.damageType == 1)//实弹
        {
            if (target.unit.AblityIds.Contains(9))//特殊护甲
            {
                bulkHead1 = true;//概率减半
            }
        }
        else if (weapon.ability.damageType == 4)//激光
        {
            if (target.unit.AblityIds.Contains(13))//激光
            {
                bulkHead2 = true;//概率减半
            }
        }

        int tempCount = hitCount;
        bool half = false;
        if (bulkHead1 || bulkHead2)
        {
            for (int i = tempCount; i > 0; i--)
            {
                if (Random.Range(0, 100) < 50)
                {
                    hitCount--;
                    half = true;
                }
            }
        }
        if (half)
        {
            if (bulkHead1)
            {
                yield return StartCoroutine(target.TextAnim(1671));
            }
            else if (bulkHead2)
            {
                yield return StartCoroutine(target.TextAnim(1674));
            }
        }

        if (hitCount == 0)
        {
            yield return StartCoroutine(target.Miss());
        }
        else
        {
            int beginTargetPower = target.currentPower;
            int beginTargetMorale = target.currentMorale;
            // Damage is computed before the flank morale loss below, so the morale tiers in
            // GetDamage use the target's morale before this hit.
            int damage = GetDamage(target, weapon, null, counter, false, -1);
            damage *= hitCount;
            yield return StartCoroutine(target.HurtAnim(hitCount));
            if (EffectListContain(TroopEffect.FIRE))
            {
                if (weapon.ability.damageType == 1)//实弹被打击禁techBarrier用
                {
                    target.AddEffect(new TroopEffect(TroopEffectType.Corrosion, 3));
                    yield return StartCoroutine(target.TextAnim(559));
                }
            }
            if (!target.unit.AblityIds.Contains(18))
            {
                if (FacingsExtensions.GetFacing(this, target) == Facings.Back)
                {
                    if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                    {
                        target.currentMorale -= Informations.backHitMorale;
                    }
                    if (target.currentMorale < 0)
                    {
                        target.currentMorale = 0;
                    }
                    yield return StartCoroutine(target.MoraleAnim(beginTargetMorale, target.currentMorale, 2234));
                }
                else if (FacingsExtensions.GetFacing(this, target) == Facings.Side)
                {
                    if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
                    {
                        target.currentMorale -= Informations.sideHitMorale;
                    }
                    if (target.currentMorale < 0)
                    {
                        target.currentMorale = 0;
                    }
                    yield return StartCoroutine(target.MoraleAnim(beginTargetMorale, target.currentMorale, 2233));
                }
            }

            // Armour is floored at 0 so the bar fraction and CheckDead stay in range.
            target.currentPower -= damage;
            if (target.currentPower < 0)
            {
                target.currentPower = 0;
            }
            int stamp = target.CheckDead();
            if (stamp == 1)
            {
                yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower));
                if (target.EffectListContain(TroopEffect.AUTISM))
                {
                    target.currentPower = 1;
                    yield return StartCoroutine(target.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
                }
                else
                {
                    killTroops.Add(target);
                    newExp += unit.GetKillExp(target);
                    yield return StartCoroutine(target.DeadShow());

                    if (unit.AblityIds.Contains(10))//抽取
                    {
                        preEnergy = currentEnergy;
                        currentEnergy = Mathf.Clamp(currentEnergy + target.currentEnergy, 0, MaxEnergy);
                        target.currentEnergy = 0;
                        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, 498));
                    }
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }

            }
            else if (stamp == 2)
            {
                if (target.unit.AblityIds.Contains(20))//不败猎手
                {
                    yield return StartCoroutine(target.TextAnim(508));
                }
                else
                {
                    yield return StartCoroutine(target.DisapearShow());
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }
            }
            else
            {
                SoundController.Instance.PlaySound("Effect/Map/hit");
                if (weapon.Effect == 0)
                {
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower));
                }
                else
                {
                    target.AddEffect(new TroopEffect(weapon.Effect, 3));
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower, Informations.Instance.GetUnitEffect(weapon.Effect).name));
                }

                yield return StartCoroutine(target.CheckOnFire());
                yield return StartCoroutine(target.CheckThrusterFail());
                yield return StartCoroutine(target.CheckCripple());
            }

            newExp += unit.GetDamageExp(damage);

            yield return StartCoroutine(CheckLevelUp(newExp));
        }

        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        if (chase)
        {
            ActionOver();
            yield return StartCoroutine(TextAnim(499));
            ReActive();
        }
        else if (!actionOver)
        {
            ActionOver();
        }
    }
    /// <summary>
    /// Surprise hit with no armour cancel roll and no facing test. The target always loses back-hit
    /// morale unless faction 15 has policy 0, and GetDamage runs with ambush set. The energy bar
    /// animates without being awaited.
    /// </summary>
    public IEnumerator Ambush(Troop target, Weapon weapon, int hitCount)
    {
        int newExp = 0;

        int preEnergy = currentEnergy;

        currentEnergy -= weapon.Energy;
        StartCoroutine(EnergyAnim(preEnergy, currentEnergy, weapon.ability.name));

        bool chase = false;

        if (hitCount == 0)
        {
            yield return StartCoroutine(target.Miss());
        }
        else
        {
            int beginTargetPower = target.currentPower;
            int beginTargetMorale = target.currentMorale;
            // Morale drops before GetDamage is called, so the lower value can already raise the
            // morale-tier bonus for this hit.
            if (target.unit.Faction != 15 || Informations.Instance.GetFaction(target.unit.Faction).policyStatus[0].learned != 2)
            {
                target.currentMorale -= Informations.backHitMorale;
            }
            if (target.currentMorale < 0)
            {
                target.currentMorale = 0;
            }
            int damage = GetDamage(target, weapon, null, false, true, -1);
            damage *= hitCount;
            yield return StartCoroutine(target.HurtAnim(hitCount));
            yield return StartCoroutine(target.MoraleAnim(beginTargetMorale, target.currentMorale, 2235));
            if (EffectListContain(TroopEffect.FIRE))
            {
                if (weapon.ability.damageType == 1)//实弹被打击禁techBarrier用
                {
                    target.AddEffect(new TroopEffect(TroopEffectType.Corrosion, 3));
                    yield return StartCoroutine(target.TextAnim(559));
                }
            }
            target.currentPower -= damage;
            if (target.currentPower <= 0)
            {
                target.currentPower = 0;
            }
            int stamp = target.CheckDead();
            if (stamp == 1)
            {
                yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower));
                if (target.EffectListContain(TroopEffect.AUTISM))
                {
                    target.currentPower = 1;
                    yield return StartCoroutine(target.TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
                }
                else
                {
                    killTroops.Add(target);
                    newExp += unit.GetKillExp(target);
                    yield return StartCoroutine(target.DeadShow());

                    if (unit.AblityIds.Contains(10))//抽取
                    {
                        preEnergy = currentEnergy;
                        currentEnergy = Mathf.Clamp(currentEnergy + target.currentEnergy, 0, MaxEnergy);
                        target.currentEnergy = 0;
                        yield return StartCoroutine(EnergyAnim(preEnergy, currentEnergy, 498));
                    }
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }

            }
            else if (stamp == 2)
            {
                if (target.unit.AblityIds.Contains(20))//不败猎手
                {
                    yield return StartCoroutine(target.TextAnim(508));
                }
                else
                {
                    yield return StartCoroutine(target.DisapearShow());
                    if (unit.AblityIds.Contains(11))//连锁
                    {
                        chase = true;
                    }
                }
            }
            else
            {
                SoundController.Instance.PlaySound("Effect/Map/hit");
                if (weapon.Effect == 0)
                {
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower));
                }
                else
                {
                    target.AddEffect(new TroopEffect(weapon.Effect, 3));
                    yield return StartCoroutine(target.PowerAnim(beginTargetPower, target.currentPower, Informations.Instance.GetUnitEffect(weapon.Effect).name));
                }

                yield return StartCoroutine(target.CheckOnFire());
                yield return StartCoroutine(target.CheckThrusterFail());
                yield return StartCoroutine(target.CheckCripple());
            }

            newExp += unit.GetDamageExp(damage);

            yield return StartCoroutine(CheckLevelUp(newExp));
        }

        if (weapon == Weapons[0])
        {
            yield return StartCoroutine(CheckWeaponFault(0));
        }
        else if (weapon == Weapons[1])
        {
            yield return StartCoroutine(CheckWeaponFault(1));
        }

        if (chase)
        {
            ActionOver();
            yield return StartCoroutine(TextAnim(499));
            ReActive();
        }
        else if (!actionOver)
        {
            ActionOver();
        }
    }

    #endregion

    #region bool方法
    /// <summary>
    /// Linear scan by effect id; an empty list returns false.
    /// </summary>
    public bool EffectListContain(int id)
    {
        foreach (TroopEffect eff in effectList)
        {
            if (eff.effect.id == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the hit chance in percent. Damage types 1, 2 and 6 always hit, and so do ability 1
    /// weapons under effect 18 from Focus. CONVERGING_GUARD makes type 4 miss only after those
    /// checks. Otherwise the chance is the weapon's hit minus DodgeAdd, minus 10 when dodge is set
    /// and 10 more with talent 53, minus 5 for talent 59, plus 10 under RAILGUN_EX, clamped to 0 to
    /// 100. Example: hit 80, dodge bonus 25 and the dodge flag give 45.
    /// </summary>
    public int CheckHit(Troop target, Weapon weapon, bool dodge = false, bool auto = false)  //返回命中率
    {
        if (weapon.ability.damageType == 1 || weapon.ability.damageType == 2 || weapon.ability.damageType == 6)//实弹、电磁、无攻击
        {
            return 100;
        }
        if (weapon.ability.id == 1 && EffectListContain(18))//炮手状态-炮弹不会miss
        {
            return 100;
        }
        if (weapon.ability.damageType == 4 && target.EffectListContain(TroopEffect.CONVERGING_GUARD))//烟雾弹回避激光
        {
            return 0;
        }
        if (EffectListContain(TroopEffect.READY_ACTION))//target lock
        {
            return 100;
        }
        if (EffectListContain(TroopEffect.LOMBARDY))//秘术结界-必定命中
        {
            return 100;
        }

        int hit = weapon.ability.hit - target.DodgeAdd(this, weapon, auto);//自己的命中率减去对方回避率
        if (dodge)
        {
            hit -= 10;
            if (target.unit.Commander != null && target.unit.Commander.talent == 53)//海猫天赋
            {
                hit -= 10;
            }
        }

        if (target.unit.Commander != null && target.unit.Commander.talent == 59)//橘光天赋
        {
            hit -= 5;
        }

        if (EffectListContain(TroopEffect.RAILGUN_EX))//针对重型目标
        {
            hit += 10;
        }

        if (hit < 0)
        {
            hit = 0;
        }
        else if (hit > 100)
        {
            hit = 100;
        }

        return hit;
    }
    #endregion

    #region 功能方法

    /// <summary>
    /// MORE_ACTION triples the experience. A level-up is detected by comparing Level before and
    /// after AddExp, so several levels gained at once play one sound and one label.
    /// </summary>
    public IEnumerator CheckLevelUp(int count)
    {
        if (EffectListContain(TroopEffect.MORE_ACTION))//三倍经验
        {
            count *= 3;
        }

        int preLevel = unit.Level;
        unit.AddExp(count);
        if (unit.Level > preLevel)
        {
            SoundController.Instance.PlaySound("Effect/UI/join");
            ShowLevel();
            yield return StartCoroutine(TextAnim(2374));
        }
    }

    /// <summary>
    /// Animates the armour and energy bars over ten 0.05 s steps, easing at t from 0.1 to 1.0, then
    /// holds 0.5 s and hides them. The energy bar is shown and updated only when MaxEnergy is not
    /// 0.
    /// </summary>
    public IEnumerator AllValueChange(int prePow, int nowPow, int preEn, int nowEN)
    {
        pow.fillAmount = (float)prePow / MaxPower;
        en.fillAmount = (float)preEn / MaxEnergy;
        powBar.SetActive(true);
        if (MaxEnergy != 0)
        {
            enBar.SetActive(true);
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)prePow / MaxPower, (float)nowPow / MaxPower, i * 0.1f);
            if (MaxEnergy != 0)
            {
                en.fillAmount = EasingEquations.EaseInQuad((float)preEn / MaxEnergy, (float)nowEN / MaxEnergy, i * 0.1f);
            }
        }
        yield return new WaitForSeconds(0.5f);
        powBar.SetActive(false);
        moBar.SetActive(false);
        if (MaxEnergy != 0)
        {
            enBar.SetActive(false);
        }
    }

    /// <summary>
    /// Same as the four-value overload, with the morale bar eased alongside.
    /// </summary>
    public IEnumerator AllValueChange(int prePow, int nowPow, int preEn, int nowEN, int preMo, int nowMo)
    {
        pow.fillAmount = (float)prePow / MaxPower;
        en.fillAmount = (float)preEn / MaxEnergy;
        mo.fillAmount = (float)preMo / MaxMorale;
        powBar.SetActive(true);
        if (MaxEnergy != 0)
        {
            enBar.SetActive(true);
        }
        moBar.SetActive(true);
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)prePow / MaxPower, (float)nowPow / MaxPower, i * 0.1f);
            mo.fillAmount = EasingEquations.EaseInQuad((float)preMo / MaxMorale, (float)nowMo / MaxMorale, i * 0.1f);
            if (MaxEnergy != 0)
            {
                en.fillAmount = EasingEquations.EaseInQuad((float)preEn / MaxEnergy, (float)nowEN / MaxEnergy, i * 0.1f);
            }
        }
        yield return new WaitForSeconds(0.5f);
        powBar.SetActive(false);
        moBar.SetActive(false);
        if (MaxEnergy != 0)
        {
            enBar.SetActive(false);
        }
    }

    /// <summary>
    /// An effectText above 0 is looked up with GetMenuName and floats from y 64 to 80 over one
    /// second; 0 or less clears the label. A 0.5 s hold follows the fill.
    /// </summary>
    public IEnumerator MoraleAnim(int previous, int now, int effectText)
    {
        mo.fillAmount = (float)previous / MaxMorale;
        moBar.SetActive(true);
        if (effectText > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(effectText);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 1);
        }
        else
        {
            effectNameText.text = "";
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            mo.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxMorale, (float)now / MaxMorale, i * 0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        effectNameText.text = "";
        moBar.SetActive(false);
    }

    /// <summary>
    /// Unlike the two-argument overload, this one hides the bar right after the fill, with no hold.
    /// </summary>
    public IEnumerator PowerAnim(int previous, int now, int effectText)
    {
        pow.fillAmount = (float)previous / MaxPower;
        powBar.SetActive(true);
        if (effectText > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(effectText);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        }
        else
        {
            effectNameText.text = "";
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxPower, (float)now / MaxPower, i * 0.1f);
        }
        effectNameText.text = "";
        powBar.SetActive(false);
    }

    /// <summary>
    /// Used by the Be* hits to show armour and morale falling together.
    /// </summary>
    IEnumerator PowerMoraleAnim(int prePower, int nowPower, int preMorale, int nowMorale, int effectText)
    {
        pow.fillAmount = (float)prePower / MaxPower;
        mo.fillAmount = (float)preMorale / MaxMorale;
        powBar.SetActive(true);
        moBar.SetActive(true);
        if (effectText > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(effectText);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        }
        else
        {
            effectNameText.text = "";
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)prePower / MaxPower, (float)nowPower / MaxPower, i * 0.1f);
            mo.fillAmount = EasingEquations.EaseInQuad((float)preMorale / MaxMorale, (float)nowMorale / MaxMorale, i * 0.1f);
        }
        effectNameText.text = "";
        powBar.SetActive(false);
        moBar.SetActive(false);
    }

    /// <summary>
    /// Shows text1 during the fill, then text2 for 0.5 s after a 0.1 s gap. The attack methods pass
    /// the weapon effect name as text2.
    /// </summary>
    IEnumerator PowerAnim(int previous, int now, int text1, int text2)
    {
        pow.fillAmount = (float)previous / MaxPower;
        powBar.SetActive(true);
        if (text1 > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(text1);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        }
        else
        {
            effectNameText.text = "";
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxPower, (float)now / MaxPower, i * 0.1f);
        }
        effectNameText.text = "";

        yield return new WaitForSeconds(0.1f);
        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(text2);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        yield return new WaitForSeconds(0.5f);
        effectNameText.text = "";

        powBar.SetActive(false);
    }

    /// <summary>
    /// Same as the four-argument overload, with a third label after another 0.1 s gap.
    /// </summary>
    IEnumerator PowerAnim(int previous, int now, int text1, int text2, int text3)
    {
        pow.fillAmount = (float)previous / MaxPower;
        powBar.SetActive(true);
        if (text1 > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(text1);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        }
        else
        {
            effectNameText.text = "";
        }
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxPower, (float)now / MaxPower, i * 0.1f);
        }
        effectNameText.text = "";
        yield return new WaitForSeconds(0.1f);
        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(text2);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        yield return new WaitForSeconds(0.5f);
        effectNameText.text = "";
        yield return new WaitForSeconds(0.1f);
        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(text3);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        yield return new WaitForSeconds(0.5f);
        effectNameText.text = "";

        powBar.SetActive(false);
    }

    /// <summary>
    /// Fill with no label, then a 0.5 s hold before hiding the bar.
    /// </summary>
    IEnumerator PowerAnim(int previous, int now)
    {
        pow.fillAmount = (float)previous / MaxPower;
        powBar.SetActive(true);
        for (int i = 1; i <= 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            pow.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxPower, (float)now / MaxPower, i * 0.1f);
        }
        yield return new WaitForSeconds(0.5f);
        powBar.SetActive(false);
    }

    /// <summary>
    /// Shows the hit label with the count and jolts the sprite 0.1 sideways and 0.05 vertically
    /// according to dir. It then returns the sprite to local x 0 at its original height. A dir
    /// outside the four cases skips the jolt.
    /// </summary>
    IEnumerator HurtAnim(int hitCount)
    {
        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2236) + " " + hitCount;
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        float hitY = sr.transform.localPosition.y;
        switch (dir)
        {
            case Directions.West:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.North:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.East:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.South:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
        }
        sr.transform.MoveToLocal(new Vector3(0, hitY, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        effectNameText.text = "";
    }

    /// <summary>
    /// A troop with no energy pool shows only the label, through TextAnim.
    /// </summary>
    public IEnumerator EnergyAnim(int previous, int now, int effectText)
    {
        if (MaxEnergy != 0)
        {
            en.fillAmount = (float)previous / MaxEnergy;
            enBar.SetActive(true);
            if (effectText > 0)
            {
                effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
                effectNameText.text = LanguageCollect.Instance.GetMenuName(effectText);
                effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
            }
            else
            {
                effectNameText.text = "";
            }
            for (int i = 1; i <= 10; i++)
            {
                yield return new WaitForSeconds(0.05f);
                en.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxEnergy, (float)now / MaxEnergy, i * 0.1f);
            }
            yield return new WaitForSeconds(0.5f);
            effectNameText.text = "";
            enBar.SetActive(false);
        }
        else
        {
            yield return StartCoroutine(TextAnim(effectText));
        }
    }

    /// <summary>
    /// Silent when MaxEnergy is 0, so troops without energy show nothing.
    /// </summary>
    public IEnumerator EnergyAnim(int previous, int now)
    {
        if (MaxEnergy != 0)
        {
            en.fillAmount = (float)previous / MaxEnergy;
            enBar.SetActive(true);
            for (int i = 1; i <= 10; i++)
            {
                yield return new WaitForSeconds(0.05f);
                en.fillAmount = EasingEquations.EaseInQuad((float)previous / MaxEnergy, (float)now / MaxEnergy, i * 0.1f);
            }
            yield return new WaitForSeconds(0.5f);
            enBar.SetActive(false);
        }
    }

    /// <summary>
    /// The label floats for 0.5 s and then clears; 0 or less only clears it.
    /// </summary>
    public IEnumerator TextAnim(int effectText)
    {
        if (effectText > 0)
        {
            effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
            effectNameText.text = LanguageCollect.Instance.GetMenuName(effectText);
            effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
            yield return new WaitForSeconds(0.5f);
            effectNameText.text = "";
        }
        else
        {
            effectNameText.text = "";
        }
    }

    /// <summary>
    /// Shakes the sprite left, right and back to x 0 over 0.5 s under the miss label.
    /// </summary>
    public IEnumerator Miss()
    {
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2237);
        SoundController.Instance.PlaySound("Effect/Map/miss");

        sr.transform.MoveToLocal(new Vector3(-0.15f, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.05f);
        yield return new WaitForSeconds(0.15f);
        sr.transform.MoveToLocal(new Vector3(0.15f, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        sr.transform.MoveToLocal(new Vector3(0, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.05f);
        yield return new WaitForSeconds(0.2f);
        effectNameText.text = "";
    }

    /// <summary>
    /// The same shake as Miss, with the failure label.
    /// </summary>
    public IEnumerator ActFail()
    {
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2317);
        SoundController.Instance.PlaySound("Effect/Map/miss");
        sr.transform.MoveToLocal(new Vector3(-0.15f, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.05f);
        yield return new WaitForSeconds(0.15f);
        sr.transform.MoveToLocal(new Vector3(0.15f, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        sr.transform.MoveToLocal(new Vector3(0, sr.transform.localPosition.y, sr.transform.localPosition.z), 0.05f);
        yield return new WaitForSeconds(0.2f);
        effectNameText.text = "";
    }

    /// <summary>
    /// Runs on the defending troop: it pays its shield energy, shows the beam-field prefab as a
    /// child for 0.5 s and destroys it.
    /// </summary>
    IEnumerator BeemField()//光束力场反击
    {
        int preEnergy = currentEnergy;
        currentEnergy -= Shield.energy;
        StartCoroutine(EnergyAnim(preEnergy, currentEnergy, Shield.name));
        GameObject go = Instantiate<GameObject>(Resources.Load("Prefabs/Battle/MapEffect/beemField") as GameObject);
        go.transform.SetParent(transform, false);
        go.GetComponentInChildren<Animator>().enabled = true;
        SoundController.Instance.PlaySound("Effect/Fight/beamField");
        yield return new WaitForSeconds(0.5f);
        Destroy(go);
    }

    /// <summary>
    /// Same as BeemField, with the ether field prefab.
    /// </summary>
    IEnumerator MagneticField()//以太装备反击
    {
        int preEnergy = currentEnergy;
        currentEnergy -= Shield.energy;
        StartCoroutine(EnergyAnim(preEnergy, currentEnergy, Shield.name));

        GameObject go = Instantiate<GameObject>(Resources.Load("Prefabs/Battle/MapEffect/etherField") as GameObject);
        go.transform.SetParent(transform, false);
        go.GetComponentInChildren<Animator>().enabled = true;
        SoundController.Instance.PlaySound("Effect/Fight/beamField");
        yield return new WaitForSeconds(0.5f);
        Destroy(go);
    }

    /// <summary>
    /// Power is tested first, so a troop with 0 power and 0 morale counts as destroyed.
    /// </summary>
    public int CheckDead()//返回 0=存在	1=被摧毁	2=逃跑
    {
        if (currentPower <= 0)
        {
            return 1;
        }
        else if (currentMorale <= 0)
        {
            return 2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Draw order rises with x and falls with y: point (3, 1) gives 2.
    /// </summary>
    public void SortingOrder()
    {
        sr.sortingOrder = (point.x - point.y);
    }

    /// <summary>
    /// Old badges are destroyed first so only one remains. The badge prefab is chosen by appending
    /// the level number to its path, and type 5 units and level 0 get none.
    /// </summary>
    public void ShowLevel()
    {
        for (int i = levelBack.childCount - 1; i >= 0; i--)
        {
            Destroy(levelBack.GetChild(i).gameObject);
        }
        if (unit.Type != 5 && unit.Level > 0)
        {
            GameObject go = Instantiate<GameObject>(Resources.Load("Prefabs/UI/Strategy/Level/level" + unit.Level) as GameObject);
            go.transform.SetParent(levelBack, false);
        }
    }

    public void BornShow()
    {
        StartCoroutine(TroopBornShow());
    }

    /// <summary>
    /// Hides the troop, plays the spawn effect, shows the troop after 0.4 s and removes the effect
    /// a second later.
    /// </summary>
    IEnumerator TroopBornShow()//单位出生显示
    {
        sr.enabled = false;
        canvas.enabled = false;
        SoundController.Instance.PlaySound("Effect/Map/born");
        GameObject born = Instantiate<GameObject>(Resources.Load("Prefabs/Battle/MapEffect/bornEffect") as GameObject);
        born.transform.SetParent(transform, false);
        born.transform.localPosition = new Vector3(0, 0.2f, 0);
        born.GetComponentInChildren<Animator>().enabled = true;
        yield return new WaitForSeconds(0.4f);
        sr.enabled = true;
        canvas.enabled = true;
        yield return new WaitForSeconds(1f);
        Destroy(born);
    }

    /// <summary>
    /// Lets the controller play the flagship line, frees the tile, marks isDestory, sends
    /// DestroyExp to AddTp, hides the flag and level badge, then plays the blast that destroys this
    /// GameObject. It passes side rather than Side, so a tempted troop reports its original side.
    /// </summary>
    public IEnumerator DeadShow()
    {
        if (unit.flagShip)
        {
            yield return StartCoroutine(battleCtrl.FlagShipFallSpeak(side));
        }
        battleCtrl.GetTile(point).troop = null;
        isDestory = true;
        battleCtrl.AddTp(side, DestroyExp);
        flagUnit.SetActive(false);
        for (int i = levelBack.childCount - 1; i >= 0; i--)
        {
            Destroy(levelBack.GetChild(i).gameObject);
        }
        yield return StartCoroutine(TroopDeadShow());
    }

    /// <summary>
    /// The blast prefab is a child, so Destroy(gameObject) removes it too.
    /// </summary>
    IEnumerator TroopDeadShow()//单位被摧毁
    {
        GameObject blust = Instantiate<GameObject>(Resources.Load("Prefabs/Battle/MapEffect/blustEffect") as GameObject);
        blust.transform.SetParent(transform, false);
        blust.GetComponentInChildren<Animator>().enabled = true;
        blust.transform.localPosition = new Vector3(0, 0.2f, 0);
        SoundController.Instance.PlaySound("Effect/Map/blust");
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        if (unit.flagShip)
        {
            yield return StartCoroutine(battleCtrl.FlagShipFall(side));
        }
        yield return new WaitForSeconds(0.4f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Mirrors DeadShow but marks isRetreat and sends nothing to AddTp.
    /// </summary>
    public IEnumerator DisapearShow()
    {
        if (unit.flagShip)
        {
            yield return StartCoroutine(battleCtrl.FlagShipFallSpeak(side));
        }
        battleCtrl.GetTile(point).troop = null;
        isRetreat = true;
        flagUnit.SetActive(false);
        for (int i = levelBack.childCount - 1; i >= 0; i--)
        {
            Destroy(levelBack.GetChild(i).gameObject);
        }
        yield return StartCoroutine(TroopDisapearShow());
    }

    /// <summary>
    /// Fades alpha from 250 to 25 in ten 0.05 s steps, resetting the colour to white, then destroys
    /// the object.
    /// </summary>
    IEnumerator TroopDisapearShow()//单位脱离战斗
    {
        SoundController.Instance.PlaySound("Effect/Map/disappear");
        StartCoroutine(TextAnim(2388));
        for (int i = 10; i > 0; i--)
        {
            int changeA = 25 * i;
            sr.color = new Color32(255, 255, 255, (byte)changeA);
            yield return new WaitForSeconds(0.05f);
        }

        if (unit.flagShip)
        {
            yield return StartCoroutine(battleCtrl.FlagShipFall(side));
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Ends the action and, if energy is not full, starts a refill of 2% of MaxEnergy without
    /// waiting: MaxEnergy 200 gives 4.
    /// </summary>
    public void Rest()
    {
        ActionOver();
        if (currentEnergy < MaxEnergy)
        {
            StartCoroutine(ChangeEn(0.02));
        }
    }

    /// <summary>
    /// Greys the sprite, stops the float animation, refreshes fog and the move range, and reveals
    /// diving troops on either side of any enemy contact.
    /// </summary>
    public void ActionOver()
    {
        actionOver = true;
        moveBackUp = null;
        sr.color = new Color(0.5f, 0.5f, 0.5f, 1);
        floatShow.enabled = false;

        battleCtrl.CheckFog();
        battleCtrl.ClearMoveRange();
        faceSelect.SetActive(false);

        // Only the four orthogonal neighbours count, and each is bounds-checked with CheckPoint
        // before GetTile.
        Point[] ps = new Point[] { point.Up, point.Down, point.Left, point.Right };
        for (int i = 0; i < 4; i++)
        {
            if (battleCtrl.CheckPoint(ps[i]))
            {
                MapTile tile = battleCtrl.GetTile(ps[i]);
                if (tile.troop != null && CheckEnemy(tile.troop))
                {
                    if (EffectListContain(TroopEffect.DIVING))//潜伏自己会因为贴住敌人而显示
                    {
                        StartCoroutine(RemoveDive());
                    }
                    if (tile.troop.EffectListContain(TroopEffect.DIVING))
                    {
                        StartCoroutine(tile.troop.RemoveDive());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the backup and the action flag, refills move and restores the full-colour sprite.
    /// </summary>
    public void ReActive()
    {
        moveBackUp = null;
        actionOver = false;
        floatShow.enabled = true;
        currentMove = MaxMove;
        sr.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Turn-end countdown: each effect loses one turn and is removed at 0 or less, walking
    /// backwards so removal is safe. Expiry of BETRAY or PARASITIC drops the temporary side and
    /// faction. Expiry of DOOM pans the camera here and costs 30 morale, which can cause a retreat
    /// unless ability 20 is present.
    /// </summary>
    public IEnumerator BuffPass()//回合结束的
    {
        bool coward = false;
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            TroopEffect eff = effectList[i];
            eff.time--;
            if (eff.time <= 0)
            {
                if (eff.effect.id == TroopEffect.PARASITIC || eff.effect.id == TroopEffect.BETRAY)//反抗 远程干扰 回合结束恢复友军身份
                {
                    tempSide = Sides.None;
                    tempFaction = 0;
                    battleCtrl.SetTroopSprite(this);
                }
                if (eff.effect.id == TroopEffect.DOOM)//临时过卡叶片
                {
                    coward = true;
                }
                effectList.Remove(eff);
            }
        }
        CheckBadBuff();

        if (coward)
        {
            yield return StartCoroutine(battleCtrl.MoveCam(BattleController.PointToPostion(point)));
            int beginMorale = currentMorale;
            currentMorale -= 30;
            if (currentMorale < 0)
            {
                currentMorale = 0;
            }
            yield return StartCoroutine(MoraleAnim(beginMorale, currentMorale, 2892));
            if (currentMorale <= 0)
            {
                if (unit.AblityIds.Contains(20))//不败猎手
                {
                    yield return StartCoroutine(TextAnim(508));
                }
                else
                {
                    yield return StartCoroutine(DisapearShow());
                }
            }
        }
    }

    /// <summary>
    /// An existing entry with the same effect gets the new time, whether longer or shorter, and
    /// nothing is added. Only a newly added entry triggers CheckBadBuff.
    /// </summary>
    public void AddEffect(TroopEffect troopEffect)
    {
        bool cover = false;
        foreach (TroopEffect eff in effectList)
        {
            if (eff.effect == troopEffect.effect)
            {
                cover = true;
                eff.time = troopEffect.time;
            }
        }
        if (!cover)
        {
            effectList.Add(troopEffect);
            CheckBadBuff();
        }
    }

    #endregion

    #region 指令方法

    /// <summary>
    /// DIVING lasts 100 turns unless RemoveDive takes it away. Player-side troops stay visible with
    /// the fade pulse; other troops are hidden at once. The sound and label play only on a
    /// discovered tile, and the action ends either way.
    /// </summary>
    public IEnumerator Dive()
    {
        AddEffect(new TroopEffect(TroopEffect.DIVING, 100));
        if (Side == Sides.Player || Side == Sides.PlayerAid)
        {
            diveShow = true;
            diveTime = 0;
        }
        else
        {
            sr.enabled = false;
            canvas.enabled = false;
        }

        if (battleCtrl.GetTile(point).discover)
        {
            SoundController.Instance.PlaySound("Effect/Map/stealth");
            yield return StartCoroutine(TextAnim(489));
        }
        ActionOver();
    }

    /// <summary>
    /// Removes the first DIVING entry only. Player-side troops stop the pulse and return to full
    /// opacity; other troops fade back in through RemoveDiveShow.
    /// </summary>
    public IEnumerator RemoveDive()
    {
        for (int i = effectList.Count - 1; i >= 0; i--)
        {
            TroopEffect eff = effectList[i];
            if (eff.effect.id == TroopEffect.DIVING)
            {
                effectList.Remove(eff);
                if (Side == Sides.Player || Side == Sides.PlayerAid)
                {
                    diveShow = false;
                    diveTime = 0;
                    material.SetFloat("_SpriteFade", 1);
                    SoundController.Instance.PlaySound("Effect/Map/stealthShow");
                    yield return StartCoroutine(TextAnim(2238));
                }
                else
                {
                    yield return StartCoroutine(RemoveDiveShow());
                }
                break;
            }
        }
    }

    /// <summary>
    /// Re-enables the sprite and ramps _SpriteFade from 0.5 toward 1 over ten 0.05 s steps. It
    /// reapplies the sprite, re-greys it if the action is over, and enables the canvas only after
    /// the label.
    /// </summary>
    private IEnumerator RemoveDiveShow()
    {
        sr.enabled = true;
        material.SetFloat("_SpriteFade", 0.5f);
        for (int i = 0; i < 10; i++)
        {
            material.SetFloat("_SpriteFade", 0.5f + i * 0.05f);
            yield return new WaitForSeconds(0.05f);
        }
        material.SetFloat("_SpriteFade", 1);
        SoundController.Instance.PlaySound("Effect/Map/stealthShow");
        battleCtrl.SetTroopSprite(this);
        if (actionOver)
        {
            sr.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        yield return StartCoroutine(TextAnim(2238));
        canvas.enabled = true;
    }

    /// <summary>
    /// Call before a move so LoadBackUp can restore position, facing, move points and energy.
    /// </summary>
    public void SaveBackUp()
    {
        moveBackUp = new MoveBackUp(point, dir, currentMove, currentEnergy);
    }
    /// <summary>
    /// Undoes a move: restores the saved values, moves tile ownership back, and snaps the position
    /// and sort order. The backup is then cleared so it cannot be applied twice.
    /// </summary>
    public void LoadBackUp()
    {
        if (moveBackUp != null)
        {
            battleCtrl.GetTile(point).troop = null;
            point = moveBackUp.point;
            dir = moveBackUp.dir;
            currentMove = moveBackUp.move;
            currentEnergy = moveBackUp.energy;
            moveBackUp = null;
            battleCtrl.GetTile(point).troop = this;
            battleCtrl.SetTroopSprite(this);
            transform.localPosition = BattleController.PointToPostion(point);
            SortingOrder();
        }
    }

    /// <summary>
    /// The action ends before the scan, so reveals happen with the troop already greyed.
    /// </summary>
    public IEnumerator Radar()
    {
        ActionOver();
        battleCtrl.ClearMoveRange();
        yield return StartCoroutine(RadarShow());
    }

    /// <summary>
    /// Spends ability 7's energy and reveals diving enemies within Informations.radarRange one at a
    /// time, waiting for each reveal.
    /// </summary>
    IEnumerator RadarShow()
    {
        int beginEn = currentEnergy;
        UnitAbility radar = Informations.Instance.GetUnitAbility(7);
        currentEnergy -= radar.energy;
        StartCoroutine(EnergyAnim(beginEn, currentEnergy, radar.name));

        GameObject go = Instantiate<GameObject>(Resources.Load("Prefabs/Battle/MapEffect/scoutEffect") as GameObject);
        go.transform.SetParent(transform, false);
        go.transform.localPosition = new Vector3(0, -0.12f, 0);
        go.GetComponentInChildren<Animator>().enabled = true;
        SoundController.Instance.PlaySound("Effect/Map/radar");
        yield return new WaitForSeconds(0.1f);

        List<Point> ps = battleCtrl.GetCircle(point, Informations.radarRange, false);
        foreach (Point p in ps)
        {
            MapTile tile = battleCtrl.GetTile(p);
            if (tile.troop != null && CheckEnemy(tile.troop) && tile.troop.EffectListContain(TroopEffect.DIVING))//潜伏
            {
                yield return StartCoroutine(tile.troop.RemoveDive());
            }
        }

        yield return new WaitForSeconds(0.4f);
        Destroy(go);
    }

    /// <summary>
    /// Effect 18 for three turns is what CheckHit tests to let ability 1 weapons always hit.
    /// </summary>
    public IEnumerator Focus()
    {
        battleCtrl.ClearMoveRange();
        int beginEn = currentEnergy;
        UnitAbility focus = Informations.Instance.GetUnitAbility(8);
        currentEnergy -= focus.energy;
        StartCoroutine(EnergyAnim(beginEn, currentEnergy, focus.name));

        SoundController.Instance.PlaySound("Effect/Map/radar");
        AddEffect(new TroopEffect(18, 3));
        yield return new WaitForSeconds(0.1f);
        ActionOver();
    }

    /// <summary>
    /// Cleans bad effects from troops on the same effective Side within the ability's effectRange,
    /// skipping points CheckPoint rejects. actionExp is overwritten, not summed, so the experience
    /// equals one action's worth however many troops are cleansed.
    /// </summary>
    public IEnumerator Overhaul()
    {
        battleCtrl.ClearMoveRange();
        int beginEn = currentEnergy;
        UnitAbility overhaul = Informations.Instance.GetUnitAbility(21);
        currentEnergy -= overhaul.energy;
        StartCoroutine(EnergyAnim(beginEn, currentEnergy, overhaul.name));

        SoundController.Instance.PlaySound("Effect/Map/radar");

        yield return new WaitForSeconds(0.1f);

        List<Point> ps = battleCtrl.GetCircle(point, overhaul.effectRange, true);
        int actionExp = 0;
        foreach (Point p in ps)
        {
            if(battleCtrl.CheckPoint(p))
            {
                MapTile tile = battleCtrl.GetTile(p);
                if (tile.troop != null && tile.troop.Side == Side)
                {
                    Troop target = tile.troop;
                    bool cleanEffect = false;
                    for (int i = target.effectList.Count - 1; i >= 0; i--)
                    {
                        TroopEffect eff = target.effectList[i];
                        if (eff.effect.badEffect)//解除debuff
                        {
                            target.effectList.Remove(eff);
                            cleanEffect = true;
                        }
                    }
                    if (cleanEffect)
                    {
                        target.CheckBadBuff();
                        yield return StartCoroutine(target.TextAnim(491));
                        actionExp = unit.GetActionExp(overhaul.energy);
                    }
                }
            }
        }
        if(actionExp > 0)
        {
            yield return StartCoroutine(CheckLevelUp(actionExp));
        }
        ActionOver();
    }

    #endregion

    #region 故障

    /// <summary>
    /// Non-Organism units have a 3% chance per attack, 3 of the 100 rolls, to get effect 6 for slot
    /// 0 or effect 7 for slot 1, lasting three turns.
    /// </summary>
    IEnumerator CheckWeaponFault(int num)
    {
        if (!unit.Organism)
        {
            if (Random.Range(0, 100) < 3)
            {
                if (num == 0)
                {
                    AddEffect(new TroopEffect(6, 3));
                    yield return StartCoroutine(TextAnim(1658));
                }
                else if (num == 1)
                {
                    AddEffect(new TroopEffect(7, 3));
                    yield return StartCoroutine(TextAnim(1659));
                }
            }
        }
    }

    /// <summary>
    /// Field faults hit the shield's owner: shield 21 at 10%, and shields 22 and 23 at 15%. Faction
    /// 1 with policy 27 is exempt for shield 22.
    /// </summary>
    IEnumerator CheckFieldFault()
    {
        if (Shield != null)
        {
            if (Shield.id == 21)
            {
                if (Random.Range(0, 100) < 10)
                {
                    AddEffect(new TroopEffect(TroopEffect.BARRIER, 3));
                    yield return StartCoroutine(TextAnim(1660));
                }
            }
            else if (Shield.id == 22)
            {
                if (!(Faction == 1 && Informations.Instance.GetFaction(Faction).policyStatus[27].learned == 2))
                {
                    if (Random.Range(0, 100) < 15)
                    {
                        AddEffect(new TroopEffect(TroopEffect.BEEM_FIELD, 3));
                        yield return StartCoroutine(TextAnim(1661));
                    }
                }
            }
            else if (Shield.id == 23)
            {
                if (Random.Range(0, 100) < 15)
                {
                    AddEffect(new TroopEffect(TroopEffect.MAGNETIC_FIELD, 3));
                    yield return StartCoroutine(TextAnim(1662));
                }
            }
        }
    }

    /// <summary>
    /// 3% thruster fault for non-Organism units other than type 5.
    /// </summary>
    IEnumerator CheckThrusterFail()
    {
        if (!unit.Organism && unit.Type != 5)
        {
            if (Random.Range(0, 100) < 3)
            {
                AddEffect(new TroopEffect(4, 3));
                yield return StartCoroutine(TextAnim(1656));
            }
        }
    }

    /// <summary>
    /// 3% chance for non-Organism units to gain NuclearHit for three turns, which TurnCheck then
    /// burns at 100 armour per turn.
    /// </summary>
    IEnumerator CheckOnFire()
    {
        if (!unit.Organism)
        {
            if (Random.Range(0, 100) < 3)
            {
                AddEffect(new TroopEffect(TroopEffectType.NuclearHit, 3));
                yield return StartCoroutine(TextAnim(1653));
            }
        }
    }

    /// <summary>
    /// Only Organism units roll this 3% chance for effect 12.
    /// </summary>
    IEnumerator CheckCripple()
    {
        if (unit.Organism)
        {
            if (Random.Range(0, 100) < 3)
            {
                AddEffect(new TroopEffect(12, 3));
                yield return StartCoroutine(TextAnim(1664));
            }
        }
    }

    #endregion

    #region 提瓦特EX状态额外功能

    /// <summary>
    /// Big-weapon hit applied to this troop, with attack as the source. Armour and morale drop
    /// immediately and the hit jolt plays, then the attacker gains experience if it is still
    /// present and is not this troop. The usual destroyed, retreated or standing branches follow,
    /// and survivors keep burning through NuclearHit.
    /// </summary>
    public IEnumerator BeNucleared(Troop attack)//受到核弹攻击的效果
    {
        int newExp = 0;

        int beginPower = currentPower;
        int beginMorale = currentMorale;

        // Weapon slot 1 replaces the damage only when its ability id is 3 or 5; otherwise slot 0's
        // base damage is used. The random factor then scales the damage by 0.8 to 1.2, so 500
        // becomes 400 to 600, with no MaxPower cap.
        int damage = attack.Weapons[0].ability.damage;
        if (attack.Weapons[1] != null)
        {
            if (attack.Weapons[1].ability.id == 3 || attack.Weapons[1].ability.id == 5)
            {
                damage = attack.Weapons[1].ability.damage;//主武器不是核弹的情况下，副武器核弹的伤害不会减少
            }
        }
        damage = (int)(damage * Random.Range(0.8f, 1.2f));
        currentPower -= damage;
        if (currentPower < 0)
        {
            currentPower = 0;
        }

        if (unit.Faction != 15 || Informations.Instance.GetFaction(unit.Faction).policyStatus[0].learned != 2)
        {
            currentMorale -= Informations.nuclearHitMorale;//被命中士气降低
        }
        if (currentMorale < 0)
        {
            currentMorale = 0;
        }

        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2384);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        float hitY = sr.transform.localPosition.y;
        switch (dir)
        {
            case Directions.West:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.North:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.East:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.South:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
        }
        sr.transform.MoveToLocal(new Vector3(0, hitY, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        yield return StartCoroutine(PowerMoraleAnim(beginPower, currentPower, beginMorale, currentMorale, 0));
        // No experience is given for hitting oneself or when the attacker is gone.
        if (this != attack && !attack.isDestory && !attack.isRetreat)
        {
            newExp += attack.unit.GetDamageExp(damage);
        }

        int stamp = CheckDead();
        if (stamp == 1)
        {
            if (EffectListContain(TroopEffect.AUTISM))//存在免死效果
            {
                if (!attack.isDestory && !attack.isRetreat)
                {
                    yield return StartCoroutine(attack.CheckLevelUp(newExp));
                }
                currentPower = 1;
                yield return StartCoroutine(TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                if (this != attack)
                {
                    attack.killTroops.Add(this);
                    if (!attack.isDestory && !attack.isRetreat)
                    {
                        newExp += attack.unit.GetKillExp(this);
                    }
                }
                if (!attack.isDestory && !attack.isRetreat)
                {
                    yield return StartCoroutine(attack.CheckLevelUp(newExp));
                }
                yield return StartCoroutine(DeadShow());

            }
        }
        else if (stamp == 2)
        {
            if (!attack.isDestory && !attack.isRetreat)
            {
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
            }
            // Ability 20 keeps the troop on the board, and it still catches fire.
            if (unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(TextAnim(508));
                AddEffect(new TroopEffect(TroopEffectType.NuclearHit, 3));
                yield return StartCoroutine(PowerAnim(beginPower, currentPower, 1653));
            }
            else
            {
                yield return StartCoroutine(DisapearShow());
            }
        }
        else
        {
            if (!attack.isDestory && !attack.isRetreat)
            {
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
            }
            AddEffect(new TroopEffect(TroopEffectType.NuclearHit, 3));
            yield return StartCoroutine(PowerAnim(beginPower, currentPower, 1653));
        }

    }

    /// <summary>
    /// Same flow as BeNucleared, using slot 1 ability id 4 and the black-hole morale loss; no
    /// effect is left behind.
    /// </summary>
    public IEnumerator BeBlackHole(Troop attack)//受到黑洞攻击的效果
    {
        int newExp = 0;

        int beginPower = currentPower;
        int beginMorale = currentMorale;

        int damage = attack.Weapons[0].ability.damage;
        if (attack.Weapons[1] != null)
        {
            if (attack.Weapons[1].ability.id == 4)
            {
                damage = attack.Weapons[1].ability.damage;//主武器不是黑洞的情况下，副武器黑洞的伤害不会减少
            }
        }
        damage = (int)(damage * Random.Range(0.8f, 1.2f));
        currentPower -= damage;
        if (currentPower < 0)
        {
            currentPower = 0;
        }

        if (unit.Faction != 15 || Informations.Instance.GetFaction(unit.Faction).policyStatus[0].learned != 2)
        {
            currentMorale -= Informations.blackHoleHitMorale;//被命中士气降低
        }
        if (currentMorale < 0)
        {
            currentMorale = 0;
        }

        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2382);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        float hitY = sr.transform.localPosition.y;
        switch (dir)
        {
            case Directions.West:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.North:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.East:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.South:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
        }
        sr.transform.MoveToLocal(new Vector3(0, hitY, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        yield return StartCoroutine(PowerMoraleAnim(beginPower, currentPower, beginMorale, currentMorale, 0));
        if (this != attack && !attack.isDestory && !attack.isRetreat)
        {
            newExp += attack.unit.GetDamageExp(damage);
        }
        int stamp = CheckDead();
        if (stamp == 1)
        {
            if (EffectListContain(TroopEffect.AUTISM))//存在免死效果
            {
                if (!attack.isDestory && !attack.isRetreat)
                {
                    yield return StartCoroutine(attack.CheckLevelUp(newExp));
                }
                currentPower = 1;
                yield return StartCoroutine(TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {

                if (this != attack)
                {
                    attack.killTroops.Add(this);
                    if (!attack.isDestory && !attack.isRetreat)
                    {
                        newExp += attack.unit.GetKillExp(this);
                    }
                }
                if (!attack.isDestory && !attack.isRetreat)
                {
                    yield return StartCoroutine(attack.CheckLevelUp(newExp));
                }
                yield return StartCoroutine(DeadShow());
            }
        }
        else if (stamp == 2)
        {
            if (!attack.isDestory && !attack.isRetreat)
            {
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
            }
            if (unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(TextAnim(508));
            }
            else
            {
                yield return StartCoroutine(DisapearShow());
            }
        }
        else
        {
            if (!attack.isDestory && !attack.isRetreat)
            {
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
            }
        }
    }

    /// <summary>
    /// Same flow for slot 1 ability id 2 with the star-killer morale loss. Here the kill record and
    /// CheckLevelUp run without the attacker-state and self checks used by BeNucleared; only the
    /// damage experience above is guarded.
    /// </summary>
    public IEnumerator BeStarKiller(Troop attack)//受到恒星破坏者攻击的效果
    {
        int newExp = 0;

        int beginPower = currentPower;
        int beginMorale = currentMorale;

        int damage = attack.Weapons[0].ability.damage;
        if (attack.Weapons[1] != null)
        {
            if (attack.Weapons[1].ability.id == 2)
            {
                damage = attack.Weapons[1].ability.damage;//主武器不是恒星破坏者的情况下，副武器恒星破坏者的伤害不会减少
            }
        }
        damage = (int)(damage * Random.Range(0.8f, 1.2f));
        currentPower -= damage;
        if (currentPower < 0)
        {
            currentPower = 0;
        }
        if (unit.Faction != 15 || Informations.Instance.GetFaction(unit.Faction).policyStatus[0].learned != 2)
        {
            currentMorale -= Informations.StarKillerHitMorale;//被命中士气降低
        }
        if (currentMorale < 0)
        {
            currentMorale = 0;
        }

        effectNameText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 64);
        effectNameText.text = LanguageCollect.Instance.GetMenuName(2362);
        effectNameText.GetComponent<RectTransform>().AnchorTo(new Vector2(0, 80), 0.5f);
        float hitY = sr.transform.localPosition.y;
        switch (dir)
        {
            case Directions.West:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.North:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY - 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.East:
                sr.transform.MoveToLocal(new Vector3(-0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
            case Directions.South:
                sr.transform.MoveToLocal(new Vector3(0.1f, hitY + 0.05f, sr.transform.localPosition.z), 0.05f);
                yield return new WaitForSeconds(0.15f);
                break;
        }
        sr.transform.MoveToLocal(new Vector3(0, hitY, sr.transform.localPosition.z), 0.1f);
        yield return new WaitForSeconds(0.15f);
        yield return StartCoroutine(PowerMoraleAnim(beginPower, currentPower, beginMorale, currentMorale, 0));
        if (this != attack && !attack.isDestory && !attack.isRetreat)
        {
            newExp += attack.unit.GetDamageExp(damage);
        }

        int stamp = CheckDead();
        if (stamp == 1)
        {
            if (EffectListContain(TroopEffect.AUTISM))//存在免死效果
            {
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
                currentPower = 1;
                yield return StartCoroutine(TextAnim(Informations.Instance.GetUnitEffect(TroopEffect.AUTISM).name));
            }
            else
            {
                attack.killTroops.Add(this);
                newExp += attack.unit.GetKillExp(this);
                yield return StartCoroutine(attack.CheckLevelUp(newExp));
                yield return StartCoroutine(DeadShow());
            }
        }
        else if (stamp == 2)
        {
            yield return StartCoroutine(attack.CheckLevelUp(newExp));
            if (unit.AblityIds.Contains(20))//不败猎手
            {
                yield return StartCoroutine(TextAnim(508));
            }
            else
            {
                yield return StartCoroutine(DisapearShow());
            }
        }
        else
        {
            yield return StartCoroutine(attack.CheckLevelUp(newExp));
        }
    }

    #endregion

    #region 变色动画

    /// <summary>
    /// Sets the fire, poison or warning flag for each bad effect found, with warning covering every
    /// other bad effect. Flags are never cleared one at a time: they stay set until no bad effect
    /// remains, when all three reset, the timer restarts and the tint returns to black. When no
    /// material is cached, that reset is skipped.
    /// </summary>
    public void CheckBadBuff()
    {
        bool exist = false;
        foreach (TroopEffect eff in effectList)
        {
            if (eff.effect.badEffect)
            {
                exist = true;
                if (eff.effect.id == TroopEffectType.NuclearHit)//起火
                {
                    onFireShow = true;
                }
                else if (eff.effect.id == TroopEffectType.Corrosion)//中毒
                {
                    poisonShow = true;
                }
                else
                {
                    warningShow = true;
                }
            }
        }
        if (!exist && material)
        {
            poisonShow = false;
            onFireShow = false;
            warningShow = false;
            badEffectTime = 0;
            material.SetColor("_ColorRGBA_Color_1", Color.black);
        }
    }

    #endregion

    #region 辅助判断

    /// <summary>
    /// Uses effective sides. A player or player-aid troop treats enemy and enemy-aid troops as
    /// hostile; any other side, None included, treats player and player-aid troops as hostile.
    /// </summary>
    public bool CheckEnemy(Troop target)//跟target是不是敌方
    {
        if (Side == Sides.Player || Side == Sides.PlayerAid)
        {
            if (target.Side == Sides.Enemy || target.Side == Sides.EnemyAid)
            {
                return true;
            }
        }
        else
        {
            if (target.Side == Sides.Player || target.Side == Sides.PlayerAid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Base 15 plus faction, talent and effect modifiers, plus up to 15 for missing armour using
    /// integer division: a target at 100 of 400 adds 15 - 3 = 12. Limit 1, 3 and 5 targets subtract
    /// 15, 10 and 5. Negative results become 0, and there is no upper clamp.
    /// </summary>
    public int GetAssassinRate(Troop target)
    {
        int chance = 15;
        if (target.Faction == 2 && Informations.Instance.GetFaction(target.Faction).policyStatus[19].learned == 2)//联邦-暗杀率-10%
        {
            chance -= 10;
        }
        if (Faction == 8 && Informations.Instance.GetFaction(Faction).policyStatus[29].learned == 2)//飞蝗-暗杀率+10%
        {
            chance += 10;
        }
        if (Faction == 12 && Informations.Instance.GetFaction(Faction).policyStatus[29].learned == 2)//穆斯佩-暗杀率+10%
        {
            chance += 10;
        }
        if (unit.Commander != null && unit.Commander.talent == 39)//解放军天赋-暗杀率+10%
        {
            chance += 10;
        }
        if (EffectListContain(TroopEffect.KEYENCHER))//影壳-暗杀概率+20%
        {
            chance += 20;
        }

        int diff = 15 - (target.currentPower * 15 / target.MaxPower);
        chance += diff;

        if (target.unit.Limit == 1)//改良型
        {
            chance -= 15;
        }
        else if (target.unit.Limit == 3)//最终型
        {
            chance -= 10;
        }
        else if (target.unit.Limit == 5)//底层型
        {
            chance -= 5;
        }

        if (chance < 0)
        {
            chance = 0;
        }
        return chance;
    }

    /// <summary>
    /// MOBILIZE returns 100 outright. Otherwise the rate is base 20 plus modifiers, plus up to 20
    /// for lost morale: morale 30 of 100 adds 20 - 6 = 14. The Limit penalties match
    /// GetAssassinRate.
    /// </summary>
    public int GetTemptRate(Troop target)
    {
        if (EffectListContain(TroopEffect.MOBILIZE))//洗脑装置-必定成功
        {
            return 100;
        }

        int chance = 20;
        if (Faction == 9 && Informations.Instance.GetFaction(Faction).policyStatus[23].learned == 2)//虫族-引诱概率+10%
        {
            chance += 10;
        }
        if (Faction == 12 && Informations.Instance.GetFaction(Faction).policyStatus[27].learned == 2)//穆斯佩-引诱概率+10%
        {
            chance += 10;
        }
        if (unit.Commander != null && unit.Commander.talent == 40)//巴哈姆特天赋-引诱成功概率+15%
        {
            chance += 15;
        }

        int diff = 20 - (target.currentMorale * 20 / target.MaxMorale);
        chance += diff;

        if (target.unit.Limit == 1)//改良型
        {
            chance -= 15;
        }
        else if (target.unit.Limit == 3)//最终型
        {
            chance -= 10;
        }
        else if (target.unit.Limit == 5)//底层型
        {
            chance -= 5;
        }

        if (chance < 0)
        {
            chance = 0;
        }
        return chance;
    }
    #endregion
    #region 单位转移

    /// <summary>
    /// Teleports to p. The troop fades out over ten 0.05 s steps keeping its tint, then tile
    /// ownership and position move and full alpha returns. For the player's faction the camera pans
    /// and fog refreshes. A discovered destination replays the spawn effect, and enemy visibility
    /// is rechecked.
    /// </summary>
    public IEnumerator TroopTransfer(Point p)//单位转移
    {
        float srR = sr.color.r;
        float srG = sr.color.g;
        float srB = sr.color.b;
        // Channels are converted as value times 256 minus 1, so 0.5 becomes 127 and 1 becomes 255.
        byte srR32 = (byte)(srR * 256 - 1);
        byte srG32 = (byte)(srG * 256 - 1);
        byte srB32 = (byte)(srB * 256 - 1);
        for (int i = 10; i > 0; i--)
        {
            int changeA = 25 * i;
            sr.color = new Color32(srR32, srG32, srB32, (byte)changeA);
            yield return new WaitForSeconds(0.05f);
        }

        battleCtrl.GetTile(point).troop = null;
        point = p;
        battleCtrl.GetTile(p).troop = this;
        transform.localPosition = BattleController.PointToPostion(p);
        sr.color = new Color(srR, srG, srB, 1);
        if (Faction == Controller.playFaction)
        {
            yield return StartCoroutine(battleCtrl.MoveCam(BattleController.PointToPostion(p)));
            battleCtrl.CheckFog();
        }
        if (battleCtrl.GetTile(p).discover)
        {
            yield return StartCoroutine(TroopBornShow());
        }

        CheckEnemyVisible(false);
    }
    #endregion
}
