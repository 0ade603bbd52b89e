/*
 * Runs the day cycle of a hotpot-shop game as one static class over shared static state in
 * GameDatas, with UI refreshes sent through GameManager.gameManagerInsta. DoKaiShiYingYe starts a
 * once-per-second coroutine, and each tick advances two game clocks, seats arrivals generated by
 * InitNewDayGuKe into free tables or a time-stamped queue, and drops queue entries that waited too
 * long. A second coroutine counts down per-table status timers every frame and fires their
 * completion callbacks. Order, cooking, eating, cleaning and checkout times come from helpers that
 * also pick and mark the staff member used. DoOneDayOver rolls the date forward, expires timed
 * effects, may level the shop up and generates the next day's arrivals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleController
{
    /// <summary>
    /// Handle of the running GameTimeManager loop; null when none runs, so Start/Stop can replace
    /// it without stacking loops.
    /// </summary>
    private static Coroutine gameTimeManagerCoroutine = null;
    /// <summary>
    /// Handle of the running DoZhuoZiStatusTimerIe loop, managed the same way as
    /// gameTimeManagerCoroutine.
    /// </summary>
    private static Coroutine zhuoZiStatusTimerCoroutine= null;

    /// <summary>
    /// yingYeShiJian is an hour offset from the start of the current game day; opening at 11 puts
    /// both clocks at 11:00 of that day.
    /// </summary>
    public static void DoKaiShiYingYe(int yingYeShiJian)
    {
        GameDatas.currentDateTime = GameDatas.GetCurrentDateDay().AddHours(yingYeShiJian);
        // The staff clock starts equal to the shop clock; queue entries are stamped with the shop
        // clock and aged against the staff clock in DoPaiDuiTime, so the two must begin in step.
        GameDatas.currentDateTime_YuanGong = GameDatas.currentDateTime;
        // Every chef and server becomes free from opening time, so no busy time carries over from
        // the day before.
        foreach (var item in GameDatas.chuShis)
        {
            item.nextChuCaiDateTime = GameDatas.currentDateTime_YuanGong;
        }
        foreach (var item in GameDatas.fuWuYuans)
        {
            item.nextKongXianDateTime = GameDatas.currentDateTime_YuanGong;
        }
        GameDatas.SaveChuShiDatas();
        GameDatas.SaveFuWuYuanDatas();
        // The whole day's planned arrivals are added to the running record at opening, while
        // jinRiJieDaiGuKeShu grows only as DoNewGuKe consumes each arrival minute.
        foreach (var item in GameDatas.newGuKeTimes)
        {
            GameDatas.dianPuYingYeJiLuData.jieDaiGuKeShu += item.Value;
        }
        GameDatas.SaveDianPuYingYeJiLu();
        // Saves happen before the loop starts, so the first tick already works on the stored clock
        // and staff state.
        StartGameTimeManager();
    }

    public static void StartGameTimeManager()
    {
        // Stopping first keeps one loop alive; two loops would each advance the clocks once per
        // second.
        StopGameTimeManager();
        gameTimeManagerCoroutine = GameManager.gameManagerInsta.StartCoroutine(GameTimeManager());
    }

    public static void StopGameTimeManager()
    {
        if (gameTimeManagerCoroutine != null) GameManager.gameManagerInsta.StopCoroutine(gameTimeManagerCoroutine);
        gameTimeManagerCoroutine = null;
    }

    public static void StartZhuoZiStatusTimerIe()
    {
        // Same replace-then-start rule as StartGameTimeManager, so repeated calls never run two
        // countdowns over the same tables.
        StopZhuoZiStatusTimer();
        zhuoZiStatusTimerCoroutine = GameManager.gameManagerInsta.StartCoroutine(DoZhuoZiStatusTimerIe());
    }

    public static void StopZhuoZiStatusTimer()
    {
        if (zhuoZiStatusTimerCoroutine != null) GameManager.gameManagerInsta.StopCoroutine(zhuoZiStatusTimerCoroutine);
        zhuoZiStatusTimerCoroutine = null;
    }

    /// <summary>
    /// Runs every frame, yielding WaitForEndOfFrame, until stopped; for each table with an active
    /// timer it recomputes elapsed and remaining seconds from Time.time, updates the label and fill
    /// image, and on reaching zero hides the timer and runs its callback. Only tables whose
    /// whole-second elapsed value changed are saved, in one batch per frame.
    /// </summary>
    public static System.Collections.IEnumerator DoZhuoZiStatusTimerIe()
    {
        // The list is reused across frames and cleared at the top of each pass, so each save batch
        // holds just that frame's changes.
        var saveZhuoZiIdList = new List<int>();
        while (true)
        {
            saveZhuoZiIdList.Clear();
            foreach (var preZhuoZiItem in GameManager.gameManagerInsta.mainUIPanel.zhuoZiItemList)
            {
                if (preZhuoZiItem.zhuoZiZhuangTaiTimer != null)
                {
                    preZhuoZiItem.timerGo.SetActive(true);
                    // Elapsed time comes from the stored startTime rather than summed frame
                    // deltas, so a dropped frame does not lose time.
                    preZhuoZiItem.zhuoZiZhuangTaiTimer.chiXuShiJian = Time.time - preZhuoZiItem.zhuoZiZhuangTaiTimer.startTime;
                    // statusYiChiXuShiJian stores whole seconds; comparing the truncated value
                    // means a table is saved about once per second, not every frame.
                    if (preZhuoZiItem.zhuoZi.statusYiChiXuShiJian != (int)preZhuoZiItem.zhuoZiZhuangTaiTimer.chiXuShiJian)
                    {
                        preZhuoZiItem.zhuoZi.statusYiChiXuShiJian = (int)preZhuoZiItem.zhuoZiZhuangTaiTimer.chiXuShiJian;
                        saveZhuoZiIdList.Add(preZhuoZiItem.zhuoZi.zhuoZiId);
                    }
                    // Example: sumTime 10 and 3.2 s elapsed give shengYuTime 6.8, a label of 7
                    // (ceiling) and a fill of 0.68; past 10 s it is clamped to 0.
                    preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime = preZhuoZiItem.zhuoZiZhuangTaiTimer.sumTime - preZhuoZiItem.zhuoZiZhuangTaiTimer.chiXuShiJian;
                    if (preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime <= 0)
                    {
                        preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime = 0;
                    }
                    preZhuoZiItem.timerText.text = ((int)Math.Ceiling(preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime)).ToString();
                    preZhuoZiItem.timerBk.fillAmount = (float)(preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime / preZhuoZiItem.zhuoZiZhuangTaiTimer.sumTime);
                    if (preZhuoZiItem.zhuoZiZhuangTaiTimer.shengYuTime == 0)
                    {
                        preZhuoZiItem.timerGo.SetActive(false);
                        // The callback is read and the timer cleared before the call, so the
                        // callback can install a new timer on the same table without it being
                        // wiped afterwards.
                        var doZhuoZiStatusOver = preZhuoZiItem.zhuoZiZhuangTaiTimer.doZhuoZiStatusOver;
                        preZhuoZiItem.zhuoZiZhuangTaiTimer = null;
                        if (doZhuoZiStatusOver != null) doZhuoZiStatusOver();
                    }
                }
            }
            if (saveZhuoZiIdList.Count > 0)
            {
                GameDatas.SaveZhuoZiDatas(saveZhuoZiIdList);
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Daily base flow: the level's jiChuKeLiuLiang plus each guoDiDengJi value plus every
    /// permanent bonus in suiJiShiJianAddKeLiuLiangs.
    /// </summary>
    public static int GetJiChuKeLiuLiang()
    {
        int rv = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].jiChuKeLiuLiang;
        foreach (var item in GameDatas.guoDiDatas)
        {
            rv += item.Value.guoDiDengJi;
        }
        foreach (var item in GameDatas.suiJiShiJianAddKeLiuLiangs)
        {
            rv += item.Value;
        }
        return rv;
    }

    /// <summary>
    /// Rebuilds newGuKeTimes, a map from minute-of-day (hour*60 + minute) to the number of arrivals
    /// at that minute, and saves it. The day total is the base flow times the holiday rate, plus
    /// dish and promotion bonuses, then halved or raised by 20% when those buffs are active. The
    /// total is split over the hours in newGuKeTimesBase by their weights. Callers rerun it before
    /// opening whenever an input changes, because the plan is fixed once made.
    /// </summary>
    public static void InitNewDayGuKe()
    {
        GameDatas.newGuKeTimes.Clear();
        int sum = GetJiChuKeLiuLiang();
        // Example: base 100 with a holiday rate of 1.5 gives 150, then unlocked RiKeLiuLiang
        // dishes worth 10 make 160 before the buff checks.
        sum = (int)(sum * GetJiaRiGuKeBeiLv());
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo && item.Value.zengYiType == enZengYiType.RiKeLiuLiang)
            {
                sum += item.Value.zengYiValue;
            }
        }
        foreach (var item in GameDatas.xuanChuanDatas)
        {
            sum += item.Value.GetXuanChuanXiaoGuo(item.Value.lastXuanChuanJiBie, true);
        }
        // The buff value is compared with <=, so the effect holds on and after the stored date
        // until DoDianPuBuffCheck removes the entry.
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.JiangDiKeLiu) && GameDatas.dianPuBuffs[enDianPuBuff.JiangDiKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            // Rounding happens after each multiplier; 160 with JiangDiKeLiu becomes 80, and with
            // ZengJiaKeLiu as well becomes 96.
            sum = (int)Math.Round(sum * 0.5f, 0);
        }
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.ZengJiaKeLiu) && GameDatas.dianPuBuffs[enDianPuBuff.ZengJiaKeLiu] <= GameDatas.GetCurrentDateDay())
        {
            sum = (int)Math.Round(sum * 1.2f, 0);
        }
        // yuShu carries the fractional arrivals from one hour into the next so the hours add up
        // close to sum instead of each being truncated.
        var yuShu = 0.0;
        foreach (var item in GameDatas.newGuKeTimesBase)
        {
            // Example: weight 0.035 with sum 100 gives 3.5, so guKeShu is 3 and yuShu 0.5; a
            // RandomHit(0.5) success adds a fourth arrival and leaves yuShu at -0.5, which lowers
            // the carry for later hours.
            var yuQiGuKeShu = item.Value * sum;
            int guKeShu = (int)yuQiGuKeShu;
            yuShu += yuQiGuKeShu - guKeShu;
            if (yuShu >= 1)
            {
                guKeShu++;
                yuShu--;
            }
            if (yuShu > 0 && CommonDefine.RandomHit(yuShu))
            {
                guKeShu++;
                yuShu--;
            }
            // Hour 11 is handled specially: its first arrival gets a minute of 5 times
            // RandomInt(1, 2), keeping it near the start of the hour, and later arrivals in that
            // hour are placed at random.
            var isShouGeGuKe = item.Key == 11;
            for (; guKeShu > 0; guKeShu--)
            {
                int tmpMin = 0;
                if (isShouGeGuKe)
                {
                    tmpMin = CommonDefine.RandomInt(1, 2) * 5;
                    isShouGeGuKe = false;
                }
                else
                {
                    // Minutes are multiples of 5 below 60, so every key stays within the same
                    // hour.
                    tmpMin = CommonDefine.RandomInt(0, 11) * 5;
                }
                // Several arrivals can share a minute; the value counts them, and DoNewGuKe seats
                // that many at once.
                if (GameDatas.newGuKeTimes.ContainsKey(item.Key * 60 + tmpMin))
                {
                    GameDatas.newGuKeTimes[item.Key * 60 + tmpMin] += 1;
                }
                else
                {
                    GameDatas.newGuKeTimes.Add(item.Key * 60 + tmpMin, 1);
                }
            }
        }
        GameDatas.SaveGuKeTimes();
    }

    /// <summary>
    /// Returns the name of the holiday covering today, "周末" on Saturday or Sunday, or an empty
    /// string on other days. The loop stops at the first entry dated after today, so
    /// jieJiaRiDataList has to be ordered by jieJiaRiDateTime for later holidays to be found.
    /// </summary>
    public static string IsFaDingJieJiaRi()
    {
        var tmpCurDateTime = GameDatas.GetCurrentDateDay();
        foreach (var item in GameDatas.jieJiaRiDataList)
        {
            if(item.jieJiaRiDateTime > tmpCurDateTime)
            {
                break;
            }
            if (item.IsJieJiaRi(tmpCurDateTime))
            {
                return item.jieJiaRiName;
            }
        }
        if (tmpCurDateTime.DayOfWeek == DayOfWeek.Sunday || tmpCurDateTime.DayOfWeek == DayOfWeek.Saturday)
        {
            return "周末";
        }
        return string.Empty;
    }

    /// <summary>
    /// Any non-empty result from IsFaDingJieJiaRi, a named holiday or a weekend, gets the same
    /// ZhouMoGuKeBeiLv multiplier; other days use 1.0.
    /// </summary>
    public static double GetJiaRiGuKeBeiLv()
    {
        var rv = 1.0;
        var jiaRiInfo = IsFaDingJieJiaRi();
        if(jiaRiInfo != string.Empty)
        {
            rv = GameDatas.ZhouMoGuKeBeiLv;
        }
        return rv;
    }


    /// <summary>
    /// One-second loop. While the shop is open it refreshes the clock text, updates the discount
    /// stock, seats the arrivals for the current minute and advances the shop clock by
    /// XianShiMiao_YouXiFen minutes. When that step would cross midnight it calls DoDaYang instead
    /// of advancing. The staff clock and the queue timeouts advance on every tick, whatever the
    /// shop state.
    /// </summary>
    public static System.Collections.IEnumerator GameTimeManager()
    {
        while (true)
        {
            if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.YingYe)
            {
                GameManager.gameManagerInsta.mainUIPanel.RefreshGameTimeText();
                DoShuaiMai();
                DoNewGuKe();
                // The day check compares the current day with the day after one step; if they
                // differ, closing is triggered and the shop clock stays before midnight.
                if (GameDatas.GetCurrentDateTime().Day != GameDatas.GetCurrentDateTime().AddMinutes(GameDatas.XianShiMiao_YouXiFen).Day)
                {
                    GameManager.gameManagerInsta.yingYePanel.DoDaYang();
                }
                else
                {
                    GameDatas.currentDateTime = GameDatas.GetCurrentDateTime().AddMinutes(GameDatas.XianShiMiao_YouXiFen);
                    GameDatas.SaveGameDateTime();
                }
            }
            // The staff clock keeps moving outside business hours, so queue waits and staff
            // timings keep aging while the shop clock is held.
            GameDatas.currentDateTime_YuanGong = GameDatas.currentDateTime_YuanGong.AddMinutes(GameDatas.XianShiMiao_YouXiFen);
            GameDatas.SaveGameDateTime_YuanGong();
            // Queue timeout runs after the clock moves, so an entry can expire on the same tick it
            // reaches the limit.
            DoPaiDuiTime();
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Looks up the exact current minute in newGuKeTimes; keys the clock steps over are never
    /// consumed here. Each arrival takes the first table whose status is Null, in zhuoZiItemList
    /// order, or else joins the queue; if the queue is at its cap the arrival is lost and renQi
    /// drops.
    /// </summary>
    private static void DoNewGuKe()
    {
        var hourMin = GameDatas.GetCurrentDateTime().Hour * 60 + GameDatas.GetCurrentDateTime().Minute;
        if (GameDatas.newGuKeTimes.ContainsKey(hourMin))
        {
            var cishu = GameDatas.newGuKeTimes[hourMin];
            // The arrival count is recorded before seating, so arrivals turned away for a full
            // queue still count as received today.
            GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu += cishu;
            GameDatas.SaveJinRiYingYeShuJu();
            if(cishu > 0)
            {
                GameManager.gameManagerInsta.RefreshKeYongFlg();
            }
            while (cishu > 0)
            {
                var isShangZuo = false;
                foreach (var item in GameManager.gameManagerInsta.mainUIPanel.zhuoZiItemList)
                {
                    if (item.zhuoZi.zhuoZiStatus == enZhuoZiStatus.Null) {
                        item.DoGuKeRuZuo();
                        isShangZuo = true;
                        break;
                    }
                }
                if (!isShangZuo)
                {
                    //没有空桌，去排队
                    if (GameDatas.paiDuiList.Count >= GetPaiDuiRenShuShangXian())
                    {
                        // renQi is clamped at 0 after the drop; the message calls GetJianShaoRenQi
                        // again, so near a tier edge it reports the new value's tier (502 drops by
                        // 3 to 499, and the message shows 1).
                        GameDatas.roleJiaMiData.renQi -= GetJianShaoRenQi();
                        if (GameDatas.roleJiaMiData.renQi < 0)
                        {
                            GameDatas.roleJiaMiData.renQi = 0;
                        }
                        GameDatas.SaveRenQi();
                        GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
                        GameManager.gameManagerInsta.mainUIPanel.ShowPaiDuiDuiHuaKuang("排队的人太多了，走了，走了(人气-" + GetJianShaoRenQi() + ")");
                    }
                    else
                    {
                        // Entries are appended in clock order, which lets DoPaiDuiTime stop at the
                        // first entry that has not expired and lets DoPaiDuiRuZuo take index 0 as
                        // the longest wait.
                        GameDatas.paiDuiList.Add(GameDatas.currentDateTime);
                        GameDatas.SavePaiDuiDatas();
                        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
                    }
                }
                cishu--;
            }
        }
    }

    /// <summary>
    /// Removes the run of expired entries from the front of the queue. Example: a limit of 30 with
    /// entries 35, 31 and 12 minutes old removes the first two and stops. The renQi drop and the
    /// message happen once per tick, however many entries left.
    /// </summary>
    private static void DoPaiDuiTime()
    {
        var paiDuiShangXian = GetPaiDuiShiJianShangXian();
        int removeCount = 0;
        foreach (var item in GameDatas.paiDuiList)
        {
            if((GameDatas.currentDateTime_YuanGong - item).TotalMinutes >= paiDuiShangXian)
            {
                removeCount++;
            }
            else { 
                break;
            }
        }
        if (removeCount > 0)
        {
            GameDatas.paiDuiList.RemoveRange(0, removeCount);
            GameDatas.SavePaiDuiDatas();
            GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
            GameDatas.roleJiaMiData.renQi -= GetJianShaoRenQi();
            if (GameDatas.roleJiaMiData.renQi < 0)
            {
                GameDatas.roleJiaMiData.renQi = 0;
            }
            GameDatas.SaveRenQi();
            GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
            GameManager.gameManagerInsta.mainUIPanel.ShowPaiDuiDuiHuaKuang("排了" + paiDuiShangXian + "分钟了，不吃了(人气-" + GetJianShaoRenQi() + ")");
        }
    }

    /// <summary>
    /// Keeps shuaiMaiDatas filled only while the shop clock is at 14:00–16:59. The first tick
    /// inside the window with an empty list builds it once, and the first tick outside the window
    /// clears it.
    /// </summary>
    private static void DoShuaiMai()
    {
        var shuaiMaiKaiShiShiJian = 14;
        if (GameDatas.GetCurrentDateTime().Hour >= shuaiMaiKaiShiShiJian && GameDatas.GetCurrentDateTime().Hour < 17)
        {
            if(GameDatas.shuaiMaiDatas.Count == 0)
            {
                var canChooseList = new List<int>();
                foreach (var item in GameDatas.caiPinDatas)
                {
                    if (item.Value.isJieSuo)
                    {
                        canChooseList.Add(item.Key);
                    }
                }
                // Number of offers grows by 2 per shop level: level 2 gives 3, level 4 gives 7,
                // level 1 gives 1; it is also capped by the number of unlocked dishes through the
                // empty-list break.
                var shangChangLiang = 3 + (GameDatas.dianPuDengJi-2)*2;
                var baseDianCanShu = GetMeiCaiPinDianCanShu();
                for (; shangChangLiang > 0; shangChangLiang--)
                {
                    if (canChooseList.Count == 0)
                    {
                        break;
                    }
                    // Each pick is removed from canChooseList at the end of the iteration, so no
                    // dish's ingredient is offered twice in one batch.
                    var chooseIndex = CommonDefine.RandomInt(0, canChooseList.Count - 1);
                    var smData = new ShuaiMaiData();
                    smData.shiCaiId = GameDatas.caiPinDatas[canChooseList[chooseIndex]].shiCaiId;
                    // Example: an estimate of 20 orders per dish with needShuLiang 250 gives
                    // 20*250/1000 = 5, times 5 = 25 as the upper bound of the random amount;
                    // results below 10 are raised to 10.
                    var maxShuLiang = (int)(baseDianCanShu * GameDatas.caiPinDatas[canChooseList[chooseIndex]].needShuLiang / 1000.0f)*5;
                    if (maxShuLiang < 10)
                    {
                        maxShuLiang = 10;
                    }
                    smData.shiCaiShuLiang = CommonDefine.RandomInt(1, maxShuLiang);
                    // Discount is a tenth of RandomInt(1, 8), and the remaining shelf life scales
                    // with it: baoZhiQi 10 at 0.3 gives 3 days, with a floor of 2.
                    smData.zheKou = CommonDefine.RandomInt(1, 8) / 10f;
                    var baoZhiQi = GameDatas.shiCaiDatas[smData.shiCaiId].baoZhiQi;
                    smData.shengYuBaoZhiQi = (int)(baoZhiQi * smData.zheKou);
                    if (smData.shengYuBaoZhiQi < 2) smData.shengYuBaoZhiQi = 2;
                    canChooseList.RemoveAt(chooseIndex);
                    GameDatas.shuaiMaiDatas.Add(smData);
                }
                GameDatas.SaveShuaiMaiDatas();
                GameManager.gameManagerInsta.mainUIPanel.RefreshShuaiMaiButton();
            }
        }
        else
        {
            if (GameDatas.shuaiMaiDatas.Count > 0)
            {
                GameDatas.shuaiMaiDatas.Clear();
                GameDatas.SaveShuaiMaiDatas();
                GameManager.gameManagerInsta.mainUIPanel.RefreshShuaiMaiButton();
            }
        }
    }

    /// <summary>
    /// Adds WeiXinAddZiJin to the balance and as gift income, and grants a permanent flow bonus
    /// keyed WeiXinZiJin. Dictionary.Add throws on an existing key, so this can run at most once
    /// per save. Before opening, the day's arrivals are rebuilt so the bonus applies the same day.
    /// </summary>
    public static void DoGetWeiXinZiJin()
    {
        GameDatas.dianPuYingYeJiLuData.liBaoZiJinShouRu += GameDatas.WeiXinAddZiJin;
        GameDatas.SaveDianPuYingYeJiLu();
        DoZiJinBianHua(GameDatas.WeiXinAddZiJin);
        GameDatas.suiJiShiJianAddKeLiuLiangs.Add(enSuiJiShiJianType.WeiXinZiJin, GameDatas.WeiXinAddKeLiuLiang);
        GameDatas.SaveSuiJiShiJianAddKeLiuLiang();
        GameManager.gameManagerInsta.mainUIPanel.RefreshWeiXinZiJinButton();
        if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
        {
            InitNewDayGuKe();
        }
    }

    /// <summary>
    /// Estimates orders per unlocked dish for the rest of the day: arrivals not yet received times
    /// min(1.3 × the per-order maximum, unlocked count) divided by the unlocked count, rounded up.
    /// Example: 120 planned, 20 received, maximum 5 (6.5 truncates to 6) and 10 unlocked give
    /// ceil(100*6/10) = 60.
    /// </summary>
    public static int GetMeiCaiPinDianCanShu()
    {
        int jieSuoCaiPinShuLiang = 0;
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo)
            {
                jieSuoCaiPinShuLiang++;
            }
        }
        int maxDianCanShuLiang = (int)(GetMaxDianCanShuLiang() * 1.3f);
        if (maxDianCanShuLiang > jieSuoCaiPinShuLiang)
        {
            maxDianCanShuLiang = jieSuoCaiPinShuLiang;
        }
        var newGuKeTimesSum = 0;
        foreach (var item in GameDatas.newGuKeTimes)
        {
            newGuKeTimesSum += item.Value;
        }
        // Subtracting arrivals already received makes the estimate shrink as the day goes on.
        newGuKeTimesSum -= GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu;
        return (int)Math.Ceiling(newGuKeTimesSum * maxDianCanShuLiang / (jieSuoCaiPinShuLiang*1.0));
    }

    /// <summary>
    /// 获取排队时间上限
    /// </summary>
    /// <returns></returns>
    public static int GetPaiDuiShiJianShangXian()
    {
        // Limit in minutes: base plus unlocked PaiDuiShiJianShangXian dish bonuses, times 1.3
        // (truncated) with the ad boost; the dianPuFanBao buff replaces everything with 999.
        int paiDuiShiJianShangXian = GameDatas.BasePaiDuiShiJianShangXian;
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo && item.Value.zengYiType == enZengYiType.PaiDuiShiJianShangXian)
            {
                paiDuiShiJianShangXian += item.Value.zengYiValue;
            }
        }
        if (GameDatas.adZengYis.ContainsKey(enAdZengYi.AddPaiDuiShiJianShangXian))
        {
            paiDuiShiJianShangXian = (int)(paiDuiShiJianShangXian * 1.3f);
        }
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.dianPuFanBao))
        {
            paiDuiShiJianShangXian = 999;
        }
        return paiDuiShiJianShangXian;
    }

    /// <summary>
    /// 获取排队人数上限
    /// </summary>
    /// <returns></returns>
    public static int GetPaiDuiRenShuShangXian()
    {
        // Cap starts from the level value and adds unlocked dish bonuses and one place per
        // KuoJianZhuoZiPaiDuiRenShuShangXian extra tables; example: 14 tables, 8 initial and a
        // divisor of 3 add 2 by integer division.
        int paiDuiRenShuShangXian = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].jiChuPaiDuiRenShuShangXian;
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo && item.Value.zengYiType == enZengYiType.PaiDuiRenShuShangXian)
            {
                paiDuiRenShuShangXian += item.Value.zengYiValue;
            }
        }
        paiDuiRenShuShangXian += (GameDatas.zhuoZis.Count - GameDatas.InitZhuoZiShuLiang) / GameDatas.KuoJianZhuoZiPaiDuiRenShuShangXian;
        // The same AddPaiDuiShiJianShangXian ad key that scales the time limit also scales this
        // cap by 1.3.
        if (GameDatas.adZengYis.ContainsKey(enAdZengYi.AddPaiDuiShiJianShangXian))
        {
            paiDuiRenShuShangXian = (int)(paiDuiRenShuShangXian * 1.3f);
        }
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.dianPuFanBao))
        {
            paiDuiRenShuShangXian = 999;
        }
        return paiDuiRenShuShangXian;
    }

    /// <summary>
    /// Sums all dish counts recorded today in riCaiPinXiaoLiangs under the key from
    /// GetGameDateTimeString; 0 when nothing was ordered yet.
    /// </summary>
    public static int GetJinRiZongDianCanShu()
    {
        var todayDateTime = GetGameDateTimeString(GameDatas.GetCurrentDateDay());
        if (GameDatas.riCaiPinXiaoLiangs.ContainsKey(todayDateTime))
        {
            var caiPinIdAndXiaoLiang = GameDatas.riCaiPinXiaoLiangs[todayDateTime];
            int rvCanShu = 0;
            foreach (var item in caiPinIdAndXiaoLiang)
            {
                rvCanShu += item.Value;
            }
            return rvCanShu;
        }
        return 0;
    }
    /// <summary>
    /// 获取一轮最大点餐菜品数量
    /// </summary>
    /// <returns></returns>
    public static int GetMaxDianCanShuLiang()
    {
        // Result is the level's per-order maximum, capped at the number of unlocked dishes, so an
        // order never asks for more distinct dishes than exist.
        int dianCanShu = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].maxDianCanShuLiang;
        int kaiFaCaiPinShu = 0;
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo)
            {
                kaiFaCaiPinShu++;
            }
        }
        if(dianCanShu > kaiFaCaiPinShu)
        {
            dianCanShu = kaiFaCaiPinShu;
        }
        return dianCanShu;
    }
    /// <summary>
    /// 获取一轮最大服务员点餐时间
    /// </summary>
    /// <returns></returns>
    public static double GetDianCanShiJian()
    {
        // Chooses the server with the smallest GetCurrentDianCanShiJian and commits them with
        // DoDianCan before returning, so each call uses up one server turn. With no servers the
        // result is double.MaxValue and nobody is marked.
        double xianZhiDianCanShiJian = double.MaxValue;
        FuWuYuan targetFuWuYuan = null;
        foreach (var item in GameDatas.fuWuYuans)
        {
            var currentDianCanShiJian = item.GetCurrentDianCanShiJian();
            if (currentDianCanShiJian < xianZhiDianCanShiJian)
            {
                xianZhiDianCanShiJian = currentDianCanShiJian;
                targetFuWuYuan = item;
            }
        }
        if(targetFuWuYuan == null)
        {
            return double.MaxValue;
        }
        targetFuWuYuan.DoDianCan();
        GameManager.gameManagerInsta.fuWuYuanPanel.RefreshFuWuYuanDatas();
        return xianZhiDianCanShiJian;
    }

    /// <summary>
    /// 执行点餐菜品数量
    /// </summary>
    /// <param name="dianCanCaiPinList"></param>
    public static string DoDianCan(List<int> dianCanCaiPinList)
    {
        // The candidate pool is every unlocked dish; picks are removed from it, so one order holds
        // each dish at most once.
        var caiPinIdList = new List<int>();
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo)
            {
                caiPinIdList.Add(item.Key);
            }
        }
        // Target size is 80–100% of the maximum: 6 × 90 / 100 = 5.4, truncated to 5.
        var maxDianCanShuLiang = (int)(GetMaxDianCanShuLiang() * CommonDefine.RandomInt(80, 100) / 100f);
        while (dianCanCaiPinList.Count < maxDianCanShuLiang)
        {
            if (caiPinIdList.Count == 0)
            {
                break;
            }
            var tmpIndex = CommonDefine.RandomInt(0, caiPinIdList.Count - 1);
            // Picking a dish with no stock cancels the whole order: the list is cleared, renQi
            // drops and the message names that dish. Stock is only checked for dishes that get
            // picked.
            if (GameDatas.caiPinDatas[caiPinIdList[tmpIndex]].GetCaiPinKuCun() == 0)
            {
                dianCanCaiPinList.Clear();
                GameDatas.roleJiaMiData.renQi -= GetJianShaoRenQi();
                if (GameDatas.roleJiaMiData.renQi < 0)
                {
                    GameDatas.roleJiaMiData.renQi = 0;
                }
                GameDatas.SaveRenQi();
                GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
                return GameDatas.caiPinDatas[caiPinIdList[tmpIndex]].caiPinName + "都没，不吃了(人气-" + GetJianShaoRenQi() + ")";
            }
            dianCanCaiPinList.Add(caiPinIdList[tmpIndex]);
            caiPinIdList.RemoveAt(tmpIndex);
        }
        string showStr = string.Empty;
        if (dianCanCaiPinList.Count == 0)
        {
            GameDatas.roleJiaMiData.renQi -= GetJianShaoRenQi();
            if (GameDatas.roleJiaMiData.renQi < 0)
            {
                GameDatas.roleJiaMiData.renQi = 0;
            }
            GameDatas.SaveRenQi();
            GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
            showStr = "一个菜都没有，开啥火锅店？(人气-" + GetJianShaoRenQi() + ")";
        }
        else
        {
            foreach (var item in dianCanCaiPinList)
            {
                // When ShiYongShiCai returns true, the GuoQiShiCai event is queued at most once
                // per game day and never while one is already pending; lastSuiJiShiJianDateTimes
                // stores the day it last fired.
                if (GameDatas.shiCaiKuCuns[GameDatas.caiPinDatas[item].shiCaiId].ShiYongShiCai(GameDatas.caiPinDatas[item].needShuLiang) && !GameDatas.suiJiShiJianList.Contains(enSuiJiShiJianType.GuoQiShiCai))
                {
                    if(!GameDatas.lastSuiJiShiJianDateTimes.ContainsKey(enSuiJiShiJianType.GuoQiShiCai) || GameDatas.lastSuiJiShiJianDateTimes[enSuiJiShiJianType.GuoQiShiCai] != GameDatas.GetCurrentDateDay())
                    {
                        GameDatas.suiJiShiJianList.Add(enSuiJiShiJianType.GuoQiShiCai);
                        GameDatas.SaveSuiJiShiJian();
                        GameManager.gameManagerInsta.mainUIPanel.RefreshSuiJiShiJian();
                        GameDatas.lastSuiJiShiJianDateTimes.Remove(enSuiJiShiJianType.GuoQiShiCai);
                        GameDatas.lastSuiJiShiJianDateTimes.Add(enSuiJiShiJianType.GuoQiShiCai, GameDatas.GetCurrentDateDay());
                        GameDatas.SaveLastSuiJiShiJianDateTime();
                    }
                }
                // Daily sales live under a day-string key created on first use; DoOneDayOver later
                // deletes older keys by rebuilding the same strings, so both places must use
                // GetGameDateTimeString.
                if (!GameDatas.riCaiPinXiaoLiangs.ContainsKey(GetGameDateTimeString(GameDatas.GetCurrentDateDay())))
                {
                    GameDatas.riCaiPinXiaoLiangs.Add(GetGameDateTimeString(GameDatas.GetCurrentDateDay()), new Dictionary<int, int>());
                }
                if(GameDatas.riCaiPinXiaoLiangs[GetGameDateTimeString(GameDatas.GetCurrentDateDay())].ContainsKey(item))
                {
                    GameDatas.riCaiPinXiaoLiangs[GetGameDateTimeString(GameDatas.GetCurrentDateDay())][item] += 1;
                }
                else
                {
                    GameDatas.riCaiPinXiaoLiangs[GetGameDateTimeString(GameDatas.GetCurrentDateDay())].Add(item, 1);
                }
                GameDatas.caiPinDatas[item].zongXiaoLiang++;
                // gaiJinXiaoLiang counts sales since the dish's last successful upgrade, and
                // DoZhiFuCaiPinGaiJinFeiYong resets it to 0.
                GameDatas.caiPinDatas[item].gaiJinXiaoLiang++;
            }
            GameDatas.SaveRiCaiPinXiaoLiangs();
            GameDatas.SaveCaiPinWanJiaDatas();
            GameDatas.SaveKuCunShiCais();
            GameManager.gameManagerInsta.caiGouJiHuaPanel.RefreshCaiPinKuCun();
            GameManager.gameManagerInsta.caiPinPanel.RefreshCaiPinKuCun();
            GameManager.gameManagerInsta.kuCunPanel.RefreshShiCaiKuCun();
            // An order shorter than its target means the candidate pool ran out, so the customer
            // comments on the small menu instead of naming a dish.
            if (dianCanCaiPinList.Count < maxDianCanShuLiang)
            {
                showStr = "老板，你们店的菜品有点少啊，将就着吃吧！";
            }
            else
            {
                showStr = "来一份" + GameDatas.caiPinDatas[dianCanCaiPinList[0]].caiPinName + "...";
            }
        }
        return showStr;
    }

    /// <summary>
    /// 获会出菜时间
    /// </summary>
    /// <param name="zhuoZiItem"></param>
    /// <param name="caiPinList"></param>
    /// <returns></returns>
    public static double GetChuCaiShiJian(PreZhuoZiItem zhuoZiItem, List<int> caiPinList)
    {
        // Each dish goes to the chef with the lowest GetCurrentChuCaiShiJian for that dish, and
        // that chef is committed with DoChuCai before the next dish is placed. The returned time
        // is the longest single dish time. If any dish finds no chef, the method drops renQi,
        // shows a message on the table and returns double.MaxValue.
        var maxShiJian = 0.0;
        foreach (var item in caiPinList)
        {
            var caiPinChuCaiShiJian = double.MaxValue;
            ChuShi targetChuShi = null;
            foreach (var chuShi in GameDatas.chuShis)
            {
                var tmpShiJian = chuShi.GetCurrentChuCaiShiJian(item);
                if (tmpShiJian < caiPinChuCaiShiJian)
                {
                    caiPinChuCaiShiJian = tmpShiJian;
                    targetChuShi = chuShi;
                }
            }
            if (targetChuShi == null)
            {
                GameDatas.roleJiaMiData.renQi -= GetJianShaoRenQi();
                if (GameDatas.roleJiaMiData.renQi < 0)
                {
                    GameDatas.roleJiaMiData.renQi = 0;
                }
                GameDatas.SaveRenQi();
                GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
                zhuoZiItem.ShowDuiHuanKuang(GameDatas.caiPinDatas[item].GetJiBieName()+ "都做不出了，不吃了（人气-" + GetJianShaoRenQi() + "）");
                return double.MaxValue;
            }
            if (caiPinChuCaiShiJian > maxShiJian)
            {
                maxShiJian = caiPinChuCaiShiJian;
            }
            targetChuShi.DoChuCai();
        }
        GameDatas.SaveChuShiDatas();
        // Chef experience is one point per dish, doubled when the WangHongHeZuo promotion is
        // active and a roll at its level's chance succeeds; example: 4 dishes with a success give
        // 8.
        var zengJiaScale = 1;
        var xuanChuanData = GameDatas.xuanChuanDatas[enXuanChuanType.WangHongHeZuo];
        if (xuanChuanData.IsXuanChuanShengXiao())
        {
            if (CommonDefine.RandomHit(GameDatas.WangHongHeZuoShuangBeiChuShiJingYanGaiLvs[xuanChuanData.lastXuanChuanJiBie]))
            {
                zengJiaScale = 2;
            }
        }
        GameDatas.roleJiaMiData.keFenPeiChuShiJingYan += caiPinList.Count * zengJiaScale;
        GameDatas.SaveYuanGongJingYan();
        GameManager.gameManagerInsta.chuShiPanel.RefreshChuShiDatas();
        return maxShiJian;
    }

    /// <summary>
    /// 获取用餐时间
    /// </summary>
    /// <param name="dianCanShuLiang"></param>
    /// <returns></returns>
    public static double GetYongCanShiJian(int dianCanShuLiang)
    {
        // Example: base 60 and 8 dishes with a roll of 7 give 60 + 2*7 = 74; fewer than 6 dishes
        // would go below the base and are raised back to it.
        double yongCanShiJian = GameDatas.YongCanJiChuYongShi + (dianCanShuLiang - 6) * CommonDefine.RandomInt(5, 10);
        if (yongCanShiJian < GameDatas.YongCanJiChuYongShi)
        {
            yongCanShiJian = GameDatas.YongCanJiChuYongShi;
        }
        // Efficiency is a percentage, so 125 turns 74 into 74 × 0.8 = 59.2; the weiShangLaiBa buff
        // doubles the time only on its exact date.
        yongCanShiJian *= 100f / GetYongCanXiaoLv();
        if(GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.weiShangLaiBa) && GameDatas.dianPuBuffs[enDianPuBuff.weiShangLaiBa] == GameDatas.GetCurrentDateDay())
        {
            yongCanShiJian = yongCanShiJian * 2;
        }
        return yongCanShiJian;
    }
    /// <summary>
    /// 获取用餐效率
    /// </summary>
    /// <returns></returns>
    public static int GetYongCanXiaoLv()
    {
        // Efficiency is the level base plus the YongCanJiaXiao tech bonus when its level is not 0,
        // plus unlocked YongCanXiaoLv dish bonuses, all doubled by the AddYongCanXiaoLv ad and
        // truncated to int.
        double yongCanXiaoLv = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].jiChuYongCanXiaoLv;
        int dengJi = 0;
        if (GameDatas.keJis.ContainsKey(enKeJiType.YongCanJiaXiao))
        {
            dengJi = GameDatas.keJis[enKeJiType.YongCanJiaXiao];
        }
        if (dengJi != 0)
        {
            yongCanXiaoLv += GameDatas.keJiDatas[dengJi].jiHuoZengJiaXiaoLv[enKeJiType.YongCanJiaXiao];
        }
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (item.Value.isJieSuo && item.Value.zengYiType == enZengYiType.YongCanXiaoLv)
            {
                yongCanXiaoLv += item.Value.zengYiValue;
            }
        }
        if (GameDatas.adZengYis.ContainsKey(enAdZengYi.AddYongCanXiaoLv))
        {
            yongCanXiaoLv = yongCanXiaoLv * 2 ;
        }
        return (int)yongCanXiaoLv;
    }
    /// <summary>
    /// 获取一轮最大服务员清洁时间
    /// </summary>
    /// <returns></returns>
    public static double GetQingJieShiJian()
    {
        // Same selection as GetDianCanShiJian, using GetCurrentQingJieShiJian and committing the
        // chosen server with DoQingJie.
        double xianZhiQingJieShiJian = double.MaxValue;
        FuWuYuan targetFuWuYuan = null;
        foreach (var item in GameDatas.fuWuYuans)
        {
            var currentQingJieShiJian = item.GetCurrentQingJieShiJian();
            if (currentQingJieShiJian < xianZhiQingJieShiJian)
            {
                xianZhiQingJieShiJian = currentQingJieShiJian;
                targetFuWuYuan = item;
            }
        }
        if(targetFuWuYuan == null)
        {
            return double.MaxValue;
        }
        targetFuWuYuan.DoQingJie();
        GameManager.gameManagerInsta.fuWuYuanPanel.RefreshFuWuYuanDatas();
        return xianZhiQingJieShiJian;
    }
    /// <summary>
    /// 获取自动结账时间
    /// </summary>
    /// <param name="zhuoZiShuLiang"></param>
    /// <param name="zhuoZiId"></param>
    /// <returns></returns>
    public static double GetZiDongJieZhangShiJian(int zhuoZiShuLiang, int zhuoZiId)
    {
        // Tables with ids below GuDingZiDongJieZhangTimeZhuoZi always use the fixed time; for the
        // rest the time shrinks by 1% per table above the initial count. Example: 20 extra tables
        // give ZiDongJieZhangTime × 0.99^20 ≈ 0.818 of the base, never below
        // MinZiDongJieZhangTime.
        if(zhuoZiId < GameDatas.GuDingZiDongJieZhangTimeZhuoZi)
        {
            return GameDatas.ZiDongJieZhangTime;
        }
        var xiuZhengShu = zhuoZiShuLiang - GameDatas.InitZhuoZiShuLiang;
        if (xiuZhengShu == 0)
        {
            return GameDatas.ZiDongJieZhangTime;
        }
        var rv = GameDatas.ZiDongJieZhangTime * Math.Pow(0.99f, xiuZhengShu);
        if (rv < GameDatas.MinZiDongJieZhangTime)
        {
            rv = GameDatas.MinZiDongJieZhangTime;
        }
        return rv;
    }
    /// <summary>
    /// Builds a year-month-day key with no zero padding (month 3, day 5 give "-3-5"); it serves as
    /// the dictionary key for daily sales.
    /// </summary>
    public static string GetGameDateTimeString(DateTime dateTime)
    {
        return dateTime.Year + "-" + dateTime.Month + "-" + dateTime.Day;
    }

    /// <summary>
    /// 获取库存食材剩余保质期
    /// </summary>
    /// <param name="shiCaiId"></param>
    /// <param name="caiGouRiQi"></param>
    /// <returns></returns>
    public static int GetKuCunShiCaiShengYuBaoZhiQi(int shiCaiId,string caiGouRiQi)
    {
        // caiGouRiQi is the purchase-batch key stored in shiCaiDatas, parsed with DateTime.Parse.
        // Example: shelf life 7, bought 3 game days ago, gives 4; 0 or less counts as expired.
        DateTime shouGouDt = DateTime.Parse(caiGouRiQi);
        var yiGuoTianShu = (GameDatas.GetCurrentDateDay() - shouGouDt).Days;
        return GameDatas.shiCaiDatas[shiCaiId].baoZhiQi - yiGuoTianShu;
    }

    /// <summary>
    /// Seats the oldest queue entry at the given table; returns false and changes nothing when the
    /// queue is empty.
    /// </summary>
    public static bool DoPaiDuiRuZuo(PreZhuoZiItem zhuoZiItem)
    {
        if(GameDatas.paiDuiList.Count == 0)
        {
            return false;
        }
        zhuoZiItem.DoGuKeRuZuo();
        GameDatas.paiDuiList.RemoveAt(0);
        GameDatas.SavePaiDuiDatas();
        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
        return true;
    }

    /// <summary>
    /// 打烊结算，0为打烊成功，1为有未处理完的'顾客入坐'、'排队入座'，2为有未处理完的事件
    /// </summary>
    /// <returns></returns>
    public static int DoCheckDaYang()
    {
        // The queue is checked first, then each table, then pending events; only the events case
        // shows a panel, and the first two both return 1.
        if (GameDatas.paiDuiList.Count > 0)
        {
            return 1;
        }
        foreach (var item in GameManager.gameManagerInsta.mainUIPanel.zhuoZiItemList)
        {
            if (item.zhuoZi.zhuoZiStatus != enZhuoZiStatus.Null)
            {
                return 1;
            }
        }
        if (GameDatas.suiJiShiJianList.Count > 0)
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel("处理完所有事件才可进入下一天。\r\n\r\n※程序员：事件按钮位于游戏主界面右上角，就在暂停按钮下边，哎，我真是操碎了心…", "确  定", null);
            return 2;
        }

        // On success the shop moves to DaiZhiFuFeiYong and the closing panel opens.
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiZhiFuFeiYong;
        GameDatas.SaveHuoGuoDianStatus();
        GameManager.gameManagerInsta.mainUIPanel.RefreshGameTimeText();
        GameManager.gameManagerInsta.daYangPanel.ShowPanel(isDaYang:true);
        return 0;
    }

    /// <summary>
    /// Collects expired batches per ingredient before touching stock, because the dictionaries are
    /// still being enumerated. The player then chooses in a panel: index 1 keeps everything, any
    /// other index removes each expired batch from both shiCaiDatas and sortCaiGouRiQiList and
    /// drops an ingredient once it has no batches left.
    /// </summary>
    private static void DoCheckGuoQiShiCai()
    {
        var guoQiShiCais = new Dictionary<int, List<string>>();
        foreach (var shiCaiItem in GameDatas.shiCaiKuCuns)
        {
            foreach (var pici in shiCaiItem.Value.shiCaiDatas)
            {
                var shengYuBaoZhiQi = RoleController.GetKuCunShiCaiShengYuBaoZhiQi(shiCaiItem.Key, pici.Key);
                if (shengYuBaoZhiQi <= 0)
                {
                    if (guoQiShiCais.ContainsKey(shiCaiItem.Key))
                    {
                        guoQiShiCais[shiCaiItem.Key].Add(pici.Key);
                    }
                    else
                    {
                        guoQiShiCais.Add(shiCaiItem.Key, new List<string>() { pici.Key });
                    }
                }
            }
        }
        if(guoQiShiCais.Count > 0)
        {
            string shiCaiStr = string.Empty;
            foreach (var item in guoQiShiCais)
            {
                if(shiCaiStr != string.Empty)
                {
                    shiCaiStr += "、";
                }
                int shengYuShuLiang = 0;
                foreach (var pici in item.Value)
                {
                    // Batch amounts are divided by 1000 for the KG label; 2500 shows as 2.5 KG.
                    shengYuShuLiang += GameDatas.shiCaiKuCuns[item.Key].shiCaiDatas[pici];
                }
                shiCaiStr += GameDatas.shiCaiDatas[item.Key].shiCaiName + "x" + CommonDefine.NumberToString(shengYuShuLiang / 1000f) + "KG";
            }
            shiCaiStr = "以下库存食材已过保质期：\r\n" + shiCaiStr+ "\r\n是否做丢弃处理？";
            GameManager.gameManagerInsta.selectPanel.ShowPanel(shiCaiStr, "丢  弃", "保  留", (index) =>
            {
                if (index == 1)
                {
                    GameManager.gameManagerInsta.ShowPromptText("你保留了已过期的库存食材。", false);
                    return;
                }
                foreach (var item in guoQiShiCais)
                {
                    foreach (var pici in item.Value)
                    {
                        GameDatas.shiCaiKuCuns[item.Key].shiCaiDatas.Remove(pici);
                        GameDatas.shiCaiKuCuns[item.Key].sortCaiGouRiQiList.Remove(pici);
                        if (GameDatas.shiCaiKuCuns[item.Key].shiCaiDatas.Count == 0)
                        {
                            GameDatas.shiCaiKuCuns.Remove(item.Key);
                        }
                    }
                }
                GameManager.gameManagerInsta.ShowPromptText("过期库存食材处理成功！", false);
                GameDatas.SaveKuCunShiCais();
            }, true);
        }
    }

    /// <summary>
    /// Speed is 3.5 minus 0.1 times the value RandomHit returns for the probability array; a return
    /// of 2 gives 3.3.
    /// </summary>
    public static void DoGetNewChuShi()
    {
        var newChuShi = new ChuShi();
        newChuShi.chuShiName = "厨师";
        newChuShi.yiChuCaiCiShu = 0;
        newChuShi.baseChuCaiSuDu = 3.5f - CommonDefine.RandomHit(GameDatas.xinChuShiChuCaiSuDuGaiLvs.ToArray()) * 0.1f;
        newChuShi.RefreshChuShiXingJi();

        GameDatas.chuShis.Add(newChuShi);
        GameDatas.SaveChuShiDatas();
    }

    public static void DoGetNewFuWuYuan()
    {
        var newFuWu = new FuWuYuan();
        newFuWu.fuWuYuanName = "服务员";
        newFuWu.gongZuoCiShu = 0;
        // Both server speeds start at 12.5 and subtract 0.5 times the value from separate
        // RandomHit calls on xinChuShiChuCaiSuDuGaiLvs, so the two speeds are rolled
        // independently.
        newFuWu.baseDianCanSuDu = 12.5f - CommonDefine.RandomHit(GameDatas.xinChuShiChuCaiSuDuGaiLvs.ToArray()) * 0.5f;
        newFuWu.baseQingJieSuDu = 12.5f - CommonDefine.RandomHit(GameDatas.xinChuShiChuCaiSuDuGaiLvs.ToArray()) * 0.5f;
        newFuWu.RefreshFuWuYuanXingJi();

        GameDatas.fuWuYuans.Add(newFuWu);
        GameDatas.SaveFuWuYuanDatas();
    }

    /// <summary>
    /// Each property not in the NULL state adds KuoZuMianJi, so area divided by KuoZuMianJi is the
    /// count of such properties.
    /// </summary>
    public static int GetDianPuMianJi()
    {
        int mianJi = 0;
        foreach (var item in GameDatas.fangChanDatas)
        {
            if (item.Value.fangChanZhuangTai != enFangChanZhuangTai.NULL)
            {
                mianJi += GameDatas.KuoZuMianJi;
            }
        }
        return mianJi;
    }

    public static int GetAddZhuoZiNeedZiJin()
    {
        // Index is the number of tables beyond the initial set: with 8 initial and 10 tables,
        // kuoJianZhuoZiHuaFei[2] is the next cost.
        return GameDatas.kuoJianZhuoZiHuaFei[GameDatas.zhuoZis.Count - GameDatas.InitZhuoZiShuLiang];
    }

    public static double GetZhuangXiuNeedZiJin()
    {
        // The next property is the one keyed by the count of properties already taken;
        // double.MaxValue is returned once every property is used.
        var idx = GetDianPuMianJi() / GameDatas.KuoZuMianJi;
        if (idx >= GameDatas.fangChanDatas.Count)
        {
            return double.MaxValue;
        }
        return GameDatas.fangChanDatas[idx].zhuangXiuHuaFei;
    }

    /// <summary>
    /// Only properties in the ZuYong state charge daily rent.
    /// </summary>
    public static double GetRiZuJin()
    {
        double rv = 0;
        foreach (var item in GameDatas.fangChanDatas)
        {
            if(item.Value.fangChanZhuangTai == enFangChanZhuangTai.ZuYong)
            {
                rv += item.Value.riZuJin;
            }
        }
        return rv;
    }

    /// <summary>
    /// Each extra table i (1-based) costs 10 plus WeiFuFeiYongBiLi times kuoJianZhuoZiHuaFei[i-1];
    /// example: costs 1000 and 2000 at 0.01 give (10+10)+(10+20) = 50.
    /// </summary>
    public static double GetRiWeiFuFeiYong(int zhuoZiShuLiang)
    {
        zhuoZiShuLiang -= GameDatas.InitZhuoZiShuLiang;
        var rv = 0.0;
        for (; zhuoZiShuLiang > 0; zhuoZiShuLiang--)
        {
            double tmpAddZhuoZiCost = GameDatas.kuoJianZhuoZiHuaFei[zhuoZiShuLiang - 1];
            rv += 10 + tmpAddZhuoZiCost * GameDatas.WeiFuFeiYongBiLi;
        }
        return rv;
    }

    public static List<CaiPin> SortShowCaiPinList()
    {
        var showList = new List<CaiPin>();
        foreach (var item in GameDatas.caiPinDatas)
        {
            showList.Add(item.Value);
        }
        // Order: unlocked first, then by jieSuoJinE, jieSuoRenQi and caiPinId, all ascending;
        // DoCaiPinJieSuo relies on this order to force unlocking one dish at a time.
        showList.Sort((cp1, cp2) => {
            if(cp1.isJieSuo != cp2.isJieSuo)
            {
                return cp1.isJieSuo ? -1 : 1;
            }
            else
            {
                if(cp1.jieSuoJinE != cp2.jieSuoJinE)
                {
                    return cp1.jieSuoJinE - cp2.jieSuoJinE;
                }
                else
                {
                    if(cp1.jieSuoRenQi != cp2.jieSuoRenQi)
                    {
                        return cp1.jieSuoRenQi - cp2.jieSuoRenQi;
                    }
                    else
                    {
                        return cp1.caiPinId - cp2.caiPinId;
                    }
                }
            }
        });
        return showList;
    }

    public static void DoCaiPinJieSuo(CaiPin caiPin)
    {
        var showList = SortShowCaiPinList();
        var targetIndex = showList.FindIndex(cp=>cp == caiPin);
        // A dish can be unlocked only when the entry just before it in display order is already
        // unlocked; the first entry is exempt.
        if (targetIndex != 0 && !showList[targetIndex - 1].isJieSuo)
        {
            GameManager.gameManagerInsta.ShowPromptText("需要先解锁" + showList[targetIndex - 1].caiPinName, true);
        }
        else if (GameDatas.roleJiaMiData.renQi < caiPin.jieSuoRenQi)
        {
            GameManager.gameManagerInsta.ShowPromptText("店铺人气不足，无法解锁", true);
        }
        else if (GameDatas.roleJiaMiData.ziJin < caiPin.jieSuoJinE)
        {
            // When money is short the loan prompt offers exactly the shortfall, and payment
            // happens only when the player accepts.
            GameManager.gameManagerInsta.ShowDaiKuanSelect(caiPin.jieSuoJinE - GameDatas.roleJiaMiData.ziJin, (isDaiKuan) => {
                if (isDaiKuan)
                {
                    DoZhiFuCaiPinJieSuoFeiYong(caiPin);
                }
            });
        }
        else
        {
            DoZhiFuCaiPinJieSuoFeiYong(caiPin);
        }
    }

    private static void DoZhiFuCaiPinJieSuoFeiYong(CaiPin caiPin)
    {
        // The cost goes through DoZiJinBianHua so the expense record and the balance change
        // together.
        DoZiJinBianHua(0 - caiPin.jieSuoJinE);
        caiPin.isJieSuo = true;
        GameDatas.SaveCaiPinWanJiaDatas();
        // Unlocking can change the queue cap or the daily flow, so the queue text is refreshed
        // and, before opening, the day's arrivals are rebuilt to include the new bonus.
        if (caiPin.zengYiType == enZengYiType.PaiDuiRenShuShangXian)
        {
            GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
        }
        if (caiPin.zengYiType == enZengYiType.RiKeLiuLiang && GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
        {
            InitNewDayGuKe();
        }
        GameManager.gameManagerInsta.caiPinPanel.RefreshCaiPin();
        GameManager.gameManagerInsta.RefreshKeYongFlg();
        GameManager.gameManagerInsta.ShowPromptText("菜品解锁成功", false);

        CheckMingRenGuangLinSelect(caiPin);
    }

    public static void DoCaiPinGaiJin(CaiPin caiPin)
    {
        // Upgrading needs at least one chef whose star level is at least the dish's current level
        // plus 1.
        bool isCanGaiJin = false;
        foreach (var item in GameDatas.chuShis)
        {
            if(item.GetChuShiXingJi() >= (caiPin.caiPinJiBie + 1))
            {
                isCanGaiJin = true;
                break;
            }
        }
        if (!isCanGaiJin)
        {
            GameManager.gameManagerInsta.ShowPromptText("需要至少一名不低于"+ (caiPin.caiPinJiBie + 1) + "星的厨师", true);
            return;
        }
        var gaiJinHuaFei = caiPin.GetGaiJinHuaFei();
        if (GameDatas.roleJiaMiData.ziJin < gaiJinHuaFei)
        {
            GameManager.gameManagerInsta.ShowDaiKuanSelect(gaiJinHuaFei - GameDatas.roleJiaMiData.ziJin, (isDaiKuan) => {
                if (isDaiKuan)
                {
                    DoZhiFuCaiPinGaiJinFeiYong(caiPin);
                }
            });
        }
        else
        {
            DoZhiFuCaiPinGaiJinFeiYong(caiPin);
        }
    }

    private static void DoZhiFuCaiPinGaiJinFeiYong(CaiPin caiPin)
    {
        // Cost is read again at payment time, since the loan prompt can run between the check and
        // the payment.
        var gaiJinHuaFei = caiPin.GetGaiJinHuaFei();
        DoZiJinBianHua(0 - gaiJinHuaFei);
        var gaiJinChengGongLv = caiPin.GetGaiJinChengGongLv();


        // Success raises the level and resets the failure streak and the sales counter; failure
        // increases lianXuGaiJinShiBaiCiShu.
        if (CommonDefine.RandomHit(gaiJinChengGongLv))
        {
            caiPin.caiPinJiBie++;
            caiPin.lianXuGaiJinShiBaiCiShu = 0;
            caiPin.gaiJinXiaoLiang = 0;
            GameManager.gameManagerInsta.ShowPromptText("菜品改良成功，售价提升", false);

            // Each bonus type is keyed in suiJiShiJianAddKeLiuLiangs, so it is granted once per
            // save: success below 10%, failure above 90%, or 5 or more failures in a row.
            if (!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(enSuiJiShiJianType.DiGaiLvGaiLiangChengGong) && gaiJinChengGongLv < 0.1)
            {
                GameDatas.suiJiShiJianAddKeLiuLiangs.Add(enSuiJiShiJianType.DiGaiLvGaiLiangChengGong, GameDatas.CaiPinShiJianAddKeLiuLiang);
                GameDatas.SaveSuiJiShiJianAddKeLiuLiang();
                if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
                {
                    InitNewDayGuKe();
                }
                // The celebrity check runs after this panel closes, so the two panels do not open
                // together.
                GameManager.gameManagerInsta.selectPanel.ShowPanel("我去，你这运气也太好了吧，这么低的概率都成功了，腻害腻害！\r\n\r\n特殊事件：程序员觉得运气好的人都是经常扶老奶奶过马路的好孩子，因此奖励你永久+" + GameDatas.CaiPinShiJianAddKeLiuLiang + "基础客流量/日。", "确  定", delegate (int index)
                {
                    CheckMingRenGuangLinSelect(caiPin);
                });
            }
            else
            {
                CheckMingRenGuangLinSelect(caiPin);
            }
        }
        else
        {
            caiPin.lianXuGaiJinShiBaiCiShu++;
            GameManager.gameManagerInsta.ShowPromptText("菜品改良失败，改良成功率提升", true);
            // After a failure only one bonus can be granted per attempt, the high-rate failure
            // bonus taking precedence over the streak bonus.
            if (!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(enSuiJiShiJianType.GaoGaiLvGaiLiangShiBai) && gaiJinChengGongLv > 0.9)
            {
                GameDatas.suiJiShiJianAddKeLiuLiangs.Add(enSuiJiShiJianType.GaoGaiLvGaiLiangShiBai, GameDatas.CaiPinShiJianAddKeLiuLiang);
                GameDatas.SaveSuiJiShiJianAddKeLiuLiang();
                if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
                {
                    InitNewDayGuKe();
                }
                GameManager.gameManagerInsta.selectPanel.ShowPanel("同学，你这运气也太霉了点吧，这么高的概率都失败了…\r\n\r\n特殊事件：程序员觉得你肯定在暗暗骂他，因此补偿你永久+" + GameDatas.CaiPinShiJianAddKeLiuLiang + "基础客流量/日，希望你不要骂程序员了，概率是个玄学…", "确  定");
            }
            else if (!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(enSuiJiShiJianType.LianXuGaiLiangShiBai) && caiPin.lianXuGaiJinShiBaiCiShu >= 5)
            {
                GameDatas.suiJiShiJianAddKeLiuLiangs.Add(enSuiJiShiJianType.LianXuGaiLiangShiBai, GameDatas.CaiPinShiJianAddKeLiuLiang);
                GameDatas.SaveSuiJiShiJianAddKeLiuLiang();
                if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
                {
                    InitNewDayGuKe();
                }
                GameManager.gameManagerInsta.selectPanel.ShowPanel("同学，你真有毅力，这个菜品你都连续改良失败" + caiPin.lianXuGaiJinShiBaiCiShu + "次了！\r\n\r\n特殊事件：程序员深感内疚，觉得给你幼小的心灵造成了伤害，因此补偿你永久+" + GameDatas.CaiPinShiJianAddKeLiuLiang + "基础客流量/日。", "确  定");
            }
        }
        GameManager.gameManagerInsta.RefreshKeYongFlg();
        GameManager.gameManagerInsta.caiPinPanel.RefreshCaiPin();
        GameDatas.SaveCaiPinWanJiaDatas();
    }

    /// <summary>
    /// Fires only when the dish's level is listed in mingRenGuangLinDengJiList and no weiShangLaiBa
    /// buff exists. Button 0 declines; accepting stores today as the visit date before opening,
    /// otherwise tomorrow, and CheckMingRenGuangLin then queues the day's events when that date is
    /// today.
    /// </summary>
    private static void CheckMingRenGuangLinSelect(CaiPin caiPin)
    {
        if (caiPin.mingRenGuangLinDengJiList.Contains(caiPin.caiPinJiBie))
        {
            if (!GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.weiShangLaiBa))
            {
                var mingXingName = GameDatas.mingXingNames[CommonDefine.RandomInt(0, GameDatas.mingXingNames.Count - 1)];
                var guangLinShiJian = GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe ? "【今天】" : "【明天】";
                var showText = "大明星【" + mingXingName + "】听说你们火锅店开了新菜品【"+ caiPin.GetJiBieName() +"】，特意让助理打电话来预定一个"+ guangLinShiJian + "的位置，是否接受预定？\r\n\r\n特殊事件：名人光临当天，所有顾客用餐时间加倍，若店铺接待完所有顾客且用餐顾客率不低于90%则可获得永久+" + GameDatas.MingXingShiJianAddKeLiuLiang + "基础客流量/日的奖励且未来3天店铺客流量+20%，基础客流量奖励可重复累积获得。";
                GameManager.gameManagerInsta.selectPanel.ShowPanel(showText, "拒  绝", "接  受", (index) =>
                {
                    if (index == 0)
                    {
                        GameManager.gameManagerInsta.ShowPromptText("你拒绝了【" + mingXingName + "】的定位请求", true);
                    }
                    else
                    {
                        GameDatas.dianPuBuffs.Add(enDianPuBuff.weiShangLaiBa, GameDatas.GetCurrentDateDay().AddDays(GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe ? 0 : 1));
                        GameDatas.SaveDianPuBuff();
                        GameManager.gameManagerInsta.ShowPromptText("大明星【" + mingXingName + "】将于" + guangLinShiJian + "光临本店", false);
                        CheckMingRenGuangLin();
                    }
                }, false);
            }
            else
            {
                GameManager.gameManagerInsta.ShowPromptText("当前有未完成的名人光临事件", true);
            }
        }
    }

    /// <summary>
    /// Penalty tier by current renQi: up to 500 costs 1, up to 2000 costs 3, and so on to 20 above
    /// 100000; example: 1500 gives 3.
    /// </summary>
    public static int GetJianShaoRenQi()
    {
        if(GameDatas.roleJiaMiData.renQi <= 500)
        {
            return 1;
        }
        if (GameDatas.roleJiaMiData.renQi <= 2000)
        {
            return 3;
        }
        if (GameDatas.roleJiaMiData.renQi <= 5000)
        {
            return 5;
        }
        if (GameDatas.roleJiaMiData.renQi <= 10000)
        {
            return 8;
        }
        if (GameDatas.roleJiaMiData.renQi <= 50000)
        {
            return 10;
        }
        if (GameDatas.roleJiaMiData.renQi <= 100000)
        {
            return 15;
        }
        return 20;
    }

    /// <summary>
    /// Positive changes add their ceiling to income; zero or negative changes add the negated
    /// ceiling to expenses (-12.3 ceils to -12, recorded as 12). The balance itself changes by the
    /// exact amount.
    /// </summary>
    public static void DoZiJinBianHua(double changeZiJin)
    {
        if(changeZiJin > 0)
        {
            GameDatas.dianPuYingYeJiLuData.zongShouRu += (long)Math.Ceiling(changeZiJin);
        }
        else
        {
            GameDatas.dianPuYingYeJiLuData.zongZhiChu += 0 - (long)Math.Ceiling(changeZiJin);
        }
        GameDatas.SaveDianPuYingYeJiLu();
        GameDatas.roleJiaMiData.ziJin += changeZiJin;
        GameDatas.SaveZiJin();
        GameManager.gameManagerInsta.mainUIPanel.RefreshZiJin();
    }

    /// <summary>
    /// 检查营销button状态（增座、扩张）
    /// </summary>
    private static void CheckAddButtonStatus()
    {
        // addButtonStatusStartShiJian is the start day; the pending build finishes once the whole
        // days since then reach the duration set for that status.
        if (GameDatas.addButtonStatus != enAddButtonStatus.NULL)
        {
            if ((GameDatas.GetCurrentDateDay() - GameDatas.addButtonStatusStartShiJian).Days >= GameDatas.addButtongZhuangTaiChiXuShiJians[GameDatas.addButtonStatus])
            {
                DoAddButtonStatusOver();
            }
        }
    }

    public static void DoAddButtonStatusOver()
    {
        if (GameDatas.addButtonStatus == enAddButtonStatus.AddZhuoZi)
        {
            // New table id equals the current table count, so ids stay 0..n-1 and match the
            // count-based index in GetAddZhuoZiNeedZiJin.
            var newZhuoZi = new ZhuoZi(GameDatas.zhuoZis.Count);
            GameDatas.zhuoZis.Add(newZhuoZi.zhuoZiId, newZhuoZi);
            var refreshZhuoZiList = new List<int>();
            refreshZhuoZiList.Add(newZhuoZi.zhuoZiId);
            GameDatas.SaveZhuoZiDatas(refreshZhuoZiList);
            GameManager.gameManagerInsta.mainUIPanel.AddZhuoZi(newZhuoZi);
            GameManager.gameManagerInsta.mainUIPanel.RefreshShangZuoLv(); 
        }
        else if (GameDatas.addButtonStatus == enAddButtonStatus.KuoZuMianJi)
        {
            // The property made ZuYong is the next one by area, the same index
            // GetZhuangXiuNeedZiJin priced.
            var zhuangXiuIdx = GetDianPuMianJi() / GameDatas.KuoZuMianJi;
            GameDatas.fangChanDatas[zhuangXiuIdx].fangChanZhuangTai = enFangChanZhuangTai.ZuYong;
            GameDatas.SaveFangChanDatas();
        }
        // Clearing the status and start date lets a new build begin.
        GameDatas.addButtonStatus = enAddButtonStatus.NULL;
        GameDatas.addButtonStatusStartShiJian = DateTime.MinValue;
        GameDatas.SaveAddButtonStatus();
        GameManager.gameManagerInsta.mainUIPanel.RefreshMianJi();
        GameManager.gameManagerInsta.mainUIPanel.RefreshAddButton();
        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
    }

    /// <summary>
    /// 检查广告增益状态
    /// </summary>
    private static void CheckAdStatus()
    {
        // Expired entries are collected first and removed after the loop, because the dictionary
        // cannot be changed while it is enumerated; each value is the boost's start day.
        List<enAdZengYi> delList = new List<enAdZengYi>();
        foreach (var item in GameDatas.adZengYis)
        {
            if((GameDatas.GetCurrentDateDay() - item.Value).Days >= GameDatas.AdZengYiStatusChiXuShiJians[item.Key])
            {
                delList.Add(item.Key);
            }
        }
        if (delList.Count > 0)
        {
            foreach (var item in delList)
            {
                GameDatas.adZengYis.Remove(item);
            }
            GameDatas.SaveAdZengYi();
        }
        GameManager.gameManagerInsta.mainUIPanel.RefreshAdZengYiText();
        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
    }

    public static double GetDianPuZhouLiRun()
    {
        var rv = 0.0;
        // Sums the last 7 daily profits, walking back from the newest; with 10 entries i runs 9
        // down to 3. A negative total counts as 0.
        for (int i = GameDatas.riLiRuns.Count - 1; i >= 0; i--)
        {
            if((GameDatas.riLiRuns.Count - i) > 7)
            {
                break;
            }
            rv += GameDatas.riLiRuns[i];
        }
        if (rv < 0)
        {
            rv = 0.0;
        }
        return rv;
    }

    /// <summary>
    /// Limit doubles per shop level and adds half the weekly profit; level 3 with 8000 profit gives
    /// 40000 + 4000 = 44000.
    /// </summary>
    public static double GetDaiKuanShangXian()
    {
        //第一级贷款限额10000
        return 10000 * Math.Pow(2, GameDatas.dianPuDengJi - 1) + GetDianPuZhouLiRun() * 0.5;
    }

    /// <summary>
    /// Each loan is keyed by its start day; what remains is the amount divided evenly over
    /// DaiKuanQiXian days times the days left. Example: 30000 over 30 days, 10 days in, leaves
    /// 20000. A start day after today counts the full term.
    /// </summary>
    public static double GetShengYuDaiKuanBenJin()
    {
        double rv = 0;
        foreach (var item in GameDatas.daiKuanDatas)
        {
            int shengYuTianShu = GameDatas.DaiKuanQiXian;
            if(GameDatas.GetCurrentDateDay() >= item.Key)
            {
                shengYuTianShu -= (GameDatas.GetCurrentDateDay() - item.Key).Days;
            }
            rv += item.Value / GameDatas.DaiKuanQiXian * shengYuTianShu;
        }
        return rv;
    }

    private static void UpdateDaiKuan()
    {
        List<DateTime> delItemList = new List<DateTime>();
        foreach (var item in GameDatas.daiKuanDatas)
        {
            // Loans whose age has reached the term are removed, in a second loop after
            // enumeration.
            if((GameDatas.GetCurrentDateDay() - item.Key).Days >= GameDatas.DaiKuanQiXian)
            {
                delItemList.Add(item.Key);
            }
        }
        if (delItemList.Count > 0)
        {
            foreach (var item in delItemList)
            {
                GameDatas.daiKuanDatas.Remove(item);
            }
            GameDatas.SaveDaiKuanDatas();
        }
    }

    /// <summary>
    /// Only properties in the ZiYou state add franchise slots.
    /// </summary>
    public static int GetMaxLianSuoJiaMengDian()
    {
        int rv = 0;
        foreach (var item in GameDatas.fangChanDatas)
        {
            if(item.Value.fangChanZhuangTai == enFangChanZhuangTai.ZiYou)
            {
                rv += item.Value.gouMaiHouAddLianSuoDian;
            }
        }
        return rv;
    }

    /// <summary>
    /// Maps a global slot index to its property by walking the cumulative capacities; capacities 2
    /// and 3 send ids 0–1 to the first, 2–4 to the second, and 5 or more to null.
    /// </summary>
    public static FangChanData GetLianSuoToFangChan(int lianSuoId)
    {
        foreach (var item in GameDatas.fangChanDatas)
        {
            if(lianSuoId <= item.Value.gouMaiHouAddLianSuoDian - 1)
            {
                return item.Value;
            }
            lianSuoId -= item.Value.gouMaiHouAddLianSuoDian;
        }
        return null;
    }

    private static void DoCheckLianSuoJiaMeng()
    {
        // Only on a game Monday are all franchise shops marked claimable.
        if (GameDatas.GetCurrentDateDay().DayOfWeek != DayOfWeek.Monday)
        {
            return;
        }
        foreach (var item in GameDatas.lianSuoJiaMengDatas)
        {
            item.Value.isKeLingQu = true;
        }
        GameDatas.SaveLianSuoJiaMengDatas();
        GameManager.gameManagerInsta.RefreshKeYongFlg();
    }

    /// <summary>
    /// Returns null at the top level, since levels are keyed up to Count. Otherwise each non-zero
    /// requirement of the next level adds a key 0–5 with a pass flag. An empty result means no
    /// requirements, and DoDianPuShengJi treats that as a pass.
    /// </summary>
    public static Dictionary<int, bool> CheckShengJiTiaoJians()
    {
        if (GameDatas.dianPuDengJi == GameDatas.dianPuDengJiDatas.Count)
        {
            return null;
        }
        Dictionary<int, bool> rv = new Dictionary<int, bool>();
        var nextDengJiCanShu = GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi + 1];
        if (nextDengJiCanShu.needJieSuoCaiPinShuLiang != 0)
        {
            int jieSuoCaiPinShuLiang = 0;
            foreach (var item in GameDatas.caiPinDatas)
            {
                if (item.Value.isJieSuo)
                {
                    jieSuoCaiPinShuLiang++;
                }
            }
            rv.Add(0, jieSuoCaiPinShuLiang >= nextDengJiCanShu.needJieSuoCaiPinShuLiang);
        }
        if (nextDengJiCanShu.needMaxCaiPinDengJi != 0)
        {
            int xingJiCaiPinShuLiang = 0;
            foreach (var item in GameDatas.caiPinDatas)
            {
                if (item.Value.isJieSuo && item.Value.caiPinJiBie >= nextDengJiCanShu.needMaxCaiPinDengJi)
                {
                    xingJiCaiPinShuLiang++;
                }
            }
            // Requirement 1 counts unlocked dishes at or above needMaxCaiPinDengJi and compares
            // that count with maxCaiPinDengJiShuLiang.
            rv.Add(1, xingJiCaiPinShuLiang >= nextDengJiCanShu.maxCaiPinDengJiShuLiang);
        }
        if (nextDengJiCanShu.dianPuZhuoZiShuLiang != 0)
        {
            rv.Add(2, GameDatas.zhuoZis.Count >= nextDengJiCanShu.dianPuZhuoZiShuLiang);
        }
        if (nextDengJiCanShu.lianSuoDianShuLiang != 0)
        {
            rv.Add(3, GameDatas.lianSuoJiaMengDatas.Count >= nextDengJiCanShu.lianSuoDianShuLiang);
        }
        if (nextDengJiCanShu.manJiGuoDiShuLiang != 0)
        {
            int manJiGuoDiShuLiang = 0;
            foreach (var item in GameDatas.guoDiDatas)
            {
                if (item.Value.guoDiDengJi == GameDatas.MaxGuoDiDengJi)
                {
                    manJiGuoDiShuLiang++;
                }
            }
            rv.Add(4, manJiGuoDiShuLiang >= nextDengJiCanShu.manJiGuoDiShuLiang);
        }
        if (nextDengJiCanShu.riJunLiRun != 0)
        {
            rv.Add(5, GetRiJunCunLiRun() >= nextDengJiCanShu.riJunLiRun);
        }
        return rv;
    }

    /// <summary>
    /// Mean of every stored daily profit, not only the last week; 0 when none are stored.
    /// </summary>
    public static double GetRiJunCunLiRun()
    {
        double rv = 0;
        if (GameDatas.riLiRuns.Count > 0)
        {
            double zongJiRun = 0;
            foreach (var item in GameDatas.riLiRuns)
            {
                zongJiRun += item;
            }
            rv = zongJiRun / GameDatas.riLiRuns.Count;
        }
        return rv;
    }

    /// <summary>
    /// 点铺buff
    /// </summary>
    private static void DoDianPuBuffCheck()
    {
        List<enDianPuBuff> delBuffs = new List<enDianPuBuff>();
        foreach (var item in GameDatas.dianPuBuffs)
        {
            // Each buff value is its start day, and it is removed once the days since then reach
            // the duration in dianPuBuffDatas; removal happens after the loop.
            var chiXuTianShu = GameDatas.dianPuBuffDatas[item.Key];
            if((GameDatas.GetCurrentDateDay() - item.Value).Days >= chiXuTianShu)
            {
                delBuffs.Add(item.Key);
            }
        }
        foreach (var item in delBuffs)
        {
            GameDatas.dianPuBuffs.Remove(item);
        }
        if (delBuffs.Count > 0)
        {
            GameDatas.SaveDianPuBuff();
        }
        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();
    }
    /// <summary>
    /// 每周五检查酱料领取状态
    /// </summary>
    private static void DoJiangLiaoCheck()
    {
        // Only items with a level other than 0 become claimable on the configured weekday.
        if (GameDatas.GetCurrentDateDay().DayOfWeek == GameDatas.lingQuJiangLiaoRenQiShiJian)
        {
            foreach (var item in GameDatas.jiangLiaoDatas)
            {
                if (item.Value.dengJi != 0)
                {
                    item.Value.isLingQuZhuangTai = true;
                }
            }
            GameDatas.SaveJiangLiao();
        }
    }
    /// <summary>
    /// 检查店铺升级
    /// </summary>
    private static void DoDianPuShengJi()
    {
        // Levels up once per call, only when every returned condition is true.
        var tongGuoTiaoJianDict = CheckShengJiTiaoJians();
        if (tongGuoTiaoJianDict == null)
        {
            return;
        }
        foreach (var item in tongGuoTiaoJianDict)
        {
            if (!item.Value)
            {
                return;
            }
        }

        GameDatas.dianPuDengJi++;
        GameDatas.SaveDianPuDengJi();
        // The expired-ingredient check runs when this panel is closed; DoOneDayOver skips its own
        // check on a level-up day so the two panels do not open together.
        GameManager.gameManagerInsta.selectPanel.ShowPanel("恭喜晋升【Lv" + GameDatas.dianPuDengJi + GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].dengJiString + "】，店铺各项基本数据得到提升！", "确  定", (index) =>
        {
            if(GameDatas.dianPuDengJi == 2)
            {
                DialogController.ShowPingLun("APP_STORE_ID", null);
            }
            DoCheckGuoQiShiCai();
        }, false);
        GameManager.gameManagerInsta.mainUIPanel.RefreshDianPuDengJi();
        GameManager.gameManagerInsta.mainUIPanel.RefreshSuoFlg();
        GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText();

        // A snapshot of level, date, balance, renQi and a copy of the records is stored by level
        // and then uploaded; isUpload starts false.
        var upLoadData = new DianPuShengJiJiLuData();
        upLoadData.dianPuDengJi = GameDatas.dianPuDengJi;
        upLoadData.jingShengShiJian = GameDatas.GetCurrentDateDay();
        upLoadData.currentDianPuZiJin = (long)GameDatas.roleJiaMiData.ziJin;
        upLoadData.currentDianPuRenQi = GameDatas.roleJiaMiData.renQi;
        upLoadData.isUpload = false;
        upLoadData.dianPuYingYeJiLuData.CopyJiLuData(GameDatas.dianPuYingYeJiLuData);
        GameDatas.dianPuShengJiJiLuDatas.Add(GameDatas.dianPuDengJi, upLoadData);
        GameDatas.SaveDianPuShengJiJiLu();
        WebManager.UploadPaiHangData(upLoadData);
    }

    /// <summary>
    /// Slot 0 adds up the times and slot 1 keeps the largest; the key must exist, which
    /// DoOneDayOver ensures by creating {0, 0} for every enum value.
    /// </summary>
    public static void DoJiXiaoKaoHe(enJiXiaoKaoHe jiXiaoKaoHe, double shiJian)
    {
        GameDatas.jiXiaoDatas[jiXiaoKaoHe][0] += shiJian;
        if(shiJian > GameDatas.jiXiaoDatas[jiXiaoKaoHe][1])
        {
            GameDatas.jiXiaoDatas[jiXiaoKaoHe][1] = shiJian;
        }
        GameDatas.SaveJiXiaoKaoHeDatas();
    }

    public static double GetRenQiXuanChuanXiaoGuo(int renQi)
    {
        // Grows with the log of renQi: 0.1*(log2(3 + r/5000) - log2 3); r = 15000 gives 0.1, and r
        // = 0 gives 0.
        return (Math.Log(3 + renQi / 5000f, 2) - Math.Log(3, 2))*0.1f;
    }

    private static void CheckMingRenGuangLin()
    {
        // Events are queued only before opening, on the stored visit date; they add both
        // MingRenGuangLin and MaxPaiDui to the pending list.
        if(GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe)
        {
            return;
        }
        if (GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.weiShangLaiBa))
        {
            if (GameDatas.dianPuBuffs[enDianPuBuff.weiShangLaiBa] == GameDatas.GetCurrentDateDay())
            {
                GameDatas.suiJiShiJianList.Add(enSuiJiShiJianType.MingRenGuangLin);
                GameDatas.suiJiShiJianList.Add(enSuiJiShiJianType.MaxPaiDui);
                GameDatas.SaveSuiJiShiJian();
                GameManager.gameManagerInsta.mainUIPanel.RefreshSuiJiShiJian();
            }
        }
    }

    private static void CheckJiaSu()
    {
        // Counts down one day per day end; when it reaches 0 the speed-up switches off.
        if (GameDatas.jiaSuShengYuTianShu > 0)
        {
            GameDatas.jiaSuShengYuTianShu--;
        }
        if (GameDatas.jiaSuShengYuTianShu == 0 && GameDatas.isJiaSu)
        {
            GameDatas.isJiaSu = false;
            GameManager.gameManagerInsta.mainUIPanel.RefreshJiaSu();
        }
        GameDatas.SaveJiaSuData();
    }

    /// <summary>
    /// Closes a day after costs are paid. The date moves forward first, so every later check sees
    /// the new day. Then the daily records are reset, timed effects are expired, a level-up is
    /// tried, and the next day's arrivals are generated last so they see the updated buffs, level
    /// and boosts.
    /// </summary>
    public static void DoOneDayOver()
    {
        GameDatas.currentDateTime = GameDatas.GetCurrentDateDay().AddDays(1);
        GameDatas.SaveGameDateTime();
        GameDatas.huoGuoDianStatus = enHuoGuoDianStatus.DaiYingYe;
        GameDatas.SaveHuoGuoDianStatus();
        GameManager.gameManagerInsta.mainUIPanel.RefreshGameTimeText();

        // Deletes sales keys from two days before the new date backwards until a day has no key,
        // keeping the new day and the day before.
        var ksDt = GameDatas.currentDateTime.AddDays(-2);
        while (true)
        {
            var kDt = GetGameDateTimeString(ksDt);
            if (GameDatas.riCaiPinXiaoLiangs.ContainsKey(kDt))
            {
                GameDatas.riCaiPinXiaoLiangs.Remove(kDt);
                ksDt = ksDt.AddDays(-1);
            }
            else
            {
                break;
            }
        }
        GameDatas.SaveRiCaiPinXiaoLiangs();

        GameDatas.dianPuJinRiData = new DianPuJinRiData();
        GameDatas.SaveJinRiYingYeShuJu();


        // Performance data is rebuilt with {0, 0} for every enum value so DoJiXiaoKaoHe can index
        // any key.
        GameDatas.jiXiaoDatas.Clear();
        foreach (var tmpXiaoKaoHe in Enum.GetValues(typeof(enJiXiaoKaoHe)))
        {
            GameDatas.jiXiaoDatas.Add((enJiXiaoKaoHe)tmpXiaoKaoHe, new List<double>() { 0, 0 });
        }
        GameDatas.SaveJiXiaoKaoHeDatas();

        foreach (var item in GameDatas.chuShis)
        {
            item.jinRiChuCai = 0;
        }
        GameDatas.SaveChuShiDatas();

        //广告增益状态检查
        CheckAdStatus();
        //增座、扩张按钮状态检查
        CheckAddButtonStatus();
        //更新贷款数据
        UpdateDaiKuan();
        //检查连锁加盟店
        DoCheckLianSuoJiaMeng();
        //检查店铺buff
        DoDianPuBuffCheck();
        //检查酱料
        DoJiangLiaoCheck();
        //检查店铺升级
        int dengJi = GameDatas.dianPuDengJi;
        // The level before the attempt is kept so the expired-ingredient check below runs only
        // when no level-up panel will run it.
        DoDianPuShengJi();
        //检查过期食材，晋升当天由晋升提示的按钮检查
        if (dengJi == GameDatas.dianPuDengJi)
        {
            DoCheckGuoQiShiCai();
        }
        //检查加速
        CheckJiaSu();
        // The weekly developer-funds event is skipped at the top level.
        if (GameDatas.dianPuDengJi != GameDatas.dianPuDengJiDatas.Count)
        {
            if (GameDatas.GetCurrentDateDay().DayOfWeek == GameDatas.KaiFaZheZiJinShiJian)
            {
                GameDatas.suiJiShiJianList.Add(enSuiJiShiJianType.KaiFaZheZiJin);
                GameDatas.SaveSuiJiShiJian();
                GameManager.gameManagerInsta.mainUIPanel.RefreshSuiJiShiJian();
            }
        }
        CheckMingRenGuangLin();

        // Arrivals are generated after the buff, ad and level checks, because InitNewDayGuKe reads
        // all of them.
        InitNewDayGuKe();
        GameManager.gameManagerInsta.caiGouJiHuaPanel.ShowPanel();
        GameManager.gameManagerInsta.ShowPromptText("支付成功，你可以开始新的一天营业了", false);
        GameManager.gameManagerInsta.RefreshKeYongFlg();
        GameManager.gameManagerInsta.mainUIPanel.RefreshAddButton();
        GameManager.gameManagerInsta.mainUIPanel.RefreshWeiXinZiJinButton();
        GameManager.gameManagerInsta.mainUIPanel.RefreshJiangLiaoKeYongFlg();
    }
}
