/*
 * Renders one quest entry. SetQuestInfo sets the text, font material and relic state from a
 * QuestInfo, and UpdateStatus applies later state changes. For resource quests whose single
 * resource is DamageBullet, it also shows a crafted-count counter that is reset during setup and
 * raised once per matching crafted resource. Materials come from QuestHUD.Instance, which must be
 * set first.
 */
using TMPro;
using UnityEngine;

public class QuestElementHUD : MonoBehaviour
{
    public BunnyRelicHUD Bunny;

    public TMP_Text Text;

    public int CurrentResourceCount { get; set; }

    public void SetQuestInfo(QuestInfo info)
    {
        // Setup only produces Complete or Incomplete; Failed arrives only through UpdateStatus.
        var questState = info.IsComplete ? QuestState.Complete : QuestState.Incomplete;

        Text.fontMaterial = questState == QuestState.Complete ? QuestHUD.Instance.CompleteMaterial : QuestHUD.Instance.DefaultMaterial;
        Text.text = info.ShortDescription;
        Bunny.ToggleState(questState);

        if (info.Type == QuestType.Resource && info.Resources != null)
        {
            SetResourcesInfo(info);
        }
        else if (info.Type == QuestType.SpecificBounty)
        {
            if (info.NumberOfEnemies != null)
            {
                Text.text = string.Format(Text.text, info.NumberOfEnemies);
            }
        }
    }

    public void SetResourcesInfo(QuestInfo info)
    {
        if (info.IsComplete)
        {
            Text.text = string.Format(Text.text, info.Resources[0].NumberOfResources);
            return;
        }

        CurrentResourceCount = 0;

        if (info.Resources.Count != 1) return;

        if (info.Resources[0].ResourceType != QuestResourceType.DamageBullet) return;

        // With ShortDescription "Craft {0}" and a target of 5, this reads "Craft 5:0 /5".
        Text.text = $"{string.Format(Text.text, info.Resources[0].NumberOfResources)}:{CurrentResourceCount} /{info.Resources[0].NumberOfResources}";
    }

    public void UpdateStatus(QuestState state, QuestInfo info, ResourcesEntry craftedResource)
    {
        switch (state)
        {
            case QuestState.Complete:
                Text.fontMaterial = QuestHUD.Instance.CompleteMaterial;
                break;
            case QuestState.Incomplete:
                Text.fontMaterial = QuestHUD.Instance.DefaultMaterial;
                break;
            case QuestState.Failed:
                Text.fontMaterial = QuestHUD.Instance.FailedMaterial;
                break;
        }
        Bunny.ToggleState(state);

        // QuestHUD's overloads without a crafted resource pass null, which skips the counter.
        if(info.Type == QuestType.Resource  && craftedResource != null)
        {
            UpdateResourcesInfo(info, craftedResource);
        }
    }

    public void UpdateResourcesInfo(QuestInfo info, ResourcesEntry resource)
    {
        if (info.Resources.Count == 1)
        {
            if (info.Resources[0].ResourceType != resource.ResourceType) return;

            if (resource.ResourceType != QuestResourceType.DamageBullet) return;

            CurrentResourceCount++;
            // Rebuilt from ShortDescription rather than the current text, so one increment from 0
            // reads "Craft 5: 1 /5". The count is not capped at the target.
            Text.text = $"{string.Format(info.ShortDescription, info.Resources[0].NumberOfResources)}: {CurrentResourceCount} /{info.Resources[0].NumberOfResources}";
        }
    }
}
