/*
 * Describes one shop property with its id, state and encrypted costs. It derives the property's
 * display name and franchise investment price, and checks whether that investment is both open and
 * affordable.
 */
using System;

/// <summary>
/// 餐厅的地产
/// </summary>
public class FangChanData {
    /// <summary>
    /// 房产编号
    /// </summary>
    public int fangChanId;

    private string zhuangXiuHuaFei_ = string.Empty;
    /// <summary>
    /// 装修花费
    /// </summary>
    public double zhuangXiuHuaFei {
        get {
            if (zhuangXiuHuaFei_ == string.Empty) {
                return 0;
            } else {
                return double.Parse(CommonDefine.DeCrypt(zhuangXiuHuaFei_));
            }
        }
        set {
            // Stored with the double's ToString and read back with double.Parse, both in the
            // current culture.
            zhuangXiuHuaFei_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    public int gouMaiHouAddLianSuoDian;

    public double lianSuoDianShouYiBiLi;

    private string riZuJin_ = string.Empty;
    public double riZuJin {
        get {
            if (riZuJin_ == string.Empty) {
                return 0;
            } else {
                return double.Parse(CommonDefine.DeCrypt(riZuJin_));
            }
        }
        set {
            riZuJin_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    private string guaPaiJiaGe_ = String.Empty;
    /// <summary>
    /// 挂牌价格
    /// </summary>
    public double guaPaiJiaGe {
        get {
            if (guaPaiJiaGe_ == string.Empty) {
                return 0;
            } else {
                return double.Parse(CommonDefine.DeCrypt(guaPaiJiaGe_));
            }
        }
        set {
            guaPaiJiaGe_ = CommonDefine.EnCrypt(value.ToString());
        }
    }

    /// <summary>
    /// 房产状态
    /// </summary>
    public enFangChanZhuangTai fangChanZhuangTai;

    public string GetFangChanName() {
        // Ids count from zero while names count from one: id 0 gives "商铺1号".
        return "商铺" + (fangChanId + 1) + "号";
    }

    /// <summary>
    /// 获取连锁加盟投资价格
    /// </summary>
    public double GetLianSuoJiaMengTouZiJinE() {
        // The investment is a tenth of the listing price: 500000 gives 50000.
        return guaPaiJiaGe / 10;
    }

    public bool IsShowTouZiLianSuoKeYong() {
        // Shows only for a property in the ZiYou state, and only when funds cover that investment.
        if (fangChanZhuangTai == enFangChanZhuangTai.ZiYou && GameDatas.roleJiaMiData.ziJin >= GetLianSuoJiaMengTouZiJinE()) {
            return true;
        }
        return false;
    }
}
