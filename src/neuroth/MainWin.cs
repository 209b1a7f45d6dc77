/*
 * Runs a two-player board game window against the computer. The constructor restores the saved
 * game and the registry settings, builds the menus and calls play. play moves for the computer
 * until it is the person's turn, then returns to wait for a click; mouse_down plays the clicked
 * square, passes it to comp.study and calls play again. show copies the board into OthWin and
 * redraws its image, which OnPaint then draws. On close, the game goes back to the data file and
 * the settings back to the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

//////// MainWin
// the main window: the start, the menus, the board of OthWin and the game

class MainWin: Form {
public Board brd;
public Comput comp;
public OthWin win;
public MenuStrip menu;
public ToolStripMenuItem[] levels, colors;
public ToolStripMenuItem cuda;
/// <summary>
/// keyturn is the person's side, 1 or 2, and xy is the last move's square, with -1 for none.
/// </summary>
public int keyturn= 1, xy= -1;

[STAThread]
static void Main() {
    Application.Run(new MainWin());
}

public MainWin() {
    brd= new Board();
    comp= new Comput(brd);
    win= new OthWin();
    comp.load(OthWin.datafile, ref xy, ref keyturn);
    mark(xy);
    RegistryKey key= Registry.CurrentUser.CreateSubKey("Software\\" + OthWin.regkey);
    menu= new MenuStrip();
    ToolStripMenuItem game= new ToolStripMenuItem("&Game");
    game.DropDownItems.Add("&New Game", null, new_game);
    game.DropDownItems.Add("&Change Side", null, change_side);
    game.DropDownItems.Add("E&xit", null, delegate { Close(); });
    menu.Items.Add(game);
    ToolStripMenuItem level= new ToolStripMenuItem("&Level");
    levels= group(level, new string[] { "&Normal", "Neuro &Easy", "Neuro &Hard" }, set_level);
    cuda= new ToolStripMenuItem("&CUDA", null, delegate { set_cuda(1 - comp.fcuda); });
    level.DropDownItems.Add(new ToolStripSeparator());
    level.DropDownItems.Add(cuda);
    colors= group(new ToolStripMenuItem("&Color"), new string[] { "&Blue", "&Red", "&Green", "&Yellow" }, set_color);
    ToolStripMenuItem help= new ToolStripMenuItem("&Help");
    help.DropDownItems.Add("&About", null, delegate { MessageBox.Show(OthWin.usage, OthWin.banner); });
    help.DropDownItems.Add("Check &Sum", null, check_sum);
    menu.Items.Add(help);
    MouseDown+= mouse_down;
    Controls.Add(menu);
    MainMenuStrip= menu;
    Text= OthWin.banner;
    set_level((int)key.GetValue("level", 1));
    set_cuda((int)key.GetValue("cuda", 0));
    set_color((int)key.GetValue("color", 0));
    // Setting ClientSize raises OnResize, which calls show and draws the board.
    ClientSize= new Size((int)key.GetValue("width", 640), (int)key.GetValue("height", 480));
    key.Close();
    play();
}

// a menu of items of which one is checked
ToolStripMenuItem[] group(ToolStripMenuItem top, string[] names, Action<int> set) {
    ToolStripMenuItem[] items= new ToolStripMenuItem[names.Length];
    for (int i= 0; i < names.Length; i++) {
        // n is a fresh copy on each pass; capturing i instead would give every item names.Length
        // once the loop ends.
        int n= i;
        items[i]= new ToolStripMenuItem(names[i], null, delegate { set(n); });
        top.DropDownItems.Add(items[i]);
    }
    menu.Items.Add(top);
    return items;
}

static void check(ToolStripMenuItem[] items, int n) {
    // An n outside the range leaves every item unchecked.
    for (int i= 0; i < items.Length; i++) { items[i].Checked= (i == n); }
}

public void set_level(int n) {
    comp.setlevel(n);
    check(levels, n);
}

public void set_cuda(int f) {
    comp.fcuda= f;
    cuda.Checked= (f != 0);
}

public void set_color(int c) {
    win.set_color(c);
    check(colors, c);
    show();
}

public void show() {
    // A minimized window has a zero size, so nothing is drawn.
    if (ClientSize.Width <= 0 || ClientSize.Height <= 0) { return; }
    win.copy_data(brd);
    win.redraw(ClientSize.Width, ClientSize.Height, menu.Height);
    Invalidate();
}

// the person's move
public void mouse_down(object sender, MouseEventArgs e) {
    // getpos returning 0 ends the click, and a take that returns 0 leaves the board as it was.
    if (brd.player != keyturn || win.getpos(e.X, e.Y) == 0) { return; }
    if (brd.take(win.X, win.Y) == 0) { return; }
    // mark sets xy before comp.study reads it, so study gets the person's square.
    mark(brd.xy2n(win.X, win.Y));
    comp.study(xy);
    play();
}

// the computer moves while it is its turn; a side that has no move passes
public void play() {
    win.msg= "";
    while (brd.gameover() == 0) {
        // After a pass it is the other side's turn: if that side is now keyturn, the computer is
        // the one that passed.
        if (brd.pass() != 0) { win.msg= (brd.player == keyturn ? "Computer" : "You") + " passed"; }
        if (brd.player == keyturn) { show(); return; }
        show();
        // Refresh paints the board at once, because think keeps the message loop busy until it
        // returns.
        Refresh();
        comp.think(ref xy);
        brd.take(xy);
        mark(xy);
    }
    // The sign is turned so that positive means the person is ahead: with keyturn 2 and a count of
    // -5, c is 5 and the message is "You won by 5 stones".
    int c= (keyturn == 1 ? brd.count() : -brd.count());
    win.msg= (c > 0 ? "You won by " + c + " stones" : (c < 0 ? "Computer won by " + -c + " stones" : "Draw game"));
    show();
}

void mark(int n) {
    // -1 for lastX and lastY means no square is marked when n is negative.
    xy= n; win.lastX= -1; win.lastY= -1;
    if (xy >= 0) { brd.n2xy(xy, ref win.lastX, ref win.lastY); }
}

public void new_game(object sender, EventArgs e) {
    brd.clean();
    mark(-1);
    play();
}

public void change_side(object sender, EventArgs e) {
    // Swaps 1 and 2; play then moves at once if the computer now has the turn.
    keyturn= 3 - keyturn;
    play();
}

// neuroth.dat and the registry keep the game and the settings
protected override void OnFormClosed(FormClosedEventArgs e) {
    comp.save(OthWin.datafile, ref xy, ref keyturn);
    RegistryKey key= Registry.CurrentUser.CreateSubKey("Software\\" + OthWin.regkey);
    key.SetValue("width", ClientSize.Width);
    key.SetValue("height", ClientSize.Height);
    // FindIndex gives -1 when no level item is checked.
    key.SetValue("level", Array.FindIndex(levels, item => item.Checked));
    key.SetValue("color", win.color);
    key.SetValue("cuda", comp.fcuda);
    key.Close();
    base.OnFormClosed(e);
}

// the program file's checksum update, writes neuroth.new
public void check_sum(object sender, EventArgs e) {
    // Both dialogs must be confirmed before the checksum is written.
    if (MessageBox.Show(Checksum.danger, OthWin.banner, MessageBoxButtons.OKCancel) != DialogResult.OK) { return; }
    if (MessageBox.Show(Checksum.complete, OthWin.banner, MessageBoxButtons.YesNo) != DialogResult.Yes) { return; }
    Checksum cs= new Checksum();
    cs.setsum(cs.checksum());
}

protected override void OnResize(EventArgs e) {
    base.OnResize(e);
    // OnResize can run before the constructor has set win.
    if (win != null) { show(); }
}

protected override void OnPaint(PaintEventArgs e) {
    if (win.img != null) { e.Graphics.DrawImage(win.img, 0, 0); }
}

/// <summary>
/// Left empty so the window is not cleared to its back color before OnPaint draws the image over
/// it.
/// </summary>
protected override void OnPaintBackground(PaintEventArgs e) {}

}
