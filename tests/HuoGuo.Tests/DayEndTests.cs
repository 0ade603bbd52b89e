/*
 * Covers the end of a business day and the start of the next: paying the bill, loans and
 * bankruptcy, the checks DoOneDayOver runs, pending suiJiShiJianList events that must be handled
 * before closing, level-ups and the tutorial. Tests drive the game through TestGame scripts and
 * prompts and read the static GameDatas and the GameManager panels. Several call
 * RoleController.DoOneDayOver directly to pass a day without playing it. TestGame.Start with the
 * folder that OpenShop returned reloads that save, which lets two tests check what survives a
 * restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DayEndTests
{
    static GameManager Gm { get { return GameManager.gameManagerInsta; } }

    /// <summary>
    /// Appends events and refreshes the main panel so each one gets a PreShiJianItem button that
    /// scripts can call.
    /// </summary>
    static void AddEvents(params enSuiJiShiJianType[] events)
    {
        GameDatas.suiJiShiJianList.AddRange(events);
        Gm.mainUIPanel.RefreshSuiJiShiJian();
    }

    [Fact]
    public void ABillThatNoLoanCanCoverBankruptsTheShop()
    {
        // folder is kept so this save can be reloaded after the bankruptcy.
        string folder = TestGame.OpenShop();
        TestGame.Hire("ChuShiPanel", 2);
        GameDatas.roleJiaMiData.ziJin = 0;
        // A loan of the full GetDaiKuanShangXian, due tomorrow, uses up the credit, so a bill at
        // ziJin 0 cannot be covered.
        GameDatas.daiKuanDatas.Add(GameDatas.GetCurrentDateDay().AddDays(1), RoleController.GetDaiKuanShangXian());
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiZhiFuFeiYong;
        Assert.Contains("可向银行贷款", TestGame.Run("call DaYangPenl.ShowPanel True\ncall DaYangPenl.OnZhiFuButtonClick"));
        string output = TestGame.Select(1);
        // Accepting the offered loan fails, the shop is declared bankrupt and isPoChan is set.
        Assert.Contains("信用额度不足，贷款失败", output);
        Assert.Contains("店铺宣布破产", output);
        Assert.True(GameDatas.isPoChan);
        // Dismissing the prompt and confirming bankruptcy returns to cunDangPanel, whose single
        // save item shows poChanFlgGo, and still does after reloading.
        TestGame.Run("call SelectPanel.OnSelectButtonClick 0\ncall DaYangPenl.OnPoChanButtonClick");
        Assert.True(Gm.cunDangPanel.gameObject.activeSelf);
        Assert.False(Gm.mainUIPanel.gameObject.activeSelf);
        Assert.True(FrameDriver.FindComponents<PreCunDangItem>().Single().poChanFlgGo.activeSelf);
        TestGame.Start(folder);
        Assert.True(FrameDriver.FindComponents<PreCunDangItem>().Single().poChanFlgGo.activeSelf);
    }

    [Fact]
    public void LoansStayWithinTheLimitAndAreRepaidOverSevenDays()
    {
        TestGame.OpenShop();
        bool? granted = null;
        // ziJin starts at 20000, so an accepted loan of 7000 leaves 27000 and passes true to the
        // callback.
        Gm.ShowDaiKuanSelect(7000, ok => granted = ok);
        TestGame.Select(1);
        Assert.True(granted);
        Assert.Equal(27000, GameDatas.roleJiaMiData.ziJin);
        // Limit minus 6999 on top of the 7000 asks for one more than the limit, so it fails and
        // passes false.
        Gm.ShowDaiKuanSelect(RoleController.GetDaiKuanShangXian() - 6999, ok => granted = ok);
        Assert.Contains("信用额度不足，贷款失败", TestGame.Select(1));
        Assert.False(granted);

        // Three days on, the remaining principal reads 5000 and the day-end panel shows 1,200 to
        // the bank.
        GameDatas.currentDateTime = GameDatas.GetCurrentDateDay().AddDays(3);
        Assert.Equal(5000, RoleController.GetShengYuDaiKuanBenJin(), 3);
        TestGame.Run("call DaYangPenl.ShowPanel True");
        Assert.Contains("银行贷款：<color=#A62E14>1,200元", Gm.daYangPanel.zuJinHeRenGongFeiYongText.text);
        // Four days on, DoOneDayOver leaves daiKuanDatas empty.
        GameDatas.currentDateTime = GameDatas.GetCurrentDateDay().AddDays(4);
        RoleController.DoOneDayOver();
        Assert.Empty(GameDatas.daiKuanDatas);
    }

    [Fact]
    public void TheNextDayRunsTheWeeklyChecksAndLevelsUp()
    {
        TestGame.OpenShop();
        // A jiangLiao at dengJi 1, a lianSuoJiaMeng entry and two buffs, one ended two days ago
        // and one lasting two more days, set up the day-over checks.
        JiangLiaoData jiangLiao = GameDatas.jiangLiaoDatas.Values.First();
        jiangLiao.dengJi = 1;
        GameDatas.lianSuoJiaMengDatas.Add(0, new LianSuoJiaMengData());
        GameDatas.dianPuBuffs.Add(enDianPuBuff.JiangDiKeLiu, GameDatas.GetCurrentDateDay().AddDays(-2));
        GameDatas.dianPuBuffs.Add(enDianPuBuff.weiShangLaiBa, GameDatas.GetCurrentDateDay().AddDays(2));

        // Each DoOneDayOver moves to the next date and opens caiGouJiHuaPanel; the first one drops
        // the ended JiangDiKeLiu buff.
        RoleController.DoOneDayOver();
        Assert.Equal(new DateTime(2020, 6, 2), GameDatas.GetCurrentDateTime());
        Assert.True(Gm.caiGouJiHuaPanel.gameObject.activeSelf);
        Assert.False(GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.JiangDiKeLiu));
        RoleController.DoOneDayOver();
        // After the second day-over exactly these three events are pending, in this order, each
        // with its PreShiJianItem.
        Assert.Equal(new[] { enSuiJiShiJianType.KaiFaZheZiJin, enSuiJiShiJianType.MingRenGuangLin, enSuiJiShiJianType.MaxPaiDui }, GameDatas.suiJiShiJianList);
        Assert.Equal(3, FrameDriver.FindComponents<PreShiJianItem>().Count);
        RoleController.DoOneDayOver();
        // isLingQuZhuangTai stays off after the third day-over and turns on after the fourth,
        // showing jiangLiaoKeYongFlg.
        Assert.False(jiangLiao.isLingQuZhuangTai);
        RoleController.DoOneDayOver();
        Assert.True(jiangLiao.isLingQuZhuangTai);
        Assert.True(Gm.mainUIPanel.jiangLiaoKeYongFlg.activeSelf);
        // From the date set here, the next day-over makes lianSuoJiaMeng entry 0 claimable.
        GameDatas.currentDateTime = new DateTime(2020, 6, 7);
        RoleController.DoOneDayOver();
        Assert.True(GameDatas.lianSuoJiaMengDatas[0].isKeLingQu);

        // Item 1 gets 5000 expired and 1000 fresh stock, item 2 only 500 expired. The prompt lists
        // expired stock; option 0 removes item 2 and leaves item 1 with its fresh 1000.
        GameDatas.shiCaiKuCuns.Add(1, new KuCunShiCai(1));
        GameDatas.shiCaiKuCuns[1].AddKuCun(5000, GameDatas.GetCurrentDateDay().AddDays(-30));
        GameDatas.shiCaiKuCuns[1].AddKuCun(1000, GameDatas.GetCurrentDateDay());
        GameDatas.shiCaiKuCuns.Add(2, new KuCunShiCai(2));
        GameDatas.shiCaiKuCuns[2].AddKuCun(500, GameDatas.GetCurrentDateDay().AddDays(-30));
        RoleController.DoOneDayOver();
        Assert.Contains("以下库存食材已过保质期", Gm.selectPanel.promptText.text);
        TestGame.Select(0);
        Assert.False(GameDatas.shiCaiKuCuns.ContainsKey(2));
        TestGame.Run("call GuanLiPanel.ShowPanel\ncall GuanLiPanel.OnShiCaiButtonClick");
        Assert.Equal(1000, GameDatas.shiCaiKuCuns[1].GetMinBaoZhiQi()[1]);

        // On the level-up day the expired-stock offer follows the level-up message.
        GameDatas.shiCaiKuCuns[1].AddKuCun(500, GameDatas.GetCurrentDateDay().AddDays(-30));
        // Unlocking the needed dishes and adding a riLiRun equal to riJunLiRun meets level 2's
        // conditions. This day-over shows the level-up first, with Lv2, its name and its queue
        // limit on the main panel; the expired-stock prompt comes after Select(0).
        foreach (CaiPin caiPin in GameDatas.caiPinDatas.Values.Take(GameDatas.dianPuDengJiDatas[2].needJieSuoCaiPinShuLiang))
        {
            caiPin.isJieSuo = true;
        }
        GameDatas.riLiRuns.Add(GameDatas.dianPuDengJiDatas[2].riJunLiRun);
        RoleController.DoOneDayOver();
        Assert.Equal(2, GameDatas.dianPuDengJi);
        Assert.Contains("恭喜晋升【Lv2", Gm.selectPanel.promptText.text);
        Assert.True(GameDatas.dianPuShengJiJiLuDatas.ContainsKey(2));
        Assert.Equal("Lv2 " + GameDatas.dianPuDengJiDatas[2].dengJiString, Gm.mainUIPanel.dengJiText.text);
        Assert.StartsWith("排队：0/" + GameDatas.dianPuDengJiDatas[2].jiChuPaiDuiRenShuShangXian + "人", Gm.mainUIPanel.paiDuiText.text);
        Assert.Contains("以下库存食材已过保质期", TestGame.Select(0));
    }

    [Fact]
    public void EveryPendingEventIsAButtonAndClosingWaitsForThem()
    {
        TestGame.OpenShop();
        // Five events, duplicates included, give five buttons; closing with any pending is refused
        // and leaves the shop in DaiDaYang.
        AddEvents(enSuiJiShiJianType.GuoQiShiCai, enSuiJiShiJianType.KaiFaZheZiJin, enSuiJiShiJianType.YongCanGuKe100, enSuiJiShiJianType.MaxPaiDui, enSuiJiShiJianType.GuoQiShiCai);
        Assert.Equal(5, FrameDriver.FindComponents<PreShiJianItem>().Count);
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.YingYe;
        Assert.Contains("处理完所有事件才可进入下一天", TestGame.Run("call YingYePanel.DoDaYang"));
        Assert.Equal(enHuoGuoDianStatus.DaiDaYang, GameDatas.huoGuoDianStatus);

        GameDatas.roleJiaMiData.ziJin = 0;
        // A handled event leaves the list, so #0 is always the next one. The first GuoQiShiCai
        // fails at ziJin 0 and at 100000 costs guoQiShiCaiPeiChangJinE[0].
        Assert.Contains("私  了", TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick"));
        Assert.Contains("资金不足", TestGame.Select(0));
        GameDatas.roleJiaMiData.ziJin = 100000;
        TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick\ncall SelectPanel.OnSelectButtonClick 0");
        Assert.Equal(100000 - GameDatas.guoQiShiCaiPeiChangJinE[0], GameDatas.roleJiaMiData.ziJin);
        TestGame.Select(0);

        double ziJin = GameDatas.roleJiaMiData.ziJin;
        // KaiFaZheZiJin with option 1 adds either 5000 or 15000.
        Assert.Contains("成功获得", TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick\ncall SelectPanel.OnSelectButtonClick 1"));
        Assert.Contains(GameDatas.roleJiaMiData.ziJin - ziJin, new[] { 5000d, 15000d });

        // YongCanGuKe100 with option 0 records 1 extra flow; MaxPaiDui with option 1 sets both
        // queue limits to 999.
        TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick\ncall SelectPanel.OnSelectButtonClick 0");
        Assert.Equal(1, GameDatas.suiJiShiJianAddKeLiuLiangs[enSuiJiShiJianType.YongCanGuKe100]);

        TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick\ncall SelectPanel.OnSelectButtonClick 1");
        Assert.Equal(999, RoleController.GetPaiDuiRenShuShangXian());
        Assert.Equal(999, RoleController.GetPaiDuiShiJianShangXian());

        // The last GuoQiShiCai, answered 1 then 0, sets JiangDiKeLiu until tomorrow; with no
        // events left the close goes on to DaiZhiFuFeiYong.
        TestGame.Run("call PreShiJianItem#0.OnShiJianButtonClick\ncall SelectPanel.OnSelectButtonClick 1\ncall SelectPanel.OnSelectButtonClick 0");
        Assert.Equal(GameDatas.GetCurrentDateDay().AddDays(1), GameDatas.dianPuBuffs[enDianPuBuff.JiangDiKeLiu]);
        Assert.Empty(FrameDriver.FindComponents<PreShiJianItem>());
        Assert.Equal(enHuoGuoDianStatus.DaiZhiFuFeiYong, GameDatas.huoGuoDianStatus);
    }

    [Fact]
    public void TheCelebrityRewardsAFullyServedDay()
    {
        TestGame.OpenShop();
        AddEvents(enSuiJiShiJianType.MingRenGuangLin);
        // Before closing, the MingRenGuangLin event only says where to check it later.
        Assert.Contains("打烊后可在此处查看任务完成情况", TestGame.Run("call PreShiJianItem.OnShiJianButtonClick"));
        TestGame.Select(0);
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiDaYang;
        // Receiving and serving every planned guest earns a permanent +2 to base flow and the
        // ZengJiaKeLiu buff.
        int total = GameDatas.newGuKeTimes.Values.Sum();
        GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu = total;
        GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu = total;
        Assert.Contains("获得永久+2基础客流量", TestGame.Run("call PreShiJianItem.OnShiJianButtonClick"));
        TestGame.Select(0);
        Assert.Equal(2, GameDatas.suiJiShiJianAddKeLiuLiangs[enSuiJiShiJianType.MingRenGuangLin]);
        Assert.True(GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.ZengJiaKeLiu));
    }

    [Fact]
    public void TheLevelButtonListsTheNextLevelsConditions()
    {
        TestGame.OpenShop();
        // The prompt lists level 2's dish condition as unmet, a riLiRun at riJunLiRun marks the
        // profit one met, and at the last level it reports the maximum.
        string output = TestGame.Run("call MainUIPanel.OnDengJiClick");
        Assert.Contains("晋升【Lv2", output);
        Assert.Contains("解锁菜品" + GameDatas.dianPuDengJiDatas[2].needJieSuoCaiPinShuLiang + "道（未达成）", output);
        TestGame.Select(0);
        GameDatas.riLiRuns.Add(GameDatas.dianPuDengJiDatas[2].riJunLiRun);
        Assert.Contains("元（已达成）", TestGame.Run("call MainUIPanel.OnDengJiClick"));
        TestGame.Select(0);
        GameDatas.dianPuDengJi = GameDatas.dianPuDengJiDatas.Count;
        Assert.Contains("店铺已达到最高等级", TestGame.Run("call MainUIPanel.OnDengJiClick"));
    }

    [Fact]
    public void TheTutorialLeadsThroughTheFirstDayAndResumesAfterARestart()
    {
        // On a device whose decimal separator is a comma.
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            PlayTheTutorial();
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
        }
    }

    static void PlayTheTutorial()
    {
        string folder = TestGame.OpenShop();
        // Six taps of the guide button reach CloseChuShi, and after a reload and entering the save
        // the step is unchanged.
        for (int i = 0; i < 6; i++)
        {
            TestGame.Run("click ZhiDaoPanel.zhiDaoButton");
        }
        Assert.Equal(enZhiDao.CloseChuShi, GameDatas.currentZhiDao);
        TestGame.Start(folder);
        TestGame.Run("call PreCunDangItem.OnCunDangClick\ncall CunDangPanel.OnJinRuYouXi");
        Assert.Equal(enZhiDao.CloseChuShi, GameDatas.currentZhiDao);
        TestGame.Run("call GuanLiPanel.ShowPanel\ncall GuanLiPanel.OnChuShiGuanLiButtonClick");
        // The day's only guests arrive at 11:05; the close is tapped once every table is free.
        GameDatas.newGuKeTimes.Clear();
        // Only 2 guests, at 11:05, so the tables empty soon.
        GameDatas.newGuKeTimes.Add(11 * 60 + 5, 2);
        string output = "";
        List<enZhiDao> tapped = new List<enZhiDao>();
        // Up to 300 steps: tap the guide button whenever its panel shows, except that DianJiDaYang
        // waits until every table is back to Null; otherwise wait one unit.
        for (int i = 0; i < 300 && GameDatas.currentZhiDao != enZhiDao.End; i++)
        {
            bool tap = Gm.zhiDaoPanel.gameObject.activeSelf && (GameDatas.currentZhiDao != enZhiDao.DianJiDaYang || GameDatas.zhuoZis.Values.All(zhuoZi => zhuoZi.zhuoZiStatus == enZhuoZiStatus.Null));
            if (tap)
            {
                tapped.Add(GameDatas.currentZhiDao);
            }
            output += TestGame.Run(tap ? "click ZhiDaoPanel.zhiDaoButton" : "wait 1");
        }
        // The last three taps are these steps, and the guided day ends with two of each staff, the
        // 成功委派宣传任务 message, a paid bill and the next date.
        Assert.Equal(new[] { enZhiDao.DianJiYingYe2, enZhiDao.DianJiDaYang, enZhiDao.ZhiFuFeiYong }, tapped.Skip(tapped.Count - 3));
        Assert.Equal(2, GameDatas.chuShis.Count);
        Assert.Equal(2, GameDatas.fuWuYuans.Count);
        Assert.Contains("成功委派宣传任务", output);
        Assert.Contains("支付成功", output);
        Assert.Contains("新手指导就到此为止吧", output);
        Assert.Equal(new DateTime(2020, 6, 2), GameDatas.GetCurrentDateTime());
    }
}
