/*
 * Drives the game end to end through Play. Each test boots a host on its own temporary saved data
 * and reaches a level, either by typing console lines from the main menu or through LoadTestLevel.
 * It then steps the engine and asserts on scene, player position, pooled clones and saved values.
 * Disposing each Play asserts the engine logged no errors, and when a method opens a second Play,
 * the asserts after it read the newer game through Game.Instance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Loading this element puts the player at (-56, -32), the position compared against after
    /// loading and again after a respawn.
    /// </summary>
    const string PlayerStart = "<actor x=\"-56\" y=\"-32\" d=\"0\" t=\"3\" />";

    /// <summary>
    /// The "(Clone)" suffix is the name Unity gives instantiated prefabs, and activeInHierarchy
    /// leaves out pooled objects already put back.
    /// </summary>
    static GameObject[] Active(string prefab) =>
        Engine.Objects.Where(o => o.activeInHierarchy && o.name == prefab + "(Clone)").ToArray();

    [Fact]
    public void PlayingThroughLoadsEachPlanetAsItsFileSaysAndEndsInTheEndScene()
    {
        using var play = new Play("03_main_menu");
        play.Line("/map");
        play.Line("lvl1");
        var level = Game.Instance.level;
        var coords = level.layerCoords.coordinates;
        Assert.Equal(("lvl_base", "ALPHA", 0), (Play.Scene, Play.Text("planet_name"), level.idTileset));
        Assert.Equal(33, level.layerSolid.tiles.Cast<int>().Count(t => t != -1));
        Assert.Equal(new[] { 0, 2, 4 }, level.layerActor.actors.Select(a => a.GetComponent<Actor>().idActor).OrderBy(i => i));
        Assert.Equal(new[] { "go1", "exit" }, coords.Select(c => c.value));
        Assert.Equal(new Vector3(-56, -32), Play.PlayerAt);
        Assert.Equal((true, false), (coords[0].portalIsActive, coords[1].portalIsActive));

        // Typing a portal's text moves the player to it: go1 takes the player from x -56 to -24 on
        // the same row, and only then does the exit portal open.
        play.Line("go1");
        Assert.Equal(new Vector3(-24, -32), Play.PlayerAt);
        Assert.True(coords[1].portalIsActive);
        play.Line("exit");
        // ml0 holds the planets cleared so far: 1 after the first exit, and every active tile of
        // the second planet then draws from tileset1 sprites.
        Assert.Equal(("BETA", 1, 1), (Play.Text("planet_name"), Game.Instance.level.idTileset, PlayerPrefs.GetInt("ml0")));
        Assert.All(Active("tile_base"), t => Assert.StartsWith("tileset1_", t.GetComponent<SpriteRenderer>().sprite.name));
        play.Line("go2");
        play.Line("exit");
        Assert.Equal(("end_scene", 2), (Play.Scene, PlayerPrefs.GetInt("ml0")));

        // Replaying the first planet on the same saved data leaves ml0 at 2, so clearing an
        // earlier planet again does not lower the saved progress.
        play.Restart("03_main_menu");
        play.Line("/map");
        play.Line("lvl1");
        play.Line("go1");
        play.Line("exit");
        Assert.Equal(("BETA", 2), (Play.Text("planet_name"), PlayerPrefs.GetInt("ml0")));
    }

    [Fact]
    public void APlayerOnAMovingPlatformIsCarriedWithIt()
    {
        using var play = new Play("03_main_menu");
        play.LoadTestLevel(PlayerStart + "<actor x=\"-40\" y=\"0\" d=\"0\" t=\"4\" md=\"1\" np=\"20\" /><coords x=\"-36\" y=\"16\" s=\"up\" t=\"0\" />");
        var platform = Game.Instance.level.layerActor.actors[0].transform;
        play.Line("up");
        // After "up" the player rests 4 units above the platform's origin, and that offset must
        // hold at each of four checks over 1.2 s while the platform's x changes.
        var offset = Play.PlayerAt - platform.position;
        Assert.Equal(4, offset.y);
        var from = platform.position.x;
        for (int i = 0; i < 4; i++)
        {
            play.Wait(0.3f);
            Assert.Equal(offset, Play.PlayerAt - platform.position);
        }
        Assert.NotEqual(from, platform.position.x);

        using var edge = new Play("03_main_menu");
        // The player starts at (-48, 4), 8 units left of and 4 above the platform origin (-40, 0),
        // and after 0.5 s must still sit at that (-8, 4) offset.
        edge.LoadTestLevel("<actor x=\"-48\" y=\"4\" d=\"0\" t=\"3\" /><actor x=\"-40\" y=\"0\" d=\"0\" t=\"4\" md=\"1\" np=\"20\" />");
        platform = Game.Instance.level.layerActor.actors[0].transform;
        edge.Wait(0.5f);
        Assert.Equal(new Vector3(-8, 4), Play.PlayerAt - platform.position);
    }

    [Fact]
    public void EachHazardKillsThePlayerOnceAndTheLevelRestarts()
    {
        // Each case is a name, the elements added after the player start, and whether
        // LoadTestLevel lays the floor; "void" has neither elements nor floor.
        var cases = new[]
        {
            ("spikes", "<actor x=\"0\" y=\"-32\" d=\"0\" t=\"2\" /><coords x=\"0\" y=\"8\" s=\"go\" t=\"0\" />", true),
            ("bullet", "<actor x=\"40\" y=\"-32\" d=\"0\" t=\"0\" f=\"1\" spw=\"1\" />", true),
            ("laser", "<actor x=\"40\" y=\"-32\" d=\"0\" t=\"1\" f=\"3\" spw=\"1\" />", true),
            ("crusher", "<actor x=\"-56\" y=\"40\" d=\"0\" t=\"5\" />", true),
            ("mine", "<actor x=\"-56\" y=\"-32\" d=\"0\" t=\"6\" />", true),
            ("skull", "<actor x=\"-56\" y=\"-32\" d=\"0\" t=\"7\" />", true),
            ("void", "", false),
        };
        foreach (var (what, elements, floor) in cases)
        {
            using var play = new Play("03_main_menu");
            play.LoadTestLevel(PlayerStart + elements, floor);
            // The spikes sit at (0, -32), away from the start, so the player is first sent to the
            // go coordinate above them.
            if (what == "spikes") play.Line("go");
            // Stops at the first dead frame, capped at 600, so the asserts below see the state
            // right after death.
            for (int i = 0; i < 600 && !Game.Instance.player.isDie; i++) Engine.Step();
            Assert.True(Game.Instance.player.isDie, what);
            Assert.Equal(("bb ERROR bb", false), (Play.Console.text, Play.Console.interactable));
            Assert.Equal((1, 1), (DataManager.Instance.numDies, PlayerPrefs.GetInt("nd")));
            // Typing while the console is locked changes nothing, and 0.7 s later the count is
            // still 1, so a death is counted once.
            GameHost.Type("go");
            Assert.Equal("bb ERROR bb", Play.Console.text);
            play.Wait(0.7f);
            Assert.Equal(1, DataManager.Instance.numDies);
            for (int i = 0; i < 60 && Game.Instance.player.isDie; i++) Engine.Step();
            Assert.Equal((new Vector3(-56, -32), "", true), (Play.PlayerAt, Play.Console.text, Play.Console.interactable));
        }
    }
}

public class HazardRules
{
    const string PlayerStart = "<actor x=\"-56\" y=\"-32\" d=\"0\" t=\"3\" />";

    static int Active(string prefab, Func<GameObject, bool> where = null) =>
        Engine.Objects.Count(o => o.activeInHierarchy && o.name == prefab + "(Clone)" && (where == null || where(o)));

    [Fact]
    public void ATurretFiresEveryTimeToShotAtOnceWithShotOnSpawnAndNotAsleep()
    {
        using var play = new Play("03_main_menu");
        play.LoadTestLevel(PlayerStart + "<actor x=\"40\" y=\"0\" d=\"1\" t=\"0\" f=\"1\" spw=\"1\" /><actor x=\"40\" y=\"30\" d=\"1\" t=\"0\" f=\"1\" spw=\"0\" />");
        // The lower turret's bullets fly near y 2 and the upper one's near y 32, and the 4-unit
        // window keeps the rows apart.
        int Bullets(float y) => Active("bullet", b => Math.Abs(b.transform.position.y - y) < 4);
        // The spw 1 turret has one bullet out after loading and the spw 0 one none; each then adds
        // one per wait, giving 2 and 1, then 3 and 2.
        Assert.Equal((1, 0), (Bullets(2), Bullets(32)));
        play.Wait(0.5f);
        Assert.Equal((2, 1), (Bullets(2), Bullets(32)));
        play.Wait(1);
        Assert.Equal((3, 2), (Bullets(2), Bullets(32)));

        play.Line("/probeeditor");
        Game.Instance.level.layerActor.PutTileMissile(new Vector3(0, 0), 0, DIRECTION.RIGHT, 1, true, true);
        play.Wait(3);
        Assert.Equal(0, Active("bullet"));
    }

    [Fact]
    public void ABulletEndsOnceOnGroundOrWhenItsLifeRunsOut()
    {
        using var play = new Play("03_main_menu");
        play.LoadTestLevel(PlayerStart);
        var bullet = PoolManager.Instance.GetBullet(new Vector3(0, -20)).GetComponent<Bullet>();
        // Fired down at speed 40 from y -20, the bullet covers up to 16 units in 0.4 s, by which
        // time it has ended on the floor with one explosion.
        bullet.Initialize(DIRECTION.DOWN, 40);
        play.Wait(0.4f);
        Assert.Equal((false, 1), (bullet.gameObject.activeSelf, Active("bullet_explosion")));
        play.Wait(1);

        bullet = PoolManager.Instance.GetBullet(new Vector3(0, 40)).GetComponent<Bullet>();
        // At speed 0 only its lifetime can end this bullet: still active at 7.9 s, gone by 8.1 s,
        // and a later Kill adds no second explosion.
        bullet.Initialize(DIRECTION.RIGHT, 0);
        play.Wait(7.9f);
        Assert.True(bullet.gameObject.activeSelf);
        play.Wait(0.2f);
        Assert.Equal((false, 1), (bullet.gameObject.activeSelf, Active("bullet_explosion")));
        bullet.Kill();
        Assert.Equal(1, Active("bullet_explosion"));
    }

    [Fact]
    public void TheCrusherFallsOnlyAfterThePlayerPassesBelowAndStaysLanded()
    {
        using var play = new Play("03_main_menu");
        play.LoadTestLevel(PlayerStart + "<actor x=\"0\" y=\"24\" d=\"0\" t=\"5\" /><coords x=\"7\" y=\"8\" s=\"go\" t=\"0\" />");
        var crusher = Game.Instance.level.layerActor.actors[0].transform;
        // The crusher holds at (0, 24) until "go" sends the player under it, lands at or below y
        // -30 within 3 s, then stays put without killing the player.
        play.Wait(2);
        Assert.Equal(new Vector3(0, 24), crusher.position);
        play.Line("go");
        play.Wait(3);
        var landed = crusher.position;
        Assert.True(landed.y <= -30, landed.ToString());
        play.Wait(1);
        Assert.Equal(landed, crusher.position);
        Assert.False(Game.Instance.player.isDie);

        using var fast = new Play("03_main_menu");
        fast.LoadTestLevel(PlayerStart + "<actor x=\"0\" y=\"24\" d=\"0\" t=\"5\" /><coords x=\"7\" y=\"8\" s=\"go\" t=\"0\" />");
        crusher = Game.Instance.level.layerActor.actors[0].transform;
        // The same fall stepped as 432 frames, 3 s worth at 144 frames per second, must land as
        // well.
        Application.targetFrameRate = 144;
        fast.Line("go");
        for (int i = 0; i < 144 * 3; i++) Engine.Step();
        Assert.True(crusher.position.y <= -30, crusher.position.ToString());
    }

    [Fact]
    public void ALaserWithTimeToShotMinusOneNeverEnds()
    {
        using var play = new Play("03_main_menu");
        play.LoadTestLevel(PlayerStart + "<actor x=\"40\" y=\"30\" d=\"1\" t=\"1\" f=\"-1\" spw=\"1\" />");
        play.Wait(10);
        Assert.Equal(1, Active("laser"));
    }

    [Fact]
    public void AMineExplodesOneSecondAfterItIsPressedAndOnce()
    {
        using var play = new Play("03_main_menu");
        // The mine sits on the player start, so it is pressed at once; still there at 0.3 s, it
        // has exploded once and counted one death by 0.6 s.
        play.LoadTestLevel(PlayerStart + "<actor x=\"-56\" y=\"-32\" d=\"0\" t=\"6\" />");
        var mine = Game.Instance.level.layerActor.actors[0].GetComponent<WidowMine>();
        Assert.True(mine.GetComponent<Animator>().GetBool("press"));
        play.Wait(0.3f);
        Assert.True(mine.gameObject.activeSelf);
        play.Wait(0.3f);
        Assert.Equal((false, 1, 1), (mine.gameObject.activeSelf, Active("explowidow"), DataManager.Instance.numDies));
        mine.Explode();
        Assert.Equal(1, Active("explowidow"));
    }
}
