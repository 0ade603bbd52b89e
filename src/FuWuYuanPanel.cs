/*
 * Shows the waiter roster as a grid of items with a hire button at the end, plus the combined
 * ordering and cleaning throughput. RefreshPanel rebuilds every item from GameDatas.fuWuYuans and
 * can re-sort that shared list first. RefreshFuWuYuanDatas only updates the existing items in
 * place and keeps their positions. Hiring asks for confirmation and offers a loan for any cash
 * shortfall. It then deducts the fee, adds a waiter and rebuilds without sorting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FuWuYuanPanel : BaseErJiPanel
{
    public GameObject preFuWuYuanItem;
    public GridLayoutGroup fuWuYuanGrid;
    public Text fuWuYuanShuLiangText;
    public Text suDuText;
    public Transform zhaoPinButton;


    private List<PreFuWuYuanItem> fuWuYuanItemList = new List<PreFuWuYuanItem>();
    void Start()
    {

    }

    void Update()
    {

    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshPanel(true);
    }

    public void RefreshPanel(bool needSort)
    {
        foreach (PreFuWuYuanItem item in fuWuYuanItemList)
        {
            Destroy(item.gameObject);
        }
        fuWuYuanItemList.Clear();

        if (needSort)
        {
            // Sorts the shared list itself, not a copy. Higher star level comes first. Within a
            // level, waiters sort ascending by the combined ordering and cleaning value scaled by
            // 100 and truncated, so values within 0.01 of each other can compare equal.
            GameDatas.fuWuYuans.Sort((FuWuYuan fwy1, FuWuYuan fwy2)=> {
                if (fwy1.GetFuWuYuanXingJi()== fwy2.GetFuWuYuanXingJi())
                {
                    return (int)((fwy1.GetDianCanXiaoLv() + fwy1.GetQingJieXiaoLv()) * 100) - (int)((fwy2.GetDianCanXiaoLv() + fwy2.GetQingJieXiaoLv()) * 100);
                }
                return fwy2.GetFuWuYuanXingJi() - fwy1.GetFuWuYuanXingJi();
            });
        }

        Dictionary<int, int> fuWuYuanShuDict = new Dictionary<int, int>();
        foreach (FuWuYuan item in GameDatas.fuWuYuans)
        {
            PreFuWuYuanItem preFuWuYuanItem = Instantiate(this.preFuWuYuanItem, fuWuYuanGrid.transform).GetComponent<PreFuWuYuanItem>();
            preFuWuYuanItem.SetFuWuYuanData(item);
            fuWuYuanItemList.Add(preFuWuYuanItem);


            int fuWuYuanXingJi = item.GetFuWuYuanXingJi();
            if (fuWuYuanShuDict.ContainsKey(fuWuYuanXingJi))
            {
                fuWuYuanShuDict[fuWuYuanXingJi]++;
            }
            else
            {
                fuWuYuanShuDict.Add(fuWuYuanXingJi, 1);
            }
        }

        // The hire button is kept as the last grid cell and counted in totalCount. 5 waiters in 2
        // columns give (6+1)/2 = 3 rows.
        zhaoPinButton.SetAsLastSibling();
        int totalCount = GameDatas.fuWuYuans.Count+1;
        int perLineCount = fuWuYuanGrid.constraintCount;
        int lineCount = (totalCount + perLineCount - 1) / perLineCount;
        float height = lineCount * fuWuYuanGrid.cellSize.y;
        height += (lineCount - 1) * fuWuYuanGrid.spacing.y;
        fuWuYuanGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        fuWuYuanShuLiangText.text = "服务员数量：" + GameDatas.fuWuYuans.Count;

        RefreshYuanGongJingYan();

    }

    /// <summary>
    /// 刷新时间数据，不设计刷新在位置（不用重新排序）
    /// </summary>
    public void RefreshFuWuYuanDatas()
    {
        // Does nothing while the panel is hidden, since there are no visible items to update.
        if (!gameObject.activeSelf)
        {
            return;
        }
        foreach (PreFuWuYuanItem item in fuWuYuanItemList)
        {
            item.RefreshData();
        }

        RefreshYuanGongJingYan();

    }

    void RefreshYuanGongJingYan()
    {
        double zongDianCanSuDu = 0;
        double zongQingJieSuDu = 0;
        foreach (FuWuYuan item in GameDatas.fuWuYuans)
        {
            // Each value is treated as minutes per table, so 1/value is tables per minute. The
            // rates are summed over all waiters and multiplied by 60 for an hourly rate. Two
            // waiters at 2 and 4 give (0.5+0.25)*60 = 45.
            zongDianCanSuDu += 1.0f / item.GetDianCanXiaoLv();
            zongQingJieSuDu += 1.0f / item.GetQingJieXiaoLv();
        }
        suDuText.text = "点餐速度：" + CommonDefine.NumberToString(zongDianCanSuDu*60) + "桌/小时    清洁速度：" + CommonDefine.NumberToString(zongQingJieSuDu * 60) + "桌/小时";
    }

    public override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }

    public void OnZhaoPinButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.selectPanel.ShowPanel("花费" + CommonDefine.NumberToString(GameDatas.zhaoPinHuaFei) + "元招聘一名服务员，确认招聘？", "取  消", "确  定", (int index) => {
            if (index == 0)
            {
                return;
            }
            if (GameDatas.roleJiaMiData.ziJin < GameDatas.zhaoPinHuaFei)
            {
                // Declining the loan leaves cash and staff unchanged.
                GameManager.gameManagerInsta.ShowDaiKuanSelect(GameDatas.zhaoPinHuaFei - GameDatas.roleJiaMiData.ziJin, (bool isDaiKuan) => {
                    if (isDaiKuan)
                    {
                        DoZhaoPin();
                    }
                });
            }
            else
            {
                DoZhaoPin();
            }
        }, true);
    }

    void DoZhaoPin()
    {
        RoleController.DoZiJinBianHua(-GameDatas.zhaoPinHuaFei);
        RoleController.DoGetNewFuWuYuan();
        // Rebuilds without sorting, keeping the current list order.
        RefreshPanel(false);
        GameManager.gameManagerInsta.ShowPromptText("招聘成功", false);
    }

    public void OnWenHaoButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string message = "【员工经验说明】服务员每完成1次点餐或清洁可获得1点员工经验，员工经验满了后，服务员会自动升级。";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(message, "确  定", null, true);
    }

}
