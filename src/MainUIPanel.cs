/*
 * Draws the main screen from GameDatas and RoleController: ShowPanel rebuilds the table items in
 * id order and then runs every Refresh method, each rewriting texts or marks from the current
 * data. Table items and event buttons are cloned from prefab templates and tracked in
 * zhuoZiItemList and shiJianItemList so they can be destroyed later. The add and ad-boost buttons
 * confirm through selectPanel, spend money or a rewarded ad, save the change through GameDatas and
 * refresh their own text. DoTuiChuCunDang stops the game timers, clears both item lists and
 * returns to the save-slot screen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main screen behind every popup: the top bar figures, the tables, the pending event buttons and
/// the attention and lock marks of the main buttons.
/// </summary>
public class MainUIPanel : MonoBehaviour
{
    public Transform topTransfrom;

    public Text ziJinText;
    public Text renQiText;
    public Text dengJiText;
    public Text gameTimeText;
    public Text paiDuiText;
    public Text shangZuoLvText;
    public Text mianJiText;
    public Text paiDuiDuiHuaKuangText;
    public Text adZengYiText;
    public Text addButtonText;

    public Transform zhuoZiRoot;
    public GameObject preZhuoZiItemGo;
    public Transform shiJianRoot;
    public GameObject preShiJianItemGo;

    public GameObject guanLiKeYongFlgGo;
    public GameObject xuanChuanKeYongFlg;
    public GameObject caiPinFlgGo;
    public GameObject yingYeKeYongFlg;
    public GameObject jiangLiaoKeYongFlg;
    public GameObject shuaiMaiButtonGo;
    public GameObject weiXinZiJinButtonGo;
    public GameObject jiaSuFlgGo;
    public GameObject guoDiSuoFlg;
    public GameObject keJiSuoFlg;
    public GameObject yinPinSuoFlg;
    public GameObject jiangLiaoSuoFlg;
    public GameObject shuaiMaiSuoFlg;

    /// <summary>
    /// Hidden from the Inspector so SceneBuilder.Fill leaves it alone; items enter it through
    /// AddZhuoZi.
    /// </summary>
    [HideInInspector]
    public List<PreZhuoZiItem> zhuoZiItemList = new List<PreZhuoZiItem>();
    /// <summary>
    /// Private, so SceneBuilder.Fill, which reads only public fields, skips it too.
    /// </summary>
    List<PreShiJianItem> shiJianItemList = new List<PreShiJianItem>();
    /// <summary>
    /// The bubble coroutine still running, or null; a new message stops it so the old 2-second
    /// timer cannot hide the new text early.
    /// </summary>
    Coroutine duiHuaKuangCoroutine;

    public void ShowPanel()
    {
        gameObject.SetActive(true);
        // Another save may have been open before, so its tables go first.
        DoRemoveZhuoZi(0);
        List<int> zhuoZiIds = new List<int>(GameDatas.zhuoZis.Keys);
        // Sorted because Dictionary key order is not defined; the items then appear in id order.
        zhuoZiIds.Sort();
        foreach (int zhuoZiId in zhuoZiIds)
        {
            AddZhuoZi(GameDatas.zhuoZis[zhuoZiId]);
        }
        RefreshZiJin();
        RefreshRenQi();
        RefreshDianPuDengJi();
        RefreshGameTimeText();
        RefreshPaiDuiText();
        RefreshShangZuoLv();
        RefreshMianJi();
        RefreshShuaiMaiButton();
        RefreshWeiXinZiJinButton();
        RefreshJiangLiaoKeYongFlg();
        RefreshSuoFlg();
        RefreshJiaSu();
        RefreshAdZengYiText();
        RefreshAddButton();
        RefreshSuiJiShiJian();
    }

    public void AddZhuoZi(ZhuoZi zhuoZi)
    {
        // The clone goes under zhuoZiRoot and is tracked in zhuoZiItemList for DoRemoveZhuoZi.
        PreZhuoZiItem zhuoZiItem = Instantiate(preZhuoZiItemGo, zhuoZiRoot).GetComponent<PreZhuoZiItem>();
        zhuoZiItemList.Add(zhuoZiItem);
        zhuoZiItem.SetZhuoZi(zhuoZi);
    }

    /// <summary>
    /// Removes the items of every table whose id is firstId or more.
    /// </summary>
    public void DoRemoveZhuoZi(int firstId)
    {
        // Runs backwards so RemoveAt does not shift entries not yet visited: with items for ids 0
        // to 4 in order, removing ids 3 and up takes index 4, then index 3.
        for (int i = zhuoZiItemList.Count - 1; i >= 0; i--)
        {
            if (zhuoZiItemList[i].zhuoZi.zhuoZiId >= firstId)
            {
                Destroy(zhuoZiItemList[i].gameObject);
                zhuoZiItemList.RemoveAt(i);
            }
        }
        // The seated count comes from GameDatas.zhuoZis, not from the items just removed.
        RefreshShangZuoLv();
    }

    public void RefreshZiJin()
    {
        ziJinText.text = CommonDefine.NumberToString(GameDatas.roleJiaMiData.ziJin);
    }

    public void RefreshRenQi()
    {
        renQiText.text = CommonDefine.NumberToString(GameDatas.roleJiaMiData.renQi);
    }

    public void RefreshDianPuDengJi()
    {
        // dianPuDengJiDatas must hold an entry for the current level.
        dengJiText.text = "Lv" + GameDatas.dianPuDengJi + " " + GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].dengJiString;
    }

    public void RefreshGameTimeText()
    {
        System.DateTime dateTime = GameDatas.GetCurrentDateTime();
        gameTimeText.text = RoleController.GetGameDateTimeString(dateTime) + " " + GameDatas.weekStrings[dateTime.DayOfWeek] + " "
            + CommonDefine.IntToString(dateTime.Hour, 2) + ":" + CommonDefine.IntToString(dateTime.Minute, 2) + " " + GameDatas.huoGuoDianStatus.GetEnumDescription();
    }

    public void RefreshPaiDuiText()
    {
        // With 3 queued, a cap of 10 and 30 minutes, this reads 排队：3/10人 最长30分钟.
        paiDuiText.text = "排队：" + GameDatas.paiDuiList.Count + "/" + RoleController.GetPaiDuiRenShuShangXian() + "人 最长" + RoleController.GetPaiDuiShiJianShangXian() + "分钟";
    }

    public void RefreshShangZuoLv()
    {
        int shangZuoShuLiang = 0;
        foreach (var item in GameDatas.zhuoZis)
        {
            // Any status but Null counts as seated: 2 busy tables out of 5 show 上座：2/5.
            if (item.Value.zhuoZiStatus != enZhuoZiStatus.Null)
            {
                shangZuoShuLiang++;
            }
        }
        shangZuoLvText.text = "上座：" + shangZuoShuLiang + "/" + GameDatas.zhuoZis.Count;
    }

    public void RefreshMianJi()
    {
        int mianJi = RoleController.GetDianPuMianJi();
        // This is the same capacity that OnAddButtonClick compares the table count against.
        mianJiText.text = "面积：" + mianJi + "㎡ 可容纳" + mianJi / GameDatas.ZhuoZiMianJi + "桌";
    }

    public void ShowPaiDuiDuiHuaKuang(string duiHua)
    {
        if (duiHuaKuangCoroutine != null)
        {
            StopCoroutine(duiHuaKuangCoroutine);
        }
        duiHuaKuangCoroutine = StartCoroutine(ShowPaiDuiDuiHuaKuangIe(duiHua));
    }

    IEnumerator ShowPaiDuiDuiHuaKuangIe(string duiHua)
    {
        paiDuiDuiHuaKuangText.text = duiHua;
        paiDuiDuiHuaKuangText.gameObject.SetActive(true);
        yield return new WaitForSeconds(2);
        paiDuiDuiHuaKuangText.gameObject.SetActive(false);
        // Cleared so the field again means no bubble is running.
        duiHuaKuangCoroutine = null;
    }

    public void RefreshShuaiMaiButton()
    {
        // Bought offers stay in the list with nothing left.
        shuaiMaiButtonGo.SetActive(GameDatas.shuaiMaiDatas.Exists(shuaiMaiData => shuaiMaiData.shiCaiShuLiang > 0));
    }

    public void RefreshWeiXinZiJinButton()
    {
        // The button shows until a WeiXinZiJin key is in suiJiShiJianAddKeLiuLiangs.
        weiXinZiJinButtonGo.SetActive(!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(enSuiJiShiJianType.WeiXinZiJin));
    }

    public void RefreshJiangLiaoKeYongFlg()
    {
        bool isKeLingQu = false;
        foreach (var item in GameDatas.jiangLiaoDatas)
        {
            // One claimable entry is enough to show the mark; an empty dictionary hides it.
            isKeLingQu |= item.Value.isLingQuZhuangTai;
        }
        jiangLiaoKeYongFlg.SetActive(isKeLingQu);
    }

    public void RefreshSuoFlg()
    {
        // Each lock shows while the level is below its unlock level: if KaiFangGuoDiDianPuDengJi
        // were 3, level 2 would show the lock and level 3 would hide it.
        guoDiSuoFlg.SetActive(GameDatas.dianPuDengJi < GameDatas.KaiFangGuoDiDianPuDengJi);
        keJiSuoFlg.SetActive(GameDatas.dianPuDengJi < GameDatas.KaiFangKeJiDianPuDengJi);
        yinPinSuoFlg.SetActive(GameDatas.dianPuDengJi < GameDatas.YinPinDianPuDengJi);
        jiangLiaoSuoFlg.SetActive(GameDatas.dianPuDengJi < GameDatas.JiangLiaoDianPuDengJi);
        shuaiMaiSuoFlg.SetActive(GameDatas.dianPuDengJi < GameDatas.ShuaiMaiDianPuDengJi);
    }

    public void RefreshJiaSu()
    {
        jiaSuFlgGo.SetActive(GameDatas.isJiaSu);
    }

    public void RefreshAdZengYiText()
    {
        StringBuilder zengYi = new StringBuilder();
        foreach (var item in GameDatas.adZengYis)
        {
            // One line per running boost, each followed by LineString; with no boosts the text is
            // empty.
            zengYi.Append(item.Key.GetEnumDescription()).Append(CommonDefine.LineString);
        }
        adZengYiText.text = zengYi.ToString();
    }

    public void RefreshAddButton()
    {
        if (GameDatas.addButtonStatus == enAddButtonStatus.NULL)
        {
            addButtonText.text = "扩建";
            return;
        }
        // Days left are the status's duration minus whole days since the start: a 3-day build
        // started 1 day ago shows 剩余2天.
        int shengYuTianShu = GameDatas.addButtongZhuangTaiChiXuShiJians[GameDatas.addButtonStatus] - (GameDatas.GetCurrentDateDay() - GameDatas.addButtonStatusStartShiJian).Days;
        addButtonText.text = (GameDatas.addButtonStatus == enAddButtonStatus.AddZhuoZi ? "添加桌子中" : "装修中") + "，剩余" + shengYuTianShu + "天";
    }

    /// <summary>
    /// While idle, offers one more table (the rented area has room) or the next shop's fit-out;
    /// while building, offers the once-a-day ad that finishes the build now.
    /// </summary>
    public void OnAddButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (GameDatas.addButtonStatus != enAddButtonStatus.NULL)
        {
            // Holds the day of the last ad-finished build; if it equals today, today's ad has been
            // used.
            if (GameDatas.lastKuoJianGuangGaoShiJian == GameDatas.GetCurrentDateDay())
            {
                GameManager.gameManagerInsta.ShowPromptText("今天已经使用过广告加速了，明天再来吧");
                return;
            }
            // The callback gets 0 for the first button, 取  消; any other index goes on to the ad.
            GameManager.gameManagerInsta.selectPanel.ShowPanel("完整观看一段赞助商广告可立即完成扩建，每天限一次，是否观看？", "取  消", "观  看", index =>
            {
                if (index == 0)
                {
                    return;
                }
                // On reward, today is saved as the ad day before the build ends, which the check
                // above reads; the third callback shows WuGuangGaoTiShiString in a dialog.
                AdController.adControllerInsta.ShowRewardBasedVideoAd(() =>
                {
                    GameDatas.SaveLastKuoJianGuangGaoShiJian();
                    RoleController.DoAddButtonStatusOver();
                    GameManager.gameManagerInsta.ShowPromptText("扩建完成", false);
                }, null, () => GameManager.gameManagerInsta.selectPanel.ShowPanel(GameDatas.WuGuangGaoTiShiString));
            });
            return;
        }
        enAddButtonStatus addButtonStatus;
        double huaFei;
        // A table comes first while the count is under the area's capacity; a fit-out needs
        // GetZhuangXiuNeedZiJin to return something other than double.MaxValue; otherwise nothing
        // can be built.
        if (GameDatas.zhuoZis.Count < RoleController.GetDianPuMianJi() / GameDatas.ZhuoZiMianJi)
        {
            addButtonStatus = enAddButtonStatus.AddZhuoZi;
            huaFei = RoleController.GetAddZhuoZiNeedZiJin();
        }
        else if (RoleController.GetZhuangXiuNeedZiJin() != double.MaxValue)
        {
            addButtonStatus = enAddButtonStatus.KuoZuMianJi;
            huaFei = RoleController.GetZhuangXiuNeedZiJin();
        }
        else
        {
            GameManager.gameManagerInsta.ShowPromptText("已没有可扩建的店面");
            return;
        }
        string tip = addButtonStatus == enAddButtonStatus.AddZhuoZi ? "添加一张桌子" : "租用并装修下一间店面（+50㎡）";
        GameManager.gameManagerInsta.selectPanel.ShowPanel("花费" + CommonDefine.NumberToString(huaFei) + "元" + tip + "，需要"
            + GameDatas.addButtongZhuangTaiChiXuShiJians[addButtonStatus] + "天完成，是否确认？", "取  消", "确  定", index =>
        {
            if (index == 0)
            {
                return;
            }
            // huaFei was fixed when the dialog opened. When money is short, ShowDaiKuanSelect gets
            // the shortfall, for example 200 for a cost of 1000 with 800 on hand, and the build
            // goes ahead only if its callback gets true.
            if (GameDatas.roleJiaMiData.ziJin < huaFei)
            {
                GameManager.gameManagerInsta.ShowDaiKuanSelect(huaFei - GameDatas.roleJiaMiData.ziJin, isDaiKuan =>
                {
                    if (isDaiKuan)
                    {
                        DoKuoJian(addButtonStatus, huaFei);
                    }
                });
                return;
            }
            DoKuoJian(addButtonStatus, huaFei);
        });
    }

    void DoKuoJian(enAddButtonStatus addButtonStatus, double huaFei)
    {
        // Money goes first; the saved start day is what RefreshAddButton counts days left from.
        RoleController.DoZiJinBianHua(-huaFei);
        GameDatas.addButtonStatus = addButtonStatus;
        GameDatas.addButtonStatusStartShiJian = GameDatas.GetCurrentDateDay();
        GameDatas.SaveAddButtonStatus();
        RefreshAddButton();
    }

    /// <summary>
    /// Starts an ad boost for today after a rewarded video; refused while it runs or inside its
    /// interval.
    /// </summary>
    public void OnAdZengYiClick(enAdZengYi adZengYi)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // A running boost is refused before the interval is checked.
        if (GameDatas.adZengYis.ContainsKey(adZengYi))
        {
            GameManager.gameManagerInsta.ShowPromptText("该增益正在生效中");
            return;
        }
        // With an interval of 3, a boost last started 2 days ago is refused and one started 3 days
        // ago goes ahead.
        if ((GameDatas.GetCurrentDateDay() - GameDatas.adZengYiLastDateTimes[adZengYi]).Days < GameDatas.AdZengYiStatusJianGeShiJians[adZengYi])
        {
            GameManager.gameManagerInsta.ShowPromptText("该增益还在间隔时间内");
            return;
        }
        AdController.adControllerInsta.ShowRewardBasedVideoAd(() =>
        {
            // Both the running entry and the last-start day become today and are saved; the
            // last-start day feeds the interval check above.
            GameDatas.adZengYis.Add(adZengYi, GameDatas.GetCurrentDateDay());
            GameDatas.SaveAdZengYi();
            GameDatas.adZengYiLastDateTimes[adZengYi] = GameDatas.GetCurrentDateDay();
            GameDatas.SaveAdZengYiLastDateTime();
            RefreshAdZengYiText();
            RefreshPaiDuiText();
            GameManager.gameManagerInsta.ShowPromptText("获得增益：" + adZengYi.GetEnumDescription(), false);
        }, null, () => GameManager.gameManagerInsta.selectPanel.ShowPanel(GameDatas.WuGuangGaoTiShiString));
    }

    /// <summary>
    /// One button per pending random event.
    /// </summary>
    public void RefreshSuiJiShiJian()
    {
        // Old buttons go first so a refresh doesn't add duplicates; a type listed twice in
        // suiJiShiJianList gets two buttons.
        RemoveShiJianItems();
        foreach (enSuiJiShiJianType shiJianType in GameDatas.suiJiShiJianList)
        {
            PreShiJianItem shiJianItem = Instantiate(preShiJianItemGo, shiJianRoot).GetComponent<PreShiJianItem>();
            shiJianItem.shiJianType = shiJianType;
            shiJianItemList.Add(shiJianItem);
        }
    }

    /// <summary>
    /// The next level's conditions, each marked met or not.
    /// </summary>
    public void OnDengJiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        Dictionary<int, bool> tiaoJians = RoleController.CheckShengJiTiaoJians();
        // Null stands for no higher level; otherwise the next level's data is read at dianPuDengJi
        // + 1.
        if (tiaoJians == null)
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel("店铺已达到最高等级");
            return;
        }
        DianPuDengJiData next = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi + 1];
        // Indexed by the keys CheckShengJiTiaoJians returns: key 0 is the 解锁菜品 line through key 5
        // the 日均纯利润 line, and only returned keys are listed.
        string[] tiaoJianStrings = {
            "解锁菜品" + next.needJieSuoCaiPinShuLiang + "道",
            next.maxCaiPinDengJiShuLiang + "道菜品达到" + next.needMaxCaiPinDengJi + "星",
            "店铺桌子" + next.dianPuZhuoZiShuLiang + "张",
            "连锁加盟店" + next.lianSuoDianShuLiang + "家",
            next.manJiGuoDiShuLiang + "种锅底满级",
            "日均纯利润" + CommonDefine.NumberToString(next.riJunLiRun) + "元",
        };
        StringBuilder str = new StringBuilder("晋升【Lv" + next.dengJi + next.dengJiString + "】的条件：");
        foreach (var item in tiaoJians)
        {
            str.Append(CommonDefine.LineString).Append(tiaoJianStrings[item.Key]).Append(item.Value ? "（已达成）" : "（未达成）");
        }
        GameManager.gameManagerInsta.selectPanel.ShowPanel(str.ToString());
    }

    void RemoveShiJianItems()
    {
        // Destroy removes the objects later in the frame; the list is cleared at once.
        foreach (PreShiJianItem item in shiJianItemList)
        {
            Destroy(item.gameObject);
        }
        shiJianItemList.Clear();
    }

    /// <summary>
    /// Leaves the open save and goes back to the save-slot screen.
    /// </summary>
    public void DoTuiChuCunDang()
    {
        // Timers stop before the items are destroyed and the panel hides.
        RoleController.StopGameTimeManager();
        RoleController.StopZhuoZiStatusTimer();
        DoRemoveZhuoZi(0);
        RemoveShiJianItems();
        gameObject.SetActive(false);
        // An open dialog is closed too, so it is not left over the save-slot screen.
        GameManager.gameManagerInsta.selectPanel.gameObject.SetActive(false);
        GameManager.gameManagerInsta.cunDangPanel.ShowPanel();
    }
}
