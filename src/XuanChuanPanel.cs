/*
 * Panel with one row per enXuanChuanType, where the row index is cast to the enum, so row order
 * must follow the enum. RefreshPanel shows each type's running date range or its remaining
 * cooldown. Clicking a type goes straight to the confirmation when the type has one level, and
 * otherwise opens the level picker. Confirming re-checks running state and cooldown and goes
 * through ShowDaiKuanSelect when funds are short. DoZhiFuXuanChuanFeiYong then pays by ad for
 * ShiPinGuangGao or by money for other types. DoStartXuanChuan sets the start day, saves,
 * refreshes and increments the usage counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XuanChuanPanel : BaseErJiPanel
{
    public GameObject xuanChuanJiBiePanel;
    /// <summary>
    /// 宣传起始时间的文本
    /// </summary>
    public List<Text> xuanChuanTextList = new List<Text>();
    /// <summary>
    /// 可用标识
    /// </summary>
    public List<GameObject> keYongFlgList = new List<GameObject>();
    public Text jiBieChiXuShiJianText;
    /// <summary>
    /// Level items; each receives its own list index as the level.
    /// </summary>
    public List<PreXuanChuanJiBieItem> xuanChuanJiBieItemList = new List<PreXuanChuanJiBieItem>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        OnCloseJiBiePanel();
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        // The loop bound is xuanChuanTextList.Count, so keYongFlgList and xuanChuanDatas need an
        // entry for every index below it.
        for (int i = 0; i < xuanChuanTextList.Count; i++)
        {
            XuanChuanData xuanChuanData = GameDatas.xuanChuanDatas[(enXuanChuanType)i];
            if (xuanChuanData.IsWeiTuoXuanChuanRenWu())
            {
                DateTime xuanChuanDateTime = xuanChuanData.lastXuanChuanDateTime;
                // The date range is inclusive: a start on day 1 with chiXuShiJian 3 ends on day 3,
                // which is why 1 is subtracted.
                xuanChuanTextList[i].text = "<color=#A44E40>" + CommonDefine.DateTimeToString(xuanChuanDateTime) + "-" + CommonDefine.DateTimeToString(xuanChuanDateTime.AddDays(xuanChuanData.chiXuShiJian - 1)) + "</color>";
            }
            else
            {
                int time = xuanChuanData.ShengYuLengQueShiJian();
                // With zero cooldown days the text is left blank.
                if (time == 0)
                {
                    xuanChuanTextList[i].text = string.Empty;
                }
                else
                {
                    xuanChuanTextList[i].text = "<color=#CF1D1D>该宣传" + CommonDefine.NumberToString(time) + "天后可用</color>";
                }
            }
            keYongFlgList[i].SetActive(xuanChuanData.IsShowKeYongFlg());
        }
    }

    /// <summary>
    /// 宣传方式按钮点击
    /// </summary>
    public void OnXuanChuanFangShiClick(int xuanChuanTypeIndex)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        XuanChuanData xuanChuanData = GameDatas.xuanChuanDatas[(enXuanChuanType)xuanChuanTypeIndex];
        // A type with a single level skips the picker and confirms level 0.
        if (xuanChuanData.sumXuanChuanJiBie == 1)
        {
            ShowXuanChuanQueRenPanel(xuanChuanData, 0);
            return;
        }

        xuanChuanJiBiePanel.SetActive(true);
        for (int i = 0; i < xuanChuanJiBieItemList.Count; i++)
        {
            xuanChuanJiBieItemList[i].SetXuanChuanData(xuanChuanData, i);
        }
        jiBieChiXuShiJianText.text = "效果持续" + xuanChuanData.chiXuShiJian + "天，宣传间隔时间为" + xuanChuanData.jianGeShiJian + "天\r\n（所有规模共享间隔时间）";        
    }

    /// <summary>
    /// 显示确认宣传界面
    /// </summary>
    public void ShowXuanChuanQueRenPanel(XuanChuanData xuanChuanData, int xuanChuanJiBie)
    {
        // The cost is computed once and captured by the callback, so the funds check and the
        // shortfall both use this value.
        double xuanChuanFeiYong = xuanChuanData.GetXuanChuanFeiYong(xuanChuanJiBie);
        string str = string.Empty;

        str = "花费" + CommonDefine.NumberToString(xuanChuanFeiYong) + "元进行一次" + CommonDefine.GetEnumDescription(xuanChuanData.xuanChuanType) + "宣传，预计日客流量+" + CommonDefine.NumberToString(xuanChuanData.GetXuanChuanXiaoGuo(xuanChuanJiBie, false));
        if (xuanChuanData.xuanChuanType == enXuanChuanType.ShiPinGuangGao)
        {
            str += "(宣传效果受店铺等级影响)";
        }
        else
        {
            str += "(宣传效果受店铺人气影响)";
        }
        str += "，效果持续" + CommonDefine.NumberToString(xuanChuanData.chiXuShiJian) + "天，宣传间隔时间为" + xuanChuanData.jianGeShiJian + "天";
        if (xuanChuanData.xuanChuanType == enXuanChuanType.ShiPinGuangGao)
        {
            str += "\r\n<需要完整观看一段15-30秒的赞助商广告>";
        }
        else if (xuanChuanData.xuanChuanType == enXuanChuanType.WangHongHeZuo)
        {
            // The chance is multiplied by 100 to give a percent, so 0.25 shows as 25.
            str += "<color=#93ee79>\r\n<宣传期间有" + CommonDefine.NumberToString(GameDatas.WangHongHeZuoShuangBeiChuShiJingYanGaiLvs[xuanChuanJiBie] * 100) + "%的概率获得双倍厨师经验></color>";
        }
        else if (xuanChuanData.xuanChuanType == enXuanChuanType.YingShiZhiRu)
        {
            str += "<color=#93ee79>\r\n<宣传期间店铺有" + CommonDefine.NumberToString(GameDatas.YingShiZhiRuShuangBeiRenQiGaiLvs[xuanChuanJiBie] * 100) + "%的概率获得双倍人气></color>";
        }

        GameManager.gameManagerInsta.selectPanel.ShowPanel(str, "取  消", "确  定",
            index =>
            {
                if (index == 0)
                {
                    return;
                }

                //宣传任务是否处于进行中
                if (xuanChuanData.IsWeiTuoXuanChuanRenWu())
                {
                    GameManager.gameManagerInsta.ShowPromptText("该宣传已处于进行中", true);
                    return;
                }

                if (xuanChuanData.ShengYuLengQueShiJian() != 0)
                {
                    GameManager.gameManagerInsta.ShowPromptText("该宣传" + CommonDefine.NumberToString(xuanChuanData.ShengYuLengQueShiJian()) + "天后可用", true);
                    return;
                }

                //检测钱是否足够
                if (GameDatas.roleJiaMiData.ziJin < xuanChuanFeiYong)
                {
                    // The shortfall is passed on, and the promotion starts only when the callback
                    // gets true.
                    GameManager.gameManagerInsta.ShowDaiKuanSelect(xuanChuanFeiYong - GameDatas.roleJiaMiData.ziJin, (isDaiKuan) =>
                    {
                        if (isDaiKuan == false)
                        {
                            return;
                        }
                        DoZhiFuXuanChuanFeiYong(xuanChuanData, xuanChuanJiBie);
                    });
                }
                else
                {
                    DoZhiFuXuanChuanFeiYong(xuanChuanData, xuanChuanJiBie);
                }
            }, true);
    }

    /// <summary>
    /// 支付宣传费用
    /// </summary>
    private void DoZhiFuXuanChuanFeiYong(XuanChuanData xuanChuanData, int xuanChuanJiBie)
    {
        //短视频广告需要看广告
        if (xuanChuanData.xuanChuanType == enXuanChuanType.ShiPinGuangGao)
        {
            // This branch deducts no money. The first callback starts the promotion after the ad.
            // The second reports that the ad was not watched to the end, and the third reports
            // that no ad is available.
            AdController.adControllerInsta.ShowRewardBasedVideoAd(
                new AdCallBack(() =>
                {
                    DoStartXuanChuan(xuanChuanData, xuanChuanJiBie);
                }),
                new AdCallBack(() =>
                {
                    GameManager.gameManagerInsta.selectPanel.ShowPanel("未完整观看赞助商广告，无法进行视频广告宣传。", "确  定", null, true);
                }),
                new AdCallBack(() =>
                {
                    GameManager.gameManagerInsta.selectPanel.ShowPanel("哎呀妈呀，苦逼的程序员在去拉广告赞助的时候掉茅坑了！\r\n\r\n<无赞助商广告可用，请确保手机网络通畅或稍后再试>", "确  定", null, true);
                }));
        }
        else
        {
            // Other types deduct the cost from funds and then start at once.
            RoleController.DoZiJinBianHua(-xuanChuanData.GetXuanChuanFeiYong(xuanChuanJiBie));
            DoStartXuanChuan(xuanChuanData, xuanChuanJiBie);
        }
    }

    private void DoStartXuanChuan(XuanChuanData xuanChuanData, int xuanChuanJiBie)
    {
        xuanChuanData.lastXuanChuanJiBie = xuanChuanJiBie;
        string str = string.Empty;
        // While huoGuoDianStatus is YingYe, the effect starts today and InitNewDayGuKe rebuilds
        // the day's customers; otherwise the start day is tomorrow.
        if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.YingYe)
        {
            xuanChuanData.lastXuanChuanDateTime = GameDatas.GetCurrentDateDay();
            RoleController.InitNewDayGuKe();
            str = "成功委派宣传任务，宣传效果今日生效";
        }
        else
        {
            xuanChuanData.lastXuanChuanDateTime = GameDatas.GetCurrentDateDay().AddDays(1);
            str = "成功委派宣传任务，宣传效果从明日生效";
        }

        // ShiPinGuangGao results use the dialog; other types show a prompt.
        if (xuanChuanData.xuanChuanType == enXuanChuanType.ShiPinGuangGao)
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel(str, "确  定", null, true);
        }
        else
        {
            GameManager.gameManagerInsta.ShowPromptText(str, false);
        }
        OnCloseJiBiePanel();
        // The data is saved first, then the rows and the availability marks are refreshed.
        GameDatas.SaveXuanChuanData();
        RefreshPanel();
        GameManager.gameManagerInsta.RefreshKeYongFlg();

        // Increments the per-type usage counter, which is saved right after. A type without a case
        // changes nothing.
        switch (xuanChuanData.xuanChuanType)
        {
            case enXuanChuanType.PaiFaChuanDan:
                GameDatas.dianPuYingYeJiLuData.paiSongChuanDanCiShu++;
                break;
            case enXuanChuanType.SaoLou:
                GameDatas.dianPuYingYeJiLuData.saoLouCiShu++;
                break;
            case enXuanChuanType.ShiPinGuangGao:
                GameDatas.dianPuYingYeJiLuData.shiPinGuangGaoCiShu++;
                break;
            case enXuanChuanType.DiTeGuangGao:
                GameDatas.dianPuYingYeJiLuData.diTeGuangGaoCiShu++;
                break;
            case enXuanChuanType.WangHongHeZuo:
                GameDatas.dianPuYingYeJiLuData.wangHongHeZuoCiShu++;
                break;
            case enXuanChuanType.YingShiZhiRu:
                GameDatas.dianPuYingYeJiLuData.yingShiZhiRuCiShu++;
                break;
        }
        GameDatas.SaveDianPuYingYeJiLu();
    }

    /// <summary>
    /// 关闭级别面板
    /// </summary>
    public void OnCloseJiBiePanel()
    {
        // Plays the button sound on every call, including the calls from ShowPanel and
        // DoStartXuanChuan.
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        xuanChuanJiBiePanel.SetActive(false);
    }

    /// <summary>
    /// 问号按钮点击
    /// </summary>
    public void OnWenHaoButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string str = "【宣传技巧】前3个宣传无脑委派就行，基本不会亏；后3个宣传以及不同的投放规模，你主要需要考虑两个方面：\r\n其一，宣传新增这么多顾客，你的小店是否忙得过来，顾客的耐心可是有限的，流失顾客的损失可不小；\r\n其二，需要考虑店铺当前的平均毛利润是否大于宣传成本，比如你一个顾客才消费100元，但你一个顾客的宣传成本200元，那你肯定亏死了，懂了吧…";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(str, "确  定", null, true);
    }
}
