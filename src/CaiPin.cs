/*
 * Models one dish: its ingredient id and quantity, unlock costs, star level and sales, with
 * several numbers kept as encrypted strings through CommonDefine.EnCrypt and DeCrypt. Sale price,
 * improvement odds and improvement cost all derive from the ingredient's purchase price in
 * GameDatas and the star level. Stock comes from a GameDatas table keyed by ingredient id, and
 * daily sales from one keyed by date and then dish id. IsShowKeYongFlg combines these with the
 * player's funds, popularity and chefs to decide whether the dish has an action available.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CaiPin {
    public int caiPinId;

    public string caiPinName;

    public int shiCaiId;

    public int needShuLiang;

    /// <summary>
    /// An empty backing string reads as 0; any assignment stores encrypted decimal text, and the
    /// other encrypted properties follow the same pattern.
    /// </summary>
    private string jieSuoJinE_ = string.Empty;
    public int jieSuoJinE {
        get {
            if (jieSuoJinE_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(jieSuoJinE_));
            }
        }
        set {
            jieSuoJinE_ = CommonDefine.EnCrypt(value.ToString());
        }
    }
    private string jieSuoRenQi_ = string.Empty;
    public int jieSuoRenQi {
        get {
            if (jieSuoRenQi_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(jieSuoRenQi_));
            }
        }
        set {
            jieSuoRenQi_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    public bool isJieSuo;

    public List<int> mingRenGuangLinDengJiList = new List<int>();

    private string caiPinJiBie_ = String.Empty;
    /// <summary>
    /// 菜品几星
    /// </summary>
    public int caiPinJiBie {
        get {
            if (caiPinJiBie_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(caiPinJiBie_));
            }
        }
        set {
            caiPinJiBie_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    public enZengYiType zengYiType;

    public int zengYiValue;

    public int gaiJinXiaoLiang;

    private string zongXiaoLiang_ = string.Empty;
    /// <summary>
    /// 菜品总销量
    /// </summary>
    public int zongXiaoLiang {
        get {
            if (zongXiaoLiang_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(zongXiaoLiang_));
            }
        }
        set {
            zongXiaoLiang_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    private string lianXuGaiJinShiBaiCiShu_ = string.Empty;
    public int lianXuGaiJinShiBaiCiShu {
        get {
            if (lianXuGaiJinShiBaiCiShu_ == string.Empty) {
                return 0;
            } else {
                return int.Parse(CommonDefine.DeCrypt(lianXuGaiJinShiBaiCiShu_));
            }
        }
        set {
            lianXuGaiJinShiBaiCiShu_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    public void InitIsJieSuo() {
        // A dish with no unlock price counts as unlocked, so this must run after jieSuoJinE is
        // loaded.
        isJieSuo = jieSuoJinE == 0;
    }

    public string GetJiBieName() {
        string jiBieName = caiPinName;
        if (caiPinJiBie > 0) {
            // Star 3 on a dish named X gives "3星X"; star 0 keeps the bare name.
            jiBieName = caiPinJiBie + "星" + caiPinName;
        }
        return jiBieName;
    }

    /// <summary>
    /// 菜品的原始售价
    /// </summary>
    private double CaiPinYuanShiShouJia() {
        // needShuLiang is divided by 1000f so the result keeps its fraction: unit price 10 and
        // quantity 500 give 10 × 0.5 × 2 = 10, twice the ingredient cost.
        return GameDatas.shiCaiDatas[shiCaiId].caiGouDanJia * (needShuLiang / 1000f) * 2d;
    }

    public double GetCaiPinShouJia() {
        // Each star adds 10% compounded: a base price of 10 at star 2 sells for 10 × 1.1² = 12.1.
        return CaiPinYuanShiShouJia() * Math.Pow(1.1f, caiPinJiBie);
    }

    /// <summary>
    /// 菜品的利润
    /// </summary>
    public double GetCaiPinLiRun() {
        // Sale price minus ingredient cost; for the example above, 12.1 − 5 = 7.1.
        return GetCaiPinShouJia() - GameDatas.shiCaiDatas[shiCaiId].caiGouDanJia * (needShuLiang / 1000f);
    }

    public int GetCaiPinKuCun() {
        int kucunShuLiang = 0;
        if (GameDatas.shiCaiKuCuns.ContainsKey(shiCaiId)) {
            kucunShuLiang = GameDatas.shiCaiKuCuns[shiCaiId].GetKuCunShuLiang();
        }
        // Integer division gives whole servings: 1200 in stock with 500 per dish gives 2, and a
        // missing stock entry gives 0.
        return kucunShuLiang / needShuLiang;
    }

    public int GetJinRiXiaoShou() {
        int xiaoShou = 0;
        // Sales are looked up by the formatted game-date string, then by dish id; a missing day or
        // dish gives 0.
        string dateTimeS = RoleController.GetGameDateTimeString(GameDatas.GetCurrentDateDay());
        if (GameDatas.riCaiPinXiaoLiangs.ContainsKey(dateTimeS) &&
            GameDatas.riCaiPinXiaoLiangs[dateTimeS].ContainsKey(caiPinId)) {
            xiaoShou = GameDatas.riCaiPinXiaoLiangs[dateTimeS][caiPinId];
        }
        return xiaoShou;
    }

    public int GetZuoRiXiaoShou() {
        int xiaoShou = 0;
        string dateTimeS = RoleController.GetGameDateTimeString(GameDatas.GetCurrentDateDay().AddDays(-1));
        if (GameDatas.riCaiPinXiaoLiangs.ContainsKey(dateTimeS) &&
            GameDatas.riCaiPinXiaoLiangs[dateTimeS].ContainsKey(caiPinId)) {
            xiaoShou = GameDatas.riCaiPinXiaoLiangs[dateTimeS][caiPinId];
        }
        return xiaoShou;
    }

    public double GetGaiJinChengGongLv() {
        // Star 5 is the top, so no further improvement is possible.
        if (caiPinJiBie == 5) {
            return 0;
        }
        double caiPinYuanShiShouJia = CaiPinYuanShiShouJia();
        // Capping the base price at 50 also caps the sales needed for a certain improvement.
        if (caiPinYuanShiShouJia > 50) {
            caiPinYuanShiShouJia = 50;
        }
        // Example: a table value of 100 for the current star and a price of 10 need 1000
        // improvement sales. 500 sales give 0.5, and two prior failures raise that to 0.5 × 1.07²
        // ≈ 0.57; the result never exceeds 1.
        double baiFenBaiXiaoLiang = GameDatas.baiFenBaiGaiLiangCaiPinXiaoLiangs[caiPinJiBie] * caiPinYuanShiShouJia;
        double gaijinLv = gaiJinXiaoLiang / baiFenBaiXiaoLiang;
        gaijinLv = gaijinLv * Math.Pow(1.07f, lianXuGaiJinShiBaiCiShu);
        if (gaijinLv > 1) {
            gaijinLv = 1;
        }
        return gaijinLv;
    }

    public int GetGaiJinHuaFei() {
        double caiPinYuanShiShouJia = CaiPinYuanShiShouJia();
        // Cost grows fivefold per star and uses the uncapped price: base price 10 at star 1 costs
        // 200 × 5 × 10 = 10000.
        return (int)(200 * Mathf.Pow(5f, caiPinJiBie) * caiPinYuanShiShouJia);
    }

    public bool IsShowKeYongFlg() {
        if (isJieSuo) {
            // An unlocked dish signals only when it is below star 5 and improvement is certain
            // (rate exactly 1.0) and affordable. Some chef's star must also be at least one above
            // the dish's current star.
            if (caiPinJiBie < 5 && GetGaiJinChengGongLv() == 1.0d && GameDatas.roleJiaMiData.ziJin >= GetGaiJinHuaFei()) {
                int needChuShiXingJi = caiPinJiBie + 1;
                foreach (ChuShi chuShi in GameDatas.chuShis) {
                    if (chuShi.GetChuShiXingJi() >= needChuShiXingJi) {
                        return true;
                    }
                }
            }
        } else {
            // A locked dish signals once both popularity and funds reach its unlock thresholds.
            if (GameDatas.roleJiaMiData.renQi >= jieSuoRenQi && GameDatas.roleJiaMiData.ziJin >= jieSuoJinE) {
                return true;
            }
        }
        return false;
    }
}
