/*
 * Drives one list row for a FuWuYuan. SetFuWuYuanData stores the object, and RefreshData writes
 * its stars, salary, ordering and cleaning speeds and experience progress. Clicking runs a
 * two-step dismissal: thirty days of salary as severance, allowed only in DaiYingYe status, with a
 * loan offered on a shortfall. The item is then removed from GameDatas.fuWuYuans and saved.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class PreFuWuYuanItem : UnityEngine.MonoBehaviour
{
    public Text fuWuYuanNameText, xinZiText, dianCanXiaoLvText, qingJieXiaoLvText, shengXingJinDuText;
    //服务员星星图片组件集合
    public List<Image> starImageList = new List<Image>();
    //新增时对应的服务员数据
    public FuWuYuan fuWuYuan;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 设置服务员数据
    /// </summary>
    /// <param name="fuWuYuan"></param>
    public void SetFuWuYuanData(FuWuYuan fuWuYuan)
    {
        this.fuWuYuan = fuWuYuan;
        RefreshData();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        for (int i = 0; i < starImageList.Count; i++)
        {
            // Stars are lit by their 1-based position up to the rank, so rank 2 with five images
            // lights the first two.
            if ((i + 1) <= fuWuYuan.GetFuWuYuanXingJi())
            {
                starImageList[i].material = CommonDefine.GetImageMaterial(false);
            }
            else
            {
                starImageList[i].material = CommonDefine.GetImageMaterial(true);
            }
        }
        fuWuYuanNameText.text = "人员职位：" + fuWuYuan.fuWuYuanName;
        xinZiText.text = "人员薪资：" + CommonDefine.NumberToString(fuWuYuan.GetXinZi()) + "元/天";
        dianCanXiaoLvText.text = "点餐速度：" + fuWuYuan.GetDianCanXiaoLv() + "分钟/桌";
        qingJieXiaoLvText.text = "清洁速度：" + fuWuYuan.GetQingJieXiaoLv() + "分钟/桌";
        // At MaxXingJi there is no next target, so a dash replaces the progress figures.
        if (fuWuYuan.GetFuWuYuanXingJi() == GameDatas.MaxXingJi)
        {
            shengXingJinDuText.text = "员工经验：-";
        }
        else
        {
            List<int> jingYans = fuWuYuan.GetShengJiJingYan();
            // Shows the first entry of GetShengJiJingYan over the second, for example 30/100.
            shengXingJinDuText.text = "员工经验：" + CommonDefine.NumberToString(jingYans[0]) + "/" + CommonDefine.NumberToString(jingYans[1]);
        }
    }

    /// <summary>
    /// 服务员头像点击事件
    /// </summary>
    public void OnFuWuYuanClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Severance is thirty days of salary, so 150 per day costs 4500. It is captured once for
        // both dialogs.
        int peiChangJin = fuWuYuan.GetXinZi() * 30;
        GameManager.gameManagerInsta.selectPanel.ShowPanel("解雇该名服务员需要支付" + CommonDefine.NumberToString(peiChangJin)
            + "元赔偿金，是否确认解雇该名服务员？", "解  雇", "取  消", delegate (int index)
        {
            // The first button dismisses, so index 1 is cancel here and in the second dialog.
            if (index == 1)
            {
                return;
            }
            if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe)
            {
                GameManager.gameManagerInsta.ShowPromptText("只有在" + CommonDefine.GetEnumDescription(enHuoGuoDianStatus.DaiYingYe)
                    + "状态下可以解雇员工。", true);
                return;
            }
            GameManager.gameManagerInsta.selectPanel.ShowPanel("确认解雇该名服务员？", "确  定", "取  消", delegate (int index2)
            {
                if (index2 == 1)
                {
                    return;
                }
                if (GameDatas.roleJiaMiData.ziJin < peiChangJin)
                {
                    // The item is removed only if the loan is accepted, and the full severance is
                    // then charged.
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
        //移除员工
        GameDatas.fuWuYuans.Remove(fuWuYuan);
        // Saving right after the removal stores the smaller roster before the panel refresh.
        GameDatas.SaveFuWuYuanDatas();
        //刷新服务员面板
        GameManager.gameManagerInsta.fuWuYuanPanel.RefreshPanel(false);
    }
}
