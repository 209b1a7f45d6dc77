// Stand-in for the CUDA device (the CUDA runtime and Neuroth's kernel): there is no GPU here.
// It allocates the NEURO_CUDA block in host memory, and values a position on the CPU from what
// Neuro.cpu2cuda1 (the weights) and Neuro.cpu2cuda2 (the board) put into it, by the rule of Neuro.forward.
using System;
using System.Runtime.InteropServices;

static unsafe class Cuda
{
    public static NEURO_CUDA* malloc()
    {
        // Host memory from AllocHGlobal, left unzeroed, where CUDA would give device memory.
        return (NEURO_CUDA*)Marshal.AllocHGlobal(sizeof(NEURO_CUDA)).ToPointer();
    }

    static float sigmo(float x)
    {
        return x < -6.0f ? 0.0f : (x > 6.0f ? 1.0f : 1.0f / (1.0f + (float)Math.Exp(x * -3.0f)));
    }

    // the value of the move xy on the board in io, for the player io->size
    public static float forward(NEURO_CUDA* cuda, int xy)
    {
        NEURO_DATA* d = &cuda->data;
        NEURO_INOUT* io = &cuda->io;
        int player = io->size, revp = 3 - player;
        float[] in1 = new float[192];
        float[] mid = new float[256];
        float sum = 0.0f, g;
        int seek, bp, p, j, k;

        in1[d->rot[xy * 65]] = 1.0f;
        for (p = 0; p < 64; p++) {
            if ((seek = d->rot[xy * 64 + p]) < 0) continue;
            bp = io->data[p];
            if ((bp & player) != 0) in1[seek + 64] = 1.0f;
            else if ((bp & revp) != 0) {
                in1[seek + 96] = 1.0f;
                if ((bp & 8) != 0) in1[seek + 160] = 1.0f;
            }
            else {
                in1[seek + 128] = 1.0f;
                if ((bp & 4) != 0) in1[seek + 32] = 1.0f;
            }
        }
        for (j = 0; j < 192; j++) {
            g = sigmo(d->off1[j] + in1[j]);
            for (k = 0; k < 256; k++) mid[k] += d->net12[j * 256 + k] * g;
        }
        for (k = 0; k < 256; k++) sum += d->net23[k] * sigmo(d->off2[k] + mid[k]);
        return sum;
    }
}
