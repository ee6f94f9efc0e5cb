using System.Collections.Generic;
using System.Linq;
using Rewired;
using RewiredConsts;
using UnityEngine;

/// <summary>
/// Watches the first player's buttons for a fixed sequence. Each press must come within _timeLimit
/// seconds of the previous one, or the sequence resets.
/// </summary>
public class CebolaCode : MonoBehaviour
{
    readonly int[] _cebolaCode = {Action.PadUp, Action.PadUp, Action.PadDown, Action.PadDown, Action.PadLeft, Action.PadRight, Action.PadLeft, Action.PadRight, Action.Y, Action.X};
    List<int> _combination = new List<int>();
    readonly float _timeLimit = 1.5f;
    float _codeTimer;
    bool _isTypingCode;

    void Update()
    {
        CebolaCodeInput();
    }

    /// <summary>
    /// Only Players[0] is checked for which button was pressed, although any player's press resets
    /// the timer.
    /// </summary>
    public bool GetUiButtonDown(int actionId) => ReInput.players.Players[0].GetButtonDown(actionId);

    void CebolaCodeInput()     // this is used to activate the cebola code
    {
        if (ReInput.players.Players.Any(p => p.GetAnyButtonDown()))
        {
            _isTypingCode = true;
            _codeTimer = 0;

            // Only one action per frame is recorded, in this priority order if several are pressed
            // together.
            if (GetUiButtonDown(Action.PadUp))
                _combination.Add(Action.PadUp);
            else if (GetUiButtonDown(Action.PadDown))
                _combination.Add(Action.PadDown);
            else if (GetUiButtonDown(Action.PadLeft))
                _combination.Add(Action.PadLeft);
            else if (GetUiButtonDown(Action.PadRight))
                _combination.Add(Action.PadRight);
            else if (GetUiButtonDown(Action.Y))
                _combination.Add(Action.Y);
            else if (GetUiButtonDown(Action.X))
                _combination.Add(Action.X);

            // Compares every entry pressed so far: matches keep waiting, a match of the last entry
            // activates the mode, and a mismatch resets. In every other case the loop breaks after
            // the reset below.
            for (int i = 0; i < _cebolaCode.Length; i++)
            {
                if (i >= _combination.Count) continue;

                if (_cebolaCode[i] == _combination[i])
                {
                    if (i != _cebolaCode.Length - 1) continue;

                    LocalizationManager.Instance.ActivateCebolaMode();
                }

                _isTypingCode = false;
                _codeTimer = 0;
                _combination = new List<int>(); // cleans the combination in case of wrong key combination
                break;
            }
        }

        if (!_isTypingCode) return;

        // Unscaled time, so the limit holds even while the game is paused with timeScale 0.
        _codeTimer += Time.unscaledDeltaTime; // starts the code timer so that you need to press the keys all in the time limit

        if (!(_codeTimer >= _timeLimit)) return;
        _isTypingCode = false;
        _codeTimer = 0;
        _combination = new List<int>(); // cleans the combination in case of lack of buttons presses, basically your fail the combination
    }
}
