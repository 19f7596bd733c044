/*
 * Covers the launch flow and the scene and sound rules, each test booting a Play on fresh
 * temporary saved data; Restart reopens the game on that same data to check what a later launch
 * reads back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstLaunchSavesDefaultsAndLaterLaunchReadsThem()
    {
        using var play = new Play();
        Assert.True(DataManager.Instance.isFirstTime);
        Assert.Equal(4, PlayerPrefs.GetInt("scale"));
        Assert.Equal("en", PlayerPrefs.GetString("up_language"));
        Assert.Equal(0, PlayerPrefs.GetInt("nd"));
        for (int i = 0; i < 3; i++) Assert.True(DataManager.Instance.IsNewSlot(i));
        Assert.Equal("00_logo", Play.Scene);
        // The logo holds for at least 1.9 s and gives way to the language scene by 2.9 s on a
        // first launch.
        play.Wait(1.9f);
        Assert.Equal("00_logo", Play.Scene);
        play.Wait(1);
        Assert.Equal("01_2_language", Play.Scene);

        PlayerPrefs.SetString("up_language", "es");
        DataManager.Instance.AddOneDie();
        DataManager.Instance.SetShowStoy(true);
        // With a language, a death and SetShowStoy saved, the relaunch reads them back and the
        // logo leads straight to the main menu instead of the language choice.
        play.Restart();
        Assert.False(DataManager.Instance.isFirstTime);
        Assert.Equal(1, DataManager.Instance.numDies);
        Assert.Equal("JUGAR", I18N.Instance.GetString("menu_play"));
        play.Wait(3);
        Assert.Equal("03_main_menu", Play.Scene);
    }

    [Fact]
    public void ChoosingALanguageLoadsItsStringsSavesItAndGoesToTheIntro()
    {
        using var play = new Play();
        play.Wait(3);
        Assert.Equal("PLAY", I18N.Instance.GetString("menu_play"));
        play.host.Click("es");
        Assert.Equal("JUGAR", I18N.Instance.GetString("menu_play"));
        Assert.Equal("es", PlayerPrefs.GetString("up_language"));
        // The transition object appears between 0.45 and 0.55 s after the click, and the intro
        // scene is loaded by 1.05 s.
        play.Wait(0.45f);
        Assert.Null(GameObject.Find("transition(Clone)"));
        play.Wait(0.1f);
        Assert.NotNull(GameObject.Find("transition(Clone)"));
        Assert.Equal("01_2_language", Play.Scene);
        play.Wait(0.5f);
        Assert.Equal("02_intro", Play.Scene);
    }
}

public class SceneAndSoundRules
{
    [Fact]
    public void ASecondSceneRequestIsIgnoredAndTheChangeReturnsPooledObjects()
    {
        using var play = new Play("03_main_menu");
        play.Wait(0.1f);
        var label = PoolManager.Instance.GetCoordinateUI();
        // The second request arrives while the first change is pending and is dropped; the pooled
        // label is deactivated, leaves the in-use list and is handed out again.
        SceneMan.Instance.GoToScene("05_slots");
        SceneMan.Instance.GoToScene("06_options");
        play.Wait(1);
        Assert.Equal("05_slots", Play.Scene);
        Assert.False(label.activeSelf);
        Assert.DoesNotContain(label, PoolManager.Instance.objects);
        Assert.Same(label, PoolManager.Instance.GetCoordinateUI());
    }

    [Fact]
    public void AnEffectGoesBackToThePoolWhenItsClipEndsAndAPlayingThemeIsNotRestarted()
    {
        using var play = new Play("03_main_menu");
        play.Wait(0.1f);
        AudioManager.Instance.PlaySFX(3);
        var sfx = PoolManager.Instance.objects.Last();
        Assert.Equal("sfx3", sfx.GetComponent<AudioSource>().clip.name);
        play.Wait(0.2f);
        Assert.True(sfx.activeSelf);
        play.Wait(0.1f);
        Assert.False(sfx.activeSelf);
        Assert.DoesNotContain(sfx, PoolManager.Instance.objects);

        var theme = AudioManager.Instance.GetComponent<AudioSource>();
        Assert.Equal("theme0", theme.clip.name);
        // While theme0 is still playing, asking for theme 1 keeps theme0; only after the source
        // stops does the new clip load.
        AudioManager.Instance.PlayTheme(1);
        Assert.Equal("theme0", theme.clip.name);
        theme.Stop();
        AudioManager.Instance.PlayTheme(1);
        Assert.Equal("theme1", theme.clip.name);
    }
}
