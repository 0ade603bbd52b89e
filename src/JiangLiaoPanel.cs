/*
 * Rebuilds the grid on every ShowPanel call: it destroys the old items, creates one per entry in
 * GameDatas.jiangLiaoDatas, and sizes the grid. The claim button walks all entries flagged
 * isLingQuZhuangTai. It adds up only the entries whose leiJiRenQi meets the threshold, resets
 * every flagged entry, saves, and credits the total to the role's renQi. It then rebuilds the grid
 * again. The question-mark button shows a fixed rules text in selectPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JiangLiaoPanel : BaseErJiPanel
{
    public GameObject preJiangLiaoItemGo; 
    public GridLayoutGroup grid;

    [HideInInspector]
    public List<PreJiangLiaoItem> jiangLiaoItemList = new List<PreJiangLiaoItem>();

    private void Start()
    {
       
    }

    private void Update()
    {
        
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        RefreshPanel();
    }

    private void RefreshPanel()
    {
        //清空
        foreach (PreJiangLiaoItem _pre in this.jiangLiaoItemList)
        {
            // Unity defers Destroy to the end of the frame, so the old objects still exist while
            // the new ones are added below.
            Destroy(_pre.gameObject);
        }
        this.jiangLiaoItemList.Clear();
        foreach (var _jl in GameDatas.jiangLiaoDatas)
        {
            PreJiangLiaoItem preJiangLiaoItem = Instantiate(this.preJiangLiaoItemGo, this.grid.transform).GetComponent<PreJiangLiaoItem>();
            preJiangLiaoItem.SetJiangLiaoData(_jl.Value);
            this.jiangLiaoItemList.Add(preJiangLiaoItem);
        }

        int rowCount;

        {
            int itemCount = this.jiangLiaoItemList.Count;
            int columnCount = this.grid.constraintCount;
            // Ceiling division: 10 items in 4 columns gives 3 rows.
            rowCount = (itemCount + columnCount - 1) / columnCount;
        }


        float height;
        {
            height = rowCount * this.grid.cellSize.y;
            height = height + (rowCount - 1) * this.grid.spacing.y;
        }

        this.grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public  void OnLingQuButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        int totalRenQi = 0;
        foreach (var _jl in GameDatas.jiangLiaoDatas)
        {
            // Example: flagged entries holding 50 (threshold 40) and 30 (threshold 60) yield a
            // total of 50. Both are reset to 0 and unflagged, so the 30 is dropped.
            if (_jl.Value.isLingQuZhuangTai)
            {
                if (_jl.Value.leiJiRenQi >= _jl.Value.GetZuiXinRenQiZhi())
                {
                    totalRenQi = totalRenQi + _jl.Value.leiJiRenQi;

                }
                _jl.Value.leiJiRenQi = 0;
                _jl.Value.isLingQuZhuangTai = false;
            }
        }
        // Saving happens before the total is checked, so resets are stored even when nothing is
        // credited.
        GameDatas.SaveJiangLiao();
        if (totalRenQi > 0)
        {
            // The total is credited, saved, and shown on the main UI before the success dialog
            // opens.
            GameDatas.roleJiaMiData.renQi = GameDatas.roleJiaMiData.renQi + totalRenQi;
            GameDatas.SaveRenQi();
            GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
            GameManager.gameManagerInsta.selectPanel.ShowPanel("成功领取" + CommonDefine.NumberToString(totalRenQi) + "人气", "确  定", null, true);
        }
        else
        {
            GameManager.gameManagerInsta.ShowPromptText("无人气可领取", true);
        }
        // Rebuilds the items so they show the reset values, then updates the main UI flag for this
        // feature.
        RefreshPanel();
        GameManager.gameManagerInsta.mainUIPanel.RefreshJiangLiaoKeYongFlg();
    }

    public void OnWenHaoClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string zhengZe = "【酱料收集人气规则】" +
            "酱料被激活后将根据每天用餐的顾客数按一定比例收集人气，酱料等级越高，收集的比例就越高；" +
            "每个酱料有一个人气收集最低值，若到每周五酱料收集的人气值低于最低人气值则收集人气失败，点击立即领取按钮后无法获取已收集的人气\r\n" +
            "\r\n" +
            "特别注意：每周五点击立即领取按钮后，酱料才会重新进入下一次人气收集" +
            "\r\n\r\n" +
            "可不按顺序提升酱料的评级";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(zhengZe, "确  定", null, true);
    }
}
