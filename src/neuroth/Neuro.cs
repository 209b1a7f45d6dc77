/*
 * Scores a candidate move with a three-layer network: 192 binary inputs, 256 sigmoid hidden units
 * and one output. It also trains that network toward a target, searches move sequences by its
 * scores, and stores its weights in a four-byte decimal encoding. forward fills the syna buffers
 * that backanno then reuses for the weight changes, so both must run on one instance with no other
 * forward call in between. neuromain applies and undoes moves on the board it is given, so an
 * instance and its board must belong to one thread at a time.
 */
using System;
using System.Runtime.InteropServices;

// 1 output x 256 mid frames x 192 input x 49152
class Neuro
{
	public static float passneuro = 10.0f;
	public static float minneuro = -1e10f;
	
	/// <summary>
	/// Static count of positions scored by neuromain, shared by every instance and thread; Comput
	/// resets it and compares it with its minimum.
	/// </summary>
	public static int times = 0;

	float[] syna1;
	float[] syna2;
	float[] syna3;      /* Out data */
	float[] delta1;
	float[] delta2;
	float[] delta3;
	/// <summary>
	/// Input-to-hidden weights, one row of 256 per input: net12[j*256+k] links input j to hidden
	/// unit k.
	/// </summary>
	float[] net12;
	float[] net23;
	float[] off1;
	float[] off2;
	float[] off3;

	/// <summary>
	/// rot[base*64+square] gives an input slot from 0 to 31, or -1 for a square that is ignored.
	/// </summary>
	int[] rot;
    
    void float2char(byte[] sd, float x)
    {
        float i;
        int sdi;
        int t;
        float sc;
        sbyte sp;
        
        // Scales x to an integer of up to six digits with exponent sc; the first i where |x| <
        // 10^i gives sc = i - 6. For 0.5, i is 0 and sdi is 500000, stored as 50, 0, 0, -6. For
        // -0.25 the digits are -25, 0, 0, because integer division truncates toward zero and every
        // digit keeps the sign. Zero never passes the test, so it leaves at i = -99 with sdi 0.
        sdi = 1; sp = 100;
        for (i = -99; i <= 99; i++) {
            if (System.Math.Abs(x) >= System.Math.Pow(10.0, i)) continue;
            sdi = (int)(System.Math.Round(x / System.Math.Pow(10, sc = i - 6)));
            sp = (sbyte)sc; break;
        }
        
        sd[0] = (byte)(sdi /10000); 
        t = sdi /100; sd[1] = (byte)(t %100);
        
        sd[2] = (byte)(sdi - t*100);
        sd[3] = (byte)sp;
        
    }

    float char2float(byte[] sd)
    {
        sbyte sp;
        int sdi;
        // The bytes are read back as signed so negative digits return: 231 becomes -25, and
        // -250000 * 10^-6 gives -0.25.
        sdi = ((((sbyte)sd[0]) *100 + (sbyte)sd[1]) *100) +(sbyte)sd[2];
        sp = (sbyte)sd[3];

        if (sdi == 0) return 0.0f;
        else return (float)((System.Math.Pow(10,sp))*sdi);
    }

    void writedata(System.IO.FileStream fout, float[] data, int n)
    {
        float i;
        byte[] sd = new byte[4];
        int sdi;
        int t;
        float sc;
        sbyte sp;
        int r;

        for(r = 0;r<n;r++){
          sdi = 1; sp = 100;
          for(i=-99;i<=99;i++) {
              if(System.Math.Abs(data[r])>=System.Math.Pow(10.0,i)) continue;
              sdi = (int)(System.Math.Round(data[r]/System.Math.Pow(10, sc=i-6))); 
              sp = (sbyte)sc; break;
          }
          sd[0] = (byte)(sdi /10000); 
              t = sdi /100; sd[1] = (byte)(t %100);
          sd[2] = (byte)(sdi-t*100);
          sd[3] = (byte)sp;
          fout.Write(sd, 0, 4);          
        }
    }

    void readdata(System.IO.FileStream fin, float[] data, int n)
    {
        byte[] sd = new byte[4];
        int sdi;
        sbyte sp;
        int r;
        float data1;
        
        for (r = 0; r < n; r++)
        {
            fin.Read(sd, 0, 4);
          
            sdi = ((((sbyte)sd[0])*100 + (sbyte)sd[1])*100) +(sbyte)sd[2];
            sp = (sbyte)sd[3];
            if(sdi == 0) data1 = 0.0f;
            else data1 = (float)((System.Math.Pow(10,sp))*sdi);

            data[r] = data1;
        }
    }

    byte[] str2stream(string str)
    {
        byte[] result = new byte[str.Length];
        int i;
        
        for(i = 0; i < str.Length; i++) result[i] = (byte)str[i];        
        return result;
    }

    string stream2str(byte[] str)
    {
        string result = null;
        int i;
        
        for(i = 0; i < str.Length; i++) result += "" + (char)str[i];
        
        return result;
    }
    
    void init_rotate()
    {
        // Maps a normalized cell (row, column) to an input slot or -1. Only entries with row not
        // above column are read, because the loop below swaps the two when needed.
        int[] data1 ={
              0, 1, 2, 3, 4, 5, 6, 7,
              8, 9,10,11,12,13,-1,-1,
             14,15,16,17,18,-1,-1,-1,
             19,20,21,22,23,-1,-1,-1,
             24,-1,-1,-1,28,-1,-1,-1,
             25,-1,-1,-1,-1,29,-1,-1,
             26,-1,-1,-1,-1,-1,30,-1,
             27,-1,-1,-1,-1,-1,-1,31};
        int np,sp,i,j;
        int n,x,y;

        rot = new int[4096];
        
        for (sp = 0; sp < 64; sp++)
        {
            x = sp >> 3;
            y = sp & 7;
            for (np = 0; np < 64; np++)
            {
                i = np >> 3;
                j = np & 7;
                // Mirrors the board so that the base square's quadrant becomes the top-left one. A
                // base in the top-right quadrant mirrors columns, one in the bottom-left mirrors
                // rows, and one in the bottom-right mirrors both.
                if (x < 4)
                {
                    if (y >= 4) j = 7 - j;
                }
                else if (y < 4) i = 7 - i;
                else
                {
                    i = 7 - i; j = 7 - j;
                }
                // Folds across the diagonal, so cells that mirror each other about it share a
                // slot.
                if (i > j)
                {
                    n = i; i = j; j = n;
                }
                // For example, base 63 with square 63 maps to cell (0,0), slot 0; square 0 maps to
                // (7,7), slot 31.
                rot[sp*64+np] = data1[i*8+j];
            }
        }
        
    }
    
    int bp2n(int basepoint,int point)
    {
        return basepoint*64 +point;
    }

    int rotate(int basepoint,int point)
    {
        return rot[basepoint*64 + point];
    }
    
    float sigmo(float x)
    {
        // Logistic curve with slope factor 3, cut to exactly 0 or 1 beyond ±6, where the true
        // value is within 2e-8 of those limits.
        if (x < -6.0f) return 0.0f;
        else if (x > 6.0f) return 1.0f;
        else return (1.0f / (1.0f+(float)System.Math.Exp(x*-3.0f)));
    }
    
    float dsigmo(float y)
    {
        // 3y(1 - y) is the slope of sigmo expressed through its output y; y = 0.5 gives 0.75, and
        // values outside 0 to 1 give 0.
        if (y < 0.0f) return 0.0f;
        else if (y > 1.0f) return 0.0f;
        else return (1.0f - y) * (y * 3.0f);
    }
    
    float filter(float x, float lim)
    {
        // Clamps x to [-lim, lim]; filter(1.3, 1) gives 1.
        float hlim = -lim;
        if (x < hlim) return hlim;
        else if (x > lim) return lim;
        else return x;
    }
    
    public Neuro()
    {
        syna1 = new float[192];
        syna2 = new float[256];
        syna3 = new float[1];
        delta1 = new float[192];
        delta2 = new float[256];
        delta3 = new float[1];
        net12 = new float[192*256];
        net23 = new float[256];
        off1 = new float[192];
        off2 = new float[256];
        off3 = new float[1];

        init_rotate();
        // Initを参照
        init();
    }
    
    public void init()
    {
        int p, n;
        int i, j, k;

        System.DateTime dt = System.DateTime.Now;
        // Seed taken from the clock: at 10:20:30, p is 640, n is (20 + 640) * 64 = 42240, and the
        // seed is 42270. Objects created in the same second get the same weights.
        p = dt.Hour * 64; n = (dt.Minute+p)*64;
        System.Random rd = new System.Random(dt.Second + n);
    
        for(k = 0; k < 192; k++) {
            off1[k] = (float)(rd.NextDouble()*2.0 - 1.0);
        }
        for(j = 0; j < 256; j++) {
            off2[j] = (float)(rd.NextDouble()*2.0 - 1.0);
        }
        off3[0] = (float)(rd.NextDouble()*2.0 - 1.0);
        for(i = 0; i < 192*256; i++) {
            net12[i] = (float)(rd.NextDouble()*2.0 - 1.0);
        }
        for(j = 0; j < 256; j++) {
            net23[j] = (float)(rd.NextDouble()*2.0 - 1.0);
        }

    }
    
    // 重みだけを写す（スレッドごとに別のニューロで計算する）
    public void copy(Neuro src)
    {
        System.Array.Copy(src.net12, net12, 192*256);
        System.Array.Copy(src.net23, net23, 256);
        System.Array.Copy(src.off1, off1, 192);
        System.Array.Copy(src.off2, off2, 256);
        System.Array.Copy(src.off3, off3, 1);
    }
    
    public float forward(Board brd, int xy)
    {
        int player = brd.player;
        int revp = brd.revplayer;

        float sum;
        int seek;
        int bp, rpt;
        float x, g;
        int m, j, k;
        
        // まずは初期化
        System.Array.Clear(syna1, 0, 192);
        
        // xy*65 equals xy*64 + xy, which is the slot of the candidate square itself, always in 0
        // to 31.
        syna1[rot[xy*65]] = 1.0f;
        for (sum = 0.0f, rpt = 0; rpt < 64; rpt++) {
            seek = rot[xy*64+rpt];
            if (seek < 0) continue;
            bp = brd.realdata(rpt);
            // Inputs form six blocks of 32: the candidate at 0-31, own stones at 64-95, and
            // opponent stones at 96-127, with bit 8 also set at 160-191. Empty squares go to
            // 128-159, with bit 4 also set at 32-63.
            if ((bp & player) != 0) {
                syna1[seek+1*64] = 1.0f;
            }
            else if ((bp & revp) != 0) {
                syna1[seek+3*32] = 1.0f;
                if ((bp & 8) != 0) { // まだX先を取っていない        		
                    syna1[seek+5*32] = 1.0f;
                }
            }
            else {
                syna1[seek+2*64] = 1.0f;

                if ((bp & 4) != 0) { // まだX先に置いてない
                    syna1[seek+32] = 1.0f;                    
                }
            }
        }
        
        System.Array.Clear(syna2, 0, 256);

        for (j = 0; j < 192; j++) {
            // Inputs pass through the same curve as sigmo and are stored back, because backanno
            // uses these activations rather than the raw 0 or 1.
            x = off1[j] + syna1[j];
            g = (x < -6.0f ? 0.0f : (x > 6.0f ? 1.0f : 1.0f / ((float)(System.Math.Exp(x * -3.0f)) + 1.0f)));
            syna1[j] = g;
            for (k = 0; k < 256; k++) {
                syna2[k] += net12[j*256+k] * g;
            }
        }
        for (m = 0; m < 256; m++) {
            syna2[m] = sigmo(off2[m] + syna2[m]);
            sum += net23[m]*syna2[m];
        }
        syna3[0] = sigmo(off3[0] + sum);
        
        // Returns the output's weighted sum without off3 or the curve; syna3 keeps the curved
        // value for backanno.
        return sum;
    }

    public void backanno(Board brd, int xy, float teach)
    {
        forward(brd, xy);

        int j, k;
        int row;
        float wk_scale, wk_net12, wk_off1;
        byte sign;
        float wk_net23, wk_off2;
        float sm;

        // Error toward teach. If the output is already on the side of 0.5 that the error points
        // to, the curve's slope scales the error; otherwise a fixed 0.75 does. For teach 1 and
        // output 0.8: 0.2 * 0.48 = 0.096. For teach -1 and output 0.8: -1.8 * 0.75 = -1.35.
        if ((delta3[0] = teach - syna3[0]) > 0.0f) sign = 1;
        else sign = 0;
        
        if(((syna3[0] > 0.5f) ? 1:0) == (sign & 1)) {
		    delta3[0] *= (syna3[0]<0.0f ? 0.0f : (syna3[0] > 1.0f ? 0.0f : (1.0f - syna3[0]) * (syna3[0] * 3.0f)));
        }
	    else { delta3[0] *= 0.75f; }

	    /* learning */	      
	    off3[0] = filter((delta3[0] * 0.01f) + off3[0], 1.0f);

	    for (j = 0; j < 256; ) {
	        // The hidden error is taken through net23 before that weight is changed a few lines
	        // below.
	        delta2[j] = net23[j] * delta3[0];

	        if (((syna2[j] > 0.5f) ? 1:0)== ((delta2[j] > 0.0f ? 1:0))) {
                sm = syna2[j];
                delta2[j] *= (sm<0.0f ? 0.0f : (sm > 1.0f ? 0.0f : (1.0f - sm) * (sm * 3.0f)));
	        } else { delta2[j] *= 0.75f; }

	        wk_net23 = syna2[j] * (delta3[0] * 0.015f) + net23[j];
            net23[j] = filter(wk_net23, 1.0f);
            wk_off2 = delta2[j] * 0.01f + off2[j];
		    off2[j] = filter(wk_off2, 1.0f);
	        j++;
	    }
        row = 0;
        // Input errors are also scaled by 1/sqrt(256) = 1/16.
        wk_scale = (float)(1.0f / System.Math.Sqrt(256.0));
	    for(j=0;j<192;){
	        delta1[j]=0.0f;
	        for(k = 0; k < 256;) {
	            // Each weight is read for the error before it is updated in the same step.
	            delta1[j] += delta2[k] * net12[row + k];
	            wk_net12 = delta2[k] * 0.015f * syna1[j] + net12[row + k];
	            net12[row + k] = filter(wk_net12, 1.0f);
                k++; 
            }

	        if (((syna1[j] > 0.5f) ? 1:0)== ((delta1[j] > 0.0f ? 1:0))) {
              sm = syna1[j];
              delta1[j] *= (sm<0.0f ? 0.0f : (sm > 1.0f ? 0.0f : (1.0f - sm) * (sm * 3.0f)))*wk_scale;
        }
	        else { delta1[j] *= wk_scale; delta1[j] *= 0.75f; }
          		
            wk_off1 = delta1[j] * 0.01f + off1[j];
            off1[j] = filter(wk_off1, 1.0f);
            row += 256;
            j++;
        }

    }

    public float neuromain(Board brd, int nest)
    {
        int xy;
        
        float maxi = Neuro.minneuro;
        // Negamax over network scores: each legal move's score minus the best reply found nest
        // levels deeper. untake restores the board after every move.
        for(xy = 0; xy < 64; xy++) {
           if (brd.take(xy) != 0) {
              Neuro.times++;
              float max2 = forward(brd,xy);
              if (nest > 0) max2 -= neuromain(brd,nest-1);
              if (max2 > maxi) maxi = max2;
              brd.untake();
           }
        }
        // With no legal move, maxi stays at minneuro, so a pass scores -passneuro, which is -10.
        if(maxi <= Neuro.minneuro) maxi = -Neuro.passneuro;
        return maxi;
    }
// CUDA functions ////////////////////////////////////////
// initしたあとにGPUに転送する
    public unsafe void cpu2cuda1(NEURO_DATA* data)
    {
        int i, j;
        for (j = 0; j < 192; )
            data->off1[j] = off1[j++];
        for (i = 0; i < 256; ) {
            data->off2[i] = off2[i];
            data->net23[i] = net23[i];
            i++;
        }
        for (i = 0; i < 49152; )
            data->net12[i] = net12[i++];
        for (i = 0; i < 4096; )
            data->rot[i] = rot[i++];
    }
    public unsafe void cpu2cuda2(NEURO_INOUT* io , Board brd)
    {
        io->size = brd.player; 
        io->mode = 0;
        int i;

        for(i=0; i< 64;)
            io->data[i] = brd.realdata(i++);

    }
// 保存
    public int save(System.IO.FileStream data)
    {
        string wk_gain = "Neuroth End of Neuro Data\n";
        try
        { // ニューロのパラメータ保存

            // The order net12, net23, off1, off2, off3 must match load, and each value takes four
            // bytes. The closing text begins with Neuroth, which load checks.
            writedata(data, net12, 49152);
            writedata(data, net23, 256);
            writedata(data, off1, 192);
            writedata(data, off2, 256);
            writedata(data, off3, 1);
            data.Write(str2stream(wk_gain), 0, wk_gain.Length);

        }
        catch (System.SystemException)
        {
            return 0;
        }
        return 1;
    }

    // 読み込み
    public int load(System.IO.FileStream data)
    {
        int c;
        string wk_head = "Neuroth";
        byte[] wk_byte = new byte[wk_head.Length];
        try
        {
            // Skips the file header up to its first newline; reaching end of file there resets the
            // weights.
            while (true) 
            {
                c = data.ReadByte();
                if (c == '\n') break;
                if (c == -1) { init(); return 0; }
            }
            
            readdata(data, net12, 49152);
            readdata(data, net23, 256);
            readdata(data, off1, 192);
            readdata(data, off2, 256);
            readdata(data, off3, 1);

            // Reads seven bytes after the weights and requires them to spell Neuroth, the start of
            // the text that save writes; the stream is left right after them.
            data.Read(wk_byte, 0, wk_byte.Length);
        }
        catch (Exception)
        {  
            init(); return 0;
        }
        if (stream2str(wk_byte) != wk_head)
        {
            init(); return 0; // ここで指定した値と受け取ったものが違う場合
        }
        return 1;
    }

}
