/*
 * Fills the start screen's UI Text labels with strings fetched by numeric key from the
 * LanguageCollect singleton, covering the main menu, the settings submenus, faction selection and
 * the credits. MainMenuShow does everything in one pass of assignments, so
 * LanguageCollect.Instance and every Text reference must be ready before it is called. Many labels
 * reuse one key: each back button gets key 9, and each on/off pair gets 19 and 20. Calling the
 * method again overwrites every label with whatever GetMenuName returns at that moment.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StartUILanguage : MonoBehaviour
{
   /// <summary>
   /// Each Text field is a scene reference that must be assigned in the Inspector; MainMenuShow
   /// dereferences every one without a null check, so one missing reference throws and leaves the
   /// labels after it unset.
   /// </summary>
   public Text startText;
   public Text continueText;
   public Text demoText;
   public Text settingText;
   public Text exitText;
   public Text languageText;
   public Text videoText;
   public Text auidoText;
   public Text battleText;
   public Text backText;
   public Text languageMenuText;
   public Text languageBackText;
   public Text videoSettingText;
   public Text fullScreenText;
   public Text fullOnText;
   public Text fullOffText;
   public Text videoApplyText;
   public Text videoBackText;
   public Text talkOkText;
   public Text talkCancelText;
   public Text talkCheckText;
   public Text audioSettingText;
   public Text bgmText;
   public Text sfxText;
   public Text audioBackText;
   public Text battleOptionText;
   public Text battleOptionBackText;
   public Text viewFightText;
   public Text showGridText;
   public Text viewFightOn;
   public Text viewFightOff;
   public Text showGridOn;
   public Text showGridOff;
   public Text selectFactionTitleText;
   public Text dataText;
   public Text storyText;
   public Text startGameText;
   public Text selectBackText;
   public Text factionStoryText;
   public Text factionText;
   public Text leaderText;
   public Text prestigeText;
   public Text planetText;
   public Text goldText;
   public Text supplyText;
   public Text exclusiveText;
   /// <summary>
   /// MainMenuShow writes to indexes 0 through 13, so this array needs at least 14 elements; a
   /// shorter array throws partway through, and any elements past index 13 are never written.
   /// </summary>
   public Text[] factionNames;
   public Text factionLeftPage;
   public Text factionRightPage;
   public Text factionType;
   public Text difficulty;
   public Text collectText;
   public Text developerText;
   public Text developerTitle;
   public Text designerTitle;
   public Text designerName;
   public Text programerTitle;
   public Text programerName;
   public Text artistTitle;
   public Text artistName;
   public Text englishTitle;
   public Text copyright;
   public Text company;
   public Text gameMusic;
   public Text developerContent;

   /// <summary>
   /// Assigns the labels top to bottom with no early exit. The only branch chooses the credits line
   /// spacing, so an exception from any lookup or null field stops all later assignments.
   /// </summary>
   public void MainMenuShow()
   {
      startText.text = LanguageCollect.Instance.GetMenuName(1); 
      continueText.text = LanguageCollect.Instance.GetMenuName(2);
      demoText.text = LanguageCollect.Instance.GetMenuName(1849);
      settingText.text = LanguageCollect.Instance.GetMenuName(3);
      exitText.text = LanguageCollect.Instance.GetMenuName(4);
      languageText.text = LanguageCollect.Instance.GetMenuName(5);
      videoText.text = LanguageCollect.Instance.GetMenuName(6);
      auidoText.text = LanguageCollect.Instance.GetMenuName(7);
      battleText.text = LanguageCollect.Instance.GetMenuName(8);
      backText.text = LanguageCollect.Instance.GetMenuName(9);
      // Submenu headers reuse the key of the main-menu button that opens them (5, 6, 7 and 8), so
      // a header and its button always show the same text.
      languageMenuText.text = LanguageCollect.Instance.GetMenuName(5);
      languageBackText.text = LanguageCollect.Instance.GetMenuName(9);
      videoSettingText.text = LanguageCollect.Instance.GetMenuName(6);
      fullScreenText.text = LanguageCollect.Instance.GetMenuName(18);
      fullOnText.text = LanguageCollect.Instance.GetMenuName(19);
      fullOffText.text = LanguageCollect.Instance.GetMenuName(20);
      videoApplyText.text = LanguageCollect.Instance.GetMenuName(21);
      videoBackText.text = LanguageCollect.Instance.GetMenuName(9);
      talkOkText.text = LanguageCollect.Instance.GetMenuName(1871);
      talkCancelText.text = LanguageCollect.Instance.GetMenuName(1830);
      talkCheckText.text = LanguageCollect.Instance.GetMenuName(1829);
      audioSettingText.text = LanguageCollect.Instance.GetMenuName(7);
      bgmText.text = LanguageCollect.Instance.GetMenuName(22);
      sfxText.text = LanguageCollect.Instance.GetMenuName(23);
      audioBackText.text = LanguageCollect.Instance.GetMenuName(9);
      battleOptionText.text = LanguageCollect.Instance.GetMenuName(8);
      battleOptionBackText.text = LanguageCollect.Instance.GetMenuName(9);
      viewFightText.text = LanguageCollect.Instance.GetMenuName(24);
      showGridText.text = LanguageCollect.Instance.GetMenuName(25);
      viewFightOn.text = LanguageCollect.Instance.GetMenuName(19);
      viewFightOff.text = LanguageCollect.Instance.GetMenuName(20);
      showGridOn.text = LanguageCollect.Instance.GetMenuName(19);
      showGridOff.text = LanguageCollect.Instance.GetMenuName(20);
      selectFactionTitleText.text = LanguageCollect.Instance.GetMenuName(1831);
      dataText.text = LanguageCollect.Instance.GetMenuName(1832);
      storyText.text = LanguageCollect.Instance.GetMenuName(1833);
      startGameText.text = LanguageCollect.Instance.GetMenuName(1834);
      selectBackText.text = LanguageCollect.Instance.GetMenuName(9);
      factionStoryText.text = LanguageCollect.Instance.GetMenuName(1833);
      factionText.text = LanguageCollect.Instance.GetMenuName(1835);
      leaderText.text = LanguageCollect.Instance.GetMenuName(1836);
      prestigeText.text = LanguageCollect.Instance.GetMenuName(1837);
      planetText.text = LanguageCollect.Instance.GetMenuName(1838);
      goldText.text = LanguageCollect.Instance.GetMenuName(1839);
      supplyText.text = LanguageCollect.Instance.GetMenuName(1848);
      exclusiveText.text = LanguageCollect.Instance.GetMenuName(1840);	 
      // The loop maps element i to key 28 + i: index 0 reads key 28 and index 13 reads key 41, so
      // the faction name keys must stay contiguous and in array order.
      for (int i = 0; i < 14;i++ )
      {
         factionNames[i].text = LanguageCollect.Instance.GetMenuName(28 + i);
      }
      factionLeftPage.text = LanguageCollect.Instance.GetMenuName(1843);
      factionRightPage.text = LanguageCollect.Instance.GetMenuName(1844);
      factionType.text = LanguageCollect.Instance.GetMenuName(4084);
      difficulty.text = LanguageCollect.Instance.GetMenuName(4085);
      collectText.text = LanguageCollect.Instance.GetMenuName(4106);
      developerText.text = LanguageCollect.Instance.GetMenuName(4591);
      // developerText and developerTitle share key 4591, but only developerText gets the
      // language-dependent line spacing below.
      developerTitle.text = LanguageCollect.Instance.GetMenuName(4591);
      designerTitle.text = LanguageCollect.Instance.GetMenuName(4115);
      programerTitle.text = LanguageCollect.Instance.GetMenuName(4116);
      artistTitle.text = LanguageCollect.Instance.GetMenuName(4117);
      // All three name labels read the same key, 4118, so they always show identical text.
      designerName.text = LanguageCollect.Instance.GetMenuName(4118);
      programerName.text = LanguageCollect.Instance.GetMenuName(4118);
      artistName.text = LanguageCollect.Instance.GetMenuName(4118);
      englishTitle.text = LanguageCollect.Instance.GetMenuName(4119);
      copyright.text = LanguageCollect.Instance.GetMenuName(4120);
      company.text = LanguageCollect.Instance.GetMenuName(4383);
      gameMusic.text = LanguageCollect.Instance.GetMenuName(4384);
      // Joins four entries with "\r\n" followed by "\n", which puts one empty line between
      // paragraphs. For entries A, B, C and D the result is "A\r\n\nB\r\n\nC\r\n\nD". No separator
      // follows the last entry.
      string content = LanguageCollect.Instance.GetMenuName(4592) + "\r\n" + "\n" + LanguageCollect.Instance.GetMenuName(4593) + "\r\n" + "\n" + LanguageCollect.Instance.GetMenuName(4594) + "\r\n" + "\n" + LanguageCollect.Instance.GetMenuName(4595);
      // Exactly "CN" or "TC" selects spacing 1. Any other value of Controller.languageSelect,
      // including null, falls through to 0.7, because string == is ordinal and case-sensitive and
      // does not throw on null.
      if (Controller.languageSelect == "CN" || Controller.languageSelect == "TC")
      {
         developerText.lineSpacing = 1;
      }
      else
      {
         developerText.lineSpacing = 0.7f;
      }
       // The joined string is assigned only after the spacing branch. The spacing applies to
       // developerText, not to this field, so developerContent keeps whatever spacing it already
       // had.
       developerContent.text = content;
   }

}
