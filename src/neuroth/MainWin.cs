using System;
using System.Drawing;
using System.Windows.Forms;

//////// MainWin
// the main window: the start, the menus and the board of OthWin

class MainWin: Form {
public Board brd;
public Comput comp;
public OthWin win;
public MenuStrip menu;

[STAThread]
static void Main() {
    Application.Run(new MainWin());
}

public MainWin() {
    brd= new Board();
    comp= new Comput(brd);
    win= new OthWin();
    menu= new MenuStrip();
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

protected override void OnResize(EventArgs e) {
    base.OnResize(e);
    if (win != null) { show(); }
}

protected override void OnPaint(PaintEventArgs e) {
    if (win.img != null) { e.Graphics.DrawImage(win.img, 0, 0); }
}

protected override void OnPaintBackground(PaintEventArgs e) {}

}
