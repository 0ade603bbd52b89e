/*
 * Shows stock items in shiCaiGrid, with a parallel taiZiGrid holding one decorative object per
 * row. Start records the vertical offset between the two grids. Update re-applies that offset
 * every frame, so taiZiGrid follows shiCaiGrid as it scrolls. RefreshShiCai destroys and rebuilds
 * both grids, sorted by each stock's first GetMinBaoZhiQi value. The detail popup lists one line
 * per stored date, and its disposal flow removes expired dates after the user confirms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KuCunPanel : BaseErJiPanel
{
    public GameObject preShiCaiItemGo;
    public GameObject preKuCunTaiZiItemGo;
    public GridLayoutGroup shiCaiGrid;
    public GridLayoutGroup taiZiGrid;
    public GameObject shiCaiXiangQingGo;
    public Text XiangQingShiCaiNameText;
    public RectTransform xiangQingRect;
    public Text caiGouRiQiText;
    public Text dangQianKuCunText;
    public Text shengYuBaoZhiQiText;

    private KuCunShiCai xiangQingKuCunShiCai;
    private float taiZiContentPosition;
    private List<PreKuCunShiCaiItem> kuCunShiCaiItemList = new List<PreKuCunShiCaiItem>();
    private List<GameObject> taiZiGoList = new List<GameObject>();
    private void Start()
    {
        // This offset is measured once at Start, so Update preserves whatever gap the scene starts
        // with.
        this.taiZiContentPosition = this.shiCaiGrid.transform.localPosition.y -  this.taiZiGrid.transform.localPosition.y;
    }

    private void Update()
    {
        // Forces x and z to 0 on every frame, so only the vertical position is kept in sync.
        this.taiZiGrid.transform.localPosition = new Vector3(0, this.shiCaiGrid.transform.localPosition.y -this.taiZiContentPosition,0);
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        this.RefreshShiCai();
    }

    private void RefreshShiCai()
    {
        //清空
        foreach (PreKuCunShiCaiItem _pre in this.kuCunShiCaiItemList)
        {
            Destroy(_pre.gameObject);
        }
        this.kuCunShiCaiItemList.Clear();

        foreach (GameObject taiZiGo in this.taiZiGoList)
        {
            Destroy(taiZiGo);
        }
        this.taiZiGoList.Clear();

        //排序
        List<KuCunShiCai> sortKuCunShiCaiList = new List<KuCunShiCai>();
        foreach (var _kc in GameDatas.shiCaiKuCuns)
        {
            sortKuCunShiCaiList.Add(_kc.Value);
        }
        // Sorts ascending by minimum shelf life and breaks ties by shiCaiId. Example: A(3, id 7),
        // B(3, id 2), C(1, id 9) gives C, B, A.
        sortKuCunShiCaiList.Sort(delegate (KuCunShiCai sc1, KuCunShiCai sc2) {
            int sc1_minbzq = sc1.GetMinBaoZhiQi()[0];
            int sc2_minbzq = sc2.GetMinBaoZhiQi()[0];
            if (sc1_minbzq == sc2_minbzq)
            {
                return sc1.shiCaiId - sc2.shiCaiId;
            }
            else
            {
                return sc1_minbzq - sc2_minbzq;
            }

        });

        foreach (KuCunShiCai _kcsc in sortKuCunShiCaiList)
        {
            PreKuCunShiCaiItem preKuCunShiCaiItem = Instantiate(this.preShiCaiItemGo, this.shiCaiGrid.transform).GetComponent<PreKuCunShiCaiItem>();
            this.kuCunShiCaiItemList.Add(preKuCunShiCaiItem);
            preKuCunShiCaiItem.SetKuCunShiCai(_kcsc);
        }

        int rowCount;

        {
            // Uses the dictionary count, which equals the number of items just created.
            int itemCount = GameDatas.shiCaiKuCuns.Count;
            int columnCount = this.shiCaiGrid.constraintCount;
            rowCount = (itemCount + columnCount - 1) / columnCount;
        }


        float height;
        {
            height = rowCount * this.shiCaiGrid.cellSize.y;
            height = height + (rowCount - 1) * this.shiCaiGrid.spacing.y;
        }

        // Adds 100 units below the last row, beyond the computed height.
        this.shiCaiGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height + 100);

        // One taiZi object per row keeps the backgrounds in step with the item rows.
        for (int i = 0; i < rowCount; i++)
        {
            GameObject taiZiGo = Instantiate(preKuCunTaiZiItemGo, this.taiZiGrid.transform);
            this.taiZiGoList.Add(taiZiGo);
        }
    }

    public void RefreshShiCaiKuCun()
    {
        // When the panel is hidden, nothing is refreshed. The next ShowPanel rebuilds everything
        // anyway.
        if (!this.gameObject.activeSelf)
        {
            return;
        }
        foreach (PreKuCunShiCaiItem _pre in this.kuCunShiCaiItemList)
        {
            _pre.RefreshKuCun();
        }
        // Re-renders the open popup from the stored xiangQingKuCunShiCai so that its quantities
        // stay current.
        if (this.shiCaiXiangQingGo.activeInHierarchy)
        {
            this.ShowShiCaiXiangQing(this.xiangQingKuCunShiCai);
        }
    }

    public override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }

    /// <summary>
    /// The three text fields form aligned columns. A line break is added to all three before every
    /// entry except the first, so line n in each field belongs to the same date. The first column
    /// shows a 1-based counter, not the date string. Quantities are divided by 1000 for the KG
    /// label, so 2500 becomes 2.5 before formatting.
    /// </summary>
    public void ShowShiCaiXiangQing(KuCunShiCai kuCunShiCai)
    {
        this.shiCaiXiangQingGo.SetActive(true);
        this.xiangQingKuCunShiCai = kuCunShiCai;
        XiangQingShiCaiNameText.text = GameDatas.shiCaiDatas[kuCunShiCai.shiCaiId].shiCaiName;
        this.caiGouRiQiText.text = string.Empty;
        this.dangQianKuCunText.text = string.Empty;
        this.shengYuBaoZhiQiText.text = string.Empty;
        int index = 1;
        foreach (string _date in kuCunShiCai.sortCaiGouRiQiList)
        {

            if (this.caiGouRiQiText.text != string.Empty)
            {
                this.caiGouRiQiText.text += "\r\n";
                this.dangQianKuCunText.text += "\r\n";
                this.shengYuBaoZhiQiText.text += "\r\n";
            }
            this.caiGouRiQiText.text += (index++).ToString();
            this.dangQianKuCunText.text += CommonDefine.NumberToString(kuCunShiCai.shiCaiDatas[_date] / 1000.0f) + "KG";
            this.shengYuBaoZhiQiText.text += RoleController.GetKuCunShiCaiShengYuBaoZhiQi(kuCunShiCai.shiCaiId, _date) + "天";
        }
        // Sizes the popup body to the first column's preferred height, which matches the other two
        // columns because they have the same line count.
        this.xiangQingRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, this.caiGouRiQiText.preferredHeight);
    }
    public void OnShiCaiXiangQingCommitButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        this.shiCaiXiangQingGo.SetActive(false);
    }
    public void OnShiCaiXiangQingChuLiGuoQiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        Dictionary<string, int> guoQiShiCais = new Dictionary<string, int>();
        foreach (var pair in this.xiangQingKuCunShiCai.shiCaiDatas)
        {
            // A date counts as expired when its remaining shelf life is 0 or less.
            if (RoleController.GetKuCunShiCaiShengYuBaoZhiQi(this.xiangQingKuCunShiCai.shiCaiId, pair.Key) <= 0)
            {
                guoQiShiCais.Add(pair.Key, pair.Value);
            }
        }

        if (guoQiShiCais.Count == 0)
        {
            GameManager.gameManagerInsta.ShowPromptText("当前无过期食材",true);
        }
        else {
            // Adds up the expired amounts in grams, for the kilogram figure in the prompt.
            int guoQiZongShuLiang = 0;
            foreach (var pair in guoQiShiCais)
            {
                guoQiZongShuLiang = guoQiZongShuLiang + pair.Value;
            }
            // The expired set is captured by the callback as built at click time. Choosing index 0
            // (the first button) returns without changing anything.
            GameManager.gameManagerInsta.selectPanel.ShowPanel("是否立即丢弃已过期的【" + GameDatas.shiCaiDatas[this.xiangQingKuCunShiCai.shiCaiId].shiCaiName + "】x" + CommonDefine.NumberToString(guoQiZongShuLiang / 1000.0f) + "KG", "取  消", "丢  弃", delegate (int index) {
                if (index == 0)
                {
                    return;
                }
                foreach (var pair in guoQiShiCais)
                {
                    // Each expired date is removed from both the quantity dictionary and the
                    // sorted date list. Once no dates remain, the whole stock entry is dropped
                    // from GameDatas.shiCaiKuCuns. Repeating that removal on later iterations does
                    // nothing, because Dictionary.Remove just returns false.
                    this.xiangQingKuCunShiCai.shiCaiDatas.Remove(pair.Key);
                    this.xiangQingKuCunShiCai.sortCaiGouRiQiList.Remove(pair.Key);
                    if (this.xiangQingKuCunShiCai.shiCaiDatas.Count == 0)
                    {
                        GameDatas.shiCaiKuCuns.Remove(this.xiangQingKuCunShiCai.shiCaiId);
                    }
                }
                GameManager.gameManagerInsta.ShowPromptText("过期库存食材处理成功！", false);
                // Closes the popup before rebuilding the grid, then refreshes the availability
                // flags and saves the stock.
                this.OnShiCaiXiangQingCommitButtonClick();
                this.RefreshShiCai();
                GameManager.gameManagerInsta.RefreshKeYongFlg();
                GameDatas.SaveKuCunShiCais();
            }, true);
        }
    }
}
