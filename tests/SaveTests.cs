/*
 * Checks that stored preferences round-trip through the save file and that a file that fails to
 * load is left untouched. Each test switches the process working folder to a new temporary one and
 * restores it in `finally`. The assembly attribute turns off parallel tests, since the working
 * folder and the loaded prefs are shared by every test in the process.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
    [Fact]
    public void ValuesSurviveSaveAndReloadFromTheEncryptedFile()
    {
        string old = Directory.GetCurrentDirectory();
        string dir = Directory.CreateTempSubdirectory("save").FullName;
        Directory.SetCurrentDirectory(dir);
        try
        {
            XenoPrefs.ReLoad();
            MyPlayerPrefs_CS.SetInt("Money", 1234);
            MyPlayerPrefs_CS.SetFloat("MusicVolume", 0.25f);
            MyPlayerPrefs_CS.SetString("Chip0", "a fairly long chip name that spans several cipher blocks");
            MyPlayerPrefs_CS.Save();

            string file = Path.Combine(XenoSaver.GetPath(), XenoSaver.GetFilename());
            // The key name must not appear as plain text, so the file is stored encrypted.
            Assert.DoesNotContain("Money", File.ReadAllText(file));

            XenoPrefs.ReLoad();
            Assert.Equal(1234, MyPlayerPrefs_CS.GetInt("Money"));
            Assert.Equal(0.25f, MyPlayerPrefs_CS.GetFloat("MusicVolume"));
            // A string longer than one cipher block checks that multi-block data decrypts whole.
            Assert.Equal("a fairly long chip name that spans several cipher blocks", MyPlayerPrefs_CS.GetString("Chip0"));
        }
        finally
        {
            Directory.SetCurrentDirectory(old);
        }
    }

    [Fact]
    public void ASaveFileThatCannotBeReadIsNotOverwrittenWithEmptyData()
    {
        string old = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("save").FullName);
        try
        {
            XenoPrefs.ReLoad();
            MyPlayerPrefs_CS.SetInt("Money", 1234);
            MyPlayerPrefs_CS.Save();
            string file = Path.Combine(XenoSaver.GetPath(), XenoSaver.GetFilename());
            string[] lines = File.ReadAllLines(file);
            // Replacing the second line breaks the saved data, so the file must have at least two
            // lines.
            lines[1] = "damaged";
            File.WriteAllLines(file, lines);
            string saved = File.ReadAllText(file);

            // Loading the broken file must fail loudly rather than yield empty prefs.
            Assert.ThrowsAny<Exception>(() => XenoPrefs.ReLoad());
            MyPlayerPrefs_CS.Save();

            // The later save leaves the file byte for byte as it was, so the unreadable data is
            // not lost.
            Assert.Equal(saved, File.ReadAllText(file));
        }
        finally
        {
            Directory.SetCurrentDirectory(old);
        }
    }
}
