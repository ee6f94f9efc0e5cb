/*
 * Fills one quest panel: both texts switch to the complete or incomplete material, the title reads
 * a localized Quest plus its number, and the description is formatted by quest type.
 */
using System.Linq;
using TMPro;
using UnityEngine;

public class QuestUI : MonoBehaviour
{
    [Header("Quest Texts")]
    public TMP_Text QuestName;
    public TMP_Text QuestDescription;

    [Header("Quest Materials")]
    public Material IncompleteMaterial;
    public Material CompleteMaterial;

    public void ChangeText(QuestInfo quest, int questNumber)
    {
        QuestName.fontMaterial = quest.IsComplete ? CompleteMaterial : IncompleteMaterial;
        QuestDescription.fontMaterial = quest.IsComplete ? CompleteMaterial : IncompleteMaterial;

        QuestName.text = LocalizationManager.Instance.GetText("keyQuest", "Quest") + " " + questNumber;
        if (quest.Type == QuestType.SpecificBounty)
        {
            // SpecificBounty descriptions get the enemy count as format argument 0.
            QuestDescription.text = string.Format(quest.Description, quest.NumberOfEnemies);
        }
        else if (quest.Type == QuestType.Resource && quest.Resources.Any() && quest.Resources[0].ResourceType == QuestResourceType.DamageBullet)
        {
            // Damage-bullet resource quests get the first resource's amount; other quests show the
            // description unformatted.
            QuestDescription.text = string.Format(quest.Description, quest.Resources[0].NumberOfResources);
        }
        else
        {
            QuestDescription.text = quest.Description;
        }
    }
}
