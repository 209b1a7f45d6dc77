/*
 * Checks the starting window and level 1's choice of move; the assembly attribute runs all tests
 * one at a time, since they share the registry key, neuroth.dat, the working directory and the
 * static OthWin.data.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    public StartTests() { GameTests.fresh(); }

    [Fact]
    public void window_draws_start_board_and_redraws_on_resize()
    {
        using (var main = new MainWin())
        {
            Assert.Equal(OthWin.banner, main.Text);
            Assert.Equal(main.ClientSize.Width, main.win.img.Width);
            Assert.Equal(1, OthWin.data[3, 3] & OthWin.data[4, 4]);
            Assert.Equal(2, OthWin.data[4, 3] & OthWin.data[3, 4]);
            main.ClientSize = new System.Drawing.Size(900, 700);
            Assert.Equal(900, main.win.img.Width);
            // The image follows the new client size, one pixel taller than the 700 asked for.
            Assert.Equal(701, main.win.img.Height);
        }
    }

    // level 1 takes the move valued highest: on the CPU by forward less the search below it,
    // on CUDA by forward alone
    [Fact]
    public void level_1_values_each_move_as_one_search_alone_does_on_the_cpu_and_on_cuda()
    {
        foreach (int fcuda in new[] { 0, 1 })
        {
            var brd = new Board();
            var comp = new Comput(brd);
            var neuro = (Neuro)GameTests.field(comp, "neuro");
            int best = -1, xy = -1;
            comp.setlevel(1);
            comp.fcuda = fcuda;
            Assert.Equal(1, comp.think(ref xy));
            // nest is read after think, as think leaves it.
            int nest = (int)GameTests.field(comp, "nest");
            float max = Neuro.minneuro;
            for (int i = 0; i < 64; i++)
            {
                // Illegal cells are skipped, and only a strictly higher value replaces max, so the
                // lowest cell wins a tie.
                if (brd.take(i) == 0) continue;
                float f = neuro.forward(brd, i) - (fcuda != 0 ? 0 : neuro.neuromain(brd, nest));
                brd.untake();
                if (f > max) { max = f; best = i; }
            }
            Assert.Equal(best, xy);
            Assert.Equal(max, comp.maxf);
        }
    }
}
