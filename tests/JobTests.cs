using System.Linq;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void PlayShowsACoveredBoardAndTheFirstTapOpensIt()
    {
        Start();
        Do("play");
        Assert.Equal("game", Player.Shown);
        Assert.Equal(81, Cells.Length);
        Assert.All(Cells, c => Assert.Equal("bt_on", Look(c)));
        Assert.Equal("8 ", Game.minesCountText.text);

        Do("tap 4 4");
        MineCell tapped = Game.mineField[4, 4];
        Assert.False(tapped.isThereMine);
        Assert.Equal(MineCell.CellStatus.UNCOVER, tapped.cellStatus);
        Assert.Equal(8, Cells.Count(c => c.isThereMine));
        Assert.True(tapped.minesInArea > 0 || Cells.Count(c => c.cellStatus == MineCell.CellStatus.UNCOVER) > 1);
    }
}
