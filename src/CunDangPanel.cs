/*
 * Runs the save-slot screen, where the player lists existing saves, creates a new one, and opens,
 * views or deletes a chosen slot. Slots are numbered from 0 through
 * GameDatas.GetCurrentCunDangId(). A slot counts as present only when its stored shop name is
 * non-empty, so every scan skips empty names. ShowPanel runs the version check before
 * RefreshPanel, so slots deleted by the check never appear in the list. The detail view stores the
 * chosen slot in xiangQingCunDangId, and the enter and delete handlers later read it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CunDangPanel : BaseErJiPanel
{
    public GameObject cunDangLieBiaoGo;
    public Transform newCunDangTransfrom;
    public GameObject preCunDangItemGo;
    public GridLayoutGroup grid;
    public GameObject jingYinFlgGo;
    public GameObject newCunDangPanel;
    public InputField cunDangNameInputField;
    public GameObject cunDangXiangQingPanelGo;
    public Text xiangQingCunDangNameText;
    public Text cunDangShiJianText;
    /// <summary>
    /// Slot id picked in the detail view. ShowCunDangXiangQing sets it, and OnJinRuYouXi and
    /// OnShanChuCunDang act on it.
    /// </summary>
    public int xiangQingCunDangId = 0;



    /// <summary>
    /// Item instances currently in the grid, kept so RefreshPanel can destroy them before
    /// rebuilding.
    /// </summary>
    List<PreCunDangItem> cunDangItemList = new List<PreCunDangItem>();
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void ShowPanel()
    {
        base.ShowPanel();
        cunDangLieBiaoGo.SetActive(true);
        CheckCunDangVersion();
        RefreshPanel();
    }
    /// <summary>
    /// 检查存档版本
    /// </summary>
    void CheckCunDangVersion()
    {
        // When the version check fails, each slot from 0 up to and including the current id that
        // still has a name is deleted. The notice appears only if at least one slot was deleted,
        // so a player with no saves sees nothing.
        if (!GameDatas.CheckCunDangVersion())
        {
            bool isHave = false;
            int cunDangId = GameDatas.GetCurrentCunDangId();
            for (int i=0;i<=cunDangId;i++)
            {
                if (GameDatas.ReadDianPuName(i) == string.Empty)
                {
                    continue;
                }
                GameDatas.DoDeleteCunDang(i);
                isHave = true;
            }
            if (isHave)
            {
                GameManager.gameManagerInsta.selectPanel.ShowPanel("恭喜你升级到了最新版本，但是由于原存档数据与最新版本不兼容，程序员万不得已删除了原存档，若你感觉非常不爽，可以加入玩家交流QQ群："+GameDatas.qqQun+ "去辱骂程序员…", "算了算了", null, false);
            }
        }
    }

    void RefreshPanel()
    {
        foreach (PreCunDangItem item in cunDangItemList)
        {
            Destroy(item.gameObject);
        }
        cunDangItemList.Clear();

        int cunDangId = GameDatas.GetCurrentCunDangId();
        for (int i = 0; i <= cunDangId; i++)
        {
            string dianPuName = GameDatas.ReadDianPuName(i);
            if (dianPuName == string.Empty)
            {
                continue;
            }
            // To read a slot's level and game time, the shared GameDatas slot id and key set are
            // switched to slot i first. After the loop, GameDatas is left on the last listed slot.
            GameDatas.cunDangId = i;
            GameDatas.saveKeys = new SaveKyes();
            GameDatas.ReadDianPuDengJi();
            GameDatas.ReadGameDateTime();
            PreCunDangItem preCunDangItem = Instantiate(preCunDangItemGo, grid.transform).GetComponent<PreCunDangItem>();
            preCunDangItem.SetCunDangData(i, dianPuName, GameDatas.dianPuDengJi, CommonDefine.DateTimeToString(GameDatas.currentDateTime));
            cunDangItemList.Add(preCunDangItem);
        }


        // The new-save button stays as the final grid cell, hence the +1 in the count. With 4
        // saves and 3 columns the total is 5, the rows are (5+2)/3 = 2, and the height is 2 cell
        // heights plus 1 spacing.
        newCunDangTransfrom.SetAsLastSibling();
        int totalCount = cunDangItemList.Count + 1;
        int perLineCount = grid.constraintCount;
        int lineCount = (totalCount + perLineCount - 1) / perLineCount;
        float height = lineCount * grid.cellSize.y;
        height += (lineCount - 1) * grid.spacing.y;
        grid.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public void OnSoundButtonClick()
    {
        GameDatas.isSoundOpen = !GameDatas.isSoundOpen;
        GameDatas.SaveIsSoundOpen();
        GameManager.gameManagerInsta.soundManager.RefreshSound();
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
    }

    public void RefreshJingYinFlg()
    {
        jingYinFlgGo.SetActive(!GameDatas.isSoundOpen);
    }

    public void OnNewCunDangButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Clears the name left over from a previous attempt.
        cunDangNameInputField.text = string.Empty;
        cunDangLieBiaoGo.SetActive(false);
        newCunDangPanel.SetActive(true);
    }

    public void OnKaiShiYouXiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();

        // Checks run in order: empty name, more than 10 characters (string Length), then a blocked
        // word returned by GetPingBiCi. Each failure shows a prompt and leaves the form open.
        if (cunDangNameInputField.text == string.Empty)
        {
            GameManager.gameManagerInsta.ShowPromptText("火锅店名字不能为空", true);
            return;
        }
        if (cunDangNameInputField.text.Length > 10)
        {
            GameManager.gameManagerInsta.ShowPromptText("火锅店名字长度不能超过10个字符", true);
            return;
        }
        string pingBiCi = GameDatas.GetPingBiCi(cunDangNameInputField.text);
        if (pingBiCi!=string.Empty)
        {
            GameManager.gameManagerInsta.ShowPromptText("店铺名字不能包含" + pingBiCi, true);
            return;
        }

        // The new slot takes the next id after the current highest, so 3 becomes 4. The id counter
        // is saved before the name so the new slot falls inside the range that later scans cover.
        int cunDangId = GameDatas.GetCurrentCunDangId() + 1;
        GameDatas.SaveCurrentCunDangId(cunDangId);
        GameDatas.SaveDianPuName(cunDangId, cunDangNameInputField.text);
        gameObject.SetActive(false);
        newCunDangPanel.SetActive(false);
        GameManager.gameManagerInsta.DoGameStart(cunDangId);
    }

    public void OnCloseNewCunDangPanelClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        cunDangLieBiaoGo.SetActive(true);
        newCunDangPanel.SetActive(false);
    }

    public void ShowCunDangXiangQing(PreCunDangItem cunDangItem)
    {
        xiangQingCunDangId = cunDangItem.cunDangId;
        xiangQingCunDangNameText.text = cunDangItem.cunDangNameText.text;
        cunDangShiJianText.text = "当前时间：" + cunDangItem.dianPuShiJian;
        cunDangLieBiaoGo.SetActive(false);
        cunDangXiangQingPanelGo.SetActive(true);
    }

    public void OnCloseXiangQingClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        cunDangLieBiaoGo.SetActive(true);
        cunDangXiangQingPanelGo.SetActive(false);
    }

    public void OnJinRuYouXi()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        cunDangXiangQingPanelGo.SetActive(false);
        gameObject.SetActive(false);
        GameManager.gameManagerInsta.DoGameStart(xiangQingCunDangId);
    }

    public void OnShanChuCunDang()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Index 0 is the first button, cancel. Any other index deletes the slot, returns to the
        // list and rebuilds it.
        GameManager.gameManagerInsta.selectPanel.ShowPanel("确认删除该存档？", "取  消", "确  认", (int index) => {
            if (index == 0)
            {
                return;
            }
            GameDatas.DoDeleteCunDang(xiangQingCunDangId);
            OnCloseXiangQingClick();
            RefreshPanel();
            GameManager.gameManagerInsta.ShowPromptText("删除存档成功", false);
        }, true);
    }
}
