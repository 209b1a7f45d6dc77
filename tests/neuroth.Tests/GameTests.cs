/*
 * Drives MainWin as a person would, through mouse_down and the menu handlers, and checks the
 * board, the computer's replies, the messages and the network's learning. fresh clears the tests'
 * registry key and neuroth.dat, click finds a cell's pixel through getpos, field reads private
 * fields by reflection, and moves plays a scripted line straight on the board.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

public class GameTests
{
    public GameTests() { fresh(); }

    // no neuroth.dat and a registry key of the tests' own
    internal static void fresh()
    {
        OthWin.regkey = "Neuroth tests";
        // Passing false lets the delete go through silently when the key does not exist yet.
        Registry.CurrentUser.DeleteSubKeyTree("Software\\" + OthWin.regkey, false);
        File.Delete(OthWin.datafile);
    }

    // a click on the cell xy (row * 8 + column), found through OthWin.getpos
    internal static void click(MainWin main, int xy)
    {
        // Scans the client area every 2 pixels; getpos returns 1 on a board cell and sets win.X
        // and win.Y, and the first pixel over cell xy gets the click, so a cell never found gets
        // none.
        for (int y = 0; y < main.ClientSize.Height; y += 2)
            for (int x = 0; x < main.ClientSize.Width; x += 2)
                if (main.win.getpos(x, y) == 1 && main.win.Y * 8 + main.win.X == xy)
                {
                    main.mouse_down(main, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                    return;
                }
    }

    internal static object field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static void moves(Board brd, params int[] xys)
    {
        // A negative entry stands for a pass, and every move or pass must succeed.
        foreach (int xy in xys)
            Assert.NotEqual(0, xy < 0 ? brd.pass() : brd.take(xy));
    }

    [Fact]
    public void click_takes_a_move_with_its_flips_only_on_a_legal_cell_in_the_persons_turn()
    {
        using (var main = new MainWin())
        {
            // Clicks on the corner pixel, on the illegal cell 0 and, with keyturn set to the other
            // side, on the legal cell 43 must all leave turn at 0.
            main.mouse_down(main, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            click(main, 0);
            main.keyturn = 2; click(main, 43); main.keyturn = 1;
            Assert.Equal(0, main.brd.turn);
            click(main, 43);
            // The computer has answered by now, so one untake on new Board(main.brd) takes its
            // reply off, leaving the person's move 43 with its flip at 35; OthWin.data is indexed
            // column first, so [3,5] is cell 43.
            var taken = new Board(main.brd);
            taken.untake();
            Assert.Equal(1, taken.data(43) & taken.data(35));
            Assert.Equal(1, OthWin.data[3, 5]);
        }
    }

    [Fact]
    public void computer_answers_the_persons_move_and_its_move_is_marked()
    {
        using (var main = new MainWin())
        {
            click(main, 43);
            Assert.Equal(2, main.brd.turn);
            Assert.Equal(1, main.brd.player);
            Assert.Equal(main.xy, main.win.lastY * 8 + main.win.lastX);
            var before = new Board(main.brd);
            before.untake();
            Assert.Equal(0, before.data(main.xy));
            Assert.Equal(2, main.brd.data(main.xy));
        }
    }

    [Fact]
    public void network_learns_the_persons_move_at_neuro_levels_only()
    {
        foreach (int level in new[] { 0, 1 })
            using (var main = new MainWin())
            {
                main.comp.setlevel(level);
                // net23 is the array the network holds, so learning that writes into it shows here
                // while before stays a clone; it must change at level 1 but not at level 0.
                var net23 = (float[])field(field(main.comp, "neuro"), "net23");
                var before = (float[])net23.Clone();
                click(main, 43);
                Assert.Equal(level == 0, before.SequenceEqual(net23));
            }
    }

    [Fact]
    public void passes_are_told_and_the_computer_goes_on_while_the_person_must_pass()
    {
        using (var main = new MainWin())
        {
            moves(main.brd, 34,44,21,20,37,42,43,22,14,7,41,26,51,45,13,38,39,52,23,29,30,49,54,33,6,50,57,46,60,61,40,58,12,31,25,16,17,4,53,19,56,55,59,48,5,11,62,47,63,15,3,18,10,9,1,32,2,8);
            // After the person takes 0 the computer passes, as the message tells, and player 1
            // moves again.
            click(main, 0);
            Assert.Equal("Computer passed", main.win.msg);
            Assert.Equal(1, main.brd.player);

            main.new_game(main, null);
            moves(main.brd, 20,37,44,21,38,12,4,39,43,3,22,30,14,5,46,53,55,52,62,60,45,31,61,19,10,34,41,1,26,63,11,13,29,15,7,23,6,59,47,51,9,48,18,17,2,54,8,25,33,-1,24,16,50,32,49,57,40,0);
            // change_side has the computer move now; the person's pass is told, and player 2 is
            // left to move with stone 1 on 42 and 56.
            main.change_side(main, null);
            Assert.Equal("You passed", main.win.msg);
            Assert.Equal(1, main.brd.data(42) & main.brd.data(56));
            Assert.Equal(2, main.brd.player);
        }
    }

    [Fact]
    public void game_ends_with_the_winner_and_the_stones_counted()
    {
        using (var main = new MainWin())
        {
            moves(main.brd, 20, 19, 10, 13, 12, 21, 34, 11);
            // The person's move 14 ends the game, won by the 13 stones that count gives for the
            // same line.
            click(main, 14);
            Assert.Equal("You won by 13 stones", main.win.msg);
        }
    }

    [Fact]
    public void new_game_clears_and_change_side_lets_the_computer_move_at_once()
    {
        using (var main = new MainWin())
        {
            click(main, 43);
            main.new_game(main, null);
            Assert.Equal(0, main.brd.turn);
            Assert.Equal(-1, main.win.lastX);
            // keyturn becomes 2 and the computer moves at once, so turn is 1 and player 2 is next.
            main.change_side(main, null);
            Assert.Equal(2, main.keyturn);
            Assert.Equal(1, main.brd.turn);
            Assert.Equal(2, main.brd.player);
        }
    }
}
