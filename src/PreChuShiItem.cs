/*
 * Drives one list row for a single ChuShi. SetChuShiData stores the object, and RefreshChuShiData
 * writes its stars, name, daily salary, remaining promotion experience, dish speed, today's share
 * of dishes and the promotable flag into the bound UI. Clicking the portrait opens two
 * confirmation dialogs for dismissal, which charges thirty days of salary and offers a loan when
 * funds fall short; the chef is then removed from GameDatas.chuShis and saved. The promotion
 * button previews the next rank by briefly raising yiChuCaiCiShu, then hands the spending of
 * assignable experience to DoJinSheng, with funds covering any shortfall.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreChuShiItem : MonoBehaviour
{
    //厨师名字、薪资文本、经验显示文本、出菜速度文本、今日出菜比例、可升星标记
    public Text chuShiNameText, xinZiText, jingYanText, chuCaiSuDuText, jinRiChuCaiText;
    public GameObject keShengXingFlg;
    //厨师星星图片组件集合
    public List<Image> starImageList = new List<Image>();
    //新增时对应的厨师数据
    public ChuShi chuShi;

    void Start () {

	}

    void Update () {

    }

    /// <summary>
    /// 设置厨师数据
    /// </summary>
    /// <param name="chuShi"></param>
    public void SetChuShiData(ChuShi chuShi)
    {
        this.chuShi = chuShi;
        RefreshChuShiData();
    }

    /// <summary>
    /// 刷新厨师数据
    /// </summary>
    public void RefreshChuShiData()
    {
        for (int i = 0; i < starImageList.Count; i++)
        {
            // Star i is lit when its 1-based position is within the rank: rank 3 with five images
            // lights indices 0 to 2, and the other two get the material chosen with true.
            if ((i + 1) <= chuShi.GetChuShiXingJi())
            {
                starImageList[i].material = CommonDefine.GetImageMaterial(false);
            }
            else
            {
                starImageList[i].material = CommonDefine.GetImageMaterial(true);
            }
        }
        // The rank is used directly as an index into chuShiXingJiStrings, so that table needs an
        // entry for every rank up to MaxXingJi.
        chuShiNameText.text = "人员职位：" + GameDatas.chuShiXingJiStrings[chuShi.GetChuShiXingJi()] + "." + chuShi.chuShiName;
        xinZiText.text = "人员薪资：" + CommonDefine.NumberToString(chuShi.GetXinZi()) + "元/天";
        // At MaxXingJi there is no next threshold, and reading XingJiChuCaiCiShus at rank + 1
        // would go past the table, so a dash is shown.
        if (chuShi.GetChuShiXingJi() == GameDatas.MaxXingJi)
        {
            jingYanText.text = "晋升经验：-";
        }
        else
        {
            // Remaining experience is the next rank's cumulative dish count minus dishes already
            // made: a threshold of 100 with yiChuCaiCiShu 60 shows 40.
            jingYanText.text = "晋升经验：" + CommonDefine.NumberToString(GameDatas.XingJiChuCaiCiShus[chuShi.GetChuShiXingJi() + 1] - chuShi.yiChuCaiCiShu);
        }
        chuCaiSuDuText.text = "出菜速度：" + chuShi.GetChuCaiSuDu() + "分钟/份";
        int zongCiShu = RoleController.GetJinRiZongDianCanShu();
        jinRiChuCaiText.text = "今日出菜比例：";
        // With no orders today the ratio has no denominator, so a placeholder replaces the
        // division.
        if (zongCiShu == 0)
        {
            jinRiChuCaiText.text += "-%";
        }
        else
        {
            // The cast to float keeps the fraction: 15 dishes out of 60 orders gives 0.25, shown
            // as 25%.
            float percent = (float)chuShi.jinRiChuCai / zongCiShu;
            jinRiChuCaiText.text += CommonDefine.NumberToString(percent * 100) + "%";
        }
        keShengXingFlg.SetActive(chuShi.IsShowKeYong());
    }

    /// <summary>
    /// 厨师头像点击事件
    /// </summary>
    public void OnChuShiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Severance is thirty days of the current salary, so 200 per day costs 6000. It is
        // captured once, so the amount charged matches the amount shown.
        int peiChangJin = chuShi.GetXinZi() * 30;
        GameManager.gameManagerInsta.selectPanel.ShowPanel("解雇该名厨师需要支付" + CommonDefine.NumberToString(peiChangJin)
            + "元赔偿金，是否确认解雇该名厨师？", "解  雇", "取  消", delegate (int index)
        {
            // In this dialog the first button dismisses, so index 1 means cancel. The second
            // dialog uses the same order.
            if (index == 1)
            {
                return;
            }
            // Status is checked only after the first confirmation, so the player sees the cost
            // even when dismissal is not allowed yet.
            if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe)
            {
                GameManager.gameManagerInsta.ShowPromptText("只有在" + CommonDefine.GetEnumDescription(enHuoGuoDianStatus.DaiYingYe)
                    + "状态下可以解雇员工。", true);
                return;
            }
            GameManager.gameManagerInsta.selectPanel.ShowPanel("确认解雇该名厨师？", "确  定", "取  消", delegate (int index2)
            {
                if (index2 == 1)
                {
                    return;
                }
                if (GameDatas.roleJiaMiData.ziJin < peiChangJin)
                {
                    // The shortfall is offered as a loan. The chef is removed only if the player
                    // accepts, and DoZhiFuPeiChangJin then charges the full severance.
                    GameManager.gameManagerInsta.ShowDaiKuanSelect(peiChangJin - GameDatas.roleJiaMiData.ziJin, delegate (bool isDaiKuan)
                    {
                        if (isDaiKuan)
                        {
                            DoZhiFuPeiChangJin(peiChangJin);
                        }
                    });
                    return;
                }
                DoZhiFuPeiChangJin(peiChangJin);
            }, true);
        }, true);
    }

    /// <summary>
    /// 执行支付赔偿金
    /// </summary>
    /// <param name="peiChangJin"></param>
    private void DoZhiFuPeiChangJin(double peiChangJin)
    {
        //赔偿金扣费
        RoleController.DoZiJinBianHua(0 - peiChangJin);
        //移除厨师
        GameDatas.chuShis.Remove(chuShi);
        // Saving right after the removal stores the shorter roster before the panel refresh
        // redraws the list.
        GameDatas.SaveChuShiDatas();
        //刷新厨师面板
        GameManager.gameManagerInsta.chuShiPanel.RefreshPanel(false);
    }

    /// <summary>
    /// 厨师升星点击事件
    /// </summary>
    public void OnShengXingButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        int curXingJi = chuShi.GetChuShiXingJi();
        if (curXingJi == GameDatas.MaxXingJi)
        {
            GameManager.gameManagerInsta.ShowPromptText("已达最大星级，无法再提升", true);
            return;
        }
        List<int> shengJiJingYan = chuShi.GetShengJiJingYan();
        //出菜次数补充
        int addChuCaiCiShu = GameDatas.XingJiChuCaiCiShus[curXingJi + 1] - chuShi.yiChuCaiCiShu;
        chuShi.yiChuCaiCiShu += addChuCaiCiShu;
        chuShi.RefreshChuShiXingJi();
        int nextXinZi = chuShi.GetXinZi();
        double nextChuCaiSuDu = chuShi.GetChuCaiSuDu();
        //为避免弹出窗口过程信息突变，数据想恢复原先值
        chuShi.yiChuCaiCiShu -= addChuCaiCiShu;
        chuShi.RefreshChuShiXingJi();
        // Here the buttons are reversed: index 0 is cancel and index 1 confirms.
        GameManager.gameManagerInsta.selectPanel.ShowPanel("消耗" + CommonDefine.NumberToString(shengJiJingYan[1] - shengJiJingYan[0])
            + "点可分配厨师经验将该名厨师的评级晋升至" + (chuShi.GetChuShiXingJi() + 1) + "星，晋升后该厨师薪资变为" + CommonDefine.NumberToString(nextXinZi)
            + "元/天、出菜速度变为" + CommonDefine.NumberToString(nextChuCaiSuDu) + "分钟/份，是否立即晋升该厨师的评级？", "取  消", "确  定", delegate (int index)
        {
            if (index == 0)
            {
                return;
            }
            // The maximum is checked again inside the callback because the chef may have changed
            // while the dialog was open.
            if (chuShi.GetChuShiXingJi() == GameDatas.MaxXingJi)
            {
                GameManager.gameManagerInsta.ShowPromptText("已达最大星级，无法再提升", true);
                return;
            }
            //需要经验值
            int needJingYan = shengJiJingYan[1] - shengJiJingYan[0];
            if (GameDatas.roleJiaMiData.keFenPeiChuShiJingYan < needJingYan)
            {
                // Each missing point costs ChuShiZiJinShengXing in funds. Needing 50 with 20 in
                // the pool at a rate of 100 costs 3000.
                double ziJinHuaFei = ((double)(needJingYan - GameDatas.roleJiaMiData.keFenPeiChuShiJingYan) * GameDatas.ChuShiZiJinShengXing);
                GameManager.gameManagerInsta.selectPanel.ShowPanel("可分配厨师经验不足，可花费" + CommonDefine.NumberToString(ziJinHuaFei)
                    + "元资金补足经验，是否使用资金晋升该厨师的评级？", "取  消", "晋  升", delegate (int index2)
                {
                    if (index2 == 0)
                    {
                        return;
                    }
                    // Funds are checked only after this second confirmation; when they fall short,
                    // nothing is spent.
                    if (GameDatas.roleJiaMiData.ziJin < ziJinHuaFei)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("资金不足，晋升失败", true);
                        return;
                    }
                    RoleController.DoZiJinBianHua(0 - ziJinHuaFei);
                    DoJinSheng(needJingYan);
                }, true);
            }
            else
            {
                DoJinSheng(needJingYan);
            }
        }, true);
    }

    /// <summary>
    /// 执行晋升
    /// </summary>
    /// <param name="needJingYan"></param>
    private void DoJinSheng(int needJingYan)
    {
        // When funds covered the shortfall, the pool is smaller than needJingYan, so it is emptied
        // instead of going negative.
        if(GameDatas.roleJiaMiData.keFenPeiChuShiJingYan >= needJingYan)
        {
            GameDatas.roleJiaMiData.keFenPeiChuShiJingYan -= needJingYan;
        }
        else
        {
            GameDatas.roleJiaMiData.keFenPeiChuShiJingYan = 0;
        }
        // The chef always gains the full needJingYan, and the rank is recalculated from the new
        // count. Both the experience pool and the chef data are saved before the panel and flags
        // refresh.
        chuShi.yiChuCaiCiShu += needJingYan;
        chuShi.RefreshChuShiXingJi();
        GameDatas.SaveYuanGongJingYan();
        GameDatas.SaveChuShiDatas();
        GameManager.gameManagerInsta.chuShiPanel.RefreshChuShiDatas();
        GameManager.gameManagerInsta.RefreshKeYongFlg();
        GameManager.gameManagerInsta.ShowPromptText("厨师评级提升成功", false);
    }
}
