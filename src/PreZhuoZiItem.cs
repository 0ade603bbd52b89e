/*
 * Drives one table's UI and its customer cycle. ChangeZhuoZiStatus is the state machine: Null
 * leads to DianCan, ChuCai, YongCan, ShouKuan, QingJie and back to Null. Every state after Null
 * starts a ZhuoZiZhuangTaiTimer whose callback makes the next change, and RoleController supplies
 * the durations and side effects. OnZhuoZiClick settles the bill in ShouKuan by recording revenue
 * and popularity and playing the coin animations. In any other state it shows a speech bubble
 * instead. While shown, the bubble is reparented out of this item, Update keeps it at its original
 * offset, and HideDuiHuanKuang puts it back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class PreZhuoZiItem : MonoBehaviour
{
    /// <summary>
    /// These are scene references. The speech bubble is the grandparent of duiHuanKuangText, and
    /// several methods move it by that path.
    /// </summary>
    public GameObject timerGo;
    public Text timerText;
    public Image timerBk;
    public Text timerDesc;
    public List<Image> touXiangList = new List<Image>();
    public List<Sprite> touXiangSpriteList = new List<Sprite>();
    public GameObject jinBiGo;
    public Text addJinBiText;
    public Text dianCanShuLiangText;
    public Text duiHuanKuangText;
    public RectTransform duiHuaKuangTect;
    [HideInInspector]
    public ZhuoZi zhuoZi;
    [HideInInspector]
    public ZhuoZiZhuangTaiTimer zhuoZiZhuangTaiTimer;

    /// <summary>
    /// Offset between the table and its bubble, captured in Start from the prefab layout. It keeps
    /// the bubble in place after the bubble is reparented.
    /// </summary>
    private Vector3 duiHuaKuangPosition;
    // Use this for initialization
    void Start()
    {
        duiHuaKuangPosition = transform.position - duiHuanKuangText.transform.parent.parent.position;
    }

    // Update is called once per frame
    void Update()
    {
        ChangeDuiHuaKuangPosition();
    }

    /// <summary>
    /// Restores a table from saved data. Passing true keeps the saved elapsed time and skips
    /// saving, so the current state resumes partway instead of starting over.
    /// </summary>
    public void SetZhuoZi(ZhuoZi zhuoZi)
    {
        this.zhuoZi = zhuoZi;
        ChangeZhuoZiStatus(zhuoZi.zhuoZiStatus, true);
    }

    /// <summary>
    /// Called when a customer is seated, which starts the order timer.
    /// </summary>
    public void DoGuKeRuZuo()
    {
        ChangeZhuoZiStatus(enZhuoZiStatus.DianCan);
    }

    /// <summary>
    /// clickType 0 means the player tapped: it plays the sound, flies the coin and settles the
    /// other waiting tables. Type 1 is a settlement cascaded from another table, and type 2 comes
    /// from the ShouKuan timer. Both of these hide the coin and do not cascade.
    /// </summary>
    public void OnZhuoZiClick(int clickType)
    {
        if (clickType == 0)
        {
            GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        }
        if (zhuoZi.zhuoZiStatus == enZhuoZiStatus.ShouKuan)
        {

            //计算本次结账的菜品营业额
            double yingYeZhangKe = 0;
            // Dish revenue is the sum of the current price of each ordered dish id.
            foreach (int caiPinId in zhuoZi.dianCanCaiPinList)
            {
                yingYeZhangKe += GameDatas.caiPinDatas[caiPinId].GetCaiPinShouJia();
            }



            //计算一次性支付的饮品总收入
            int addYinPinShouRu = 0;
            // Drink income does not depend on the order. Every checkout adds each drink's
            // yinPinDengJi, so drinks at levels 3 and 2 add 5.
            foreach (var yinPinDataPair in GameDatas.yinPinDatas)
            {
                addYinPinShouRu += yinPinDataPair.Value.yinPinDengJi;
            }


            // The ad boost applies to dish revenue only. The record line below rounds to two
            // places before taking the ceiling: 25 × 1.2f gives about 30.0000012, which rounds to
            // 30.00 and records 30. Without the rounding, the float excess would be ceiled to 31.
            if (GameDatas.adZengYis.ContainsKey(enAdZengYi.WangHongDianBangDingCaiZuoYeJiGaoDaoShangYeYouXiao))
            {
                yingYeZhangKe *= 1.2f;
            }


            //记录营收总额
            GameDatas.dianPuYingYeJiLuData.yingYeShouRu += System.Convert.ToInt64(System.Math.Ceiling(System.Math.Round(yingYeZhangKe, 2)));
            GameDatas.dianPuYingYeJiLuData.yinPinShouRu += addYinPinShouRu;
            // Funds get the unrounded dish revenue plus drinks, while the lifetime record holds
            // the rounded-up whole number.
            RoleController.DoZiJinBianHua(yingYeZhangKe + addYinPinShouRu);


            //记录今天的菜品和饮品的收入
            GameDatas.dianPuJinRiData.jinRiCaiPinShouRu += yingYeZhangKe;
            GameDatas.dianPuJinRiData.jinRiYinPinShouRu += addYinPinShouRu;
            GameDatas.SaveJinRiYingYeShuJu();



            //影视宣传生效时有几率获得双倍人气
            int addRenQi = 1;
            // The doubling chance is looked up by the promotion's last level, and the roll happens
            // only while the promotion is active.
            XuanChuanData xuanChuanData = GameDatas.xuanChuanDatas[enXuanChuanType.YingShiZhiRu];
            if (xuanChuanData.IsXuanChuanShengXiao() && CommonDefine.RandomHit(GameDatas.YingShiZhiRuShuangBeiRenQiGaiLvs[xuanChuanData.lastXuanChuanJiBie]))
            {
                addRenQi *= 2;
            }
            GameDatas.roleJiaMiData.renQi += addRenQi;
            GameDatas.SaveRenQi();
            GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();




            // Only a player tap flies the coin to the funds display. Automatic and cascaded
            // settlements just hide it.
            if (clickType == 0)
            {
                StartCoroutine(JinBiMoveIe());
            }
            else
            {
                jinBiGo.SetActive(false);
            }
            // The popup text reads like "+30.6+5", and the drink part appears only when it is
            // above zero.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("+");
            stringBuilder.Append(CommonDefine.NumberToString(yingYeZhangKe));
            if (addYinPinShouRu > 0)
            {
                stringBuilder.Append("+");
                stringBuilder.Append(CommonDefine.NumberToString(addYinPinShouRu));
            }

            StartCoroutine(ShowShouRuJinBiIe(stringBuilder.ToString()));
            // The order is cleared before the state change, so the table saved on entering QingJie
            // no longer carries the settled dishes.
            zhuoZi.dianCanCaiPinList.Clear();
            ChangeZhuoZiStatus(enZhuoZiStatus.QingJie);

            //如果是玩家点击按钮结账，由系统结后面的桌子
            if (clickType == 0)
            {
                // Cascading runs only from tables with id below 12. Each cascaded call passes 1,
                // so it cannot cascade again, and this table is already QingJie, so it is skipped.
                if (zhuoZi.zhuoZiId < 12)
                {
                    foreach (PreZhuoZiItem curZhuoZiItem in GameManager.gameManagerInsta.mainUIPanel.zhuoZiItemList)
                    {
                        if (curZhuoZiItem.zhuoZi.zhuoZiStatus == enZhuoZiStatus.ShouKuan)
                        {
                            curZhuoZiItem.OnZhuoZiClick(1);
                        }
                    }
                }
            }
        }
        else if (zhuoZi.zhuoZiStatus == enZhuoZiStatus.YongCan)
        {
            // Each remark is shown only when no bubble is already visible, so repeated taps do not
            // restart it.
            if (!duiHuanKuangText.transform.parent.parent.gameObject.activeSelf)
            {
                List<string> dianCanDuiHuaKuangList = new List<string>();
                dianCanDuiHuaKuangList.Add("催什么催？你总要等我吃完嘛！");
                dianCanDuiHuaKuangList.Add("再催我给你把锅都吃了，信不信？");
                dianCanDuiHuaKuangList.Add("再催我给你把桌子都吃了，信不信？");
                ShowDuiHuanKuang(dianCanDuiHuaKuangList[CommonDefine.RandomInt(0, dianCanDuiHuaKuangList.Count - 1)]);
            }
        }
        else if (zhuoZi.zhuoZiStatus == enZhuoZiStatus.DianCan || zhuoZi.zhuoZiStatus == enZhuoZiStatus.QingJie)
        {
            if (!duiHuanKuangText.transform.parent.parent.gameObject.activeSelf)
            {
                ShowDuiHuanKuang("服务员：老板，我正在努力的工作。");
            }
        }
        else if (zhuoZi.zhuoZiStatus == enZhuoZiStatus.ChuCai)
        {
            if (!duiHuanKuangText.transform.parent.parent.gameObject.activeSelf)
            {
                ShowDuiHuanKuang("厨师：老板，出菜可是个技术活儿。");
            }
        }
        else
        {
            if (!duiHuanKuangText.transform.parent.parent.gameObject.activeSelf)
            {
                ShowDuiHuanKuang("我只是一张平平无奇的桌子啊！！！");
            }
        }
    }

    /// <summary>
    /// Moves the coin under the main UI panel so it can fly across other items. Speed is twice the
    /// starting distance, so the flight takes about 0.5 s at any range: 600 units gives 1200 units
    /// per second.
    /// </summary>
    private IEnumerator JinBiMoveIe()
    {
        jinBiGo.transform.SetParent(GameManager.gameManagerInsta.mainUIPanel.transform);
        Vector3 targetPosition = GameManager.gameManagerInsta.mainUIPanel.ziJinText.transform.parent.position;
        float moveSpeed = Vector3.Distance(jinBiGo.transform.position, targetPosition) * 2;
        while (jinBiGo.transform.position != targetPosition)
        {
            jinBiGo.transform.position = Vector3.MoveTowards(jinBiGo.transform.position, targetPosition, Time.deltaTime * moveSpeed);
            yield return new WaitForEndOfFrame();
        }

        DoYiDongJinBi();
    }

    /// <summary>
    /// Puts the coin back under this item at (0, 80, 0) and hides it. If the coin is already under
    /// this item, it returns early, so repeat calls do nothing.
    /// </summary>
    public void DoYiDongJinBi()
    {
        if (jinBiGo.transform.parent == transform)
        {
            return;
        }
        jinBiGo.transform.SetParent(transform);
        jinBiGo.transform.localPosition = new Vector3(0, 80, 0);
        jinBiGo.SetActive(false);
    }

    /// <summary>
    /// The popup's parent starts at local y 0 and rises 100 units at 100 per second, so it is
    /// visible for about 1 s before it hides.
    /// </summary>
    private IEnumerator ShowShouRuJinBiIe(string showAddJinBi)
    {
        addJinBiText.text = showAddJinBi;
        addJinBiText.transform.parent.localPosition = new Vector3(addJinBiText.transform.parent.localPosition.x, 0, 0);
        addJinBiText.transform.parent.gameObject.SetActive(true);
        float moveSpeed = 100f;
        Vector3 targetPosition = addJinBiText.transform.parent.localPosition + new Vector3(0, 100, 0);
        while (addJinBiText.transform.parent.localPosition != targetPosition)
        {
            addJinBiText.transform.parent.localPosition = Vector3.MoveTowards(addJinBiText.transform.parent.localPosition, targetPosition, moveSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        addJinBiText.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the bubble, moves it, and schedules it to hide after 2 s.
    /// </summary>
    public void ShowDuiHuanKuang(string duiHuanKuangString)
    {
        duiHuanKuangText.text = duiHuanKuangString;
        duiHuanKuangText.transform.parent.parent.gameObject.SetActive(true);
        // The height fits the text's preferred height plus 30 of padding. The text is set first so
        // that the preferred height matches the new string.
        duiHuaKuangTect.sizeDelta = new Vector2(duiHuaKuangTect.sizeDelta.x, duiHuanKuangText.preferredHeight + 30);
        duiHuanKuangText.transform.parent.parent.SetParent(GameManager.gameManagerInsta.mainUIPanel.zhuoZiRoot.transform.parent); //guikeRuZuo还在zhuoziRoot里面，如果不移出zhuoziRoot的话会导致gridLayout设置失效
        ChangeDuiHuaKuangPosition();

        StartCoroutine(HideDianCanDuiHuaKuangIe());
    }

    /// <summary>
    /// Called every frame and skipped while the bubble is hidden. It places the bubble at the Start
    /// offset from the table's current position.
    /// </summary>
    private void ChangeDuiHuaKuangPosition()
    {
        if (!duiHuanKuangText.transform.parent.parent.gameObject.activeSelf)
        {
            return;
        }
        duiHuanKuangText.transform.parent.parent.position = transform.position - duiHuaKuangPosition;
    }

    /// <summary>
    /// Hides the bubble and returns it under this item, undoing the move done when it was shown.
    /// </summary>
    public void HideDuiHuanKuang()
    {
        duiHuanKuangText.transform.parent.parent.gameObject.SetActive(false);
        duiHuanKuangText.transform.parent.parent.SetParent(transform);
    }

    /// <summary>
    /// A real change sets the time spent in the state to 0 and saves only this table. The init path
    /// keeps the saved time and does not save.
    /// </summary>
    public void ChangeZhuoZiStatus(enZhuoZiStatus zhuoZiStatus, bool isInitZhuoZiStatus = false)
    {
        zhuoZi.zhuoZiStatus = zhuoZiStatus;
        if (!isInitZhuoZiStatus)
        {
            zhuoZi.statusYiChiXuShiJian = 0;
            List<int> zhuoZiIdList = new List<int>();
            zhuoZiIdList.Add(zhuoZi.zhuoZiId);
            GameDatas.SaveZhuoZiDatas(zhuoZiIdList);
        }

        // The seated states fill each hidden portrait with a random sprite taken from a copy of
        // the list, so no sprite repeats. Portraits that are already shown keep their sprite
        // through DianCan, ChuCai and YongCan. The list needs at least as many sprites as there
        // are hidden portraits.
        if (zhuoZiStatus == enZhuoZiStatus.DianCan || zhuoZiStatus == enZhuoZiStatus.ChuCai || zhuoZiStatus == enZhuoZiStatus.YongCan)
        {
            List<Sprite> touXiangSpriteCopyList = new List<Sprite>();
            touXiangSpriteCopyList.AddRange(touXiangSpriteList);
            foreach (Image curTouXiangImage in touXiangList)
            {
                if (!curTouXiangImage.gameObject.activeSelf)
                {
                    curTouXiangImage.gameObject.SetActive(true);
                    int touXiangSpriteCopyListIndex = CommonDefine.RandomInt(0, touXiangSpriteCopyList.Count - 1);
                    curTouXiangImage.sprite = touXiangSpriteCopyList[touXiangSpriteCopyListIndex];
                    touXiangSpriteCopyList.RemoveAt(touXiangSpriteCopyListIndex);
                }
            }
        }

        switch (zhuoZiStatus)
        {
            // The table is free. If a queued customer takes it, that call starts the next cycle.
            // Otherwise, when the shop status is DaiDaYang, RoleController.DoCheckDaYang runs.
            case enZhuoZiStatus.Null:
                GameManager.gameManagerInsta.mainUIPanel.RefreshShangZuoLv();

                if (RoleController.DoPaiDuiRuZuo(this))
                {

                }
                else if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiDaYang)
                {
                    RoleController.DoCheckDaYang();
                }
                break;
            case enZhuoZiStatus.DianCan:
                GameManager.gameManagerInsta.mainUIPanel.RefreshShangZuoLv();
                GameDatas.SaveJinRiYingYeShuJu();
                timerBk.color = new Color32(243, 163, 38, 255);
                timerDesc.text = "点餐中";
                double dianCanShiJian = RoleController.GetDianCanShiJian();
                RoleController.DoJiXiaoKaoHe(enJiXiaoKaoHe.DianCan, dianCanShiJian);
                // Each timer is given a start time moved back by the time already spent in the
                // state. For example, Time.time 100 with 3 s spent gives a start time of 97.
                zhuoZiZhuangTaiTimer = new ZhuoZiZhuangTaiTimer(Time.time - zhuoZi.statusYiChiXuShiJian, dianCanShiJian,
                delegate
                {
                    List<int> dianCanCaiPinList = new List<int>();
                    // DoDianCan fills the list with the ordered dish ids and returns the text for
                    // the bubble.
                    string dianCanDuiHuaKuangString = RoleController.DoDianCan(dianCanCaiPinList);
                    if (dianCanDuiHuaKuangString != string.Empty)
                    {
                        ShowDuiHuanKuang(dianCanDuiHuaKuangString);
                    }
                    // An empty order sends the customer away: the portraits are hidden and the
                    // table returns to Null.
                    if (dianCanCaiPinList.Count == 0)
                    {
                        foreach (Image curTouXiangImage in touXiangList)
                        {
                            curTouXiangImage.gameObject.SetActive(false);
                        }
                        ChangeZhuoZiStatus(enZhuoZiStatus.Null);
                    }
                    else
                    {
                        GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu++;
                        GameDatas.SaveJinRiYingYeShuJu();
                        // Checks every milestone from YongCanGuKe100 to YongCanGuKe2000. A
                        // milestone is added once today's diner count reaches its threshold,
                        // unless it is already listed or already applied, so each one is added
                        // only once.
                        for (enSuiJiShiJianType suiJiShiJianType = enSuiJiShiJianType.YongCanGuKe100; suiJiShiJianType <= enSuiJiShiJianType.YongCanGuKe2000; suiJiShiJianType++)
                        {
                            if (!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(suiJiShiJianType)
                            && !GameDatas.suiJiShiJianList.Contains(suiJiShiJianType)
                            && GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu >= GameDatas.yongCanGuKeShuShiJianDatas[suiJiShiJianType])
                            {
                                GameDatas.suiJiShiJianList.Add(suiJiShiJianType);
                                GameDatas.SaveSuiJiShiJian();
                                GameManager.gameManagerInsta.mainUIPanel.RefreshSuiJiShiJian();
                            }
                        }
                        zhuoZi.dianCanCaiPinList = dianCanCaiPinList;
                        ChangeZhuoZiStatus(enZhuoZiStatus.ChuCai);
                    }
                });
                break;
            case enZhuoZiStatus.ChuCai:
                // double.MaxValue means the order cannot be cooked. The table is cleared and
                // returns to Null.
                double chuCaiShiJian = RoleController.GetChuCaiShiJian(this, zhuoZi.dianCanCaiPinList);
                if (chuCaiShiJian == double.MaxValue)
                {
                    foreach (Image curTouXiangImage in touXiangList)
                    {
                        curTouXiangImage.gameObject.SetActive(false);
                    }
                    ChangeZhuoZiStatus(enZhuoZiStatus.Null);
                    StartCoroutine(HideDianCanDuiHuaKuangIe());
                    // The nested change to Null has already started the next cycle, so returning
                    // here stops the ChuCai setup from overwriting it.
                    return;
                }
                RoleController.DoJiXiaoKaoHe(enJiXiaoKaoHe.ChuCai, chuCaiShiJian);
                timerBk.color = new Color32(104, 190, 245, 255);
                timerDesc.text = "出菜中";
                dianCanShuLiangText.gameObject.SetActive(true);
                dianCanShuLiangText.text = "菜品x" + zhuoZi.dianCanCaiPinList.Count;
                zhuoZiZhuangTaiTimer = new ZhuoZiZhuangTaiTimer(Time.time - zhuoZi.statusYiChiXuShiJian, chuCaiShiJian,
                    delegate
                    {
                        ChangeZhuoZiStatus(enZhuoZiStatus.YongCan);
                    });
                break;
            case enZhuoZiStatus.YongCan:
                timerBk.color = new Color32(58, 213, 46, 255);
                timerDesc.text = "用餐中";
                dianCanShuLiangText.gameObject.SetActive(true);
                dianCanShuLiangText.text = "菜品x" + zhuoZi.dianCanCaiPinList.Count;
                // How long the meal lasts depends only on the number of dishes ordered.
                double yongCanShiJian = RoleController.GetYongCanShiJian(zhuoZi.dianCanCaiPinList.Count);
                zhuoZiZhuangTaiTimer = new ZhuoZiZhuangTaiTimer(Time.time - zhuoZi.statusYiChiXuShiJian, yongCanShiJian,
                    delegate
                    {
                        foreach (Image curTouXiangImage in touXiangList)
                        {
                            curTouXiangImage.gameObject.SetActive(false);
                        }
                        dianCanShuLiangText.gameObject.SetActive(false);
                        ChangeZhuoZiStatus(enZhuoZiStatus.ShouKuan);
                    });
                break;
            case enZhuoZiStatus.ShouKuan:
                jinBiGo.SetActive(true);
                timerBk.color = new Color32(243, 111, 65, 255);
                timerDesc.text = "点击结账";
                // The automatic checkout delay depends on how many tables exist and on this
                // table's id. When the timer ends, the bill is settled as clickType 2.
                double autoJieZhangShiJian = RoleController.GetZiDongJieZhangShiJian(GameDatas.zhuoZis.Count, zhuoZi.zhuoZiId);
                zhuoZiZhuangTaiTimer = new ZhuoZiZhuangTaiTimer(Time.time - zhuoZi.statusYiChiXuShiJian, autoJieZhangShiJian,
                    delegate
                    {
                        OnZhuoZiClick(2);
                    });
                break;
            case enZhuoZiStatus.QingJie:
                timerDesc.text = "清洁中";
                timerBk.color = new Color32(243, 163, 38, 255);
                double qingJieShiJian = RoleController.GetQingJieShiJian();
                RoleController.DoJiXiaoKaoHe(enJiXiaoKaoHe.QingJie, qingJieShiJian);
                zhuoZiZhuangTaiTimer = new ZhuoZiZhuangTaiTimer(Time.time - zhuoZi.statusYiChiXuShiJian, qingJieShiJian,
                    delegate
                    {
                        ChangeZhuoZiStatus(enZhuoZiStatus.Null);
                    });
                break;
        }
    }

    /// <summary>
    /// Hides the bubble after 2 s. Each bubble shown starts its own wait.
    /// </summary>
    private IEnumerator HideDianCanDuiHuaKuangIe()
    {
        yield return new WaitForSeconds(2f);
        HideDuiHuanKuang();
    }
}
