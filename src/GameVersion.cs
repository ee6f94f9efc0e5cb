/*
 * Shows the build version from the assigned settings, as "v", a space and the version, in the TMP
 * text component on the same object.
 */
using UnityEngine;
using TMPro;

public class GameVersion : MonoBehaviour
{
    public GameSettings Settings;
    private TMP_Text _tmpText;

    public string Text
    {
        get
        {
            if (_tmpText == null)
                _tmpText = GetComponent<TMP_Text>();

            if (_tmpText != null)
                return _tmpText.text;

            Debug.LogError("No text component found !");
            return string.Empty;
        }
        // The setter does not look the component up, so a write made when no text component has
        // been found is dropped.
        set
        {
            if (_tmpText != null)
                _tmpText.text = value;
        }
    }

    void Awake()
    {
        _tmpText = GetComponent<TMP_Text>();
    }

    void Start()
    {
        Text = string.Format("{0} {1}", "v", Settings.BuildVersion);
    }
}
