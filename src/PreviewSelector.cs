/*
 * Builds the preview entries for one spawner side. For each of seven enemy kinds that the
 * LevelSpawner both enables and has a positive count for, it instantiates EnemyPreviewPrefab under
 * the column transform, configures it through SetEnemyPreview, names it, sets its portrait and
 * appends it to the caller's list. AddAllPossiblePreviews then stacks the column by spawn time.
 * Portraits are copied from HUDManager in Start, so previews added before Start runs get null
 * sprites.
 */
using System.Linq;
using UnityEngine;

public class PreviewSelector : MonoBehaviour
{
    /// <summary>
    /// Instantiated once per shown enemy kind. It must carry an EnemyPreview component, whose
    /// EnemyPortrait sprite is set directly.
    /// </summary>
    public GameObject EnemyPreviewPrefab;

    /// <summary>
    /// Cached from HUDManager in Start; null until then.
    /// </summary>
    private Sprite basicMeleePortrait;
    private Sprite basicRangedPortrait;
    private Sprite advancedMeleePortrait;
    private Sprite advancedRangedPortrait;
    private Sprite specialistBufferPortrait;
    private Sprite specialistDisablerPortrait;
    private Sprite specialistTransmuterPortrait;

    void Start()
    {
        basicMeleePortrait = HUDManager.Instance.BasicMeleePortrait;
        basicRangedPortrait = HUDManager.Instance.BasicRangedPortrait;
        advancedMeleePortrait = HUDManager.Instance.AdvancedMeleePortrait;
        advancedRangedPortrait = HUDManager.Instance.AdvancedRangedPortrait;
        specialistBufferPortrait = HUDManager.Instance.SpecialistBufferPortrait;
        specialistDisablerPortrait = HUDManager.Instance.SpecialistDisablerPortrait;
        specialistTransmuterPortrait = HUDManager.Instance.SpecialistTransmuterPortrait;
    }

    /// <summary>
    /// spawnerPreviewList is the manager's list for this side and gains one entry per shown kind.
    /// previewTr is the column parent, and spawnPoint is passed on to every preview.
    /// </summary>
    public void AddAllPossiblePreviews(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        var vlg = previewTr.GetComponent<UnityEngine.UI.VerticalLayoutGroup>();
        // EnemyPreviewManager keeps this layout group disabled. Its OnEnable is run by name
        // through Invoke, which schedules the call rather than making it at once, and its enabled
        // flag is left unchanged.
        vlg.Invoke("OnEnable", 0f);

        // Kinds are appended in this fixed order, with transmuter before disabler before buffer,
        // so the caller's list ends up in this order rather than by spawn time.
        AddBasicMeleePreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddBasicRangedPreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddAdvancedMeleePreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddAdvancedRangedPreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddSpecialistTransmuterPreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddSpecialistDisablerPreview(spawner, spawnerPreviewList, previewTr, spawnPoint);
        AddSpecialistBufferPreview(spawner, spawnerPreviewList, previewTr, spawnPoint);

        // Reassigning the parameter changes only this local reference. The sorted list is a new
        // one, so the caller's list keeps the insertion order above while the transforms below
        // follow spawn time.
        spawnerPreviewList = spawnerPreviewList.OrderBy(ep => ep.SpawnTime).ToList();
        for (var i = 0; i < spawnerPreviewList.Count; ++i)
        {
            var rt = spawnerPreviewList[i].GetComponent<RectTransform>();
            // Slots are 50 units apart, starting at y = -50. With three previews, the earliest
            // spawn time sits at -50, the next at 0 and the latest at 50.
            rt.localPosition = new Vector3(0f, -50 + i * 50, 0f);
        }

        for (var i = 0; i < spawnerPreviewList.Count; ++i)
        {
            var preview = spawnerPreviewList[i];
            // Sibling index i mirrors the sorted order, so the preview with the earliest spawn
            // time becomes the first child.
            preview.transform.SetSiblingIndex(i);
        }

        // OnDisable is scheduled half a second later, after the OnEnable call above has run.
        vlg.Invoke("OnDisable", 0.5f);
    }

    private void AddBasicMeleePreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Both the spawner's row flag and a positive melee count are needed; a count of zero or
        // below creates nothing.
        if (!spawner.IsMeleeEnabled) return;

        if (spawner.Enemies.MeleeEnemies <= 0) return;

        // The preview is created at the column's position as its child; AddAllPossiblePreviews
        // repositions it afterwards.
        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        // A delay of zero or below uses the overload without a delay. Any positive delay is passed
        // on; for example, Delay 4 reaches SetEnemyPreview as 4.
        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.MeleeEnemies, EnemyType.BasicMelee, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.MeleeEnemies, spawner.Delay, EnemyType.BasicMelee, spawnerPreviewList, spawnPoint);
        }

        // SpawnTime is read after SetEnemyPreview, so the name reflects whatever that call set.
        warningGo.name = "Preview_BasicMelee_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = basicMeleePortrait;

        // The preview is added after it is configured; the same list was also passed to
        // SetEnemyPreview above.
        spawnerPreviewList.Add(warning);
    }

    private void AddBasicRangedPreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps as the basic melee preview, gated on the ranged row flag and RangedEnemies.
        if (!spawner.IsRangedEnabled) return;

        if (spawner.Enemies.RangedEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.RangedEnemies, EnemyType.BasicRanged, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.RangedEnemies, spawner.Delay, EnemyType.BasicRanged, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_BasicRanged_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = basicRangedPortrait;

        spawnerPreviewList.Add(warning);
    }

    private void AddAdvancedMeleePreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps, gated on the advanced melee row flag and AdvancedMeleeEnemies.
        if (!spawner.IsAdvMeleeEnabled) return;

        if (spawner.Enemies.AdvancedMeleeEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.AdvancedMeleeEnemies, EnemyType.AdvancedMelee, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.AdvancedMeleeEnemies, spawner.Delay, EnemyType.AdvancedMelee, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_AdvancedMelee_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = advancedMeleePortrait;

        spawnerPreviewList.Add(warning);
    }

    private void AddAdvancedRangedPreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps, gated on the advanced ranged row flag and AdvancedRangedEnemies.
        if (!spawner.IsAdvRangedEnabled) return;

        if (spawner.Enemies.AdvancedRangedEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.AdvancedRangedEnemies, EnemyType.AdvancedRanged, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.AdvancedRangedEnemies, spawner.Delay, EnemyType.AdvancedRanged, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_AdvancedRanged_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = advancedRangedPortrait;

        spawnerPreviewList.Add(warning);
    }

    private void AddSpecialistBufferPreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps, gated on the buffer row flag and SpecialistBufferEnemies.
        if (!spawner.IsSpecBufferEnabled) return;

        if (spawner.Enemies.SpecialistBufferEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistBufferEnemies, EnemyType.SpecialistBuffer, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistBufferEnemies, spawner.Delay, EnemyType.SpecialistBuffer, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_SpecialistBuffer_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = specialistBufferPortrait;

        spawnerPreviewList.Add(warning);
    }

    private void AddSpecialistTransmuterPreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps, gated on the transmuter row flag and SpecialistTransmuterEnemies.
        if (!spawner.IsSpecTransmuterEnabled) return;

        if (spawner.Enemies.SpecialistTransmuterEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistTransmuterEnemies, EnemyType.SpecialistTransmuter, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistTransmuterEnemies, spawner.Delay, EnemyType.SpecialistTransmuter, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_SpecialistTransmuter_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = specialistTransmuterPortrait;

        spawnerPreviewList.Add(warning);
    }

    private void AddSpecialistDisablerPreview(LevelSpawner spawner, System.Collections.Generic.List<EnemyPreview> spawnerPreviewList, Transform previewTr, Vector3 spawnPoint)
    {
        // Same steps, gated on the disabler row flag and SpecialistDisablerEnemies; the GameObject
        // name uses the prefix Preview_SpecialistDisable_.
        if (!spawner.IsSpecDisablerEnabled) return;

        if (spawner.Enemies.SpecialistDisablerEnemies <= 0) return;

        var warningGo = Instantiate(EnemyPreviewPrefab, previewTr.position, Quaternion.identity, previewTr);
        var warning = warningGo.GetComponent<EnemyPreview>();

        if (spawner.Delay <= 0)
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistDisablerEnemies, EnemyType.SpecialistDisabler, spawnerPreviewList, spawnPoint);
        }
        else
        {
            warning.SetEnemyPreview(spawner.Id, spawner.Enemies.SpecialistDisablerEnemies, spawner.Delay, EnemyType.SpecialistDisabler, spawnerPreviewList, spawnPoint);
        }

        warningGo.name = "Preview_SpecialistDisable_" + warning.SpawnTime;
        warning.EnemyPortrait.sprite = specialistDisablerPortrait;

        spawnerPreviewList.Add(warning);
    }
}
