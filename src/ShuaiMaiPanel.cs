/*
 * Purchase panel for GameDatas.shuaiMaiDatas. RefreshPanel rebuilds one item per entry with a
 * nonzero quantity, plus one preKuCunTaiZiItemGo instance per grid row. The taiZi grid follows the
 * item grid's scroll in Update, using the offset captured in Start. GetCaiGouZongJia totals the
 * items whose selectFlgGo is active. Buying asks for confirmation and goes through
 * ShowDaiKuanSelect when funds are short. DoZhiFu then deducts the money, adds the goods to
 * shiCaiKuCuns with backdated dates, zeroes the bought entries, saves, refreshes and closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShuaiMaiPanel : BaseErJiPanel
{
    public GameObject preShuaiMaiItemGo;
    public GameObject preKuCunTaiZiItemGo;
    public GridLayoutGroup taiZiGrid;
    public GridLayoutGroup grid;
    public Text zongJiaText;

    /// <summary>
    /// Vertical gap between the item grid and the taiZi grid, taken in Start from their layout
    /// positions.
    /// </summary>
    private float taiZiContentPosition;

    private List<PreShuaiMaiItem> shuaiMaiItemList = new List<PreShuaiMaiItem>();
    private List<GameObject> taiZiGoList = new List<GameObject>();    

    // Use this for initialization
    void Start()
    {
        taiZiContentPosition = grid.transform.localPosition.y - taiZiGrid.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        // Every frame the taiZi grid is placed at the same gap from the item grid, so it scrolls
        // together with the items.
        taiZiGrid.transform.localPosition = new Vector3(0, grid.transform.localPosition.y - taiZiContentPosition, 0);
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshPanel();
    }

    public void RefreshPanel()
    {
        // Old items and taiZi objects are destroyed before the rebuild, so nothing is duplicated.
        foreach (var item in shuaiMaiItemList)
        {
            Destroy(item.gameObject);
        }
        shuaiMaiItemList.Clear();
        foreach (var item in taiZiGoList)
        {
            Destroy(item);
        }
        taiZiGoList.Clear();

        int total = 0;
        foreach (var item in GameDatas.shuaiMaiDatas)
        {
            // Entries with quantity 0 are skipped. DoZhiFu zeroes the entries it buys, so they
            // drop out here.
            if (item.shiCaiShuLiang != 0)
            {
                PreShuaiMaiItem shuaiMaiItem = Instantiate(preShuaiMaiItemGo, grid.transform).GetComponent<PreShuaiMaiItem>();
                shuaiMaiItemList.Add(shuaiMaiItem);
                shuaiMaiItem.SetShuaiMaiData(item);
                total++;
            }
        }
        int columns = grid.constraintCount;
        // Ceiling division for rows: 7 items in 3 columns give 3 rows. The grid gets 100 more
        // height than its rows need.
        int rows = (total + columns - 1) / columns;
        float height = rows * grid.cellSize.y;
        height += (rows - 1) * grid.spacing.y;
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height + 100);

        RefreshZongJia();

        // One taiZi object is created per row of items.
        for (int i = 0; i < rows; i++)
        {
            GameObject taiZiGo = Instantiate(preKuCunTaiZiItemGo, taiZiGrid.transform);
            taiZiGoList.Add(taiZiGo);
        }
    }

    public void RefreshZongJia()
    {
        zongJiaText.text = CommonDefine.NumberToString(GetCaiGouZongJia()) + "元";
    }

    private double GetCaiGouZongJia()
    {
        double zongJia = 0;        
        foreach (var item in shuaiMaiItemList)
        {
            if (item.selectFlgGo.activeSelf)
            {
                zongJia += item.shuaiMaiData.GetJiaGe();
            }
        }
        return zongJia;
    }

    /// <summary>
    /// 购买按钮点击
    /// </summary>
    public void OnGouMaiButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        double zongJia = GetCaiGouZongJia();
        // A total of zero or less, which includes having nothing selected, stops the purchase
        // before any dialog.
        if (zongJia <= 0)
        {
            GameManager.gameManagerInsta.ShowPromptText("未选中任何食材", true);
            return;
        }

        string str = "花费" + CommonDefine.NumberToString(zongJia) + "元购买该尾市甩卖食材？";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(str, "取  消", "购  买",
            (index) =>
            {
                if (index == 0)
                {
                    return;
                }
                // ShowDaiKuanSelect receives the shortfall, and payment goes ahead only when its
                // callback gets true.
                if (GameDatas.roleJiaMiData.ziJin < zongJia)
                {
                    GameManager.gameManagerInsta.ShowDaiKuanSelect(zongJia - GameDatas.roleJiaMiData.ziJin, (isDaiKuan) =>
                    {
                        if (isDaiKuan == false)
                        {
                            return;
                        }
                        DoZhiFu();
                    });
                }
                else
                {
                    DoZhiFu();
                }
            }, true);
    }

    private void DoZhiFu()
    {
        // The total is computed again here from the current selection.
        double jiaGe = GetCaiGouZongJia();
        RoleController.DoZiJinBianHua(-jiaGe);
        GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu += jiaGe;
        GameDatas.SaveJinRiYingYeShuJu();

        foreach (var item in shuaiMaiItemList)
        {
            if (item.selectFlgGo.activeSelf)
            {
                // Backdates the date by the shelf life already used. With baoZhiQi 7 and
                // shengYuBaoZhiQi 3, the date is 4 days before today, so the stock keeps 3 days.
                DateTime xiaDaTime = GameDatas.GetCurrentDateDay().AddDays(-(GameDatas.shiCaiDatas[item.shuaiMaiData.shiCaiId].baoZhiQi - item.shuaiMaiData.shengYuBaoZhiQi));
                if (GameDatas.shiCaiKuCuns.ContainsKey(item.shuaiMaiData.shiCaiId) == false)
                {
                    GameDatas.shiCaiKuCuns.Add(item.shuaiMaiData.shiCaiId, new KuCunShiCai(item.shuaiMaiData.shiCaiId));
                }
                // The sale quantity is multiplied by 1000 when it is added to stock.
                GameDatas.shiCaiKuCuns[item.shuaiMaiData.shiCaiId].AddKuCun(item.shuaiMaiData.shiCaiShuLiang * 1000, xiaDaTime);
                item.shuaiMaiData.shiCaiShuLiang = 0;
            }
        }
        GameDatas.SaveKuCunShiCais();
        GameDatas.SaveShuaiMaiDatas();

        GameManager.gameManagerInsta.mainUIPanel.RefreshShuaiMaiButton();
        GameManager.gameManagerInsta.shuaiMaiPanel.RefreshPanel();
        GameManager.gameManagerInsta.ShowPromptText("购买成功", false);
        OnCloseButtonClick();
    }
}
