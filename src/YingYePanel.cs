/*
 * Shows the daily business panel. It counts today's customer arrivals per hour from
 * GameDatas.newGuKeTimes, breaks the day's flow into sources, and shows the view for the shop's
 * status: open, waiting to open, or closed. The start and close handlers change huoGuoDianStatus,
 * save it, and hand off to RoleController. The remaining handlers open information dialogs about
 * base flow and active flow buffs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class YingYePanel : BaseErJiPanel
{

    public List<Text> guKeTextList = new List<Text>();

    public Text jinRiKeLiuLiangText;

    public List<Text> keLiuLiangFenXiTextList = new List<Text>();
    public GameObject kaiShiYingYeGo;
    public GameObject daYangGo;
    public GameObject yiDangYangGo;
    public GameObject daYangKeYongFlg;
    public Text yiDaYangText;

    public GameObject keLiuLiangJiangDiButtonGo;
    public GameObject keLiuLiangZengJiaButtonGo;

    private string shuZhiColorString = "<color=#984252>";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        // All three state views are hidden first so that only the one matching the status is shown
        // below.
        kaiShiYingYeGo.SetActive(false);
        daYangGo.SetActive(false);
        yiDangYangGo.SetActive(false);
        //刷新顾客数量
        int jinRiKeLiuLiang = 0;
        // Text i covers hour 11 + i. newGuKeTimes keys are compared as minutes of the day, so i =
        // 0 sums keys 660 to 719.
        for (int i = 0; i < guKeTextList.Count; i++)
        {
            int guKeShu = 0;
            int hour = i + 11;
            foreach (var item in GameDatas.newGuKeTimes)
            {
                if (item.Key >= hour * 60 && item.Key <= hour * 60 + 59)
                {
                    guKeShu += item.Value;
                }
            }
            guKeTextList[i].text = hour + "-" + (hour + 1) + "点： " + shuZhiColorString + CommonDefine.NumberToString(guKeShu) + "</color>";
            jinRiKeLiuLiang += guKeShu;
        }
        jinRiKeLiuLiangText.text = "今日客流量总计：" + CommonDefine.NumberToString(jinRiKeLiuLiang);
        // A buff counts when its stored date is on or before the current day. The displayed total
        // is already written above; this adjusted value only feeds the breakdown. For example, 100
        // becomes 200 with JiangDiKeLiu, and 120 becomes 100 with ZengJiaKeLiu.
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.JiangDiKeLiu) && GameDatas.dianPuBuffs[enDianPuBuff.JiangDiKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            jinRiKeLiuLiang = (int)Math.Round(jinRiKeLiuLiang / 0.5f, 0);
        }
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.ZengJiaKeLiu) && GameDatas.dianPuBuffs[enDianPuBuff.ZengJiaKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            jinRiKeLiuLiang = (int)Math.Round(jinRiKeLiuLiang / 1.2f, 0);
        }

        int caiPinZengYiValue = 0;
        // Only unlocked dishes whose bonus type is RiKeLiuLiang add to the flow.
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo && item.Value.zengYiType == enZengYiType.RiKeLiuLiang)
            {
                caiPinZengYiValue += item.Value.zengYiValue;
            }
        }

        int xuanChuanXiaoGuo = 0;
        foreach (var item in GameDatas.xuanChuanDatas)
        {
            xuanChuanXiaoGuo += item.Value.GetXuanChuanXiaoGuo(item.Value.lastXuanChuanJiBie, true);
        }

        double jiaRiGuKeBeiLv = RoleController.GetJiaRiGuKeBeiLv();
        int jiChuKeLiuLiang = 0;
        int jiaRiGuKeLiuLiang = 0;
        // A multiplier other than 1 marks a holiday. Then the base comes from RoleController and
        // the holiday share is the remainder. For example, 300 − 200 base − 20 dish − 30 ads gives
        // 50. Otherwise jiChuKeLiuLiang is still 0, so the base becomes the whole remainder and
        // the holiday share stays 0.
        if (jiaRiGuKeBeiLv != 1)
        {
            //该日是假日
            jiChuKeLiuLiang = RoleController.GetJiChuKeLiuLiang();
            jiaRiGuKeLiuLiang = jinRiKeLiuLiang - jiChuKeLiuLiang - caiPinZengYiValue - xuanChuanXiaoGuo;
        }
        else
        {
            jiChuKeLiuLiang = jinRiKeLiuLiang - jiChuKeLiuLiang - caiPinZengYiValue - xuanChuanXiaoGuo;
        }

        int fenXiIndex = 0;
        // The post-increments fill the texts in list order, so keLiuLiangFenXiTextList needs at
        // least nine entries, arranged in this order.
        keLiuLiangFenXiTextList[fenXiIndex++].text = "基础流量" + shuZhiColorString + " +" + jiChuKeLiuLiang + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "菜品增益" + shuZhiColorString + " +" + caiPinZengYiValue + "</color>";

        // Each ad type is read by key, so a missing enXuanChuanType key throws
        // KeyNotFoundException.
        keLiuLiangFenXiTextList[fenXiIndex++].text = "派发传单" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.PaiFaChuanDan].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.PaiFaChuanDan].lastXuanChuanJiBie, true) + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "扫楼宣传" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.SaoLou].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.SaoLou].lastXuanChuanJiBie, true) + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "视频广告" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.ShiPinGuangGao].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.ShiPinGuangGao].lastXuanChuanJiBie, true) + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "地铁广告" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.DiTeGuangGao].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.DiTeGuangGao].lastXuanChuanJiBie, true) + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "网红合作" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.WangHongHeZuo].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.WangHongHeZuo].lastXuanChuanJiBie, true) + "</color>";
        keLiuLiangFenXiTextList[fenXiIndex++].text = "影视植入" + shuZhiColorString + " +" + GameDatas.xuanChuanDatas[enXuanChuanType.YingShiZhiRu].GetXuanChuanXiaoGuo(GameDatas.xuanChuanDatas[enXuanChuanType.YingShiZhiRu].lastXuanChuanJiBie, true) + "</color>";

        keLiuLiangFenXiTextList[fenXiIndex++].text = "假日增益" + shuZhiColorString + " +" + jiaRiGuKeLiuLiang + "</color>";

        //是否可以营业
        if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.YingYe)
        {
            daYangGo.SetActive(true);
        }
        else if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
        {
            kaiShiYingYeGo.SetActive(true);
        }
        else
        {
            yiDangYangGo.SetActive(true);
            //刷新打烊状态
            yiDaYangText.text = "已打烊，不再接待新顾客，";
            // A return of 1 means customers are still eating and 2 means events remain; any other
            // value adds nothing to the message.
            int huiFu = RoleController.DoCheckDaYang();
            if (huiFu == 1)
            {
                yiDaYangText.text = yiDaYangText.text + "需要等待所有顾客就餐完毕才可进入下一天。";
            }
            else if (huiFu == 2)
            {
                yiDaYangText.text = yiDaYangText.text + "需要处理完所有事件才可进入下一天。";
            }
        }

        //抗客流量降低
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.JiangDiKeLiu) 
            && GameDatas.dianPuBuffs[enDianPuBuff.JiangDiKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            // The button is shown under the same date test that adjusted the breakdown above.
            keLiuLiangJiangDiButtonGo.SetActive(true);
        }
        else
        {
            keLiuLiangJiangDiButtonGo.SetActive(false);
        }

        //客流量增加
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.ZengJiaKeLiu)
            && GameDatas.dianPuBuffs[enDianPuBuff.ZengJiaKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            keLiuLiangZengJiaButtonGo.SetActive(true);
        }
        else
        {
            keLiuLiangZengJiaButtonGo.SetActive(false);
        }
    }

    public void OnYingYeShiJianClick(int shiJian)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Checks run in order for chefs, waiters, then ingredient stock. The first failure shows a
        // prompt and returns before the status changes.
        if (GameDatas.chuShis.Count == 0)
        {
            GameManager.gameManagerInsta.ShowPromptText("一个厨师都没有，顾客来了吃空气啊？", true);
            return;
        }
        if (GameDatas.fuWuYuans.Count == 0)
        {
            GameManager.gameManagerInsta.ShowPromptText("一个服务员都没有，顾客自己服务啊？", true);
            return;
        }
        if(GameDatas.shiCaiKuCuns.Count == 0)
        {
            GameManager.gameManagerInsta.ShowPromptText("一点食材都没有，顾客来了吃空气啊？", true);
            return;
        }
        // The panel closes, and the new status is saved, before RoleController starts the day with
        // the chosen time.
        gameObject.SetActive(false);
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.YingYe;
        GameDatas.SaveHuoGuoDianStatus();
        RoleController.DoKaiShiYingYe(shiJian);
        GameManager.gameManagerInsta.ShowPromptText("开始营业", false);
    }

    public void OnDaYangClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // During the DianJiDaYang guide step the confirmation is skipped and closing happens at
        // once.
        if (GameDatas.currentZhiDao == enZhiDao.DianJiDaYang)
        {
            DoDaYang();
        }
        else
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel("确认立即打烊？", "取  消", "确  定", delegate (int index)
            {
                if (index == 0)
                {
                    return;
                }

                DoDaYang();
            }, true);
        }
    }

    public void DoDaYang()
    {
        // Only an open shop can close, so repeated calls after the first do nothing.
        if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.YingYe)
        {
            return;
        }

        gameObject.SetActive(false);
        // Closing sets DaiDaYang; RoleController.DoCheckDaYang below then checks whether closing
        // can complete.
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiDaYang;
        GameDatas.SaveHuoGuoDianStatus();
        GameManager.gameManagerInsta.mainUIPanel.RefreshGameTimeText();

        //打烊时清空刷卖列表
        GameDatas.shuaiMaiDatas.Clear();
        GameDatas.SaveShuaiMaiDatas();
        GameManager.gameManagerInsta.mainUIPanel.RefreshShuaiMaiButton();
        //检查是否打烊成功
        RoleController.DoCheckDaYang();
    }

    public void OnJiChuKeLiuLiangWenHaoClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();

        int pinPai = 0;
        foreach (var item in GameDatas.guoDiDatas)
        {
            pinPai += item.Value.guoDiDengJi;
        }

        string suiJi = string.Empty;
        // Entries are joined with "、", with none before the first, giving for example "A+5、B+3".
        foreach (var item in GameDatas.suiJiShiJianAddKeLiuLiangs)
        {
            if (suiJi != string.Empty)
            {
                suiJi += "、";
            }
            suiJi = suiJi + item.Key.GetEnumDescription() + "+" + item.Value;
        }

        GameManager.gameManagerInsta.selectPanel.ShowPanel("【基础客流量分析】\r\n店铺等级基础客流量+"
            + GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].jiChuKeLiuLiang
            + "\r\n锅底研发基础客流量+" + CommonDefine.NumberToString(pinPai)
            + "\r\n" + suiJi + "\r\n\r\n"
            + "【假日客流量】\r\n假日增益客流量与基础客流量相关", "确  定", null, true);
    }

    public void OnKeLiuLiangBuffClick(int buff)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (buff == 0)
        {
            // Buff 0 means ZengJiaKeLiu and any other value means JiangDiKeLiu. Indexing throws
            // KeyNotFoundException if that buff is not in dianPuBuffs.
            DateTime ct = GameDatas.dianPuBuffs[enDianPuBuff.ZengJiaKeLiu];
            // The last day is start + (duration − 1). For example, a start on day 1 with duration
            // 3 ends on day 3, so on day 2 the result is 1 + 1 = 2 days left.
            int zengJiaShengYu = (ct.AddDays(GameDatas.dianPuBuffDatas[enDianPuBuff.ZengJiaKeLiu] - 1)
                - GameDatas.GetCurrentDateDay()).Days + 1;
            GameManager.gameManagerInsta.selectPanel.ShowPanel("当前店铺客流量增加20%，剩余" + zengJiaShengYu + "天", "确  定", null, true);
        }
        else
        {
            DateTime ct = GameDatas.dianPuBuffs[enDianPuBuff.JiangDiKeLiu];
            int jiangDiShengYu = (ct.AddDays(GameDatas.dianPuBuffDatas[enDianPuBuff.JiangDiKeLiu] - 1)
                - GameDatas.GetCurrentDateDay()).Days + 1;
            GameManager.gameManagerInsta.selectPanel.ShowPanel("当前店铺客流量降低50%，剩余" + jiangDiShengYu + "天", "确  定", null, true);
        }
    }
}
