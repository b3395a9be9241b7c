/*
 * Plays the battle animations for one defending unit: it enters from the right, stands in place,
 * and plays how each attacking weapon id strikes it, ending in a death sequence when the hit kills
 * it. Awake starts the engine-fire and body animators and freezes the break-apart parts, which
 * only the death branch of EnemyHit switches back on. EnemyHit picks one random hit point and
 * parents a projectile, melee soldier or ship prefab to it according to enemyWeapon.id, timing the
 * body's "hit" and "move" states with waits. HitEffect, HitEffectBig, DeadEffect and DeadBlust
 * spawn short explosion prefabs that FightController.SelfDestroy removes. Attack only yields once,
 * so this unit animates the receiving side alone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TransformAnimation;
public class FightUnit76 : MonoBehaviour,IFightUnit
{
    /// <summary>
    /// Anchors where every incoming effect is parented. Each hit picks one with Random.Range(0,
    /// Length), so the array needs at least one entry: with zero entries the range gives 0 and the
    /// index lookup throws.
    /// </summary>
    public Transform [] hitPoints;
    /// <summary>
    /// Animators for parts that move only on death. Awake disables them, and the dead branch of
    /// EnemyHit enables each one and plays "hurt".
    /// </summary>
    public Animator [] breakPart;
    /// <summary>
    /// Engine-fire animators. Move, Stand and EnemyHit each replay "lastFire" on every entry so the
    /// flames keep running whichever entry point is used.
    /// </summary>
    public Animator [] lastFire;
    /// <summary>
    /// Body animator, switched among the "move", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Set by SetTroop and read there to pick the body colour.
    /// </summary>
    Troop troop;
    /// <summary>
    /// Tinted with the troop's faction through its SwapColor component in SetTroop.
    /// </summary>
    public SpriteRenderer body;
    /*
     1 长矛,
     2 大刀兵, 
     3 斧头兵, 
     4 长枪兵, 
     5 长剑兵, 
     6 投石车, 
     7 床弩, 
     8冲车, 
     9 火炮, 
     10 沼泽炮 
     11   长枪重步兵  
     12 斧头重步兵 
     13 长枪重步兵 
     14 匕首重步兵 
     15 戟重步兵 
     16 击剑重步兵 
     17 泰坦 
     18 波浪推进舰 
     19 冲撞舰 
    20 巨钻战舰 
    */ 
    Vector3 beginPoint =new Vector3(6.0f,-0.1f,0.0f);
    /// <summary>
    /// Resting local position. Move snaps the unit to beginPoint, 6 units further right on x, and
    /// slides it here.
    /// </summary>
    Vector3 standPoint =new Vector3(0.0f,-0.1f,0.0f);
    /// <summary>
    /// Resets the animator switches so a new instance starts with flames and body animating and the
    /// break parts frozen until a death enables them.
    /// </summary>
    void Awake()
    {
        for(int i=0;i<lastFire.Length;i++){
            lastFire[i].enabled=true;
        }
        commonAnim.enabled=true;
        for(int i=0;i<breakPart.Length;i++){
            breakPart[i].enabled=false;
        }
    }
    /// <summary>
    /// Entry animation. The one-second wait equals the one-second linear tween, so a caller that
    /// yields on Move resumes once the unit has reached standPoint.
    /// </summary>
    public IEnumerator Move(){
        for(int i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        // Set before the tween starts so the slide always begins at beginPoint, whatever position
        // the object had.
        this.transform.localPosition=beginPoint;
        commonAnim.Play("move");
        this.transform.MoveToLocal(standPoint,1.0f,EasingEquations.Linear);
        yield return new WaitForSeconds(1.0f);
    }
    /// <summary>
    /// Places the unit at standPoint at once, with no tween, and gives up one frame so it can be
    /// yielded on like Move.
    /// </summary>
    public IEnumerator Stand(){ 
        for(int i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        commonAnim.Play("move");
        this.transform.localPosition=standPoint;
        yield return 0;   
    }
    /// <summary>
    /// Plays nothing and yields one frame, so callers can still yield on it through IFightUnit.
    /// </summary>
    public IEnumerator Attack(int weaponOrder){
         yield return 0;
    } 
    /// <summary>
    /// Plays one incoming strike and, when dead is true, the death sequence. How long the caller
    /// waits depends on the branch. Case 1 takes 0.1 + 0.3 = 0.4 s, cases 6 to 9 take 0.5 + 0.3 =
    /// 0.8 s, and case 11 takes 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s. A kill adds 1.5 s for ActiveFalse.
    /// Soldiers and ships are still retreating when it returns.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){ 
       
        for(int i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        commonAnim.Play("move");
        // Faction values above 16 fall back to 0 before reaching the melee soldiers' SwapColor, so
        // 17 becomes 0 while 16 stays 16. The ship cases pass the raw troop to SetTroop instead.
        int faction = enemy.Faction;
        if(faction>16){
            faction=0;
        }
        // One hit point per call. All effects of the chosen case and the death blast share it.
        Transform  hitPoint = hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)];
        // Ids with no case here, such as 2 to 5 or 18, play no strike and go straight to the death
        // check.
        switch(enemyWeapon.id){
            // An in-place effect with no travel. The spark effect is started in the same frame,
            // and the body reacts 0.1 s later.
            case 1:    //长矛
                GameObject spear = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                spear.transform.SetParent(hitPoint,false);
                spear.transform.localScale = new Vector3(1f,1f,1f);
                spear.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                // Started after the 0.1 s wait, so the beam prefab lives about 1.1 s from spawn.
                StartCoroutine(FightController.SelfDestroy(spear,1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // Returns to "move" even on a kill. The dead branch after the switch then replaces
                // it with "dead".
                commonAnim.Play("move");
                break;
            // Cases 6 to 9 share one pattern. A mirrored shell starts 10 units left of the hit
            // point, flies linearly for 0.5 s to a random x just left of it, then the spark effect
            // starts and the shell is destroyed.
            case 6: //投石车
                GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint,false);
                cannon.transform.localScale = new Vector3(-1f,1f,1f);
                // The landing x falls in [-1.2, -1]. The same y jitter of up to 0.1 is used for
                // the start and end, so the flight stays horizontal.
                float cannonX = UnityEngine.Random.Range(-1.2f,-1f);
                float cannonY = UnityEngine.Random.Range(-0.1f,0.1f);
                cannon.transform.localPosition = new Vector3(-10f,cannonY,0f);
                cannon.transform.MoveToLocal(new Vector3(cannonX,cannonY,0f),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Destroyed directly because the 0.5 s tween has just finished, so no lingering is
                // needed.
                Destroy(cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 7: //床弩
                // Unlike the other shells, this prefab plays its own "fly" animation and lands
                // closer, with x in [-0.6, -0.4].
                GameObject missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint,false);
                missle.transform.localScale = new Vector3(-1f,1f,1f);
                float misslex = UnityEngine.Random.Range(-0.6f,-0.4f);
                float missley = UnityEngine.Random.Range(-0.1f,0.1f);
                missle.transform.localPosition = new Vector3(-10f,missley,0f);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(misslex,missley,0f),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 8: //攻城车
                // Same flight as case 6, with its own prefab and the same landing range of [-1.2,
                // -1].
                GameObject fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint,false);
                fort.transform.localScale = new Vector3(-1f,1f,1f);
                float fortx = UnityEngine.Random.Range(-1.2f,-1f);
                float forty = UnityEngine.Random.Range(-0.1f,0.1f);
                fort.transform.localPosition = new Vector3(-10f,forty,0f);
                fort.transform.MoveToLocal(new Vector3(fortx,forty,0f),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 9: //炮弹
                // Same flight as case 6, with its own prefab.
                GameObject rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint,false);
                rail.transform.localScale = new Vector3(-1f,1f,1f);
                float railx = UnityEngine.Random.Range(-1.2f,-1f);
                float raily = UnityEngine.Random.Range(-0.1f,0.1f);
                rail.transform.localPosition = new Vector3(-10f,raily,0f);
                rail.transform.MoveToLocal(new Vector3(railx,raily,0f),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy(rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 10: //浪涌炮
                // Same in-place pattern as case 1, with its own prefab and sound, and destroyed 1
                // s after the 0.1 s wait.
                GameObject wave = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                wave.transform.SetParent(hitPoint,false);
                wave.transform.localScale = new Vector3(1f,1f,1f);
                wave.GetComponent<Animator>().Play("hit");
                SoundController.Instance.PlaySound("Effect/Fight/wave");
                StartCoroutine(HitEffect(hitPoint));
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(FightController.SelfDestroy(wave,1f));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("move");
                break;
            case 11://长枪
                // Cases 11 to 17 load a soldier prefab named by the attacker's Mold, so Mold 11
                // loads ".../CloseSoldiers/unit11". Each soldier is mirrored with a negative x
                // scale, tinted with the clamped faction, and run from x = -7 to a random stop. It
                // then attacks, turns and runs back.
                string bladeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladeSoldierPath));
                bladeSoldier.transform.SetParent(hitPoint,false);
                bladeSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // The stop point varies by case. Here it is [-0.5, -0.3]; the halberd uses [-1.3,
                // -1.0] and the titan [-1.5, -1.3].
                float lbChopX = UnityEngine.Random.Range(-0.5f,-0.3f);
                float lbChopY = 0.0f;
                // A z of -0.01 is kept on every position of the run, so depth stays fixed while
                // the soldier moves.
                bladeSoldier.transform.localPosition = new Vector3(-7f,lbChopY,-0.01f);
                // The soldier's Animator sits on its first child rather than the root, so each
                // soldier prefab must keep it at child 0.
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(lbChopX,lbChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                // The impact lands 0.4 s after the attack animation starts. Cases 12, 15 and 16
                // use 0.3 s here and hold "hit" for 0.4 s instead, so each total is still 0.7 s.
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // On a kill the body stays in "hit" rather than going back to "move", and the
                // death branch switches it to "dead" after this case ends.
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                // A positive x scale turns the soldier round to face its start point before it
                // retreats.
                bladeSoldier.transform.localScale = new Vector3(1f,1f,1f);
                bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7f,lbChopY,-0.01f),0.8f,EasingEquations.Linear);
                // The retreat and SelfDestroy both last 0.8 s, so the soldier is removed as it
                // reaches x = -7. EnemyHit does not wait for this and continues into death
                // handling while the soldier runs off.
                StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.8f));
                break;
            case 12://斧头
                // Same run as case 11, with the blade sound and a stop x in [-0.6, -0.45].
                string axeSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(axeSoldierPath));
                axeSoldier.transform.SetParent(hitPoint,false);
                axeSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axeChopX = UnityEngine.Random.Range(-0.6f,-0.45f);
                float axeChopY = 0.0f;
                axeSoldier.transform.localPosition = new Vector3(-7f,axeChopY,-0.01f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeChopX,axeChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(1f,1f,1f);
                axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7f,axeChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(axeSoldier,0.8f));
                break;
            case 13://长枪
                // Same run as case 11, with the blade sound and a stop x in [-0.7, -0.5].
                string spearSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearSoldierPath));
                spearSoldier.transform.SetParent(hitPoint,false);
                spearSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                float spearChopX = UnityEngine.Random.Range(-0.7f,-0.5f);
                float spearChopY = 0.0f;
                spearSoldier.transform.localPosition = new Vector3(-7f,spearChopY,-0.01f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearChopX,spearChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                spearSoldier.transform.localScale = new Vector3(1f,1f,1f);
                spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7f,spearChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(spearSoldier,0.8f));
                break;
            case 14://匕首
                // Same run as case 11, with the blade sound and a stop x in [-0.65, -0.5].
                string daggerSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerSoldierPath));
                daggerSoldier.transform.SetParent(hitPoint,false);
                daggerSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerChopX = UnityEngine.Random.Range(-0.65f,-0.5f);
                float daggerChopY = 0.0f;
                daggerSoldier.transform.localPosition = new Vector3(-7f,daggerChopY,-0.01f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerChopX,daggerChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                daggerSoldier.transform.localScale = new Vector3(1f,1f,1f);
                daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7f,daggerChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.8f));
                break;
            case 15://戟
                // Same run as case 12, with the longest common reach: a stop x in [-1.3, -1.0].
                string halberdSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halberdSoldierPath));
                halberdSoldier.transform.SetParent(hitPoint,false);
                halberdSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                float halberdChopX = UnityEngine.Random.Range(-1.3f,-1.0f);
                float halberdChopY = 0.0f;
                halberdSoldier.transform.localPosition = new Vector3(-7f,halberdChopY,-0.01f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdChopX,halberdChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                halberdSoldier.transform.localScale = new Vector3(1f,1f,1f);
                halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7f,halberdChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.8f));
                break;
            case 16://击剑
                // Same run as case 12, with a stop x in [-0.8, -0.6].
                string swordSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordSoldierPath));
                swordSoldier.transform.SetParent(hitPoint,false);
                swordSoldier.transform.localScale = new Vector3(-1f,1f,1f);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordChopX = UnityEngine.Random.Range(-0.8f,-0.6f);
                float swordChopY = 0.0f;
                swordSoldier.transform.localPosition = new Vector3(-7f,swordChopY,-0.01f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordChopX,swordChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                swordSoldier.transform.localScale = new Vector3(1f,1f,1f);
                swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7f,swordChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(swordSoldier,0.8f));
                break;
            case 17://泰坦
                // The titan is drawn at 1.5 times scale and 0.2 lower. The return flip keeps the
                // 1.5 magnitude so the soldier does not shrink as it turns.
                string titanSoldierPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanSoldierPath));
                titanSoldier.transform.SetParent(hitPoint,false);
                titanSoldier.transform.localScale = new Vector3(-1.5f,1.5f,1f);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanChopX = UnityEngine.Random.Range(-1.5f,-1.3f);
                float titanChopY = -0.2f;
                titanSoldier.transform.localPosition = new Vector3(-7f,titanChopY,-0.01f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanChopX,titanChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                titanSoldier.transform.localScale = new Vector3(1.5f,1.5f,1f);
                titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7f,titanChopY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
                break;
            case 19://冲撞舰
                // Loads a full fight unit prefab rather than a close soldier. SetTroop on its
                // IFightUnit tints it with the attacker's unclamped faction. It starts 20 units
                // left, at double size and raised 0.25.
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint,false);
                ramShip.transform.localScale = new Vector3(-2f,2f,1f);
                ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
                //敌方冲撞舰很暴力
                float rshipChopX = UnityEngine.Random.Range(-1.6f,-1.4f);
                float rshipChopY = 0.25f;
                ramShip.transform.localPosition = new Vector3(-20f,rshipChopY,-0.01f);
                ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                // Requires a "lastFire" child under the ship's first child. Every Animator beneath
                // it is switched to "lastFireBig" for the charge.
                Animator[] enemyFires = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator fire in enemyFires){
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(rshipChopX,rshipChopY,-0.01f),0.8f,EasingEquations.Linear);
                // After the 0.8 s approach, the ram effect is parented under the first child of
                // the ship's "weapon1" node, so the effect travels with the ship's weapon.
                yield return new WaitForSeconds(0.8f);
                ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ships use the larger blast, and it lands 0.1 s after the ram sound.
                StartCoroutine(HitEffectBig(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship retreats only to x = -12, and it is destroyed at the same 0.6 s mark
                // the retreat ends.
                ramShip.transform.MoveToLocal(new Vector3(-12f,rshipChopY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
                break;
            case 20://巨钻战舰
                // Same charge as case 19 with the drill effect. It stops further out, at x in
                // [-2.2, -1.8], and impacts 0.2 s after contact.
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
                GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint,false);
                drillShip.transform.localScale = new Vector3(-2f,2f,1f);
                drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
                float dshipChopX = UnityEngine.Random.Range(-2.2f,-1.8f);
                float dshipChopY = 0.25f;
                drillShip.transform.localPosition = new Vector3(-20f,dshipChopY,-0.01f);
                drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");
                Animator[] drillFires = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
                foreach(Animator fire in drillFires){
                    fire.Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(dshipChopX,dshipChopY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                ((GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
               
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("move");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-12f,dshipChopY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
                break;
        }
        //是否死亡
        if(dead){
            // Runs after whichever case played. A large blast appears at the same hit point, the
            // body switches to "dead", and the frozen break parts are enabled to play "hurt".
            GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint,false);
            blust.transform.localScale = new Vector3(1.5f,1.5f,1f);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // Enabled here because Awake disabled them. Without this the "hurt" state would not
            // animate.
            for(int i =0;i<breakPart.Length;i++){
                breakPart[i].enabled=true;
                breakPart[i].Play("hurt");
            }
            // DeadEffect spans 5 × 0.25 = 1.25 s and DeadBlust spans 3 × 0.4 = 1.2 s. Both run
            // independently and finish before ActiveFalse hides the object at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // Only ActiveFalse is awaited, so the caller resumes once the unit has been hidden.
            yield return StartCoroutine(ActiveFalse());
        }
    }
    /// <summary>
    /// Hides the unit 1.5 s after the death effects start. The object is deactivated, not
    /// destroyed.
    /// </summary>
    IEnumerator ActiveFalse(){
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Stores the troop and tints the body with the troop's faction as given, without the above-16
    /// fallback EnemyHit applies to soldiers.
    /// </summary>
    public void SetTroop(Troop t){
        troop=t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }
    /// <summary>
    /// Reports this unit as a single body, in contrast to units drawn as several soldiers.
    /// </summary>
    public int SoldierNum(){
        return 1;
    }

    /// <summary>
    /// A small spark at a random offset of up to 0.1 on x and y around the hit point, at 1.5 times
    /// scale. Most callers start it without waiting; yielding on it lasts the 0.7 s SelfDestroy.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint){
        GameObject effect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        effect.transform.SetParent(hitPoint,false);
        effect.transform.localScale=new Vector3(1.5f,1.5f,1f);
        float x = UnityEngine.Random.Range(-0.1f,0.1f);
        float y = UnityEngine.Random.Range(-0.1f,0.1f);
        effect.transform.localPosition = new Vector3(x,y,0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy(effect,0.7f));
    }
     /// <summary>
     /// Same placement and 0.7 s lifetime as HitEffect, but uses the large blast prefab, its
     /// "blust" state and the big blast sound. The ship cases use it.
     /// </summary>
     IEnumerator HitEffectBig(Transform hitPoint){
        GameObject effect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        effect.transform.SetParent(hitPoint,false);
        effect.transform.localScale=new Vector3(1.5f,1.5f,1f);
        float x = UnityEngine.Random.Range(-0.1f,0.1f);
        float y = UnityEngine.Random.Range(-0.1f,0.1f);
        effect.transform.localPosition = new Vector3(x,y,0f);
        effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy(effect,0.7f));
    }
    /// <summary>
    /// Five sparks at 0.25 s intervals, each at a newly chosen random hit point. The first appears
    /// 0.25 s after the start and the last at 1.25 s.
    /// </summary>
    IEnumerator DeadEffect(){
        for(int i=0;i<5;i++){
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)]));
        }
    }
    /// <summary>
    /// Three large blasts at half the usual 1.5 scale, appearing at 0.4, 0.8 and 1.2 s at random
    /// hit points. Each is removed 0.7 s after it appears.
    /// </summary>
    IEnumerator DeadBlust(){
         for(int i=0;i<3;i++){
            yield return new WaitForSeconds(0.4f);
             Transform hitPoint = hitPoints[UnityEngine.Random.Range(0,hitPoints.Length)];
             GameObject effect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
             effect.transform.SetParent(hitPoint,false);
             effect.transform.localScale=new Vector3(0.75f,0.75f,1f);
             float x = UnityEngine.Random.Range(-0.1f,0.1f);
             float y = UnityEngine.Random.Range(-0.1f,0.1f);
             effect.transform.localPosition = new Vector3(x,y,0f);
             effect.transform.GetChild(0).GetComponent<Animator>().Play("blust");
             StartCoroutine(FightController.SelfDestroy(effect,0.7f));
        }
    }

}
