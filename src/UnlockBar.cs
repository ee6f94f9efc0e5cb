/*
 * Shows the progress of a held character unlock. Each FillBar call adds one frame of unscaled
 * time, UnfillBar drains it, and Update redraws the fill from the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockBar : MonoBehaviour
{
    public Image Bar;
    private Animator _animator;
    private const float _totalTime = 1.5f;
    private float _timer;
    
    private void OnEnable()
    {
        if (_animator == null) _animator = GetComponent<Animator>();
        _animator.SetBool("IsHolding", false);
        ResetTimer();
    }

    private void OnDisable()
    {
        ResetTimer();
    }

    private void Update()
    {
        Bar.fillAmount = _timer / _totalTime;
    }

    public void ResetTimer()
    {
        _timer = 0;
        Bar.fillAmount = 0;
    }

    public void FillBar(CharacterButton characterButton)
    {
        _timer += Time.unscaledDeltaTime;
        _animator.SetBool("IsHolding", true);

        // After 1.5 seconds of filling, the character is unlocked, a particle spawns on its button
        // and the bar hides itself, and OnDisable then resets the bar.
        if (_timer >= _totalTime)
        {
            // Unlock the character!
            ResetTimer();
            CharacterSelect.Instance.UnlockCharacter(characterButton);
            CharacterSelect.Instance.InstantiateCharacterUnlockParticle(characterButton.transform);

            gameObject.SetActive(false);
        }
    }

    public void UnfillBar()
    {
        if (_animator.GetBool("IsHolding")) _animator.SetBool("IsHolding", false);
        // Drains at half speed, so a full 1.5 seconds takes 3 seconds to empty.
        if (_timer > 0) _timer -= Time.unscaledDeltaTime / 2;
    }
}
