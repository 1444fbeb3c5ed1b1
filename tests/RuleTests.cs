/*
 * Checks game rules on boards set up by hand: language texts, neighbour counts, the flood,
 * first-tap safety and the win condition. Arrange clears firstClick before setting mines, so the
 * next tap digs on the given layout. Parallel runs are turned off for the assembly because these
 * tests and JobTests share one game state and one stored-choices file.
 */
using System.Linq;
using Xunit;
using static Play;
using Status = MineCell.CellStatus;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void EachLanguageLoadsFromTheShippedXmlAndAnUnknownIdGivesEmpty()
    {
        string[] languages = { "English", "German", "French", "Spanish", "Portuguese", "Italian", "Russian" };
        var exits = languages.Select(language =>
        {
            LocalizationManager.i.init(language);
            Assert.NotEqual("", LocalizationManager.i.GetText(LString.INSTRUCTIONS_TEXT));
            // An unknown id gives an empty string.
            Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_ID"));
            return LocalizationManager.i.GetText(LString.EXIT);
        }).ToList();
        Assert.Equal("Beenden", exits[1]);
        // Seven different exit texts show that each language loaded its own text.
        Assert.Equal(7, exits.Distinct().Count());
    }

    static void Arrange(params (int y, int x)[] mines)
    {
        Start();
        Do("play");
        // With firstClick cleared, the next tap digs on the hand-placed mines.
        GameController.firstClick = false;
        foreach ((int y, int x) in mines) Game.mineField[y, x].isThereMine = true;
        // Recounts every cell's neighbours after the mines are set by hand.
        Game.GetMinesInAreaNumber();
    }

    [Fact]
    public void NeighbourCountsAreRightAtEdgesAndCorners()
    {
        // Mines on all four corners, the four edge midpoints and (1,1).
        Arrange((0, 0), (0, 8), (8, 0), (8, 8), (0, 4), (4, 0), (4, 8), (8, 4), (1, 1));
        Assert.All(Cells.Where(c => !c.isThereMine), c => Assert.Equal(Around(c).Count(n => n.isThereMine), c.minesInArea));
        // (0,1) touches (0,0) and (1,1), so 2; (7,8) touches only (8,8), so 1; (4,4) touches none,
        // so 0.
        Assert.Equal((2, 1, 0), (Game.mineField[0, 1].minesInArea, Game.mineField[7, 8].minesInArea, Game.mineField[4, 4].minesInArea));
    }

    [Fact]
    public void TheFloodStopsAtNumbersAndLeavesFlags()
    {
        // A full column of mines at x 5 walls the left part off.
        Arrange(Enumerable.Range(0, 9).Select(y => (y, 5)).ToArray());
        // Taps take y then x: flags (2,1), then digs (0,0).
        Do("mode", "tap 2 1", "mode", "tap 0 0");
        Assert.Equal(Status.FLAG, Game.mineField[2, 1].cellStatus);
        Assert.All(Cells.Where(c => c.posX < 5 && c != Game.mineField[2, 1]), c => Assert.Equal(Status.UNCOVER, c.cellStatus));
        // Column 4 touches column 5: (0,4) two mines, (4,4) three, (8,4) two.
        Assert.Equal("2 3 2", $"{Game.mineField[0, 4].minesInAreaText.text} {Game.mineField[4, 4].minesInAreaText.text} {Game.mineField[8, 4].minesInAreaText.text}");
        Assert.All(Cells.Where(c => c.posX > 4), c => Assert.Equal(Status.COVER, c.cellStatus));
    }

    [Fact]
    public void MinesAreNeverPlacedOnTheFirstTappedCell()
    {
        Start();
        // "mines -" wraps 10% to 30%: 24 mines on 81 cells.
        Do("mines -", "play");
        for (int i = 0; i < 15; i++)
        {
            // The corner cell is the first tap on each of fifteen deals.
            Do("tap 0 8");
            Assert.False(Game.mineField[0, 8].isThereMine);
            Assert.Equal(24, Mines.Length);
            Do("new");
        }
    }

    [Fact]
    public void AWrongFlagKeepsTheWinAwayUntilItIsTakenOff()
    {
        Start();
        Do("play", "tap 4 4", "mode");
        MineCell safe = CoveredSafe;
        // Flags a safe cell plus all eight mines: nine flags.
        Do(new[] { Tap(safe) }.Concat(Mines.Select(Tap)).ToArray());
        // The counter reads 8 - 9 = -1, and there is no win while the wrong flag stands.
        Assert.Equal("-1 game_new", Game.minesCountText.text + Look(Game.smileCellGameObject));
        Do(Tap(safe));
        // Taking the wrong flag off gives 0 and the win.
        Assert.Equal("0 game_win", Game.minesCountText.text + Look(Game.smileCellGameObject));
    }
}
