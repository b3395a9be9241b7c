/// <summary>
/// Plays the on-screen battle animations for a single unit, such as its entrance, idle stance, two
/// attack styles and its reaction to being hit, by driving its Animator, tweening its local
/// position and spawning effect prefabs loaded from Resources along with sounds. Callers run the
/// public IEnumerator methods as coroutines and resume once each has waited out its own animation
/// time. Attack with order 1 sends the unit off to leavePoint and sets isLeave; the next Stand then
/// re-enters it from beginPoint, and Move clears the flag unconditionally. EnemyHit picks a random
/// hit point and plays the effect for the enemy's weapon id there; when the hit is fatal it adds an
/// explosion and the "dead" state, then deactivates the object after 1.5 seconds. SetTroop tints
/// the body by faction, and SoldierNum reports a single soldier.
/// </summary>
public class FightUnit92 : UnityEngine.MonoBehaviour, IFightUnit
{
	/// <summary>
	/// Parent transform for the launch effect spawned by Attack with weaponOrder 0.
	/// </summary>
	public UnityEngine.Transform weapon1Point;

	public UnityEngine.Transform weapon2Point;

	public UnityEngine.Transform[] hitPoints;

	public UnityEngine.Transform[] fieldPoints;

	/// <summary>
	/// The unit's own Animator, switched by state name between "move", "assault", "shoot", "hit"
	/// and "dead" by the coroutines below.
	/// </summary>
	public UnityEngine.Animator commonAnim;

	/// <summary>
	/// Assigned in SetTroop and read there to pick the body colour.
	/// </summary>
	private Troop troop;

	/// <summary>
	/// True after Attack with order 1 has moved the unit out to leavePoint; Stand reads it to
	/// decide whether to bring the unit back in, and Move and Stand reset it.
	/// </summary>
	private bool isLeave;

	public UnityEngine.SpriteRenderer body;

	/// <summary>
	/// Local entry position; Move and the re-entry branch of Stand snap the unit here before
	/// tweening it to standPoint.
	/// </summary>
	private UnityEngine.Vector3 beginPoint = new UnityEngine.Vector3(6f, 0f, 0f);

	/// <summary>
	/// Local resting position that every entry tween ends at.
	/// </summary>
	private UnityEngine.Vector3 standPoint = new UnityEngine.Vector3(0f, 0f, 0f);

	/// <summary>
	/// Local exit target for the charge in Attack with order 1; its x of -10 lies on the opposite
	/// side from beginPoint's x of 6.
	/// </summary>
	private UnityEngine.Vector3 leavePoint = new UnityEngine.Vector3(-10f, 0f, 0f);

	/// <summary>
	/// Enables the animator and starts "move" on creation so the unit animates before any coroutine
	/// runs.
	/// </summary>
	private void Awake()
	{
		commonAnim.enabled = true;
		commonAnim.Play("move");
	}

	public System.Collections.IEnumerator Move()
	{
		commonAnim.Play("move");
		// Snaps to beginPoint first so the slide always covers the same path, x going from 6 to 0
		// over one second.
		base.transform.localPosition = beginPoint;
		TransformAnimationExtensions.MoveToLocal(base.transform, standPoint, 1f, EasingEquations.Linear);
		isLeave = false;
		// Waits the same one second passed to MoveToLocal, so the caller resumes only once the
		// entrance has taken its full time.
		yield return new UnityEngine.WaitForSeconds(1f);
	}

	public System.Collections.IEnumerator Stand()
	{
		// After a charge the unit has ended at leavePoint, so it is placed at beginPoint and
		// slides back to standPoint in half a second with the "assault" state; otherwise it is
		// snapped straight to standPoint with no wait.
		if (isLeave)
		{
			commonAnim.Play("assault");
			base.transform.localPosition = beginPoint;
			TransformAnimationExtensions.MoveToLocal(base.transform, standPoint, 0.5f, EasingEquations.Linear);
			isLeave = false;
			yield return new UnityEngine.WaitForSeconds(0.5f);
		}
		else
		{
			commonAnim.Play("move");
			base.transform.localPosition = standPoint;
		}
		// Yielding 0 waits one frame before the coroutine ends, in either branch.
		yield return 0;
	}

	public System.Collections.IEnumerator Attack(int weaponOrder)
	{
		// Only orders 0 and 1 are handled; any other value ends the coroutine at once with nothing
		// played.
		if (weaponOrder == 0)
		{
			commonAnim.Play("shoot");
			// Gives the "shoot" state 0.2 seconds before the launch effect appears.
			yield return new UnityEngine.WaitForSeconds(0.2f);
			UnityEngine.GameObject gameObject = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/waveLaunch"));
			// Passing false keeps the prefab's own local offset, so it sits relative to
			// weapon1Point rather than at its world position.
			gameObject.transform.SetParent(weapon1Point, false);
			gameObject.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			gameObject.GetComponent<UnityEngine.Animator>().Play("launch");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			// The launch effect is removed one second later by a coroutine running on this
			// behaviour, while this method waits the same second before returning to "move".
			StartCoroutine(FightController.SelfDestroy(gameObject, 1f));
			yield return new UnityEngine.WaitForSeconds(1f);
			commonAnim.Play("move");
		}
		else if (weaponOrder == 1)
		{
			commonAnim.Play("assault");
			// Charges the unit off to leavePoint over 0.8 seconds and leaves it there; the
			// animator stays in "assault" and isLeave tells the next Stand to bring it back from
			// beginPoint.
			TransformAnimationExtensions.MoveToLocal(base.transform, leavePoint, 0.8f, EasingEquations.Linear);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			isLeave = true;
			yield return new UnityEngine.WaitForSeconds(0.8f);
		}
	}

	public System.Collections.IEnumerator EnemyHit(Troop enemy, UnitWeapon enemyWeapon, bool dead, bool shield, bool dodge)
	{
		// The int overload of Random.Range excludes its upper bound, so each index from 0 to
		// hitPoints.Length - 1 can be chosen.
		UnityEngine.Transform hitPoint = hitPoints[UnityEngine.Random.Range(0, hitPoints.Length)];
		int num = enemy.Faction;
		if (num > 16)
		{
			num = 0;
		}
		// Puts the unit in "move" first; a weapon id with no case here, such as 2 or 18, plays
		// nothing further and goes straight to the dead check after the switch.
		commonAnim.Play("move");
		// Each case plays the enemy weapon's visual at hitPoint and ends with the unit back in
		// "move", or, in the melee and ship cases, only when dead is false, so that the "dead"
		// state set below takes over.
		switch (enemyWeapon.id)
		{
		case 1:
		{
			UnityEngine.GameObject spear = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/beamHit"));
			spear.transform.SetParent(hitPoint, false);
			spear.transform.localScale = new UnityEngine.Vector3(1f, 0.75f, 1f);
			spear.GetComponent<UnityEngine.Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/spear");
			// The small impact effect starts in parallel and is not waited on; this case waits 0.1
			// seconds, hands the beam effect to SelfDestroy and plays "hit" for 0.3 seconds, 0.4
			// seconds in all.
			StartCoroutine(HitEffect(hitPoint));
			yield return new UnityEngine.WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(spear, 1f));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			commonAnim.Play("move");
			break;
		}
		case 6:
		{
			// The cannon, missile, fort and railgun cases share one pattern: a shell spawned at x
			// -10 under hitPoint flies in over 0.5 seconds and is destroyed on arrival; the unit
			// then shows a shield field for 0.5 seconds when shield is true, or plays "hit" for
			// 0.3 seconds otherwise.
			UnityEngine.GameObject cannon = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/canoonShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			cannon.transform.SetParent(hitPoint, false);
			// A negative x scale mirrors the shell so that it faces its direction of travel, from
			// negative x toward the hit point.
			cannon.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			// The landing x is random in [-1.2, -1] and y in [-0.1, 0.1], the same y being used
			// for start and end so the flight is level; for instance, with ranY2 = 0.05 the shell
			// travels from (-10, 0.05) to about (-1.1, 0.05).
			float ranX2 = UnityEngine.Random.Range(-1.2f, -1f);
			float ranY2 = UnityEngine.Random.Range(-0.1f, 0.1f);
			cannon.transform.localPosition = new UnityEngine.Vector3(-10f, ranY2, 0f);
			TransformAnimationExtensions.MoveToLocal(cannon.transform, new UnityEngine.Vector3(ranX2, ranY2, 0f), 0.5f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			// The shell is destroyed at once instead of through SelfDestroy, because it has
			// arrived once the 0.5 second wait is over.
			UnityEngine.Object.Destroy(cannon);
			// A shielded hit swaps the "hit" state for the field effect, so the unit stays in its
			// current state during the 0.5 seconds.
			if (shield)
			{
				UnityEngine.GameObject field3 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field3.transform.SetParent(hitPoint, false);
				field3.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
				field3.GetComponent<UnityEngine.Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(field3, 0.5f));
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
			else
			{
				commonAnim.Play("hit");
				yield return new UnityEngine.WaitForSeconds(0.3f);
			}
			commonAnim.Play("move");
			break;
		}
		case 7:
		{
			UnityEngine.GameObject missle = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/missleHit"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			missle.transform.SetParent(hitPoint, false);
			missle.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			// Unlike the other shells, this one plays its own "fly" state and lands closer, with x
			// random in [-0.6, -0.4].
			float ranX3 = UnityEngine.Random.Range(-0.6f, -0.4f);
			float ranY3 = UnityEngine.Random.Range(-0.1f, 0.1f);
			missle.transform.localPosition = new UnityEngine.Vector3(-10f, ranY3, 0f);
			missle.GetComponent<UnityEngine.Animator>().Play("fly");
			TransformAnimationExtensions.MoveToLocal(missle.transform, new UnityEngine.Vector3(ranX3, ranY3, 0f), 0.5f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(missle);
			if (shield)
			{
				UnityEngine.GameObject field2 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field2.transform.SetParent(hitPoint, false);
				field2.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
				field2.GetComponent<UnityEngine.Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(field2, 0.5f));
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
			else
			{
				commonAnim.Play("hit");
				yield return new UnityEngine.WaitForSeconds(0.3f);
			}
			commonAnim.Play("move");
			break;
		}
		case 8:
		{
			UnityEngine.GameObject fort = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/fortShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			fort.transform.SetParent(hitPoint, false);
			fort.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			float ranX4 = UnityEngine.Random.Range(-1.2f, -1f);
			float ranY4 = UnityEngine.Random.Range(-0.1f, 0.1f);
			fort.transform.localPosition = new UnityEngine.Vector3(-10f, ranY4, 0f);
			TransformAnimationExtensions.MoveToLocal(fort.transform, new UnityEngine.Vector3(ranX4, ranY4, 0f), 0.5f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(fort);
			if (shield)
			{
				UnityEngine.GameObject field4 = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field4.transform.SetParent(hitPoint, false);
				field4.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
				field4.GetComponent<UnityEngine.Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(field4, 0.5f));
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
			else
			{
				commonAnim.Play("hit");
				yield return new UnityEngine.WaitForSeconds(0.3f);
			}
			commonAnim.Play("move");
			break;
		}
		case 9:
		{
			UnityEngine.GameObject railgun = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/railgunShell"));
			SoundController.Instance.PlaySound("Effect/Fight/bombFly");
			railgun.transform.SetParent(hitPoint, false);
			railgun.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			float ranX5 = UnityEngine.Random.Range(-1.2f, -1f);
			float ranY5 = UnityEngine.Random.Range(-0.1f, 0.1f);
			railgun.transform.localPosition = new UnityEngine.Vector3(-10f, ranY5, 0f);
			TransformAnimationExtensions.MoveToLocal(railgun.transform, new UnityEngine.Vector3(ranX5, ranY5, 0f), 0.5f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.5f);
			StartCoroutine(HitEffect(hitPoint));
			UnityEngine.Object.Destroy(railgun);
			if (shield)
			{
				UnityEngine.GameObject field = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/etherField"));
				field.transform.SetParent(hitPoint, false);
				field.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
				field.GetComponent<UnityEngine.Animator>().Play("field");
				SoundController.Instance.PlaySound("Effect/Fight/beamField");
				StartCoroutine(FightController.SelfDestroy(field, 0.5f));
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
			else
			{
				commonAnim.Play("hit");
				yield return new UnityEngine.WaitForSeconds(0.3f);
			}
			commonAnim.Play("move");
			break;
		}
		case 10:
		{
			// Same timing as the beam case: impact effect started in parallel, 0.1 seconds,
			// scheduled cleanup, then 0.3 seconds of "hit".
			UnityEngine.GameObject wave = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/waveHit"));
			wave.transform.SetParent(hitPoint, false);
			wave.transform.localScale = new UnityEngine.Vector3(1f, 0.75f, 1f);
			wave.GetComponent<UnityEngine.Animator>().Play("hit");
			SoundController.Instance.PlaySound("Effect/Fight/wave");
			StartCoroutine(HitEffect(hitPoint));
			yield return new UnityEngine.WaitForSeconds(0.1f);
			StartCoroutine(FightController.SelfDestroy(wave, 1f));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			commonAnim.Play("move");
			break;
		}
		case 11:
		{
			string bladeSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject bladeSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(bladeSoldierMod));
			bladeSoldier.transform.SetParent(hitPoint, false);
			// Cases 11 to 17 all follow one script: the soldier, mirrored and tinted with num,
			// runs in from x -7 over 0.8 seconds, plays "attack", triggers the impact, then flips
			// to positive x scale and runs back to x -7 while SelfDestroy removes it after the
			// same 0.8 seconds.
			bladeSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			bladeSoldier.GetComponent<SwapColor>().Show(num);
			// The stopping x is random per weapon type, here in [-0.5, -0.3]; y stays 0 and z
			// -0.01 throughout, so the soldier stays off the hit point's own z plane.
			float ranX = UnityEngine.Random.Range(-0.5f, -0.3f);
			float ranY = 0f;
			bladeSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY, -0.01f);
			bladeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(bladeSoldier.transform, new UnityEngine.Vector3(ranX, ranY, -0.01f), 0.8f, EasingEquations.Linear);
			// The coroutine waits the length of the approach tween before switching the soldier's
			// animator to "attack".
			yield return new UnityEngine.WaitForSeconds(0.8f);
			bladeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/bigBlade");
			// The impact lands 0.4 seconds into the attack; this split of attack delay and hit
			// hold differs slightly between the melee cases, but cases 11 to 16 each spend 1.6
			// seconds before the dead check and case 17 spends 1.7.
			yield return new UnityEngine.WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			// On a fatal hit the unit stays in "hit" so the "dead" state played after the switch
			// follows without a return to "move".
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			// Restoring the positive x scale turns the soldier around before it runs back.
			bladeSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			bladeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(bladeSoldier.transform, new UnityEngine.Vector3(-7f, ranY, -0.01f), 0.8f, EasingEquations.Linear);
			// The retreat is not waited on: break runs immediately and the dead check proceeds
			// while the soldier is still leaving.
			StartCoroutine(FightController.SelfDestroy(bladeSoldier, 0.8f));
			break;
		}
		case 12:
		{
			string axeSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject axeSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(axeSoldierMod));
			axeSoldier.transform.SetParent(hitPoint, false);
			axeSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			axeSoldier.GetComponent<SwapColor>().Show(num);
			// Same script as case 11 with a stop x in [-0.6, -0.45]; the impact comes 0.3 seconds
			// after "attack" and "hit" is held for 0.4 seconds.
			float ranX6 = UnityEngine.Random.Range(-0.6f, -0.45f);
			float ranY6 = 0f;
			axeSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY6, -0.01f);
			axeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(axeSoldier.transform, new UnityEngine.Vector3(ranX6, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			axeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			axeSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			axeSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(axeSoldier.transform, new UnityEngine.Vector3(-7f, ranY6, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(axeSoldier, 0.8f));
			break;
		}
		case 13:
		{
			string spearSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject spearSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(spearSoldierMod));
			spearSoldier.transform.SetParent(hitPoint, false);
			spearSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			spearSoldier.GetComponent<SwapColor>().Show(num);
			// Same script as case 11 with a stop x in [-0.7, -0.5].
			float ranX7 = UnityEngine.Random.Range(-0.7f, -0.5f);
			float ranY7 = 0f;
			spearSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY7, -0.01f);
			spearSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(spearSoldier.transform, new UnityEngine.Vector3(ranX7, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			spearSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			spearSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			spearSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(spearSoldier.transform, new UnityEngine.Vector3(-7f, ranY7, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(spearSoldier, 0.8f));
			break;
		}
		case 14:
		{
			string daggerSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject daggerSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(daggerSoldierMod));
			daggerSoldier.transform.SetParent(hitPoint, false);
			daggerSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			daggerSoldier.GetComponent<SwapColor>().Show(num);
			// Same script as case 11, including the stop range of [-0.5, -0.3], but with the
			// lighter blade sound.
			float ranX8 = UnityEngine.Random.Range(-0.5f, -0.3f);
			float ranY8 = 0f;
			daggerSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY8, -0.01f);
			daggerSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(daggerSoldier.transform, new UnityEngine.Vector3(ranX8, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			daggerSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			daggerSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			daggerSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(daggerSoldier.transform, new UnityEngine.Vector3(-7f, ranY8, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(daggerSoldier, 0.8f));
			break;
		}
		case 15:
		{
			string halberdSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject halberdSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(halberdSoldierMod));
			halberdSoldier.transform.SetParent(hitPoint, false);
			halberdSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			halberdSoldier.GetComponent<SwapColor>().Show(num);
			// Same script as case 12 with the widest stop range, [-1, -0.7], so this soldier halts
			// farthest from the hit point.
			float ranX9 = UnityEngine.Random.Range(-1f, -0.7f);
			float ranY9 = 0f;
			halberdSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY9, -0.01f);
			halberdSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(halberdSoldier.transform, new UnityEngine.Vector3(ranX9, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			halberdSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			halberdSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			halberdSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(halberdSoldier.transform, new UnityEngine.Vector3(-7f, ranY9, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(halberdSoldier, 0.8f));
			break;
		}
		case 16:
		{
			string swordSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject swordSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(swordSoldierMod));
			swordSoldier.transform.SetParent(hitPoint, false);
			swordSoldier.transform.localScale = new UnityEngine.Vector3(-0.75f, 0.75f, 1f);
			swordSoldier.GetComponent<SwapColor>().Show(num);
			// Same script as case 12 with a stop x in [-0.6, -0.4].
			float ranX10 = UnityEngine.Random.Range(-0.6f, -0.4f);
			float ranY10 = 0f;
			swordSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY10, -0.01f);
			swordSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(swordSoldier.transform, new UnityEngine.Vector3(ranX10, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			swordSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			swordSoldier.transform.localScale = new UnityEngine.Vector3(0.75f, 0.75f, 1f);
			swordSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(swordSoldier.transform, new UnityEngine.Vector3(-7f, ranY10, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(swordSoldier, 0.8f));
			break;
		}
		case 17:
		{
			string titanSoldierMod = "Prefabs/Battle/FightEffect/CloseSoldiers/unit" + enemy.unit.Mold;
			UnityEngine.GameObject titanSoldier = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(titanSoldierMod));
			titanSoldier.transform.SetParent(hitPoint, false);
			// This soldier is drawn at full scale, 1 rather than 0.75, and keeps full scale when
			// it turns back at the end.
			titanSoldier.transform.localScale = new UnityEngine.Vector3(-1f, 1f, 1f);
			titanSoldier.GetComponent<SwapColor>().Show(num);
			// Stops in [-1.1, -0.9] and holds both the attack and the "hit" state for 0.4 seconds,
			// giving 1.7 seconds before the dead check.
			float ranX11 = UnityEngine.Random.Range(-1.1f, -0.9f);
			float ranY11 = 0f;
			titanSoldier.transform.localPosition = new UnityEngine.Vector3(-7f, ranY11, -0.01f);
			titanSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(titanSoldier.transform, new UnityEngine.Vector3(ranX11, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			titanSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("attack");
			SoundController.Instance.PlaySound("Effect/Fight/blade");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			StartCoroutine(HitEffect(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.4f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			titanSoldier.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			titanSoldier.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("assault");
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(titanSoldier.transform, new UnityEngine.Vector3(-7f, ranY11, -0.01f), 0.8f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(titanSoldier, 0.8f));
			break;
		}
		case 19:
		{
			// The ship cases instantiate a whole fight unit prefab chosen by Mold and call
			// SetTroop with the enemy so it is tinted as the attacker; the prefab must implement
			// IFightUnit and have a first child containing "lastFire" and "weapon1" transforms,
			// with "weapon1" having a child of its own.
			string ramShipMod = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			UnityEngine.GameObject ramShip = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(ramShipMod));
			ramShip.transform.SetParent(hitPoint, false);
			// Drawn at 1.5 times size and mirrored, the ship starts far out at x -20 and closes to
			// a random x in [-1.4, -1] in 0.8 seconds.
			ramShip.transform.localScale = new UnityEngine.Vector3(-1.5f, 1.5f, 1f);
			ramShip.GetComponent<IFightUnit>().SetTroop(enemy);
			float ranX13 = UnityEngine.Random.Range(-1.4f, -1f);
			float ranY13 = 0.2f;
			ramShip.transform.localPosition = new UnityEngine.Vector3(-20f, ranY13, -0.01f);
			ramShip.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("normal");
			// Every Animator under "lastFire" is switched to "lastFireBig" for the fast approach.
			UnityEngine.Animator[] componentsInChildren = ramShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<UnityEngine.Animator>();
			foreach (UnityEngine.Animator a2 in componentsInChildren)
			{
				a2.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(ramShip.transform, new UnityEngine.Vector3(ranX13, ranY13, -0.01f), 0.8f, EasingEquations.Linear);
			// After arrival the ram effect is parented under the weapon point's first child, so it
			// moves with the ship and is destroyed along with it rather than being scheduled
			// separately.
			yield return new UnityEngine.WaitForSeconds(0.8f);
			((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/CloseShips/ramEffect"))).transform.SetParent(ramShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new UnityEngine.WaitForSeconds(0.1f);
			// The ship cases use the larger explosion; the timing here adds up to 0.8 + 0.1 + 0.3
			// + 0.1 = 1.3 seconds before the dead check.
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			// The ship backs off to x -12 over 0.6 seconds and SelfDestroy removes it after the
			// same 0.6 seconds.
			TransformAnimationExtensions.MoveToLocal(ramShip.transform, new UnityEngine.Vector3(-12f, ranY13, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(ramShip, 0.6f));
			break;
		}
		case 20:
		{
			string drillShipMod = "Prefabs/Battle/Fight/fightUnit" + enemy.unit.Mold;
			UnityEngine.GameObject drillShip = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load(drillShipMod));
			drillShip.transform.SetParent(hitPoint, false);
			drillShip.transform.localScale = new UnityEngine.Vector3(-1.5f, 1.5f, 1f);
			drillShip.GetComponent<IFightUnit>().SetTroop(enemy);
			// Same as the ram case, but the ship stops farther out, in [-1.8, -1.4], and waits 0.2
			// seconds after the effect, 1.4 seconds in all.
			float ranX12 = UnityEngine.Random.Range(-1.8f, -1.4f);
			float ranY12 = 0.2f;
			drillShip.transform.localPosition = new UnityEngine.Vector3(-20f, ranY12, -0.01f);
			drillShip.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("normal");
			UnityEngine.Animator[] componentsInChildren2 = drillShip.transform.GetChild(0).Find("lastFire").GetComponentsInChildren<UnityEngine.Animator>();
			foreach (UnityEngine.Animator a in componentsInChildren2)
			{
				a.Play("lastFireBig");
			}
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(drillShip.transform, new UnityEngine.Vector3(ranX12, ranY12, -0.01f), 0.8f, EasingEquations.Linear);
			yield return new UnityEngine.WaitForSeconds(0.8f);
			((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/CloseShips/drillEffect"))).transform.SetParent(drillShip.transform.GetChild(0).Find("weapon1").GetChild(0), false);
			SoundController.Instance.PlaySound("Effect/Fight/ram");
			yield return new UnityEngine.WaitForSeconds(0.2f);
			StartCoroutine(HitEffectBig(hitPoint));
			commonAnim.Play("hit");
			yield return new UnityEngine.WaitForSeconds(0.3f);
			if (!dead)
			{
				commonAnim.Play("move");
			}
			yield return new UnityEngine.WaitForSeconds(0.1f);
			SoundController.Instance.PlaySound("Effect/Fight/assault");
			TransformAnimationExtensions.MoveToLocal(drillShip.transform, new UnityEngine.Vector3(-12f, ranY12, -0.01f), 0.6f, EasingEquations.Linear);
			StartCoroutine(FightController.SelfDestroy(drillShip, 0.6f));
			break;
		}
		}
		// Runs after every case, including weapon ids with no case, so a fatal hit always ends
		// with the explosion and the "dead" state at the chosen hit point.
		if (dead)
		{
			UnityEngine.GameObject blust = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/blustS"));
			SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
			blust.transform.SetParent(hitPoint, false);
			blust.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
			blust.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("blust");
			commonAnim.Play("dead");
			// Yielding the nested coroutine makes the caller of EnemyHit wait the extra 1.5
			// seconds until the unit has been deactivated.
			yield return StartCoroutine(ActiveFalse());
		}
	}

	private System.Collections.IEnumerator ActiveFalse()
	{
		// The 1.5 second delay outlasts the 0.8 and 0.6 second SelfDestroy timers started by the
		// cases above; deactivating the object stops the coroutines running on this behaviour, so
		// those timers finish first.
		yield return new UnityEngine.WaitForSeconds(1.5f);
		base.gameObject.SetActive(false);
	}

	public void SetTroop(Troop t)
	{
		troop = t;
		// Tints the body's SwapColor with the troop's faction exactly as stored, without the limit
		// that EnemyHit applies.
		body.GetComponent<SwapColor>().Show(troop.Faction);
	}

	public int SoldierNum()
	{
		// This unit always reports one soldier to IFightUnit callers, whatever troop is assigned.
		return 1;
	}

	/// <summary>
	/// Small impact flash placed within 0.1 of the hit point on each axis and removed after 0.7
	/// seconds; the attack cases start it without waiting on it.
	/// </summary>
	private System.Collections.IEnumerator HitEffect(UnityEngine.Transform hitPoint)
	{
		UnityEngine.GameObject blust = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/hitEffect"));
		SoundController.Instance.PlaySound("Effect/Fight/smallBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
		float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new UnityEngine.Vector3(ranX, ranY, 0f);
		blust.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("hit");
		// Yielding SelfDestroy means this coroutine ends only when the flash's removal timer has
		// run.
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}

	/// <summary>
	/// Larger version of HitEffect used by the ship cases, with the same random offset and 0.7
	/// second lifetime but a different prefab, sound and animation state.
	/// </summary>
	private System.Collections.IEnumerator HitEffectBig(UnityEngine.Transform hitPoint)
	{
		UnityEngine.GameObject blust = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/Battle/FightEffect/blustS"));
		SoundController.Instance.PlaySound("Effect/Fight/bigBlust");
		blust.transform.SetParent(hitPoint, false);
		blust.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		float ranX = UnityEngine.Random.Range(-0.1f, 0.1f);
		float ranY = UnityEngine.Random.Range(-0.1f, 0.1f);
		blust.transform.localPosition = new UnityEngine.Vector3(ranX, ranY, 0f);
		blust.transform.GetChild(0).GetComponent<UnityEngine.Animator>().Play("blust");
		yield return StartCoroutine(FightController.SelfDestroy(blust, 0.7f));
	}
}
