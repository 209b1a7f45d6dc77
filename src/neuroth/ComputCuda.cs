// GPUに渡すニューロの重み (Neuro.cpu2cuda1)
unsafe struct NEURO_DATA
{
    public fixed float off1[192];
    public fixed float off2[256];
    public fixed float net23[256];
    public fixed float net12[49152];
    public fixed int rot[4096];
}

// GPUに渡す盤面 (Neuro.cpu2cuda2)
unsafe struct NEURO_INOUT
{
    public int size;
    public int mode;
    public fixed int data[64];
}

// GPU上のブロック
struct NEURO_CUDA
{
    public NEURO_DATA data;
    public NEURO_INOUT io;
}

// CUDAの思考ルーチン
partial class Comput
{
    /// <summary>
    /// Tries each of the 64 squares in turn: a square that take accepts is played, the board is
    /// copied to the GPU block and scored by Cuda.forward, then taken back; xy gets the
    /// best-scoring square and the result is 1, or 0 with xy unchanged when no score beat
    /// Neuro.minneuro.
    /// </summary>
    private unsafe int cudamain(ref int xy)
    {
        int x;
        float f;
        // The GPU block is allocated on the first call and reused after that, but the weights are
        // copied in again on every call.
        if (neuro_cuda == null) neuro_cuda = Cuda.malloc();
        neuro.cpu2cuda1(&neuro_cuda->data);
        maxf = Neuro.minneuro;
        for (x = 0; x < 64; x++)
        {
            if (brd.take(x) == 0) continue;
            // The board is copied after take, so the position scored is the one after the
            // candidate move.
            neuro.cpu2cuda2(&neuro_cuda->io, brd);
            f = Cuda.forward(neuro_cuda, x);
            brd.untake();
            if (f > maxf) {
                maxf = f; xy = x;
            }
        }
        if (maxf <= Neuro.minneuro) return 0; // パスしている
        return 1;
    }
}
