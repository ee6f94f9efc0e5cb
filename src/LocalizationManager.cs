/*
 * Reads a JSON localization table from Resources into a dictionary keyed by text key. It resolves
 * each key to the text for the current language, or to that language's "cebola" variant once that
 * mode is on. The language comes from Prefs in Awake. ChangeLanguage and ActivateCebolaMode update
 * that state and then refresh every LocalizationText and LocalizationImage found in the loaded
 * scenes. When needed, the instance is added as a component on GameManager's GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour
{
    private static LocalizationManager _instance;
    public static LocalizationManager Instance
    {
        get { return _instance ? _instance : _instance = GameManager.Instance.gameObject.AddComponent<LocalizationManager>(); }
        set { _instance = value; }
    }

    public string LocalizationPath()
    {
        return Application.dataPath + "/Resources/localization.json";
    }

    private bool _isCebolaMode;
    public bool IsCebolaMode
    {
        get { return _isCebolaMode; }
        private set { _isCebolaMode = value; }
    }
    private Language _currentlanguage;
    public Language CurrentLanguage
    {
        get { return _currentlanguage; }
        private set { _currentlanguage = value; }
    }

    private Dictionary<string, LocalizedValue> _allTexts;

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // Only this component is destroyed, not the GameObject, because the instance may live
            // on GameManager's object alongside other components.
            Destroy(this);
            return;
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }

        // Pega o valor do singleton de controle de dados, irá armazenar os dados sobre a idioma que deve ser usado
        CurrentLanguage = Prefs.Instance.Language;
        _allTexts = GetAllValues();
    }

    public string GetText(string key, string defaultValue)
    {
        if (string.IsNullOrEmpty(key))
            return defaultValue;

        // A manager added in edit mode never runs Awake, so the texts are read on first use.
        if (_allTexts == null)
            _allTexts = GetAllValues();

        // A missing key returns the caller's default instead of throwing.
        bool success = _allTexts.TryGetValue(key, out var localizedValue);

        if (!success)
            return defaultValue;

        string value = string.Empty;
        switch (CurrentLanguage)
        {
            // The default case shares the Developer branch. Any Language value not listed, such as
            // one cast from an out-of-range index, reads the developer text.
            default:
            case Language.Developer:
                value = localizedValue.developer;
                break;
            case Language.Português:
                value = IsCebolaMode ? localizedValue.cebolaPortuguese : localizedValue.portuguese;
                break;
            case Language.English:
                value = IsCebolaMode ? localizedValue.cebolaEnglish : localizedValue.english;
                break;
            case Language.Español:
                value = IsCebolaMode ? localizedValue.cebolaSpanish : localizedValue.spanish;
                break;
        }

        // An empty translation also falls back, so partially filled entries still show something.
        return string.IsNullOrEmpty(value) ? defaultValue : value;
    }

    private Dictionary<string, LocalizedValue> GetAllValues()
    {
        // Loads the asset named "localization" from any Resources folder. JsonUtility fills
        // LocalizationValues, whose values array holds one entry per key.
        var textAsset = Resources.Load<TextAsset>("localization");
        var text = textAsset.text;

        var allTexts = JsonUtility.FromJson<LocalizationValues>(text);

        Dictionary<string, LocalizedValue> dictionary = new Dictionary<string, LocalizedValue>();

        foreach (var textValue in allTexts.values)
        {
            var value = new LocalizedValue(textValue.key, textValue.developer,
                textValue.portuguese, textValue.english, textValue.spanish, textValue.cebolaPortuguese, textValue.cebolaEnglish, textValue.cebolaSpanish);
            // Add throws on a repeated key, so each key in the JSON must appear once.
            dictionary.Add(textValue.key, value);
        }

        return dictionary;
    }

    public void ChangeLanguage(int index)
    {
        // The index is cast without a range check. It follows the order of the Language enum, and
        // unlisted values land in GetText's default branch.
        CurrentLanguage = (Language) index;

        // Only active objects are found, so inactive texts keep their old language until they
        // reload themselves.
        var allTexts = FindObjectsOfType<LocalizationText>();
        foreach (var text in allTexts)
        {
            text.ReloadText();
        }
    }

    /// <summary>
    /// IsCebolaMode is only ever set to true here, so the mode stays on for the rest of the
    /// session.
    /// </summary>
    public void ActivateCebolaMode()
    {
        IsCebolaMode = true;
        // Reapplying the current language refreshes all texts so they pick up the cebola variants.
        // Images are refreshed separately below.
        ChangeLanguage((int) CurrentLanguage);

        var images = FindObjectsOfType<LocalizationImage>();
        foreach (var image in images)
        {
            image.ReloadImage();
        }
    }
}
