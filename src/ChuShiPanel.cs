/*
 * Shows one card per chef from GameDatas.chuShis followed by a recruit button, and reports chef
 * count, combined dish speed and spare chef experience. RefreshPanel rebuilds the cards and can
 * re-sort the shared chef list in place. RefreshChuShiDatas updates existing cards without
 * rebuilding them. Recruiting checks the shop-level cap and funds, may go through a loan offer,
 * then rebuilds without re-sorting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChuShiPanel : BaseErJiPanel
{
    public GameObject preChuShiItem;

    public GridLayoutGroup chuShiGrid;

    public Transform zhaoPinButton;
    public Text chuShiShuLiangText;
    public Text zongChuCaiSuDuText;

    public Text chuShiJingYanText;

    [HideInInspector] public List<PreChuShiItem> chuShiItemList = new List<PreChuShiItem>();

    private void Start(){
    }

    private void Update(){
    }

    public override void ShowPanel(){
        base.ShowPanel();
        RefreshPanel(true);
    }

    public void RefreshPanel(bool needSort){
        foreach (var chuShiItem in chuShiItemList){
            Destroy(chuShiItem.gameObject);
        }

        chuShiItemList.Clear();
        if (needSort){
            // Sorts GameDatas.chuShis itself, so anything else reading that list sees the new
            // order. Available chefs come first, then higher star level, then smaller
            // GetChuCaiSuDu.
            GameDatas.chuShis.Sort((cs1, cs2) => {
                if (cs1.IsShowKeYong() != cs2.IsShowKeYong()){
                    return cs1.IsShowKeYong() ? -1 : 1;
                }
                else{
                    if (cs1.GetChuShiXingJi() != cs2.GetChuShiXingJi()){
                        return cs2.GetChuShiXingJi() - cs1.GetChuShiXingJi();
                    }
                    else{
                        // The difference is scaled by 100 and truncated to int, so values less
                        // than 0.01 apart tie. For example, 1.234 against 1.238 gives (int)(−0.4)
                        // = 0.
                        return (int)(cs1.GetChuCaiSuDu() * 100 - cs2.GetChuCaiSuDu() * 100);
                    }
                }
            });
        }
        Dictionary<int, int> xingJiChuShiShuLiang = new Dictionary<int, int>();
        foreach (var chuShi in GameDatas.chuShis){
            var chuShiItemGo = Instantiate(preChuShiItem, chuShiGrid.transform);
            var chuShiItem = chuShiItemGo.GetComponent<PreChuShiItem>();
            chuShiItem.SetChuShiData(chuShi);
            chuShiItemList.Add(chuShiItem);
            int currentXingJi = chuShi.GetChuShiXingJi();
            if (xingJiChuShiShuLiang.ContainsKey(currentXingJi)){
                xingJiChuShiShuLiang[currentXingJi]++;
            }
            else{
                xingJiChuShiShuLiang.Add(currentXingJi, 1);
            }
        }

        // The recruit button is kept after every chef card and takes one grid cell, hence Count +
        // 1. For example, 5 chefs in 3 columns fill 6 cells, which is 2 rows.
        zhaoPinButton.SetAsLastSibling();
        int gridCount = GameDatas.chuShis.Count + 1;
        int gridCol = chuShiGrid.constraintCount;
        int gridRow = (gridCount + gridCol - 1) / gridCol;
        float gridHeight = gridRow * chuShiGrid.cellSize.y;
        gridHeight += (gridRow - 1) * chuShiGrid.spacing.y;
        chuShiGrid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridHeight);
        // The chef cap shown here, and checked before hiring, is maxDianCanShuLiang of the current
        // shop level.
        chuShiShuLiangText.text = "厨师数量：" + GameDatas.chuShis.Count + "/" +
                                  GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].maxDianCanShuLiang;
        RefreshYuanGongJingYan();
    }

    public void RefreshChuShiDatas(){
        if (!gameObject.activeSelf){
            return;
        }

        foreach (var chuShiItem in chuShiItemList){
            chuShiItem.RefreshChuShiData();
        }
        RefreshYuanGongJingYan();
    }

    private void RefreshYuanGongJingYan(){
        double zongCaiSuDu = 0;
        foreach (var chuShi in GameDatas.chuShis){
            // GetChuCaiSuDu is treated as minutes per dish, so its reciprocals add up to dishes
            // per minute. Chefs at 2 and 4 give 0.5 + 0.25 = 0.75.
            zongCaiSuDu += 1 / chuShi.GetChuCaiSuDu();
        }

        zongChuCaiSuDuText.text = "出菜速度：" + CommonDefine.NumberToString(zongCaiSuDu) + "份/分钟";
        chuShiJingYanText.text = "可分配厨师经验：" + CommonDefine.NumberToString(GameDatas.roleJiaMiData.keFenPeiChuShiJingYan);
    }
    
    /// <summary>
    /// Closing this panel returns the player to guanLiPanel.
    /// </summary>
    public override void OnCloseButtonClick(){
        base.OnCloseButtonClick();
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }

    public void OnZhaoPinButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.selectPanel.ShowPanel("花费" + CommonDefine.NumberToString(GameDatas.zhaoPinHuaFei) + "元招聘一名厨师，确认招聘？", "取  消",
            "确  定",
            index => {
                if (index == 0){
                    return;
                }

                // The cap is checked before funds, so a full kitchen never triggers a loan offer.
                if (GameDatas.chuShis.Count >= GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].maxDianCanShuLiang){
                    GameManager.gameManagerInsta.ShowPromptText("可招聘厨师数量达到上限");
                    return;
                }

                // A shortfall becomes a loan offer, and DoZhaoPin runs only if the loan is
                // granted. By then ShowDaiKuanSelect has already added the money.
                if (GameDatas.roleJiaMiData.ziJin < GameDatas.zhaoPinHuaFei){
                    GameManager.gameManagerInsta.ShowDaiKuanSelect(GameDatas.zhaoPinHuaFei - GameDatas.roleJiaMiData.ziJin, isDaiKuan => {
                        if (isDaiKuan){
                            DoZhaoPin();
                        }
                    });
                    return;
                }

                DoZhaoPin();
            }, true);
    }

    private void DoZhaoPin(){
        RoleController.DoZiJinBianHua(-GameDatas.zhaoPinHuaFei);
        RoleController.DoGetNewChuShi();
        // Rebuilds without re-sorting, which keeps the current chef order.
        RefreshPanel(false);
        GameManager.gameManagerInsta.ShowPromptText("招聘成功", false);
    }

    public void OnWenHaoButtonClick(){
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string tip = "【可分配厨师经验说明】厨师每出1份菜可获得1点可分配厨师经验，" +
                     "消耗可分配厨师经验可以升级指定厨师的星级。\r\n\r\n" +
                     "【最佳厨师数量说明】※程序员：你以为我会告诉你最佳厨师数量？想太多了吧..其实我都不知道最佳厨师数量是多少！" +
                     "根据内测时其他玩家的反馈，有说厨师数量和桌子数量为1:2或者1:3为最佳；" +
                     "也有说绩效考核中厨师出菜平均速度在30分钟内或者20分钟内就可以。至于真实的最佳厨师数量，" +
                     "以不漏顾客为标准，只要不漏顾客，1个厨师都是最佳数量…\r\n\r\n" + 
                     "【关于厨师星级】你需要注意的是厨师只能出评级不高于自己的菜品，请保证平均给每个厨师升级，最好不要把所有经验都集中给一个厨师升级，" +
                     "否则你将会获得极慢的出菜速度（※程序员：内测时就有几个玩家这么搞，最后把自己搞崩了）。";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(tip, "确  定", null, true);
    }
}
