/*
 * Checks the menus and what outlives a window: level, cuda flag, color and size in the registry
 * key set by fresh, and the game in neuroth.dat.
 */
using System.Drawing;
using System.IO;
using Xunit;

public class SaveTests
{
    public SaveTests() { GameTests.fresh(); }

    [Fact]
    public void level_menu_sets_the_level_and_cuda()
    {
        using (var main = new MainWin())
        {
            main.levels[2].PerformClick();
            main.cuda.PerformClick();
            Assert.Equal(2, (int)GameTests.field(main.comp, "level"));
            // levels[1] is the default, so choosing 2 must uncheck it.
            Assert.True(main.levels[2].Checked && !main.levels[1].Checked);
            Assert.Equal(1, main.comp.fcuda);
        }
    }

    [Fact]
    public void color_menu_redraws_the_board_in_the_new_color()
    {
        using (var main = new MainWin())
        {
            main.colors[2].PerformClick();
            var img = (Bitmap)main.win.img;
            // Samples a pixel near the bottom of the redrawn image, where a board cell is
            // expected, and requires green to dominate.
            var cell = img.GetPixel(img.Width * 3 / 16, img.Height - 10);
            Assert.True(cell.G > cell.R && cell.G > cell.B);
            Assert.True(main.colors[2].Checked && !main.colors[0].Checked);
        }
    }

    [Fact]
    public void game_is_kept_in_neuroth_dat_and_a_missing_file_gives_a_new_game()
    {
        int xy;
        using (var main = new MainWin())
        {
            GameTests.click(main, 43);
            main.change_side(main, null);
            xy = main.xy;
            // The window is shown and then closed, and the game must be on disk afterwards.
            main.Show();
            main.Close();
        }
        Assert.True(new FileInfo(OthWin.datafile).Length > 10000);
        using (var main = new MainWin())
        {
            // All three moves come back: the person's 43, the reply and the move after
            // change_side, with the person on side 2 and the last move marked holding stone 1.
            Assert.Equal(3, main.brd.turn);
            Assert.Equal(2, main.keyturn);
            Assert.Equal(xy, main.win.lastY * 8 + main.win.lastX);
            Assert.Equal(1, main.brd.data(xy));
        }
        File.Delete(OthWin.datafile);
        using (var main = new MainWin())
        {
            // Without the file the window starts a new game with the person on side 1.
            Assert.Equal(0, main.brd.turn);
            Assert.Equal(1, main.keyturn);
        }
    }

    [Fact]
    public void window_size_and_checked_items_are_kept_in_the_registry()
    {
        using (var main = new MainWin())
        {
            // Defaults: level 1, color 0, cuda off.
            Assert.True(main.levels[1].Checked && main.colors[0].Checked && !main.cuda.Checked);
            main.levels[2].PerformClick();
            main.colors[2].PerformClick();
            main.cuda.PerformClick();
            main.ClientSize = new Size(700, 500);
            main.Show();
            main.Close();
        }
        using (var main = new MainWin())
        {
            Assert.Equal(new Size(700, 500), main.ClientSize);
            Assert.True(main.levels[2].Checked && main.colors[2].Checked && main.cuda.Checked);
            Assert.Equal(2, main.win.color);
            Assert.Equal(1, main.comp.fcuda);
        }
    }
}
