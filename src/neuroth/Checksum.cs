/*
 * Checks and updates a checksum of the program file neuroth.exe against a decimal key held in this
 * class. checksum sums the file's bytes, subtracts the key's character codes, and returns 0 when
 * the result equals the number in the key's first 16 digits; otherwise it returns the result.
 * setsum takes such a total and writes neuroth.new, a copy of the file in which the key's first 16
 * digits, stored as UTF-16, are replaced by that total in 16 digits.
 */
using System;
using System.Runtime.InteropServices;

class Checksum
{
    /// <summary>
    /// Unmanaged ANSI copy of the key; the constructor turns it into the managed sumstring that
    /// both methods read.
    /// </summary>
    private static unsafe sbyte* sumkey = (sbyte*)Marshal.StringToHGlobalAnsi("15891185795660594409583617090").ToPointer();
    private string sumstring;

    public static string progfile = "neuroth.exe";
    public static string complete = "Up Data The Neuroth Program File, OK?";
    public static string danger = "Do you correct note? \n If you are not understand for program structure, Don't execute it.";

    public unsafe Checksum()
    {
        sumstring = new string(sumkey);
    }

    public uint checksum()
    {
        uint sum = 0;
        int i;
        System.IO.FileStream file = null;

        try
        {
            // プログラムに対するCheck Sum
            file = new System.IO.FileStream(progfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            while (true)
            {
                int c = file.ReadByte();
                if (c == -1) break;
                // A byte above 0x80 adds one less than its value, so 0x90 adds 0x8F while 0x80
                // adds 0x80. If the file is missing or a read fails, the sum counted so far is
                // kept and is still compared below.
                if (c > 0x80) sum--;
                sum += (uint)c;
            }
        } 
        catch(System.Exception) {}
        finally {
            if (file != null) file.Close();
        }

        // Only the first 16 characters are parsed as the target, but every character of the key is
        // subtracted; uint and ulong compare by value here.
        ulong wk_sumstring = ulong.Parse(sumstring.Substring(0, 16));
        // キー文字列に対するCheck Sum
        for (i = 0; i < sumstring.Length; i++) 
            sum -= sumstring[i];
        return (sum == wk_sumstring ? 0 : sum);
    }

    public int setsum(uint sum)
    {
        int c1, c2;
        System.IO.FileStream fpi = null; 
        System.IO.FileStream fpo = null; 
        string wk_stringbuff = null;
        int i, j;
        // Zero is what checksum returns on a match, so there is nothing to rewrite.
        if(sum == 0) 
        {
            System.Console.WriteLine("Check sum is OK! Not needs to update.");
            return 0;
        }
        // Zero-padded to 16 digits so the new text is as long as the old: 1234 becomes
        // 0000000000001234, which is 32 bytes in UTF-16, like key.
        string sumstring2 = sum.ToString("d16");
        // 文字列はUTF-16でプログラムに格納されている
        byte[] key = System.Text.Encoding.Unicode.GetBytes(sumstring.Substring(0, 16)), key2 = System.Text.Encoding.Unicode.GetBytes(sumstring2);

        try
        {
                        
            fpi = new System.IO.FileStream(Checksum.progfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            fpo = new System.IO.FileStream("neuroth.new", System.IO.FileMode.Create);

            while (true)
            {
                c1 = fpi.ReadByte();
                if (c1 == -1) break;

                if (c1 != key[0]) { fpo.WriteByte((byte)c1); }
                else
                {
                    // A first-byte match buffers the following bytes until one differs. An
                    // incomplete match is written back unchanged, including the byte that broke
                    // it, and scanning resumes after that byte.
                    wk_stringbuff = "" + (char)c1;
                    for (c2 = 1; c2 < key.Length; c2++)
                    {
                        c1 = fpi.ReadByte();
                        wk_stringbuff += (char)c1;
                        if (c1 != key[c2]) break;
                    }
                    if (c2 < key.Length)
                    {
                        for (j = 0; j < wk_stringbuff.Length; j++)
                        {
                            fpo.WriteByte((byte)wk_stringbuff[j]);
                        }
                    }
                    // Only a complete 32-byte match is replaced by the new digits, so file length
                    // is unchanged.
                    if (c2 == key.Length)
                    { // 検索文字列と一致した場合
                        for (i = 0; i < key2.Length; i++)
                        {
                            fpo.WriteByte(key2[i]);
                        }
                    }
                }
            }
        }
        catch (System.Exception)
        {
            System.Console.WriteLine("Program is not found or cannot be accessed.");
            return 1;
        }
        finally
        {
            if (fpi != null) fpi.Close();
            if (fpo != null) fpo.Close();
        }

        System.Console.WriteLine("Checksum updated. OLDSUM=" + sumstring + " NEWSUM=" + sumstring2 + ".");

        return 0;
    }
}
