/*
 * Checks that setsum writes a neuroth.new whose checksum comes out 0, using a copy of the test
 * assembly named Checksum.progfile in a temp directory.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class ChecksumTests
{
    [Fact]
    public void setsum_writes_neuroth_new_whose_checksum_is_0()
    {
        string dir = Path.Combine(Path.GetTempPath(), "neuroth-checksum"), cwd = Environment.CurrentDirectory;
        Directory.CreateDirectory(dir);
        File.Copy(typeof(Checksum).Assembly.Location, Path.Combine(dir, Checksum.progfile), true);
        // Both file names are relative, so the working directory moves to the copy and is put back
        // in finally.
        Environment.CurrentDirectory = dir;
        try
        {
            var sum = new Checksum();
            Assert.Equal(0, sum.setsum(sum.checksum()));
            File.Copy("neuroth.new", Checksum.progfile, true);
            var updated = Assembly.Load(File.ReadAllBytes(Checksum.progfile)).GetType("Checksum");
            Assert.Equal(0u, updated.GetMethod("checksum").Invoke(Activator.CreateInstance(updated), null));
        }
        finally
        {
            Environment.CurrentDirectory = cwd;
        }
    }
}
