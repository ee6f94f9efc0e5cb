/*
 * Draws a wave timeline. After a short delay, Start takes the latest wave spawn time as the bar's
 * full length and places a marker for each earlier wave. Each unpaused frame, Update advances the
 * timer, fills the bar, slides the handle and swaps the sprite of a marker the handle has passed.
 * When the bar is full it stops and marks the final-wave image. On game over, StopTimer stops the
 * timer and unsubscribes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyWaveHUD : MonoBehaviour
{
    public GameObject enemyWavePrefab;

    /// <summary>
    /// Latest TimeToSpawn among all waves; the bar is full when Timer reaches it.
    /// </summary>
    private float lastWaveSpawnTime;
    private float Timer;

    /// <summary>
    /// These two lists run in parallel: entry i holds a marker's x position and that marker's
    /// image.
    /// </summary>
    List<float> wavesTime = new List<float>();
    List<Image> wavesImage = new List<Image>();

    public RectTransform Handle;
    public Image fill;

    public Sprite WavePointRechead;

    public Image lastWaveImage;

    bool isTimerRunning;

    int waveIndex = 0;
    IEnumerator Start()
    {
        GameManager.Instance.OnGameOverEvent += StopTimer;

        yield return new WaitForSeconds(0.01f);

        float longestWaveSpawnTime = 0;
        for (int i = 0; i < WaveManager.Instance.Waves.Count; i++)
        {
            if (WaveManager.Instance.Waves[i].TimeToSpawn > longestWaveSpawnTime)
            {
                longestWaveSpawnTime = WaveManager.Instance.Waves[i].TimeToSpawn;
            }
        }
        lastWaveSpawnTime = longestWaveSpawnTime;

        isTimerRunning = true;

        FillEnemiesWaves();
    }

    void Update()
    {
        if (WaveManager.Instance.IsPaused) return;

        if (isTimerRunning)
        {
            Timer += Time.deltaTime;
            fill.fillAmount = Timer / lastWaveSpawnTime;

            // Maps fill 0–1 to x from -65 to 58.3. With the latest wave at 60 s, 30 s gives 0.5 *
            // 123.3 - 65 = -3.35.
            var pos = new Vector2(fill.fillAmount * 123.3f - 65f, Handle.anchoredPosition.y);
            Handle.anchoredPosition = pos;

            if (waveIndex <= wavesTime.Count - 1)
            {
                // At most one marker changes per frame, and markers are tested in the order they
                // were added.
                if (pos.x >= wavesTime[waveIndex])
                {
                    wavesImage[waveIndex].sprite = WavePointRechead;
                    waveIndex++;
                }
            }

            if (fill.fillAmount >= 1)
            {
                isTimerRunning = false;
                lastWaveImage.sprite = WavePointRechead;
            }
        }
    }

    void FillEnemiesWaves()
    {
        for (int i = 0; i < WaveManager.Instance.Waves.Count; i++)
        {
            // Waves at the latest time get no marker, because lastWaveImage stands for them.
            if (WaveManager.Instance.Waves[i].TimeToSpawn == lastWaveSpawnTime) continue;

            var wave = Instantiate(enemyWavePrefab, transform);

            var posX = WaveManager.Instance.Waves[i].TimeToSpawn / lastWaveSpawnTime * 123.3f - 65f;
            var pos = new Vector2(posX, 0);
            wave.GetComponent<RectTransform>().anchoredPosition = pos;

            wavesTime.Add(posX);
            wavesImage.Add(wave.GetComponent<Image>());
        }
    }

    public void StopTimer()
    {
        GameManager.Instance.OnGameOverEvent -= StopTimer;
        isTimerRunning = false;
    }
}
