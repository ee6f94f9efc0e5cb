/*
 * Checks localization and audio through test doubles: a localization table added as a text
 * resource, a Rewired joystick plugged in to enter the button code, and AkSoundEngine's record of
 * loaded banks and posted events. Each test boots before it acts, and the localization test adds
 * its table before booting.
 */
using System.Linq;
using Rewired;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs A5 and A6: localized texts and images with the Cebola code, and the audio manager's banks,
/// music and events.
/// </summary>
public class LocalizationAudioTests : GameTest
{
    #region Scene
    /// <summary>
    /// The label is inactive while LocalizationText is added, then activated unless active is
    /// false. An inactive label keeps its key as its text until it is enabled, as the first test
    /// checks.
    /// </summary>
    private static TextMeshProUGUI LocalizedLabel(string key, bool active = true)
    {
        var go = new GameObject(key);
        go.SetActive(false);
        var label = go.AddComponent<TextMeshProUGUI>();
        label.text = key;
        go.AddComponent<LocalizationText>().Key = key;
        go.SetActive(active);
        return label;
    }

    /// <summary>
    /// Ten presses entered in order; the tests also enter a wrong or interrupted version of this
    /// sequence.
    /// </summary>
    private static readonly string[] Code = { "PadUp", "PadUp", "PadDown", "PadDown", "PadLeft", "PadRight", "PadLeft", "PadRight", "Y", "X" };

    private static void Enter(Controller pad, params string[] actions)
    {
        foreach (var action in actions)
        {
            Tap(pad, action);
        }
    }

    /// <summary>
    /// Every Play_Music post recorded so far, in posting order.
    /// </summary>
    private static AkPostedEvent[] Music => AkSoundEngine.Posted.Where(e => e.EventName == "Play_Music").ToArray();
    #endregion

    #region A5 Localization
    [Fact]
    public void GetTextReadsTheLanguageColumnFallsBackToTheDefaultAndAChangeReloadsActiveLabels()
    {
        // Added before Boot so the manager loads this table. The Portuguese value is empty, and
        // GetText answers the fallback for it, as the last assertion shows.
        Resources.AddAsset("localization", new TextAsset(
            "{\"values\": [{\"key\": \"keyPlay\", \"english\": \"Play\", \"spanish\": \"Jugar\", \"portuguese\": \"\"}]}"));
        Boot();
        var localization = LocalizationManager.Instance;
        var shown = LocalizedLabel("keyPlay");
        var hidden = LocalizedLabel("keyPlay", false);

        Assert.Equal("Play", localization.GetText("keyPlay", "-"));
        Assert.Equal("-", localization.GetText("keyMissing", "-"));

        // Active labels change at once; the hidden one keeps its key until it is enabled.
        localization.ChangeLanguage((int)Language.Español);
        Assert.Equal(("Jugar", "keyPlay"), (shown.text, hidden.text));
        hidden.gameObject.SetActive(true);
        Assert.Equal("Jugar", hidden.text);

        localization.ChangeLanguage((int)Language.Português);
        Assert.Equal("-", localization.GetText("keyPlay", "-"));
    }

    [Fact]
    public void TheCebolaCodeOnPlayerZeroTurnsOnCebolaModeOnlyWhenEachPressIsRightAndInTime()
    {
        Boot();
        var label = LocalizedLabel("keyConfirm");
        var logoObject = new GameObject("Logo");
        logoObject.SetActive(false);
        var logo = logoObject.AddComponent<SpriteRenderer>();
        logo.sprite = new Sprite();
        var cebolaSprite = logoObject.AddComponent<LocalizationImage>().CebolaModeSprite = new Sprite();
        logoObject.SetActive(true);
        new GameObject("Cebola Code").AddComponent<CebolaCode>();
        var pad = ReInput.controllers.PlugJoystick("Xbox One Controller");
        ReInput.players.Players[0].controllers.AddController(pad, true);

        // The first attempt ends with Y instead of X. The second enters the right presses but
        // waits two seconds midway. Neither attempt turns the mode on.
        Enter(pad, Code.Take(9).Append("Y").ToArray());
        Enter(pad, Code.Take(5).ToArray());
        Seconds(2f);
        Enter(pad, Code.Skip(5).ToArray());
        Assert.False(LocalizationManager.Instance.IsCebolaMode);
        Assert.Equal("Confirm", label.text);

        Enter(pad, Code);
        Assert.True(LocalizationManager.Instance.IsCebolaMode);
        Assert.Equal("Confilm", label.text);
        Assert.Same(cebolaSprite, logo.sprite);
    }
    #endregion

    #region A6 Audio
    [Fact]
    public void TheBanksLoadAndOnlyASceneOutsideTheMenuRestartsTheMusic()
    {
        Boot();
        // Boot loads exactly these two banks, in this order.
        Assert.Equal(new[] { "Init", "Main_Game" }, AkSoundEngine.LoadedBanks);

        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);
        var menuMusic = Music.Single(m => m.IsPlaying);

        // Loading a level scene stops the menu music and posts a single new Play_Music on the
        // AudioManager's object.
        LoadingManager.Instance.LoadScene("SCN_L01_I00");
        Seconds(2f);
        Assert.False(menuMusic.IsPlaying);
        Assert.Single(Music, m => m.IsPlaying);
        Assert.Equal(AudioManager.Instance.gameObject, Music.Last().GameObject);
    }

    [Fact]
    public void VictoryAndDefeatPlayTheirMusicUnlessItIsMutedAndTheNextSceneStartsTheMusic()
    {
        Boot();
        var audio = AudioManager.Instance;

        // With BGM volume 0 the defeat music is not posted, so one victory post and one defeat
        // post are expected. The next scene load adds exactly one Play_Music.
        audio.EndLevelVictory();
        Prefs.Instance.BgmVolume = 0;
        audio.EndLevelDefeat();
        Prefs.Instance.BgmVolume = 50;
        audio.EndLevelDefeat();
        int musicBefore = Music.Length;
        LoadingManager.Instance.LoadScene(SceneHelper.MainMenu);
        Seconds(2f);

        Assert.Single(AkSoundEngine.Posted, e => e.EventName == "Victory_Music");
        Assert.Single(AkSoundEngine.Posted, e => e.EventName == "Defeat_Music");
        Assert.Equal(musicBefore + 1, Music.Length);
    }

    [Fact]
    public void StopEventStopsWhatPlayEventStartedOnTheSameObject()
    {
        Boot();
        var audio = AudioManager.Instance;
        var cannon = new GameObject("Cannon");

        // The first post is tied to the cannon object and the second has none. StopEvent with the
        // cannon stops only the first; the second stops only when stopped with 0.
        audio.PlayEvent("Cannon_Fire", cannon);
        audio.PlayEvent("Cannon_Fire");
        audio.StopEvent("Cannon_Fire", cannon);

        var fired = AkSoundEngine.Posted.Where(e => e.EventName == "Cannon_Fire").ToArray();
        Assert.Equal(new[] { false, true }, fired.Select(e => e.IsPlaying));
        audio.StopEvent("Cannon_Fire", 0);
        Assert.False(fired[1].IsPlaying);
    }
    #endregion
}
