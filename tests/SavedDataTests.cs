/*
 * Saves settings, a high score and a status counter through one Configurables, restarts, and reads
 * them back into a fresh instance, then merges achievement levels from server detail strings. The
 * other tests build analytics packets with PacketManager and parse them as JSON, checking the
 * header, the escaping of quoted values and the limit on parameter pairs. The last test runs a
 * SimpleJSON parse through the harness.
 */
using System;
using DaldaTra;
using Newtonsoft.Json.Linq;
using Xunit;

public class SavedDataTests
{
    [Fact]
    public void ConfigurablesReadsBackWhatItSaved()
    {
        Harness.Start(null);
        var saved = new Configurables();
        saved.LoadAllData();
        saved.SetNickname("rider");
        saved.SetHighScore(1, 420);
        saved.SetMusic(false);
        saved.AddToPlayerStatus(PlayerStatusModel.TotalKill, 7u);
        saved.SaveAllData();
        // A restart: the engine quits, and the next start reads the same file.
        Harness.Restart(null);

        // A new instance created after the restart can only get these values from what SaveAllData
        // wrote.
        var loaded = new Configurables();
        loaded.LoadAllData();
        Assert.Equal("rider", loaded.GetNickname());
        Assert.Equal(420, loaded.GetHighScore(1));
        Assert.False(loaded.GetMusic());
        Assert.Equal(7u, loaded.GetPlayerStatus(PlayerStatusModel.TotalKill));

        // Achievements restored from the server onto none stored, then onto a shorter list.
        string detail = "{\"MaxHeart\":\"1\",\"PlayerStatus\":\"\",\"PlayerAchievement\":\"{0}\",\"ProfileStatus\":\"2!rider\",\"PowerupStatus\":\"\"}";
        loaded.SetDetail(detail.Replace("{0}", "2!"));
        // A stored "2!" merged with "0!0!3!" gives 2, 0, 3: the first level stays 2 even though
        // the incoming list has 0 there, and the two extra entries come in as given.
        loaded.SetDetail(detail.Replace("{0}", "0!0!3!"));
        Assert.Equal(new uint[] { 2, 0, 3 }, loaded.GetAchievementsLevelToUint());
    }

    [Fact]
    public void CustomEventPacketIsJsonWithHeaderAndPairs()
    {
        var infos = new[] { new CustomEventInfo { key = "item", value = "stick \"gold\"" } };
        JObject packet = JObject.Parse(PacketManager.GetCustomEventPacket("BuyStick", infos));

        // The packet's single top-level property holds the body, which has the identify header and
        // an array named after the event.
        var body = (JObject)((JProperty)packet.First).Value;
        Assert.Equal(PacketManager.SENDDATA_TYPE_CUSTOMEVENT, (string)body["identify"]["jsontype"]);
        Assert.Equal("BuyStick", (string)body["identify"]["jsonname"]);
        Assert.Equal("stick \"gold\"", (string)body["BuyStick"][0]["item"]);
    }

    [Fact]
    public void PacketRefusesMoreThanMaxParameterPairs()
    {
        var infos = new CustomEventInfo[PacketManager.MAX_PARAMETER - 1];
        for (int i = 0; i < infos.Length; i++)
            infos[i] = new CustomEventInfo { key = "k" + i, value = "v" };

        // Assert.Throws wants exactly Exception: MAX_PARAMETER - 1 pairs are refused, and one
        // fewer builds valid JSON.
        Assert.Throws<Exception>(() => PacketManager.GetPurchasePacket("coins", "token", infos));
        Array.Resize(ref infos, infos.Length - 1);
        JObject.Parse(PacketManager.GetPurchasePacket("coins", "token", infos));
    }

    [Fact]
    public void SimpleJsonParsesText()
    {
        // The unquoted key still parses, and the output comes back with its keys quoted; Trim
        // drops surrounding whitespace.
        Assert.Equal("[1,2,{\"a\":3}]", Harness.Do("call SimpleJSON.JSON Parse [1,2,{a:3}]").Trim());
    }
}
