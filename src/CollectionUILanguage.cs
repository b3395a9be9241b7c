/*
 * Localizes the fixed labels of the collection screen: MainMenuShow pulls each caption from
 * LanguageCollect.Instance by numeric menu id and writes it into a Text assigned in the editor.
 * The fields fall into top navigation, the hero detail page, the unit detail page, lock notices
 * and help text, and the method fills them in that order. It holds no state of its own, so it can
 * be called again to refresh every label.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionUILanguage : MonoBehaviour {
    public Text titleText;
    public Text backButtonText;
    public Text heroButtonText;
    public Text unitButtonText;
    public Text eventButtonText;
    public Text pageUpText;
    public Text pageDownText;
    public Text pageText;
    public Text unlockText;
    
    /// <summary>
    /// Hero page captions; the military, administer and next-level labels reuse ids 1894 to 1896
    /// from the battle screen's commander panel.
    /// </summary>
    public Text heroTitle;
    public Text heroName;
    public Text heroMilitary;
    public Text heroAdminister;
    public Text heroNext;
    public Text heroExpNeed;
    public Text heroTitleSkill;
    public Text heroTacticSkill;    
    public Text heroStory;
    
    /// <summary>
    /// Unit page captions share the battle screen's troop ids 1881 to 1887 and add cost, upkeep,
    /// disband, bombing and assault from 1880 and 1888 to 1891.
    /// </summary>
    public Text unitWeapon;
    public Text unitShield;
    public Text unitAblity;
    public Text unitPower;
    public Text unitEnergy;
    public Text unitAgile;
    public Text unitMove;
    public Text unitCost;
    public Text unitUpkeep;
    public Text unitDisband;
    public Text unitBombing;
    public Text unitAssault;

    public Text heroLockNeed;
    public Text unitLockNeed;

    public Text heroHelp;
    public Text unitHelp;


    /// <summary>
    /// Every field must be assigned before this runs; a null Text stops the method with a
    /// NullReferenceException at that label.
    /// </summary>
    public void MainMenuShow() {
        titleText.text = LanguageCollect.Instance.GetMenuName(4106);
        backButtonText.text = LanguageCollect.Instance.GetMenuName(9);
        heroButtonText.text = LanguageCollect.Instance.GetMenuName(4380);
        unitButtonText.text = LanguageCollect.Instance.GetMenuName(4381);
        eventButtonText.text = LanguageCollect.Instance.GetMenuName(4109);

        pageUpText.text = LanguageCollect.Instance.GetMenuName(1843);
        pageDownText.text = LanguageCollect.Instance.GetMenuName(1844);
        pageText.text = LanguageCollect.Instance.GetMenuName(4378);
        unlockText.text = LanguageCollect.Instance.GetMenuName(4379);


        heroTitle.text = LanguageCollect.Instance.GetMenuName(4382);
        heroName.text = LanguageCollect.Instance.GetMenuName(1912);
        heroMilitary.text = LanguageCollect.Instance.GetMenuName(1894);
        heroAdminister.text = LanguageCollect.Instance.GetMenuName(1895);
        heroNext.text = LanguageCollect.Instance.GetMenuName(1896);
        // heroExpNeed, heroLockNeed and unitLockNeed all read 4108, so they always show the same
        // text.
        heroExpNeed.text = LanguageCollect.Instance.GetMenuName(4108); 
        heroTitleSkill.text = LanguageCollect.Instance.GetMenuName(1897); 
        heroTacticSkill.text = LanguageCollect.Instance.GetMenuName(1898);        
        heroStory.text = LanguageCollect.Instance.GetMenuName(1900);

        unitWeapon.text = LanguageCollect.Instance.GetMenuName(1881);
        unitShield.text = LanguageCollect.Instance.GetMenuName(1882);
        unitAblity.text = LanguageCollect.Instance.GetMenuName(1883);
        unitPower.text = LanguageCollect.Instance.GetMenuName(1884);
        unitEnergy.text = LanguageCollect.Instance.GetMenuName(1885);
        unitAgile.text = LanguageCollect.Instance.GetMenuName(1887);
        unitMove.text = LanguageCollect.Instance.GetMenuName(1886);
        unitCost.text = LanguageCollect.Instance.GetMenuName(1880);
        unitUpkeep.text = LanguageCollect.Instance.GetMenuName(1888);
        unitDisband.text = LanguageCollect.Instance.GetMenuName(1889);
        unitBombing.text = LanguageCollect.Instance.GetMenuName(1890);
        unitAssault.text = LanguageCollect.Instance.GetMenuName(1891);

        heroLockNeed.text = LanguageCollect.Instance.GetMenuName(4108);
        unitLockNeed.text = LanguageCollect.Instance.GetMenuName(4108);

        // The two help texts use separate ids, 4582 and 4586.
        heroHelp.text = LanguageCollect.Instance.GetMenuName(4582);
        unitHelp.text = LanguageCollect.Instance.GetMenuName(4586);

    }
}
