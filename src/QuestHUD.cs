using UnityEngine;

public class QuestHUD : MonoBehaviour
{
    #region Properties

    [Header("Font Materials")]
    public Material DefaultMaterial;
    public Material CompleteMaterial;
    public Material FailedMaterial;

    [Header("Quest elements")]
    public QuestElementHUD Quest1;
    public QuestElementHUD Quest2;
    public QuestElementHUD Quest3;

    #endregion

    #region Instance

    public static QuestHUD Instance { get; set; }

    #endregion

    /// <summary>
    /// Set on enable because the other quest HUDs read the font materials through this instance.
    /// </summary>
    private void OnEnable()
    {
        Instance = this;
    }

    /// <summary>
    /// Sets up the dedicated UI elements for each quest in the level
    /// </summary>
    /// <param name="levelQuests">The array of Quest that are for this level</param>
    public void SetQuestsDescription(QuestInfo[] levelQuests)
    {
        // levelQuests must hold at least three entries.
        Quest1.SetQuestInfo(levelQuests[0]);
        Quest2.SetQuestInfo(levelQuests[1]);
        Quest3.SetQuestInfo(levelQuests[2]);
    }

    /// <summary>
    /// Updates the UI state for the corresponding quest
    /// </summary>
    /// <param name="index">The index of the quest (0-2)</param>
    /// <param name="info">The info for this quest</param>
    /// <param name="state">The new state of this quest (default, complete, failed)</param>
    public void UpdateStatus(int index, QuestInfo info, QuestState state)
    {
        // Index 0 maps to Quest1, 1 to Quest2 and 2 to Quest3; other values change nothing.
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
