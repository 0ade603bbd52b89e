/*
 * Models one waiter whose star follows the lifetime work count against a GameDatas threshold
 * table, with pay, order-taking time and cleaning time derived from that star. Unlike the chef's,
 * the waiter's time multiplier also counts fractional progress toward the next star. Order-taking
 * and cleaning share one nextKongXianDateTime, so both tasks queue on a single timeline. Each
 * completed task advances the count, refreshes the star and saves the waiter data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FuWuYuan {

    public string fuWuYuanName;

    public double baseDianCanSuDu;

    public double baseQingJieSuDu;

    private string gongZuoCiShu_ = string.Empty;
    public int gongZuoCiShu {
        get {
            if (gongZuoCiShu_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(gongZuoCiShu_));
            }
        }
        set {
            gongZuoCiShu_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    private int fuWuYuanXingJi;

    public int GetXinZi() {
        // Pay rises by 20 per star: star 3 gives 160.
        return 100 + GetFuWuYuanXingJi() * 20;
    }

    public double GetDianCanXiaoLv() {
        double dianCanXiaoLv = baseDianCanSuDu * GetXingJiShuZhiBiLi();
        // 科技
        int level = 0;
        if (GameDatas.keJis.ContainsKey(enKeJiType.DianCanJiaSu)) {
            level = GameDatas.keJis[enKeJiType.DianCanJiaSu];
        }
        if (level != 0) {
            // A tech bonus of 20 scales the time by 100/120; the result is floored at 0.1 and
            // rounded to two places.
            dianCanXiaoLv *= 100f / (100f + GameDatas.keJiDatas[level].jiHuoZengJiaXiaoLv[enKeJiType.DianCanJiaSu]);
        }
        // 科技完成
        if (dianCanXiaoLv < 0.1f) {
            dianCanXiaoLv = 0.1f;
        }
        return Math.Round(dianCanXiaoLv, 2);
    }

    public double GetQingJieXiaoLv() {
        double qingJieXiaoLv = baseQingJieSuDu * GetXingJiShuZhiBiLi();
        // 科技
        int level = 0;
        if (GameDatas.keJis.ContainsKey(enKeJiType.QingJieJiaXiao)) {
            level = GameDatas.keJis[enKeJiType.QingJieJiaXiao];
        }
        if (level != 0) {
            qingJieXiaoLv *= 100f / (100f + GameDatas.keJiDatas[level].jiHuoZengJiaXiaoLv[enKeJiType.QingJieJiaXiao]);
        }
        // 科技完成
        if (qingJieXiaoLv < 0.1f) {
            qingJieXiaoLv = 0.1f;
        }
        return Math.Round(qingJieXiaoLv, 2);
    }

    private double GetXingJiShuZhiBiLi() {
        int xingJi = GetFuWuYuanXingJi();
        double jindu = xingJi;
        if (xingJi != GameDatas.MaxXingJi) {
            List<int> shengJiJingYans = GetShengJiJingYan();
            // Adds fractional progress: star 2 with 30 of 60 needed gives 2.5 and a multiplier of
            // 0.9^2.5 ≈ 0.77. The top star skips this because GetShengJiJingYan returns null
            // there.
            jindu = jindu + (double)shengJiJingYans[0] / shengJiJingYans[1];
        }
        return Math.Pow(0.9f, jindu);
    }

    public int GetFuWuYuanXingJi() {
        return fuWuYuanXingJi;
    }

    public void RefreshFuWuYuanXingJi() {
        // Keeps the highest consecutive threshold reached; the loop stops at the first one missed.
        for (int i = 0; i <= GameDatas.MaxXingJi; i++) {
            if (gongZuoCiShu >= GetXingJiGongZuoCiShu(i)) {
                fuWuYuanXingJi = i;
            } else {
                break;
            }
        }
    }

    /// <summary>
    /// 获取升级经验条
    /// </summary>
    public List<int> GetShengJiJingYan() {
        int xingJi = GetFuWuYuanXingJi();
        if (xingJi == GameDatas.MaxXingJi) {
            return null;
        }
        int currentJingYan = gongZuoCiShu - GetXingJiGongZuoCiShu(xingJi);
        int needJingYan = GetXingJiGongZuoCiShu(xingJi + 1) - GetXingJiGongZuoCiShu(xingJi);
        List<int> list = new List<int>();
        list.Add(currentJingYan);
        list.Add(needJingYan);
        return list;
    }

    public int GetXingJiGongZuoCiShu(int xingJi) {
        if (xingJi >= GameDatas.XingJiGongZuoCiShus.Count) {
            // A star beyond the table gets int.MaxValue, which no count reaches, so the loop in
            // RefreshFuWuYuanXingJi stops there.
            return int.MaxValue;
        }
        return GameDatas.XingJiGongZuoCiShus[xingJi];
    }

    /// <summary>
    /// Busy-until time shared by both tasks; MinValue means the waiter starts idle.
    /// </summary>
    public System.DateTime nextKongXianDateTime = System.DateTime.MinValue;

    public double GetCurrentDianCanShiJian() {
        double currentDianCanShiJian = GetDianCanXiaoLv();
        if (GameDatas.currentDateTime_YuanGong >= nextKongXianDateTime) {
            return currentDianCanShiJian;
        } else {
            // A busy waiter adds the minutes left until free to one task's time.
            return currentDianCanShiJian + (nextKongXianDateTime - GameDatas.currentDateTime_YuanGong).TotalMinutes;
        }
    }

    public double GetCurrentQingJieShiJian() {
        double currentQingJieShiJian = GetQingJieXiaoLv();
        if (GameDatas.currentDateTime_YuanGong >= nextKongXianDateTime) {
            return currentQingJieShiJian;
        } else {
            return currentQingJieShiJian + (nextKongXianDateTime - GameDatas.currentDateTime_YuanGong).TotalMinutes;
        }
    }

    public void DoDianCan() {
        double dianCanXiaoLv = GetDianCanXiaoLv();
        if (GameDatas.currentDateTime_YuanGong >= nextKongXianDateTime) {
            // An idle waiter starts now; a busy one chains the task after the current end time.
            nextKongXianDateTime = GameDatas.currentDateTime_YuanGong.AddMinutes(dianCanXiaoLv);            
        } else {
            nextKongXianDateTime = nextKongXianDateTime.AddMinutes(dianCanXiaoLv);
        }
        gongZuoCiShu++;
        RefreshFuWuYuanXingJi();
        // Every task writes the waiter data at once, so each call costs a save.
        GameDatas.SaveFuWuYuanDatas();
    }    
    
    public void DoQingJie() {
        double qingJieXiaoLv = GetQingJieXiaoLv();
        if (GameDatas.currentDateTime_YuanGong >= nextKongXianDateTime) {
            nextKongXianDateTime = GameDatas.currentDateTime_YuanGong.AddMinutes(qingJieXiaoLv);            
        } else {
            nextKongXianDateTime = nextKongXianDateTime.AddMinutes(qingJieXiaoLv);
        }
        gongZuoCiShu++;
        RefreshFuWuYuanXingJi();
        GameDatas.SaveFuWuYuanDatas();
    }
}
