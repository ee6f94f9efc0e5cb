/*
 * Each time the object is enabled, sets its Selectable's interactable flag from saved progress:
 * Normal needs Easy completed and Hard needs Normal completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLock : MonoBehaviour {

    public Difficulty Difficulty;
    private Selectable _button;

    private void OnEnable()
    {
        if (_button == null)
        {
            _button = GetComponent<Selectable>();
        }

        _button.interactable = EnableButton();
    }

    private bool EnableButton()
    {
        switch (Difficulty)
        {
            case Difficulty.Normal:
                return DataManager.Instance.IsEasyComplete;
            case Difficulty.Hard:
                return DataManager.Instance.IsNormalComplete;
        }

        // Difficulties other than Normal and Hard stay interactable.
        return true;
    }

}
