/*
 * Drives the on-screen battle presentation of a single unit: it slides in or snaps into place,
 * fires one of two weapon volleys, and plays an incoming-damage sequence chosen by the attacker's
 * weapon id. Some of those sequences spawn enemy soldiers or ships that run up to this unit and
 * then back off. All effects are prefabs loaded from Resources and parented under this unit's
 * marker transforms, then either handed to FightController.SelfDestroy or destroyed directly. Each
 * public method is a coroutine, and its own waits set how long that step lasts for whoever runs
 * it. Side coroutines for impact flashes, death explosions and deactivation keep running after the
 * public method has returned.
 */
using UnityEngine;
using System.Collections;

public class FightUnit11 : MonoBehaviour, IFightUnit
{
    /// <summary>
    /// Muzzle transforms for weaponOrder 0. One beam launch effect is spawned at each entry, so the
    /// array length sets how many shots appear.
    /// </summary>
    public Transform[] weapon1Points;
    /// <summary>
    /// Muzzle transforms for weaponOrder 1. Each entry gets both a smoke puff and a shell.
    /// </summary>
    public Transform[] weapon2Points;
    /// <summary>
    /// Impact markers read by EnemyHit, DeadEffect and DeadBlust through Random.Range(0, Length).
    /// Its integer upper bound is exclusive, so every entry can be picked. The array must not be
    /// empty, or the index throws.
    /// </summary>
    public Transform[] hitPoints;
    /// <summary>
    /// Shield markers, used only for shielded hits from weapon id 1 or 10. A random entry is picked
    /// the same way as for hitPoints.
    /// </summary>
    public Transform[] fieldPoints;
    /// <summary>
    /// Damage animators. Awake keeps them disabled, and only the death branch of EnemyHit enables
    /// them and sets them to "hurt".
    /// </summary>
    public Animator[] breakPart;
    /// <summary>
    /// Engine flame animators, enabled in Awake. The death branch of EnemyHit is the only place
    /// that turns them off.
    /// </summary>
    public Animator[] lastFire;
    /// <summary>
    /// Body animator, switched between the "normal", "hit" and "dead" states.
    /// </summary>
    public Animator commonAnim;
    /// <summary>
    /// Assigned by SetTroop. Within this class it is read only there, to pick the body colour.
    /// </summary>
    private Troop troop;
    /// <summary>
    /// Renderer whose SwapColor component SetTroop recolours to the troop's faction.
    /// </summary>
    public SpriteRenderer body;

    /// <summary>
    /// Off-screen start for Move: five units along local x from standPoint, so the entry is a
    /// straight horizontal slide.
    /// </summary>
    private Vector3 beginPoint = new Vector3(5,0,0);
    /// <summary>
    /// Resting local position, reached by Move's tween and set directly by Stand.
    /// </summary>
    private Vector3 standPoint = new Vector3(0,0,0);

    /// <summary>
    /// Resets animator enable states when the object wakes: damage parts off so the hull looks
    /// intact, flames on, and the body in "normal".
    /// </summary>
    void Awake(){
        for(var i=0;i<breakPart.Length;i++){
            breakPart[i].enabled = false;
        }

        for(var i=0;i<lastFire.Length;i++){
            lastFire[i].enabled = true;
        }
        commonAnim.enabled = true;
        commonAnim.Play("normal");
    }

    /// <summary>
    /// Entry animation. It snaps to beginPoint, starts a one-second linear tween to standPoint,
    /// then waits that same second. A caller yielding on Move therefore resumes only once the unit
    /// has arrived.
    /// </summary>
    public IEnumerator Move(){
        for(var i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        // The start position is set right before the tween, so every call restarts the slide from
        // beginPoint wherever the unit currently is.
        transform.localPosition = beginPoint;
        transform.MoveToLocal(standPoint,1,EasingEquations.Linear);
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Skips the entry slide and places the unit at standPoint at once. Yielding 0 lets the
    /// coroutine finish on the next frame.
    /// </summary>
    public IEnumerator Stand(){
        for(var i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        transform.localPosition = standPoint;
        yield return 0;
    }
  
    /// <summary>
    /// Fires weapon group 0 or 1 from every muzzle in that group. Any other weaponOrder only
    /// replays the flames and returns right away.
    /// </summary>
    public IEnumerator Attack(int weaponOrder){
        for(var i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        if(weaponOrder == 0){
            
            // Beam volley: each muzzle spawns a half-scale launch effect, waits 0.01 s, then plays
            // the sound and schedules cleanup after 1 s. With 4 muzzles the loop takes 0.04 s, and
            // the trailing wait brings the total to about 1.04 s.
            for(var i=0;i<weapon1Points.Length;i++){
                GameObject spear = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamLaunch"));
                // Passing false to SetParent keeps the prefab's local values, so the effect sits
                // at the muzzle's origin rather than keeping its world position.
                spear.transform.SetParent(weapon1Points[i],false);
                spear.transform.localScale = new Vector3(0.5f,0.5f,1);
                // The launch Animator is expected on the prefab root; the fog prefab below instead
                // keeps its Animator on a child.
                spear.GetComponent<Animator>().Play("launch");
                yield return new WaitForSeconds(0.01f);
                SoundController.Instance.PlaySound("Effect/Fight/spear");
                StartCoroutine(FightController.SelfDestroy (spear,1));
            }
            yield return new WaitForSeconds(1);
        }else if(weaponOrder == 1){
            
            // Cannon volley, staggered by 0.1 s per muzzle. With 3 muzzles the loop takes 0.3 s,
            // and the final 0.3 s wait makes 0.6 s in all.
            for(var i=0;i<weapon2Points.Length;i++){
                GameObject fog = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
                fog.transform.SetParent(weapon2Points[i],false);
                fog.transform.localScale = new Vector3(0.75f,0.75f,1);
                fog.GetComponentInChildren<Animator>().Play("fog");
                // The smoke is handed to SelfDestroy with 0.5 s, half the delay given to the
                // shell.
                StartCoroutine(FightController.SelfDestroy (fog,0.5f));
                GameObject cancoonShell = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                cancoonShell.transform.SetParent(weapon2Points[i],false);
                cancoonShell.transform.localScale = new Vector3(0.5f,0.5f,1);
                // The shell starts half a unit ahead of the muzzle and travels to x = -10 in
                // muzzle space over 1 s, the same delay given to its SelfDestroy.
                cancoonShell.transform.localPosition = new Vector3(-0.5f,0,0);
                cancoonShell.transform.MoveToLocal(new Vector3(-10,0,0),1,EasingEquations.Linear);
                SoundController.Instance.PlaySound("Effect/Fight/cannon");
                StartCoroutine(FightController.SelfDestroy (cancoonShell,1));
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Plays what this unit shows when struck by enemy's weapon. The weapon id selects the effect,
    /// and shield matters only for ids 1 and 10. When dead is true, the destruction sequence
    /// follows the effect. Ids without a case play no hit effect but still reach the death branch.
    /// </summary>
    public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge){
        for(var i=0;i<lastFire.Length;i++){
            lastFire[i].Play("lastFire");
        }
        // One impact marker is picked per call, and every effect in the switch is parented to it,
        // so projectile, flash and soldier line up on the same spot.
        Transform hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
        int faction = enemy.Faction;
        // Faction values above 16 are replaced by 0; values of 16 and below pass through
        // unchanged. The result is used only to colour the melee soldiers in cases 11 to 17.
        if(faction > 16){
            faction = 0;
        }
        switch(enemyWeapon.id){
            case 1:
                // A shielded beam shows as a field flare at a random fieldPoint instead of at
                // hitPoint, and the body does not play "hit".
                if(shield){
                    Transform field = fieldPoints[Random.Range(0,fieldPoints.Length)];
                    GameObject beamField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamField"));
                    beamField.transform.SetParent(field,false);
                    beamField.transform.localScale = new Vector3(0.5f,0.5f,1);
                    beamField.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy (beamField,0.6f));
                    yield return new WaitForSeconds(0.2f);
                }else{
                    GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
                    beamHit.transform.SetParent(hitPoint,false);
                    // The hit effect is stretched to full width at half height, unlike the uniform
                    // half scale of the launch effect.
                    beamHit.transform.localScale = new Vector3(1,0.5f,1);
                    beamHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/spear");
                    // The flash runs in parallel while this coroutine waits 0.1 s before
                    // scheduling the beam's cleanup and switching the body to "hit".
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy (beamHit,1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                // Both branches reach this line, so the body returns to "normal" even on a killing
                // shot; the death branch below then switches it to "dead".
                commonAnim.Play("normal");
                break;
            case 6:
                GameObject cannon = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                cannon.transform.SetParent(hitPoint,false);
                // Negative x scale mirrors the shell so it faces this unit.
                cannon.transform.localScale = new Vector3(-0.5f,0.5f,1);
                // The shell flies straight in at one random y, from x = -10 to a stop between -0.7
                // and -0.5 in hit-point space. For example, cy = 0.05 and cx = -0.6 give a 0.5 s
                // path from (-10, 0.05) to (-0.6, 0.05).
                float cx = Random.Range(-0.7f,-0.5f);
                float cy = Random.Range(-0.1f,0.1f);
                cannon.transform.localPosition = new Vector3(-10,cy,0);
                cannon.transform.MoveToLocal(new Vector3(cx,cy,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                // Removed directly on arrival, at the moment the impact flash starts, rather than
                // through a delayed SelfDestroy.
                Destroy (cannon);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 7:
                GameObject missle = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                missle.transform.SetParent(hitPoint,false);
                missle.transform.localScale = new Vector3(-0.5f,0.5f,1);
                // Same flight as the shell in case 6, but the missile stops closer, between -0.2
                // and 0, and plays its "fly" state while moving.
                float mx = Random.Range(-0.2f,-0f);
                float my = Random.Range(-0.1f,0.1f);
                missle.transform.localPosition = new Vector3(-10,my,0);
                missle.GetComponent<Animator>().Play("fly");
                missle.transform.MoveToLocal(new Vector3(mx,my,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy (missle);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 8:
                // Same path and timing as case 6 with a different shell prefab; case 9 repeats
                // this again with the rail shell.
                GameObject fort = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                fort.transform.SetParent(hitPoint,false);
                fort.transform.localScale = new Vector3(-0.5f,0.5f,1);
                float fx = Random.Range(-0.7f,-0.5f);
                float fy = Random.Range(-0.1f,0.1f);
                fort.transform.localPosition = new Vector3(-10,fy,0);
                fort.transform.MoveToLocal(new Vector3(fx,fy,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy (fort);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 9:
                GameObject rail = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
                SoundController.Instance.PlaySound("Effect/Fight/bombFly");
                rail.transform.SetParent(hitPoint,false);
                rail.transform.localScale = new Vector3(-0.5f,0.5f,1);
                float rx = Random.Range(-0.7f,-0.5f);
                float ry = Random.Range(-0.1f,0.1f);
                rail.transform.localPosition = new Vector3(-10,ry,0);
                rail.transform.MoveToLocal(new Vector3(rx,ry,0),0.5f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.5f);
                StartCoroutine(HitEffect(hitPoint));
                Destroy (rail);
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                commonAnim.Play("normal");
                break;
            case 10:
                if(shield){
                    Transform field = fieldPoints[Random.Range(0,fieldPoints.Length)];
                    GameObject beamField = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveField"));
                    beamField.transform.SetParent(field,false);
                    beamField.transform.localScale = new Vector3(0.5f,0.5f,1);
                    beamField.GetComponent<Animator>().Play("field");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    yield return new WaitForSeconds(0.1f);
                    SoundController.Instance.PlaySound("Effect/Fight/beamField");
                    StartCoroutine(FightController.SelfDestroy (beamField,0.6f));
                    yield return new WaitForSeconds(0.2f);
                }else{
                    GameObject beamHit = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
                    beamHit.transform.SetParent(hitPoint,false);
                    beamHit.transform.localScale = new Vector3(1,0.5f,1);
                    beamHit.GetComponent<Animator>().Play("hit");
                    SoundController.Instance.PlaySound("Effect/Fight/wave");
                    StartCoroutine(HitEffect(hitPoint));
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(FightController.SelfDestroy (beamHit,1));
                    commonAnim.Play("hit");
                    yield return new WaitForSeconds(0.3f);
                }
                commonAnim.Play("normal");
                break;

            case 11:
                // Melee attackers are loaded by the enemy unit's Mold; for example, Mold 3 loads
                // "Prefabs/Battle/FightEffect/CloseSoldiers/unit3". The prefab needs a SwapColor
                // on its root and an Animator on its first child.
                string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject bladeSoldier = (GameObject)Instantiate(Resources.Load(bladePath));
                bladeSoldier.transform.SetParent(hitPoint,false);
                // Negative x scale faces the soldier towards this unit as it runs in from x = -7.
                bladeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                bladeSoldier.GetComponent<SwapColor>().Show(faction);
                // Stop point in front of the hit marker. Each melee case uses its own range, and
                // the halberd in case 15 stops furthest out.
                float bladeX = Random.Range(-0.3f,-0.2f);
                float bladeY = 0f;
                bladeSoldier.transform.localPosition = new Vector3(-7,bladeY,-0.01f);
                bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(bladeX,bladeY,-0.01f),0.8f,EasingEquations.Linear);
                // Waiting the full 0.8 s lets the run-in tween finish before the attack animation
                // starts.
                yield return new WaitForSeconds(0.8f);
                bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
                yield return new WaitForSeconds(0.4f);
                // Timing of this case: 0.8 s run-in, 0.4 s swing, 0.3 s hit and 0.1 s pause. The
                // coroutine therefore spends 1.6 s before the soldier turns back.
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                // A killed unit keeps its "hit" pose here, so the death branch can switch it
                // straight to "dead".
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                // Setting x scale back to positive turns the soldier round to run off to x = -7.
                bladeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                bladeSoldier.transform.MoveToLocal(new Vector3(-7,bladeY,-0.01f),0.8f,EasingEquations.Linear);
                // Cleanup is scheduled with the same 0.8 s as the retreat tween, and the switch
                // exits without waiting, so the soldier is still running when the death branch
                // starts.
                StartCoroutine(FightController.SelfDestroy (bladeSoldier,0.8f));
                break;


            case 12:
                string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject axeSoldier = (GameObject)Instantiate(Resources.Load(axePath));
                axeSoldier.transform.SetParent(hitPoint,false);
                axeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                axeSoldier.GetComponent<SwapColor>().Show(faction);
                float axeX = Random.Range(-0.3f,-0.2f);
                float axeY = 0f;
                axeSoldier.transform.localPosition = new Vector3(-7,axeY,-0.01f);
                axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(axeX,axeY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                // The axe swaps the blade's waits, 0.3 s swing and 0.4 s hit instead of 0.4 and
                // 0.3, so the total stays 1.6 s.
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                axeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                axeSoldier.transform.MoveToLocal(new Vector3(-7,axeY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (axeSoldier,0.8f));
                break;

             case 13:
                string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject spearSoldier = (GameObject)Instantiate(Resources.Load(spearPath));
                spearSoldier.transform.SetParent(hitPoint,false);
                spearSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                spearSoldier.GetComponent<SwapColor>().Show(faction);
                // The spear stops between -0.4 and -0.2; its waits match the blade's.
                float spearX = Random.Range(-0.4f,-0.2f);
                float spearY = 0f;
                spearSoldier.transform.localPosition = new Vector3(-7,spearY,-0.01f);
                spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(spearX,spearY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                spearSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                spearSoldier.transform.MoveToLocal(new Vector3(-7,spearY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (spearSoldier,0.8f));
                break;

            case 14:
                string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject daggerSoldier = (GameObject)Instantiate(Resources.Load(daggerPath));
                daggerSoldier.transform.SetParent(hitPoint,false);
                daggerSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                daggerSoldier.GetComponent<SwapColor>().Show(faction);
                float daggerX = Random.Range(-0.35f,-0.2f);
                float daggerY = 0f;
                daggerSoldier.transform.localPosition = new Vector3(-7,daggerY,-0.01f);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(daggerX,daggerY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                daggerSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                daggerSoldier.transform.MoveToLocal(new Vector3(-7,daggerY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (daggerSoldier,0.8f));
                break;

             case 15:
                string halberdPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject halberdSoldier = (GameObject)Instantiate(Resources.Load(halberdPath));
                halberdSoldier.transform.SetParent(hitPoint,false);
                halberdSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                halberdSoldier.GetComponent<SwapColor>().Show(faction);
                // The halberd stops between -0.75 and -0.6, the widest gap of the soldier cases.
                float halberdX = Random.Range(-0.75f,-0.6f);
                float halberdY = 0f;
                halberdSoldier.transform.localPosition = new Vector3(-7,halberdY,-0.01f);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(halberdX,halberdY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                halberdSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                halberdSoldier.transform.MoveToLocal(new Vector3(-7,halberdY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (halberdSoldier,0.8f));
                break;

             case 16:
                string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject swordSoldier = (GameObject)Instantiate(Resources.Load(swordPath));
                swordSoldier.transform.SetParent(hitPoint,false);
                swordSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
                swordSoldier.GetComponent<SwapColor>().Show(faction);
                float swordX = Random.Range(-0.45f,-0.25f);
                float swordY = 0f;
                swordSoldier.transform.localPosition = new Vector3(-7,swordY,-0.01f);
                swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(swordX,swordY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.3f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                swordSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
                swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                swordSoldier.transform.MoveToLocal(new Vector3(-7,swordY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (swordSoldier,0.8f));
                break;

             case 17:
                string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
                GameObject titanSoldier = (GameObject)Instantiate(Resources.Load(titanPath));
                titanSoldier.transform.SetParent(hitPoint,false);
                // The titan is drawn at 0.75 scale instead of 0.5 and runs in lower, at y = -0.1.
                // Its hit wait is 0.4 s, so this case spends 1.7 s before retreating.
                titanSoldier.transform.localScale = new Vector3(-0.75f,0.75f,1);
                titanSoldier.GetComponent<SwapColor>().Show(faction);
                float titanX = Random.Range(-0.6f,-0.5f);
                float titanY = -0.1f;
                titanSoldier.transform.localPosition = new Vector3(-7,titanY,-0.01f);
                titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(titanX,titanY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
                SoundController.Instance.PlaySound("Effect/Fight/blade");
                yield return new WaitForSeconds(0.4f);
                StartCoroutine(HitEffect(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.4f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);

                titanSoldier.transform.localScale = new Vector3(0.75f,0.75f,1);
                titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                titanSoldier.transform.MoveToLocal(new Vector3(-7,titanY,-0.01f),0.8f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (titanSoldier,0.8f));
                break;

            case 19:
                // Ramming attackers are whole fight units loaded from
                // "Prefabs/Battle/Fight/fightUnit" plus the enemy's Mold, so the prefab must carry
                // an IFightUnit. SetTroop then colours it for the enemy troop.
                string ramShipPath = "Prefabs/Battle/Fight/fightUnit"+ enemy.unit.Mold;
                GameObject ramShip = (GameObject)Instantiate(Resources.Load(ramShipPath));
                ramShip.transform.SetParent(hitPoint,false);
                // The (-1, 1, 1) scale mirrors the ship at full size so it faces this unit.
                ramShip.transform.localScale = new Vector3(-1,1,1);
                IFightUnit IFightUnit = ramShip.GetComponent<IFightUnit>();
                IFightUnit.SetTroop(enemy);
               
                float ramX = Random.Range(-1f,-0.8f);
                float ramY = 0.16f;
                ramShip.transform.localPosition = new Vector3(-10,ramY,-0.01f);
                // The ship's first child must hold the main Animator and children named "lastFire"
                // and "weapon1", which the lookups below find by name.
                ramShip.transform.GetChild (0).GetComponent<Animator>().Play("normal");
                // Inside this case, lastFire is a local naming the spawned ship's flame animators,
                // not this unit's field. They play the larger "lastFireBig" state.
                Animator[] lastFire = ramShip.transform.GetChild (0).Find("lastFire").GetComponentsInChildren<Animator>();
                for(var j=0;j<lastFire.Length;j++){
                    lastFire[j].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                ramShip.transform.MoveToLocal(new Vector3(ramX,ramY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                // The ram effect goes under the first child of the ship's weapon1 marker and gets
                // no SelfDestroy of its own. It lives only as long as the ship object it is
                // parented to.
                GameObject ramEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
                ramEf.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild (0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.1f);
                // Ship impacts use the larger blustS flash from HitEffectBig instead of the small
                // hit flash.
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                // The ship backs off to x = -6 over 0.6 s without flipping its scale; 0.6 s is
                // also its cleanup delay.
                ramShip.transform.MoveToLocal(new Vector3(-6,ramY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (ramShip,0.6f));
                break;


             case 20:
                string drillShipPath = "Prefabs/Battle/Fight/fightUnit"+ enemy.unit.Mold;
                GameObject drillShip = (GameObject)Instantiate(Resources.Load(drillShipPath));
                drillShip.transform.SetParent(hitPoint,false);
                drillShip.transform.localScale = new Vector3(-1,1,1);
                IFightUnit IdrillShip = drillShip.GetComponent<IFightUnit>();
                IdrillShip.SetTroop(enemy);
               
                // This case differs from case 19 in three ways: its stop range of -1.2 to -1, the
                // drill effect prefab, and a 0.2 s wait before impact instead of 0.1 s.
                float drillX = Random.Range(-1.2f,-1f);
                float drillY = 0.16f;
                drillShip.transform.localPosition = new Vector3(-10,drillY,-0.01f);
                drillShip.transform.GetChild (0).GetComponent<Animator>().Play("normal");
                Animator[] lastFireII = drillShip.transform.GetChild (0).Find("lastFire").GetComponentsInChildren<Animator>();
                for(var j=0;j<lastFireII.Length;j++){
                    lastFireII[j].Play("lastFireBig");
                }
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(drillX,drillY,-0.01f),0.8f,EasingEquations.Linear);
                yield return new WaitForSeconds(0.8f);
                GameObject drillEf = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
                drillEf.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild (0),false);
                SoundController.Instance.PlaySound("Effect/Fight/ram");
                yield return new WaitForSeconds(0.2f);
                StartCoroutine(HitEffectBig(hitPoint));
                commonAnim.Play("hit");
                yield return new WaitForSeconds(0.3f);
                if(!dead){
                    commonAnim.Play("normal");
                }
                yield return new WaitForSeconds(0.1f);
                SoundController.Instance.PlaySound("Effect/Fight/assault");
                drillShip.transform.MoveToLocal(new Vector3(-6,drillY,-0.01f),0.6f,EasingEquations.Linear);
                StartCoroutine(FightController.SelfDestroy (drillShip,0.6f));
                break;
        }

        // The death sequence runs after the hit effect. EnemyHit returns as soon as it has started
        // the parallel coroutines, so the caller does not wait for the wreck to finish.
        if(dead){
            GameObject blustL = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blustL.transform.SetParent(hitPoint,false);
            blustL.transform.localScale = new Vector3(0.75f,0.75f,1);
            blustL.transform.GetChild (0).GetComponent<Animator>().Play("blust");
            commonAnim.Play("dead");
            // The damage animators were disabled by Awake; enabling them only here keeps the hull
            // intact through every earlier hit.
            for(var i=0;i<breakPart.Length;i++){
                breakPart[i].enabled = true;
                breakPart[i].Play("hurt");
            }
            // Small flashes run for 1.25 s and large blasts for 1.2 s in parallel, and both loops
            // end before ActiveFalse hides the unit at 1.5 s.
            StartCoroutine(DeadEffect());
            StartCoroutine(DeadBlust());
            // The engine flame animators are switched off so the wreck stops burning. Every other
            // entry point replays "lastFire" on them.
            for(var i=0;i<lastFire.Length;i++){
                lastFire[i].enabled = false;
            }
            StartCoroutine(ActiveFalse());
        }
    }

    /// <summary>
    /// Hides the whole unit 1.5 s after the death sequence starts. Deactivating the GameObject also
    /// stops any coroutines still running on this component.
    /// </summary>
    IEnumerator ActiveFalse(){
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Stores the troop and recolours the body with its faction. Unlike EnemyHit, it passes the
    /// faction on without the above-16 check.
    /// </summary>
    public void SetTroop(Troop t){
        troop = t;
        body.GetComponent<SwapColor>().Show(troop.Faction);
    }

    /// <summary>
    /// Returns a fixed count of 1, independent of the troop.
    /// </summary>
    public int SoldierNum(){
        return 1;
    }

    /// <summary>
    /// Spawns one small flash at hitPoint, offset by up to 0.1 in x and y. Because it yields on its
    /// SelfDestroy coroutine, it lasts as long as that coroutine. Callers start it without
    /// yielding, so it runs alongside them.
    /// </summary>
    IEnumerator HitEffect(Transform hitPoint){
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
        SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
        blust.transform.SetParent(hitPoint,false);
        blust.transform.localScale = new Vector3(0.75f,0.75f,1);
        float blustX = Random.Range(-0.1f,0.1f);
        float blustY = Random.Range(-0.1f,0.1f);
        blust.transform.localPosition = new Vector3(blustX,blustY,0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
        yield return StartCoroutine(FightController.SelfDestroy (blust,0.7f));
    }

    /// <summary>
    /// Same as HitEffect, but with the larger blustS prefab, its "blust" state and the bigBlust
    /// sound.
    /// </summary>
    IEnumerator HitEffectBig(Transform hitPoint){
        GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
        SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
        blust.transform.SetParent(hitPoint,false);
        blust.transform.localScale = new Vector3(0.75f,0.75f,1);
        float blustX = Random.Range(-0.1f,0.1f);
        float blustY = Random.Range(-0.1f,0.1f);
        blust.transform.localPosition = new Vector3(blustX,blustY,0);
        blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
        yield return StartCoroutine(FightController.SelfDestroy (blust,0.7f));
    }

    /// <summary>
    /// Five small flashes, 0.25 s apart, each at a newly picked random impact marker; the last one
    /// starts at 1.25 s.
    /// </summary>
    IEnumerator DeadEffect(){
        for(var i=0;i<5;i++){
            yield return new WaitForSeconds(0.25f);
            StartCoroutine(HitEffect(hitPoints[Random.Range(0,hitPoints.Length)]));
        }
    }

    /// <summary>
    /// Three large blasts, 0.4 s apart, with the last at 1.2 s. Each picks its own random marker
    /// and repeats HitEffectBig's setup inline.
    /// </summary>
    IEnumerator DeadBlust(){
        for(var i=0;i<3;i++){
            yield return new WaitForSeconds(0.4f);
            Transform hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
            GameObject blust = (GameObject)Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
            SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
            blust.transform.SetParent(hitPoint,false);
            blust.transform.localScale = new Vector3(0.75f,0.75f,1);
            float blustX = Random.Range(-0.1f,0.1f);
            float blustY = Random.Range(-0.1f,0.1f);
            blust.transform.localPosition = new Vector3(blustX,blustY,0);
            blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
            StartCoroutine(FightController.SelfDestroy (blust,0.7f));
        }
    }
}
