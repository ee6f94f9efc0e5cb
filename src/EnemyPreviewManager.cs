/*
 * Singleton that owns two columns of upcoming-enemy previews, one per spawner side, A0 and B0.
 * AddEnemyPreviews passes each matching LevelSpawner to the sibling PreviewSelector. The selector
 * creates previews under the column transform and appends them to the lists held here.
 * RearrangePreviews and RemovePreview later reorder or drop entries. Awake must run first, since
 * it creates the lists and fetches the selector.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(PreviewSelector))]
public class EnemyPreviewManager : MonoBehaviour
{
    private static EnemyPreviewManager _instance;
    public static EnemyPreviewManager Instance
    {
        get
        {
            // When no instance is registered, this creates a GameObject with this component;
            // RequireComponent makes Unity add a PreviewSelector to it as well.
            if (_instance != null) return _instance;

            var managerGo = new GameObject("Enemy Preview Manager");
            var manager = managerGo.AddComponent<EnemyPreviewManager>();

            _instance = manager;

            return _instance;
        }

        set
        {
            _instance = value;
        }
    }

    [Tooltip("The Top-Left Preview Position")] public Transform A0Preview;
    [Tooltip("The Top-Right Preview Position")] public Transform B0Preview;

    public List<EnemyPreview> A0SpawnerPreviews { get; set; }
    public List<EnemyPreview> B0SpawnerPreviews { get; set; }

    private PreviewSelector _selector;

    private void Awake()
    {
        // A second instance destroys its whole GameObject, so only the first stays registered.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        _instance = this;

        A0SpawnerPreviews = new List<EnemyPreview>();
        B0SpawnerPreviews = new List<EnemyPreview>();

        // The layout groups stay off so they do not move previews that code has placed;
        // PreviewSelector only runs their OnEnable briefly.
        A0Preview.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled = false;
        B0Preview.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().enabled = false;

        _selector = GetComponent<PreviewSelector>();
    }

    public void AddEnemyPreviews(params LevelSpawner[] spawners)
    {
        // Only the first spawner with each id is used. Spawners with other ids are ignored, and a
        // side with no spawner adds nothing.
        var a0Spawner = spawners.FirstOrDefault(s => s.Id == SpawnerId.A0);
        var b0Spawner = spawners.FirstOrDefault(s => s.Id == SpawnerId.B0);

        if (a0Spawner != null)
        {
            _selector.AddAllPossiblePreviews(a0Spawner, A0SpawnerPreviews, A0Preview, WaveManager.Instance.A0SpawnPoint.position);
        }

        if (b0Spawner != null)
        {
            _selector.AddAllPossiblePreviews(b0Spawner, B0SpawnerPreviews, B0Preview, WaveManager.Instance.B0SpawnPoint.position);
        }
    }

    public void RearrangePreviews(SpawnerId id)
    {
        switch (id)
        {
            case SpawnerId.A0:
                {
                    // OrderBy is stable, so previews with equal SpawnTime keep their current
                    // order, and the property then holds a new list. For example, times 8, 3, 5
                    // become 3, 5, 8 and get slots 0, 1 and 2.
                    A0SpawnerPreviews = A0SpawnerPreviews.OrderBy(ep => ep.SpawnTime).ToList();

                    for (var i = 0; i < A0SpawnerPreviews.Count; ++i)
                    {
                        A0SpawnerPreviews[i].RepositionSelf(i);
                    }

                    break;
                }
            case SpawnerId.B0:
                {
                    B0SpawnerPreviews = B0SpawnerPreviews.OrderBy(ep => ep.SpawnTime).ToList();

                    for (var i = 0; i < B0SpawnerPreviews.Count; ++i)
                    {
                        B0SpawnerPreviews[i].RepositionSelf(i);
                    }

                    break;
                }
        }
    }

    public void RemovePreview(EnemyPreview preview, SpawnerId spawnerId)
    {
        // Any id other than A0 searches the B0 list. Only the first reference-equal entry is
        // removed, and a preview that is not in the list changes nothing.
        if (spawnerId == SpawnerId.A0)
        {
            for (var i = 0; i < A0SpawnerPreviews.Count; ++i)
            {
                if (preview == A0SpawnerPreviews[i])
                {
                    A0SpawnerPreviews.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            for (var i = 0; i < B0SpawnerPreviews.Count; ++i)
            {
                if (preview == B0SpawnerPreviews[i])
                {
                    B0SpawnerPreviews.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
