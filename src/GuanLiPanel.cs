/*
 * Acts as the management hub. Each button plays the click sound and opens one sub-panel, and
 * several other panels reopen this one when closed. RefreshKeYongFlg sets a badge on each section
 * that has something actionable and returns whether any badge ended up shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuanLiPanel : BaseErJiPanel
{
    public GameObject chuShiKeYongFlg;
    public GameObject fuWuYuanKeYongFlg;
    public GameObject shiCaiKeYongFlg;
    public GameObject guDingZiChanKeYongFlg;
    public GameObject lianSuoJiaMengKeYongFlg;

    void Start()
    {

    }

    void Update()
    {

    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        RefreshKeYongFlg();
    }

    public void OnShiCaiButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.kuCunPanel.ShowPanel();
    }

    public void OnChuShiGuanLiButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.chuShiPanel.ShowPanel();
    }
    public void OnFuWuYuanGuanLiButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.fuWuYuanPanel.ShowPanel();
    }
    public void OnGuDingZiChanButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.guDingZiChanPanel.ShowPanel();
    }

    public void OnLianSuoJiaMengButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.lianSuoJiaMengPanel.ShowPanel();
    }
    public void OnJinRiShuJuButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Passing false opens the daily report in view-only mode, with a close button and no pay
        // button.
        GameManager.gameManagerInsta.daYangPanel.ShowPanel(false);
    }

    public bool RefreshKeYongFlg()
    {
        bool isHaveKeYong = false;

        chuShiKeYongFlg.SetActive(false);
        fuWuYuanKeYongFlg.SetActive(false);
        shiCaiKeYongFlg.SetActive(false);
        foreach (var item in GameDatas.shiCaiKuCuns)
        {
            // One qualifying stock is enough: the first item whose GetMinBaoZhiQi()[0] is zero or
            // less lights the badge, and the loop stops.
            if (item.Value.GetMinBaoZhiQi()[0]>0)
            {
                continue;
            }
            shiCaiKeYongFlg.SetActive(true);
            isHaveKeYong = true;
            break;
        }
        guDingZiChanKeYongFlg.SetActive(false);
        foreach (var item in GameDatas.fangChanDatas)
        {
            // Lights when some rented property has a listed price no greater than current cash.
            if (item.Value.fangChanZhuangTai != enFangChanZhuangTai.ZuYong)
            {
                continue;
            }
            if (GameDatas.roleJiaMiData.ziJin< item.Value.guaPaiJiaGe)
            {
                continue;
            }
            guDingZiChanKeYongFlg.SetActive(true);
            isHaveKeYong = true;
            break;
        }
        lianSuoJiaMengKeYongFlg.SetActive(false);
        // The next franchise's property is looked up by the current franchise count. Existing
        // franchises are checked for a claimable reward only when that property is missing or not
        // flagged by IsShowTouZiLianSuoKeYong.
        FangChanData lianSuoFangChanData = RoleController.GetLianSuoToFangChan(GameDatas.lianSuoJiaMengDatas.Count);
        if (lianSuoFangChanData != null && lianSuoFangChanData.IsShowTouZiLianSuoKeYong())
        {
            lianSuoJiaMengKeYongFlg.SetActive(true);
            isHaveKeYong = true;
        }
        else
        {
            foreach (var item in GameDatas.lianSuoJiaMengDatas)
            {
                if (!item.Value.isKeLingQu)
                {
                    continue;
                }
                lianSuoJiaMengKeYongFlg.SetActive(true);
                isHaveKeYong = true;
                break;
            }
        }
        return isHaveKeYong;
    }
}
