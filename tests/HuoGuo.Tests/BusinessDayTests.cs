/*
 * Drives the shop through whole business days by script: TestGame.OpenShop starts a shop,
 * TestGame.Run feeds it "call", "click" and "wait" commands and returns what the game printed, and
 * TestGame.Select answers the open SelectPanel prompt. Each test then reads the static GameDatas
 * and the panels reached through GameManager.gameManagerInsta to check hiring, purchasing,
 * opening, serving, queueing and paying the day's bill. Every test calls OpenShop before it
 * touches that shared state. As the opening test shows, two "wait" units move the game clock ten
 * minutes, so one unit is five minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BusinessDayTests
{
    /// <summary>
    /// Shortcut to the GameManager instance whose panels the assertions read.
    /// </summary>
    static GameManager Gm { get { return GameManager.gameManagerInsta; } }

    [Fact]
    public void ChefsAreHiredToTheCapPromotedAndFired()
    {
        TestGame.OpenShop();
        GameDatas.roleJiaMiData.ziJin = 500;
        // With ziJin at 500 the hire brings up a loan offer of 500; answering 1 takes the loan and
        // the hire goes through.
        Assert.Contains("可向银行贷款500元", TestGame.Hire("ChuShiPanel", 1));
        Assert.Contains("招聘成功", TestGame.Select(1));
        GameDatas.roleJiaMiData.ziJin = 100000;
        TestGame.Hire("ChuShiPanel", 3);
        // Once maxDianCanShuLiang for level 1 is reached, a further hire is refused and chuShis
        // holds exactly that many.
        Assert.Contains("可招聘厨师数量达到上限", TestGame.Hire("ChuShiPanel", 1));
        Assert.Equal(GameDatas.dianPuDengJiDatas[1].maxDianCanShuLiang, GameDatas.chuShis.Count);

        ChuShi chuShi = FrameDriver.FindComponents<PreChuShiItem>()[0].chuShi;
        int xingJi = chuShi.GetChuShiXingJi();
        GameDatas.roleJiaMiData.ziJin = 0;
        // With keFenPeiChuShiJingYan short the promotion reports it, and with ziJin at 0 option 1
        // of the follow-up prompt fails as well.
        Assert.Contains("可分配厨师经验不足", TestGame.Run("call PreChuShiItem#0.OnShengXingButtonClick\ncall SelectPanel.OnSelectButtonClick 1"));
        Assert.Contains("资金不足，晋升失败", TestGame.Select(1));
        GameDatas.roleJiaMiData.keFenPeiChuShiJingYan = 100000;
        // With plenty of keFenPeiChuShiJingYan the promotion succeeds, raising GetChuShiXingJi by
        // one and using up part of that pool.
        Assert.Contains("厨师评级提升成功", TestGame.Run("call PreChuShiItem#0.OnShengXingButtonClick\ncall SelectPanel.OnSelectButtonClick 1"));
        Assert.Equal(xingJi + 1, chuShi.GetChuShiXingJi());
        Assert.True(GameDatas.roleJiaMiData.keFenPeiChuShiJingYan < 100000);

        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.YingYe;
        // Firing is refused while the shop is in YingYe; it only goes ahead in DaiYingYe.
        Assert.Contains("只有在待营业状态下可以解雇员工", TestGame.Run("call PreChuShiItem#1.OnChuShiClick\ncall SelectPanel.OnSelectButtonClick 0"));
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiYingYe;
        GameDatas.roleJiaMiData.ziJin = 100000;
        ChuShi fired = FrameDriver.FindComponents<PreChuShiItem>()[1].chuShi;
        // Option 0 of the item's menu asks for confirmation and Select(0) confirms. The entry
        // leaves chuShis and ziJin drops by 30 times its GetXinZi, e.g. 100000 - 30 × 200 = 94000
        // for a GetXinZi of 200.
        Assert.Contains("确认解雇该名厨师", TestGame.Run("call PreChuShiItem#1.OnChuShiClick\ncall SelectPanel.OnSelectButtonClick 0"));
        TestGame.Select(0);
        Assert.DoesNotContain(fired, GameDatas.chuShis);
        Assert.Equal(100000 - fired.GetXinZi() * 30, GameDatas.roleJiaMiData.ziJin);
    }

    [Fact]
    public void WaitersAreHiredFiredAndTheirSpeedsShownPerHour()
    {
        TestGame.OpenShop();
        // Two hires give two fuWuYuans and the panel shows speeds in 桌/小时; opening item 0,
        // choosing 0 and confirming with 0 leaves one.
        TestGame.Hire("FuWuYuanPanel", 2);
        Assert.Equal(2, GameDatas.fuWuYuans.Count);
        Assert.Contains("桌/小时", Gm.fuWuYuanPanel.suDuText.text);
        TestGame.Run("call PreFuWuYuanItem#0.OnFuWuYuanClick\ncall SelectPanel.OnSelectButtonClick 0\ncall SelectPanel.OnSelectButtonClick 0");
        Assert.Single(GameDatas.fuWuYuans);
    }

    [Fact]
    public void ThePurchasePlanBuysStockAndRecordsTheSpending()
    {
        TestGame.OpenShop();
        // Executing with no plan set is refused; smart purchase then fills a plan where every
        // PreCaiGouItem has a positive caiGouShuLiang.
        Assert.Contains("未设置采购计划", TestGame.Run("call CaiGouJiHuaPanel.ShowPanel\ncall CaiGouJiHuaPanel.OnLiJiZhiXingButtonClick"));
        Assert.Contains("成功设定采购计划", TestGame.Run("call CaiGouJiHuaPanel.OnZhiNengCaiGouButtonClick"));
        List<PreCaiGouItem> items = FrameDriver.FindComponents<PreCaiGouItem>();
        Assert.All(items, item => Assert.True(item.caiGouShuLiang > 0));
        // The test relies on three -10 steps and one -1 bringing item 0 to 0KG; from 0, +10 +1 +1
        // -1 leaves 11.
        TestGame.Run("call PreCaiGouItem#0.OnRed10ButtonClick\ncall PreCaiGouItem#0.OnRed10ButtonClick\ncall PreCaiGouItem#0.OnRed10ButtonClick\ncall PreCaiGouItem#0.OnRed1ButtonClick");
        Assert.Equal("0KG", items[0].caiGouShuLiangText.text);
        TestGame.Run("call PreCaiGouItem#0.OnAdd10ButtonClick\ncall PreCaiGouItem#0.OnAdd1ButtonClick\ncall PreCaiGouItem#0.OnAdd1ButtonClick\ncall PreCaiGouItem#0.OnRed1ButtonClick");
        Assert.Equal(11, items[0].caiGouShuLiang);
        // Clearing sets every item's amount back to 0.
        TestGame.Run("call CaiGouJiHuaPanel.OnQingKongShuLiangButtonClick");
        Assert.All(items, item => Assert.Equal(0, item.caiGouShuLiang));

        TestGame.Run("call CaiGouJiHuaPanel.OnZhiNengCaiGouButtonClick");
        // total is the plan's cost before any surcharge, summed from each item's caiGouFeiYong.
        double total = items.Sum(item => item.caiGouFeiYong);
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiDaYang;
        // In DaiDaYang the purchase carries a 30% surcharge. With ziJin at 100 a loan is offered;
        // after accepting and confirming, jinRiCaiGouZhiChu is total × 1.3 (a 1000 plan records
        // 1300) and ziJin ends at 0.
        Assert.Contains("额外收取30%", TestGame.Run("call CaiGouJiHuaPanel.OnLiJiZhiXingButtonClick"));
        GameDatas.roleJiaMiData.ziJin = 100;
        Assert.Contains("可向银行贷款", TestGame.Select(1));
        Assert.Contains("采购成功", TestGame.Select(1));
        Assert.Equal(total * 1.3, GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu, 3);
        Assert.Equal(0, GameDatas.roleJiaMiData.ziJin, 3);
        // Every purchased dish then holds at least GetMeiCaiPinDianCanShu in stock.
        Assert.All(items.Select(item => item.caiPin), caiPin => Assert.True(caiPin.GetCaiPinKuCun() >= RoleController.GetMeiCaiPinDianCanShu()));
    }

    [Fact]
    public void OpeningNeedsChefsWaitersAndStockThenTheClockRuns()
    {
        TestGame.OpenShop();
        TestGame.Run("call YingYePanel.ShowPanel");
        // planned is the day's total arrivals from newGuKeTimes, which the opening panel reports.
        int planned = GameDatas.newGuKeTimes.Values.Sum();
        Assert.Equal("今日客流量总计：" + planned, Gm.yingYePanel.jinRiKeLiuLiangText.text);
        // Opening at 11 is refused in turn for no ChuShi, no FuWuYuan and no stock, each check
        // passing only after the gap before it is filled.
        Assert.Contains("一个厨师都没有", TestGame.Run("call YingYePanel.ShowPanel\ncall YingYePanel.OnYingYeShiJianClick 11"));
        TestGame.Hire("ChuShiPanel", 1);
        Assert.Contains("一个服务员都没有", TestGame.Run("call YingYePanel.ShowPanel\ncall YingYePanel.OnYingYeShiJianClick 11"));
        TestGame.Hire("FuWuYuanPanel", 1);
        Assert.Contains("一点食材都没有", TestGame.Run("call YingYePanel.ShowPanel\ncall YingYePanel.OnYingYeShiJianClick 11"));
        TestGame.Run("call CaiGouJiHuaPanel.ShowPanel\ncall CaiGouJiHuaPanel.OnZhiNengCaiGouButtonClick\ncall CaiGouJiHuaPanel.OnLiJiZhiXingButtonClick");
        Assert.Contains("开始营业", TestGame.Run("call YingYePanel.ShowPanel\ncall YingYePanel.OnYingYeShiJianClick 11"));
        DateTime opened = GameDatas.GetCurrentDateTime();
        TestGame.Run("wait 2");
        Assert.Equal(opened.AddMinutes(10), GameDatas.GetCurrentDateTime());
    }

    [Fact]
    public void ADayServesGuestsClosesAndItsBillMovesToTheNextDay()
    {
        TestGame.OpenShop();
        // StaffBuyAndOpen hires, stocks and opens, so guests arrive; the loop waits in 0.1 steps,
        // at most 400, for any table to reach ShouKuan.
        TestGame.StaffBuyAndOpen();
        double ziJin = GameDatas.roleJiaMiData.ziJin;
        PreZhuoZiItem shouKuan = null;
        for (int i = 0; i < 400 && shouKuan == null; i++)
        {
            TestGame.Run("wait 0.1");
            shouKuan = Gm.mainUIPanel.zhuoZiItemList.FirstOrDefault(item => item.zhuoZi.zhuoZiStatus == enZhuoZiStatus.ShouKuan);
        }
        // Calling that table's item by its index in zhuoZiItemList collects payment: the table
        // moves to QingJie and ziJin rises.
        TestGame.Run("call PreZhuoZiItem#" + Gm.mainUIPanel.zhuoZiItemList.IndexOf(shouKuan) + ".OnZhuoZiClick 0");
        Assert.Equal(enZhuoZiStatus.QingJie, shouKuan.zhuoZi.zhuoZiStatus);
        Assert.DoesNotContain(Gm.mainUIPanel.zhuoZiItemList, item => item.zhuoZi.zhuoZiStatus == enZhuoZiStatus.ShouKuan);
        Assert.True(GameDatas.roleJiaMiData.ziJin > ziJin);

        // Waits until 48 units, 240 minutes, after 11:00; if 30 minutes have passed it waits 48 -
        // 6 = 42 units. By then shuaiMaiDatas has entries and their button shows, and 30 more
        // units clear them.
        TestGame.Run("wait " + (48 - (GameDatas.GetCurrentDateTime() - new DateTime(2020, 6, 1, 11, 0, 0)).TotalMinutes / 5));
        Assert.NotEmpty(GameDatas.shuaiMaiDatas);
        Assert.True(Gm.mainUIPanel.shuaiMaiButtonGo.activeSelf);
        TestGame.Run("wait 30");
        Assert.Empty(GameDatas.shuaiMaiDatas);

        // 100 more units run the day to its close in DaiZhiFuFeiYong, with guests, dish income and
        // renQi recorded and the daYangPanel texts filled.
        TestGame.Run("wait 100");
        Assert.Equal(enHuoGuoDianStatus.DaiZhiFuFeiYong, GameDatas.huoGuoDianStatus);
        Assert.True(GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu > 0 && GameDatas.dianPuJinRiData.jinRiCaiPinShouRu > 0);
        Assert.True(GameDatas.roleJiaMiData.renQi > 0);
        Assert.Contains("今日接待顾客：<color=#A62E14>" + GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu, Gm.daYangPanel.jinRiShuJuText.text);
        Assert.Contains("店铺租金：<color=#A62E14>300元", Gm.daYangPanel.zuJinHeRenGongFeiYongText.text);
        Assert.Contains("今日纯利润", Gm.daYangPanel.riCunLiRunText.text);

        ziJin = GameDatas.roleJiaMiData.ziJin;
        // The bill is GetRiZuJin plus every chuShi's and fuWuYuan's GetXinZi. Paying takes exactly
        // that, moves to the next date in DaiYingYe, opens caiGouJiHuaPanel and stores one
        // riLiRuns entry.
        double bill = RoleController.GetRiZuJin() + GameDatas.chuShis.Sum(c => c.GetXinZi()) + GameDatas.fuWuYuans.Sum(f => f.GetXinZi());
        Assert.Contains("支付成功", TestGame.Run("call DaYangPenl.OnZhiFuButtonClick"));
        Assert.Equal(ziJin - bill, GameDatas.roleJiaMiData.ziJin, 3);
        Assert.Equal(new DateTime(2020, 6, 2), GameDatas.GetCurrentDateTime());
        Assert.Equal(enHuoGuoDianStatus.DaiYingYe, GameDatas.huoGuoDianStatus);
        Assert.True(Gm.caiGouJiHuaPanel.gameObject.activeSelf);
        Assert.Single(GameDatas.riLiRuns);
    }

    [Fact]
    public void GuestsQueueAndLeaveWhenTheQueueIsFullOrTheirWaitRunsOut()
    {
        TestGame.OpenShop();
        TestGame.StaffBuyAndOpen();
        // renQi starts high so that each loss of GetJianShaoRenQi can be counted.
        GameDatas.roleJiaMiData.renQi = 1000;
        int loss = RoleController.GetJianShaoRenQi();
        int paiDuiShangXian = RoleController.GetPaiDuiRenShuShangXian();
        // At 11:15 come 6 guests for the 6 tables, enough to fill the queue, and 2 more; with a
        // queue limit of 5 that is 13, the last 2 turned away, each costing renQi.
        GameDatas.newGuKeTimes[11 * 60 + 15] = 6 + paiDuiShangXian + 2;
        TestGame.Run("wait 3");
        Assert.All(GameDatas.zhuoZis.Values, zhuoZi => Assert.NotEqual(enZhuoZiStatus.Null, zhuoZi.zhuoZiStatus));
        Assert.Equal(paiDuiShangXian, GameDatas.paiDuiList.Count);
        Assert.True(GameDatas.roleJiaMiData.renQi <= 1000 - 2 * loss);

        int renQi = GameDatas.roleJiaMiData.renQi;
        // Back-dating the first queued entry by GetPaiDuiShiJianShangXian minutes makes its wait
        // run out on the next tick, so the queue shrinks and renQi drops.
        GameDatas.paiDuiList[0] = GameDatas.currentDateTime_YuanGong.AddMinutes(-RoleController.GetPaiDuiShiJianShangXian());
        TestGame.Run("wait 1");
        Assert.True(GameDatas.paiDuiList.Count < paiDuiShangXian);
        Assert.True(GameDatas.roleJiaMiData.renQi < renQi);
    }

    [Fact]
    public void AnOrderWithADishOutOfStockSendsTheGuestAway()
    {
        TestGame.OpenShop();
        GameDatas.roleJiaMiData.renQi = 100;
        List<int> dianCan = new List<int>();
        // With no stock bought, DoDianCan adds nothing to dianCan, lowers renQi and returns a
        // message ending with that loss.
        Assert.EndsWith("都没，不吃了(人气-" + RoleController.GetJianShaoRenQi() + ")", RoleController.DoDianCan(dianCan));
        Assert.Empty(dianCan);
        Assert.True(GameDatas.roleJiaMiData.renQi < 100);
    }
}
