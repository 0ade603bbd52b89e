/*
 * Drives the shop's soup base, drink and sauce upgrades, clearance buying, the redeem code and the
 * sound toggle through TestGame's scripted "call" and "set" commands. It then reads the results
 * from GameDatas and from the panels reached through the GameManager singleton. Most checks match
 * a substring of the text TestGame.Run returns, or a label's text. Confirm wraps the common case
 * of a click that opens a confirmation dialog followed by choosing that dialog's option 1. The
 * drink jump table is static shared data, so the test that rigs it restores it in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
    /// <summary>
    /// Shortcut to the GameManager singleton, through which every panel and the sound manager are
    /// reached.
    /// </summary>
    static GameManager Gm { get { return GameManager.gameManagerInsta; } }

    /// <summary>
    /// Runs the click, then answers the dialog it raised with option 1, and returns the script
    /// output of both steps together.
    /// </summary>
    static string Confirm(string call)
    {
        return TestGame.Run("call " + call + "\ncall SelectPanel.OnSelectButtonClick 1");
    }

    [Fact]
    public void SoupBasesRiseInOrderWithPopularityEachLevelAddingBaseTraffic()
    {
        // On a fresh shop the first soup base has too little popularity behind it, and the second
        // is locked until the first is at max level.
        TestGame.OpenShop();
        TestGame.Run("call GuoDiPanel.ShowPanel");
        Assert.Contains("店铺人气不足", Confirm("PreGuoDiItem#0.OnGuoDiClick"));
        Assert.Contains("需要前一个锅底评级为满级", Confirm("PreGuoDiItem#1.OnGuoDiClick"));
        int traffic = RoleController.GetJiChuKeLiuLiang();
        // Gives exactly ten times the first level's cost, so the ten upgrades below can only
        // succeed if each level costs the same and they use it all, leaving 0.
        GameDatas.roleJiaMiData.renQi = GameDatas.guoDiDatas[0].xiaoHaoRenQi * 10;
        for (int i = 0; i < 10; i++)
        {
            Assert.Contains("锅底研发成功", Confirm("PreGuoDiItem#0.OnGuoDiClick"));
        }
        Assert.Equal(0, GameDatas.roleJiaMiData.renQi);
        // Each soup level adds one to base traffic, so ten levels add 10.
        Assert.Equal(traffic + 10, RoleController.GetJiChuKeLiuLiang());
        Assert.Equal("Lv10/10", Gm.guoDiPanel.guoDiItemList[0].guoDiDengJiText.text);
        Assert.Equal("+10/天", Gm.guoDiPanel.keLiuLiangText.text);
        Assert.Contains("已经达到最大等级", Confirm("PreGuoDiItem#0.OnGuoDiClick"));
        // With the first base at max, the second is no longer blocked by order, only by the
        // popularity that is now used up.
        Assert.Contains("店铺人气不足", Confirm("PreGuoDiItem#1.OnGuoDiClick"));
        TestGame.Run("call YingYePanel.ShowPanel");
        // The business panel's traffic breakdown shows the new base traffic as a "+N" entry.
        Assert.Contains("+" + (traffic + 10) + "<", Gm.yingYePanel.keLiuLiangFenXiTextList[0].text);
    }

    [Fact]
    public void DrinksRiseInOrderWithFundsAndEachLevelAddsToEveryTablesBill()
    {
        TestGame.OpenShop();
        TestGame.Run("call YinPinPanel.ShowPanel");
        GameDatas.roleJiaMiData.ziJin = 0;
        Assert.Contains("店铺资金不足", Confirm("PreYinPinItem#0.OnYinPinClick"));
        GameDatas.roleJiaMiData.ziJin = 10000;
        Assert.Contains("需要前一个饮品评级为满级", Confirm("PreYinPinItem#1.OnYinPinClick"));
        Assert.Contains("饮品研发成功", Confirm("PreYinPinItem#0.OnYinPinClick"));
        // A single upgrade may jump several levels at random, so only the 1 to 10 range is certain
        // here.
        int dengJi = GameDatas.yinPinDatas[0].yinPinDengJi;
        Assert.InRange(dengJi, 1, 10);
        Assert.Equal(10000 - GameDatas.yinPinDatas[0].xiaoHaoZiJin, GameDatas.roleJiaMiData.ziJin);
        // The per-table bonus equals the drink level, at one yuan per level.
        Assert.Equal("+" + dengJi + "元/桌", Gm.yinPinPanel.keDanJiaZengYiText.text);

        // A table paying for no dishes pays the drinks alone.
        Gm.mainUIPanel.zhuoZiItemList[0].zhuoZi.zhuoZiStatus = enZhuoZiStatus.ShouKuan;
        double ziJin = GameDatas.roleJiaMiData.ziJin;
        TestGame.Run("call PreZhuoZiItem#0.OnZhuoZiClick 0");
        // Funds rise by exactly the drink bonus, compared to 3 decimal places.
        Assert.Equal(ziJin + dengJi, GameDatas.roleJiaMiData.ziJin, 3);
        Assert.Equal(dengJi, GameDatas.dianPuJinRiData.jinRiYinPinShouRu);
    }

    [Fact]
    public void ADrinkUpgradeCanJumpSeveralLevelsButNotPastTheMax()
    {
        TestGame.OpenShop();
        GameDatas.roleJiaMiData.ziJin = 100000;
        TestGame.Run("call YinPinPanel.ShowPanel");
        // Copy of the jump weights, taken before they are rigged so the finally block can put them
        // back for other tests.
        Dictionary<int, double> gaiLvs = new Dictionary<int, double>(GameDatas.yinPinBaoJiGaiLvs);
        try
        {
            // Only the three-level jump can come up.
            foreach (int key in gaiLvs.Keys)
            {
                // Weight 1 on key 3 and 0 on all others makes the jump deterministic.
                GameDatas.yinPinBaoJiGaiLvs[key] = key == 3 ? 1 : 0;
            }
            Assert.Contains("直接提升3级", Confirm("PreYinPinItem#0.OnYinPinClick"));
            Assert.Equal(3, GameDatas.yinPinDatas[0].yinPinDengJi);
            // Starting at 8, a 3-level jump is capped at the max of 10, so the message reports
            // only 2 levels.
            GameDatas.yinPinDatas[0].yinPinDengJi = 8;
            Assert.Contains("直接提升2级", Confirm("PreYinPinItem#0.OnYinPinClick"));
            Assert.Equal(10, GameDatas.yinPinDatas[0].yinPinDengJi);
            foreach (int key in gaiLvs.Keys)
            {
                GameDatas.yinPinBaoJiGaiLvs[key] = key == 10 ? 1 : 0;
            }
            // The second drink is unlocked now that the first is at max, and the full-level jump
            // takes it straight to 10.
            Assert.Contains("直接提升满级", Confirm("PreYinPinItem#1.OnYinPinClick"));
            Assert.Equal(10, GameDatas.yinPinDatas[1].yinPinDengJi);
            // Two drinks at level 10 give 10 + 10 = 20 per table.
            Assert.Equal("+20元/桌", Gm.yinPinPanel.keDanJiaZengYiText.text);
        }
        finally
        {
            foreach (var pair in gaiLvs)
            {
                GameDatas.yinPinBaoJiGaiLvs[pair.Key] = pair.Value;
            }
        }
    }

    [Fact]
    public void SaucesCollectFromDinersAndFridaysClaimPaysOnlyThoseAtTheirMinimum()
    {
        TestGame.OpenShop();
        GameDatas.roleJiaMiData.ziJin = 100000;
        TestGame.Run("call JiangLiaoPanel.ShowPanel");
        Assert.Contains("提升【香油蒜泥】评级成功", Confirm("PreJiangLiaoItem#0.OnJiangLiaoClick"));
        Confirm("PreJiangLiaoItem#0.OnJiangLiaoClick");
        Confirm("PreJiangLiaoItem#1.OnJiangLiaoClick");
        JiangLiaoData met = GameDatas.jiangLiaoDatas[0], missed = GameDatas.jiangLiaoDatas[1];
        // Three upgrades cost 1000, 1900 and 2000: two on the first sauce and one on the second.
        Assert.Equal(100000 - 1000 - 1900 - 2000, GameDatas.roleJiaMiData.ziJin, 3);
        Assert.Equal(2, met.dengJi);
        // Nothing can be claimed before a daily bill has been paid.
        Assert.Contains("无人气可领取", TestGame.Run("call JiangLiaoPanel.OnLingQuButtonClick"));

        // Thursday's bill with 300 diners: 4% of them reaches the first sauce's minimum, 2% stays
        // under the second's.
        GameDatas.currentDateTime = new System.DateTime(2020, 6, 4);
        GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu = 300;
        // Marking the shop as awaiting payment and paying the bill is what credits each sauce with
        // its share of the day's diners.
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiZhiFuFeiYong;
        TestGame.Run("call DaYangPenl.ShowPanel True\ncall DaYangPenl.OnZhiFuButtonClick");
        // 4% of 300 diners is 12 and 2% is 6.
        Assert.Equal(12, met.leiJiRenQi);
        Assert.True(met.leiJiRenQi >= met.GetZuiXinRenQiZhi());
        Assert.Equal(6, missed.leiJiRenQi);
        Assert.True(missed.leiJiRenQi < missed.GetZuiXinRenQiZhi());

        double renQi = GameDatas.roleJiaMiData.renQi;
        TestGame.Run("call JiangLiaoPanel.ShowPanel");
        Assert.Contains("收集失败", Gm.jiangLiaoPanel.jiangLiaoItemList[1].zhuangTaiText.text);
        // Only the sauce that met its minimum pays out. The other's 6 is not added, yet both
        // totals are cleared.
        Assert.Contains("成功领取12人气", TestGame.Run("call JiangLiaoPanel.OnLingQuButtonClick"));
        Assert.Equal(renQi + 12, GameDatas.roleJiaMiData.renQi);
        Assert.All(new[] { met, missed }, j => Assert.True(j.leiJiRenQi == 0 && !j.isLingQuZhuangTai));
        // After the claim, the main screen's sauce indicator is hidden.
        Assert.False(Gm.mainUIPanel.jiangLiaoKeYongFlg.activeSelf);

        // Forcing the max level checks the cap message without paying for every level.
        met.dengJi = GameDatas.MaxJiangLiaoDengJi;
        Assert.Contains("评级已达最大等级", TestGame.Run("call PreJiangLiaoItem#0.OnJiangLiaoClick"));
    }

    [Fact]
    public void ClearanceOffersAreBoughtOnLoanAndArriveWithTheirShelfLife()
    {
        // Offers as DoShuaiMai makes them in the afternoon; a quiet shop uses no stock meanwhile.
        TestGame.OpenShop();
        for (int id = 1; id <= 3; id++)
        {
            // Three offers with quantity 4 × id, at half price and with 2 days of shelf life.
            GameDatas.shuaiMaiDatas.Add(new ShuaiMaiData { shiCaiId = id, shiCaiShuLiang = 4 * id, zheKou = 0.5f, shengYuBaoZhiQi = 2 });
        }
        TestGame.Run("call ShuaiMaiPanel.ShowPanel");
        Assert.Contains("未选中任何食材", TestGame.Run("call ShuaiMaiPanel.OnGouMaiButtonClick"));
        // Selects the offers for ids 1 and 3.
        TestGame.Run("call PreShuaiMaiItem#0.OnShiCaiClick\ncall PreShuaiMaiItem#2.OnShiCaiClick");
        List<ShuaiMaiData> bought = new List<ShuaiMaiData> { GameDatas.shuaiMaiDatas[0], GameDatas.shuaiMaiDatas[2] };
        double price = bought.Sum(s => s.GetJiaGe());
        Assert.Equal(CommonDefine.NumberToString(price) + "元", Gm.shuaiMaiPanel.zongJiaText.text);

        // Leaves funds 100 short, so buying offers a bank loan for the gap. The second dialog
        // answer at the next line accepts it.
        GameDatas.roleJiaMiData.ziJin = price - 100;
        Assert.Contains("可向银行贷款100元", Confirm("ShuaiMaiPanel.OnGouMaiButtonClick"));
        Assert.Contains("购买成功", TestGame.Run("call SelectPanel.OnSelectButtonClick 1"));
        // The loan covers the gap, so funds end at exactly 0, and the full price is booked as
        // today's purchase spending.
        Assert.Equal(0, GameDatas.roleJiaMiData.ziJin, 3);
        Assert.Equal(price, GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu, 3);
        Assert.False(Gm.shuaiMaiPanel.gameObject.activeSelf);
        foreach (ShuaiMaiData offer in bought)
        {
            KuCunShiCai kuCun = GameDatas.shiCaiKuCuns[offer.shiCaiId];
            // Stock arrives as 1000 units per unit of offered quantity: 4 gives 4000, and 12 gives
            // 12000.
            Assert.Equal(offer.shiCaiId * 4000, kuCun.GetKuCunShuLiang());
            Assert.Equal(2, kuCun.GetMinBaoZhiQi()[0]);
            Assert.Equal(0, offer.shiCaiShuLiang);
        }
        TestGame.Run("call ShuaiMaiPanel.ShowPanel");
        // Offers whose quantity dropped to 0 no longer show, leaving only id 2.
        Assert.Equal(2, FrameDriver.FindComponents<PreShuaiMaiItem>().Single().shuaiMaiData.shiCaiId);
        Assert.True(Gm.mainUIPanel.shuaiMaiButtonGo.activeSelf);
        GameDatas.roleJiaMiData.ziJin = 100000;
        TestGame.Run("call PreShuaiMaiItem.OnShiCaiClick");
        Confirm("ShuaiMaiPanel.OnGouMaiButtonClick");
        // Once every offer is bought, the main screen's clearance button hides.
        Assert.False(Gm.mainUIPanel.shuaiMaiButtonGo.activeSelf);
    }

    [Fact]
    public void TheWeChatCodeGivesFundsAndTrafficOnceThenItsButtonHides()
    {
        // The returned save folder is reloaded below to check that the reward persists.
        string folder = TestGame.OpenShop();
        Assert.True(Gm.mainUIPanel.weiXinZiJinButtonGo.activeSelf);
        TestGame.Run("call WeiXinZiJinPanel.ShowPanel");
        Assert.Contains("奖励兑换码输入不能为空", TestGame.Run("call WeiXinZiJinPanel.OnLingQuJiangLiClick"));
        // A wrong code is rejected.
        Assert.Contains("奖励兑换码验证错误", TestGame.Run("set WeiXinZiJinPanel.jiangLiDuiHuanMaInput 123456\ncall WeiXinZiJinPanel.OnLingQuJiangLiClick"));
        double ziJin = GameDatas.roleJiaMiData.ziJin;
        int traffic = RoleController.GetJiChuKeLiuLiang();
        // The panel checks the MD5 string of the code constant, as the code is handed out.
        string code = CommonDefine.MD5Code(GameDatas.JiangLiDuiHuanMaCode);
        Assert.Contains("成功获得30,000元资金、永久+2基础客流量", TestGame.Run("set WeiXinZiJinPanel.jiangLiDuiHuanMaInput " + code + "\ncall WeiXinZiJinPanel.OnLingQuJiangLiClick"));
        // The valid code adds 30000 funds and 2 base traffic.
        Assert.Equal(ziJin + 30000, GameDatas.roleJiaMiData.ziJin, 3);
        Assert.Equal(traffic + 2, RoleController.GetJiChuKeLiuLiang());
        Assert.False(Gm.weiXinZiJinPanel.gameObject.activeSelf);
        Assert.False(Gm.mainUIPanel.weiXinZiJinButtonGo.activeSelf);

        // Restarting from the same folder and entering the saved game keeps the button hidden and
        // the traffic bonus applied.
        TestGame.Start(folder);
        TestGame.Run("call PreCunDangItem.OnCunDangClick\ncall CunDangPanel.OnJinRuYouXi");
        Assert.False(Gm.mainUIPanel.weiXinZiJinButtonGo.activeSelf);
        Assert.Equal(traffic + 2, RoleController.GetJiChuKeLiuLiang());
    }

    [Fact]
    public void MutingSilencesEffectsAndMusicAndUnmutingRestoresThem()
    {
        TestGame.Start();
        SoundManager sound = Gm.soundManager;
        // The first click mutes music to 0. The second restores effects to 1 and music to 0.3.
        TestGame.Run("call CunDangPanel.OnSoundButtonClick");
        Assert.Equal(0, sound.musicAudioSource.volume);
        TestGame.Run("call CunDangPanel.OnSoundButtonClick");
        Assert.Equal(1, sound.soundAudioSource.volume);
        Assert.Equal(0.3f, sound.musicAudioSource.volume);
    }
}
