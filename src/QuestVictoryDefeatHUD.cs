/*
 * Fills one quest row of the victory screen. It colours the name and description with QuestHUD's
 * complete or default material and sets the relic to Complete or Incomplete. It labels the row
 * with the localized quest word and number, and fills the description's placeholder for bounty
 * quests and bullet-resource quests.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class QuestVictoryDefeatHUD : MonoBehaviour
{
    public BunnyRelicHUD Bunny;

    public TMP_Text Name;
    public TMP_Text Description;

    public QuestInfo Quest { get; private set; }

    /// <summary>
    /// questNumber is the one-based number shown after the localized "Quest" label.
    /// </summary>
    public void OnVictoryDisplayed(QuestInfo quest, int questNumber)
    {
        Quest = quest;

        Name.fontMaterial = Quest.IsComplete ? QuestHUD.Instance.CompleteMaterial : QuestHUD.Instance.DefaultMaterial;
        Description.fontMaterial = Quest.IsComplete ? QuestHUD.Instance.CompleteMaterial : QuestHUD.Instance.DefaultMaterial;

        Bunny.ToggleState(Quest.IsComplete ? QuestState.Complete : QuestState.Incomplete);

        Name.text = LocalizationManager.Instance.GetText("keyQuest", "Quest") + " " + questNumber;

        if(quest.Type == QuestType.SpecificBounty)
        {
            // A null NumberOfEnemies formats as an empty string.
            Description.text = string.Format(quest.Description, quest.NumberOfEnemies);
        }
        else if(quest.Type == QuestType.Resource && quest.Resources.Any() && quest.Resources[0].ResourceType == QuestResourceType.DamageBullet)
        {
            Description.text = string.Format(quest.Description, quest.Resources[0].NumberOfResources);
        }
        else
        {
            Description.text = Quest.Description;
        }
    }
}
