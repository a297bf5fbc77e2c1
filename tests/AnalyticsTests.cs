using System.Linq;
using DaldaTra;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 21: the analytics SDK started by the menu, its packets at the game server stand-in's collector.</summary>
public class AnalyticsTests
{
    static JObject[] Packets()
    {
        return Harness.Server.Packets.Select(JObject.Parse).ToArray();
    }

    static JToken Body(JObject packet)
    {
        return packet[Application.identifier];
    }

    static bool IsPlayer(JObject packet)
    {
        return (string)Body(packet)["identify"]["jsonname"] == PacketManager.SENDDATA_JNAME_PLAYER;
    }

    [Fact]
    public void APowerupEventReachesTheCollectorAsJsonWithItsHeaderAndPairs()
    {
        Harness.Start();
        Configurables.Instance.AddPowerup(PowerupType.Magnet, 2);

        // A fresh start sends exactly one player packet; Assert.Single fails on none and on two.
        JToken player = Body(Assert.Single(Packets(), IsPlayer));
        Assert.Equal("CafeBazar", (string)player["player"][0]["market"]);
        JToken magnet = Body(Packets().Last());
        Assert.Equal(PacketManager.SENDDATA_TYPE_CUSTOMEVENT, (string)magnet["identify"]["jsontype"]);
        Assert.Equal("Magnet", (string)magnet["identify"]["jsonname"]);
        Assert.Equal(PlayerPrefs.GetInt("Magnet").ToString(), (string)magnet["Magnet"][0]["Magnet"]);
        // The queue row of this send is marked sent "1"; with the collector stopped, as in the
        // next test, it stays "0".
        Assert.Equal("1", WebConnection.GetRows().Last().sent);
    }

    [Fact]
    public void ALaterStartSendsNoPlayerPacket()
    {
        Harness.Start();
        Harness.Restart();

        // The SDK still sends (the unregistered player's gift of power-ups), only not the player packet.
        Assert.NotEmpty(Packets());
        Assert.DoesNotContain(Packets(), IsPlayer);
    }

    [Fact]
    public void WithNoCollectorTheRowStaysUnsentUntilTheQueueIsEmptied()
    {
        Harness.Start();
        Harness.Server.Stop();
        Configurables.Instance.AddPowerup(PowerupType.Shield, 1);

        Assert.Equal("0", WebConnection.GetRows().Last().sent);
        WebConnection.DeletRows();
        Assert.Empty(WebConnection.GetRows());
    }

    [Fact]
    public void SpliterReadsRowsAndRefusesAShortOne()
    {
        Assert.Empty(WebConnection.Spliter(string.Empty));
        // Rows split on '$' and fields on ':', so this input gives id 12, sent 1, response 200,
        // then id 7, sent 0 and an empty response.
        DatabaseRowInfo[] rows = WebConnection.Spliter("12:1:200$7:0:");
        Assert.Equal(new[] { "12", "7" }, rows.Select(r => r.id));
        Assert.Equal(new[] { "1", "0" }, rows.Select(r => r.sent));
        Assert.Equal("200", rows[0].respunse);
        // One row with only two fields makes the whole result null, while empty input gives an
        // empty array.
        Assert.Null(WebConnection.Spliter("12:1$7:0:"));
    }
}
