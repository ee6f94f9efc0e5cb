/*
 * Shows a random localized tip on a fading canvas while a scene loads. It blocks all player input,
 * waits LoadingTime, loads the scene asynchronously and fades the tip out. Afterward it restores
 * input unless a persistent block was requested. A single instance is kept across scene loads: it
 * is created on demand, and duplicates are destroyed in Awake. LoadScene picks the tip before
 * starting the coroutine, so the text is ready when the fade begins.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private static LoadingManager _instance;

    public static LoadingManager Instance
    {
        // When no instance exists, a new GameObject with this component is created. Its Awake runs
        // during AddComponent, registers it and makes it persistent.
        get { return _instance ? _instance : _instance = new GameObject("Load Manager").AddComponent<LoadingManager>(); }
        set { _instance = value; }
    }

    public Animator transitionAnim;
    public CanvasGroup backgroundTips;
    public TextMeshProUGUI TipsText; 

    public float LoadingTime;

    [TextArea]
    public string[] Tips;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
    public void LoadScene(string sceneName)
    {
        GetRandomTip();
        StartCoroutine(AsynchronousLoad(sceneName));
    }


    private IEnumerator AsynchronousLoad(string sceneName)
    {
        backgroundTips.DOFade(1, 0.5f);

        GameManager.Instance.AllPlayersInputBlock = true;

        // The fade-in takes 0.5s. LoadingTime should be at least that long for the tip to be fully
        // visible before loading starts.
        yield return new WaitForSeconds(LoadingTime);

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);

        while (!operation.isDone)
        {
            yield return null;
        }

        backgroundTips.DOFade(0, 0.5f);

        yield return new WaitForSeconds(0.3f);

        // A persistent block is consumed once: input stays blocked after this load and the flag is
        // cleared, so the next load unblocks normally.
        if (!GameManager.Instance.PersistenInputBlock)
        {
            GameManager.Instance.AllPlayersInputBlock = false;
        }
        else
        {
            GameManager.Instance.PersistenInputBlock = false;
        }
    }

    void GetRandomTip()
    {
        // The integer Range excludes its upper bound, so with 3 tips the index is 0, 1 or 2.
        int randomIndex = Random.Range(0, Tips.Length);
        // The tip string is both the lookup key and the fallback, so a tip without a translation
        // is shown as written.
        TipsText.text = LocalizationManager.Instance.GetText(Tips[randomIndex], Tips[randomIndex]);
    }
}
