/*
 * Reveals a TextMeshPro text one more character every 0.03 seconds while repeatedly playing a
 * short talk sound. IsEnded becomes true when the whole text is shown, either at the end of the
 * reveal or at once through SkipText. SetText and Start restart the reveal and stop any reveal
 * already running.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class LetterByLetterCinematic : MonoBehaviour
{
    public bool IsFennotro = false;
    TextMeshPro UIText;
    uint? _talk = null;
    float intervalTime = 0.03f;
    Coroutine _reveal;

    public bool IsEnded { get; set; }

    private void Awake()
    {
        UIText = GetComponent<TextMeshPro>();
    }

    public void Start()
    {
        if (UIText == null)
        {
            UIText = GetComponent<TextMeshPro>();
        }

        UIText.textInfo.characterCount = UIText.text.Length;
        if (_reveal != null)
        {
            StopCoroutine(_reveal);
        }
        _reveal = StartCoroutine(TextRevealCoroutine());
        IsEnded = false;
    }

    public void SetText(string text)
    {
        if (UIText == null)
        {
            UIText = GetComponent<TextMeshPro>();
        }

        UIText.text = text;
        UIText.textInfo.characterCount = text.Length;
        if (_reveal != null)
        {
            StopCoroutine(_reveal);
        }
        _reveal = StartCoroutine(TextRevealCoroutine());
        IsEnded = false;
    }

    public void SkipText()
    {
        // Stopping all coroutines also cancels a pending talk-sound wait, which would otherwise
        // have reset _talk, so it is cleared here by hand.
        StopAllCoroutines();
        UIText.maxVisibleCharacters = UIText.textInfo.characterCount;
        IsEnded = true;
        _talk = null;
    }

    public IEnumerator TextRevealCoroutine()
    {
        int totalVisibleCharacters = UIText.textInfo.characterCount;
        int counter = 0;
        bool isRevealing = true;

        while (isRevealing)
        {
            // counter runs 0, 1, 2 and so on, so with 5 characters visibleCount goes from 0 to 5
            // and the loop ends on the step that shows all 5; the modulo never wraps because the
            // loop stops first.
            int visibleCount = counter % (totalVisibleCharacters + 1);

            UIText.maxVisibleCharacters = visibleCount;

            // _talk stays set during a talk sound's interval, so a new sound starts only after
            // that interval ends: 0.12 s for Fennotro and 0.075 s otherwise.
            if (_talk == null)
            {
                StartCoroutine(StarTalkSfx());
            }

            if (visibleCount >= totalVisibleCharacters)
            {
                isRevealing = false;
            }

            counter += 1;

            yield return new WaitForSeconds(intervalTime);
        }

        IsEnded = true;
    }

    IEnumerator StarTalkSfx()
    {
        var audioKey = IsFennotro ? "Fennotro_Talk" : "Star_Talk";
        float talkInterval = IsFennotro ? 0.12f : 0.075f;
        _talk = AudioManager.Instance.PlayEvent(audioKey);
        yield return new WaitForSeconds(talkInterval);
        _talk = null;
    }
}
