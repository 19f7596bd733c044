/*
 * Plays the game through its console field and checks what follows. Each test opens a Play session
 * on a scene and sends lines through play.Line: plain words are typed as coordinates, lines
 * starting with / are commands, and lines starting with ! are host input such as !type and !key.
 * Between lines, Wait lets time pass, and the asserts read the scene, the player's position, named
 * texts and PlayerPrefs. Restart reopens a scene in the same session, so values stored before it
 * are read again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ConsoleTests
{
    [Fact]
    public void TypingRevealsProgressAndEnterTransmitsToTheCoordinate()
    {
        using var play = new Play("03_main_menu");
        play.Wait(0.5f);
        // The two letters of "play" are expected to show as PL over that entry, and nothing over
        // "options", which does not start with them.
        play.Line("!type pl");
        Assert.Equal("PL", Play.Text("play_over"));
        Assert.Equal("", Play.Text("options_over"));
        play.Line("!type ay");
        // With the word complete, Return is expected to move the player to the entry's spot, (-32,
        // -32), and empty the field; the scene turns to the save slots only a second later.
        play.Press(KeyCode.Return);
        Assert.Equal(new Vector3(-32, -32), Play.PlayerAt);
        Assert.Equal("", Play.Console.text);
        play.Wait(1);
        Assert.Equal("05_slots", Play.Scene);

        // A line that matches no coordinate still reports sfx21 or sfx22 among its sounds, and it
        // leaves the field empty and the scene as it was.
        Assert.Matches("sounds: .*sfx2[12]", play.Line("xyz"));
        Assert.Equal(("", "05_slots"), (Play.Console.text, Play.Scene));

        // With no field focused, Return is expected to play neither sound and to give the focus
        // back to the console field.
        InputField.focused = null;
        Assert.DoesNotMatch("sfx2[12]", play.Line("!key Return"));
        Assert.Same(Play.Console, InputField.focused);
    }

    [Fact]
    public void CommandsChangeSceneSetTheWindowAndQuit()
    {
        using var play = new Play("03_main_menu");
        play.Line("/map");
        Assert.Equal("04_lvl_map", Play.Scene);
        play.Line("/menu");
        Assert.Equal("03_main_menu", Play.Scene);
        // Each /xN command sizes the square window at 128 times N: /x2 gives 256, /x8 gives 1024
        // and /x1 gives 128, and N is stored as the scale.
        Assert.Contains("window: 256x256 windowed", play.Line("/x2"));
        Assert.Equal(2, PlayerPrefs.GetInt("scale"));
        play.Line("/x8");
        Assert.Equal(1024, Screen.width);
        play.Line("/x1");
        Assert.Equal(128, Screen.width);
        play.Line("/x4");
        Assert.Equal(4, PlayerPrefs.GetInt("scale"));
        Assert.Contains("window: 1080x1080 full screen", play.Line("/fullscreen"));
        Assert.Equal(0, PlayerPrefs.GetInt("scale"));
        play.Line("/story");
        Assert.Equal("02_intro", Play.Scene);
        play.Line("!key escape");
        play.Line("/probeeditor");
        Assert.Equal("mini_editor", Play.Scene);

        // A restart keeps the first-time state. /quit only asks to quit and keeps the first_time
        // key, while /reset also asks to quit, yet the restart after it sees a first-time player.
        play.Restart("03_main_menu");
        Assert.False(DataManager.Instance.isFirstTime);
        play.Line("/quit");
        Assert.True(Engine.QuitRequested);
        Assert.True(PlayerPrefs.HasKey("first_time"));
        play.Restart("03_main_menu");
        play.Line("/reset");
        Assert.True(Engine.QuitRequested);
        play.Restart();
        Assert.True(DataManager.Instance.isFirstTime);
    }

    [Fact]
    public void MainMenuEntriesAreTheLocalisedLabelsAndShowTheDeaths()
    {
        using var play = new Play();
        // A death and the Spanish language are stored before the restart, so the menu reads both
        // and lists its entries as jugar and opciones.
        DataManager.Instance.AddOneDie();
        PlayerPrefs.SetString("up_language", "es");
        play.Restart("03_main_menu");
        play.Wait(0.1f);
        Assert.Equal(new[] { "jugar", "opciones" }, Game.Instance.level.layerCoords.coordinates.Select(c => c.value));
        Assert.Equal("1", Play.Text("deaths"));
        Assert.Equal("MUERTES", Play.Text("deaths_title"));
        Assert.Equal(1, PlayerPrefs.GetInt("story"));
        play.Line("opciones");
        Assert.Equal("06_options", Play.Scene);
        play.Restart();
        play.Wait(3);
        Assert.Equal("03_main_menu", Play.Scene);
    }

    [Fact]
    public void SaveSlotsShowTheirStateAndLoadTheirPlanet()
    {
        using var play = new Play();
        // DataManager's slot indexes are one below the on-screen names. Index 1 at max level 1
        // shows on slot 2 as LOAD GAME and BETA, index 2 at max level 2 shows END on slot 3, and
        // the untouched slot 1 shows NEW GAME with no planet.
        DataManager.Instance.SetNewGame(1, false);
        DataManager.Instance.SetMaxLevel(1, 1);
        DataManager.Instance.SetNewGame(2, false);
        DataManager.Instance.SetMaxLevel(2, 2);
        play.Restart("03_main_menu");
        play.Line("play");
        Assert.Equal("NEW GAME", Play.Text("status1"));
        Assert.Null(GameObject.Find("planet1"));
        Assert.Equal(("LOAD GAME", "BETA"), (Play.Text("status2"), Play.Text("planet2")));
        Assert.Equal("END", Play.Text("planet3"));
        // Choosing the new slot 1 makes slot 0 current on planet 0, ALPHA, and stores ns0 as 0, so
        // the slot is no longer new.
        play.Line("slot1");
        Assert.Equal(("lvl_base", 0, 0), (Play.Scene, DataManager.Instance.currentSlot, Game.Instance.idPlanet));
        Assert.False(DataManager.Instance.IsNewSlot(0));
        Assert.Equal(0, PlayerPrefs.GetInt("ns0"));
        Assert.Equal("ALPHA", Play.Text("planet_name"));

        play.Restart("03_main_menu");
        play.Line("play");
        play.Line("slot3");
        Assert.Equal(("end_scene", 2), (Play.Scene, DataManager.Instance.currentSlot));
    }

    [Fact]
    public void OptionsSetTheWindowAndTheLanguageAgainAndAgain()
    {
        using var play = new Play("03_main_menu");
        play.Line("options");
        // Inside the options scene, plain words set the same scale as the /xN commands, 128 times
        // N each time, so going back from x8 to x2 gives 256 again.
        play.Line("x2");
        Assert.Equal(256, Screen.width);
        play.Line("x8");
        Assert.Equal(1024, Screen.width);
        play.Line("x2");
        Assert.Equal(256, Screen.width);
        Assert.Equal(2, PlayerPrefs.GetInt("scale"));
        play.Line("x4");
        Assert.Equal(512, Screen.width);
        // After spanish, the labels and the typed words switch to Spanish, so full screen is
        // chosen with completa and English with ingles.
        play.Line("spanish");
        Assert.Equal("es", PlayerPrefs.GetString("up_language"));
        Assert.Equal("INGLES", Play.Text("opt_english_text"));
        Assert.Equal("completa", Game.Instance.level.layerCoords.coordinates[0].value);
        play.Line("completa");
        Assert.True(Screen.fullScreen);
        play.Line("ingles");
        Assert.Equal("en", PlayerPrefs.GetString("up_language"));
        Assert.Equal("FULL", Play.Text("opt_fullscreen_text"));
    }

    [Fact]
    public void TheLevelMapLoadsAnOpenPlanetAndRefusesALockedOne()
    {
        using var play = new Play("03_main_menu");
        play.Line("/map");
        var start = Play.PlayerAt;
        Assert.True(GameObject.Find("lock2").activeSelf);
        // A locked planet refuses the load: typing lvl2 only sets the lock flag on the lock
        // animator and leaves the scene and the player where they were.
        play.Line("lvl2");
        Assert.True(GameObject.Find("lock2").GetComponent<Animator>().GetBool("lock"));
        Assert.Equal(("04_lvl_map", start), (Play.Scene, Play.PlayerAt));
        play.Line("lvl1");
        Assert.Equal(("lvl_base", 0), (Play.Scene, Game.Instance.idPlanet));
    }
}

public class ConsoleRules
{
    [Fact]
    public void AUsedCoordinateIsFoundAgainOnlyWhenMultipleUse()
    {
        using var play = new Play("03_main_menu");
        play.Line("/map");
        play.Line("lvl1");
        play.Line("go1");
        // A used go1 is no longer found, while exit still is, and the options entry x2 is still
        // found after its use.
        Assert.Null(Game.Instance.coordinateSystem.Check("go1"));
        Assert.NotNull(Game.Instance.coordinateSystem.Check("exit"));
        SceneMan.Instance.GoToScene("06_options");
        play.Wait(1);
        play.Line("x2");
        Assert.NotNull(Game.Instance.coordinateSystem.Check("x2"));
    }

    [Fact]
    public void AMismatchOrADeletionHidesTheProgressFromThereOn()
    {
        using var play = new Play("03_main_menu");
        play.Wait(0.1f);
        play.Line("!type px");
        // The x breaks the match with play, so only P shows. Typing a then shows PA, and setting
        // the field straight to p cuts the shown progress back to P.
        Assert.Equal("P", Play.Text("play_over"));
        play.Line("!type a");
        Assert.Equal("PA", Play.Text("play_over"));
        Play.Console.text = "p";
        Assert.Equal("P", Play.Text("play_over"));
    }

    [Fact]
    public void ADeadPlayersEnterOnlyClearsTheField()
    {
        using var play = new Play("03_main_menu");
        play.Wait(0.1f);
        // With the player marked dead, a complete entry is expected to play neither sound and to
        // leave the scene and the player in place, and only the field is emptied.
        Game.Instance.player.isDie = true;
        var at = Play.PlayerAt;
        Assert.DoesNotMatch("sfx2[12]", play.Line("play"));
        Assert.Equal(("03_main_menu", at, ""), (Play.Scene, Play.PlayerAt, Play.Console.text));
    }
}
