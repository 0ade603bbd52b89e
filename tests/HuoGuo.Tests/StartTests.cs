/*
 * Covers the start screen: naming and opening a new save, listing, entering and deleting saves
 * after a restart, keeping the sound switch, and the one-time favourite-dish quiz. Restarts reuse
 * the folder returned by TestGame.Start, so each check after a restart reads what the game stored
 * there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SaveNamesAreCheckedAndAGoodOneOpensTheShop()
    {
        TestGame.Start();
        // Building the scene and running the first frame raised no exception.
        Assert.Empty(FrameDriver.Exceptions);
        Assert.Contains("火锅店名字不能为空", TestGame.Run("call CunDangPanel.OnNewCunDangButtonClick\ncall CunDangPanel.OnKaiShiYouXiClick"));
        // Eleven characters exceed the ten allowed.
        Assert.Contains("不能超过10个字符", TestGame.NewSave("一二三四五六七八九十一"));
        Assert.Contains("店铺名字不能包含管理员", TestGame.NewSave("管理员的店"));
        TestGame.NewSave("老王火锅");
        MainUIPanel mainUIPanel = GameManager.gameManagerInsta.mainUIPanel;
        Assert.True(mainUIPanel.gameObject.activeSelf);
        // A new save starts with 20,000 in funds and six tables.
        Assert.Equal("20,000", mainUIPanel.ziJinText.text);
        Assert.Equal(6, mainUIPanel.zhuoZiItemList.Count);
    }

    [Fact]
    public void ASaveIsListedAfterARestartAndCanBeEnteredOrDeleted()
    {
        string folder = TestGame.Start();
        TestGame.NewSave("老王火锅");
        GameDatas.roleJiaMiData.ziJin = 12345;
        // SaveZiJin stores the funds, so the restart below reads 12,345 back.
        GameDatas.SaveZiJin();
        TestGame.Start(folder);
        PreCunDangItem item = FrameDriver.FindComponents<PreCunDangItem>().Single();
        Assert.Equal("<Lv1 街边小店>", item.cunDangDengJiText.text);
        TestGame.Run("call PreCunDangItem.OnCunDangClick");
        Assert.Equal("当前时间：2020年6月1日", GameManager.gameManagerInsta.cunDangPanel.cunDangShiJianText.text);
        TestGame.Run("call CunDangPanel.OnJinRuYouXi");
        Assert.Equal("12,345", GameManager.gameManagerInsta.mainUIPanel.ziJinText.text);

        TestGame.Start(folder);
        // Deleting asks first, and only the accepted answer removes the save. The list stays empty
        // after another restart too.
        string dialog = TestGame.Run("call PreCunDangItem.OnCunDangClick\ncall CunDangPanel.OnShanChuCunDang");
        Assert.Contains("确认删除该存档？", dialog);
        Assert.Contains("删除存档成功", TestGame.Run("call SelectPanel.OnSelectButtonClick 1"));
        Assert.Empty(FrameDriver.FindComponents<PreCunDangItem>());
        TestGame.Start(folder);
        Assert.Empty(FrameDriver.FindComponents<PreCunDangItem>());
    }

    [Fact]
    public void TheSoundSwitchIsKeptAcrossRestarts()
    {
        string folder = TestGame.Start();
        TestGame.Run("call CunDangPanel.OnSoundButtonClick");
        Assert.True(GameManager.gameManagerInsta.cunDangPanel.jingYinFlgGo.activeSelf);
        TestGame.Start(folder);
        Assert.True(GameManager.gameManagerInsta.cunDangPanel.jingYinFlgGo.activeSelf);
        // The muted switch survives a restart and sets the volume to 0.
        Assert.Equal(0, GameManager.gameManagerInsta.soundManager.soundAudioSource.volume);
        TestGame.Run("call CunDangPanel.OnSoundButtonClick");
        Assert.False(GameManager.gameManagerInsta.cunDangPanel.jingYinFlgGo.activeSelf);
    }

    [Fact]
    public void TheFavouriteDishQuizAwardsTrafficOnce()
    {
        string folder = TestGame.Start();
        TestGame.NewSave("老王火锅");
        SelectZuiAiPanel quiz = GameManager.gameManagerInsta.selectZuiAiPanel;
        Assert.True(quiz.gameObject.activeSelf);
        int before = RoleController.GetJiChuKeLiuLiang();
        // Nine picks are too few, and an eleventh pick is refused.
        for (int i = 0; i < 9; i++)
        {
            TestGame.Run("call PreZuiAiCaiPinItem#" + i + ".OnZuiAiClick");
        }
        Assert.Contains("需要选择10个", TestGame.Run("call SelectZuiAiPanel.OnCommitButtonClick"));
        TestGame.Run("call PreZuiAiCaiPinItem#9.OnZuiAiClick");
        Assert.Contains("最多只能选择10个", TestGame.Run("call PreZuiAiCaiPinItem#10.OnZuiAiClick"));
        int same = quiz.GetSelectCaiPinList().Count(c => GameDatas.kaiFaZheZuiAiCaiPinIdList.Contains(c.caiPinId));
        // The award is the number of picks shared with kaiFaZheZuiAiCaiPinIdList, or 5 when none
        // match.
        int award = same == 0 ? 5 : same;
        Assert.Contains("永久+" + award + "基础客流量", TestGame.Run("call SelectZuiAiPanel.OnCommitButtonClick"));
        Assert.Equal(before + award, RoleController.GetJiChuKeLiuLiang());
        // The closing dialog is dismissed, then the traffic breakdown shows the award inside base
        // traffic.
        TestGame.Run("call SelectPanel.OnSelectButtonClick 0\ncall YingYePanel.ShowPanel");
        Assert.Contains("基础流量<color=#984252> +" + (before + award), GameManager.gameManagerInsta.yingYePanel.keLiuLiangFenXiTextList[0].text);

        TestGame.Start(folder);
        TestGame.Run("call PreCunDangItem.OnCunDangClick\ncall CunDangPanel.OnJinRuYouXi");
        // After a restart the quiz stays closed, and the award is kept under the ZuiAiCaiPin
        // event.
        Assert.False(quiz.gameObject.activeSelf);
        Assert.Equal(award, GameDatas.suiJiShiJianAddKeLiuLiangs[enSuiJiShiJianType.ZuiAiCaiPin]);
    }
}
