/*
 * Exercises the level editor through console lines. !ui presses a named UI element, !click and
 * !rclick click at screen pixels, !type and !key send input, and plain words fill the focused
 * field. Helpers turn a grid cell into a pixel click and wrap repeated steps, such as opening the
 * editor on a new level or placing one actor and leaving its palette with escape. The tests then
 * read the Level's tile array, actors and coordinates, and whether GameObject.Find still finds a
 * popup by name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    /// <summary>Clicks the centre of grid cell (x, y): the 512-pixel window shows 4 pixels a unit.</summary>
    static void Cell(Play play, int x, int y, bool right = false) =>
        play.Line((right ? "!rclick " : "!click ") + (256 + 4 * (x * 8 + 4)) + " " + (256 + 4 * (y * 8 + 4)));

    /// <summary>
    /// Leaves the editor open on a level with the given name and tileset; the caller owns the
    /// returned session and must dispose it.
    /// </summary>
    static Play NewLevel(string name, int tileset)
    {
        var play = new Play("03_main_menu");
        play.Line("/probeeditor");
        play.Line(name);
        play.Line("!ui tileset" + tileset);
        play.Line("!ui GO");
        return play;
    }

    static void PutActor(Play play, int button, int x, int y)
    {
        play.Line("!ui Actors");
        play.Line("!ui button(Clone) " + button);
        Cell(play, x, y);
        play.Line("!key escape");
    }

    /// <summary>Focuses the field by a click and types the text, as a player does.</summary>
    static void Enter(Play play, string field, string text)
    {
        play.Line("!ui " + field);
        play.Line("!type " + text);
    }

    static bool Open(string popup) => GameObject.Find(popup) != null;

    static Level Level => Game.Instance.level;

    /// <summary>
    /// Takes the first placed actor whose object has a T component; First throws if no actor has
    /// one.
    /// </summary>
    static Actor ActorOf<T>() where T : Component => Level.layerActor.actors.Select(a => a.GetComponent<Actor>()).First(a => a.GetComponent<T>() != null);

    [Fact]
    public void ANewLevelIsDrawnWithTilesActorsAndCoordinates()
    {
        using var play = new Play("03_main_menu");
        play.Line("/probeeditor");
        Assert.Equal("mini_editor", Play.Scene);
        Assert.True(Open("settings"));
        Assert.False(Game.Instance.coordinateSystem.gameObject.activeSelf);
        // Typing while the settings popup is open fills the name field, which shows the name
        // upper-cased as CASTLE.
        play.Line("castle");
        Assert.Equal("CASTLE", GameObject.Find("name").GetComponent<InputField>().text);
        play.Line("!ui tileset1");
        play.Line("!ui GO");
        Assert.Equal(("CASTLE", 1, false), (Level.levelName, Level.idTileset, Open("settings")));
        var editor = MiniEditor.Instance;
        GameObject[] Buttons(GameObject group) => Engine.Objects.Where(o => o.transform.parent == group.transform).ToArray();
        // Tileset 1 is expected to offer 4 tile buttons and 8 actor buttons, and its third tile
        // button shows sprite tileset1_2.
        Assert.Equal((4, 8), (Buttons(editor.solidTilesButtons).Length, Buttons(editor.actorButtons).Length));
        Assert.Equal("tileset1_2", Buttons(editor.solidTilesButtons)[2].GetComponent<Image>().sprite.name);

        play.Line("!ui Tiles");
        // Tile button 3 is expected to draw tile 2. The tests put cell (gx, gy) at array index [7
        // − gy, gx + 8], so cell (0, 0) is [7, 8] and cell (0, −1) is [8, 8].
        play.Line("!ui button(Clone) 3");
        Cell(play, 0, 0);
        Assert.Equal(2, Level.layerSolid.tiles[7, 8]);
        // Cells (12, 0) and (0, −8) are expected to draw nothing, so one tile stays set, and a
        // right click in this mode sets the cell back to −1.
        Cell(play, 12, 0);
        Cell(play, 0, -8);
        Assert.Equal(1, Level.layerSolid.tiles.Cast<int>().Count(t => t != -1));
        Cell(play, 0, 0, true);
        Assert.Equal(-1, Level.layerSolid.tiles[7, 8]);
        play.Line("!key escape");
        Assert.True(Open("Tiles"));

        PutActor(play, 1, 1, 0);
        // A turret placed at cell (1, 0) sits at (12, 0), which is the cell's centre across and
        // its bottom edge up, and it faces up.
        var turret = ActorOf<BulletMissil>();
        Assert.Equal((new Vector3(12, 0), DIRECTION.UP), (turret.basePos, turret.currentDirection));

        play.Line("!ui Coords");
        play.Line("!ui marker");
        Assert.True(Open("coordinate"));
        // Escape closes the code popup but keeps the marker tool chosen, so pressing the marker
        // again reopens it.
        play.Line("!key escape");
        Assert.False(Open("coordinate"));
        Assert.True(Open("marker"));
        play.Line("!ui marker");
        play.Line("ab");
        play.Line("!ui GO");
        // Cell (gx, gy) is clicked at pixel 256 + 4 × (8g + 4), so (−2, 2) becomes (208, 336) and
        // puts ab at the cell's centre, (−12, 20). Markers are type 0 and exit is type 1.
        Cell(play, -2, 2);
        play.Line("!ui marker");
        play.Line("cd");
        play.Line("!ui GO");
        Cell(play, -1, 2);
        play.Line("!ui exit");
        Cell(play, 3, 2);
        Assert.Equal(new[] { ("ab", 0, new Vector3(-12, 20)), ("cd", 0, new Vector3(-4, 20)), ("exit", 1, new Vector3(28, 20)) },
            Level.layerCoords.coordinates.Select(c => (c.value, c.type, c.transform.position)));
        play.Line("!key escape");
        Assert.True(Open("Tiles"));
    }

    [Fact]
    public void TurretsAndPlatformsAreEditedRotatedAndMoved()
    {
        using var play = NewLevel("edit", 0);
        PutActor(play, 1, 0, 0);
        PutActor(play, 5, -3, 0);
        play.Line("!ui Edit");
        Cell(play, 0, 0);
        Assert.True(Open("missile"));
        // The turret's popup starts at frequency 5 with spawn on; Apply copies the typed 2 and the
        // cleared toggle into the turret and closes the popup.
        Assert.Equal(("5", true), (GameObject.Find("frequency").GetComponent<InputField>().text, GameObject.Find("spawn").GetComponent<Toggle>().isOn));
        Enter(play, "frequency", "2");
        play.Line("!ui spawn");
        play.Line("!ui Apply");
        var turret = (MissilBase)ActorOf<BulletMissil>();
        Assert.Equal((2f, false, false), (turret.timeToShot, turret.shotOnSpawn, Open("missile")));

        play.Line("!ui Edit");
        Cell(play, -3, 0);
        Assert.True(Open("movible"));
        Enter(play, "distance", "30");
        // Vertical is expected to store direction 0 together with the typed distance of 30.
        play.Line("!ui Vertical");
        play.Line("!ui Apply");
        var platform = (Movible)ActorOf<Movible>();
        Assert.Equal((30f, 0), (platform.numPixels, platform.directionMovement));

        play.Line("!ui Rotate");
        Cell(play, 0, 0);
        Assert.True(Open("direction"));
        play.Line("!ui Right");
        Assert.Equal((DIRECTION.RIGHT, false), (turret.currentDirection, Open("direction")));

        play.Line("!ui Move");
        Cell(play, 0, 0);
        Assert.True(Open("layoutMove"));
        // Each arrow press moves the actor one unit, so Right, Right, Up shifts both its position
        // and its base by (2, 1).
        var (at, basePos) = (turret.transform.position, turret.basePos);
        play.Line("!ui Right");
        play.Line("!ui Right");
        play.Line("!ui Up");
        Assert.Equal((at + new Vector3(2, 1), basePos + new Vector3(2, 1)), (turret.transform.position, turret.basePos));
        play.Line("!key escape");
        Assert.False(Open("layoutMove"));
    }

    [Fact]
    public void ASavedLevelLoadsBackByName()
    {
        // The level is saved under its upper-cased name. The finally block deletes the file even
        // when an assert fails, so no test level stays in the Maps folder.
        var file = Path.Combine(Application.dataPath, "StreamingAssets", "Maps", "OLD CASTLE.xml");
        try
        {
            using var play = NewLevel("old castle", 1);
            play.Line("!ui Tiles");
            play.Line("!ui button(Clone) 3");
            Cell(play, 0, 0);
            play.Line("!key escape");
            PutActor(play, 1, 1, 0);
            PutActor(play, 5, -3, 0);
            play.Line("!ui Edit");
            Cell(play, 1, 0);
            Enter(play, "frequency", "3");
            play.Line("!ui spawn");
            play.Line("!ui Apply");
            play.Line("!ui Edit");
            Cell(play, -3, 0);
            Enter(play, "distance", "30");
            play.Line("!ui Vertical");
            play.Line("!ui Apply");
            play.Line("!ui Coords");
            play.Line("!ui marker");
            play.Line("ab");
            play.Line("!ui GO");
            Cell(play, -2, 2);
            play.Line("!key escape");
            play.Line("!ui Save");
            Assert.True(File.Exists(file));
            // Exit returns to the main menu and shows the coordinate system again, which stays
            // hidden while the editor is open.
            play.Line("!ui Exit");
            Assert.Equal("03_main_menu", Play.Scene);
            Assert.True(Game.Instance.coordinateSystem.gameObject.activeSelf);

            play.Line("/probeeditor");
            // Loading by the lower-case name is expected to find the upper-case file and restore
            // the tileset, tile 2 drawn with sprite tileset1_2, both actors' settings and the
            // marker; the loaded platform can then be edited again.
            play.Line("old castle");
            play.Line("!ui Load");
            Assert.Equal(("OLD CASTLE", 1, 2, false), (Level.levelName, Level.idTileset, Level.layerSolid.tiles[7, 8], Open("settings")));
            var turret = (MissilBase)ActorOf<BulletMissil>();
            var platform = (Movible)ActorOf<Movible>();
            Assert.Equal((new Vector3(12, 0), 3f, false), (turret.basePos, turret.timeToShot, turret.shotOnSpawn));
            Assert.Equal((30f, 0), (platform.numPixels, platform.directionMovement));
            Assert.Equal(new[] { "ab" }, Level.layerCoords.coordinates.Select(c => c.value));
            Assert.Equal("tileset1_2", Engine.Objects.First(o => o.activeInHierarchy && o.name == "tile_base(Clone)").GetComponent<SpriteRenderer>().sprite.name);
            play.Line("!ui Edit");
            Cell(play, -3, 0);
            Enter(play, "distance", "25");
            play.Line("!ui Apply");
            Assert.Equal((25f, 0), (platform.numPixels, platform.directionMovement));

            play.Line("!ui Exit");
            play.Line("/probeeditor");
            // Loading a name that has no saved file keeps the settings popup open.
            play.Line("nothing");
            play.Line("!ui Load");
            Assert.True(Open("settings"));
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void PlayTestsTheLevelAsDrawn()
    {
        using var play = NewLevel("2 trial", 0);
        play.Line("!ui Tiles");
        play.Line("!ui button(Clone) 1");
        Cell(play, 0, -1);
        play.Line("!key escape");
        PutActor(play, 4, 0, 0);
        play.Line("!ui Play");
        // Play-testing opens lvl_base as a game test named 2 TRIAL, with tile 0 from button 1 at
        // [8, 8]. The player is expected at (4, 0), the centre across and bottom of cell (0, 0),
        // where actor button 4's actor was put.
        Assert.Equal(("lvl_base", true, "2 TRIAL"), (Play.Scene, Game.Instance.isGameTest, Play.Text("planet_name")));
        Assert.Equal(0, Level.layerSolid.tiles[8, 8]);
        Assert.Equal(new Vector3(4, 0), Play.PlayerAt);
        Assert.True(Game.Instance.coordinateSystem.gameObject.activeSelf);
    }
}

public class EditorRules
{
    [Fact]
    public void TheGridGivesTheCellItsCentreAndTheArrayIndexFlooringNegatives()
    {
        using var play = new Play("03_main_menu");
        play.Line("/probeeditor");
        play.Line("grid");
        play.Line("!ui GO");
        play.Line("!ui Tiles");
        // The mouse sits 12 pixels left of and 52 above the centre, which at 4 pixels a unit is
        // world (−3, 13). Flooring by the cell size 8 gives cell (−1, 1), where truncation would
        // give 0 for −3/8. That cell has centre (−4, 12) and array index (6, 7), and the marker
        // sits at its bottom, (−4, 8).
        Input.mousePosition = new Vector3(256 - 12, 256 + 52);
        Engine.Step();
        var grid = MiniEditor.Instance.grid;
        Assert.Equal((-1, 1), (grid.curGridCoord.x, grid.curGridCoord.y));
        Assert.Equal(new Vector3(-4, 12), (Vector3)grid.curWorldPosition);
        Assert.Equal((6, 7), (grid.curArrayPosition.x, grid.curArrayPosition.y));
        Assert.Equal(new Vector3(-4, 8), grid.gridMarker.transform.position);
    }

    [Fact]
    public void AnEmptyNameOrCodeKeepsItsPopupOpen()
    {
        using var play = new Play("03_main_menu");
        play.Line("/probeeditor");
        // GO with an empty name and Load are both expected to keep the settings popup open. After
        // x is typed, GO closes it, while the marker's GO with no code keeps the coordinate popup
        // open.
        play.Line("!ui GO");
        play.Line("!ui Load");
        Assert.NotNull(GameObject.Find("settings"));
        play.Line("x");
        play.Line("!ui GO");
        play.Line("!ui Coords");
        play.Line("!ui marker");
        play.Line("!ui GO");
        Assert.NotNull(GameObject.Find("coordinate"));
    }

    [Fact]
    public void ARightClickInEditModeClearsTheCellsTileActorAndCoordinate()
    {
        using var play = new Play("03_main_menu");
        play.Line("/probeeditor");
        play.Line("clear");
        play.Line("!ui GO");
        play.Line("!ui Tiles");
        play.Line("!ui button(Clone) 1");
        // 272 is Cell(0, 0), since 256 + 4 × (0 × 8 + 4) = 272. A tile from button 1 (tile 0), an
        // actor from button 3 and an exit coordinate all go into that one cell.
        play.Line("!click 272 272");
        play.Line("!key escape");
        play.Line("!ui Actors");
        play.Line("!ui button(Clone) 3");
        play.Line("!click 272 272");
        play.Line("!key escape");
        play.Line("!ui Coords");
        play.Line("!ui exit");
        play.Line("!click 272 272");
        play.Line("!key escape");
        var level = Game.Instance.level;
        Assert.Equal((0, 1, 1), (level.layerSolid.tiles[7, 8], level.layerActor.actors.Count, level.layerCoords.coordinates.Count));
        play.Line("!ui Edit");
        // In Edit mode a right click is expected to clear the tile, the actor and the coordinate
        // together, and no active coordinateUI object is left.
        play.Line("!rclick 272 272");
        Assert.Equal((-1, 0, 0), (level.layerSolid.tiles[7, 8], level.layerActor.actors.Count, level.layerCoords.coordinates.Count));
        Assert.DoesNotContain(Engine.Objects, o => o.activeInHierarchy && o.name.StartsWith("coordinateUI"));
    }
}
