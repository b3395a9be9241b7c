/*
 * Drives the battle panel that shows one fight between a player troop and an enemy troop. Show
 * must run first: it clears the hit and damage tallies, stores both troops for ShowPower, sets the
 * attacker and counter backgrounds, fills the power bars and empties the buff rows. The other
 * public methods are coroutines that a caller starts while the fight plays out. They fade in buff
 * icons, ease a power bar to a new fill, and count hits and damage for each side. Each side has
 * its own set of widgets and counters, and the two sides never touch each other's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FightUIController : MonoBehaviour
{
    public Camera enemyCamera;
    public Camera playerCamera;

    public Image playerBack;
    public Image enemyBack;

    public Text playerTroopName;
    public Text enemyTroopName;

    public Image playerPowerBar;
    public Image enemyPowerBar;

    public RectTransform playerBuffList;
    public RectTransform enemyBuffList;

    public Sprite attackRed;
    public Sprite counterBlue;

    public GameObject playerDamgeLine;
    public Text playerHitText;
    public Text playerHitCount;
    public Text playerDamageText;
    public Text playerDamageCount;

    public GameObject enemyDamgeLine;
    public Text enemyHitText;
    public Text enemyHitCount;
    public Text enemyDamageText;
    public Text enemyDamageCount;

    public Text playerPowerCountText;
    public Text enemyPowerCountText;

    /// <summary>
    /// Running tallies for the current fight. They are zeroed only by DamageShowClear, so they add
    /// up across every DamageShow call between two Show calls.
    /// </summary>
    int playerHit;
    int playerDamage;
    int enemyHit;
    int enemyDamage;

    /// <summary>
    /// Set by Show and read by ShowPower, so ShowPower and PowerAnim need Show to have run first.
    /// </summary>
    Troop playerTroop;
    Troop enemyTroop;

    public void Show(bool playerAttack,Troop player, Troop enemy)
    {
        // Resetting first means a fight opens with hidden damage lines and zero tallies, so the
        // first DamageShow call plays the line's open animation again.
        DamageShowClear();
        playerTroop = player;
        enemyTroop = enemy;

        // The attacking side gets attackRed and the other side gets counterBlue, so the two
        // backgrounds always differ.
        if(playerAttack)
        {
            playerBack.sprite = attackRed;
            enemyBack.sprite = counterBlue;
        }
        else
        {
            playerBack.sprite = counterBlue;
            enemyBack.sprite = attackRed;
        }

        playerTroopName.text = player.Name;
        enemyTroopName.text = enemy.Name;

        ShowPower();
        // Fill is the current power divided by the max power, for example 300 / 1200 gives 0.25.
        // The float casts stop integer division from rounding it to 0.
        playerPowerBar.fillAmount = (float)player.currentPower / (float)player.MaxPower;
        enemyPowerBar.fillAmount = (float)enemy.currentPower / (float)enemy.MaxPower;


        // Walks the children from last to first and destroys each one, so icons from the previous
        // fight are gone before ShowBuff adds new ones.
        for (int i = playerBuffList.childCount - 1; i >= 0; i--)
        {
            Destroy(playerBuffList.GetChild(i).gameObject);
        }

        for (int i = enemyBuffList.childCount - 1; i >= 0; i--)
        {
            Destroy(enemyBuffList.GetChild(i).gameObject);
        }
    }

    void ShowPower()
    {
        playerPowerCountText.text = playerTroop.currentPower + " / " + playerTroop.MaxPower;
        enemyPowerCountText.text = enemyTroop.currentPower + " / " + enemyTroop.MaxPower;
    }

    /// <summary>
    /// Adds one icon every 0.1 s, all player buffs first and then all enemy buffs. For example, 3
    /// player and 2 enemy buffs take about 0.5 s. An empty list just skips its loop.
    /// </summary>
    public IEnumerator ShowBuff(List<TroopEffect>playerBuffIds, List<TroopEffect> enemyBuffIds)
    {
        for(int i = 0; i < playerBuffIds.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject iconObject = Instantiate(Resources.Load("Prefabs/UI/Battle/buffShow")) as GameObject;
            iconObject.GetComponent<BuffShow>().Show(playerBuffIds[i], true);
            iconObject.transform.SetParent(playerBuffList, false);
        }

        for (int i = 0; i < enemyBuffIds.Count; i++)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject iconObject = Instantiate(Resources.Load("Prefabs/UI/Battle/buffShow")) as GameObject;
            iconObject.GetComponent<BuffShow>().Show(enemyBuffIds[i],true);
            iconObject.transform.SetParent(enemyBuffList, false);
        }
    }

    /// <summary>
    /// Refreshes the number labels at once, then moves the chosen bar from start to end in 10 eased
    /// steps 0.02 s apart, about 0.2 s in all. ShowPower reads the troops' current values, so those
    /// should already hold the new power.
    /// </summary>
    public IEnumerator PowerAnim(bool player, float start, float end)
    {
        Image powerImage;
        if(player)
        {
            powerImage = playerPowerBar;
        }
        else
        {
            powerImage = enemyPowerBar;
        }
        ShowPower();
        for (int i = 1; i <= 10; i++)
        {
            // The fraction runs 0.1, 0.2 … 1.0, so the last step uses the full fraction toward
            // end.
            powerImage.fillAmount = EasingEquations.EaseInQuad(start, end,i * 0.1f);
            yield return new WaitForSeconds(0.02f);
        }
    }

    /// <summary>
    /// Adds one icon after a 0.1 s delay to the side picked by player, without clearing the icons
    /// already there.
    /// </summary>
    public IEnumerator AddBuff(bool player,TroopEffect buff)
    {
        yield return new WaitForSeconds(0.1f);
        GameObject iconObject = Instantiate(Resources.Load("Prefabs/UI/Battle/buffShow")) as GameObject;
        iconObject.GetComponent<BuffShow>().Show(buff,true);
        if (player)
        {
            iconObject.transform.SetParent(playerBuffList, false);
        }
        else
        {
            iconObject.transform.SetParent(enemyBuffList, false);
        }
    }

    /// <summary>
    /// Hides both damage lines as well as clearing texts. DamageShow checks activeSelf, so this is
    /// what makes the next call run the opening animation again.
    /// </summary>
    void DamageShowClear()
    {
        playerHit = 0;
        playerDamage = 0;
        enemyHit = 0;
        enemyDamage = 0;

        playerHitText.text = "";
        playerHitCount.text = "";
        playerDamageText.text = "";
        playerDamageCount.text = "";
        playerDamgeLine.SetActive(false);

        enemyHitText.text = "";
        enemyHitCount.text = "";
        enemyDamageText.text = "";
        enemyDamageCount.text = "";
        enemyDamgeLine.SetActive(false);
    }

    /// <summary>
    /// Each widget change follows one pattern: scale to 2, set the text, scale back to 1 over 0.1
    /// s, then wait 0.1 s, so the entries appear one after another.
    /// </summary>
    public IEnumerator PlayerDamageShow(int count,int type)
    {
        // activeSelf doubles as the "line already opened" flag. The line grows in width from 0 to
        // full only on the first call after DamageShowClear.
        if(!playerDamgeLine.activeSelf)
        {
            playerDamgeLine.GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
            playerDamgeLine.SetActive(true);
            playerDamgeLine.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        
        // A positive type counts as a hit even when count is zero; only when both are zero or less
        // and no hit is counted yet is it shown as a miss, with damage "0"; after a hit it changes
        // nothing.
        if(type > 0 || count > 0)
        {
            // Example: calls with (count 30, type 0) and then (count 0, type 2) give hit 2 and
            // damage 30.
            playerHit++;
            playerDamage += count;

            // The two label texts are set only on the first counted hit. Later hits update only
            // the numbers.
            if(playerHit == 1)
            {
                playerHitText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
                playerHitText.text = LanguageCollect.Instance.GetMenuName(2236);
                playerHitText.GetComponent<RectTransform>().ScaleTo( new Vector3(1, 1, 1), 0.1f);
                yield return new WaitForSeconds(0.1f);

                playerDamageText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
                playerDamageText.text = LanguageCollect.Instance.GetMenuName(4385);
                playerDamageText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
                yield return new WaitForSeconds(0.1f);
            }

            playerHitCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            playerHitCount.text = playerHit.ToString();
            playerHitCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            playerDamageCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            playerDamageCount.text = playerDamage.ToString();
            playerDamageCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else if (playerHit == 0)
        {
            playerHitText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            playerHitText.text = LanguageCollect.Instance.GetMenuName(2237);
            playerHitText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            playerDamageText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            playerDamageText.text = LanguageCollect.Instance.GetMenuName(4385);
            playerDamageText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            playerDamageCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            playerDamageCount.text = "0";
            playerDamageCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Mirrors PlayerDamageShow for the enemy widgets and tallies, with the same rules for hits and
    /// the zero case.
    /// </summary>
    public IEnumerator EnemyDamageShow(int count, int type)
    {
        if (!enemyDamgeLine.activeSelf)
        {
            enemyDamgeLine.GetComponent<RectTransform>().localScale = new Vector3(0, 1, 1);
            enemyDamgeLine.SetActive(true);
            enemyDamgeLine.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        
        if (type > 0 || count > 0)
        {
            enemyHit++;
            enemyDamage += count;

            if (enemyHit == 1)
            {
                enemyHitText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
                enemyHitText.text = LanguageCollect.Instance.GetMenuName(2236);
                enemyHitText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
                yield return new WaitForSeconds(0.1f);

                enemyDamageText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
                enemyDamageText.text = LanguageCollect.Instance.GetMenuName(4385);
                enemyDamageText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
                yield return new WaitForSeconds(0.1f);
            }

            enemyHitCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            enemyHitCount.text = enemyHit.ToString();
            enemyHitCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            enemyDamageCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            enemyDamageCount.text = enemyDamage.ToString();
            enemyDamageCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
        else if (enemyHit == 0)
        {
            enemyHitText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            enemyHitText.text = LanguageCollect.Instance.GetMenuName(2237);
            enemyHitText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            enemyDamageText.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            enemyDamageText.text = LanguageCollect.Instance.GetMenuName(4385);
            enemyDamageText.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);

            enemyDamageCount.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
            enemyDamageCount.text = "0";
            enemyDamageCount.GetComponent<RectTransform>().ScaleTo(new Vector3(1, 1, 1), 0.1f);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
