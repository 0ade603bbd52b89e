/*
 * Lets the player pick dishes and compares the picks with GameDatas.kaiFaZheZuiAiCaiPinIdList. The
 * first ShowPanel creates one item per dish in random order and keeps the items; later openings
 * only clear their marks. The selection lives in each item's selectFlgGo, which
 * GetSelectCaiPinList reads. Committing needs at least as many picks as that list holds, stores
 * addKeLiuLiang under enSuiJiShiJianType.ZuiAiCaiPin, and saves it. It then shows a result dialog
 * whose confirmation starts the CheckZhiDao coroutine, and calls InitNewDayGuKe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectZuiAiPanel : MonoBehaviour
{
    public GameObject preSelectZuiAiItemGo;
    public GridLayoutGroup grid;
    public Text yiXuanZheCaiPinShuLiangText;

    private List<PreZuiAiCaiPinItem> zuiAiCaiPinItemList = new List<PreZuiAiCaiPinItem>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public void ShowPanel()
    {
        gameObject.SetActive(true);
        if (zuiAiCaiPinItemList.Count == 0)
        {
            List<CaiPin> tempList = new List<CaiPin>();
            foreach (var item in GameDatas.caiPinDatas)
            {
                tempList.Add(item.Value);
            }

            List<CaiPin> caiPinList = new List<CaiPin>();
            // Draws without replacement. Each pass moves one random element out of tempList, so
            // caiPinList ends up holding every dish once in shuffled order.
            while (tempList.Count != 0)
            {
                int randomIndex = CommonDefine.RandomInt(0, tempList.Count - 1);
                caiPinList.Add(tempList[randomIndex]);
                tempList.RemoveAt(randomIndex);
            }            

            foreach (var item in caiPinList)
            {
                PreZuiAiCaiPinItem pre = Instantiate(this.preSelectZuiAiItemGo, grid.transform).GetComponent<PreZuiAiCaiPinItem>();
                pre.SetCaiPin(item);
                zuiAiCaiPinItemList.Add(pre);
            }
        }
        else
        {
            foreach (var item in zuiAiCaiPinItemList)
            {
                item.selectFlgGo.SetActive(false);
            }
        }

        int total = zuiAiCaiPinItemList.Count;
        int columns = grid.constraintCount;
        // Ceiling division: 10 items in 4 columns give 3 rows, so the height is 3 cells plus 2
        // spacings.
        int rows = (total + columns - 1) / columns;
        float height = rows * grid.cellSize.y;
        height += (rows - 1) * grid.spacing.y;
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        RefreshSelectCaiPinShuLiang();
    }

    public void RefreshSelectCaiPinShuLiang()
    {
        yiXuanZheCaiPinShuLiangText.text = "已选择" + GetSelectCaiPinList().Count + "/" + GameDatas.kaiFaZheZuiAiCaiPinIdList.Count;
    }

    /// <summary>
    /// 返回选中的菜品
    /// </summary>
    public List<CaiPin> GetSelectCaiPinList()
    {
        List<CaiPin> caiPinList = new List<CaiPin>();
        foreach (var item in zuiAiCaiPinItemList)
        {
            if (item.selectFlgGo.activeSelf)
            {
                caiPinList.Add(item.caiPin);
            }
        }
        return caiPinList;
    }

    /// <summary>
    /// 提交按钮点击
    /// </summary>
    public void OnCommitButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        List<CaiPin> caiPinLists = GetSelectCaiPinList();
        // Too few picks are rejected; picking more than the required number is not checked here.
        if (caiPinLists.Count < GameDatas.kaiFaZheZuiAiCaiPinIdList.Count)
        {
            GameManager.gameManagerInsta.ShowPromptText("需要选择" + GameDatas.kaiFaZheZuiAiCaiPinIdList.Count + "个你最爱的点的菜", true);
            return;
        }

        int same = 0;
        foreach (var item in caiPinLists)
        {
            if (GameDatas.kaiFaZheZuiAiCaiPinIdList.Contains(item.caiPinId))
            {
                same++;
            }
        }


        string str = string.Empty;
        int addKeLiuLiang = 0;
        // No match gives 5; otherwise the value equals the match count, so 3 matches give 3.
        if (same == 0)
        {
            addKeLiuLiang = 5;
            str = "苦逼的程序员：你也是人才，你最爱点的菜和我(开发者)最爱点的菜没一个是一样的！算了，为了防止你卸载游戏，还是给你一点奖励吧！\r\n<特殊事件效果：永久+" + addKeLiuLiang + "基础客流量/日>";
        }
        else
        {
            addKeLiuLiang = same;
            str = "苦逼的程序员：我发现你最爱点的菜中竟然有" + same + "个和我是一样的，我甚感欣慰，写代码的BUG都变少了呢！\r\n<特殊事件效果：永久+" + addKeLiuLiang + "基础客流量/日>";
        }

        // Dictionary.Add requires that no ZuiAiCaiPin key is present yet.
        GameDatas.suiJiShiJianAddKeLiuLiangs.Add(enSuiJiShiJianType.ZuiAiCaiPin, addKeLiuLiang);
        GameDatas.SaveSuiJiShiJianAddKeLiuLiang();

        gameObject.SetActive(false);
        // Passing false turns off the background close, so the dialog ends only through its button
        // and the coroutine callback runs.
        GameManager.gameManagerInsta.selectPanel.ShowPanel(str, "确  定",
            (index) =>
            {
                GameManager.gameManagerInsta.xinShouZhiDaoCoroutine = GameManager.gameManagerInsta.StartCoroutine(GameManager.gameManagerInsta.zhiDaoPanel.CheckZhiDao());
            }, false);


        // This runs at once, before the dialog is confirmed.
        RoleController.InitNewDayGuKe();
    }
}
