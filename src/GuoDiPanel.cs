/*
 * Fills a grid with one item per entry in GameDatas.guoDiDatas and sizes the grid's height to fit.
 * Items are created only on the first ShowPanel call and then reused. Before data is assigned, the
 * items are reordered into a snake path across the grid. Every ShowPanel call then recomputes the
 * summary text from the current data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuoDiPanel : BaseErJiPanel
{
    public GameObject preGuoDiItemGo;
    public GridLayoutGroup grid;

    public Text keLiuLiangText;

    [HideInInspector]
    public List<PreGuoDiItem> guoDiItemList = new List<PreGuoDiItem>();

    private void Start()
    {
    }

    private void Update()
    {
        
    }
    public override void ShowPanel()
    {
        base.ShowPanel();
        // Items are built only while the list is empty, so entries added to GameDatas.guoDiDatas
        // after the first show get no item.
        if (this.guoDiItemList.Count == 0)
        {
            for (int i = 0; i < GameDatas.guoDiDatas.Count; i++)
            {
                PreGuoDiItem preGuoDiItem = Instantiate(this.preGuoDiItemGo, this.grid.transform).GetComponent<PreGuoDiItem>();
                preGuoDiItem.SetIndex(i, this.grid.constraintCount);
                this.guoDiItemList.Add(preGuoDiItem);
            }
            // Rows are ordered top to bottom; even rows run left to right and odd rows right to
            // left. With 3 columns and gridIndex 0 to 5, the list becomes 0,1,2,5,4,3.
            this.guoDiItemList.Sort(delegate (PreGuoDiItem gd1, PreGuoDiItem gd2) {

                 int gd1Row = gd1.gridIndex / this.grid.constraintCount;
                 int gd2Row = gd2.gridIndex / this.grid.constraintCount;
                if (gd1Row == gd2Row)
                {
                    if (gd1Row % 2 == 0)
                    {
                        return gd1.gridIndex - gd2.gridIndex;
                    }
                    else
                    {
                        return gd2.gridIndex - gd1.gridIndex;
                    }
                }
                else
                {
                    return gd1Row - gd2Row;
                }
            });
            for (int i = 0; i < this.guoDiItemList.Count; i++)
            {
                // Because the list is now in snake order, data entry 3 lands in grid cell 5 in the
                // 3-column example. The lookup by position assumes keys 0 to Count-1 exist.
                this.guoDiItemList[i].SetGuoDiData(GameDatas.guoDiDatas[i]);
            }
            int rowCount;

            {
                int itemCount = this.guoDiItemList.Count;
                int columnCount = this.grid.constraintCount;
                // Rounds up: 7 items in 3 columns gives (7+2)/3 = 3 rows.
                rowCount = (itemCount + columnCount - 1) / columnCount;
            }
           

            float height;
            {
                height = rowCount * this.grid.cellSize.y;
                // Adds cell heights plus one gap between each pair of rows: 3 rows of 200 with
                // spacing 20 give 600 + 40 = 640.
                height = height + (rowCount - 1) * this.grid.spacing.y;
            }

            this.grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        }
        this.RefreshJiChuKeLiuLiang();
    }

    public void RefreshJiChuKeLiuLiang()
    {
        int guoDiKeLiuLiang = 0;
        foreach (var _gd in GameDatas.guoDiDatas)
        {
            // Sums guoDiDengJi over every entry, including any that has no item on screen.
            guoDiKeLiuLiang = guoDiKeLiuLiang + _gd.Value.guoDiDengJi;
        }
        this.keLiuLiangText.text = "+" + CommonDefine.NumberToString(guoDiKeLiuLiang) + "/天";
    }
}
