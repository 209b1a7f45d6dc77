using System;
using System.Drawing;
using System.Windows.Forms;

//////// MainWin
// the main window: the start, the menus, the board of OthWin and the game

class MainWin: Form {
public Board brd;
public Comput comp;
public OthWin win;
public MenuStrip menu;
public int keyturn= 1, xy= -1;

[STAThread]
static void Main() {
    Application.Run(new MainWin());
}

public MainWin() {
    brd= new Board();
    comp= new Comput(brd);
    win= new OthWin();
    menu= new MenuStrip();
    ToolStripMenuItem game= new ToolStripMenuItem("&Game");
    game.DropDownItems.Add("&New Game", null, new_game);
    game.DropDownItems.Add("&Change Side", null, change_side);
    game.DropDownItems.Add("E&xit", null, delegate { Close(); });
    menu.Items.Add(game);
    MouseDown+= mouse_down;
    Controls.Add(menu);
    MainMenuStrip= menu;
    Text= OthWin.banner;
    win.set_color(0);
    ClientSize= new Size(640, 480);
    show();
}

public void show() {
    if (ClientSize.Width <= 0 || ClientSize.Height <= 0) { return; }
    win.copy_data(brd);
    win.redraw(ClientSize.Width, ClientSize.Height, menu.Height);
    Invalidate();
}

// the person's move
public void mouse_down(object sender, MouseEventArgs e) {
    if (brd.player != keyturn || win.getpos(e.X, e.Y) == 0) { return; }
    if (brd.take(win.X, win.Y) == 0) { return; }
    mark(brd.xy2n(win.X, win.Y));
    comp.study(xy);
    play();
}

// the computer moves while it is its turn; a side that has no move passes
public void play() {
    win.msg= "";
    while (brd.gameover() == 0) {
        if (brd.pass() != 0) { win.msg= (brd.player == keyturn ? "Computer" : "You") + " passed"; }
        if (brd.player == keyturn) { show(); return; }
        show();
        Refresh();
        comp.think(ref xy);
        brd.take(xy);
        mark(xy);
    }
    int c= (keyturn == 1 ? brd.count() : -brd.count());
    win.msg= (c > 0 ? "You won by " + c + " stones" : (c < 0 ? "Computer won by " + -c + " stones" : "Draw game"));
    show();
}

void mark(int n) {
    xy= n;
    brd.n2xy(xy, ref win.lastX, ref win.lastY);
}

public void new_game(object sender, EventArgs e) {
    brd.clean();
    xy= -1; win.lastX= -1; win.lastY= -1;
    play();
}

public void change_side(object sender, EventArgs e) {
    keyturn= 3 - keyturn;
    play();
}

protected override void OnResize(EventArgs e) {
    base.OnResize(e);
    if (win != null) { show(); }
}

protected override void OnPaint(PaintEventArgs e) {
    if (win.img != null) { e.Graphics.DrawImage(win.img, 0, 0); }
}

protected override void OnPaintBackground(PaintEventArgs e) {}

}
