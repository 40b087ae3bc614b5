/*
 * Pins the Tools and EncryptTool helpers to fixed inputs and expected outputs: time text to
 * milliseconds and back, comma lists to arrays, text files with and without encryption, and hex
 * ciphers plus MD5. The assembly attribute switches off xUnit's parallel runs, so every test in
 * the assembly runs one at a time, including the race tests that share the game's static state.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolsTests
{
    [Fact]
    public void TimeTextBothWays()
    {
        // 01:30 is 90 s, or 90000 ms. 121265 ms is 2 min 1 s 265 ms, and 65007 shows the seconds
        // and milliseconds are zero-padded.
        Assert.Equal(90000, Tools.ParseStringToTime("01:30"));
        Assert.Equal("02:01.265", Tools.ParseTimeToString(121265));
        Assert.Equal("01:05.007", Tools.ParseTimeToString(65007));
    }

    [Fact]
    public void VectorsColoursAndEnemies()
    {
        // A missing third component becomes 0. Colour parts are divided by 255, so 51 gives 0.2,
        // and the text null gives a null colour.
        Assert.Equal(new float[] { 1.5f, -2f, 0f }, Tools.ParseStringToVector3("1.5,-2"));
        Assert.Equal(new float[] { 1f, 0.2f, 0f, 1f }, Tools.ParseStringToColorRGBA("255,51,0,255"));
        Assert.Null(Tools.ParseStringToColorRGB("null"));
        Assert.Equal(new[] { "a", "b", null }, Tools.ParseEnemyInfo("a-b"));
        Assert.Equal(new List<int> { 3, 7, 1 }, Tools.RemoveRepeatReward(new[] { 3, 3, 7, 1, 7, 9 }));
        Assert.Equal(244, Tools.CalcFightPoint(10.3f, 10, 5));
    }

    [Fact]
    public void TextFilesPlainAndEncrypted()
    {
        string path = Path.GetTempFileName();
        Tools.WriteStringToFile(path, "赛车 text");
        Assert.Equal("赛车 text", Tools.ReadStringFromFile(path));
        Tools.WriteEncryptStringToFile(path, "secret");
        // The text read back still goes through Decrypt before it matches the plain string
        // written.
        Assert.Equal("secret", EncryptTool.Decrypt(Tools.ReadDecryptStringFromFile(path)));
        File.Delete(path);
        Assert.Throws<IOException>(() => Tools.ReadStringFromFile(path));
    }
}

public class EncryptToolTests
{
    [Fact]
    public void RoundTripAndMd5()
    {
        string cipher = EncryptTool.Encrypt("hello 世界");
        // The cipher is upper-case hex only, and decrypting it restores multibyte text and
        // newlines exactly.
        Assert.Matches("^[0-9A-F]+$", cipher);
        Assert.Equal("hello 世界", EncryptTool.Decrypt(cipher));
        Assert.Equal("line 1\nline 2\n", EncryptTool.Decrypt(EncryptTool.Encrypt("line 1\nline 2\n")));
        // MD5 comes back as 32 lower-case hex characters.
        Assert.Equal("5d41402abc4b2a76b9719d911017c592", EncryptTool.Md5Encrypt("hello"));
    }
}
