/*
 * Builds a purchase plan with one row per unlocked dish, fills in suggested kilogram amounts, and
 * turns the plan into stock and spending. ShowPanel rebuilds the rows from GameDatas.caiPinDatas
 * and sizes the grid. The buttons then set or clear the amounts. OnLiJiZhiXingButtonClick gathers
 * the nonzero amounts and passes them to DoCaiGou, which may go through a loan offer before
 * paying. caiGouItemList is the shared state that every method walks, and it is emptied whenever
 * the panel object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaiGouJiHuaPanel : BaseErJiPanel
{
    public GameObject preCaiGouItemGo;

    public GridLayoutGroup caiPinGrid;

    public Text caiGouZongFeiYongText;

    /// <summary>
    /// Rows currently under caiPinGrid. The list is destroyed and cleared both on disable and at
    /// the start of ShowPanel, so it never holds rows from an earlier showing.
    /// </summary>
    private List<PreCaiGouItem> caiGouItemList = new List<PreCaiGouItem>();

    private void Start(){
        
    }

    private void Update(){
        
    }

    private void OnDisable(){
        Debug.Log("隐藏采购面板");
        // Destroying every row on disable means the next ShowPanel starts from current dish data
        // and drops any amounts set during this showing.
        foreach (var caiGouItem in caiGouItemList){
            Destroy(caiGouItem.gameObject);
        }

        caiGouItemList.Clear();
        System.GC.Collect();
    }

    public override void ShowPanel(){
        base.ShowPanel();
        foreach (var caiGouItem in caiGouItemList){
            Destroy(caiGouItem.gameObject);
        }

        caiGouItemList.Clear();
        List<CaiPin> jieSuoCaiPins = new List<CaiPin>();
        foreach (var caiPin in GameDatas.caiPinDatas.Values){
            if (caiPin.isJieSuo){
                jieSuoCaiPins.Add(caiPin);
            }
        }

        // Every entry here is unlocked, so the first branch never decides the order. Rows end up
        // sorted by ascending jieSuoJinE, then by ascending caiPinId.
        jieSuoCaiPins.Sort((cp1, cp2) => {
            if (cp1.isJieSuo != cp2.isJieSuo){
                return cp1.isJieSuo ? -1 : 1;
            }
            else{
                if (cp1.jieSuoJinE != cp2.jieSuoJinE){
                    return cp1.jieSuoJinE - cp2.jieSuoJinE;
                }
                else{
                    return cp1.caiPinId - cp2.caiPinId;
                }
            }
        });
        foreach (var caiPin in jieSuoCaiPins){
            var caiPinItemGo = Instantiate(preCaiGouItemGo, caiPinGrid.transform);
            var preCaiGouItem = caiPinItemGo.GetComponent<PreCaiGouItem>();
            preCaiGouItem.SetCaiPin(caiPin);
            caiGouItemList.Add(preCaiGouItem);
        }

        int gridCount = jieSuoCaiPins.Count;
        int gridCol = caiPinGrid.constraintCount;
        // This is ceiling division. For example, 7 dishes in 3 columns give (7 + 2) / 3 = 3 rows,
        // so the height is 3 cells plus 2 spacings, with 100 extra units added below.
        int gridRow = (gridCount + gridCol - 1) / gridCol;
        float gridHeight = gridRow * caiPinGrid.cellSize.y;
        gridHeight += (gridRow - 1) * caiPinGrid.spacing.y;
        caiPinGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridHeight + 100);
        RefreshZongFeiYong();
    }

    public void RefreshZongFeiYong(){
        double currentCaiGouZongFeiYong = 0;
        foreach (var caiGouItem in caiGouItemList){
            currentCaiGouZongFeiYong += caiGouItem.caiGouFeiYong;
        }

        caiGouZongFeiYongText.text = CommonDefine.NumberToString(currentCaiGouZongFeiYong) + "元";
    }

    /// <summary>
    /// Sums each row's caiGouShuLiang, which the buttons in this panel treat as kilograms.
    /// </summary>
    public double GetCurrentJiHuaZhongLiang(){
        double jiHuaZhongLiang = 0;
        foreach (var caiGouItem in caiGouItemList){
            jiHuaZhongLiang += caiGouItem.caiGouShuLiang;
        }

        return jiHuaZhongLiang;
    }

    private void InitCaiGouShuLiang(){
        foreach (var caiGouItem in caiGouItemList){
            caiGouItem.caiGouShuLiangText.text = "0KG";
            caiGouItem.RefreshFeiYong();
        }
    }

    public void RefreshCaiPinKuCun(){
        if (!gameObject.activeSelf){
            return;
        }

        foreach (var caiGouItem in caiGouItemList){
            caiGouItem.RefreshCaiPinKuCun();
        }
    }

    public void OnZhiNengCaiGouButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // The target stock per dish comes from RoleController. Each unlocked row is topped up to
        // that target, and rows already at or above it are set to zero.
        int caiPinDianCanShu = RoleController.GetMeiCaiPinDianCanShu();
        bool hasCaiGou = false;
        foreach (var caiGouItem in caiGouItemList){
            if (caiGouItem.caiPin.isJieSuo){
                int currentKuCun = caiGouItem.caiPin.GetCaiPinKuCun();
                if (currentKuCun >= caiPinDianCanShu){
                    caiGouItem.caiGouShuLiangText.text = "0KG";
                }
                else{
                    // Takes the shortfall times needShuLiang, divides by 1000 and rounds up. For
                    // example, target 50, stock 20 and needShuLiang 150 give 30 × 150 / 1000 =
                    // 4.5, shown as 5KG.
                    int caiGouShuLiang = (int)System.Math.Ceiling((caiPinDianCanShu - currentKuCun) *
                                                                  caiGouItem.caiPin.needShuLiang / 1000f);
                    caiGouItem.caiGouShuLiangText.text = caiGouShuLiang + "KG";
                    hasCaiGou = true;
                }

                // This method writes the amount only into the row's text, and RefreshFeiYong is
                // called on every unlocked row afterwards.
                caiGouItem.RefreshFeiYong();
            }
        }

        if (hasCaiGou){
            GameManager.gameManagerInsta.ShowPromptText("成功设定采购计划", false);
        }
        else{
            GameManager.gameManagerInsta.ShowPromptText("当前库存充足，无需采购", false);
        }
    }

    public void OnLiJiZhiXingButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        Dictionary<int, int> caiGouShiCais = new Dictionary<int, int>();
        foreach (var caiGouItem in caiGouItemList){
            if (caiGouItem.caiGouShuLiang != 0){
                // Kilograms are multiplied by 1000 before being added to stock. Dictionary.Add
                // throws if two rows with nonzero amounts share a shiCaiId.
                caiGouShiCais.Add(caiGouItem.caiPin.shiCaiId, caiGouItem.caiGouShuLiang * 1000);
            }
        }

        double zongFeiYong = 0;
        foreach (var caiGouItem in caiGouItemList){
            zongFeiYong += caiGouItem.caiGouFeiYong;
        }

        if (zongFeiYong == 0){
            GameManager.gameManagerInsta.ShowPromptText("未设置采购计划", true);
            return;
        }

        // Outside the DaiYingYe state the player must confirm a 30% surcharge, so 1000 becomes
        // about 1300. Choosing the first option (index 0) cancels the purchase.
        if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe){
            GameManager.gameManagerInsta.selectPanel.ShowPanel(
                "在非待营业状态下执行采购任务将额外收取30%的费用，是否确认执行？", "取  消", "确  认", index => {
                    if (index == 0){
                        return;
                    }

                    DoCaiGou(caiGouShiCais, zongFeiYong * 1.30f);
                }, true);
        }
        else{
            DoCaiGou(caiGouShiCais, zongFeiYong);
        }
    }

    private void DoCaiGou(Dictionary<int, int> caiGouShiCais, double zongFeiYong){
        // When funds fall short, the shortfall is offered as a loan. On acceptance the method
        // calls itself, so the fund check runs again with the borrowed money already added; on
        // refusal the purchase is dropped.
        if (zongFeiYong > GameDatas.roleJiaMiData.ziJin){
            GameManager.gameManagerInsta.ShowDaiKuanSelect(zongFeiYong - GameDatas.roleJiaMiData.ziJin, isDaiKuan => {
                if (isDaiKuan){
                    DoCaiGou(caiGouShiCais, zongFeiYong);
                }
            });
            return;
        }

        // Creates a KuCunShiCai for any ingredient that has none yet, then adds the amount dated
        // with today's date.
        foreach (var caiGouShiCai in caiGouShiCais){
            if (!GameDatas.shiCaiKuCuns.ContainsKey(caiGouShiCai.Key)){
                GameDatas.shiCaiKuCuns.Add(caiGouShiCai.Key, new KuCunShiCai(caiGouShiCai.Key));
            }

            GameDatas.shiCaiKuCuns[caiGouShiCai.Key].AddKuCun(caiGouShiCai.Value, GameDatas.GetCurrentDateDay());
        }

        // Stock is saved before funds are deducted and before today's purchase spending is
        // recorded and saved. The panel closes and row amounts reset to 0KG only after all of
        // that.
        GameDatas.SaveKuCunShiCais();
        RoleController.DoZiJinBianHua(-zongFeiYong);
        GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu += zongFeiYong;
        GameDatas.SaveJinRiYingYeShuJu();
        OnCloseButtonClick();
        InitCaiGouShuLiang();
        GameManager.gameManagerInsta.ShowPromptText("采购成功！", false);
    }

    public void OnQingKongShuLiangButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        InitCaiGouShuLiang();
        GameManager.gameManagerInsta.ShowPromptText("成功清空采购数量", false);
    }

    public void OnWenHaoButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string tip = "【智能采购说明】智能采购是根据今日客流量智能计算每种食材需要采购的数量，计算时考虑了当前剩余库存情况。" +
                     "另外，如果你采购后又进行了宣传或者解锁了新菜品，请再次采购以补足新增客流量所需要的食材，" +
                     "否则食材不足时请不要暗自辱骂程序员的算法有问题，谢谢！\r\n\r\n※程序员：我写的智能采购算法可以说是相当科学了，请不要怀疑！";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(tip, "确  定", null, true);
    }
}
