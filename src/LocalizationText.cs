/*
 * Sets the text of a UI Text or TextMeshPro component to the localized string for Key whenever the
 * object is enabled, in edit mode as well, or when ReloadText is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[ExecuteInEditMode]
public class LocalizationText : MonoBehaviour
{
    public string Key;

    private Text _text;

    private TMP_Text _tmpText;

    public string Text
    {
        get
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }

            // When a legacy Text component exists, the TMP lookup is skipped, so only that
            // component is read and written.
            if (_text != null)
            {
                return _text.text;
            }

            if (_tmpText == null)
            {
                _tmpText = GetComponent<TMP_Text>();
            }

            if (_tmpText != null)
            {
                return _tmpText.text;
            }

            Debug.LogError("No text component found !");
            return string.Empty;
        }
        // The setter writes only to components the getter has already found; OnEnable reads Text
        // first, and that read fills these fields.
        set
        {
            if (_text != null)
            {
                _text.text = value;
            }

            if (_tmpText != null)
            {
                _tmpText.text = value;
            }
        }
    }

    private void OnEnable()
    {
        Text = LocalizationManager.Instance.GetText(Key, Text);
    }

    public void ReloadText()
    {
        OnEnable();
    }
}
