/*
 * Checks RoleController's daily formulas directly, without playing a day: the arrival plan, queue
 * limits, staff timing, rent and upkeep, the loan limit and level conditions. Each test opens a
 * shop, changes GameDatas and compares the results with values from the game's own data tables.
 */
using System;
using System.Linq;
using Xunit;

public class DayRulesTests
{
    [Fact]
    public void ArrivalsArePlannedInFiveMinuteStepsAndWeekendsBringMore()
    {
        TestGame.OpenShop();
        int jiChu = RoleController.GetJiChuKeLiuLiang();
        // Arrivals total the base flow or one less, all on five-minute marks from 11:00 to before
        // 23:00, with the first at 11:05 or 11:10.
        RoleController.InitNewDayGuKe();
        Assert.InRange(GameDatas.newGuKeTimes.Values.Sum(), jiChu - 1, jiChu);
        Assert.All(GameDatas.newGuKeTimes.Keys, minute => Assert.True(minute % 5 == 0 && minute >= 11 * 60 && minute < 23 * 60));
        Assert.True(GameDatas.newGuKeTimes.ContainsKey(11 * 60 + 5) || GameDatas.newGuKeTimes.ContainsKey(11 * 60 + 10));

        // On this weekend date the total is 1.6 times the base, and JiangDiKeLiu halves that,
        // rounded; a base of 10 gives 16 then 8, each allowed one lower.
        GameDatas.currentDateTime = new DateTime(2020, 6, 6);
        RoleController.InitNewDayGuKe();
        Assert.InRange(GameDatas.newGuKeTimes.Values.Sum(), (int)(jiChu * 1.6) - 1, (int)(jiChu * 1.6));
        GameDatas.dianPuBuffs.Add(enDianPuBuff.JiangDiKeLiu, GameDatas.GetCurrentDateDay());
        RoleController.InitNewDayGuKe();
        Assert.InRange(GameDatas.newGuKeTimes.Values.Sum(), (int)Math.Round(jiChu * 1.6 * 0.5) - 1, (int)Math.Round(jiChu * 1.6 * 0.5));
    }

    [Fact]
    public void QueueLimitsGrowWithTablesAndBoosts()
    {
        TestGame.OpenShop();
        DianPuDengJiData dengJi = GameDatas.dianPuDengJiDatas[1];
        Assert.Equal(dengJi.jiChuPaiDuiRenShuShangXian, RoleController.GetPaiDuiRenShuShangXian());
        Assert.Equal(GameDatas.BasePaiDuiShiJianShangXian, RoleController.GetPaiDuiShiJianShangXian());
        // Three more tables, from 6 to 9, raise the queue limit by one.
        for (int id = 6; id < 9; id++)
        {
            GameDatas.zhuoZis.Add(id, new ZhuoZi(id));
        }
        Assert.Equal(dengJi.jiChuPaiDuiRenShuShangXian + 1, RoleController.GetPaiDuiRenShuShangXian());
        // AddPaiDuiShiJianShangXian multiplies both limits by 1.3 and truncates, so a limit of 6
        // becomes 7.
        GameDatas.adZengYis.Add(enAdZengYi.AddPaiDuiShiJianShangXian, GameDatas.GetCurrentDateDay());
        Assert.Equal((int)((dengJi.jiChuPaiDuiRenShuShangXian + 1) * 1.3f), RoleController.GetPaiDuiRenShuShangXian());
        Assert.Equal((int)(GameDatas.BasePaiDuiShiJianShangXian * 1.3f), RoleController.GetPaiDuiShiJianShangXian());
    }

    [Fact]
    public void StaffServeInTurnSoABusyOneWaits()
    {
        TestGame.OpenShop();
        TestGame.Hire("ChuShiPanel", 1);
        TestGame.Hire("FuWuYuanPanel", 1);
        RoleController.DoKaiShiYingYe(11);
        // With one ChuShi and one FuWuYuan, a second call straight after the first returns a
        // larger time because that staff member is still busy.
        double first = RoleController.GetDianCanShiJian();
        Assert.True(RoleController.GetDianCanShiJian() > first);
        first = RoleController.GetQingJieShiJian();
        Assert.True(RoleController.GetQingJieShiJian() > first);
        int caiPinId = GameDatas.caiPinDatas.Values.First(c => c.isJieSuo).caiPinId;
        first = RoleController.GetChuCaiShiJian(null, new System.Collections.Generic.List<int> { caiPinId });
        Assert.True(RoleController.GetChuCaiShiJian(null, new System.Collections.Generic.List<int> { caiPinId }) > first);
        Assert.Equal(2, GameDatas.roleJiaMiData.keFenPeiChuShiJingYan);
    }

    [Fact]
    public void RentAndUpkeepFollowThePropertiesAndTables()
    {
        TestGame.OpenShop();
        // Rent counts only properties in ZuYong; one in ZiYou adds nothing.
        Assert.Equal(GameDatas.fangChanDatas[0].riZuJin, RoleController.GetRiZuJin());
        GameDatas.fangChanDatas[1].fangChanZhuangTai = enFangChanZhuangTai.ZuYong;
        GameDatas.fangChanDatas[2].fangChanZhuangTai = enFangChanZhuangTai.ZiYou;
        Assert.Equal(GameDatas.fangChanDatas[0].riZuJin + GameDatas.fangChanDatas[1].riZuJin, RoleController.GetRiZuJin());
        Assert.Equal(150, RoleController.GetDianPuMianJi());
        // Six tables cost no upkeep; eight cost 20 plus 0.004 of what the seventh and eighth
        // tables cost to build.
        Assert.Equal(0, RoleController.GetRiWeiFuFeiYong(6));
        Assert.Equal(20 + (GameDatas.kuoJianZhuoZiHuaFei[0] + GameDatas.kuoJianZhuoZiHuaFei[1]) * 0.004f, RoleController.GetRiWeiFuFeiYong(8), 3);
    }

    [Fact]
    public void TheLoanLimitRisesWithLevelAndProfit()
    {
        TestGame.OpenShop();
        // Level 1 gives 10000; level 3 with profits 1000, -500 and 2000 gives 40000 + 2500 × 0.5 =
        // 41250.
        Assert.Equal(10000, RoleController.GetDaiKuanShangXian());
        GameDatas.dianPuDengJi = 3;
        GameDatas.riLiRuns.AddRange(new double[] { 1000, -500, 2000 });
        Assert.Equal(40000 + 2500 * 0.5, RoleController.GetDaiKuanShangXian());
    }

    [Fact]
    public void LevelConditionsAreCheckedOnlyWhereTheNextLevelSetsThem()
    {
        TestGame.OpenShop();
        // Level 1 checks conditions 0 and 5 only; unlocking the needed dishes meets 0 while 5
        // stays unmet, and at level 2 condition 2 is checked.
        Assert.Equal(new[] { 0, 5 }, RoleController.CheckShengJiTiaoJians().Keys.OrderBy(k => k));
        foreach (CaiPin caiPin in GameDatas.caiPinDatas.Values.Take(GameDatas.dianPuDengJiDatas[2].needJieSuoCaiPinShuLiang))
        {
            caiPin.isJieSuo = true;
        }
        Assert.True(RoleController.CheckShengJiTiaoJians()[0]);
        Assert.False(RoleController.CheckShengJiTiaoJians()[5]);
        GameDatas.dianPuDengJi = 2;
        Assert.Contains(2, RoleController.CheckShengJiTiaoJians().Keys);
    }
}
