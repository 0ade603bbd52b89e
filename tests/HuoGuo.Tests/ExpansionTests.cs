/*
 * Follows the main panel's add button from adding a table to renting the next shop, and the
 * once-a-day ad boosts, using TestGame scripts to press buttons and DoOneDayOver to pass days.
 */
using System;
using Xunit;

public class ExpansionTests
{
    static GameManager Gm { get { return GameManager.gameManagerInsta; } }

    [Fact]
    public void TheAddButtonBuildsATableThenTheNextShop()
    {
        TestGame.OpenShop();
        int tableCost = GameDatas.kuoJianZhuoZiHuaFei[0];
        // A table costs kuoJianZhuoZiHuaFei[0] from the starting 20000 and is built after two
        // day-overs, giving 7 tables.
        Assert.Contains("花费" + CommonDefine.NumberToString(tableCost) + "元添加一张桌子，需要2天", TestGame.Run("call MainUIPanel.OnAddButtonClick"));
        TestGame.Run("call SelectPanel.OnSelectButtonClick 1");
        Assert.Equal(20000 - tableCost, GameDatas.roleJiaMiData.ziJin);
        Assert.Equal(enAddButtonStatus.AddZhuoZi, GameDatas.addButtonStatus);
        RoleController.DoOneDayOver();
        Assert.Equal("添加桌子中，剩余1天", Gm.mainUIPanel.addButtonText.text);
        RoleController.DoOneDayOver();
        Assert.Equal(7, Gm.mainUIPanel.zhuoZiItemList.Count);
        Assert.Equal(enAddButtonStatus.NULL, GameDatas.addButtonStatus);

        // At 10 tables the button offers the next shop; being 5000 short of its zhuangXiuHuaFei
        // brings a 5000 loan offer, and accepting starts KuoZuMianJi.
        for (int id = 7; id < 10; id++)
        {
            GameDatas.zhuoZis.Add(id, new ZhuoZi(id));
        }
        GameDatas.roleJiaMiData.ziJin = GameDatas.fangChanDatas[1].zhuangXiuHuaFei - 5000;
        Assert.Contains("租用并装修下一间店面", TestGame.Run("call MainUIPanel.OnAddButtonClick"));
        Assert.Contains("可向银行贷款5,000元", TestGame.Run("call SelectPanel.OnSelectButtonClick 1"));
        TestGame.Run("call SelectPanel.OnSelectButtonClick 1");
        Assert.Equal(enAddButtonStatus.KuoZuMianJi, GameDatas.addButtonStatus);
        // Pressing during KuoZuMianJi with option 1 finishes the work at once; that uses the day's
        // ad speed-up, so a later table reports it already used.
        Assert.Contains("扩建完成", TestGame.Run("call MainUIPanel.OnAddButtonClick\ncall SelectPanel.OnSelectButtonClick 1"));
        Assert.Equal(enFangChanZhuangTai.ZuYong, GameDatas.fangChanDatas[1].fangChanZhuangTai);
        Assert.Equal(100, RoleController.GetDianPuMianJi());

        GameDatas.roleJiaMiData.ziJin = 100000;
        Assert.Contains("添加一张桌子", TestGame.Run("call MainUIPanel.OnAddButtonClick"));
        TestGame.Run("call SelectPanel.OnSelectButtonClick 1");
        Assert.Contains("今天已经使用过广告加速了", TestGame.Run("call MainUIPanel.OnAddButtonClick"));
    }

    [Fact]
    public void AnAdBoostRunsForTheDayAndCannotBeStackedMeanwhile()
    {
        TestGame.OpenShop();
        int renShu = RoleController.GetPaiDuiRenShuShangXian();
        // The boost multiplies the queue limit by 1.3, shows its description in adZengYiText and
        // records today; a second press is refused, and DoOneDayOver clears it.
        Assert.Contains("获得增益", TestGame.Run("call MainUIPanel.OnAdZengYiClick AddPaiDuiShiJianShangXian"));
        Assert.Equal((int)(renShu * 1.3f), RoleController.GetPaiDuiRenShuShangXian());
        Assert.Equal(enAdZengYi.AddPaiDuiShiJianShangXian.GetEnumDescription() + "\r\n", Gm.mainUIPanel.adZengYiText.text);
        Assert.Equal(GameDatas.GetCurrentDateDay(), GameDatas.adZengYiLastDateTimes[enAdZengYi.AddPaiDuiShiJianShangXian]);
        Assert.Contains("该增益正在生效中", TestGame.Run("call MainUIPanel.OnAdZengYiClick AddPaiDuiShiJianShangXian"));
        RoleController.DoOneDayOver();
        Assert.Empty(GameDatas.adZengYis);
        Assert.Equal("", Gm.mainUIPanel.adZengYiText.text);
        Assert.Equal(renShu, RoleController.GetPaiDuiRenShuShangXian());
    }
}
