/*
 * Renders an 8×8 Othello board and its stones into an off-screen bitmap, and maps mouse
 * coordinates back to board squares. When the window is wider than it is tall, resize tilts the
 * board with a rotation and a depth scale to give it perspective; otherwise it lays out a flat
 * square grid. Both redraw and getpos read the 9×9 corner grid that resize builds. set_color must
 * run before the first redraw, because it creates the brushes and pens used for painting. redraw
 * also paints the pieces in the shared static data array, filled by copy_data, and an optional
 * centred message box.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

//////// OthWin
// draw a othello board and the materials

class OthWin{
/// <summary>
/// Shared by all instances: 1 draws a black stone, 2 a white one, and any other value leaves the
/// square empty.
/// </summary>
public static int[,] data = new int[8, 8];
private Graphics g = null;
private Brush @base, backblack;
/// <summary>
/// Black and white stone shades, from the most transparent (alpha 96) to the most opaque (alpha
/// 192).
/// </summary>
private Brush[] b= new Brush[4];
private Brush[] w= new Brush[4];
private Pen light, dark;
public Image img;
private int[,] x= new int[9, 9];
private int[,] y= new int[9, 9];
/// <summary>
/// Top-left corner and size of the bounding box for the stone in each cell.
/// </summary>
private int[,] cx= new int[9, 9]; //stone position
private int[,] cy= new int[9, 9];
private int[,] cw= new int[9, 9];
private int[,] ch= new int[9, 9];
private double[,] rot= new double[3, 3];
/// <summary>
/// W and H are the board's drawing width and height; M is the vertical offset that places the board
/// below the menu.
/// </summary>
private int W= 0, H= 0, M= 0;
private Thread drawing;
public string msg= "";
public int wait= 0;

public static string regkey= "Neuroth v.v.v";
public static string banner= "Neuroth "+"Copyright (c) 1994-2011 Sample Author";
public static string usage=
    " Neuroth is a free software. You can copy and distribute Neuroth on your own responsible."+
    " However, you can not distribute Neuroth for payment."+
    " Developer disclaim all the responsibility for Neuroth, even if it is any case.\n"+
    " Neuroth saves its own data into two files when exiting it."+
    " The file named 'neuroth.dat' in execution folder includes the neural network data."+
    " And the registory file of Windows is also updated to save window size and checked menu.\n"+
    " Neuroth is Reversi Game, like a OTHELLO Game, to face a computer."+
    " The computer has a learning system of a neural networks to learn your strategy.\n"+
    " I hope you enjoy Neuroth, and feel free to contact me.\n\n"+
    " Sample Author  ( author@mail.example )";
public static string datafile= "neuroth.dat";
public int color= 0;
public int X= -1, Y= -1;
public int lastX= -1, lastY= -1;

/// <summary>
/// Builds a rotation about the horizontal axis by acos(H/W), so a wider window gives a steeper
/// tilt.
/// </summary>
void set_rot(){
    double deg= Math.Acos((double)H / W);
    rot[0, 0]= 1.0;
    rot[0, 1]= 0.0;
    rot[0, 2]= 0.0;
    rot[1, 0]= 0.0;
    rot[2, 0]= 0.0;
    rot[1, 1]= Math.Cos(deg);
    rot[1, 2]= Math.Sin(deg);
    rot[2, 1]= -Math.Sin(deg);
    rot[2, 2]= Math.Cos(deg);
}

/// <summary>
/// Multiplies bef by the transpose of rot, then shrinks x and y by (2 - sqrt(z + 1)). That factor
/// is 1 at z = 0 and gets smaller as the point rises, which narrows the far edge.
/// </summary>
void rotate(double[] bef, double[] aft) {
    aft[0]= rot[0, 0] * bef[0] + rot[1, 0] * bef[1] + rot[2, 0] * bef[2];
    aft[1]= rot[0, 1] * bef[0] + rot[1, 1] * bef[1] + rot[2, 1] * bef[2];
    aft[2]= rot[0, 2] * bef[0] + rot[1, 2] * bef[1] + rot[2, 2] * bef[2];
    aft[0]= (2.0 - Math.Sqrt(aft[2] + 1.0)) * aft[0];
    aft[1]= (2.0 - Math.Sqrt(aft[2] + 1.0)) * aft[1];
}

/// <summary>
/// Fills x and y with the corner grid, then derives every stone box from it.
/// </summary>
void resize() {
    set_rot();
    int i, j;
    if (W > H) {
        double[] bef= new double[3], aft= new double[3];
        double len;
        // len is the projected height of the far edge (j = 8); it is used to stretch the board's
        // depth to exactly H pixels.
        bef[0]= 0.0; bef[1]= 1.0; bef[2]= 0.0;
        rotate(bef, aft);
        len= aft[1];
        for (i= 0; i <= 8; i++){
            for (j= 0; j <= 8; j++){
                bef[0]= i * 0.125 - 0.5; bef[1]= j * 0.125; bef[2]= 0.0;
                rotate(bef, aft);
                x[i, j]= (int)((aft[0] + 0.5) * W);
                // j = 0 projects to y = H + M, the bottom; j = 8 projects to y = M, the top.
                y[i, j]= (int)((len - aft[1]) * H / len + M);
            }
        }
    } else {
        // In the flat layout the board is made square, so for a 400-pixel-wide window each cell is
        // 50×50.
        H= W;
        for (i= 0; i <= 8; i++){
            for (j= 0; j <= 8; j++){
                x[i, j]= W * i / 8;
                y[i, j]= H * (8 - j) / 8 + M;
            }
        }
    }
    for (j= 0; j <= 7; j++){
        for (i= 0; i < 8; i++){
            cx[j, i]= (x[j, i + 1] + x[j, i]) / 2;
            cy[j, i]= y[j + 1, i + 1];
            // Adds the left-edge x values and subtracts the right-edge ones, giving about minus
            // twice the cell width. Scaling by 0.45 makes the stone about 90% of the cell. For a
            // flat 100-pixel cell this gives |0 - 200| × 0.45 = 90.
            int wdt= x[j, i] - x[j + 1, i] - x[j + 1, i + 1];
            cw[j, i]= (int)(Math.Abs(x[j, i + 1] + wdt) * 0.45);
            int hgt= y[j, i] - y[j + 1, i + 1] - y[j, i + 1];
            ch[j, i]= (int)(Math.Abs(y[j + 1, i] + hgt) * 0.45);
            // Moves the box right and down by 1/20 of its size, which roughly centres a 90% stone
            // within its cell.
            int x_adj= cw[j, i] / 20;
            cx[j, i]+= x_adj;
            int y_adj= ch[j, i] / 20;
            cy[j, i]+= y_adj;
        }
    }
}

public OthWin() {
    img= null;
}

/// <summary>
/// Sets X and Y to the cell under the mouse and returns 1, or resets both to -1 and returns 0.
/// </summary>
public int getpos(int mx, int my) {
    Y= -1; X= -1;
    int i;
    double ry;
    // Row lines get higher on screen as the index grows, so the first row whose top edge is at or
    // above my is the row under the cursor.
    for (i= 0; i < 8; i++) {
        if (y[0, i + 1] <= my) { break; }
    }
    if (i < 8) { Y= i; } else { return 0; }
    ry= y[0, Y + 1] - y[0, Y];
    // ry is the slope (dx per dy) of the board's left edge in that row. It is used to reject
    // clicks to the left of the tilted edge.
    ry= (x[0, Y + 1] - x[0, Y]) / ry;
    if ((int)(x[0, Y] - y[0, Y] * ry + my * ry) > mx) {
        Y= -1; X= -1; return 0;
    }
    int j; double rx;
    j= 0;
    // Counts the column lines that lie left of mx at height my. The first line at or to the right
    // of mx ends the search, and the count becomes the column. If no line qualifies, the click is
    // right of the board.
    for (i= 1; i < 9; i++) {
        rx= y[i, Y + 1] - y[i, Y];
        rx= (x[i, Y + 1] - x[i, Y]) / rx;
        if ((int)(x[i, Y] - y[i, Y] * rx + my * rx) >= mx) { break; }
        j++;
    }
    if (i < 9) { X= j; }
    if ((X != -1) && (Y != -1)) { return 1; }
    Y= -1; X= -1;
    return 0;
}

public void copy_data(Board brd) {
    int i, j;
    for (i= 0; i < 8; i++) {
        for (j= 0; j < 8; j++) {
            data[i, j]= brd.data(i, j);
        }
    }
}

/// <summary>
/// Redraws the whole board image for the given window size, replacing img.
/// </summary>
public void redraw(int win_w, int win_h, int menu_h) {
    // Polls every 100 ms until the wait flag from another redraw returns to 0.
    if(wait!= 0){
        while(wait!= 0){ Thread.Sleep(100); }
    }
    wait= 1;
    W= win_w;
    H= win_h - menu_h;
    M= menu_h + 1;
    if (this.img != null) { this.img.Dispose(); }
    // The bitmap is created before resize may shrink H to W, so in the flat layout the image can
    // be taller than the board.
    Image img= new Bitmap(W, M + H);
    this.img= img;
    g= Graphics.FromImage(img);
    g.FillRectangle(backblack, 0, 0, img.Width, img.Height);

    resize();

    int i, j, k;
    for (i= 0; i < 8; i++) {
        for (j= 0; j < 8; j++) {
            PointF[] polygon = new PointF[4];
            polygon[0]= new PointF(x[i, j], y[i, j]);
            polygon[1]= new PointF(x[i + 1, j], y[i + 1, j]);
            polygon[2]= new PointF(x[i + 1, j + 1], y[i + 1, j + 1]);
            polygon[3]= new PointF(x[i, j + 1], y[i, j + 1]);
            PointF[] polygon2 = new PointF[4];
            // The dark outline is offset one pixel down-right and the light one is drawn in place,
            // which gives each cell a bevel.
            polygon2[0]= new PointF(x[i, j] + 1, y[i, j] + 1);
            polygon2[1]= new PointF(x[i + 1, j] + 1, y[i + 1, j] + 1);
            polygon2[2]= new PointF(x[i + 1, j + 1] + 1, y[i + 1, j + 1] + 1);
            polygon2[3]= new PointF(x[i, j + 1] + 1, y[i, j + 1] + 1);
            PointF[] polygon3 = new PointF[4];
            polygon3[0]= new PointF(x[i, j], y[i, j]);
            polygon3[1]= new PointF(x[i + 1, j], y[i + 1, j]);
            polygon3[2]= new PointF(x[i + 1, j + 1], y[i + 1, j + 1]);
            polygon3[3]= new PointF(x[i, j + 1], y[i, j + 1]);
            g.FillPolygon(@base, polygon);
            g.DrawPolygon(dark, polygon2);
            g.DrawPolygon(light, polygon3);
            k= 0;
            // The last move is highlighted by moving its stone up to the next, more opaque, set of
            // shades.
            if ((i == lastX) && (j == lastY)) { k= 1; }
            switch (data[i, j]) {
                case 1:
                    // Three nested ellipses, each smaller and more opaque than the last, give a
                    // shaded stone. Normal stones use shades 0–2 and the highlighted stone uses
                    // 1–3.
                    g.FillEllipse(b[k ], cx[i, j], cy[i, j],
                                  cw[i, j], ch[i, j]);
                    k++;
                    g.FillEllipse(b[k ], cx[i, j] + 1, cy[i, j] + 1,
                                  cw[i, j] - 2, ch[i, j] - 2);
                    g.FillEllipse(b[k + 1], cx[i, j] + 1, cy[i, j] + 1,
                                  cw[i, j] - 3, ch[i, j] - 3);
                break;
                case 2:
                    g.FillEllipse(w[k ], cx[i, j], cy[i, j],
                                  cw[i, j], ch[i, j]);
                    k++;
                    g.FillEllipse(w[k ], cx[i, j] + 1, cy[i, j] + 1,
                                  cw[i, j] - 2, ch[i, j] - 2);
                    g.FillEllipse(w[k + 1], cx[i, j] + 1, cy[i, j] + 1,
                                  cw[i, j] - 3, ch[i, j] - 3);
                break;
            }
        }
    }
    if (msg != "") {
        // The font size scales with the width: W = 640 gives 640/64 + 8 = 18.
        Font fn = new Font("Arial Narrow", W / 64 + 8);
        float wdt= g.MeasureString(msg, fn).Width;
        float hgt= g.MeasureString(msg, fn).Height;
        float sx= (W - wdt) * 0.5f;
        float sy= (H - hgt) * 0.5f + M;
        float bhgt= hgt + 20;
        float bwdt= wdt + 20;
        g.FillRectangle(@base, sx - 10, sy - 10, bwdt, bhgt);
        g.DrawRectangle(dark, sx - 9, sy - 9, bwdt, bhgt);
        g.DrawRectangle(light, sx - 11, sy - 11, bwdt, bhgt);
        RectangleF rect2= new RectangleF(sx, sy, wdt, hgt);
        RectangleF rect1= new RectangleF(sx + 1, sy + 1, wdt, hgt);
        // The black copy, offset one pixel, acts as a drop shadow under the white text.
        g.DrawString(msg, fn, Brushes.Black, rect1);
        g.DrawString(msg, fn, Brushes.White, rect2);
    }
    wait= 0;
}

/// <summary>
/// Values 0–3 select a blue, red, green or yellow board tint. Any other value keeps the earlier
/// board brushes, but the stone brushes are still rebuilt.
/// </summary>
public void set_color(int c) {
    color= c;
    if (c == 0) {
        Color cc;
        cc= Color.FromArgb(192, 128, 128, 255);
        @base= new SolidBrush(cc);
        cc= Color.FromArgb(224, 192, 192, 255);
        light= new Pen(cc, 2);
        cc= Color.FromArgb(128, 64, 64, 128);
        dark= new Pen(cc, 2);
    }
    if (c == 1) {
        Color cc;
        cc= Color.FromArgb(192, 255, 128, 128);
        @base= new SolidBrush(cc);
        cc= Color.FromArgb(224, 255, 192, 192);
        light= new Pen(cc, 2);
        cc= Color.FromArgb(128, 128, 64, 64);
        dark= new Pen(cc, 2);
    }
    if (c == 2) {
        Color cc;
        cc= Color.FromArgb(192, 128, 255, 128);
        @base= new SolidBrush(cc);
        cc= Color.FromArgb(224, 192, 255, 192);
        light= new Pen(cc, 2);
        cc= Color.FromArgb(128, 64, 128, 64);
        dark= new Pen(cc, 2);
    }
    if (c == 3) {
        Color cc;
        cc= Color.FromArgb(192, 255, 255, 128);
        @base= new SolidBrush(cc);
        cc= Color.FromArgb(224, 255, 255, 192);
        light= new Pen(cc, 2);
        cc= Color.FromArgb(128, 128, 128, 64);
        dark= new Pen(cc, 2);
    }
    Color c0;
    c0= Color.FromArgb(255, 0, 0, 0);
    backblack= new SolidBrush(c0);
    Color b0;
    b0= Color.FromArgb(096, 0, 0, 0);
    b[0]= new SolidBrush(b0);
    Color b1;
    b1= Color.FromArgb(128, 0, 0, 0);
    b[1]= new SolidBrush(b1);
    Color b2;
    b2= Color.FromArgb(160, 0, 0, 0);
    b[2]= new SolidBrush(b2);
    Color b3;
    b3= Color.FromArgb(192, 0, 0, 0);
    b[3]= new SolidBrush(b3);
    Color wcolor;
    wcolor= Color.FromArgb(096, 255, 255, 255);
    w[0]= new SolidBrush(wcolor);
    wcolor= Color.FromArgb(128, 255, 255, 255);
    w[1]= new SolidBrush(wcolor);
    wcolor= Color.FromArgb(160, 255, 255, 255);
    w[2]= new SolidBrush(wcolor);
    wcolor= Color.FromArgb(192, 255, 255, 255);
    w[3]= new SolidBrush(wcolor);
}

}
