/*
 * Exercises the movement and UI scripts by sending text commands through Program.Run and checking
 * the status text it returns or the state that "show" prints. Trailing numbers on touch and stick
 * commands act as how long the input is held, and "wait" advances time, so timing rules are
 * checked by splitting holds across calls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the example's scene with its commands. The player starts on (4,4) of map 0.
public class JobTests {
    /// <summary>
    /// xUnit creates a new instance for each test, so each test starts in English on a freshly
    /// built scene, and language or data changes do not carry over.
    /// </summary>
    public JobTests() {
        Localization.language = "English";
        Scene.Build();
    }

    static string Run(string line) {
        return Program.Run(line);
    }

    [Fact]
    public void KeysAndButtonsMoveOneTileWithFeedback() {
        // Left, Up, then the Right button take the player from (4,4) to (3,4), (3,5) and (4,5),
        // which makes three turns.
        Run("key Left");
        Run("key Up");
        Assert.Contains("tile (4,5) turn 3 | sound walk", Run("call Touch OnTouchRight"));
        // The arrow that was pressed fades out: alpha 0.7 after 0.3 seconds and 0 after 0.8.
        Assert.Contains("A(1, 1, 1, 0.7)", Run("wait 0.3") + Run("show ArrowLeft"));
        Assert.Contains("A(1, 1, 1, 0)", Run("wait 0.5") + Run("show ArrowLeft"));
        // Space uses a turn without moving.
        Assert.Contains("tile (4,5) turn 4", Run("key Space"));
        Run("set Map _player_x 0");
        // At column 0 a Left press is blocked and does not use a turn, so the count stays 4.
        Assert.Contains("tile (0,5) turn 4", Run("key Left"));
    }

    [Theory]
    [InlineData("stick 1 0.5", "(5,4)")]
    [InlineData("stick -0.2 -0.9", "(4,3)")]
    [InlineData("stick 0.5 0.5", "(4,5)")]
    [InlineData("stick 0 0", "(4,4)")]
    public void StickMovesAlongTheDominantAxis(string input, string tile) {
        // The larger component of the stick decides the axis: (1,0.5) goes right and (-0.2,-0.9)
        // goes down. At an exact tie (0.5,0.5) it goes up, and (0,0) does not move.
        Assert.Contains(tile, Run(input));
    }

    [Theory]
    [InlineData("touch 700 500", "(5,4)")]
    [InlineData("touch 500 300", "(4,3)")]
    [InlineData("touch 600 500", "(4,5)")]
    [InlineData("touch 500 120", "(4,4)")]
    [InlineData("touch 500 690", "(4,4)")]
    [InlineData("touch 700 500 ui", "(4,4)")]
    [InlineData("stick 1 0", "(4,4)")]
    public void TapZonesMoveFromTheScreenCentre(string input, string tile) {
        // Setting 2 reads taps and ignores the stick. Per the data, a tap at equal right and up
        // offsets moves up, taps far up or down move nothing, and a tap over UI is ignored.
        Run("set Data _control_setting 2");
        Assert.Contains(tile, Run(input));
    }

    [Theory]
    [InlineData("1", "stick 1 0")]
    [InlineData("2", "touch 900 400")]
    public void HeldInputRepeatsEveryThreeTenths(string setting, string input) {
        Run("set Data _control_setting " + setting);
        // A 0.28 second hold gives one step, and 0.1 more crosses 0.3 seconds and repeats it.
        Assert.Contains("(5,4)", Run(input + " 0.28"));
        Assert.Contains("(6,4)", Run(input + " 0.1"));
    }

    [Fact]
    public void HoldAndDragShowsThePadAndMovesEveryFourTenths() {
        Run("set Data _control_setting 3");
        // The pad stays hidden after 0.46 seconds and appears once the same hold reaches 0.56.
        Run("touch 500 400 0.46");
        Assert.Contains("active=False", Run("show DragPad"));
        Run("touch 500 400 0.1");
        Assert.Contains("active=True pos=(0, 80, 0)", Run("show DragPad"));
        // A 20-pixel drag is too short to move. A 100-pixel drag held 0.24 seconds steps left and
        // lights DragLeft, not the arrow. The next 0.22 seconds passes 0.4 in total and steps
        // again.
        Assert.Contains("(4,4)", Run("touch 520 400"));
        Assert.Contains("(3,4)", Run("touch 400 400 0.24"));
        Assert.Contains("RGBA(0, 1, 1, 1)", Run("show DragLeft"));
        Assert.Contains("A(1, 1, 1, 0)", Run("show ArrowLeft"));
        Assert.Contains("(2,4)", Run("touch 400 400 0.22"));
        Run("release");
        Assert.Contains("active=False", Run("show DragPad"));
    }

    [Theory]
    [InlineData("TeamInfoPanel")]
    [InlineData("JiTanPanel")]
    [InlineData("DeadScreen")]
    [InlineData("EventDlg")]
    [InlineData("BattleAll")]
    [InlineData("set Data _game_progress E_LOADING")]
    [InlineData("call Touch ShowMapMoveBtns false")]
    public void EachLockStopsMovement(string lock_by) {
        // Entries with a space are commands; the others are names of objects that block movement
        // while active.
        if (lock_by.Contains(' ')) {
            Run(lock_by);
        } else {
            GameObject.Find(lock_by).SetActive(true);
        }
        Assert.Contains("(4,4)", Run("key Left"));
    }

    [Theory]
    [InlineData("English", "TutorialEn")]
    [InlineData("Chinese", "Tutorial")]
    public void TutorialHidesTheButtonsUntilClosed(string language, string dialog) {
        Localization.language = language;
        // One frame runs first so the language chosen above can take effect before the tutorial
        // opens.
        Run("wait 0");
        Run("call Touch OnTouchToturialOpen");
        Assert.Contains("active=True", Run("show " + dialog));
        Assert.Contains("active=False", Run("show MoveBtns"));
        Run("call Touch OnTouchToturialClose");
        Assert.Contains("active=False", Run("show " + dialog));
        Assert.Contains("active=True", Run("show MoveBtns"));
        GameObject.Find("BattleAll").SetActive(true);
        // With a battle showing, the tutorial does not open.
        Run("call Touch OnTouchToturialOpen");
        Assert.Contains("active=False", Run("show " + dialog));
    }

    [Fact]
    public void OptionsAndDreamButtonShow() {
        Run("call Touch OnTouchOptionOpen");
        Assert.Contains("active=True", Run("show OptionPanel"));
        Run("wait 0");
        Assert.Contains("active=False", Run("show DreamBtn"));
        Run("call Touch ShowDreamBtn");
        Assert.Contains("active=True", Run("show DreamBtn"));
        // The scene is rebuilt so the dream flag is checked from a fresh start.
        Scene.Build();
        Run("set Data _open_dream true");
        Run("wait 0");
        Assert.Contains("active=True", Run("show DreamBtn"));
    }

    [Fact]
    public void TeleportMenuListsAHundredMapsAndLocksMovement() {
        Run("call Transport OnTouchTransport");
        Assert.Contains("(4,4)", Run("key Left"));
        Assert.Equal(100, GameObject.Find("Grid").transform.childCount);
        // Entries are numbered from 0, so entry 99 is labelled Floor 100.
        Assert.Contains("text=Floor 100", Run("show Grid/99/0"));
        Assert.Contains("pos=(200, -60, 0)", Run("show Grid/6"));
        // Reopening the menu keeps 100 entries rather than adding more, and entry 5 goes from half
        // alpha to full once _map_clear reaches 5.
        Assert.Contains("A(1, 1, 1, 0.5)", Run("show Grid/5"));
        Run("set Data _map_clear 5");
        Run("call Transport OnTouchTransport");
        Assert.Equal(100, GameObject.Find("Grid").transform.childCount);
        Assert.Contains("A(1, 1, 1, 1)", Run("show Grid/5"));
        Run("call Transport OnCloseTransport");
        Assert.Contains("(3,4)", Run("key Left"));
    }

    [Theory]
    [InlineData(3, "map 3 tile (4,4)", "False")]
    [InlineData(5, "map 0 tile (3,4)", "True")]
    public void EntryTeleportsToReachedMapsOnly(int entry, string status, string open) {
        Run("key Left");
        Run("call Transport OnTouchTransport");
        // In the starting data entry 3 is reached, so it teleports and closes the menu; entry 5
        // leaves the player on map 0 and the menu open.
        Assert.Contains(status, Run("call Grid/" + entry + " OnClickSelect"));
        Assert.Contains("active=" + open, Run("show TransportDlg"));
    }

    [Fact]
    public void BottleFillsTheUnlockedHeroesUnlessAllAreFullOrNoneIsLeft() {
        // Only the first two heroes are filled; the third stays at 30/5. The player flashes yellow
        // 0.3 seconds later.
        Assert.Contains("sound_eff_impact_heal | tip - | heroes 100/40 100/40 30/5 | bottles 2", Run("call Items OnTouchFullHpMp"));
        Assert.Contains("RGBA(1, 0.92, 0.02, 1)", Run("wait 0.3") + Run("show Player"));
        DataControl.Instance._heros[2].SetHp(100);
        DataControl.Instance._heros[2].SetMp(40);
        // When all three heroes are full, a tip is shown and no bottle is used.
        Assert.Contains("tip Everyone is at full HP and MP | heroes 100/40 100/40 100/40 | bottles 2", Run("call Items OnTouchFullHpMp"));
        DataControl.Instance._heros[0].SetMp(0);
        Run("set Data _recover_bottle 0");
        // With no bottles left, nothing is filled, even with hero 0 at 0 MP.
        Assert.Contains("100/0 100/40 100/40 | bottles 0", Run("call Items OnTouchFullHpMp"));
    }

    [Theory]
    [InlineData("false", "RGBA(0.5, 0.5, 0.5, 1)", "rot=(0, 0, 0)")]
    [InlineData("true", "RGBA(1, 1, 1, 1)", "rot=(0, 0, 9)")]
    public void PadEffectSwitchesGroundRotationAndEmission(string on, string colour, string rotation) {
        Run("call Pad SetEffect " + on);
        Run("wait 0.1");
        Assert.Contains(rotation + " color=" + colour, Run("show Ground"));
        Assert.Contains("emission=" + on, Run("show Particles1").ToLower());
    }

    [Fact]
    public void TransportEffectRisesChangesColourAndGoes() {
        Assert.Contains("pos=(0, 0, 0)", Run("wait 0.48") + Run("show Effect"));
        // The effect stays still until about 0.48 seconds, rises to about 100 while turning from
        // cyan to black, and is destroyed by 1.6 seconds, so "show" throws.
        Assert.Matches(@"pos=\(0, [1-9]\d(\.\d+)?, 0\).*RGBA\(0, 1, 1, 1\)", Run("wait 0.42") + Run("show Effect"));
        Assert.Matches(@"pos=\(0, (99\.\d+|100), 0\).*RGBA\(0, 0, 0, 1\)", Run("wait 0.5") + Run("show Effect"));
        Run("wait 0.2");
        Assert.Throws<System.ArgumentException>(() => Run("show Effect"));
    }

    [Fact]
    public void FloatBobsTenUnitsForever() {
        foreach (string y in new[] { "(9.99|10)", "0(.01)?", "(9.99|10)" }) {
            // The tolerance on each value allows for float rounding as the object moves between 10
            // and 0 every second.
            Assert.Matches(@"pos=\(0, " + y + @", 0\)", Run("wait 1") + Run("show Float"));
        }
    }
}
