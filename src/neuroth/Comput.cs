/*
 * Chooses the computer's move, trains the neural evaluator on a played move, and stores or
 * restores the weights together with board data. think selects a search by level and turn number.
 * Each search applies every legal move to brd, copies the resulting board into a child Comput,
 * evaluates the replies on that child's own thread and undoes the move. It then joins the threads
 * and keeps the best score, writing its square to xy. Children write their results into maxi or
 * maxf, and the parent reads these only after Join.
 */
using System;
using System.Threading;

// すべてのコンピュータの思考ルーチン
partial class Comput: IDisposable
{
    public static unsafe NEURO_CUDA* neuro_cuda;
    private int level;

    private int nest;
    private int mintimes;
    private Random rand;

    private Board brd;
    private Neuro neuro;
    public int fcuda;
    public int maxi;
    public float maxf;

    //======================================
    // 通常型の思考ルーチン 
    private int normthink(ref int xy)
    {
        int i, tk;
        int stime = 0; Board.times = 0;
        int[] hyoka = new int[64];
        Thread[] t = new Thread[64];
        Comput[] p_ptr = new Comput[64];
        Board[] brd_ptr = new Board[64];
        // Each pass searches at depth nest. If Board.times counted fewer than mintimes positions
        // and fewer than ten extra passes have run, nest grows by one and the pass repeats over
        // all moves.
        while (true)
        {
            for (i = 0; i < 64; i++)
            {
                hyoka[i] = Board.minpass; t[i] = null;
                // take returns 0 for an illegal square. Otherwise the move stays applied until
                // untake below, so the copy made next already contains it.
                if ((tk = brd.take(i)) == 0) continue;
                // Static value of the move: Board.normnum[i] - tk - 1, so normnum 10 with tk 3
                // gives 6.
                hyoka[i] = Board.normnum[i] - tk - 1;
                brd_ptr[i] = new Board(brd);
                p_ptr[i] = new Comput(brd_ptr[i]);
                // The child gets level, nest, mintimes and a copy of the weights; its Board is its
                // own, so worker threads never touch brd.
                p_ptr[i].set(this);

                Thread newthr = new Thread(new ThreadStart(p_ptr[i].normthink2));
                t[i] = newthr; newthr.Start();
                brd.untake();
            }
            maxi = Board.minpass;
            for (i = 0; i < 64; i++)
            {
                if (t[i] == null) continue;
                t[i].Join();
                // The child's best value is decremented before it is subtracted: hyoka 6 with a
                // child maxi of 5 gives 6 - 4 = 2. maxi stays Board.minpass only when no square
                // started a thread.
                if ((hyoka[i] -= --p_ptr[i].maxi) > maxi) {
                  maxi = hyoka[i]; xy = i;
                }
            }
            if (maxi == Board.minpass) break; // パスだね　「maxi<0」は間違い
            if ((Board.times < mintimes) && (stime++ < 10)) { nest++; continue; }
            break;
        }
        if (maxi == Board.minpass) return 0;
        return 1;
    }

    // ニューロの思考ルーチン
    private int neuromain(ref int xy)
    {
        int x, y;
        int stime = 0; Neuro.times = 0;
        float[] hyoka = new float[64];
        Thread[] t = new Thread[64];
        Comput[] p_ptr = new Comput[64];
        Board[] brd_ptr = new Board[64];
        while (true)
        {
            for (x = 0; x < 64; x++)
            {
                t[x] = null;
                if (brd.take(x) == 0) continue;
                // The network scores the position with the move applied, before the opponent's
                // replies are searched.
                hyoka[x] = neuro.forward(brd, x);
                brd_ptr[x] = new Board(brd);
                p_ptr[x] = new Comput(brd_ptr[x]);
                p_ptr[x].set(this);

                Thread newthr = new Thread(new ThreadStart(p_ptr[x].neuromain2));
                t[x] = newthr; newthr.Start();
                brd.untake();
            }
            maxf = Neuro.minneuro;
            for (y = 0; y < 64; y++)
            {
                if (t[y] == null) continue;
                t[y].Join();
                // Move value minus the opponent's best reply found by the child, e.g. 0.6 - 0.4 =
                // 0.2.
                if ((hyoka[y] -= p_ptr[y].maxf) > maxf) {
                    maxf = hyoka[y]; xy = y;
                }
            }
            if (maxf <= Neuro.minneuro) break;
            // Same deepening rule as normthink, measured by Neuro.times, which neuro.neuromain
            // raises once per position in every thread.
            if ((Neuro.times < mintimes) && ((stime++) < 10)) { nest++; continue; }
            return 1;
        }
        return 0; // パスしている
    }

    // 全探査思考ルーチン
    private int allthink(ref int xy)
    {
        int x, y;
        int[] hyoka = new int[64];
        Thread[] t = new Thread[64];
        Comput[] p_ptr = new Comput[64];
        Board[] brd_ptr = new Board[64];
        for (x = 0; x < 64; x++)
        {
            t[x] = null;
            if (brd.take(x) == 0) continue;
            brd_ptr[x] = new Board(brd);
            p_ptr[x] = new Comput(brd_ptr[x]);
            // These children share this object's Neuro instead of copying it; allthink2 only calls
            // brd.allthink.
            p_ptr[x].level = level;
            p_ptr[x].nest = nest;
            p_ptr[x].mintimes = mintimes;
            p_ptr[x].neuro = neuro;
            Thread newthr = new Thread(new ThreadStart(p_ptr[x].allthink2));
            t[x] = newthr; newthr.Start();
            brd.untake();
        }
        maxi = Board.minpass;
        for (y = 0; y < 64; y++)
        {
            if (t[y] == null) continue;
            t[y].Join();
            // The child's score is from the opponent's side, so its negation is this move's value.
            if ((hyoka[y] = -p_ptr[y].maxi) > maxi)
            {
                maxi = hyoka[y]; xy = y;
            }
        }
        if (maxi == Board.minpass) return 0;// パスしている
        return 1;
    }

    //=========================================Basic
    private void normthink2()
    {
        maxi = brd.normthink(nest);
    }

    private void allthink2() { maxi = brd.allthink(); }

    private void neuromain2()
    {
        maxf = neuro.neuromain(brd, nest);
    }

    public Comput(Board board)
    {
        // A fixed seed makes the random level-0 opening moves repeat from one run to the next.
        rand = new Random(0); //時間では不味い
        level = 1;
        mintimes = 0;
        nest = 0;
        maxi = Board.minpass;
        maxf = Neuro.minneuro;
        brd = board;
        // Neuro's constructor already fills random weights; in child objects, set then replaces
        // them with the parent's.
        neuro = new Neuro();
        neuro.init();        
        fcuda = 0;

    }// コンストラクタ

    private void ni()
    {
        brd = null;
        neuro = null;

    }

    public void set(Comput cp)
    {
        level = cp.level;
        nest = cp.nest;
        mintimes = cp.mintimes;
        neuro.copy(cp.neuro);        
    }

    //=========================================External
    //メイン（思考する）
    public int think(ref int xy)
    {
        int sp = 0; //着手可能場所カウンタ
        // xy ends on the last legal square, so a single legal move is returned without search, and
        // xy stays -1 on a pass.
        xy = -1;
        for (int i = 0; i < 64; i++)
        {
            if (brd.cantake(i) != 0)
            {
                xy = i; sp++;
            }
        }
        if (sp == 0) return 0; /* パスです */
        if (sp == 1) return 1; /* 一手 */
        switch (level)
        {
            case 0: // 通常の場合
                if (brd.turn < 2)
                { // とりあえず計算を楽にする最初の２手は乱数に任せる
                    // For example, with four legal squares and Next returning 2, the loop counts
                    // sp down to 1, 0, -1 and stops on the third legal square.
                    sp = rand.Next(sp); //rand.Next(sp)1ならxyは0、あるいはそれ以外
                    for (int j = 0; j < 64; j++)
                        if (brd.cantake(j) != 0) { if (--sp < 0) { xy = j; break; } }
                }
                else if (brd.turn <= 48) //  テス本で48が最後のターンになる              
                {
                    // The search's return value is ignored; think reports 1 with the chosen square
                    // in xy. After turn 48 the exhaustive allthink search is used instead.
                    nest = 4; mintimes = 50000; normthink(ref xy);
                }
                else return allthink(ref xy);
                break;
            case 1: // ニューロ簡単の場合
                if (brd.turn <= 48) // 先手後手のターンでニューロ計算を切り替える
                {
                    nest = 2; mintimes = 5000;
                    // A nonzero fcuda sends the same search to cudamain instead of the threaded
                    // neuromain.
                    if (fcuda != 0)
                        cudamain(ref xy);
                    else neuromain(ref xy);
                }
                else return allthink(ref xy);
                break;
            case 2: // ニューロ難しい
                // The hard level switches to allthink one turn earlier, after turn 47.
                if (brd.turn <= 47)
                {
                    nest = 3; mintimes = 10000;
                    if (fcuda != 0)
                        cudamain(ref xy);
                    else neuromain(ref xy);
                }
                else return allthink(ref xy);
                break;
        }
        return 1;
    }

    //学習
    public int study(int xy)
    {
        int i;
        if (level == 0) return 0;
        // xy must be the move just played on brd. It is undone so that each alternative is tried
        // from the same position, and it is replayed after the loop.
        brd.untake();
        for (i = 0; i < 64; i++)
        {
            if (i == xy) continue;
            if (brd.take(i) == 0) continue;
            // Every other legal move is trained toward -1, and the played move toward +1 once per
            // alternative, so with five legal moves the played move is trained four times.
            neuro.backanno(brd, i, -1.0f);
            brd.untake();
            brd.take(xy);
            neuro.backanno(brd, xy, +1.0f);
            brd.untake();
        }
        brd.take(xy);

        return (1);
    }

    /// <summary>
    /// Out-of-range levels fall back to 1, so setlevel(5) gives level 1.
    /// </summary>
    public void setlevel(int _level) { level = (((_level >= 0) && (_level <= 2)) ? _level : 1); }

    public int save(string filename)
    {
        int xy, keyturn;
        xy = 0; keyturn = 0;
        return save(filename, ref xy, ref keyturn);
    }

    //　保存（保存ファイル変更にかかわる）
    public int save(string filename, ref int xy, ref int keyturn)
    {
        System.IO.FileStream file = null;
        int rst = 0;
        string wk_head = "Neuroth Neuro Data Copyright (c) 1994-2011 Jane Doe v.v.v\x1a\n";
        try
        {
            // The header is written one byte per character and ends in a newline, the point up to
            // which Neuro.load skips. Board data are saved only after the weights succeed, and the
            // early return still closes the file in finally.
            file = new System.IO.FileStream(filename, System.IO.FileMode.Create);
            // ヘッダの書き込み
            file.Write(brd.str2stream(wk_head), 0, wk_head.Length);

            // ニューロと盤面データの保存
            if (! (neuro.save(file) != 0 && brd.save(file, ref xy, ref keyturn) != 0))
            {
                return 0;
            }
            rst = 1;
        }
        catch (System.Exception)
        {
            rst = 0;
        }
        finally
        {
            if (file != null) file.Close();
        }
        return rst;
    }
    public int load(string filename)
    {
        int xy, keyturn;
        xy = 0; keyturn = 0;
        return load(filename, ref xy, ref keyturn);
    }

    public int load(string filename, ref int xy, ref int keyturn)
    {
        System.IO.FileStream file = null;
        int rst = 0;
        xy = -1;
        keyturn = 1;

        try
        {
            file = new System.IO.FileStream(filename, System.IO.FileMode.Open);

            // The weights alone take 49857 values at 4 bytes each, 199428 bytes, so a file under
            // 10000 bytes cannot hold them and fresh random weights are used.
            if (file.Length < 10000)
            { // 学習データを読み込まない場合
                this.neuro.init(); return 0;
            }

            if ((rst = neuro.load(file)) != 0) // ニューロの重みを読み込んだ
            {
                // Board data are read only after the weights have loaded. A board failure restores
                // the xy and keyturn defaults, while rst still reports the weights as loaded.
                if (brd.load(file, ref xy, ref keyturn) == 0) { xy = -1; keyturn = 1; }
            }
        }
        catch (System.Exception)
        {
            // An exception replaces any partly read weights with new random ones.
            this.neuro.init();
        }
        finally
        {
            if (file != null) file.Close();
        }
        return rst;
    }

    protected virtual void Dispose(bool b)
    {
        if (b)
        {
            brd = null;
            neuro = null;
        }
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
