/*
 * Steps the player through a fixed sequence of stages: coal storage interactions, workshop jobs,
 * stone storage interactions, workshop jobs again, altar jobs and finally a ready cannon. Each
 * stage subscribes one handler to the current objects' events, highlights those objects and counts
 * events in a shared counter until NumberOfObjects is reached. The handler then unsubscribes,
 * restores materials and hooks up the next stage, and NextStage clears the counter. Timeline clips
 * and their holder objects advance together at three stage ends. The cannon stage has no event and
 * is polled in Update, which ends the tutorial by showing the final panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using TMPro;
public class Tutorial : MonoBehaviour
{
    public TextMeshPro TutorialTitle;
    /// <summary>
    /// Sets how many events each stage needs before it moves on; every stage counts toward it
    /// through _currentNumberOfObjects.
    /// </summary>
    public int NumberOfObjects;
    private int _currentNumberOfObjects;
    int _tutorialStageIndex;
    public PlayableDirector PlayableDirector;
    /// <summary>
    /// Indexed in step with AnimationsHolder by _animationsIndex; both need at least four entries,
    /// since index 0 plays at Start and NextTutorialAnimation advances three times.
    /// </summary>
    public TimelineAsset[] TutorialAnimations;
    public GameObject[] AnimationsHolder;
    private int _animationsIndex;
    public Material HighlightMaterial;
    public Material DefaultMaterial;


    public Interactable CoalStorage;
    public Interactable StoneStorage;
    public Interactable[] WorkShops;
    public Interactable[] Altars;
    public Cannon[] Cannons;
    private bool _isCannonTutorial;
    /// <summary>
    /// Hides every animation holder, then opens the first stage by highlighting coal storage,
    /// playing the first timeline and showing its holder.
    /// </summary>
    private IEnumerator Start()
    {

        for (int i = 0; i < AnimationsHolder.Length; i++)
        {
            AnimationsHolder[i].SetActive(false);
        }

        CoalStorage.OnInteraction += CoalStorageInteraction;
        CoalStorage._spr.material = HighlightMaterial;
        PlayableDirector.playableAsset = TutorialAnimations[0];
        PlayableDirector.Play();
        AnimationsHolder[0].SetActive(true);
        string coalGunPowderTitleText = LocalizationManager.Instance.GetText("keyGunpowder", "Gun Powder");

        // Stone storage stays greyed out, flagged as disabled and without its collider until the
        // coal workshop stage completes.
        StoneStorage.IsDisabled = true;
        StoneStorage._spr.color = new Color(0.5f, 0.5f, 0.5f);
        StoneStorage.GetComponent<BoxCollider2D>().enabled = false;

        TutorialTitle.text = coalGunPowderTitleText;
        yield break;
    }
    private void Update()
    {
        // The first cannon found in the Ready state ends the tutorial: it restores cannon
        // materials, lets waves resume, hides the holders and shows the final panel.
        if (_isCannonTutorial)
        {
            for (int i = 0; i < Cannons.Length; i++)
            {
                if (Cannons[i].CurrentState == Cannon.CannonState.Ready)
                {
                    NextStage();

                    for (int t = 0; t < Cannons.Length; t++)
                        Cannons[t].interactable._spr.material = DefaultMaterial;

                    WaveManager.Instance.IsPaused = false;

                    for (int h = 0; h < AnimationsHolder.Length; h++)
                        AnimationsHolder[h].SetActive(false);
               
                    ShowFinalPanel();
                    _isCannonTutorial = false;
                }
            }
        }
    }
    /// <summary>
    /// Resets the shared counter so the next stage counts from zero.
    /// </summary>
    public void NextStage()
    {
        _currentNumberOfObjects = 0;
        _tutorialStageIndex++;
    }

    /// <summary>
    /// Each stage handler counts one event. On reaching NumberOfObjects, it unsubscribes itself,
    /// restores the default material, then hooks and highlights the next stage's objects. For
    /// example, with NumberOfObjects at 3, the third coal storage interaction opens the workshop
    /// stage.
    /// </summary>
    public void CoalStorageInteraction()
    {
        _currentNumberOfObjects++;
        if (_currentNumberOfObjects >= NumberOfObjects)
        {
            NextStage();
            CoalStorage.OnInteraction -= CoalStorageInteraction;

            CoalStorage._spr.material = DefaultMaterial;

            for (int i = 0; i < WorkShops.Length; i++)
            {
                Factory factory = WorkShops[i].GetComponent<Factory>();
                WorkShops[i]._spr.material = HighlightMaterial;
                factory.OnWorkDone += CoalWorkshopInteraction;
            }
        }
    }
    /// <summary>
    /// The same handler is attached to every workshop's OnWorkDone, so the total may come from one
    /// workshop or be split across several.
    /// </summary>
    public void CoalWorkshopInteraction()
    {
        _currentNumberOfObjects++;
        if (_currentNumberOfObjects >= NumberOfObjects)
        {
            NextStage();
            NextTutorialAnimation();
            for (int i = 0; i < WorkShops.Length; i++)
            {
                Factory factory = WorkShops[i].GetComponent<Factory>();
                WorkShops[i]._spr.material = DefaultMaterial;
                factory.OnWorkDone -= CoalWorkshopInteraction;
            }

            StoneStorage._spr.material = HighlightMaterial;
            StoneStorage.OnInteraction += StoneStorageInteraction;


            // Re-enables the stone storage that Start greyed out and stripped of its collider.
            StoneStorage.IsDisabled = false;
            StoneStorage._spr.color = new Color(1f, 1f, 1f);
            StoneStorage.GetComponent<BoxCollider2D>().enabled = true;

            string stoneStorageTitleText = LocalizationManager.Instance.GetText("keyBunnies", "BUNNIES");
            TutorialTitle.text = stoneStorageTitleText;

        }
    }

    public void StoneStorageInteraction()
    {
        _currentNumberOfObjects++;
        if (_currentNumberOfObjects >= NumberOfObjects)
        {
            NextStage();

            StoneStorage._spr.material = DefaultMaterial;
            StoneStorage.OnInteraction -= StoneStorageInteraction;

            for (int i = 0; i < WorkShops.Length; i++)
            {
                Factory factory = WorkShops[i].GetComponent<Factory>();
                WorkShops[i]._spr.material = HighlightMaterial;
                factory.OnWorkDone += StoneWorkshopInteraction;
            }

        }
    }
    /// <summary>
    /// Counts the same workshops again, now for stone; the coal handler was removed earlier, so a
    /// single OnWorkDone is not counted by both stages.
    /// </summary>
    public void StoneWorkshopInteraction()
    {
        _currentNumberOfObjects++;
        if (_currentNumberOfObjects >= NumberOfObjects)
        {
            NextStage();
            NextTutorialAnimation();

            for (int i = 0; i < WorkShops.Length; i++)
            {
                Factory factory = WorkShops[i].GetComponent<Factory>();
                WorkShops[i]._spr.material = DefaultMaterial;
                factory.OnWorkDone -= StoneWorkshopInteraction;
            }

            for (int i = 0; i < Altars.Length; i++)
            {
                Factory factory = Altars[i].GetComponent<Factory>();
                Altars[i]._spr.material = HighlightMaterial;
                factory.OnWorkDone += StoneAltarsInteractions;
            }
        }
    }

    /// <summary>
    /// This is the last counted stage; afterwards the cannons are highlighted and Update starts
    /// polling them.
    /// </summary>
    public void StoneAltarsInteractions()
    {
        _currentNumberOfObjects++;
        if (_currentNumberOfObjects >= NumberOfObjects)
        {
            NextStage();
            NextTutorialAnimation();

            for (int i = 0; i < Altars.Length; i++)
            {
                Factory factory = Altars[i].GetComponent<Factory>();
                Altars[i]._spr.material = DefaultMaterial;
                factory.OnWorkDone -= StoneAltarsInteractions;
            }

            for (int i = 0; i < Cannons.Length; i++)
            {
                Cannons[i].interactable._spr.material = HighlightMaterial;

            }
            _isCannonTutorial = true;

            string cannonText = LocalizationManager.Instance.GetText("keyCannon", "Cannon");
            TutorialTitle.text = cannonText;

        }
    }
    /// <summary>
    /// Hides the current holder, shows the next one and plays its matching timeline; the index
    /// never wraps, so both arrays need an entry at the new index.
    /// </summary>
    public void NextTutorialAnimation()
    {
        AnimationsHolder[_animationsIndex].SetActive(false);
        _animationsIndex++;
        AnimationsHolder[_animationsIndex].SetActive(true);
        PlayableDirector.playableAsset = TutorialAnimations[_animationsIndex];
        PlayableDirector.Play();

    }
    /// <summary>
    /// Hides every holder except the last, which it shows; the title is set to the bunnies text
    /// while the earlier holders are passed.
    /// </summary>
    public void ShowFinalPanel()
    {
        for (int i = 0; i < AnimationsHolder.Length; i++)
        {
           
            if(i == AnimationsHolder.Length -1)
            {
                AnimationsHolder[i].SetActive(true);
                return;
            }
            else
                AnimationsHolder[i].SetActive(false);

            string restTitle = LocalizationManager.Instance.GetText("keyBunnies", "BUNNIES");
            TutorialTitle.text = restTitle;
        }
        
    }
}
