/*
 * Shows one upcoming enemy group as a UI card with a draining timer bar, then spawns that group in
 * the world. SetEnemyPreview loads the prefab and settings, sets SpawnTime and unpauses the timer.
 * Update counts up to SpawnTime, then starts the InstantiateEnemies coroutine and calls
 * OnEnemiesSpawned, which slides the card away and drops it from the shared list and from
 * EnemyPreviewManager. The coroutine spawns the enemies one by one and then destroys the card. On
 * game over the card stops spawning and pauses, and each handler unsubscribes itself.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyPreview : MonoBehaviour
{
  /// <summary>
  /// Settings asset folder; GetSettingsPath appends one of the folder names below to it.
  /// </summary>
  private const string BasePath = "Settings/Enemies/";
  /// <summary>
  /// Prefab path prefix; the EnemyType name is appended, so BasicMelee loads PFAB_BasicMelee from
  /// this folder.
  /// </summary>
  private const string PrefabPath = "Prefabs/Gameplay/Enemy/PFAB_";
  private const string BasicMelee = "Basic Melee";
  private const string BasicRanged = "Basic Ranged";
  private const string AdvancedMelee = "Advanced Melee";
  private const string AdvancedRanged = "Advanced Ranged";
  private const string SpecialistTransmuter = "Specialist Transmuter";
  private const string SpecialistDisable = "Specialist Disabler";
  private const string SpecialistBuffer = "Specialist Buffer";
  public SpawnerId Id { get; set; }
  /// <summary>
  /// Shared list of cards that this card belongs to; the card removes itself once its enemies
  /// spawn.
  /// </summary>
  public List<EnemyPreview> MyList { get; set; }
  public int SpawnTime { get; set; }
  public int SpawnerDelay { get; set; }
  public int NumberOfEnemies { get; set; }
  /// <summary>
  /// Seconds counted up by Update while the timer is unpaused and the group has not spawned yet.
  /// </summary>
  private float Timer { get; set; }
  private bool EnemiesSpawned { get; set; }
  private bool IsTimerPaused { get; set; }

  private EnemyType EnemyType { get; set; }

  public Image TimerBarFill;
  public Image EnemyPortrait;
  public TextMeshProUGUI EnemyQuantity;

  private GameObject enemyPrefab;
  private Vector3 enemySpawnPosition;

  private RectTransform _rectTr;

  void Awake()
  {
    Timer = 0f;
    EnemiesSpawned = false;
    // Starts paused, so Update does nothing until SetEnemyPreview configures the card.
    IsTimerPaused = true;
    _rectTr = GetComponent<RectTransform>();
  }

  void Start()
  {
    // Each handler removes itself when it runs, and InstantiateEnemies removes both when it
    // finishes.
    GameManager.Instance.OnGameOverEvent += StopInstantiatingEnemies;
    GameManager.Instance.OnGameOverEvent += StopTimer;
  }

  void Update()
  {
    if (EnemiesSpawned)
    {
      return;
    }

    if (IsTimerPaused)
    {
      return;
    }

    // Timer is a float compared with whole seconds, so a SpawnTime of 8 fires on the first frame
    // where Timer reaches 8.
    Timer += Time.deltaTime;
    if (Timer >= SpawnTime)
    {
      Timer = 0f;
      StartCoroutine(InstantiateEnemies());
      // Setting EnemiesSpawned makes this branch run only once; the coroutine keeps running while
      // the card slides away.
      OnEnemiesSpawned();
    }
  }

  /// <summary>
  /// Configures a card that spawns after the spawner delay plus the preview time for the current
  /// player count; for example, a delay of 3 and a preview time of 5 give a SpawnTime of 8.
  /// </summary>
  public void SetEnemyPreview(SpawnerId id, int numberOfEnemies, int delay, EnemyType enemyType,
    List<EnemyPreview> previews, Vector3 spawnPoint)
  {
    int enemyPreviewTime = GetEnemyPreviewTime(enemyType);

    enemyPrefab = Resources.Load<GameObject>(PrefabPath + enemyType.ToString());
    enemySpawnPosition = spawnPoint;
    Id = id;
    SpawnerDelay = delay;
    NumberOfEnemies = numberOfEnemies;
    EnemyQuantity.text = numberOfEnemies.ToString();
    SpawnTime = SpawnerDelay + enemyPreviewTime;
    MyList = previews;
    IsTimerPaused = false;
    // The bar drains from its current fill to empty over SpawnTime seconds, so it empties when the
    // group spawns.
    TimerBarFill.DOFillAmount(0f, SpawnTime).SetEase(Ease.Linear);
    if (id == SpawnerId.A0)
    {
      // Cards for spawner A0 mirror the portrait horizontally.
      EnemyPortrait.rectTransform.localScale = new Vector3(-1, 1, 1);
    }
  }

  /// <summary>
  /// Works like the other overload but has no spawner delay, so SpawnTime is the preview time
  /// alone; A0 cards also align the quantity text to the top left.
  /// </summary>
  public void SetEnemyPreview(SpawnerId id, int numberOfEnemies, EnemyType enemyType, List<EnemyPreview> previews,
    Vector3 spawnPoint)
  {
    int enemyPreviewTime = GetEnemyPreviewTime(enemyType);

    enemyPrefab = Resources.Load<GameObject>(PrefabPath + enemyType.ToString());
    enemySpawnPosition = spawnPoint;
    Id = id;
    NumberOfEnemies = numberOfEnemies;
    EnemyQuantity.text = numberOfEnemies.ToString();
    SpawnTime = enemyPreviewTime;
    MyList = previews;
    IsTimerPaused = false;
    TimerBarFill.DOFillAmount(0f, SpawnTime).SetEase(Ease.Linear);
    if (id == SpawnerId.A0)
    {
      EnemyPortrait.rectTransform.localScale = new Vector3(-1, 1, 1);
      EnemyQuantity.alignment = TextAlignmentOptions.TopLeft;
    }
  }

  public void StopInstantiatingEnemies()
  {
    // Stops the spawning coroutine, so no more enemies are created after game over.
    StopAllCoroutines();
    GameManager.Instance.OnGameOverEvent -= StopInstantiatingEnemies;
  }

  public void StopTimer()
  {
    IsTimerPaused = true;
    GameManager.Instance.OnGameOverEvent -= StopTimer;
  }

  IEnumerator InstantiateEnemies()
  {
    // A NumberOfEnemies of zero or less spawns nothing and goes straight to destroying the card.
    for (int i = 0; i < NumberOfEnemies; i++)
    {
      // Each enemy gets a random vertical offset from the spawn point, except SpecialistBuffer
      // enemies, which always use -0.5.
      float randYpos = Random.Range(-0.9f, 0.4f);
      if (enemyPrefab.GetComponent<EnemyBase>().type == EnemyType.SpecialistBuffer)
      {
        randYpos = -0.5f;
      }

      Vector3 newEnemySpawnPos = new Vector3(enemySpawnPosition.x, enemySpawnPosition.y + randYpos,
        enemySpawnPosition.z);
      GameObject instEnemy = Instantiate(enemyPrefab, newEnemySpawnPos, Quaternion.identity);
      // Tags the enemy with the spawner it came from.
      instEnemy.GetComponent<EnemyBase>().SpawnerId = Id;
      // Waits 0.7 to 1.5 seconds after each enemy, the last one included, so five enemies keep the
      // coroutine running for 3.5 to 7.5 seconds.
      float randomTime = Random.Range(0.7f, 1.5f);
      yield return new WaitForSeconds(randomTime);
    }

    // Destroy takes effect at the end of the frame, so the unsubscriptions below still run.
    Destroy(gameObject);
    GameManager.Instance.OnGameOverEvent -= StopInstantiatingEnemies;
    GameManager.Instance.OnGameOverEvent -= StopTimer;
  }

  public void RepositionSelf(int arrayIndex)
  {
    // Stacks cards 50 units apart starting at -50: index 0 goes to -50, index 1 to 0 and index 2
    // to 50, after a 0.2 second delay.
    float newPosY = -50 + (arrayIndex * 50);
    _rectTr.DOLocalMoveY(newPosY, 0.5f).SetEase(Ease.OutBack).SetDelay(0.2f);
  }

  private void OnEnemiesSpawned()
  {
    EnemiesSpawned = true;
    IsTimerPaused = true;
    // Slides the card five widths off, to the left for A0 and to the right otherwise; a card 40
    // wide moves 200 units.
    var newAnchoredPos = Id == SpawnerId.A0
      ? _rectTr.anchoredPosition.x - (_rectTr.rect.width * 5f)
      : _rectTr.anchoredPosition.x + (_rectTr.rect.width * 5f);
    _rectTr.DOAnchorPosX(newAnchoredPos, 0.5f).OnComplete(UnparentAndDestroy);
    // The card leaves the shared list and the manager before the manager rearranges the remaining
    // cards.
    MyList.Remove(this);
    EnemyPreviewManager.Instance.RemovePreview(this, Id);
    EnemyPreviewManager.Instance.RearrangePreviews(Id);
  }

  private void UnparentAndDestroy()
  {
  }

  /// <summary>
  /// Picks the settings entry for the current player count. With no players registered it falls
  /// back to WaveManager's Temp_NumberOfPlayers, and any count outside 1 to 4 leaves the time at 0.
  /// </summary>
  private int GetEnemyPreviewTime(EnemyType enemyType)
  {
    string settingsPath = GetSettingsPath(enemyType);
    int enemyPreviewTime = 0;
    switch (GameManager.Instance.PlayersInfo.Count)
    {
      case 1:
        enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players1;
        break;
      case 2:
        enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players2;
        break;
      case 3:
        enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players3;
        break;
      case 4:
        enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players4;
        break;
      case 0:
        if (WaveManager.Instance.Temp_NumberOfPlayers == 1)
          enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players1;
        else if (WaveManager.Instance.Temp_NumberOfPlayers == 2)
          enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players2;
        else if (WaveManager.Instance.Temp_NumberOfPlayers == 3)
          enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players3;
        else if (WaveManager.Instance.Temp_NumberOfPlayers == 4)
          enemyPreviewTime = Resources.Load<BaseEnemySettings>(settingsPath).EnemyPreviewTime.Players4;
        break;
    }


    return enemyPreviewTime;
  }

  /// <summary>
  /// Maps an enemy type to its settings folder; a type with no match yields BasePath alone.
  /// </summary>
  private string GetSettingsPath(EnemyType enemyType)
  {
    string folderName = string.Empty;
    switch (enemyType)
    {
      case EnemyType.BasicMelee:
        folderName = BasicMelee;
        break;
      case EnemyType.BasicRanged:
        folderName = BasicRanged;
        break;
      case EnemyType.AdvancedMelee:
        folderName = AdvancedMelee;
        break;
      case EnemyType.AdvancedRanged:
        folderName = AdvancedRanged;
        break;
      case EnemyType.SpecialistTransmuter:
        folderName = SpecialistTransmuter;
        break;
      case EnemyType.SpecialistDisabler:
        folderName = SpecialistDisable;
        break;
      case EnemyType.SpecialistBuffer:
        folderName = SpecialistBuffer;
        break;
    }

    return BasePath + folderName;
  }
}
