/*
 * Animates a three-soldier squad in a side-view battle as Unity coroutines called through the
 * IFightUnit interface: entering, standing, charging off to attack, and taking an enemy hit.
 * SetTroop must run first. It decides how many of the three slots are shown from the troop's power
 * ratio and recolours the bodies. Move, Stand and Attack walk the first soldierCount slots between
 * three fixed local position tables, and Attack's exit is remembered in isLeave so the next Stand
 * brings the squad back in from the start points. EnemyHit picks one active soldier, plays an
 * effect chosen by the enemy weapon id, and on a kill hides that soldier after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Each slot index i ties together soldiers[i], hitPoints[i], commonAnims[i], bodys[i] and entry i
/// of the three position tables, so every array needs at least three entries in matching order.
/// </summary>
public class FightUnit53 : MonoBehaviour,IFightUnit
{
	/// <summary>
	/// Local start positions of the three slots, at x 6, 6.8 and 4.4 on the positive-x side of the
	/// standing spots; Move and a post-attack Stand place soldiers here before moving them in.
	/// </summary>
	private Vector3[] beginPoints = new Vector3[3]{new Vector3(6,-0.03f,0),new Vector3(6.8f,-0.46f,-0.2f),new Vector3(4.4f,0.43f,0.2f)};
	/// <summary>
	/// Resting local positions. Each slot's y and z equal those in beginPoints and leavePoints, so
	/// the squad only slides along x.
	/// </summary>
	private Vector3[] standPoints = new Vector3[3]{new Vector3(0,-0.03f,0),new Vector3(-0.7f,-0.46f,-0.2f),new Vector3(-0.6f,0.43f,0.2f)};
	/// <summary>
	/// Targets of Attack's charge, far along negative x; soldiers stay here until Stand or Move
	/// places them again.
	/// </summary>
	private Vector3[] leavePoints = new Vector3[3]{new Vector3(-12,-0.03f,0),new Vector3(-15.7f,-0.46f,-0.2f),new Vector3(-10.6f,0.43f,0.2f)};

	public GameObject[] soldiers;
	public Transform[] weaponPoints;
	/// <summary>
	/// Parent for every incoming effect and enemy model in EnemyHit, picked by the struck slot's
	/// index.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// One Animator per slot; the states played here are move, assault, hit and dead.
	/// </summary>
	public Animator[] commonAnims;
	/// <summary>
	/// Recoloured by SetTroop through SwapColor with the troop's Faction.
	/// </summary>
	public SpriteRenderer[] bodys = new SpriteRenderer[3];
	/// <summary>
	/// Set by SetTroop and read by SoldierNum, which needs it to be non-null.
	/// </summary>
	private Troop troop;
	/// <summary>
	/// Number of leading slots the coroutines loop over, set only in SetTroop. A soldier killed in
	/// EnemyHit is deactivated but not subtracted, which is why each loop also checks activeSelf.
	/// </summary>
	private int soldierCount;
	/// <summary>
	/// True between Attack and the next Stand or Move, telling Stand that the soldiers are still at
	/// leavePoints.
	/// </summary>
	private bool isLeave;

	/// <summary>
	/// Snaps each active soldier to its start point, plays move and calls MoveToLocal toward its
	/// stand point with a 1-second argument, then waits that same second so the caller resumes when
	/// the walk-in ends. It clears isLeave because the squad is placed from scratch.
	/// </summary>
	public IEnumerator Move(){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf) {
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = beginPoints [i];
				soldiers [i].transform.MoveToLocal (standPoints [i], 1f, EasingEquations.Linear);
			}
		}
		isLeave = false;
		yield return new WaitForSeconds (1);
	}

	/// <summary>
	/// If the last action was Attack, first re-enters from beginPoints with a quicker 0.5-second
	/// charge, waiting that long before clearing isLeave. Then every active soldier is snapped to
	/// its stand point in the move state, so Stand also corrects any position an earlier move left
	/// behind.
	/// </summary>
	public IEnumerator Stand(){
		if (isLeave) {
			for (int i = 0; i < soldierCount; i++) {
				if (soldiers[i].activeSelf ){
					commonAnims [i].Play ("assault");
					soldiers [i].transform.localPosition = beginPoints [i];
					soldiers [i].transform.MoveToLocal (standPoints [i], 0.5f, EasingEquations.Linear);
				}
			}
			yield return new WaitForSeconds (0.5f);
			isLeave = false;
		}

		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf ) {
				commonAnims [i].Play ("move");
				soldiers [i].transform.localPosition = standPoints [i];
			}
		}
		// Yields one frame so Stand still completes as a coroutine when no re-entry was needed.
		yield return 0;
	}

	/// <summary>
	/// Plays assault on each active soldier and sends it toward its leave point. The sound call
	/// sits inside the loop, so it plays once per active soldier, three times for a full squad.
	/// isLeave is set so a following Stand brings the squad back from beginPoints.
	/// </summary>
	public IEnumerator Attack(int weaponOrder){
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf ){
				commonAnims[i].Play ("assault");
				soldiers [i].transform.MoveToLocal (leavePoints [i], 1f, EasingEquations.Linear);
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			}
		}
		isLeave = true;
		yield return new WaitForSeconds (1);
	}

	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge){
		// temp collects the indices of active slots among the first soldierCount, so the victim is
		// never a soldier already removed.
		List<int> temp = new List<int> ();
		for (int i = 0; i < soldierCount; i++) {
			if (soldiers[i].activeSelf ) {
				commonAnims[i].Play ("move");
				soldiers [i].transform.localPosition = standPoints [i];
				temp.Add (i);
			}
		}
		// Faction values above 16 are replaced by 0 before being passed to SwapColor on
		// close-combat attackers; for example, 20 becomes 0 while 16 stays 16.
		int flag = enemy.Faction;
		if (flag > 16) {
			flag = 0;
		}
		// Integer Random.Range excludes its upper bound, so this picks uniformly from temp. With
		// slots 0 and 2 active, temp is {0,2}, and index 0 or 1 yields soldier 0 or 2. At least
		// one slot must be active, since temp[0] of an empty list throws
		// ArgumentOutOfRangeException.
		int hitSoldier = temp [Random.Range (0, temp.Count)];
		Transform hitPoint = hitPoints [hitSoldier];
		switch(enemyWeapon.id){
		// Instant impact: the effect plays at the hit point while HitEffect runs alongside without
		// being awaited. After 0.1 seconds the effect is handed to SelfDestroy and the soldier
		// shows hit for 0.3 seconds.
		case 1:
			GameObject spear=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/beamHit"))as GameObject;
			spear.transform.SetParent (hitPoint,false);
			spear.transform.localScale = new Vector3 (1, 1, 1);
			spear.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/spear");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			StartCoroutine(FightController.SelfDestroy(spear,1f));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// Unlike the close-combat cases, this and the other ranged cases return the soldier to
			// move even when dead is true; the dead state is applied after the switch.
			commonAnims[hitSoldier].Play ("move");
			break;
		// Ranged shell: spawned 10 units along negative x from the hit point with mirrored scale
		// and moved within 0.5 seconds to a random x between -1.2 and -1. It is destroyed as
		// HitEffect starts, so flight end and impact coincide at 0.5 seconds.
		case 6://cannon
			GameObject cannon=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"))as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			cannon.transform.SetParent (hitPoint,false);
			cannon.transform.localScale = new Vector3 (-1,1,1);
			// x and y are declared in this case, but C# scopes them to the whole switch block, so
			// later cases only assign them. The same y jitter of ±0.1 is used for start and end,
			// keeping the flight level.
			float x=Random.Range(-1.2f,-1f);
			float y=Random.Range(-0.1f,0.1f);
			cannon.transform.localPosition = new Vector3 (-10,y,0);
			cannon.transform.MoveToLocal (new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (cannon);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		case 7://missle
			GameObject missle=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"))as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			missle.transform.SetParent (hitPoint,false);
			missle.transform.localScale = new Vector3 (-1,1,1);
			// Stops nearer the soldier than the shells of cases 6, 8 and 9, between -0.6 and -0.4.
			x=Random.Range(-0.6f,-0.4f);
			y=Random.Range(-0.1f,0.1f);
			missle.transform.localPosition = new Vector3 (-10,y,0);
			missle.GetComponent<Animator> ().Play ("fly");
			missle.transform.MoveToLocal (new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (missle);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		case 8://fort
			GameObject fort=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"))as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			fort.transform.SetParent (hitPoint,false);
			fort.transform.localScale = new Vector3 (-1,1,1);
			x=Random.Range(-1.2f,-1f);
			y=Random.Range(-0.1f,0.1f);
			fort.transform.localPosition = new Vector3 (-10,y,0);
			fort.transform.MoveToLocal (new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (fort);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		case 9://railGun
			GameObject rail=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"))as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			rail.transform.SetParent (hitPoint,false);
			rail.transform.localScale = new Vector3 (-1,1,1);
			x=Random.Range(-1.2f,-1f);
			y=Random.Range(-0.1f,0.1f);
			rail.transform.localPosition = new Vector3 (-10,y,0);
			rail.transform.MoveToLocal (new Vector3 (x, y, 0), 0.5f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (rail);
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		// Same timing as case 1, with the wave prefab and sound.
		case 10:
			GameObject wave=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/waveHit"))as GameObject;
			wave.transform.SetParent (hitPoint,false);
			wave.transform.localScale = new Vector3 (1, 1, 1);
			wave.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/wave");
			StartCoroutine (HitEffect (hitPoint));
			yield return new WaitForSeconds (0.1f);
			StartCoroutine(FightController.SelfDestroy(wave,1f));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnims[hitSoldier].Play ("move");
			break;
		case 11://blade
			// Close-combat attacker: the enemy's own soldier model, chosen by enemy.unit.Mold,
			// runs in mirrored from x -7, attacks, and after the hit is flipped to positive scale
			// and runs back to -7. path, like x and y, is declared here and reused by the later
			// cases.
			string path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject bladeSoldier=Instantiate(Resources.Load(path))as GameObject;
			bladeSoldier.transform.SetParent (hitPoint,false);
			bladeSoldier.transform.localScale = new Vector3 (-1,1,1);
			bladeSoldier.GetComponent<SwapColor> ().Show(flag);
			x=Random.Range(-0.5f,-0.3f);
			y = 0;
			bladeSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			// Animations are driven on the model's first child, where its Animator is looked up.
			bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			// Timeline for this case: 0.7 s approach, 0.4 s swing, 0.3 s hit and 0.1 s pause. The
			// retreat therefore starts 1.5 s in and the coroutine returns then, while the 0.7 s
			// return move is still running.
			yield return new WaitForSeconds (0.7f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// On a kill, the soldier stays in hit until the dead state after the switch replaces
			// it.
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			// The positive x scale mirrors the model for the return move toward -7.
			bladeSoldier.transform.localScale = new Vector3 (1,1,1);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			// The SelfDestroy argument matches the 0.7-second return move.
			StartCoroutine(FightController.SelfDestroy(bladeSoldier,0.7f));
			break;
		case 12://axe
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject axeSoldier=Instantiate(Resources.Load(path))as GameObject;
			axeSoldier.transform.SetParent (hitPoint,false);
			axeSoldier.transform.localScale = new Vector3 (-1,1,1);
			axeSoldier.GetComponent<SwapColor> ().Show(flag);
			// Same sequence as case 11, except the stop is between -0.6 and -0.45 and the swing
			// and hit waits are swapped to 0.3 and 0.4, still 1.5 s before the retreat.
			x=Random.Range(-0.6f,-0.45f);
			y = 0;
			axeSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (1,1,1);
			axeSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier,0.7f));
			break;
		case 13://spear
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject spearSoldier=Instantiate(Resources.Load(path))as GameObject;
			spearSoldier.transform.SetParent (hitPoint,false);
			spearSoldier.transform.localScale = new Vector3 (-1,1,1);
			spearSoldier.GetComponent<SwapColor> ().Show(flag);
			// Same as case 11 apart from the stop range of -0.7 to -0.5 and the blade sound.
			x=Random.Range(-0.7f,-0.5f);
			y = 0;
			spearSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (1,1,1);
			spearSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier,0.7f));
			break;
		case 14://Dagger
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject daggerSoldier=Instantiate(Resources.Load(path))as GameObject;
			daggerSoldier.transform.SetParent (hitPoint,false);
			daggerSoldier.transform.localScale = new Vector3 (-1,1,1);
			daggerSoldier.GetComponent<SwapColor> ().Show(flag);
			x=Random.Range(-0.65f,-0.5f);
			y = 0;
			daggerSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (1,1,1);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier,0.7f));
			break;
		case 15://halberd
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject halberdSoldier=Instantiate(Resources.Load(path))as GameObject;
			halberdSoldier.transform.SetParent (hitPoint,false);
			halberdSoldier.transform.localScale = new Vector3 (-1,1,1);
			halberdSoldier.GetComponent<SwapColor> ().Show(flag);
			// Stops between -1.3 and -1, farther out than cases 11 to 16.
			x=Random.Range(-1.3f,-1f);
			y = 0;
			halberdSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (1,1,1);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdSoldier,0.7f));
			break;
		case 16://sword
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject swordSoldier=Instantiate(Resources.Load(path))as GameObject;
			swordSoldier.transform.SetParent (hitPoint,false);
			swordSoldier.transform.localScale = new Vector3 (-1,1,1);
			swordSoldier.GetComponent<SwapColor> ().Show(flag);
			x=Random.Range(-0.8f,-0.6f);
			y = 0;
			swordSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.7f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.7f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (1,1,1);
			swordSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.7f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordSoldier,0.7f));
			break;
		case 17://titan
			path="Prefabs/Battle/FightEffect/CloseSoldiers/unit"+enemy.unit.Mold;
			GameObject titanSoldier=Instantiate(Resources.Load(path))as GameObject;
			titanSoldier.transform.SetParent (hitPoint,false);
			// The titan is drawn at 1.5 times size, lowered to y -0.2, and uses 0.8-second moves,
			// so its retreat starts at 0.8 + 0.4 + 0.4 + 0.1 = 1.7 seconds.
			titanSoldier.transform.localScale = new Vector3 (-1.5f,1.5f,1);
			titanSoldier.GetComponent<SwapColor> ().Show(flag);
			x=Random.Range(-1.5f,-1.3f);
			y = -0.2f;
			titanSoldier.transform.localPosition = new Vector3 (-7,y,-0.01f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			// Keeps the 1.5 magnitude while flipping the x sign for the return.
			titanSoldier.transform.localScale = new Vector3 (1.5f,1.5f,1);
			titanSoldier.transform.GetChild (0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (-7, y, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanSoldier,0.8f));
			break;
		case 19://ram
			// Ramming ship: a full fight unit prefab for the enemy Mold, set up from the enemy
			// troop through its SetTroop. It approaches from x -20 at double size, fires its ram
			// effect from the weapon1 child, and leaves toward -12 over 0.6 seconds.
			path="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject ramShip=Instantiate(Resources.Load(path))as GameObject;
			ramShip.transform.SetParent (hitPoint,false);
			ramShip.transform.localScale = new Vector3 (-2,2,1);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			x=Random.Range(-1.6f,-1.4f);
			y = 0.25f;
			ramShip.transform.localPosition = new Vector3 (-20,y,-0.01f);
			ramShip.transform.GetChild(0).GetComponent<Animator> ().Play ("normal");
			// Every Animator under the model's lastFire child is switched to lastFireBig for the
			// approach; anims is declared here and reassigned in case 20.
			Animator[] anims=ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator anim in anims) {
				anim.Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			ramShip.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject efe1=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))as GameObject;
			// The effect is parented under weapon1's first child with local values kept, so it
			// sits on the ship's weapon.
			efe1.transform.SetParent (ramShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
				SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Ship impacts use HitEffectBig instead of HitEffect.
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			ramShip.transform.MoveToLocal (new Vector3 (-12, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShip,0.6f));
			break;
		case 20://drill
			path="Prefabs/Battle/Fight/fightUnit"+enemy.unit.Mold;
			GameObject drillShip=Instantiate(Resources.Load(path))as GameObject;
			drillShip.transform.SetParent (hitPoint,false);
			drillShip.transform.localScale = new Vector3 (-2,2,1);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// Same as case 19, with a stop between -2.2 and -1.8, the drill effect, and a
			// 0.2-second wait before impact.
			x=Random.Range(-2.2f,-1.8f);
			y = 0.25f;
			drillShip.transform.localPosition = new Vector3 (-20,y,-0.01f);
			drillShip.transform.GetChild(0).GetComponent<Animator> ().Play ("normal");
			anims=drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
			foreach (Animator anim in anims) {
				anim.Play ("lastFireBig");
			}
				SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (x, y, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject efe2=Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))as GameObject;
			efe2.transform.SetParent (drillShip.transform.GetChild(0).Find("weapon1").GetChild(0),false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnims[hitSoldier].Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnims[hitSoldier].Play ("move");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (-12, y, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShip,0.6f));
			break;
		}
		// Runs after every case, including ids with no branch. It shows an explosion at the hit
		// point and the dead state, then awaits ActiveFalse, so the caller resumes only once the
		// soldier is hidden 1.5 seconds later.
		if (dead) {
			GameObject blust = Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS")) as GameObject;
				SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			blust.transform.SetParent (hitPoint, false);
			blust.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			blust.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			commonAnims[hitSoldier].Play ("dead");
			yield return StartCoroutine(ActiveFalse(hitSoldier));
		}
	}

	/// <summary>
	/// Hides the soldier after 1.5 seconds without changing soldierCount; later loops skip it
	/// through activeSelf.
	/// </summary>
	IEnumerator ActiveFalse(int num){
		yield return new  WaitForSeconds(1.5f);
		soldiers [num].SetActive (false);
	}

	/// <summary>
	/// Must be called before the coroutines. It stores the troop and shows slots by power ratio;
	/// with MaxPower 300 the cut-offs are 200.1 and 100.2, so currentPower 201 shows three, 150
	/// shows two and 100 shows one. Soldiers removed by an earlier EnemyHit are shown again here.
	/// </summary>
	public void SetTroop(Troop t){
		troop = t;
		// All three soldiers are re-enabled first.
		soldiers [0].SetActive (true);
		soldiers [1].SetActive (true);
		soldiers [2].SetActive (true);
		if (t.currentPower > t.MaxPower * 0.667) {
			soldierCount = 3;
		}else if(t.currentPower > t.MaxPower * 0.334){
			soldierCount = 2;
			soldiers [2].SetActive (false);
		}else{
			soldierCount = 1;
			soldiers [1].SetActive (false);
			soldiers [2].SetActive (false);
		}
		// All three bodies are recoloured, including hidden ones.
		for (int i = 0; i < 3; i++) {
			bodys [i].GetComponent<SwapColor>().Show(troop.Faction);
		}
	}

	/// <summary>
	/// Recomputes the count with SetTroop's thresholds from the troop's present power, so it can
	/// differ from soldierCount if the troop changed after SetTroop. It also ignores soldiers
	/// deactivated by EnemyHit.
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
	/// Spawns a small impact under hitPoint, jittered by up to 0.1 on x and y so repeated hits land
	/// at slightly different spots, then yields SelfDestroy with 0.7. EnemyHit starts it without
	/// waiting, so it plays alongside the victim's hit animation.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint){
		GameObject hit = Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect")) as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		hit.transform.SetParent (hitPoint, false);
		hit.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
		float x=Random.Range(-0.1f,0.1f);
		float y=Random.Range(-0.1f,0.1f);
		hit.transform.localPosition = new Vector3 (x, y, 0);
		hit.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		yield return StartCoroutine(FightController.SelfDestroy (hit, 0.7f));
	}

	/// <summary>
	/// Larger variant for ship impacts, using the same blustS prefab and blust state as the death
	/// explosion in EnemyHit.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint){
		GameObject hit = Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS")) as GameObject;
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		hit.transform.SetParent (hitPoint, false);
		hit.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
		float x=Random.Range(-0.1f,0.1f);
		float y=Random.Range(-0.1f,0.1f);
		hit.transform.localPosition = new Vector3 (x, y, 0);
		hit.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine(FightController.SelfDestroy (hit, 0.7f));
	}

}
