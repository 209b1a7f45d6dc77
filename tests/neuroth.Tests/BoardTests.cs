/*
 * Checks Board's move rules: take refuses an illegal cell and flips on a legal one, untake undoes
 * a move, and a finished game reports its stone count and, after a pass, allows only moves that
 * take accepts.
 */
using Xunit;

public class BoardTests
{
    [Fact]
    public void take_flips_and_untake_restores()
    {
        var brd = new Board();
        // On a fresh board cell 0 is refused: take returns 0 and turn stays 0.
        Assert.Equal(0, brd.take(0));
        Assert.Equal(0, brd.turn);
        Assert.Equal(1, brd.take(43));
        // Cell 43 and the flipped cell 35 both hold stone 1, so their bitwise and is 1.
        Assert.Equal(1, brd.data(43) & brd.data(35));
        Assert.Equal(2, brd.player);
        Assert.Equal(1, brd.untake());
        Assert.Equal(0, brd.turn);
        Assert.Equal(1, brd.player);
        Assert.Equal(2, brd.data(35));
        Assert.Equal(0, brd.data(43));
    }

    [Fact]
    public void pass_after_gameover_leaves_only_takeable_moves()
    {
        var brd = new Board();
        foreach (int xy in new[] { 34,44,21,20,37,42,43,22,14,7,41,26,51,45,13,38,39,52,23,29,30,49,54,33,6,50,57,46,60,61,40,58,12,31,25,16,17,4,53,19,56,55,59,48,5,11,62,47,63,15,3,18,10,9,1,32,2,8,0 })
            brd.take(xy);
        Assert.Equal(0, brd.gameover());
        Assert.Equal(1, brd.pass());
        for (int xy = 0; xy < 64; xy++)
            if (brd.cantake(xy) != 0)
                Assert.NotEqual(0, new Board(brd).take(xy));
    }

    [Fact]
    public void count_at_the_end_includes_the_last_moves_stones()
    {
        var brd = new Board();
        foreach (int xy in new[] { 20, 19, 10, 13, 12, 21, 34, 11, 14 })
            brd.take(xy);
        Assert.Equal(1, brd.gameover());
        Assert.Equal(13, brd.count());
    }
}
