using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuestPauseHUD : MonoBehaviour
{
    #region Properties

    [Header("Quests")]
    public QuestElementHUD Quest1;
    public QuestElementHUD Quest2;
    public QuestElementHUD Quest3;

    #endregion

    #region Instance

    public static QuestPauseHUD Instance { get; set; }

    #endregion

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sets up the dedicated UI elements for each quest in the level
    /// </summary>
    /// <param name="levelQuests">The array of Quest that are for this level</param>
    public void SetQuestsDescription(QuestInfo[] levelQuests)
    {
        SetDescription(Quest1, levelQuests[0], "Quest 1: ");
        SetDescription(Quest2, levelQuests[1], "Quest 2: ");
        SetDescription(Quest3, levelQuests[2], "Quest 3: ");
    }

    /// <summary>
    /// Sets the description of each quest element, this one specifically for the pause panel.
    /// </summary>
    /// <param name="questElement">The UI element for this quest</param>
    /// <param name="quest">The quest info</param>
    /// <param name="questPrefix">The common prefix to prepend to all descriptions</param>
    private void SetDescription(QuestElementHUD questElement, QuestInfo quest, string questPrefix)
    {
        // Placeholder quests, with an Id of -1 or an Undefined type, leave the element's text and
        // material as they were.
        if (quest.Id == -1 || quest.Type == QuestType.Undefined)
            return;

        questElement.Text.fontMaterial = quest.IsComplete ? QuestHUD.Instance.CompleteMaterial : QuestHUD.Instance.DefaultMaterial;

        if (quest.Type == QuestType.SpecificBounty)
        {
            if (quest.NumberOfEnemies != null)
            {
                questElement.Text.text = $"{questPrefix}{string.Format(quest.Description, quest.NumberOfEnemies)}";
                return;
            }
        }

        // Resource quests must have at least one resource entry, since the first is read before
        // its type is checked.
        if (quest.Type == QuestType.Resource && quest.Resources[0].ResourceType == QuestResourceType.DamageBullet)
        {
            questElement.Text.text = $"{questPrefix}{string.Format(quest.Description, quest.Resources[0].NumberOfResources)}";
            return;
        }

        // Quests that take no number show their description as is.
        questElement.Text.text = $"{questPrefix}{quest.Description}";
    }

    /// <summary>
    /// Updates the UI state for the corresponding quest
    /// </summary>
    /// <param name="index">The index of the quest (0-2)</param>
    /// <param name="info">The info for this quest</param>
    /// <param name="state">The new state of this quest (default, complete, failed)</param>
    public void UpdateStatus(int index, QuestInfo info, QuestState state)
    {
        switch (index)
        {
            case 0:
                Quest1.UpdateStatus(state, info, null);
                break;
            case 1:
                Quest2.UpdateStatus(state, info, null);
                break;
            case 2:
                Quest3.UpdateStatus(state, info, null);
                break;
        }
    }

    /// <summary>
    /// Updates the corresponding UI quest element state and updates the count for the number
    /// of resources, in the instance of damage bullets, assigned to the UI element.
    /// </summary>
    /// <param name="index">The index of the quest (0-2)</param>
    /// <param name="info">The info for this quest</param>
    /// <param name="state">The new state of this quest (default, complete, failed)</param>
    /// <param name="craftedResource">The crafted resource</param>
    public void UpdateStatus(int index, QuestInfo info, QuestState state, ResourcesEntry craftedResource)
    {
        switch (index)
        {
            case 0:
                Quest1.UpdateStatus(state, info, craftedResource);
                break;
            case 1:
                Quest2.UpdateStatus(state, info, craftedResource);
                break;
            case 2:
                Quest3.UpdateStatus(state, info, craftedResource);
                break;
        }
    }
}
