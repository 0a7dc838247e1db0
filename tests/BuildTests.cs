using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Fact]
    public void SavedProgressOutlivesARestart()
    {
        var game = new Game();
        var saving = new GameObject("Saver").AddComponent<GlobalDataSaving>();
        saving.SaveMoney(250);
        saving.SaveLang("Rus");
        saving.SaveEnergy(-2);

        // The save file holds UTF-8 JSON written as hex pairs, two characters per byte.
        string hex = File.ReadAllText(Path.Combine(game.folder, "GrammarData.json"));
        var bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++) bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
        string json = Encoding.UTF8.GetString(bytes);
        // Money is stored shifted by the saved "offset", so the test reads the offset instead of
        // assuming it. For example, 250 with an offset of -7 is written as 243.
        int offset = int.Parse(Regex.Match(json, "\"offset\":(-?\\d+)").Groups[1].Value);
        Assert.Contains("\"money\":" + (250 + offset), json);

        // A new component on a new object reads the file, which acts as a restart. SaveEnergy(-2)
        // on the starting 5 leaves 3.
        var restarted = new GameObject("Saver").AddComponent<GlobalDataSaving>();
        Assert.Equal(250, restarted.ShowMoney());
        Assert.Equal("Rus", restarted.ShowLang());
        Assert.Equal(3, restarted.ShowEnergy());
    }
}
