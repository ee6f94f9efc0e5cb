/*
 * Types a TextMeshPro text out one character at a time, every 0.03 seconds, playing a short talk
 * sound as it goes, and reports completion through IsEnded. SetText restarts the reveal for new
 * text, SkipText shows everything at once, and Awake starts a reveal for whatever text the
 * component already holds.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class CustomText : MonoBehaviour
{
    private TextMeshProUGUI UIText;
    private float intervalTime = 0.03f;
    public bool IsEnded { get; set; }
    private uint? _talk;
    private Coroutine _reveal;

    private void Awake()
    {
        UIText = GetComponent<TextMeshProUGUI>();
        SetText(UIText.text);
    }

    public void SetText(string text)
    {
        if (UIText == null)
        {
            UIText = GetComponent<TextMeshProUGUI>();
        }

        UIText.text = text;
        // The count is set from the string length by hand, so the reveal started below has a total
        // to read straight away.
        UIText.textInfo.characterCount = text.Length;

        // A reveal still running for the previous text stops, so only the new one sets IsEnded.
        if (_reveal != null)
        {
            StopCoroutine(_reveal);
        }
        _reveal = StartCoroutine(TextRevealCoroutine());
        IsEnded = false;
    }

    public void SkipText()
    {
        // This also stops the talk-sound coroutine, so _talk is cleared here to let the next
        // reveal play sound again.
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
            // Example: for a 3-character text the steps show 0, 1, 2 and 3 characters, ending
            // after four waits of about 0.03 seconds; an empty text ends after one.
            int visibleCount = counter % (totalVisibleCharacters + 1);
            UIText.maxVisibleCharacters = visibleCount;

            if (_talk is null)
            {
                StartCoroutine(StarTalkSfx());
            }

            if (visibleCount >= totalVisibleCharacters)
            {
                isRevealing = false;
            }

            counter++;
            yield return new WaitForSeconds(intervalTime);
        }
        IsEnded = true;
        yield break;
    }

    private IEnumerator StarTalkSfx()
    {
        _talk = AudioManager.Instance.PlayEvent("Star_Talk");
        yield return new WaitForSeconds(0.075f);
        _talk = null;
    }
}
