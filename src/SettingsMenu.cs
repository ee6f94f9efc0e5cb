/*
 * Drives the options screen for music and effects volume, display mode, resolution and language.
 * OnEnable builds the option lists, hooks up the listeners and then loads saved values by invoking
 * those listeners directly, so the order matters: LoadSettings needs the events that
 * AddSettingsListeners creates. OnDisable removes the listeners and writes the current values back
 * to Prefs. Resolutions come from the fixed width and height tables, filtered to the widths the
 * monitor reports.
 */
using Rewired;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class SettingsMenu : MonoBehaviour {

    public MmSlider MusicVolume;
    public MmSlider SFXVolume;
    public MmSelectableOption DisplayMode;
    public MmSelectableOption Resolution;
    public MmSelectableOption Language;

    /// <summary>
    /// Paired with resolutionsHeight by position, so both tables must keep the same length and
    /// order.
    /// </summary>
    int[] resolutionsWidth = new int[]
    {
        1024,  // 576
        1152,  // 648
        1280,  // 720
        1366,  // 768
        1600,  // 900
        1920,  // 1080
        2048,  // 1152
        2560,  // 1440
        3840   // 2160
    };

    int[] resolutionsHeight = new int[]
    {
        576,
        648,
        720,
        768,
        900,
        1080,
        1152,
        1440,
        2160
    };

    private bool isFullScreen;

    /// <summary>
    /// When false, Update counts time and sets this back to true after 0.2 seconds; OnEnable sets
    /// it to true directly.
    /// </summary>
    private bool enableDelayedControls;
    private float delayedControlTimer;

    /// <summary>
    /// Positions in the width and height tables that the monitor supports; a Resolution option's
    /// index is a position in this list.
    /// </summary>
    private List<int> resolutionsIndexes;

    public bool GetUIButton()
    {
        return ReInput.players.AllPlayers.Any(p => p.GetButtonDown(RewiredConsts.Action.UISubmit));
    }

    /// <summary>
    /// Replaces the slider's event with a new one, so any listeners added before are dropped.
    /// </summary>
    public void AddSliderListener(MmSlider slider, UnityAction<float, MmSlider> onValueChanged)
    {
        slider.OnValueChanged = new MmSlider.MmSliderEvent();
        slider.OnValueChanged.AddListener(onValueChanged);
    }

    private void AddSettingsListeners()
    {
        AddSliderListener(MusicVolume, OnBgmVolumeChanged);
        AddSliderListener(SFXVolume, OnSfxVolumeChanged);

        Language.OnValueChanged = new MmSelectableOption.ValueChangedEvent();
        Language.OnValueChanged.AddListener(OnLanguageChanged);

        DisplayMode.OnValueChanged = new MmSelectableOption.ValueChangedEvent();
        DisplayMode.OnValueChanged.AddListener(SetDisplayMode);

        Resolution.OnValueChanged = new MmSelectableOption.ValueChangedEvent();
        Resolution.OnValueChanged.AddListener(SetResolution);
    }

    private void RemoveSettingsListeners()
    {
        MusicVolume.OnValueChanged.RemoveAllListeners();
        SFXVolume.OnValueChanged.RemoveAllListeners();
        Language.OnValueChanged.RemoveAllListeners();
        DisplayMode.OnValueChanged.RemoveAllListeners();
        Resolution.OnValueChanged.RemoveAllListeners();

        // The slider and language events are set to null; AddSettingsListeners creates new ones on
        // the next enable.
        MusicVolume.OnValueChanged = null;
        SFXVolume.OnValueChanged = null;
        Language.OnValueChanged = null;
    }

    private void OnEnable()
    {
        isFullScreen = Screen.fullScreen;
        GetResolutions();
        GetDisplayModes();
        GetLanguages();
        AddSettingsListeners();
        enableDelayedControls = true;
        LoadSettings();
    }

    private void OnDisable()
    {
        enableDelayedControls = false;
        delayedControlTimer = 0f;

        RemoveSettingsListeners();
        SaveSettings();
    }

    public void GetDisplayModes()
    {
        DisplayMode.Values = new List<MmOption>
        {
            new MmOption(0, "keyFullscreen"),
            new MmOption(1, "keyWindowed"),
        };

        DisplayMode.OptionText.text = Screen.fullScreen ? LocalizationManager.Instance.GetText("keyFullscreen", "Full Screen") : LocalizationManager.Instance.GetText("keyWindowed", "Windowed");
        // Option 0 is full screen and option 1 is windowed.
        DisplayMode.ChangeValue(Screen.fullScreen ? 0 : 1);
    }

    public void SetDisplayMode(int index)
    {
        switch (index)
        {
            case 0:
                isFullScreen = true;
                break;
            case 1:
            case 2:
                isFullScreen = false;
                break;
        }

        // Applies the mode by setting the current resolution again with the new full-screen flag.
        SetResolution(Resolution.CurrentIndex);
    }

    public void GetResolutions()
    {
        var resolutions = Screen.resolutions;
        resolutionsIndexes = new List<int>();

        for (var j = 0; j < resolutionsWidth.Length; j++)
        {
            for (var i = 0; i < resolutions.Length; i++)
            {
                // Matches by width only, so the height always comes from the table; a width listed
                // at several refresh rates adds its position more than once until Distinct removes
                // the repeats.
                if (resolutionsWidth[j] == resolutions[i].width)
                {
                    resolutionsIndexes.Add(j);
                }
            }
        }

        var index = 0;

        resolutionsIndexes = resolutionsIndexes.Distinct().ToList();

        var tempResolutions = new List<MmOption>();

        for (var i = 0; i < resolutionsIndexes.Count; i++)
        {
            var res = resolutionsWidth[resolutionsIndexes[i]] + " x " + resolutionsHeight[resolutionsIndexes[i]];
            var textList = tempResolutions.Select(r => r.text);

            if (textList.Contains(res))
            {
                continue;
            }

            tempResolutions.Add(new MmOption(0, res));
        }

        for (var i = 0; i < resolutionsIndexes.Count; i++)
        {
            // The last entry whose width equals the current screen width wins; with no match, the
            // first option is used.
            if (resolutionsWidth[resolutionsIndexes[i]] == Screen.width)
            {
                index = i;
            }
        }

        Resolution.Values.Clear();
        Resolution.Values = tempResolutions;
        Resolution.ChangeValue(index);
    }

    public void SetResolution(int index)
    {
        // Example: with resolutionsIndexes [2, 5], option 1 maps to table position 5 and sets 1920
        // x 1080.
        Screen.SetResolution(resolutionsWidth[resolutionsIndexes[index]], resolutionsHeight[resolutionsIndexes[index]], isFullScreen);
    }

    private void GetLanguages()
    {
        Language.Values.Clear();

        // Values and names are paired by position, and each option's text is the enum name.
        var enums = (int[])System.Enum.GetValues(typeof(Language));
        var names = System.Enum.GetNames(typeof(Language));

        for (var i = 0; i < enums.Length; i++)
        {
            Language.Values.Add(new MmOption(enums[i], names[i]));
        }

        // The saved language's numeric value is passed as the option to select.
        Language.ChangeValue((int)Prefs.Instance.Language);
    }

    public void OnBgmVolumeChanged(float value, MmSlider slider)
    {
        AudioManager.Instance.ChangeBgmVolume(PrefsValue(value));
    }

    public void OnSfxVolumeChanged(float value, MmSlider slider)
    {
        AudioManager.Instance.ChangeSfxVolume(PrefsValue(value));
    }

    private int PrefsValue(float value)
    {
        // Maps a slider value from 0 to 1 onto an integer from 0 to 100, for example 0.456 to 46.
        return Mathf.RoundToInt(value * 100);
    }

    private float SliderValue(int value)
    {
        // Inverse of PrefsValue: 75 becomes 0.75.
        return value / 100f;
    }

    private void Update()
    {
        if (!enableDelayedControls)
        {
            delayedControlTimer += Time.deltaTime;

            if (delayedControlTimer >= 0.2f)
            {
                enableDelayedControls = true;
                delayedControlTimer = 0f;
            }
        }
    }

    public void LoadSettings()
    {
        MusicVolume.value = SliderValue(Prefs.Instance.BgmVolume);
        SFXVolume.value = SliderValue(Prefs.Instance.SfxVolume);

        // Invoking the events pushes the saved volumes and language through the listeners to the
        // audio and localization managers.
        MusicVolume.OnValueChanged.Invoke(SliderValue(Prefs.Instance.BgmVolume), MusicVolume);
        SFXVolume.OnValueChanged.Invoke(SliderValue(Prefs.Instance.SfxVolume), SFXVolume);
        Language.OnValueChanged.Invoke((int)Prefs.Instance.Language);
    }

    public void SaveSettings()
    {
        // The language is taken from LocalizationManager rather than from the option list.
        Prefs.Instance.Language = LocalizationManager.Instance.CurrentLanguage;
        Prefs.Instance.BgmVolume = PrefsValue(MusicVolume.value);
        Prefs.Instance.SfxVolume = PrefsValue(SFXVolume.value);
    }

    public void OnLanguageChanged(int index)
    {
        LocalizationManager.Instance.ChangeLanguage(index);
        // Applies the display mode's current option again after the language changes.
        DisplayMode.ChangeValue(DisplayMode.CurrentIndex);
    }

}
