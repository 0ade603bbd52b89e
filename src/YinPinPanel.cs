/*
 * Shows the drinks panel. On the first show only, it creates one item per drink entry inside the
 * grid, reorders the item list, assigns the drink data in that order, and resizes the grid to fit
 * every row. Later shows reuse the existing items. Every show recalculates the per-table bonus as
 * the sum of all drink levels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YinPinPanel : BaseErJiPanel
{
    public GameObject preYinPinItemGo;
    public GridLayoutGroup grid;
    public Text keDanJiaZengYiText;

    [HideInInspector]
    public List<PreYinPinItem> yinPinItemList = new List<PreYinPinItem>();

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

        // An empty list means the items were never built; later calls skip this block.
        if (yinPinItemList.Count == 0)
        {
            for (int i = 0; i < GameDatas.yinPinDatas.Count; i++)
            {
                PreYinPinItem preYinPinItem = Instantiate(preYinPinItemGo, grid.transform).GetComponent<PreYinPinItem>();
                preYinPinItem.SetIndex(i, grid.constraintCount);
                yinPinItemList.Add(preYinPinItem);
            }

            //排序
            yinPinItemList.Sort(delegate (PreYinPinItem yp1, PreYinPinItem yp2)
            {
                int hang1 = yp1.gridIndex / grid.constraintCount;
                int hang2 = yp2.gridIndex / grid.constraintCount;
                if (hang1 == hang2)
                {
                    if (hang1 % 2 == 0)
                    {
                        return yp1.gridIndex - yp2.gridIndex;
                    }
                    else
                    {
                        return yp2.gridIndex - yp1.gridIndex;
                    }
                }
                else
                {
                    return hang1 - hang2;
                }
            });

            for (int i = 0; i < yinPinItemList.Count; i++)
            {
                // Data i goes to list position i. With the snake order, data 3 lands on grid index
                // 5, the right end of the second row.
                yinPinItemList[i].SetYinPinData(GameDatas.yinPinDatas[i]);
            }

            int count = yinPinItemList.Count;
            int lieShu = grid.constraintCount;
            // Ceiling division: 7 items in 3 columns give 3 rows.
            int hangShu = (count + lieShu - 1) / lieShu;
            //设置高度
            float panelHeight = hangShu * grid.cellSize.y;
            // Spacing sits only between rows. For example, 3 rows of 200 with spacing 20 give 600
            // + 40 = 640.
            panelHeight += (hangShu - 1) * grid.spacing.y;
            grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, panelHeight);
        }

        RefreshKeDanJia();
    }

    public void RefreshKeDanJia()
    {
        //刷新客单价
        int keDanJiaZengYi = 0;
        foreach (var item in GameDatas.yinPinDatas)
        {
            keDanJiaZengYi += item.Value.yinPinDengJi;
        }
        keDanJiaZengYiText.text = "+" + CommonDefine.NumberToString(keDanJiaZengYi) + "元/桌";
    }
}
