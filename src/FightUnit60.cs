/*
 * Plays the battle visuals and sounds for one fight unit through coroutines: entering the stage,
 * standing, firing its own weapons, and reacting when an enemy weapon hits it. Move, Stand and
 * Attack place the unit between three fixed local points. The isLeave flag lets Stand bring the
 * unit back in after Attack with order 0 has dashed it off to leavePoint. EnemyHit picks a random
 * hit point, plays an incoming effect chosen by the enemy weapon id, and runs the death sequence
 * when dead is set. Effects are loaded from Resources, parented to marker transforms, and handed
 * to FightController.SelfDestroy or Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The inspector arrays below must be filled on the prefab, because Awake and the coroutines index
/// them directly.
/// </summary>
public class FightUnit60 : MonoBehaviour, IFightUnit {

	public Transform weapon1Point;
	/// <summary>
	/// Muzzle markers for weapon order 1. Each marker gets one fog puff and one shell per attack,
	/// so the number of markers sets how long the volley lasts.
	/// </summary>
	public Transform[] weapon2Points;
	/// <summary>
	/// Impact markers, picked at random for every hit and death burst. The array must not be empty,
	/// because every lookup indexes it with Random.Range(0, Length).
	/// </summary>
	public Transform[] hitPoints;
	/// <summary>
	/// Markers where shield effects appear when shield is true for weapon ids 1 and 10.
	/// </summary>
	public Transform[] fieldPoints;

	/// <summary>
	/// Animators kept disabled from Awake until death, when each one is enabled and plays hurt.
	/// </summary>
	public Animator[] breakPart;
	/// <summary>
	/// Animators switched between the lastFire and lastFireBig states. They are enabled in Awake
	/// and disabled on death.
	/// </summary>
	public Animator[] lastFire;
	/// <summary>
	/// Body animator that moves between the normal, hit and dead states.
	/// </summary>
	public Animator commonAnim;

	/// <summary>
	/// Stored by SetTroop and read there to tint the body.
	/// </summary>
	private Troop troop;
	public SpriteRenderer body;
	/// <summary>
	/// True after Attack with order 0 has sent the unit to leavePoint. Stand reads it to bring the
	/// unit back in, and Move or Stand clears it.
	/// </summary>
	private bool isLeave;

	/// <summary>
	/// Local positions: the unit enters from x=5, stands at the origin and leaves toward x=-10.
	/// </summary>
	Vector3 beginPoint = new Vector3(5, 0, 0);
	Vector3 standPoint = new Vector3(0, 0, 0);
	Vector3 leavePoint = new Vector3(-10, 0, 0);

	/// <summary>
	/// Resets animator state before any coroutine runs, so a freshly spawned unit shows no damage
	/// parts and starts in the normal body state.
	/// </summary>
	void Awake () {

		for (int i = 0; i < breakPart.Length; i++)
		{
			breakPart[i].enabled = false;
		}

		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].enabled = true;
		}
		
		commonAnim.enabled = true;
		commonAnim.Play("normal");
	}

	/// <summary>
	/// Places the unit at beginPoint and hands a 1 second move to standPoint to MoveToLocal, then
	/// waits the same second so the caller's yield ends with the move. isLeave is cleared so that a
	/// following Stand does not replay the entry.
	/// </summary>
	public IEnumerator Move()
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		commonAnim.Play("normal");
		transform.localPosition = beginPoint;
		transform.MoveToLocal(standPoint, 1f);

		isLeave = false;
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// If the unit left during its last attack, it re-enters from beginPoint over 0.5 s; in every
	/// case it ends set to standPoint with the normal flame state. For example, after Attack(0)
	/// Stand takes 0.5 s plus one frame; otherwise it takes one frame.
	/// </summary>
	public IEnumerator Stand()
	{
		if(isLeave) {
			for (int i = 0; i < lastFire.Length; i++)
				{
					 lastFire[i].Play("lastFireBig");
				}
				transform.localPosition = beginPoint;
				transform.MoveToLocal(standPoint, 0.5f);
				yield return new WaitForSeconds(0.5f);
				isLeave = false;
		}
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		// Setting the position directly puts the unit at standPoint even on the path where no move
		// was started.
		transform.localPosition = standPoint;
		// Yielding 0 waits a single frame.
		yield return 0;
	}
	
	/// <summary>
	/// Order 0 dashes the unit from where it is to leavePoint in 0.8 s. Order 1 fires a shell from
	/// each weapon2Points marker in turn. Any other order only sets the normal flame state and ends
	/// at once.
	/// </summary>
	public IEnumerator Attack(int weaponOrder)
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}
		if (weaponOrder == 0)
		{
			for (int i = 0; i < lastFire.Length; i++)
			{
				lastFire[i].Play("lastFireBig");
			}
			commonAnim.Play("normal");
			
			transform.MoveToLocal(leavePoint, 0.8f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// Marks the unit as gone, so the next Stand brings it back in from beginPoint.
			isLeave = true;
			yield return new WaitForSeconds(0.8f);
		}
		else if (weaponOrder == 1)
		{
			// Shots are spaced 0.1 s apart and followed by 0.3 s more. With two markers the
			// coroutine lasts 0.2 + 0.3 = 0.5 s.
			for (int i = 0; i < weapon2Points.Length; i++)
			{
				GameObject fog = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/gunFog"));
				// SetParent with false keeps the prefab's local values, so the scale and position
				// set next are relative to the marker.
				fog.transform.SetParent(weapon2Points[i],false);
				fog.transform.localScale = new Vector3(.75f,.75f,1);
				fog.GetComponentInChildren<Animator>().Play("fog");
				StartCoroutine(FightController.SelfDestroy(fog, .5f));

				GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
				cannon.transform.SetParent(weapon2Points[i],false);
				cannon.transform.localScale = new Vector3(.5f,.5f,1);
				cannon.transform.localPosition = new Vector3(-0.5f,0,0);
				// The shell is sent 10 units along negative local x in 1 s and is handed to
				// SelfDestroy with that same second.
				cannon.transform.MoveToLocal(new Vector3(-10f,0,0),1f);
				SoundController.Instance.PlaySound("Effect/Fight/cannon");
				StartCoroutine(FightController.SelfDestroy(cannon, 1f));
				yield return new WaitForSeconds(.1f);
			}
			yield return new WaitForSeconds(.3f);
		}
	}

	/// <summary>
	/// Plays the arrival of one enemy weapon on this unit, chosen by enemyWeapon.id, then the death
	/// sequence when dead is true. The coroutine's own length covers the approach, impact and
	/// recoil. Attacker retreats and clean-up run as separate coroutines, so it returns before the
	/// attackers have left.
	/// </summary>
	public IEnumerator EnemyHit(Troop enemy,UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		for (int i = 0; i < lastFire.Length; i++)
		{
			lastFire[i].Play("lastFire");
		}

		// Random.Range with int bounds excludes the upper bound, so with three hit points the
		// index is 0, 1 or 2.
		Transform hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
		int faction = enemy.Faction;
		// Factions above 16 fall back to 0 before attackers are tinted. For example, 17 becomes 0,
		// while 16 is kept.
		if(faction > 16){
			faction = 0;
		}
		// Ids with no case, such as 18, play no incoming effect, but the dead block below still
		// runs.
		switch (enemyWeapon.id)
		{
			// Shielded hits show a field at a random fieldPoints marker and skip the hit pose.
			// Unshielded hits show a hit effect at the hit point and hold the hit state for 0.3 s.
			case 1:
				if(shield)	//防御
				{
					Transform	field_point = fieldPoints[Random.Range(0,fieldPoints.Length)];
					var field = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamField"));
					field.transform.SetParent (field_point,false);
					field.transform.localScale = new Vector3(.5f,.5f,1);
					field.GetComponent<Animator>().Play("field");

					SoundController.Instance.PlaySound("Effect/Fight/spear");
					yield return new WaitForSeconds(0.1f);
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.6f));
					yield return new WaitForSeconds (0.2f);
				}else
				{
					var field = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/beamHit"));
					field.transform.SetParent (hitPoint,false);
					field.transform.localScale = new Vector3(1f,.5f,1);
					field.GetComponent<Animator>().Play("hit");

					SoundController.Instance.PlaySound("Effect/Fight/spear");
					StartCoroutine( HitEffect(hitPoint));
					yield return new WaitForSeconds(0.1f);
					StartCoroutine(FightController.SelfDestroy(field, 1f));

					commonAnim.Play("hit");
					yield return new WaitForSeconds (0.3f);
				}
				// Both branches return to normal, even when dead is set; the death block later
				// replaces this with dead.
				commonAnim.Play("normal");
				break;

			// Cases 6 to 9 follow one pattern. A shell starts at x=-10 beside the hit point, flies
			// in over 0.5 s to a random spot just left of it, and is destroyed on arrival. A small
			// hit effect and a 0.3 s hit pose follow. The cases differ in prefab, in the missile's
			// fly animation and in the x range.
			case 6:
				GameObject cannon = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				cannon.transform.SetParent(hitPoint,false);
				// The negative x scale mirrors the prefab, so it faces the opposite way from the
				// shells this unit fires in Attack.
				cannon.transform.localScale = new Vector3(-.5f,.5f,1);
				// x and y are declared in this case, but their scope is the whole switch block, so
				// later cases assign them instead of declaring them again.
				float x = Random.Range(-0.7f, -0.5f);
				float y = Random.Range(-0.1f, 0.1f);
				cannon.transform.localPosition = new Vector3(-10,y,0);
				cannon.transform.MoveToLocal(new Vector3(x,y,0),.5f);
				yield return new WaitForSeconds(.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(cannon);

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play("normal");
				break;

			case 7:
				GameObject missle = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				missle.transform.SetParent(hitPoint,false);
				missle.transform.localScale = new Vector3(-.5f,.5f,1);
				// The missile stops closer, with x in [-0.2, 0), than the shells' range of [-0.7,
				// -0.5].
				x = Random.Range(-0.2f, 0f);
				y = Random.Range(-0.1f, 0.1f);
				missle.transform.localPosition = new Vector3(-10,y,0);
				missle.GetComponent<Animator>().Play("fly");
				missle.transform.MoveToLocal(new Vector3(x,y,0),.5f);
				yield return new WaitForSeconds(.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(missle);

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play("normal");
				break;

			case 8:
				GameObject fort = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				fort.transform.SetParent(hitPoint,false);
				fort.transform.localScale = new Vector3(-.5f,.5f,1);
				x = Random.Range(-0.7f, -0.5f);
				y = Random.Range(-0.1f, 0.1f);
				fort.transform.localPosition = new Vector3(-10,y,0);
				fort.transform.MoveToLocal(new Vector3(x,y,0),.5f);
				yield return new WaitForSeconds(.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(fort);

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play("normal");
				break;

			case 9:
				GameObject rail = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
				SoundController.Instance.PlaySound("Effect/Fight/bombFly");
				rail.transform.SetParent(hitPoint,false);
				rail.transform.localScale = new Vector3(-.5f,.5f,1);
				x = Random.Range(-0.7f, -0.5f);
				y = Random.Range(-0.1f, 0.1f);
				rail.transform.localPosition = new Vector3(-10,y,0);
				rail.transform.MoveToLocal(new Vector3(x,y,0),.5f);
				yield return new WaitForSeconds(.5f);
				StartCoroutine(HitEffect(hitPoint));
				Destroy(rail);

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				commonAnim.Play("normal");
				break;

			// Same shield and hit split as case 1, using the wave prefabs and wave sound.
			case 10:
				if(shield)	//防御
				{
					Transform	field_point = fieldPoints[Random.Range(0,fieldPoints.Length)];
					var field = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveField"));
					field.transform.SetParent (field_point,false);
					field.transform.localScale = new Vector3(.5f,.5f,1);
					field.GetComponent<Animator>().Play("field");
					
					SoundController.Instance.PlaySound("Effect/Fight/wave");
					yield return new WaitForSeconds(0.1f);
					SoundController.Instance.PlaySound("Effect/Fight/beamField");
					StartCoroutine(FightController.SelfDestroy(field, 0.6f));
					yield return new WaitForSeconds (0.2f);
				}else
				{
					var field = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/Battle/FightEffect/waveHit"));
					field.transform.SetParent (hitPoint,false);
					field.transform.localScale = new Vector3(1f,.5f,1);
					field.GetComponent<Animator>().Play("hit");

					SoundController.Instance.PlaySound("Effect/Fight/wave");
					StartCoroutine( HitEffect(hitPoint));
					yield return new WaitForSeconds(0.1f);
					StartCoroutine(FightController.SelfDestroy(field, 1f));

					commonAnim.Play("hit");
					yield return new WaitForSeconds (0.3f);
				}
				commonAnim.Play("normal");
				break;

			// Cases 11 to 17 bring in an attacker from the CloseSoldiers prefab chosen by
			// enemy.unit.Mold and tinted with the clamped faction. It runs in from x=-7 over 0.8 s
			// and attacks. After the hit it turns round by flipping its x scale and runs back to
			// x=-7, while SelfDestroy is given the same 0.8 s. Here the coroutine lasts 0.8 + 0.4
			// + 0.3 + 0.1 = 1.6 s and returns as the retreat begins.
			case 11:
				// The path is built from Mold; for example, Mold 3 loads .../CloseSoldiers/unit3.
				// The prefab needs a SwapColor component on its root and an Animator on its first
				// child.
				string bladePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject bladeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(bladePath));
				bladeSoldier.transform.SetParent(hitPoint, false);
				bladeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				bladeSoldier.GetComponent<SwapColor>().Show(faction);
				x = Random.Range(-0.3f, -0.2f);
				y = 0;
				bladeSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);

				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				
				yield return new WaitForSeconds(0.8f);
				
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
				yield return new WaitForSeconds(0.4f);
				
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);

				// When dead is set, the unit stays in hit until the death block plays dead, so it
				// does not flash back to normal.
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				bladeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				bladeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				bladeSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
				break;

			// Differs from case 11 in sound and timing: the strike lands after 0.3 s and the hit
			// pose lasts 0.4 s, so the total is still 1.6 s.
			case 12:
				string axePath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject axeSoldier = (GameObject)GameObject.Instantiate(Resources.Load(axePath));
				axeSoldier.transform.SetParent(hitPoint, false);
				axeSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				axeSoldier.GetComponent<SwapColor>().Show(faction);

				x = Random.Range(-0.3f, -0.2f);
				y = 0;
				axeSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);

				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.4f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				axeSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				axeSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				axeSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
				break;

			// Same timing as case 11, with a wider stopping range of x in [-0.4, -0.2].
			case 13:
				string spearPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject spearSoldier = (GameObject)GameObject.Instantiate(Resources.Load(spearPath));
				spearSoldier.transform.SetParent(hitPoint, false);
				spearSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				spearSoldier.GetComponent<SwapColor>().Show(faction);

				x = Random.Range(-0.4f, -0.2f);
				y = 0;
				spearSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);

				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				spearSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				spearSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				spearSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
				break;

			// Case 11 timing, stopping with x in [-0.35, -0.2].
			case 14:
				string daggerPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject daggerSoldier = (GameObject)GameObject.Instantiate(Resources.Load(daggerPath));
				daggerSoldier.transform.SetParent(hitPoint, false);
				daggerSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				daggerSoldier.GetComponent<SwapColor>().Show(faction);
				x = Random.Range(-0.35f, -0.2f);
				y = 0;
				daggerSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);

				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				daggerSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				daggerSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				daggerSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
				break;

			// Stops farther out, with x in [-0.75, -0.6], using the case 12 timing.
			case 15:
				string halbeardPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject halberdSoldier = (GameObject)GameObject.Instantiate(Resources.Load(halbeardPath));
				halberdSoldier.transform.SetParent(hitPoint, false);
				halberdSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				halberdSoldier.GetComponent<SwapColor>().Show(faction);
				x = Random.Range(-0.75f, -0.6f);
				y = 0;
				halberdSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.4f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				halberdSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				halberdSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				halberdSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
				break;

			// Stops with x in [-0.45, -0.25], using the case 12 timing.
			case 16:
				string swordPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject swordSoldier = (GameObject)GameObject.Instantiate(Resources.Load(swordPath));
				swordSoldier.transform.SetParent(hitPoint, false);
				swordSoldier.transform.localScale = new Vector3(-0.5f,0.5f,1);
				swordSoldier.GetComponent<SwapColor>().Show(faction);
				x = Random.Range(-0.45f, -0.25f);
				y = 0;
				swordSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.3f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.4f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				swordSoldier.transform.localScale = new Vector3(0.5f,0.5f,1);
				swordSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				swordSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
				break;
			// A larger attacker: scale 0.75 instead of 0.5 and y of -0.1, with 0.4 s both before
			// and after the strike, for 0.8 + 0.4 + 0.4 + 0.1 = 1.7 s in total.
			case 17:
				string titanPath = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
				GameObject titanSoldier = (GameObject)GameObject.Instantiate(Resources.Load(titanPath));
				titanSoldier.transform.SetParent(hitPoint, false);
				titanSoldier.transform.localScale = new Vector3(-0.75f,0.75f,1);
				titanSoldier.GetComponent<SwapColor>().Show(faction);
				x = Random.Range(-0.6f, -0.5f);
				y = -0.1f;
				titanSoldier.transform.localPosition = new Vector3(-7,y,-0.01f);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(x,y,-0.01f),.8f);
				yield return new WaitForSeconds(0.8f);
				
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("attack");
				SoundController.Instance.PlaySound("Effect/Fight/blade");
				yield return new WaitForSeconds(0.4f);
				StartCoroutine(HitEffect(hitPoint));
				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.4f);
				
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				
				yield return new WaitForSeconds(0.1f);
				titanSoldier.transform.localScale = new Vector3(0.75f,0.75f,1);
				titanSoldier.transform.GetChild(0).GetComponent<Animator>().Play("assault");
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				titanSoldier.transform.MoveToLocal(new Vector3(-7,y,-0.01f),.8f);
				
				StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
				break;

			// Ram attack using a full fight unit prefab from Prefabs/Battle/Fight chosen by Mold.
			// It is mirrored with x scale -1 and given the enemy troop through its own SetTroop.
			// The prefab must have a first child with an Animator, a lastFire child whose
			// Animators switch to the big state, and a weapon1 child that has a child of its own
			// to hold the impact effect.
			case 19:
				string ramPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
				GameObject ramShip = (GameObject)GameObject.Instantiate(Resources.Load(ramPath));
				ramShip.transform.SetParent(hitPoint, false);
				ramShip.transform.localScale = new Vector3(-1,1,1);
				
				ramShip.GetComponent<IFightUnit>().SetTroop(enemy);

				x = Random.Range(-1f, -0.8f);
				y = 0.16f;
				ramShip.transform.localPosition = new Vector3(-10,y,-0.01f);

				ramShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

				Animator[] ramLasts = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
				foreach(Animator a in ramLasts)
				{
					a.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				ramShip.transform.MoveToLocal(new Vector3(x, y,-0.01f), 0.8f);
				yield return new WaitForSeconds(0.8f);


				GameObject ramEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect")); 
				// The ram effect is parented under the ship's weapon marker, so it moves with the
				// ship during the retreat.
				ramEffect.transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.1f);

				// The ram uses the larger blustS burst instead of the small hit effect.
				StartCoroutine(HitEffectBig(hitPoint));

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				yield return new WaitForSeconds(0.1f);

				SoundController.Instance.PlaySound("Effect/Fight/assault");
				// Backs off only to x=-6 over 0.6 s, not to the -10 it came from, with SelfDestroy
				// given the same 0.6 s.
				ramShip.transform.MoveToLocal(new Vector3(-6, y,-0.01f), 0.6f);
				StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
				break;

			// Same as case 19, but with the drill effect, a stop with x in [-1.2, -1], and 0.2 s
			// from contact to impact instead of 0.1 s.
			case 20:
				string drillPath = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
				GameObject drillShip = (GameObject)GameObject.Instantiate(Resources.Load(drillPath));
				drillShip.transform.SetParent(hitPoint, false);
				drillShip.transform.localScale = new Vector3(-1,1,1);
				
				drillShip.GetComponent<IFightUnit>().SetTroop(enemy);

				x = Random.Range(-1.2f, -1f);
				y = 0.16f;
				drillShip.transform.localPosition = new Vector3(-10,y,-0.01f);

				drillShip.transform.GetChild(0).GetComponent<Animator>().Play("normal");

				Animator[] drillLasts = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<Animator>();
				foreach(Animator a in drillLasts)
				{
					a.Play("lastFireBig");
				}
				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal(new Vector3(x, y,-0.01f), 0.8f);
				yield return new WaitForSeconds(0.8f);


				GameObject drillEffect = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect")); 
				drillEffect.transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
				SoundController.Instance.PlaySound("Effect/Fight/ram");
				yield return new WaitForSeconds(0.2f);

				StartCoroutine(HitEffectBig(hitPoint));

				commonAnim.Play("hit");
				yield return new WaitForSeconds (0.3f);
				if(!dead)
				{
					commonAnim.Play("normal");
				}
				yield return new WaitForSeconds(0.1f);

				SoundController.Instance.PlaySound("Effect/Fight/assault");
				drillShip.transform.MoveToLocal(new Vector3(-6, y,-0.01f), 0.6f);
				StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
				break;

			default:
				break;
		}

		// Runs after every case, including ids with no case. The bursts overlap: DeadEffect fires
		// 5 hit effects 0.25 s apart, ending at 1.25 s, and DeadBlust fires 3 blasts 0.4 s apart,
		// ending at 1.2 s. ActiveFalse hides the unit at 1.5 s, after both loops are done.
		if(dead)
		{
			GameObject blustL = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustL"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blustL.transform.SetParent(hitPoint,false);
			blustL.transform.localScale = new Vector3(.75f,.75f,1);
			blustL.transform.GetChild(0).GetComponent<Animator>().Play("blust");

			commonAnim.Play("dead");
			// The damage parts start animating only now, because Awake left them disabled.
			for (int i = 0; i < breakPart.Length; i++)
			{
				breakPart[i].enabled = true;
				breakPart[i].Play("hurt");
			}

			StartCoroutine(DeadEffect());
			StartCoroutine(DeadBlust());

			// Flame animators stop updating from here on.
			for (int i = 0; i < lastFire.Length; i++)
			{
				lastFire[i].enabled = false;
			}
			
			StartCoroutine(ActiveFalse());
		}
	}

	/// <summary>
	/// Deactivating the GameObject stops coroutines running on this component, so the 1.5 s delay
	/// lets the 1.25 s and 1.2 s death loops finish first.
	/// </summary>
	IEnumerator ActiveFalse()
	{
		yield return new WaitForSeconds(1.5f);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Stores the troop and tints body by its faction, so body must carry a SwapColor. Unlike
	/// EnemyHit, this passes the faction without clamping it to 0.
	/// </summary>
	public void SetTroop(Troop t)
	{
		this.troop = t;
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}

	/// <summary>
	/// Always reports one soldier for this unit.
	/// </summary>
	public int SoldierNum()
	{
		return 1;
	}

	/// <summary>
	/// Spawns the small hit effect at a random offset of up to 0.1 on each axis around the marker.
	/// Because it yields on the nested coroutine, it ends only when SelfDestroy, started with 0.7
	/// s, finishes.
	/// </summary>
	IEnumerator HitEffect(Transform hitPoint)
	{
		GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(.75f,.75f,1);
		float a = Random.Range(-0.1f,0.1f);
		float b = Random.Range(-0.1f,0.1f);
		blust.transform.localPosition = new Vector3(a,b,0);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("hit");
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}

	/// <summary>
	/// Same as HitEffect, but with the blustS prefab, the big blast sound and the blust state.
	/// </summary>
	IEnumerator HitEffectBig(Transform hitPoint)
	{
		GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blust.transform.SetParent(hitPoint,false);
		blust.transform.localScale = new Vector3(.75f,.75f,1);
		float a = Random.Range(-0.1f,0.1f);
		float b = Random.Range(-0.1f,0.1f);
		blust.transform.localPosition = new Vector3(a,b,0);
		blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blust,0.7f));
	}

	/// <summary>
	/// Five hits on random markers at 0.25 s intervals; the first lands at 0.25 s and the last at
	/// 1.25 s.
	/// </summary>
	IEnumerator DeadEffect()
	{
		for (int i = 0; i < 5; i++)
		{
			yield return new WaitForSeconds(0.25f);
			StartCoroutine(HitEffect(hitPoints[Random.Range(0,hitPoints.Length)]));
		}
	}

	/// <summary>
	/// Three blustS bursts at 0.4, 0.8 and 1.2 s. The loop body repeats HitEffectBig inline but
	/// does not wait on SelfDestroy, so the loop ends right after the third burst.
	/// </summary>
	IEnumerator DeadBlust()
	{
		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(0.4f);
			Transform hitPoint = hitPoints[Random.Range(0,hitPoints.Length)];
			GameObject blust = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint,false);
			blust.transform.localScale = new Vector3(.75f,.75f,1);
			float a = Random.Range(-0.1f,0.1f);
			float b = Random.Range(-0.1f,0.1f);
			blust.transform.localPosition = new Vector3(a,b,0);
			blust.transform.GetChild(0).GetComponent<Animator>().Play("blust");
			StartCoroutine(FightController.SelfDestroy(blust,0.7f));
		}
	}
}
