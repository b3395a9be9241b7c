/*
 * Plays the battle animations for a squad of up to three soldiers that implements IFightUnit:
 * entering the field, charging off screen, and showing incoming hits for each enemy weapon id.
 * SetTroop must run first. It stores the troop, derives soldierCount from currentPower against
 * MaxPower, and hides the surplus soldiers; the coroutines then walk slots 0 to soldierCount-1 and
 * skip inactive ones. The isLeave flag links Attack to Stand, so a squad that charged away
 * re-enters from the right before settling. EnemyHit picks one active soldier at random and plays
 * the effect for the enemy weapon id; when the hit is fatal it also plays a blast and deactivates
 * that soldier after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class FightUnit20 : MonoBehaviour, IFightUnit{

	/// <summary>
	/// soldiers, hitPoints and commonAnims are read with the same slot index i, so entry i of each
	/// must belong to the same soldier; the loops assume at least soldierCount entries in each.
	/// </summary>
	public GameObject[] soldiers;
	public Transform[] weaponPoints;
	public Transform[] hitPoints;
	public Animator[] commonAnims;

	/// <summary>
	/// Local start positions per slot, right of the stand line (x from 4.4 to 6.8). Slot i keeps
	/// the same y and z in beginPoints, standPoints and leavePoints, so every move in this class
	/// changes only x.
	/// </summary>
	private Vector3[] beginPoints=new Vector3[]{new Vector3(6f,-0.03f,0f),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};
	/// <summary>
	/// Resting positions per slot; Move and Stand tween here, and EnemyHit snaps every active
	/// soldier here before playing a hit.
	/// </summary>
	private Vector3[] standPoints = new Vector3[]{new Vector3(0f,-0.03f,0f),new Vector3(-0.7f,-0.46f,-0.2f),new Vector3(-0.6f,0.43f,0.2f)};
	/// <summary>
	/// Off-screen targets for the Attack charge, far left of the stand line (x from -10.6 to
	/// -15.7).
	/// </summary>
	private Vector3[] leavePoints = new Vector3[]{new Vector3(-12f,-0.03f,0f),new Vector3(-15.7f,-0.46f,-0.2f),new Vector3(-10.6f,0.43f,0.2f)};


	/// <summary>
	/// Set by SetTroop and read by SoldierNum; it is null until SetTroop runs.
	/// </summary>
	private Troop troop;
	/// <summary>
	/// Written only by SetTroop, to 1, 2 or 3. It bounds every soldier loop in this class.
	/// </summary>
	private int soldierCount;
	/// <summary>
	/// True after Attack has sent the soldiers to leavePoints. Move and Stand clear it once the
	/// soldiers are back.
	/// </summary>
	private bool isLeave;


    /// <summary>
    /// Recoloured in SetTroop; each of the three entries needs a SwapColor component.
    /// </summary>
    public SpriteRenderer[] bodys = new SpriteRenderer[3];
	/// <summary>
	/// Snaps each active soldier to its beginPoints slot and tweens it linearly to standPoints over
	/// 1 second. The 1-second wait matches the tween, so a caller that yields on this coroutine
	/// resumes only after the soldiers have arrived.
	/// </summary>
	public IEnumerator Move()
	{
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("move");
				soldiers[i].transform.localPosition = beginPoints[i];
				soldiers[i].transform.MoveToLocal(standPoints[i],1,EasingEquations.Linear);
			}
		}
		// Cleared before the wait, so a Stand that starts during the entry does not replay the
		// return run.
		isLeave = false;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Puts the squad at rest. When isLeave is set, it first replays a faster return (0.5 s,
	/// "assault") from beginPoints. In every case it ends by snapping active soldiers onto
	/// standPoints with the "move" animation.
	/// </summary>
	public IEnumerator Stand()
	{
		// Soldiers left at leavePoints by Attack are brought back from the right side, not from
		// where they left.
		if (isLeave) {
			for (int i = 0; i < soldierCount; i++) {
				if(soldiers[i].activeSelf){
					commonAnims [i].Play ("assault");
					soldiers [i].transform.localPosition = beginPoints [i];
					soldiers [i].transform.MoveToLocal (standPoints [i], .5f, EasingEquations.Linear);
				}
			}
			yield return new WaitForSeconds (0.5f);
			isLeave = false;
		}
		// This snap also corrects any drift left by the tween, and it is the only step when
		// isLeave is false.
		for (int i = 0; i < soldierCount; i++) {
			if(soldiers[i].activeSelf){
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = standPoints [i];
			}
		}
		// Yields a single frame so Stand always behaves as a coroutine, even when no return run
		// was played.
		yield return 0;
	}

	/// <summary>
	/// Sends every active soldier charging from its current spot to leavePoints over 1 second. The
	/// assault sound is played once per active soldier, so a full squad triggers it three times.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for(int i=0;i<soldierCount;i++){
			if(soldiers[i].activeSelf){
				commonAnims[i].Play("assault");
				soldiers[i].transform.MoveToLocal(leavePoints[i],1,EasingEquations.Linear);
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			}
		}
		// Tells the next Stand call to replay the return from beginPoints.
		isLeave = true;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Plays one incoming hit on this squad. All active soldiers are reset to standPoints, and one
	/// of them is chosen to take the hit. An effect is then played for enemyWeapon.id. When dead is
	/// true, the chosen soldier gets a blast and the "dead" animation, and the coroutine finishes
	/// only after that soldier is deactivated.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
	{
		List<int> activeNum = new List<int> ();
		// At least one soldier must be active here: with an empty activeNum, Random.Range(0, 0)
		// returns 0 and activeNum[0] throws.
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers [i].activeSelf) {
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = standPoints [i];
				activeNum.Add (i);
			}
		}
		int faction=enemy.Faction;
		// Faction values above 16 are replaced by 0 before being passed to SwapColor in the
		// close-combat cases; SetTroop does not apply this mapping.
		if(faction>16){
			faction=0;
		}
		// The integer Random.Range excludes its upper bound. With soldiers 0 and 2 active,
		// activeNum is [0, 2], Range(0, 2) yields 0 or 1, and so slot 0 or slot 2 is hit.
		int hitSoldier = activeNum[Random.Range (0, activeNum.Count)];
		Transform hitPoint = hitPoints [hitSoldier];
		// Ids not handled below (for example 2 to 5 or 18) play no hit effect, so only the death
		// block that follows can run for them.
		switch (enemyWeapon.id) {
		//长枪
		case 1:
			// Effects are parented with worldPositionStays false, so they sit at the chosen
			// soldier's hitPoint in its local space.
			GameObject spear=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
			spear.transform.SetParent (hitPoint, false);
			spear.transform.localScale = new Vector3 (1, 1, 1);
			spear.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/spear");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			// The impact effect removes itself after 1 second; the coroutine only waits 0.4 s in
			// total and does not wait for the removal.
			StartCoroutine (FightController.SelfDestroy (spear, 1));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// Ranged cases return the soldier to "move" even when dead is true; the death block
			// then switches it to "dead".
			commonAnims [hitSoldier].Play ("move");
			break;
		//炮
		case 6:
			// Cases 6, 8 and 9 differ only in prefab. The shell is mirrored (x scale -1) and
			// starts 10 units left of the hitPoint at a random y in ±0.1, and it flies to an x
			// between -1.2 and -1 over 0.5 s. It is destroyed at the moment of impact rather than
			// being left to fade.
			GameObject cannon=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			cannon.transform.SetParent (hitPoint, false);
			cannon.transform.localScale = new Vector3 (-1, 1, 1);
			float cannonX = Random.Range (-1.2f, -1f);
			float cannonY = Random.Range (-0.1f,0.1f);
			cannon.transform.localPosition = new Vector3 (-10, cannonY, 0);
			cannon.transform.MoveToLocal (new Vector3 (cannonX, cannonY, 0), 0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (cannon);
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims [hitSoldier].Play ("move");
			break;
		//火箭
		case 7:
			// Same flight as the shells, but it stops closer (x between -0.6 and -0.4) and plays a
			// "fly" animation on the way.
			GameObject missle=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			missle.transform.SetParent (hitPoint, false);
			missle.transform.localScale = new Vector3 (-1, 1, 1);
			float missleX = Random.Range (-0.6f, -0.4f);
			float missleY = Random.Range (-0.1f,0.1f);
			missle.transform.localPosition = new Vector3 (-10, missleY, 0);
			missle.GetComponent<Animator> ().Play ("fly");
			missle.transform.MoveToLocal (new Vector3 (missleX, missleY, 0), 0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (missle);
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims [hitSoldier].Play ("move");
			break;
		//炮塔
		case 8:
			GameObject fort=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			fort.transform.SetParent (hitPoint, false);
			fort.transform.localScale = new Vector3 (-1, 1, 1);
			float fortX = Random.Range (-1.2f, -1f);
			float fortY = Random.Range (-0.1f,0.1f);
			fort.transform.localPosition = new Vector3 (-10, fortY, 0);
			fort.transform.MoveToLocal (new Vector3 (fortX, fortY, 0), 0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (fort);
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims [hitSoldier].Play ("move");
			break;
		//电磁炮
		case 9:
			GameObject rail=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			rail.transform.SetParent (hitPoint, false);
			rail.transform.localScale = new Vector3 (-1, 1, 1);
			float railX = Random.Range (-1.2f, -1f);
			float railY = Random.Range (-0.1f,0.1f);
			rail.transform.localPosition = new Vector3 (-10, railY, 0);
			rail.transform.MoveToLocal (new Vector3 (railX, railY, 0), 0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (rail);
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims [hitSoldier].Play ("move");
			break;
		//大波
		case 10:
			GameObject wave=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
			wave.transform.SetParent (hitPoint, false);
			wave.transform.localScale = new Vector3 (1, 1, 1);
			wave.GetComponent<Animator> ().Play ("hit");
			SoundController.Instance.PlaySound ("Effect/Fight/wave");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			StartCoroutine (FightController.SelfDestroy (wave, 1));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims [hitSoldier].Play ("move");
			break;
		//大刀
		case 11:
			// Cases 11 to 17 bring in a close-combat enemy prefab chosen by enemy.unit.Mold,
			// mirrored and recoloured for the faction. It runs from x = -7 to a weapon-specific
			// stop, swings, and triggers the hit. It then flips its x scale back to face the other
			// way and runs back to -7. For the blade, the enemy reaches the soldier after 0.7 s,
			// the hit lands at 1.1 s, and the return starts at 1.5 s.
			string bladePath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject bladeSoldier=(GameObject)Instantiate (Resources.Load (bladePath));
			bladeSoldier.transform.SetParent (hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			bladeSoldier.GetComponent<SwapColor>().Show(faction);
			float bladeX = Random.Range (-0.5f, -0.3f);
			float bladeY = 0;
			bladeSoldier.transform.localPosition = new Vector3 (-7, bladeY, -0.01f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			// z is -0.01 so the attacker is drawn at a slightly different depth from the squad's
			// sprites.
			bladeSoldier.transform.MoveToLocal (new Vector3 (bladeX, bladeY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// A soldier that will die stays in the "hit" pose, so the death block that follows
			// switches straight to "dead".
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			bladeSoldier.transform.localScale = new Vector3 (1, 1, 1);
			bladeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (-7, bladeY, -0.01f), 0.7f,EasingEquations.Linear);
			// The break comes right after the return run starts, and SelfDestroy removes the
			// attacker once the 0.7 s run is over. EnemyHit does not wait for the return.
			StartCoroutine (FightController.SelfDestroy (bladeSoldier, 0.7f));
			break;
		//斧
		case 12:
			string axePath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject axeSoldier=(GameObject)Instantiate (Resources.Load (axePath));
			axeSoldier.transform.SetParent (hitPoint, false);
			axeSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			axeSoldier.GetComponent<SwapColor>().Show(faction);
			// Each weapon uses its own stop range; the axe stops between -0.6 and -0.45, nearer
			// the soldier than the halberd (-1.3 to -1) or the sword (-0.8 to -0.6).
			float axeX = Random.Range (-0.6f, -0.45f);
			float axeY = 0;
			axeSoldier.transform.localPosition = new Vector3 (-7, axeY, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (axeX, axeY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			axeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (1, 1, 1);
			axeSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (-7, axeY, -0.01f), 0.7f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (axeSoldier, 0.7f));
			break;
		//矛
		case 13:
			string spearPath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject spearSoldier=(GameObject)Instantiate (Resources.Load (spearPath));
			spearSoldier.transform.SetParent (hitPoint, false);
			spearSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			spearSoldier.GetComponent<SwapColor>().Show(faction);
			float spearX = Random.Range (-0.7f, -0.5f);
			float spearY = 0;
			spearSoldier.transform.localPosition = new Vector3 (-7, spearY, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (spearX, spearY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			spearSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (1, 1, 1);
			spearSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (-7, spearY, -0.01f), 0.7f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (spearSoldier, 0.7f));
			break;
		//匕
		case 14:
			string daggerPath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject daggerSoldier=(GameObject)Instantiate (Resources.Load (daggerPath));
			daggerSoldier.transform.SetParent (hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			daggerSoldier.GetComponent<SwapColor>().Show(faction);
			float daggerX = Random.Range (-0.65f, -0.5f);
			float daggerY = 0;
			daggerSoldier.transform.localPosition = new Vector3 (-7, daggerY, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (daggerX, daggerY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (1, 1, 1);
			daggerSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (-7, daggerY, -0.01f), 0.7f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (daggerSoldier, 0.7f));
			break;
		//戟
		case 15:
			string halberdPath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject halberdSoldier=(GameObject)Instantiate (Resources.Load (halberdPath));
			halberdSoldier.transform.SetParent (hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			halberdSoldier.GetComponent<SwapColor>().Show(faction);
			float halberdX = Random.Range (-1.3f, -1f);
			float halberdY = 0f;
			halberdSoldier.transform.localPosition = new Vector3 (-7, halberdY, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (halberdX, halberdY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (1, 1, 1);
			halberdSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (-7, halberdY, -0.01f), 0.7f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (halberdSoldier, 0.7f));
			break;
		//剑
		case 16:
			string swordPath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject swordSoldier=(GameObject)Instantiate (Resources.Load (swordPath));
			swordSoldier.transform.SetParent (hitPoint, false);
			swordSoldier.transform.localScale = new Vector3 (-1, 1, 1);
			swordSoldier.GetComponent<SwapColor>().Show(faction);
			float swordX = Random.Range (-0.8f, -0.6f);
			float swordY = 0f;
			swordSoldier.transform.localPosition = new Vector3 (-7, swordY, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (swordX, swordY, -0.01f), 0.7f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			swordSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (1, 1, 1);
			swordSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (-7, swordY, -0.01f), 0.7f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (swordSoldier, 0.7f));
			break;
		//铁掌
		case 17:
			string titanPath="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject titanSoldier=(GameObject)Instantiate (Resources.Load (titanPath));
			titanSoldier.transform.SetParent (hitPoint, false);
			// The iron-palm unit is drawn at 1.5× size, 0.2 lower, and stops further out (-1.5 to
			// -1.3). Its runs take 0.8 s instead of 0.7 s.
			titanSoldier.transform.localScale = new Vector3 (-1.5f, 1.5f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(faction);
			float titanX = Random.Range (-1.5f, -1.3f);
			float titanY = -0.2f;
			titanSoldier.transform.localPosition = new Vector3 (-7, titanY, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (titanX, titanY, -0.01f), 0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			// Only the sign of the x scale changes, so the unit keeps its 1.5× size when it turns
			// to leave.
			titanSoldier.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (-7, titanY, -0.01f), 0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (titanSoldier, 0.8f));
			break;
		//冲车
		case 19:
			// Ship cases load a full fight-unit prefab from Prefabs/Battle/Fight, not a
			// close-combat soldier. They call SetTroop(enemy) on its IFightUnit so it builds its
			// own squad and colours for the enemy troop.
			string ramPath="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject ramShip=(GameObject)Instantiate (Resources.Load (ramPath));
			ramShip.transform.SetParent (hitPoint, false);
			// Mirrored at double size. The ship starts 20 units left of the hitPoint because it is
			// larger and needs to begin off screen.
			ramShip.transform.localScale = new Vector3 (-2f, 2f, 1f);
			ramShip.GetComponent<IFightUnit> ().SetTroop (enemy);
			float ramX = Random.Range (-1.6f, -1.4f);
			float ramY = 0.25f;
			ramShip.transform.localPosition = new Vector3 (-20, ramY, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator> ().Play ("normal");
			// Every Animator under the child named lastFire plays "lastFireBig" during the
			// approach; this needs a lastFire child under the ship's first child.
			Animator[] ramFire=ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach(Animator a in ramFire){
				a.Play ("lastFireBig");
			}

			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			ramShip.transform.MoveToLocal (new Vector3 (ramX, ramY, -0.01f), 0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			// The ram effect is parented under the ship's weapon1 mount, so it moves with the ship
			// and is destroyed together with it.
			GameObject ramEffect=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			ramEffect.transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild(0),false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Ships use the larger blast, HitEffectBig, instead of the small spark.
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			// The ship leaves towards x = -12 over 0.6 s, and SelfDestroy uses the same 0.6 s.
			ramShip.transform.MoveToLocal (new Vector3 (-12, ramY, -0.01f), 0.6f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (ramShip, 0.6f));
			break;
		//破坏舰
		case 20:
			string drillPath="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject drillShip=(GameObject)Instantiate (Resources.Load (drillPath));
			drillShip.transform.SetParent (hitPoint, false);
			drillShip.transform.localScale = new Vector3 (-2f, 2f, 1f);
			drillShip.GetComponent<IFightUnit> ().SetTroop (enemy);
			float drillX = Random.Range (-2.2f, -1.8f);
			float drillY = 0.25f;
			drillShip.transform.localPosition = new Vector3 (-20, drillY, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator> ().Play ("normal");
			Animator[] drillFire=drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach(Animator a1 in drillFire){
				a1.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (drillX, drillY, -0.01f), 0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject drillEffect=(GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			drillEffect.transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild(0),false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			// The drill waits 0.2 s after contact before the hit, where the ram waits 0.1 s.
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims [hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims [hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (-12, drillY, -0.01f), 0.6f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (drillShip, 0.6f));
			break;
		}
		// The death block runs after whichever weapon case played, including none. The blast is
		// placed on the same hitPoint, and the coroutine yields on ActiveFalse, so EnemyHit ends
		// only once the soldier is hidden.
		if (dead) {
			GameObject dust = (GameObject)Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			dust.transform.SetParent (hitPoint, false);
			dust.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			dust.transform.GetChild(0).GetComponent<Animator> ().Play ("blust");
			commonAnims [hitSoldier].Play ("dead");
			yield return StartCoroutine (ActiveFalse (hitSoldier));
		}
	}

	/// <summary>
	/// Waits 1.5 s so the "dead" animation can play before soldier num is deactivated. soldierCount
	/// is not reduced here, so later loops skip this slot only through activeSelf.
	/// </summary>
	private IEnumerator ActiveFalse(int num)
	{
		yield return new WaitForSeconds (1.5f);
		soldiers [num].SetActive (false);
	}

	/// <summary>
	/// Rebuilds the squad for troop t and can be called again for a new troop; the existing
	/// comments describe the activation order.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		// All three soldiers are reactivated first. Then only the surplus ones are switched off.
		soldiers [0].SetActive (true);
		soldiers [1].SetActive (true);
		soldiers [2].SetActive (true);
		// The thresholds are about two-thirds and one-third of MaxPower. With MaxPower 300: a
		// currentPower of 201 is above 200.1, giving 3 soldiers; 200 gives 2, since it is above
		// 100.2; and 100 gives 1.
		if (t.currentPower > t.MaxPower * 0.667) {
			soldierCount = 3;
		} else if (t.currentPower > t.MaxPower * 0.334) {
			soldierCount = 2;
			soldiers [2].SetActive (false);
		} else { 
			soldierCount = 1;
			soldiers [1].SetActive (false);
			soldiers [2].SetActive (false);
		}
        // All three bodies are recoloured, hidden ones too.
        for (int i = 0; i < 3; i++)
        {
            bodys[i].GetComponent<SwapColor>().Show(troop.Faction);
        }
	}
	/// <summary>
	/// Recomputes the count from the stored troop's current power with the same thresholds as
	/// SetTroop. If currentPower has changed since SetTroop ran, the result can differ from
	/// soldierCount. SetTroop must have run first, because troop is null until then.
	/// </summary>
	public int SoldierNum(){
		if (troop.currentPower > troop.MaxPower * 0.667) {
			return 3;
		} else if (troop.currentPower > troop.MaxPower * 0.334) {
			return 2;
		} else { 
			return 1;
		}
	}

	/// <summary>
	/// Spawns the small hit spark at the hitPoint with a random offset of ±0.1 on x and y. It plays
	/// "hit" on the spark's first child, and the spark is removed after 0.8 s. Callers start this
	/// without waiting, so their own timing continues in parallel.
	/// </summary>
	private IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject hitParticle=(GameObject)Instantiate (Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		hitParticle.transform.SetParent(hitPoint,false);
		hitParticle.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
		float x=Random.Range(-0.1f,0.1f);
		float y=Random.Range(-0.1f,0.1f);
		hitParticle.transform.localPosition = new Vector3 (x, y, 0);
		hitParticle.transform.GetChild(0).GetComponent<Animator> ().Play ("hit");
		yield return StartCoroutine(FightController.SelfDestroy(hitParticle,0.8f));
	}

	/// <summary>
	/// Same as HitEffect, but with the larger blast prefab that the death block also uses, a louder
	/// sound, and removal after 0.7 s. Only the ram and drill cases call it.
	/// </summary>
	private IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject hitParticle=(GameObject)Instantiate (Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		hitParticle.transform.SetParent(hitPoint,false);
		hitParticle.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
		float x=Random.Range(-0.1f,0.1f);
		float y=Random.Range(-0.1f,0.1f);
		hitParticle.transform.localPosition = new Vector3 (x, y, 0);
		hitParticle.transform.GetChild(0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine(FightController.SelfDestroy(hitParticle,0.7f));
	}
}
