/*
 * Shows an online ranking board for the shop level picked in a dropdown. ShowPanel blanks the
 * board, shows a loading label and calls WebManager.GetPaiHangData. RefreshPanel receives the
 * boards and the player's own ranks, caches them and draws three line-aligned text columns.
 * OnChangeDianPuDengJi redraws from that cache without a new request. A separate button appears
 * while the web flag is false or any upgrade record has isUpload false, and lets the player retry
 * the upload of each pending record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaiHangPanel : BaseErJiPanel
{
    /// <summary>
    /// Boards keyed by shop level, with entries in the order they are drawn. RefreshPanel replaces
    /// the whole dictionary. It starts empty, so a dropdown change before any data arrives only
    /// clears the board.
    /// </summary>
    private Dictionary<int, List<PaiHangBangData>> paiHangBangs = new Dictionary<int, List<PaiHangBangData>>();
    /// <summary>
    /// Own rank per shop level, where 0 means unranked. RefreshPanel indexes it with the chosen
    /// level without a key check, so it needs an entry for every level that paiHangBangs has.
    /// </summary>
    private Dictionary<int, int> ziJiPaiMingDatas = new Dictionary<int, int>();

    public Text paiMingText;
    public Text dianPuNameText;
    public Text jingShengShiJianText;
    public Text ziJiPaiMingText;
    public Text paiMingShuoMingText;
    public RectTransform contentTransfrom;
    public Dropdown dianPuDengJiDropdown;
    public Text huoQuShuJuZhongText;
    public GameObject paiMingWeiShangChuanButtonGo;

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
    public override void ShowPanel()
    {
        base.ShowPanel();
        // The chained assignment clears all three columns, so an earlier board is not shown under
        // the loading label.
        paiMingText.text = dianPuNameText.text = jingShengShiJianText.text = string.Empty;
        ziJiPaiMingText.text = "您当前无排名";

        huoQuShuJuZhongText.gameObject.SetActive(true);
        huoQuShuJuZhongText.text = "获取数据中…";
        huoQuShuJuZhongText.alignment = TextAnchor.MiddleCenter;
        paiMingShuoMingText.text = "<排行榜数据取自所有玩家近14天内的店铺升级记录>\r\n<欢迎加入玩家交流QQ群：" + GameDatas.qqQun + "> ";
        RefreshPaiMingWeiShangChuanButton();
        WebManager.GetPaiHangData();
    }

    /// <summary>
    /// 刷新排名未上传按钮
    /// </summary>
    public void RefreshPaiMingWeiShangChuanButton()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        bool isShow = false;
        // With the flag false the button is shown regardless of the records, because clicking it
        // then only shows a notice and uploads nothing.
        if (GameDatas.isWebYanZhengMaYouXiao == false)
        {
            isShow = true;
        }
        else
        {
            // Otherwise a single record with isUpload false is enough to show the button; the loop
            // stops at the first one.
            foreach (KeyValuePair<int, DianPuShengJiJiLuData> item in GameDatas.dianPuShengJiJiLuDatas)
            {
                if (item.Value.isUpload == false)
                {
                    isShow = true;
                    break;
                }
            }
        }

        paiMingWeiShangChuanButtonGo.SetActive(isShow);
    }

    /// <summary>
    /// 显示上传排行榜数据的结果
    /// </summary>
    public void ShowUploadResult(bool isSuccess)
    {
        // A hidden panel shows no prompt for the upload result.
        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (isSuccess)
        {
            GameManager.gameManagerInsta.ShowPromptText("数据上传成功，可重新打开排名界面查看排名", false);
        }
        else
        {
            GameManager.gameManagerInsta.ShowPromptText("数据上传失败，请确保手机网络畅通", true);
        }
    }

    /// <summary>
    /// 刷新面板
    /// </summary>
    public void RefreshPanel(Dictionary<int, List<PaiHangBangData>> paiHangBangs, Dictionary<int, int> ziJiPaiMingDatas)
    {
        huoQuShuJuZhongText.gameObject.SetActive(false);
        this.paiHangBangs = paiHangBangs;
        this.ziJiPaiMingDatas = ziJiPaiMingDatas;
        // The dropdown option index plus 2 gives the level: option 0 is level 2 and option 3 is
        // level 5.
        int dengJi = this.dianPuDengJiDropdown.value + 2;
        paiMingText.text = dianPuNameText.text = jingShengShiJianText.text = string.Empty;
        ziJiPaiMingText.text = "您当前无排名";
        // With no board for this level, the columns stay blank under the unranked text and the
        // content height is left as it was.
        if (paiHangBangs.ContainsKey(dengJi) == false)
        {
            return;
        }

        int index = 1;
        foreach (var item in paiHangBangs[dengJi])
        {
            // A line break goes before every entry except the first, detected by the rank column
            // still being empty. This keeps row n on line n in all three columns, so two entries
            // give "1\r\n2".
            if (paiMingText.text != string.Empty)
            {
                paiMingText.text += "\r\n";
                dianPuNameText.text += "\r\n";
                jingShengShiJianText.text += "\r\n";
            }

            paiMingText.text += index++.ToString();
            dianPuNameText.text += item.dianPuName;
            jingShengShiJianText.text += CommonDefine.DateTimeToString2(item.jingShengShiJian);
        }

        // A rank of 0 keeps the unranked text.
        if (ziJiPaiMingDatas[dengJi] != 0)
        {
            ziJiPaiMingText.text = "您当前的排名：第" + CommonDefine.NumberToString(ziJiPaiMingDatas[dengJi]) + "名";
        }
        // The content height follows the rank column's preferred height, so the scroll area spans
        // every row.
        contentTransfrom.sizeDelta = new Vector2(contentTransfrom.sizeDelta.x, paiMingText.preferredHeight);
    }

    /// <summary>
    /// 改变显示的店铺等级
    /// </summary>
    public void OnChangeDianPuDengJi()
    {
        RefreshPanel(paiHangBangs, ziJiPaiMingDatas);
    }

    /// <summary>
    /// 排名未上传按钮点击
    /// </summary>
    public void OnPaiMingWeiShangChuanButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // When the flag is false, only a one-button info dialog is shown and nothing is uploaded.
        if (GameDatas.isWebYanZhengMaYouXiao == false)
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel("您当前的版本过低，请更新官方最新版本，否则您的数据无法上传至服务器进行排名。\r\n\r\n若有疑问可加入官方交流QQ群：" + GameDatas.qqQun, "确  定", null, true);
            return;
        }

        GameManager.gameManagerInsta.selectPanel.ShowPanel("您有店铺升级数据未上传成功，无法参与排名，可以点击上传按钮尝试再次上传(请确保手机网络畅通且当前为官方最新版本，若当前版本非官方版本，请先卸载当前版本后再安装官方版本，否则仍会导致数据上传失败)。\r\n\r\n若有疑问可加入官方交流QQ群：" + GameDatas.qqQun, "取  消", "上  传",
            (index) =>
            {
                // Index 0 is the left cancel button; index 1 starts the uploads.
                if (index == 0)
                {
                    return;
                }

                // Each record with isUpload false gets its own UploadPaiHangData call.
                foreach (KeyValuePair<int, DianPuShengJiJiLuData> item in GameDatas.dianPuShengJiJiLuDatas)
                {
                    if (item.Value.isUpload == false)
                    {
                        WebManager.UploadPaiHangData(item.Value);
                    }
                }
            }, true);
    }

    /// <summary>
    /// 显示获取排名失败
    /// </summary>
    public void ShowGetPaiMingShiBai()
    {
        // The loading label is reused for the failure message, left-aligned because the text spans
        // several lines.
        huoQuShuJuZhongText.gameObject.SetActive(true);
        huoQuShuJuZhongText.text = "排行榜数据获取失败，请确保手机网络畅通且当前为官方最新版本\r\n\r\n若有疑问可加入官方交流QQ群：" + GameDatas.qqQun;
        huoQuShuJuZhongText.alignment = TextAnchor.MiddleLeft;
    }
}
