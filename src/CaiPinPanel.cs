/*
 * Lists dishes filtered by the dropdown, moves flagged ones to the top, and reports the filtered
 * and unlocked counts. RefreshCaiPin rebuilds the rows from RoleController.SortShowCaiPinList
 * whenever the panel is shown or the filter changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaiPinPanel : BaseErJiPanel
{
    public GameObject preCaiPinItemGo;

    public GridLayoutGroup caiPinGrid;


    public Text caiPinJieSuoJinDuText;

    public Dropdown saiXuanDropdown;

    private List<PreCaiPinItem> caiPinItemList = new List<PreCaiPinItem>();

    private void Start(){
    }

    private void Update(){
    }

    public override void ShowPanel(){
        base.ShowPanel();
        RefreshCaiPin();
    }

    public void RefreshCaiPin(){
        foreach (var caiPinItem in caiPinItemList){
            Destroy(caiPinItem.gameObject);
        }

        caiPinItemList.Clear();
        var newCaiPinList = RoleController.SortShowCaiPinList();
        int currentCaiPinCount = 0;
        foreach (var caiPin in newCaiPinList){
            // Dropdown value 0 shows all dishes and 1 shows only locked ones. Any higher value
            // shows unlocked dishes of level value − 2, so value 4 keeps unlocked dishes with
            // caiPinJiBie 2.
            if (saiXuanDropdown.value == 1){
                if (caiPin.isJieSuo){
                    continue;
                }
            }
            else if (saiXuanDropdown.value != 0){
                if (!caiPin.isJieSuo){
                    continue;
                }
                int currentJiBie = saiXuanDropdown.value - 2;
                if (caiPin.caiPinJiBie != currentJiBie){
                    continue;
                }
            }
            
            var caiPinItemGo = Instantiate(preCaiPinItemGo, caiPinGrid.transform);
            var preCaiPinItem = caiPinItemGo.GetComponent<PreCaiPinItem>();
            caiPinItemList.Add(preCaiPinItem);
            preCaiPinItem.SetCaiPin(caiPin);
            currentCaiPinCount++;
        }

        // Each flagged row is moved to the front in list order, so flagged rows end up on top in
        // reverse order. Flagged A then B become B, A, followed by the rest.
        foreach (var caiPinItem in caiPinItemList){
            if (caiPinItem.caiPin.IsShowKeYongFlg()){
                caiPinItem.transform.SetAsFirstSibling();
            }
        }

        // Single column, so the row count is just the item count. The height is 0 when nothing
        // passes the filter.
        int gridCol = 1;
        int gridRow = (currentCaiPinCount + gridCol - 1) / gridCol;
        float gridHeight = gridRow * caiPinGrid.cellSize.y;
        gridHeight += Mathf.Max(gridRow - 1, 0) * caiPinGrid.spacing.y;
        caiPinGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridHeight);
        int currentOpenCaiPinCount = 0;
        // The unlock count covers every dish, not only the filtered ones.
        foreach (var caiPin in GameDatas.caiPinDatas){
            if (caiPin.Value.isJieSuo){
                currentOpenCaiPinCount++;
            }
        }

        caiPinJieSuoJinDuText.text = "筛选菜品数量：" + currentCaiPinCount + "/" + GameDatas.caiPinDatas.Count +
                                     "\r\n菜品解锁进度：" +
                                     currentOpenCaiPinCount + "/" + GameDatas.caiPinDatas.Count;
       
    }

    public void RefreshCaiPinKuCun(){
        // Rows are refreshed only while the panel object is active; otherwise the next
        // RefreshCaiPin rebuilds them anyway.
        if (!gameObject.activeSelf){
            return;
        }

        foreach (var caiPinItem in caiPinItemList){
            caiPinItem.RefreshKuCun();
        }
    }

    public void OnSaiXuanClick(){
        RefreshCaiPin();
    }
}
