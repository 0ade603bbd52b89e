/*
 * Lists every property whose state is not NULL and shows the total listed price of owned
 * properties. RefreshPanel destroys and rebuilds the items, resizes the grid to fit them, then
 * recalculates the total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuDingZiChanPanel : BaseErJiPanel
{
    public Text guDingZiChanZongJiText;
    public GameObject preFangChanItemGo;
    public GridLayoutGroup fangChanGrid;

    public List<PreFangChanItem> fangChanItemList = new List<PreFangChanItem>();
    void Start()
    {

    }

    void Update()
    {

    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshPanel();
    }

    public void RefreshPanel()
    {
        foreach (PreFangChanItem item in fangChanItemList)
        {
            Destroy(item.gameObject);
        }
        fangChanItemList.Clear();

        foreach (var item in GameDatas.fangChanDatas)
        {
            // Properties in the NULL state (not rented) are left out of the list.
            if (item.Value.fangChanZhuangTai == enFangChanZhuangTai.NULL)
            {
                continue;
            }
            PreFangChanItem preFangChanItem = Instantiate(preFangChanItemGo, fangChanGrid.transform).GetComponent<PreFangChanItem>();
            preFangChanItem.SetFangChanData(item.Value);
            fangChanItemList.Add(preFangChanItem);
        }

        // There is no extra button cell here, so rows are items divided by columns, rounded up. 7
        // items in 3 columns give (7+2)/3 = 3 rows.
        int totalCount = fangChanItemList.Count;
        int perLineCount = fangChanGrid.constraintCount;
        int lineCount = (totalCount + perLineCount - 1) / perLineCount;
        float height = lineCount * fangChanGrid.cellSize.y;
        height += (lineCount - 1) * fangChanGrid.spacing.y;
        fangChanGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        RefreshZiChanZongJi();
    }

    public void RefreshZiChanZongJi()
    {
        double zongJia = 0;
        foreach (var item in GameDatas.fangChanDatas)
        {
            // Only owned (ZiYou) properties count. The sum is shown in units of ten thousand, so
            // owned prices of 500000 and 300000 display as 80.
            if (item.Value.fangChanZhuangTai== enFangChanZhuangTai.ZiYou)
            {
                zongJia += item.Value.guaPaiJiaGe;
            }
        }
        guDingZiChanZongJiText.text = "自有资产总计：" + CommonDefine.NumberToString(zongJia/10000) + "万元";
    }
    public override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }

}
