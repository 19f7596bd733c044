/*
 * Checks the story scenes and the dialogue system by stepping the engine frame by frame and
 * reading the visible text of named UI objects. NextLine is the shared wait: it advances until a
 * new, non-empty line has finished typing, which the next marker signals, so keys are pressed at
 * the same point of each line. Expected lines mostly come from I18N keys, so they follow the
 * loaded language.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    static string S(string key) => I18N.Instance.GetString(key);

    static string Dialogue => Play.Text("dialogue");

    /// <summary>Runs until a new line has typed out and its continue marker shows.</summary>
    static string NextLine(string previous)
    {
        // 900 frames bound the wait, and a null return means no new line finished in time.
        for (int i = 0; i < 900; i++)
        {
            if (GameObject.Find("next") != null && Dialogue != previous && Dialogue != "") return Dialogue;
            Engine.Step();
        }
        return null;
    }

    static bool ConsoleOn => Game.Instance.coordinateSystem.gameObject.activeSelf;

    [Fact]
    public void TheIntroTellsItsLinesInOrderGivesThePowerBackAndLeadsToTheMenu()
    {
        using var play = new Play();
        play.Wait(3);
        play.host.Click("en");
        play.Wait(1.1f);
        Assert.Equal("02_intro", Play.Scene);
        Assert.False(ConsoleOn);
        var line = NextLine(null);
        Assert.Equal("K415 !!!", line);
        var expected = new[] { "king_dialog_1", "king_dialog_2", "king_dialog_13", "king_dialog_3", "king_dialog_14", "king_dialog_5", "king_dialog_15", "king_dialog_6", "player_dialog_1", "king_dialog_7" };
        var told = new List<string>();
        foreach (var key in expected)
        {
            play.Press(KeyCode.Space);
            told.Add(line = NextLine(line));
            if (key == "king_dialog_1") Assert.Equal(-20, Play.PlayerAt.x);
        }
        Assert.Equal(expected.Select(S), told);
        Assert.Equal(new Vector3(0, 0, -10), GameObject.Find("Main Camera").transform.position);

        var king = GameObject.Find("king").GetComponent<Renderer>();
        var shown = new HashSet<string>();
        // Samples 30 frames of the king's shader colour because the blink alternates, and one of
        // its states is (0, -1, 1, 0).
        for (int i = 0; i < 30; i++)
        {
            var block = new MaterialPropertyBlock();
            king.GetPropertyBlock(block);
            shown.Add(block.GetVector("_HSVAAdjust").ToString());
            Engine.Step();
        }
        Assert.Contains(new Vector4(0, -1, 1, 0).ToString(), shown);
        Assert.Equal(S("king_dialog_8"), line = NextLine(line));
        Assert.False(Game.Instance.player.GetComponent<Animator>().GetBool("noPower"));
        play.Press(KeyCode.Space);
        NextLine(line);
        Assert.True(ConsoleOn);
        // The last prompt embeds the word to type, EXIT, and the console turns on so that it can
        // be typed.
        Assert.Equal(S("king_dialog_10") + "EXIT" + S("king_dialog_11"), Play.Text("dialogFix"));
        play.Line("exit");
        Assert.Equal("03_main_menu", Play.Scene);

        // "/story" replays the intro with the console off, and Escape skips it, turning the
        // console back on and returning to the menu within 1 s.
        play.Line("/story");
        play.Wait(2);
        Assert.False(ConsoleOn);
        play.Press(KeyCode.Escape);
        Assert.True(ConsoleOn);
        play.Wait(1);
        Assert.Equal("03_main_menu", Play.Scene);
    }

    [Fact]
    public void TheDe1ConversationAnswersWhatIsTyped()
    {
        using var play = new Play("de1");
        var line = NextLine(null);
        foreach (var key in new[] { "de1_npc_1", "de1_player_1", "de1_npc_2" })
        {
            Assert.Equal(S(key), line);
            play.Press(KeyCode.Space);
            line = NextLine(line);
        }
        // A choice line joins the two answers with " || ", appends A1, and is mirrored in
        // dialogFix; input matching neither leaves it showing.
        Assert.Equal(S("de1_player_2") + " || " + S("de1_player_3") + "A1", line);
        Assert.Equal(line, Play.Text("dialogFix"));
        play.Line("something else");
        Assert.Equal(line, Dialogue);
        play.Line(S("de1_player_2").ToLower());
        Assert.Equal(S("de1_npc_3"), line = NextLine(line));
        play.Press(KeyCode.Space);
        Assert.Equal(S("de1_player_4") + " || " + S("de1_player_5"), line = NextLine(line));
        // Only typing the first answer of the second choice sets idPlanet to 4.
        Assert.NotEqual(4, Game.Instance.idPlanet);
        play.Line(S("de1_player_4").ToLower());
        Assert.Equal(4, Game.Instance.idPlanet);

        play.Restart("de1");
        line = null;
        // After four lines the choice is showing; once "a1" is typed, the de1_player_2 answer no
        // longer moves the dialogue on.
        for (int i = 0; i < 4; i++)
        {
            line = NextLine(line);
            play.Press(KeyCode.Space);
        }
        play.Line("a1");
        play.Line(S("de1_player_2").ToLower());
        Assert.Equal(line, Dialogue);
    }

    [Fact]
    public void TheEndSceneEatsThePlayerThanksAndCountsTheDeaths()
    {
        using var play = new Play("end_scene");
        for (int i = 0; i < 3; i++) DataManager.Instance.AddOneDie();
        var player = GameObject.Find("player(Clone)");
        play.Wait(2.5f);
        Assert.False(player.activeSelf);
        Assert.True(GameObject.Find("cauldron").GetComponent<Animator>().GetBool("eat"));
        var counts = new List<string>();
        // Records each new value of the counter until it reaches "3", so the test sees it counting
        // up one death at a time.
        for (int i = 0; i < 300 && counts.LastOrDefault() != "3"; i++)
        {
            Engine.Step();
            var n = Play.Text("deaths");
            if (n != "" && n != counts.LastOrDefault()) counts.Add(n);
        }
        Assert.Equal("THANKS FOR PLAYING", Play.Text("thanks"));
        Assert.Equal(new[] { "0", "1", "2", "3" }, counts);
        play.Press(KeyCode.Escape);
        Assert.True(ConsoleOn);
        play.Wait(1);
        Assert.Equal("03_main_menu", Play.Scene);

        // With no deaths saved, the counter still ends on "0".
        using var deathless = new Play("end_scene");
        deathless.Wait(7);
        Assert.Equal("0", Play.Text("deaths"));
    }
}

public class DialogueRules
{
    [Fact]
    public void ALineTypesOutThenSpaceShowsItWholeAndOnlyAContinueCallbackGoesOn()
    {
        using var play = new Play("de1");
        var text = DialogueManager.Instance.dialogueText;
        bool next = false;
        DialogueManager.Instance.Talk("mod", "HELLO", Color.white, null, null, -1, null, () => next = true);
        // After 6 frames one character shows and the rest is hidden in a transparent colour tag;
        // after 9 frames, two.
        for (int i = 0; i < 6; i++) Engine.Step();
        Assert.Equal("H<color=#0000>ELLO</color>", text.text);
        for (int i = 0; i < 3; i++) Engine.Step();
        Assert.Equal("HE", GameHost.Visible(text.text));
        Assert.Null(GameObject.Find("next"));
        // Space while typing only completes the line and shows the marker; a second Space, one
        // frame later, runs the continue callback.
        play.Press(KeyCode.Space);
        Assert.Equal(("HELLO", false), (text.text, next));
        Assert.NotNull(GameObject.Find("next"));
        Engine.Step();
        play.Press(KeyCode.Space);
        Assert.True(next);

        // With no callback, neither Space nor Return clears a finished line, which stays shown
        // with its marker.
        DialogueManager.Instance.Talk("mod", "BYE", Color.white, null, null, 0.01f);
        play.Wait(0.2f);
        Assert.NotNull(GameObject.Find("next"));
        play.Press(KeyCode.Space);
        Engine.Step();
        play.Press(KeyCode.Return);
        Assert.Equal("BYE", GameHost.Visible(text.text));
        Assert.NotNull(GameObject.Find("next"));
    }

    [Fact]
    public void ABlinkAlternatesItsColoursAndRestoresTheOriginal()
    {
        using var play = new Play("02_intro");
        var king = GameObject.Find("king");
        king.GetComponent<HSVColor>().color = new Vector4(0.5f, 0, 0, 0);
        bool done = false;
        // The blink ends within 40 frames, calls its callback, and restores the colour set before
        // it, here (0.5, 0, 0, 0).
        king.GetComponent<HSVBlink>().StartBlink(0.5f, 0.05f, () => done = true);
        var seen = new List<Vector4>();
        var block = new MaterialPropertyBlock();
        for (int i = 0; i < 40; i++)
        {
            Engine.Step();
            king.GetComponent<Renderer>().GetPropertyBlock(block);
            var v = block.GetVector("_HSVAAdjust");
            if (seen.Count == 0 || !seen.Last().Equals(v)) seen.Add(v);
        }
        Assert.True(done);
        Assert.Equal(new Vector4(0.5f, 0, 0, 0), seen.Last());
        var blinks = seen.Take(seen.Count - 1).ToList();
        Assert.True(blinks.Count >= 6);
        for (int i = 1; i < blinks.Count; i++) Assert.NotEqual(blinks[i - 1], blinks[i]);
        // Between the start and the restore, the colours alternate only between (0, -1, 1, 0) and
        // zero, changing at least six times.
        Assert.Equal(new[] { new Vector4(0, -1, 1, 0), new Vector4(0, 0, 0, 0) }.OrderBy(v => v.y), blinks.Distinct().OrderBy(v => v.y));

        king.GetComponent<HSVBlink>().StartBlink();
        for (int i = 0; i < 10; i++) Engine.Step();
        king.GetComponent<Renderer>().GetPropertyBlock(block);
        Assert.NotEqual(new Vector4(0.5f, 0, 0, 0), block.GetVector("_HSVAAdjust"));
    }
}
