/*
 * Lists one item per entry in GameDatas.lianSuoJiaMengDatas, followed by a fixed add button. The
 * grid is sized to include that button's cell. The summary shows the current count against
 * RoleController's maximum. The flag reflects the FangChanData for the next slot, found by the
 * current count. Adding an entry asks for confirmation first, then checks the slot's state and the
 * available funds. It inserts an entry whose id is the current count, saves it, and deducts the
 * cost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LianSuoJiaMengPanel : BaseErJiPanel
{
    public GameObject preLianSuoItemGo;
    public GridLayoutGroup grid;
    public Transform addLianSuoButton;
    public Text huiZongText;
    public GameObject keYongFlg;

    [HideInInspector]
    public List<PreLianSuoItem> lanSuoItemList = new List<PreLianSuoItem>();

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
       this.RefreshPanel();
    }

   public void RefreshPanel()
   {
        foreach (PreLianSuoItem _pre in this.lanSuoItemList)
        {
            Destroy(_pre.gameObject);
        }
        this.lanSuoItemList.Clear();

        foreach (var _ls in GameDatas.lianSuoJiaMengDatas)
        {

            PreLianSuoItem preLianSuoItem = Instantiate(this.preLianSuoItemGo, this.grid.transform).GetComponent<PreLianSuoItem>();
            preLianSuoItem.SetLianSuoData(_ls.Value);
            this.lanSuoItemList.Add(preLianSuoItem);
        }

        int rowCount;

        {
            // The extra 1 reserves a cell for the add button. 5 items in 3 columns make 6 cells,
            // which gives 2 rows.
            int itemCount = this.lanSuoItemList.Count + 1;
            int columnCount = this.grid.constraintCount;
            rowCount = (itemCount + columnCount - 1) / columnCount;
        }


        float height;
        {
            height = rowCount * this.grid.cellSize.y;
            height = height + (rowCount - 1) * this.grid.spacing.y;
        }

        this.grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        // New items are instantiated after the button, so moving it last keeps it in the final
        // cell.
        this.addLianSuoButton.transform.SetAsLastSibling();

        this.huiZongText.text = "连锁加盟店：" + GameDatas.lianSuoJiaMengDatas.Count + "/" + RoleController.GetMaxLianSuoJiaMengDian();

        // The lookup uses the current count, so it returns the data for the next slot to be
        // opened.
        FangChanData lianSuoFangChan = RoleController.GetLianSuoToFangChan(GameDatas.lianSuoJiaMengDatas.Count);
        // The flag is cleared first, so a null result (no further slot) leaves it hidden.
        this.keYongFlg.SetActive(false);
        if (lianSuoFangChan != null)
        {
            this.keYongFlg.SetActive(lianSuoFangChan.IsShowTouZiLianSuoKeYong());
        }
    }

    public void OnAddLianSuoButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        FangChanData fangChanData = RoleController.GetLianSuoToFangChan(GameDatas.lianSuoJiaMengDatas.Count);
        // A null slot ends the flow before any dialog opens.
        if (fangChanData == null)
        {
            GameManager.gameManagerInsta.ShowPromptText("连锁店数量已经达到最大值", true);
            return;
        }
        //计算花费
        double huaFei = fangChanData.GetLianSuoJiaMengTouZiJinE();
        string msg = "花费" + CommonDefine.NumberToString(huaFei) + "元投资一个连锁加盟店，每周可获得一次收益，收益的金额受总店周利润影响，是否立即投资？";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(msg, "取  消", "确  定", delegate (int index) {
            if (index == 0)
            {
                return;
            }
            // The state and funds checks run only after the user confirms. Either failure shows a
            // prompt and changes nothing.
            if (fangChanData.fangChanZhuangTai != enFangChanZhuangTai.ZiYou)
            {
                GameManager.gameManagerInsta.ShowPromptText("需要购买固定资产以解锁更多的连锁加盟店", true);
                return;
            }
            if (huaFei > GameDatas.roleJiaMiData.ziJin)
            {
                GameManager.gameManagerInsta.ShowPromptText("资金不足，无法投资开启连锁加盟店", true);
                return;
            }
            LianSuoJiaMengData lianSuoJiaMengData = new LianSuoJiaMengData();
            // The new id equals the current count: with ids 0, 1 and 2 stored, the new entry gets
            // id 3. This assumes ids are contiguous from 0, since Dictionary.Add throws on a
            // duplicate key.
            lianSuoJiaMengData.lianSuoId = GameDatas.lianSuoJiaMengDatas.Count;
            GameDatas.lianSuoJiaMengDatas.Add(lianSuoJiaMengData.lianSuoId, lianSuoJiaMengData);
            GameDatas.SaveLianSuoJiaMengDatas();
            // Funds are deducted through DoZiJinBianHua with a negated cost, after the entry has
            // already been saved.
            RoleController.DoZiJinBianHua(0 - huaFei);
            this.RefreshPanel();
            GameManager.gameManagerInsta.ShowPromptText("投资连锁加盟店成功", false);
        }, true);
    }

    public override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        // Closing returns the user to guanLiPanel.
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }
}
