/*
 * Models one chef whose star level follows the lifetime dish count against a GameDatas threshold
 * table. The chef's time per dish follows that star and the CaiPinChuLiJiaXiao tech level. Star
 * and time are cached fields, so RefreshChuShiXingJi has to run after yiChuCaiCiShu changes for
 * the getters to reflect it. nextChuCaiDateTime holds when the chef is next free: DoChuCai chains
 * new dishes onto it, and GetCurrentChuCaiShiJian reports how long a new dish would take.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 厨师实体类
/// </summary>
public class ChuShi {

    public string chuShiName;

    public double baseChuCaiSuDu;

    public DateTime nextChuCaiDateTime = DateTime.MinValue;

    public int jinRiChuCai;

    private string yiChuCaiCiShu_ = string.Empty;
    public int yiChuCaiCiShu {
        get {
            if (yiChuCaiCiShu_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(yiChuCaiCiShu_));
            }
        }
        set {
            yiChuCaiCiShu_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    public int GetXinZi() {
        // Pay doubles per star: star 3 gives 2³ × 100 = 800.
        return (int)(Math.Pow(2, GetChuShiXingJi()) * 100);
    }

    private int chuShiXingJi;

    private double chuCaiSuDu;

    /// <summary>
    /// 出菜速度（秒/次）
    /// </summary>
    public double GetChuCaiSuDu() {
        return chuCaiSuDu;
    }

    public int GetChuShiXingJi() {
        return chuShiXingJi;
    }

    public void RefreshChuShiXingJi() {
        chuShiXingJi = 0;
        // Walks the thresholds upward and stops at the first one not reached, so the star is the
        // highest consecutive level met.
        for (int i = 0; i <= GameDatas.MaxXingJi; i++) {
            if (yiChuCaiCiShu >= GetXingJiChuCaiCiShu(i)) {
                chuShiXingJi = i;
            } else {
                break;
            }
        }
        RefreshChuCaiSuDu();
    }

    /// <summary>
    /// 刷新出菜速度
    /// </summary>
    public void RefreshChuCaiSuDu() {
        // Example: base 10 at star 2 gives 10 × 0.9² = 8.1, and a tech bonus of 20 scales it by
        // 100/120 to 6.75. The result is floored at 0.01 and rounded to two places.
        chuCaiSuDu = baseChuCaiSuDu * Math.Pow(0.9f, GetChuShiXingJi());
        // 科技
        int level = 0;
        if (GameDatas.keJis.ContainsKey(enKeJiType.CaiPinChuLiJiaXiao)) {
            level = GameDatas.keJis[enKeJiType.CaiPinChuLiJiaXiao];
        }
        if (level != 0) {
            chuCaiSuDu *= 100f / (100f + GameDatas.keJiDatas[level].jiHuoZengJiaXiaoLv[enKeJiType.CaiPinChuLiJiaXiao]);
        }
        // 科技完成
        if (chuCaiSuDu < 0.01f) {
            chuCaiSuDu = 0.01f;
        }
        chuCaiSuDu = Math.Round(chuCaiSuDu, 2);
    }

    public int GetXingJiChuCaiCiShu(int xingJi) {
        if (xingJi >= GameDatas.XingJiGongZuoCiShus.Count) {
            // A star past the bound checked here gets int.MaxValue, a threshold no count can
            // reach.
            return int.MaxValue;
        }
        return GameDatas.XingJiChuCaiCiShus[xingJi];
    }

    /// <summary>
    /// 获取升级经验条
    /// </summary>
    public List<int> GetShengJiJingYan() {
        int xingJi = GetChuShiXingJi();
        if (xingJi == GameDatas.MaxXingJi) {
            return null;
        }
        // Returns [progress into the current star, span to the next star], or null at the top
        // star.
        int currentJingYan = yiChuCaiCiShu - GetXingJiChuCaiCiShu(xingJi);
        int needJingYan = GetXingJiChuCaiCiShu(xingJi + 1) - GetXingJiChuCaiCiShu(xingJi);
        List<int> list = new List<int>();
        list.Add(currentJingYan);
        list.Add(needJingYan);
        return list;
    }

    public double GetCurrentChuCaiShiJian(int caiPinId) {
        // A dish rated above the chef's star yields double.MaxValue, so this chef compares as
        // slowest.
        if (GameDatas.caiPinDatas[caiPinId].caiPinJiBie > GetChuShiXingJi()) {
            return double.MaxValue;
        }
        double currentChuCaiShiJian = GetChuCaiSuDu();
        if (GameDatas.currentDateTime_YuanGong >= nextChuCaiDateTime) {
            return currentChuCaiShiJian;
        } else {
            // A busy chef adds the minutes left until free to one dish's time.
            return currentChuCaiShiJian + (nextChuCaiDateTime - GameDatas.currentDateTime_YuanGong).TotalMinutes;
        }
    }

    /// <summary>
    /// 厨师出菜
    /// </summary>
    public void DoChuCai() {
        double chuCaiSuDu = GetChuCaiSuDu();
        if (GameDatas.currentDateTime_YuanGong >= nextChuCaiDateTime) {
            // An idle chef starts from currentDateTime_YuanGong; a busy one queues the dish after
            // the current end time, with the time per dish added as minutes.
            nextChuCaiDateTime = GameDatas.currentDateTime_YuanGong.AddMinutes(chuCaiSuDu);
        } else {
            nextChuCaiDateTime = nextChuCaiDateTime.AddMinutes(chuCaiSuDu);
        }
        jinRiChuCai++;
    }

    /// <summary>
    /// 小红点显示
    /// </summary>
    public bool IsShowKeYong() {
        // 判断升级经验
        if (GetChuShiXingJi() < GameDatas.MaxXingJi) {
            List<int> chuShiJingYan = GetShengJiJingYan();
            // chuShiJingYan[1] − chuShiJingYan[0] is the experience still missing; the dot shows
            // when the pool of assignable experience covers it.
            if (GameDatas.roleJiaMiData.keFenPeiChuShiJingYan >= chuShiJingYan[1] - chuShiJingYan[0]) {
                return true;
            }    
        }
        return false;
    }
}
