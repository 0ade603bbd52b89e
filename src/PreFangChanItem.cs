/*
 * Displays one FangChanData and handles ending its lease or buying it through nested select
 * dialogs. SetFangChanData colours the text by status, shows no rent for owned property and raises
 * keYongFlg when a leased property is affordable. Properties form a chain ordered by fangChanId.
 * Ending a lease needs the next id unused, buying needs the previous id owned, and ending a lease
 * also deletes the tables numbered from fangChanId*10 upward. Each change saves the property data
 * and refreshes the panels it touches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreFangChanItem : MonoBehaviour
{
    //房产图片、房产数据文本、可用标记
    public Image fangChanImage;
    public Text fangChanDataText;
    public GameObject keYongFlg;
    public FangChanData fangChan;

    void Start () {
        
	}

    void Update () {

    }

    /// <summary>
    /// 设置房产数据
    /// </summary>
    public void SetFangChanData(FangChanData fangChan)
    {
        this.fangChan = fangChan;
        string tempColor = "<color=#919191>";
        if (fangChan.fangChanZhuangTai == enFangChanZhuangTai.ZiYou)
        {
            tempColor = "<color=#985F36>";
        }
        // Owned property pays no rent, so 0 is shown while riZuJin keeps its stored value.
        double riZuJin = fangChan.riZuJin;
        if (fangChan.fangChanZhuangTai == enFangChanZhuangTai.ZiYou)
        {
            riZuJin = 0;
        }
        // The price is shown in units of ten thousand, so 1,500,000 appears as 150 with the 万
        // suffix. The whole text sits inside the colour tag chosen above.
        fangChanDataText.text = tempColor + "【" + fangChan.GetFangChanName() + "】\r\n挂牌价格" + CommonDefine.NumberToString(fangChan.guaPaiJiaGe / 10000d) + "万\r\n产权面积：" + GameDatas.KuoZuMianJi + "㎡\r\n产权状态：" + CommonDefine.GetEnumDescription(fangChan.fangChanZhuangTai)
            + "\r\n日租金：" + CommonDefine.NumberToString(riZuJin) + "元</color>";
        // Leased property gets the material chosen with true, and every other status gets the
        // other material.
        fangChanImage.material = CommonDefine.GetImageMaterial(fangChan.fangChanZhuangTai == enFangChanZhuangTai.ZuYong);
        // The flag is reset first so a redrawn row drops a stale marker. It shows only for a
        // leased property whose price current funds can already pay.
        keYongFlg.SetActive(false);
        if (fangChan.fangChanZhuangTai == enFangChanZhuangTai.ZuYong && GameDatas.roleJiaMiData.ziJin >= fangChan.guaPaiJiaGe)
        {
            keYongFlg.SetActive(true);
        }
    }

    /// <summary>
    /// 房产点击事件
    /// </summary>
    public void OnFangChanClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (fangChan.fangChanZhuangTai == enFangChanZhuangTai.ZiYou)
        {
            // Owned property has no further actions, so a one-button message ends the click.
            GameManager.gameManagerInsta.selectPanel.ShowPanel("您已拥有该处房产。\r\n\r\n苦逼的程序员：怎么？想炫富啊？？？？信不信我立马给你弹个BUG？", "怕了怕了", null, true);
            return;
        }
        string showText = "你可以选择：\r\n\r\n1、与房东解除租约，解约后铺日租金降低" + CommonDefine.NumberToString(fangChan.riZuJin) + "元/天，处于该商铺中的所有餐桌将被移除"
            + "\r\n\r\n2、花费" + CommonDefine.NumberToString(fangChan.guaPaiJiaGe / 10000d) + "万元购买该处房产，购买后店铺日租金降低" + CommonDefine.NumberToString(fangChan.riZuJin) + "元/天、可投资连锁加盟店数量+"
            + fangChan.gouMaiHouAddLianSuoDian + "\r\n\r\n<点击空白处可关闭选择>";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(showText, "1、解约", "2、购买", delegate (int index)
        {
            if (index == 0)
            {
                // Index 0 of the outer dialog, its first button, means ending the lease.
                GameManager.gameManagerInsta.selectPanel.ShowPanel("确定取消租约？", "取  消", "确  定", delegate (int index2)
                {
                    if (index2 == 0)
                    {
                        return;
                    }
                    if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("只有在待营业状态下才可解约", true);
                        return;
                    }
                    // Id 0 is the base shop, and its lease cannot be ended.
                    if(fangChan.fangChanId == 0)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("基础商铺，无法解约", true);
                        return;
                    }
                    int nextFangChanId = fangChan.fangChanId + 1;
                    // Leases are ended from the far end of the chain. If id + 1 exists with any
                    // status other than NULL, it has to be released first.
                    if(GameDatas.fangChanDatas.ContainsKey(nextFangChanId) && GameDatas.fangChanDatas[nextFangChanId].fangChanZhuangTai != enFangChanZhuangTai.NULL)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("需要先解约" + GameDatas.fangChanDatas[nextFangChanId].GetFangChanName(), true);
                        return;
                    }
                    fangChan.fangChanZhuangTai = enFangChanZhuangTai.NULL;
                    GameDatas.SaveFangChanDatas();
                    //桌子移除
                    int zhuoZiId = fangChan.fangChanId * 10;
                    GameManager.gameManagerInsta.mainUIPanel.DoRemoveZhuoZi(zhuoZiId);
                    // Removed ids are collected so the stored table data drops exactly the same
                    // set.
                    List<int> dels = new List<int>();
                    while (true)
                    {
                        if (GameDatas.zhuoZis.ContainsKey(zhuoZiId))
                        {
                            GameDatas.zhuoZis.Remove(zhuoZiId);
                            dels.Add(zhuoZiId);
                            zhuoZiId = zhuoZiId + 1;
                        }
                        else
                        {
                            break;
                        }
                    }
                    GameDatas.RemoveZhuoZIDatas(dels);
                    GameManager.gameManagerInsta.mainUIPanel.RefreshMianJi();
                    GameManager.gameManagerInsta.RefreshKeYongFlg();
                    GameManager.gameManagerInsta.guDingZiChanPanel.RefreshPanel();
                    GameManager.gameManagerInsta.ShowPromptText("解约成功", false);
                }, true);
            }
            else
            {
                GameManager.gameManagerInsta.selectPanel.ShowPanel("确定购买房产？", "取  消", "确  定", delegate (int index2)
                {
                    if (index2 == 0)
                    {
                        return;
                    }
                    // Buying walks the chain the other way: the previous id must already be owned.
                    // Id 0 gives preIndex -1 and skips the check.
                    int preIndex = fangChan.fangChanId - 1;
                    if (preIndex != -1 && GameDatas.fangChanDatas[preIndex].fangChanZhuangTai != enFangChanZhuangTai.ZiYou)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("需要先拥有" + GameDatas.fangChanDatas[preIndex].GetFangChanName(), true);
                        return;
                    }
                    if (GameDatas.roleJiaMiData.ziJin < fangChan.guaPaiJiaGe)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("资金不足，无法购买房产", true);
                        return;
                    }
                    //资金变动
                    RoleController.DoZiJinBianHua(0 - fangChan.guaPaiJiaGe);
                    fangChan.fangChanZhuangTai = enFangChanZhuangTai.ZiYou;
                    GameDatas.SaveFangChanDatas();
                    SetFangChanData(fangChan);
                    //刷新资产价值
                    GameManager.gameManagerInsta.guDingZiChanPanel.RefreshZiChanZongJi();
                    GameManager.gameManagerInsta.RefreshKeYongFlg();
                    GameManager.gameManagerInsta.ShowPromptText("成功购买房产", false);
                }, true);
            }
        }, true);
    }
}
