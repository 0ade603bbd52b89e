/*
 * Drives the management side of a freshly opened shop through host commands. Each test calls panel
 * handlers by name, answers dialogs with the Yes and No buttons, and then checks both the printed
 * text and the static GameDatas state the handlers changed. The helpers share
 * GameManager.gameManagerInsta and GameDatas, so every test begins with TestGame.OpenShop. Tests
 * set funds, statuses or table fields directly to reach a case without playing through the days
 * before it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ManagementTests
{
    /// <summary>
    /// Dialog buttons: index 1 accepts and index 0 declines. Several flows below answer two dialogs
    /// in a row.
    /// </summary>
    const string Yes = "SelectPanel.OnSelectButtonClick 1", No = "SelectPanel.OnSelectButtonClick 0";

    static GameManager Gm { get { return GameManager.gameManagerInsta; } }

    static DateTime Today { get { return GameDatas.GetCurrentDateDay(); } }

    static RoleJiaMiData Role { get { return GameDatas.roleJiaMiData; } }

    // Host "call" commands, one per argument; returns what they printed.
    static string Call(params string[] calls)
    {
        // Each argument becomes one "call" line, and TestGame.Run runs them in order and joins
        // their printed output.
        return TestGame.Run(string.Join("\n", calls.Select(c => "call " + c)));
    }

    static CaiPin Dish(string name)
    {
        return GameDatas.caiPinDatas.Values.Single(c => c.caiPinName == name);
    }

    // Taps the dish's row (rows move as the list is rebuilt) and confirms.
    static string TapDish(string name)
    {
        // The row index is looked up at tap time, because filtering or rebuilding the list moves
        // rows and a stored index would hit another dish.
        return Call("PreCaiPinItem#" + FrameDriver.FindComponents<PreCaiPinItem>().FindIndex(i => i.caiPin.caiPinName == name) + ".OnCaiPinButtonClick", Yes);
    }

    // Taps a property row, picks 0 (end the lease) or 1 (buy), and confirms.
    static string TapFangChan(int index, int choice)
    {
        // The last Yes answers the confirmation that follows the chosen action, such as the
        // purchase or the end of a lease.
        return Call("PreFangChanItem#" + index + ".OnFangChanClick", choice == 0 ? No : Yes, Yes);
    }

    static void PayTheDay()
    {
        // The status is set first so the pay button acts as at the end of a day. The franchise
        // test relies on this to book daily income.
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiZhiFuFeiYong;
        Call("DaYangPenl.ShowPanel True", "DaYangPenl.OnZhiFuButtonClick");
    }

    // The stock, property and franchise marks of the management menu, then the main screen's.
    static string Marks()
    {
        // RefreshKeYongFlg recomputes the marks from current data, so direct edits to GameDatas
        // show up. Each mark is 1 when its GameObject is active; "1001" means stock needs
        // attention and the main screen shows the management mark.
        Gm.RefreshKeYongFlg();
        GuanLiPanel g = Gm.guanLiPanel;
        return string.Concat(new[] { g.shiCaiKeYongFlg, g.guDingZiChanKeYongFlg, g.lianSuoJiaMengKeYongFlg, Gm.mainUIPanel.guanLiKeYongFlgGo }.Select(f => f.activeSelf ? 1 : 0));
    }

    [Fact]
    public void TheManagementMenuOpensEachPanelAndMarksWhatNeedsAttention()
    {
        TestGame.OpenShop();
        // panels[i] is the panel that buttons[i] should open, and each open must also hide the
        // management menu.
        BaseErJiPanel[] panels = { Gm.kuCunPanel, Gm.chuShiPanel, Gm.fuWuYuanPanel, Gm.guDingZiChanPanel, Gm.lianSuoJiaMengPanel, Gm.daYangPanel };
        string[] buttons = { "ShiCai", "ChuShiGuanLi", "FuWuYuanGuanLi", "GuDingZiChan", "LianSuoJiaMeng", "JinRiShuJu" };
        for (int i = 0; i < 6; i++)
        {
            Call("GuanLiPanel.ShowPanel", "GuanLiPanel.On" + buttons[i] + "ButtonClick");
            Assert.True(panels[i].gameObject.activeSelf && !Gm.guanLiPanel.gameObject.activeSelf, buttons[i]);
        }
        Assert.Equal("0000", Marks());
        // A batch two days past its date lights the stock mark and the main-screen mark.
        GameDatas.shiCaiKuCuns.Add(2, new KuCunShiCai(2));
        GameDatas.shiCaiKuCuns[2].AddKuCun(1000, Today.AddDays(-2));
        Assert.Equal("1001", Marks());
        GameDatas.shiCaiKuCuns.Clear();
        // Funds equal to the first property's asking price light the property mark.
        Role.ziJin = GameDatas.fangChanDatas[0].guaPaiJiaGe;
        Assert.Equal("0101", Marks());
        // Owning the first property clears the property mark and lights the franchise mark, since
        // an owned slot is now free.
        GameDatas.fangChanDatas[0].fangChanZhuangTai = enFangChanZhuangTai.ZiYou;
        Assert.Equal("0011", Marks());
        // With no funds and the slot filled by a franchise, nothing is marked until that
        // franchise's income becomes claimable.
        Role.ziJin = 0;
        GameDatas.lianSuoJiaMengDatas.Add(0, new LianSuoJiaMengData());
        Assert.Equal("0000", Marks());
        GameDatas.lianSuoJiaMengDatas[0].isKeLingQu = true;
        Assert.Equal("0011", Marks());
    }

    [Fact]
    public void StockIsSortedBySoonestExpiryAndExpiredBatchesAreThrownAwayAfterAsking()
    {
        TestGame.OpenShop();
        // Smart buying followed by immediate execution fills the stock list with fresh batches.
        Call("CaiGouJiHuaPanel.ShowPanel", "CaiGouJiHuaPanel.OnZhiNengCaiGouButtonClick", "CaiGouJiHuaPanel.OnLiJiZhiXingButtonClick");
        KuCunShiCai feiNiu = GameDatas.shiCaiKuCuns[4];
        // This is a 1.5 kg batch dated 20 days back. The detail view shows it at -5 days beside
        // the fresh batch's 15, which is 15 − 20 = -5.
        feiNiu.AddKuCun(1500, Today.AddDays(-20));
        Call("GuanLiPanel.ShowPanel", "GuanLiPanel.OnShiCaiButtonClick");
        var items = FrameDriver.FindComponents<PreKuCunShiCaiItem>();
        // The expired ingredient sorts first, and the rest follow by soonest expiry.
        Assert.Equal(new[] { 4, 2, 3, 1 }, items.Select(item => item.kuCunShiCai.shiCaiId));
        Assert.Equal("<color=#CF1D1D>已过期1.5KG</color>", items[0].baoZhiQiText.text);

        Call("PreKuCunShiCaiItem#0.OnShiCaiClick");
        Assert.StartsWith("1.5KG\r\n", Gm.kuCunPanel.dangQianKuCunText.text);
        Assert.Equal("-5天\r\n15天", Gm.kuCunPanel.shengYuBaoZhiQiText.text);
        // Declining the discard prompt keeps the batch. Only the accepted second prompt removes it
        // and closes the detail view, leaving one batch.
        Assert.Contains("是否立即丢弃已过期的【肥牛卷】x1.5KG", Call("KuCunPanel.OnShiCaiXiangQingChuLiGuoQiClick", No));
        Assert.Contains("过期库存食材处理成功", Call("KuCunPanel.OnShiCaiXiangQingChuLiGuoQiClick", Yes));
        Assert.Single(feiNiu.shiCaiDatas);
        Assert.False(Gm.kuCunPanel.shiCaiXiangQingGo.activeSelf);
        // Row 3 holds only fresh stock, so the discard button reports that nothing has expired.
        Assert.Contains("当前无过期食材", Call("PreKuCunShiCaiItem#3.OnShiCaiClick", "KuCunPanel.OnShiCaiXiangQingChuLiGuoQiClick"));
    }

    [Fact]
    public void DishesAreFilteredUnlockedInOrderAndImprovedByAChefOfTheNextStar()
    {
        TestGame.OpenShop();
        // "set" writes the dropdown value before OnSaiXuanClick reads it. Filter 1 shows 12 of the
        // 16 dishes.
        TestGame.Run("call CaiPinPanel.ShowPanel\nset CaiPinPanel.saiXuanDropdown 1\ncall CaiPinPanel.OnSaiXuanClick");
        Assert.StartsWith("筛选菜品数量：12/16", Gm.caiPinPanel.caiPinJieSuoJinDuText.text);
        TestGame.Run("set CaiPinPanel.saiXuanDropdown 2\ncall CaiPinPanel.OnSaiXuanClick");
        // Filter 2 lists unlocked level-0 dishes, and a new save has four of them.
        Assert.Equal(4, FrameDriver.FindComponents<PreCaiPinItem>().Count(item => item.caiPin.isJieSuo && item.caiPin.caiPinJiBie == 0));
        TestGame.Run("set CaiPinPanel.saiXuanDropdown 0\ncall CaiPinPanel.OnSaiXuanClick");

        // Unlocks follow a chain: 藕片 is refused until 豆腐 is unlocked, and 黄喉 is refused until
        // renQi is high enough.
        Assert.Contains("需要先解锁豆腐", TapDish("藕片"));
        Assert.Contains("菜品解锁成功", TapDish("豆腐") + TapDish("藕片"));
        Assert.Contains("店铺人气不足，无法解锁", TapDish("黄喉"));
        Role.renQi = 30;
        Role.ziJin = 1000;
        // With 1,000 in funds the prompt offers a 2,000 loan, so the unlock costs 3,000. Accepting
        // leaves funds at 1,000 + 2,000 − 3,000 = 0.
        Assert.Contains("可向银行贷款2,000元", TapDish("黄喉"));
        Assert.Contains("菜品解锁成功", Call(Yes));
        Assert.True(Dish("黄喉").isJieSuo && Role.ziJin == 0);

        // Improving a dish needs a chef of at least the star its next level asks for, and 土豆片 at
        // level 0 asks for one star.
        Assert.Contains("需要至少一名不低于1星的厨师", TapDish("土豆片"));
        Role.ziJin = 100000;
        Role.keFenPeiChuShiJingYan = 100000;
        TestGame.Hire("ChuShiPanel", 1);
        // One hired chef is raised a star, using the ample funds and experience set just above.
        Call("PreChuShiItem#0.OnShengXingButtonClick", Yes);
        CaiPin tuDou = Dish("土豆片");
        // This is traced as in the next test's rate check, with 12 in place of 36: 1200 / (100 ×
        // 12) = 1, the 100% shown. The cost of 2,400 = 200 × 12 against 400 in funds gives the
        // 2,000 loan.
        tuDou.gaiJinXiaoLiang = 1200;
        Role.ziJin = 400;
        // Reopening rebuilds the rows so the tap sees the new chef and the set sales.
        Call("CaiPinPanel.ShowPanel");
        string output = TapDish("土豆片");
        Assert.Contains("改良成功率为100%\r\n2、消耗资金2,400元\r\n3、改进成功后售价由12元/份提升到13.2元/份", output);
        Assert.Contains("可向银行贷款2,000元", output);
        Assert.Contains("菜品改良成功，售价提升", Call(Yes));
        // A success raises the price by 10%: 12 × 1.1 = 13.2.
        Assert.Equal(13.2, tuDou.GetCaiPinShouJia(), 3);
    }

    [Fact]
    public void TheImprovementRateGrowsWithSalesAndFailuresAndSpecialLevelsBringEvents()
    {
        TestGame.OpenShop();
        CaiPin maoDu = Dish("毛肚");
        maoDu.gaiJinXiaoLiang = 360;
        // Level 0 rate: 360 / (100 × 36) = 0.1.
        Assert.Equal(360 / (100 * 36.0), maoDu.GetGaiJinChengGongLv(), 6);
        maoDu.lianXuGaiJinShiBaiCiShu = 2;
        maoDu.caiPinJiBie = 1;
        // At level 1 the divisor becomes 800 × 36, and each consecutive failure multiplies by
        // 1.07: 0.0125 × 1.1449 ≈ 0.0143.
        Assert.Equal(360 / (800 * 36.0) * Math.Pow(1.07f, 2), maoDu.GetGaiJinChengGongLv(), 6);
        // Level 1 cost: 200 × 5 × 36 = 36,000.
        Assert.Equal(200 * 5 * 36, maoDu.GetGaiJinHuaFei());
        maoDu.gaiJinXiaoLiang = 100000;
        // Large sales cap the rate at 1.
        Assert.Equal(1, maoDu.GetGaiJinChengGongLv());
        maoDu.caiPinJiBie = 5;
        // Level 5 gives a rate of 0, so the dish goes no further.
        Assert.Equal(0, maoDu.GetGaiJinChengGongLv());

        // A chef with a very high serve count gets its star from RefreshChuShiXingJi, so the chef
        // rule does not block the attempt.
        GameDatas.chuShis.Add(new ChuShi() { baseChuCaiSuDu = 3, yiChuCaiCiShu = 100000 });
        GameDatas.chuShis[0].RefreshChuShiXingJi();
        // Zero sales at level 0 give a zero rate, so the attempt fails. With four failures
        // already, this fifth one prints the message and adds 5 base traffic.
        maoDu.caiPinJiBie = maoDu.gaiJinXiaoLiang = 0;
        maoDu.lianXuGaiJinShiBaiCiShu = 4;
        int jiChu = RoleController.GetJiChuKeLiuLiang();
        string output = Call("CaiPinPanel.ShowPanel") + TapDish("毛肚");
        Assert.Contains("连续改良失败5次了", output);
        Assert.Equal(jiChu + 5, RoleController.GetJiChuKeLiuLiang());

        // Unlocking the earlier dishes and raising renQi makes 虾滑 unlockable. Its unlock announces
        // a celebrity visit booked for today.
        Dish("豆腐").isJieSuo = Dish("藕片").isJieSuo = Dish("黄喉").isJieSuo = true;
        Role.renQi = 50;
        output = Call("CaiPinPanel.ShowPanel") + TapDish("虾滑");
        Assert.Contains("解锁该菜品后将触发名人光临事件", output);
        Assert.Contains("特意让助理打电话来预定一个【今天】的位置", output);
        Assert.Contains("光临本店", Call(Yes));
        // The visit's buff is dated today, and its event is queued in suiJiShiJianList.
        Assert.Equal(Today, GameDatas.dianPuBuffs[enDianPuBuff.weiShangLaiBa]);
        Assert.Contains(enSuiJiShiJianType.MingRenGuangLin, GameDatas.suiJiShiJianList);
    }

    [Fact]
    public void PromotionsAreConfirmedPaidOrWatchedAndShowInTheForecast()
    {
        TestGame.OpenShop();
        XuanChuanPanel panel = Gm.xuanChuanPanel;
        // Option 0 costs 300. Before opening hours its effect starts tomorrow.
        string output = Call("XuanChuanPanel.ShowPanel", "XuanChuanPanel.OnXuanChuanFangShiClick 0", Yes);
        Assert.Contains("花费300元进行一次派发传单宣传，预计日客流量+5", output);
        Assert.Contains("宣传效果从明日生效", output);
        // A promotion that is still running refuses a second order.
        Assert.Contains("该宣传已处于进行中", Call("XuanChuanPanel.OnXuanChuanFangShiClick 0", Yes));

        // Option 2 succeeds and its follow-up dialog is declined. Funds stay at 20,000 − 300 =
        // 19,700, so this path charges nothing.
        output = Call("XuanChuanPanel.OnXuanChuanFangShiClick 2", Yes, No);
        Assert.Contains("[对话框] 成功委派宣传任务，宣传效果从明日生效", output);
        Assert.Equal(19700, Role.ziJin, 3);

        // Options 5 and 4 open a list of scales. Declining a row's dialog only shows its chance of
        // a double reward.
        Call("XuanChuanPanel.OnXuanChuanFangShiClick 5");
        Assert.Contains("30%的概率获得双倍人气", Call("PreXuanChuanJiBieItem#0.OnJiBieClick", No));
        Assert.Contains("50%的概率获得双倍厨师经验", Call("XuanChuanPanel.OnXuanChuanFangShiClick 4", "PreXuanChuanJiBieItem#1.OnJiBieClick", No));
        Call("XuanChuanPanel.OnXuanChuanFangShiClick 3");
        // Row 1 of option 3 costs 7,500 for +22 traffic a day.
        Assert.StartsWith("费用：7,500元\r\n效果：+22客流量/日", panel.xuanChuanJiBieItemList[1].xiaoGuoText.text);
        Role.ziJin = 500;
        // 7,500 against 500 in funds offers a 7,000 loan. The two Yes answers confirm the order
        // and the loan, and the scale list then closes.
        output = Call("PreXuanChuanJiBieItem#1.OnJiBieClick", Yes, Yes);
        Assert.Contains("花费7,500元进行一次地铁广告宣传，预计日客流量+22", output);
        Assert.Contains("可向银行贷款7,000元", output);
        Assert.Contains("宣传效果从明日生效", output);
        Assert.False(panel.xuanChuanJiBiePanel.activeSelf);

        Role.ziJin = 10000;
        // During opening hours a promotion works the same day. Option 1 costs 1,000 (10,000 →
        // 9,000) and adds +8 in row 3 of the traffic breakdown.
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.YingYe;
        Assert.Contains("宣传效果今日生效", Call("XuanChuanPanel.OnXuanChuanFangShiClick 1", Yes, "YingYePanel.ShowPanel"));
        Assert.Equal(9000, Role.ziJin, 3);
        Assert.Equal("扫楼宣传<color=#984252> +8</color>", Gm.yingYePanel.keLiuLiangFenXiTextList[3].text);
    }

    [Fact]
    public void APromotionCostsAndGrowsWithItsScaleWorksInItsDaysAndThenCoolsDown()
    {
        TestGame.OpenShop();
        XuanChuanData diTe = GameDatas.xuanChuanDatas[enXuanChuanType.DiTeGuangGao];
        // Each scale costs 2.5 times the one before: 3,000 × 2.5 = 7,500, then 18,750, then
        // 46,875.
        Assert.Equal(new[] { 3000, 7500, 18750, 46875.0 }, Enumerable.Range(0, 4).Select(diTe.GetXuanChuanFeiYong));
        Assert.Equal(new[] { 15, 22, 33, 50 }, Enumerable.Range(0, 4).Select(s => diTe.GetXuanChuanXiaoGuo(s, false)));
        // A renQi of 15,000 lifts scale 0 from 15 to 16.
        Role.renQi = 15000;
        Assert.Equal(16, diTe.GetXuanChuanXiaoGuo(0, false));

        // With the running flag, a start dated tomorrow gives 0. Six days back still gives 16 and
        // seven days back gives 0, so an effect covers its start day and the six after.
        diTe.lastXuanChuanDateTime = Today.AddDays(1);
        Assert.Equal(0, diTe.GetXuanChuanXiaoGuo(0, true));
        diTe.lastXuanChuanDateTime = Today.AddDays(-6);
        Assert.Equal(16, diTe.GetXuanChuanXiaoGuo(0, true));
        diTe.lastXuanChuanDateTime = Today.AddDays(-7);
        Assert.Equal(0, diTe.GetXuanChuanXiaoGuo(0, true));
        // Seven days back the promotion is cooling down. Its entry shows red as usable in 7 days,
        // and ordering it is refused.
        string output = Call("XuanChuanPanel.ShowPanel", "XuanChuanPanel.OnXuanChuanFangShiClick 3", "PreXuanChuanJiBieItem#0.OnJiBieClick", Yes);
        Assert.Equal("<color=#CF1D1D>该宣传7天后可用</color>", Gm.xuanChuanPanel.xuanChuanTextList[3].text);
        Assert.Contains("[提示] 该宣传7天后可用", output);
        // Fourteen days back the cooldown is over and the order goes through.
        diTe.lastXuanChuanDateTime = Today.AddDays(-14);
        Assert.Contains("成功委派宣传任务", Call("XuanChuanPanel.OnXuanChuanFangShiClick 3", "PreXuanChuanJiBieItem#0.OnJiBieClick", Yes));
    }

    [Fact]
    public void PropertyIsBoughtInOrderAndLeasesEndLastShopFirstWithTheirTables()
    {
        TestGame.OpenShop();
        // Leasing properties 1 and 2 and adding tables 10 and 11 gives the leases tables that
        // ending them must take away.
        GameDatas.fangChanDatas[1].fangChanZhuangTai = GameDatas.fangChanDatas[2].fangChanZhuangTai = enFangChanZhuangTai.ZuYong;
        foreach (int id in new[] { 10, 11 })
        {
            GameDatas.zhuoZis.Add(id, new ZhuoZi(id));
            Gm.mainUIPanel.AddZhuoZi(GameDatas.zhuoZis[id]);
        }
        Call("GuanLiPanel.ShowPanel", "GuanLiPanel.OnGuDingZiChanButtonClick");
        Assert.Equal(3, FrameDriver.FindComponents<PreFangChanItem>().Count);
        // Row 0 is the base shop, so its lease cannot end, and row 1 cannot be bought before row 0
        // is owned.
        Assert.Contains("基础商铺，无法解约", TapFangChan(0, 0));
        Assert.Contains("需要先拥有商铺1号", TapFangChan(1, 1));
        // The first property costs 300,000. One short is refused, the exact amount buys it, and
        // the total then reads 30万.
        Role.ziJin = 299999;
        Assert.Contains("资金不足，无法购买房产", TapFangChan(0, 1));
        Role.ziJin = 300000;
        Assert.Contains("成功购买房产", TapFangChan(0, 1));
        Assert.Equal("自有资产总计：30万元", Gm.guDingZiChanPanel.guDingZiChanZongJiText.text);

        // Leases end from the last shop down, so row 1 waits for row 2. Ending a lease is allowed
        // only while the status is DaiYingYe.
        Assert.Contains("需要先解约商铺3号", TapFangChan(1, 0));
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.YingYe;
        Assert.Contains("只有在待营业状态下才可解约", TapFangChan(2, 0));
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiYingYe;
        // Ending both leases removes tables 10 and 11 from GameDatas and from the main screen,
        // back to six, and leaves one property row.
        Assert.Contains("解约成功", TapFangChan(2, 0) + TapFangChan(1, 0));
        Assert.Equal(6, GameDatas.zhuoZis.Count);
        Assert.DoesNotContain(Gm.mainUIPanel.zhuoZiItemList, item => item.zhuoZi.zhuoZiId >= 10);
        Assert.Single(FrameDriver.FindComponents<PreFangChanItem>());
    }

    [Fact]
    public void AFranchiseNeedsAnOwnedSlotAndFundsAndItsIncomeIsCollectedOnMondays()
    {
        TestGame.OpenShop();
        string touZi = "LianSuoJiaMengPanel.OnAddLianSuoButtonClick";
        // With no owned property there is no franchise slot.
        Assert.Contains("需要购买固定资产以解锁更多的连锁加盟店", Call("GuanLiPanel.ShowPanel", "GuanLiPanel.OnLianSuoJiaMengButtonClick", touZi, Yes));
        GameDatas.fangChanDatas[0].fangChanZhuangTai = enFangChanZhuangTai.ZiYou;
        // Opening a franchise costs more than 29,999 and no more than 40,000.
        Role.ziJin = 29999;
        Assert.Contains("资金不足，无法投资开启连锁加盟店", Call(touZi, Yes));
        Role.ziJin = 40000;
        Assert.Contains("投资连锁加盟店成功", Call(touZi, Yes));

        LianSuoJiaMengData lianSuo = GameDatas.lianSuoJiaMengDatas[0];
        // One paid day books 300 of fixed income, and the last riLiRuns entry becomes the weekly
        // total.
        PayTheDay();
        Assert.Equal(300, lianSuo.guDingShouYi, 3);
        Assert.Equal(GameDatas.riLiRuns.Last(), lianSuo.zongDianZhouLiRu, 3);
        // Income can be claimed only on Mondays, so the tap is refused here.
        Assert.Contains("每周一才可领取收益", Call("LianSuoJiaMengPanel.ShowPanel", "PreLianSuoItem#0.OnLianSuoClick"));

        // The date is moved so that the next paid day makes the income claimable.
        GameDatas.currentDateTime = new DateTime(2020, 6, 7);
        GameDatas.dianPuJinRiData.jinRiCaiPinShouRu = 5000;
        PayTheDay();
        Assert.True(lianSuo.isKeLingQu);
        // The second paid day adds another 300 of fixed income.
        Assert.Equal(600, lianSuo.guDingShouYi, 3);
        // Claimable income is the weekly total × the property's franchise ratio + the fixed
        // income. The 5,000 of dish income pushes it past 600.
        double shouYi = lianSuo.zongDianZhouLiRu * GameDatas.fangChanDatas[0].lianSuoDianShouYiBiLi + lianSuo.guDingShouYi;
        Assert.True(shouYi > 600);
        Assert.Equal(shouYi, lianSuo.GetKeLingQuShouYi(), 3);
        double ziJin = Role.ziJin;
        // Claiming adds the amount to funds and resets the claimable amount to 0.
        Assert.Contains("成功领取", Call("LianSuoJiaMengPanel.ShowPanel", "PreLianSuoItem#0.OnLianSuoClick"));
        Assert.Equal(ziJin + shouYi, Role.ziJin, 3);
        Assert.Equal(0, lianSuo.GetKeLingQuShouYi());
    }

    [Fact]
    public void TechLevelsAreBoughtInOrderAndTheirGainsAddUpInStaffSpeeds()
    {
        TestGame.OpenShop();
        TestGame.Hire("ChuShiPanel", 1);
        TestGame.Hire("FuWuYuanPanel", 1);
        // These are the speeds before any tech is bought.
        double chuCai = GameDatas.chuShis[0].GetChuCaiSuDu(), dianCan = GameDatas.fuWuYuans[0].GetDianCanXiaoLv();
        Call("KeJiPanel.ShowPanel");
        // Level 1 costs 5,000 and level 2 costs 10,000. 14,999 buys level 1 and leaves 9,999, one
        // short of level 2.
        Role.ziJin = 14999;
        Assert.Contains("花费5,000元激活1级点餐效率科技，激活后点餐效率提升5", Call("PreKeJiItem#0.OnKeJiClick", Yes));
        string output = Call("PreKeJiItem#0.OnKeJiClick", Yes);
        Assert.Contains("花费10,000元激活2级点餐效率科技，激活后点餐效率提升5", output);
        Assert.Contains("资金不足，激活科技失败", output);
        // The extra 5,001 makes 15,000, exactly level 2 of row 0 plus level 1 of row 1, which is
        // why funds end at 0.
        Role.ziJin += 5001;
        Call("PreKeJiItem#0.OnKeJiClick", Yes, "PreKeJiItem#1.OnKeJiClick", Yes);
        Assert.Equal(0, Role.ziJin, 3);
        Assert.Equal("当前科技加成：\r\n点餐效率+10、出菜效率+5\r\n用餐效率+0、清洁效率+0", Gm.keJiPanel.keJiJiaChengText.text);
        // The +10 and +5 gains divide the measured values by 1.1 and 1.05, within 0.01.
        Assert.InRange(GameDatas.fuWuYuans[0].GetDianCanXiaoLv(), dianCan / 1.1 - 0.01, dianCan / 1.1 + 0.01);
        Assert.InRange(GameDatas.chuShis[0].GetChuCaiSuDu(), chuCai / 1.05 - 0.01, chuCai / 1.05 + 0.01);
        // Level 10 is the cap checked for row 3.
        GameDatas.keJis[enKeJiType.QingJieJiaXiao] = 10;
        Assert.Contains("该科技已经满级", Call("PreKeJiItem#3.OnKeJiClick"));
    }
}
