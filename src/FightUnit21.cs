/*
 * Plays the battle-screen animations of one fighting unit: its entry, its idle stance, volleys
 * from its second weapon, and its reactions when it is attacked. Awake sets the starting state of
 * the animators. Move, Stand, Attack and EnemyHit are coroutines that a caller steps through, and
 * each of them first replays the lastFire animators. EnemyHit picks one random hit point and
 * branches on the attacker's weapon id to spawn a projectile, a shield field, a close-combat
 * soldier or a ramming unit, all loaded from Resources. When dead is true it then starts the death
 * effects, which run alongside it and finish by deactivating the object. SetTroop supplies the
 * faction used to tint the body.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SoldierNum always reports 1, so this unit counts as a single body wherever IFightUnit callers
/// sum soldiers.
/// </summary>
public class FightUnit21 : MonoBehaviour, IFightUnit {

	/// <summary>
	/// Starting local position for Move. It is 5 units along x from standPoint, so each entry
	/// slides from x=5 to x=0.
	/// </summary>
	private Vector3 beginPoint = new Vector3(5, 0, 0);
	private Vector3 standPoint = new Vector3(0, 0, 0);
	/// <summary>
	/// Attack spawns one muzzle effect and one shell per transform here, but only when weaponOrder
	/// is 1.
	/// </summary>
	public Transform[] weapon2Points; 
	/// <summary>
	/// Random picks from this array place hit, shell and blast effects in EnemyHit, DeadEffect and
	/// DeadBlust. It must be non-empty, because indexing an empty array throws.
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Read only on the shielded paths of weapon ids 1 and 10, where one entry is chosen at random
	/// to hold the field effect.
	/// </summary>
	public Transform[] fieldPoints; 
	/// <summary>
	/// Kept disabled from Awake until the unit dies, so their "hurt" animation only appears during
	/// the death sequence.
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Enabled in Awake, replayed at the start of every public coroutine, and disabled on death so
	/// they stop animating.
	/// </summary>
	public Animator[] lastFire; 
	/// <summary>
	/// Main body animator. It is switched between "normal", "hit" and, on death, "dead".
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Stored by SetTroop. Only its Faction is read in this class.
	/// </summary>
	private Troop troop;
	public SpriteRenderer body; 
	/// <summary>
	/// Runs before any coroutine, so a freshly spawned unit starts with intact parts, running
	/// lastFire animators and the "normal" body state.
	/// </summary>
	void Awake () {
		for (int i = 0; i < breakPart.Length; i++) {
			breakPart [i].enabled = false;
		}
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].enabled = true;
		}
		commonAnim.enabled = true;
		commonAnim.Play ("normal");
	}
	/// <summary>
	/// Snaps to beginPoint first, so each call replays the full entry. The 1 s wait matches the
	/// MoveToLocal duration, so the caller's next step begins after arrival.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition = beginPoint;
		transform.MoveToLocal (standPoint, 1f, EasingEquations.Linear);
		yield return new WaitForSeconds (1);
	}
	/// <summary>
	/// Places the unit at its standing point with no travel. Yielding 0 waits one frame.
	/// </summary>
	public IEnumerator Stand()
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		transform.localPosition = standPoint;
		yield return 0;
	}
	/// <summary>
	/// Only weaponOrder 1 spawns anything. Any other value ends right after the lastFire replay.
	/// With two weapon2Points the call lasts 0.1 + 0.1 + 0.3 = 0.5 s.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		if (weaponOrder == 1) {
			for (int i = 0; i < weapon2Points.Length; i++) {
				GameObject s = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/gunFog"));
				s.transform.SetParent (weapon2Points [i], false);
				// The muzzle effect is handed to SelfDestroy with 0.5 s, shorter than the shell's
				// 1 s flight.
				s.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
				s.GetComponentInChildren<Animator> ().Play ("fog");
				StartCoroutine (FightController.SelfDestroy(s, 0.5f));
			
				GameObject g = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
				g.transform.SetParent (weapon2Points [i], false);
				g.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				// The shell starts 0.5 units left of its muzzle and travels to x = -10 in the
				// muzzle's local space. Its SelfDestroy delay equals the 1 s flight time.
				g.transform.localPosition = new Vector3 (-0.5f, 0f, 0f);
				g.transform.MoveToLocal (new Vector3 (-10f, 0f, 0f),1f,EasingEquations.Linear);
				SoundController.Instance.PlaySound ("Effect/Fight/cannon");
				StartCoroutine (FightController.SelfDestroy(g, 1f));
				// Staggers successive muzzles by 0.1 s, so the shots read as a volley instead of a
				// single burst.
				yield return new WaitForSeconds (0.1f);
			} 
			yield return new WaitForSeconds (0.3f);
		}
	}

	/// <summary>
	/// The caller decides the outcome; this coroutine only animates it. shield selects the field
	/// path for ids 1 and 10. dead keeps the body from returning to "normal" in the close-combat
	/// and ramming branches and triggers the death sequence after the switch.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon,bool dead,bool shield,bool dodge)
	{
		for (int i = 0; i < lastFire.Length; i++) {
			lastFire [i].Play ("lastFire");
		}
		// One hit point is chosen per call. The impact effects, the close-combat attacker and the
		// death blast all attach to this same point.
		Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
		int faceNum = enemy.Faction;
		// Factions above 16 fall back to 0 before SwapColor.Show tints the close-combat soldiers.
		// For example, 17 becomes 0 and 16 is kept. SetTroop passes Faction without this limit.
		if (faceNum > 16) {
			faceNum = 0;
		}
		// Weapon ids with no case here, such as 2 or 18, show no attack at all, but the death
		// sequence below still runs when dead is true.
		switch (enemyWeapon.id) {
		case 1:
			// A shielded hit shows only the field. Neither HitEffect nor the body's "hit"
			// animation plays. The two sounds are 0.1 s apart, and the branch lasts 0.3 s.
			if (shield) {
				Transform field = fieldPoints [Random.Range (0, fieldPoints.Length)];
				GameObject f = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamField"));
				f.transform.SetParent (field, false);
				f.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				f.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound ("Effect/Fight/spear");
				yield return new WaitForSeconds (0.1f);
				SoundController.Instance.PlaySound ("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy(f, 0.6f));

				yield return new WaitForSeconds (0.2f);
			} else {
				GameObject g1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
				g1.transform.SetParent (hitPoint, false);
				// The x scale is twice the y scale, so the beam prefab is stretched horizontally
				// to 1 × 0.5.
				g1.transform.localScale = new Vector3 (1f, 0.5f, 1f);
				g1.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/spear");
				StartCoroutine (HitEffect (hitPoint));
				yield return new WaitForSeconds (0.1f);
				// Handed to SelfDestroy with 1 s after the 0.1 s wait, so the beam is scheduled
				// about 1.1 s after it spawned, while this coroutine returns at 0.4 s.
				StartCoroutine (FightController.SelfDestroy(g1, 1f));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			// Both the shielded and the unshielded path end in "normal", even when dead is true.
			// The death block then switches the body to "dead".
			commonAnim.Play ("normal");
			break;
		case 6:
			// Incoming shell: it flies from x = -10 at a random height to just left of the hit
			// point. The negative x scale mirrors the prefab. The 0.5 s wait equals the flight, so
			// the impact and Destroy happen on arrival.
			GameObject g = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			g.transform.SetParent (hitPoint, false);
			g.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			// The landing spot varies per shot. For example, ranX -0.6 and ranY 0.05 ends the
			// shell 0.6 left and 0.05 above the hit point.
			float ranX = Random.Range (-0.7f, -0.5f);
			float ranY = Random.Range (-0.1f, 0.1f);
			g.transform.localPosition = new Vector3 (-10f, ranY, 0f);
			g.transform.MoveToLocal (new Vector3 (ranX, ranY, 0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (g);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 7:
			GameObject missle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			missle.transform.SetParent (hitPoint, false);
			missle.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			// ranX and ranY reuse the locals declared in case 6, because all switch sections share
			// one scope. Each case assigns them before use.
			ranX = Random.Range (-0.2f, 0f);
			ranY = Random.Range (-0.1f, 0.1f);
			missle.transform.localPosition = new Vector3 (-10f, ranY, 0f);
			missle.GetComponent<Animator> ().Play ("fly");
			missle.transform.MoveToLocal (new Vector3 (ranX, ranY, 0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (missle);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 8:
			// Same flight and impact timing as case 6, using the fortShell prefab.
			GameObject fort = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			fort.transform.SetParent (hitPoint, false);
			fort.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			ranX = Random.Range (-0.7f, -0.5f);
			ranY = Random.Range (-0.1f, 0.1f);
			fort.transform.localPosition = new Vector3 (-10f, ranY, 0f);
			fort.transform.MoveToLocal (new Vector3 (ranX, ranY, 0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (fort);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 9:
			// Same flight and impact timing as case 6, using the railgunShell prefab.
			GameObject rail = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound ("Effect/Fight/bombFly");
			rail.transform.SetParent (hitPoint, false);
			rail.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			ranX = Random.Range (-0.7f, -0.5f);
			ranY = Random.Range (-0.1f, 0.1f);
			rail.transform.localPosition = new Vector3 (-10f, ranY, 0f);
			rail.transform.MoveToLocal (new Vector3 (ranX, ranY, 0f),0.5f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.5f);
			StartCoroutine (HitEffect (hitPoint));
			Destroy (rail);
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			commonAnim.Play ("normal");
			break;
		case 10:
			// Mirrors case 1, with the waveField and waveHit prefabs and the wave sound.
			if (shield) {
				Transform field = fieldPoints [Random.Range (0, fieldPoints.Length)];
				GameObject f = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveField"));
				f.transform.SetParent (field, false);
				f.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
				f.GetComponent<Animator> ().Play ("field");
				SoundController.Instance.PlaySound ("Effect/Fight/wave");
				yield return new WaitForSeconds (0.1f);
				SoundController.Instance.PlaySound ("Effect/Fight/beamField");
				StartCoroutine (FightController.SelfDestroy(f, 0.6f));
				yield return new WaitForSeconds (0.2f);
			} else {
				GameObject g1 = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
				g1.transform.SetParent (hitPoint, false);
				g1.transform.localScale = new Vector3 (1f, 0.5f, 1f);
				g1.GetComponent<Animator> ().Play ("hit");
				SoundController.Instance.PlaySound ("Effect/Fight/wave");
				StartCoroutine (HitEffect (hitPoint));
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (FightController.SelfDestroy(g1, 1f));
				commonAnim.Play ("hit");
				yield return new WaitForSeconds (0.3f);
			}
			commonAnim.Play ("normal");
			break;
		case 11:
			// Close-combat attacker: the prefab is chosen by the enemy unit's Mold. It walks in
			// from x = -7 over 0.8 s, plays "attack", and the hit lands 0.4 s later. It then turns
			// around and walks out. This coroutine waits 0.8 + 0.4 + 0.3 + 0.1 = 1.6 s and does
			// not wait for the retreat.
			string bladeName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject bladeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (bladeName));
			bladeSoldier.transform.SetParent (hitPoint, false);
			bladeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			// The child at index 0 must carry the Animator that has the "assault" and "attack"
			// states, because every close-combat case drives it by index.
			bladeSoldier.GetComponent<SwapColor> ().Show(faceNum);
			ranX = Random.Range (-0.3f, -0.2f);
			ranY = 0;
			bladeSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			// When dead is true, the body is left in "hit", so the death block's "dead" follows
			// directly without a flicker back to "normal".
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			// Flipping the x scale from -0.5 to 0.5 turns the soldier around before it walks back
			// to x = -7.
			bladeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			bladeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			bladeSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			// The SelfDestroy delay equals the 0.8 s retreat, so the soldier is scheduled for
			// removal as it reaches its starting point.
			StartCoroutine (FightController.SelfDestroy (bladeSoldier,0.8f));
			break;
		case 12:
			string axeName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject axeSoldier = (GameObject)GameObject.Instantiate (Resources.Load (axeName));
			axeSoldier.transform.SetParent (hitPoint, false);
			axeSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			axeSoldier.GetComponent<SwapColor> ().Show(faceNum);
			ranX = Random.Range (-0.3f, -0.2f);
			ranY = 0;
			axeSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			// Compared with case 11, the hit lands earlier (0.3 s) and the recovery wait is longer
			// (0.4 s), so the total is still 1.6 s.
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			axeSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			axeSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			axeSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (axeSoldier,0.8f));
			break;
		case 13:
			string spearName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject spearSoldier = (GameObject)GameObject.Instantiate (Resources.Load (spearName));
			spearSoldier.transform.SetParent (hitPoint, false);
			spearSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			spearSoldier.GetComponent<SwapColor> ().Show(faceNum);
			// Spear soldiers stop anywhere in [-0.4, -0.2], a slightly wider range than blade and
			// axe.
			ranX = Random.Range (-0.4f, -0.2f);
			ranY = 0;
			spearSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			spearSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			spearSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			spearSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (spearSoldier,0.8f));
			break;
		case 14:
			string daggerName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject daggerSoldier = (GameObject)GameObject.Instantiate (Resources.Load (daggerName));
			daggerSoldier.transform.SetParent (hitPoint, false);
			daggerSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			daggerSoldier.GetComponent<SwapColor> ().Show(faceNum);
			// Dagger soldiers stop in [-0.35, -0.2].
			ranX = Random.Range (-0.35f, -0.2f);
			ranY = 0;
			daggerSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			daggerSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			daggerSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			daggerSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (daggerSoldier,0.8f));
			break;
		case 15:
			string halberdName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject halberdSoldier = (GameObject)GameObject.Instantiate (Resources.Load (halberdName));
			halberdSoldier.transform.SetParent (hitPoint, false);
			halberdSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			halberdSoldier.GetComponent<SwapColor> ().Show(faceNum);
			// Halberd soldiers stop much farther out, in [-0.75, -0.6], so the longer weapon
			// reaches the hit point from a distance.
			ranX = Random.Range (-0.75f, -0.6f);
			ranY = 0;
			halberdSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			halberdSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			halberdSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			halberdSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (halberdSoldier,0.8f));
			break;
		case 16:
			string swordName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject swordSoldier = (GameObject)GameObject.Instantiate (Resources.Load (swordName));
			swordSoldier.transform.SetParent (hitPoint, false);
			swordSoldier.transform.localScale = new Vector3 (-0.5f, 0.5f, 1f);
			swordSoldier.GetComponent<SwapColor> ().Show(faceNum);
			// Sword soldiers stop in [-0.45, -0.25] and use the 0.3 s / 0.4 s hit timing of case
			// 12.
			ranX = Random.Range (-0.45f, -0.25f);
			ranY = 0;
			swordSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.3f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			swordSoldier.transform.localScale = new Vector3 (0.5f, 0.5f, 1f);
			swordSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			swordSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (swordSoldier,0.8f));
			break;
		case 17:
			string titanName = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			GameObject titanSoldier = (GameObject)GameObject.Instantiate (Resources.Load (titanName));
			titanSoldier.transform.SetParent (hitPoint, false);
			// The titan is drawn at 0.75 scale instead of 0.5 and stands 0.1 lower. Its retreat
			// flip keeps the 0.75 magnitude.
			titanSoldier.transform.localScale = new Vector3 (-0.75f, 0.75f, 1f);
			titanSoldier.GetComponent<SwapColor> ().Show(faceNum);
			ranX = Random.Range (-0.6f, -0.5f);
			ranY = -0.1f;
			titanSoldier.transform.localPosition = new Vector3 (-7f, ranY, -0.01f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f),0.8f,EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("attack");
			SoundController.Instance.PlaySound ("Effect/Fight/blade");
			yield return new WaitForSeconds (0.4f);
			StartCoroutine (HitEffect (hitPoint));
			commonAnim.Play ("hit");
			// The titan waits 0.4 s both before and after its hit, so this branch lasts 1.7 s.
			yield return new WaitForSeconds (0.4f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			titanSoldier.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
			titanSoldier.transform.GetChild (0).GetComponent<Animator> ().Play ("assault");
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			titanSoldier.transform.MoveToLocal (new Vector3 (-7f, ranY, -0.01f),0.8f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (titanSoldier,0.8f));
			break;
		case 19:
			// Ramming attacker: a full fight-unit prefab chosen by Mold. SetTroop on its own
			// IFightUnit component tints it. It enters from x = -10 and stops in [-1, -0.8].
			string ramName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject ramShip = (GameObject)GameObject.Instantiate (Resources.Load (ramName));
			ramShip.transform.SetParent (hitPoint, false);
			ramShip.transform.localScale = new Vector3 (-1f, 1f, 1f);
			ramShip.GetComponent<IFightUnit> ().SetTroop(enemy);
			ranX = Random.Range (-1f,-0.8f);
			ranY = 0.16f;
			ramShip.transform.localPosition = new Vector3 (-10f, ranY, -0.01f);
			ramShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			// The spawned unit's child 0 must contain a "lastFire" child and a "weapon1" child
			// that has a child of its own. If either Find misses, it returns null and the next
			// call throws.
			Animator[] rLastFir = ramShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			for(int i=0;i<rLastFir.Length;i++){
				rLastFir [i].Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			ramShip.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			// The ram effect is parented to the attacker's weapon mount, so it moves with the
			// attacker and is removed along with it, since Unity destroys children together with
			// their parent.
			GameObject r = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/ramEffect"));
			r.transform.SetParent (ramShip.transform.GetChild (0).Find ("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.1f);
			// Ramming impacts use the larger blustS burst through HitEffectBig instead of the
			// small hitEffect.
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			// The retreat only goes back to x = -6 over 0.6 s, and SelfDestroy uses the same 0.6
			// s.
			ramShip.transform.MoveToLocal (new Vector3 (-6f, ranY, -0.01f),0.6f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (ramShip,0.6f));

			break;
		case 20:
			// Same as case 19, but the drill unit stops farther out, in [-1.2, -1]. Its impact
			// comes 0.2 s after the effect appears instead of 0.1 s.
			string drillName = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			GameObject drillShip = (GameObject)GameObject.Instantiate (Resources.Load (drillName));
			drillShip.transform.SetParent (hitPoint, false);
			drillShip.transform.localScale = new Vector3 (-1f, 1f, 1f);
			drillShip.GetComponent<IFightUnit> ().SetTroop(enemy);
			ranX = Random.Range (-1.2f,-1f);
			ranY = 0.16f;
			drillShip.transform.localPosition = new Vector3 (-10f, ranY, -0.01f);
			drillShip.transform.GetChild (0).GetComponent<Animator> ().Play ("normal");
			Animator[] dLastFir = drillShip.transform.GetChild (0).Find ("lastFire").GetComponentsInChildren<Animator> ();
			for(int i=0;i<dLastFir.Length;i++){
				dLastFir [i].Play ("lastFireBig");
			}
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new WaitForSeconds (0.8f);
			GameObject d = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/CloseShips/drillEffect"));
			d.transform.SetParent (drillShip.transform.GetChild (0).Find ("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound ("Effect/Fight/ram");
			yield return new WaitForSeconds (0.2f);
			StartCoroutine (HitEffectBig (hitPoint));
			commonAnim.Play ("hit");
			yield return new WaitForSeconds (0.3f);
			if (!dead) {
				commonAnim.Play ("normal");
			}
			yield return new WaitForSeconds (0.1f);
			SoundController.Instance.PlaySound ("Effect/Fight/assault");
			drillShip.transform.MoveToLocal (new Vector3 (-6f, ranY, -0.01f),0.6f,EasingEquations.Linear);
			StartCoroutine (FightController.SelfDestroy (drillShip,0.6f));
			break;
		}
		// The death sequence runs after whatever branch was taken. Everything after the large
		// blast is started as a separate coroutine, so EnemyHit returns right away, and the
		// visible death continues for about 1.5 s after that.
		if (dead) {
			GameObject gDeadBlust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			gDeadBlust.transform.SetParent(hitPoint, false);
			gDeadBlust.transform.localScale = new Vector3(0.75f, 0.75f, 1f);
			gDeadBlust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			commonAnim.Play ("dead");
			// Enabling the break-part animators here is what makes their "hurt" state visible.
			// Awake kept them disabled.
			for (int i = 0; i < breakPart.Length; i++) {
				breakPart [i].enabled = true;
				breakPart [i].Play ("hurt");
			}
			StartCoroutine (DeadEffect ());
			StartCoroutine (DeadBlust ());
			// Disabling the lastFire animators freezes them as they are.
			for (int i = 0; i < lastFire.Length; i++) {
				lastFire [i].enabled = false;
			}
			StartCoroutine (ActiveFalse());
		}
	}
	/// <summary>
	/// The 1.5 s delay outlasts DeadEffect (last spawn at 1.25 s) and DeadBlust (last at 1.2 s), so
	/// every death effect is spawned before the object is deactivated. Deactivation also stops
	/// coroutines still running on this object.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds (1.5f);
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// The body is tinted with the raw Faction, without the 16 limit that EnemyHit applies to
	/// attackers.
	/// </summary>
	public void SetTroop(Troop t)
	{
		troop = t;
		body.GetComponent<SwapColor> ().Show(troop.Faction);
	}

	public int SoldierNum()
	{
		return 1;
	}
	/// <summary>
	/// Small impact: the random jitter of ±0.1 on x and y keeps repeated hits on one point from
	/// stacking exactly. Yielding the SelfDestroy coroutine keeps this coroutine alive until that
	/// call finishes.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject g = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound ("Effect/Fight/smallBlust");
		g.transform.SetParent (hitPoint, false);
		g.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
		float ranX = Random.Range (-0.1f, 0.1f);
		float ranY = Random.Range (-0.1f, 0.1f);
		g.transform.localPosition = new Vector3 (ranX, ranY, 0f);
		g.transform.GetChild (0).GetComponent<Animator> ().Play ("hit");
		yield return StartCoroutine (FightController.SelfDestroy(g, 0.7f));
	}
	/// <summary>
	/// Same placement and jitter as HitEffect, but with the blustS prefab, the "blust" state and
	/// the big-blast sound.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject g = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
		g.transform.SetParent (hitPoint, false);
		g.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
		float ranX = Random.Range (-0.1f, 0.1f);
		float ranY = Random.Range (-0.1f, 0.1f);
		g.transform.localPosition = new Vector3 (ranX, ranY, 0f);
		g.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
		yield return StartCoroutine (FightController.SelfDestroy(g, 0.7f));
	}
	/// <summary>
	/// Five small impacts at random hit points, at 0.25, 0.5, 0.75, 1.0 and 1.25 s. The wait comes
	/// before each spawn.
	/// </summary>
	IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++) {
			yield return new WaitForSeconds (0.25f);
			StartCoroutine (HitEffect (hitPoints [Random.Range (0, hitPoints.Length)]));
		}
	}
	/// <summary>
	/// Three large bursts at 0.4, 0.8 and 1.2 s, each at a fresh random hit point with ±0.1 jitter.
	/// They overlap DeadEffect's small impacts.
	/// </summary>
	IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++) {
			yield return new WaitForSeconds (0.4f);
			Transform hitPoint = hitPoints [Random.Range (0, hitPoints.Length)];
			GameObject g = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound ("Effect/Fight/bigBlust");
			g.transform.SetParent (hitPoint, false);
			g.transform.localScale = new Vector3 (0.75f, 0.75f, 1f);
			float ranX = Random.Range (-0.1f, 0.1f);
			float ranY = Random.Range (-0.1f, 0.1f);
			g.transform.localPosition = new Vector3 (ranX, ranY, 0f);
			g.transform.GetChild (0).GetComponent<Animator> ().Play ("blust");
			StartCoroutine(FightController.SelfDestroy(g,0.7f));
		}
	}
}
