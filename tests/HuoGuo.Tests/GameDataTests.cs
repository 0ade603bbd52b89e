/*
 * Checks that the shipped tables load with consistent cross-references and that an empty save slot
 * reads as a fresh shop. It also checks that the shared number, encryption, random and date
 * helpers in CommonDefine behave at their edges. Only the table test needs TestGame.Reset, because
 * only it reads the static GameDatas tables and the save folder.
 */
using System;
using System.Linq;
using Xunit;

public class GameDataTests
{
    [Fact]
    public void ShippedTablesLoadAndANewSaveStartsFresh()
    {
        // Reset empties the static tables and points saves at a new folder, so the load below
        // starts from nothing.
        TestGame.Reset();
        GameDatas.LoadGameDatas();
        Assert.All(GameDatas.kaiFaZheZuiAiCaiPinIdList, id => Assert.True(GameDatas.caiPinDatas.ContainsKey(id)));
        Assert.Equal(Enum.GetValues(typeof(enXuanChuanType)).Length, GameDatas.xuanChuanDatas.Count);
        Assert.True(GameDatas.dianPuDengJiDatas.ContainsKey(1) && GameDatas.dianPuDengJiDatas.ContainsKey(2));
        Assert.All(GameDatas.caiPinDatas.Values, caiPin => Assert.True(GameDatas.shiCaiDatas.ContainsKey(caiPin.shiCaiId)));

        GameDatas.ReadGameDatas(0);
        // Slot 0 in the fresh folder holds nothing, and the funds read back as -1 rather than a
        // starting amount.
        Assert.Equal(-1, GameDatas.roleJiaMiData.ziJin);
        Assert.Equal(6, GameDatas.zhuoZis.Count);
        Assert.Equal(enHuoGuoDianStatus.DaiYingYe, GameDatas.huoGuoDianStatus);
        Assert.True(GameDatas.newGuKeTimes.Values.Sum() > 0);
        // Arrival keys are minutes of the day, so the range 660 to 1375 spans 11:00 to 22:55.
        Assert.All(GameDatas.newGuKeTimes.Keys, minute => Assert.InRange(minute, 11 * 60, 22 * 60 + 55));
    }

    [Fact]
    public void NumberToStringGroupsRoundsAndShortens()
    {
        Assert.Equal("1,234,567", CommonDefine.NumberToString(1234567L));
        Assert.Equal("-1,234.5", CommonDefine.NumberToString(-1234.5));
        // -0.004 rounds to zero and prints without a minus sign.
        Assert.Equal("0", CommonDefine.NumberToString(-0.004));
        Assert.Equal("15.3k", CommonDefine.NumberToString2(15340));
        Assert.Equal("2.5m", CommonDefine.NumberToString2(2500000));
    }

    [Fact]
    public void SaveValuesSurviveEncryption()
    {
        foreach (string value in new[] { "20000", "-1", "1234.56" })
        {
            string saved = CommonDefine.EnCrypt(value);
            // Every saved form has a length that is a multiple of three, and the four-character
            // "1234" decodes to an empty string.
            Assert.Equal(0, saved.Length % 3);
            Assert.Equal(value, CommonDefine.DeCrypt(saved));
        }
        Assert.Equal(string.Empty, CommonDefine.DeCrypt("1234"));
    }

    [Fact]
    public void RandomHitKeepsToItsBounds()
    {
        for (int i = 0; i < 200; i++)
        {
            Assert.False(CommonDefine.RandomHit(0));
            Assert.True(CommonDefine.RandomHit(1));
            // Weights {0, 1} leave only index 1 with any chance.
            Assert.Equal(1, CommonDefine.RandomHit(new double[] { 0, 1 }));
            Assert.InRange(CommonDefine.RandomInt(3, 4), 3, 4);
        }
    }

    [Fact]
    public void InitDateTimeSFMDropsTheTimeOfDay()
    {
        Assert.Equal(new DateTime(2020, 6, 1), new DateTime(2020, 6, 1, 13, 45, 10).InitDateTimeSFM());
    }
}
