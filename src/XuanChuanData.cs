/*
 * Describes one promotion entry. Using lastXuanChuanDateTime and GameDatas.GetCurrentDateDay, it
 * answers whether the entry is pending or active, how long its cooldown has left, what a level
 * costs and what effect it gives. huaFei and xinZengGuKeShu are kept encrypted like
 * RoleJiaMiData's fields and read as 0 when unset. IsShowKeYongFlg combines these checks with
 * renQi and ziJin from GameDatas.roleJiaMiData.
 */
using System;
using UnityEngine;

public class XuanChuanData
{
    public enXuanChuanType xuanChuanType;
    public int jieSuoRenQi;
    public int chiXuShiJian;
    public int jianGeShiJian;
    public int sumXuanChuanJiBie;


    private string huaFei_ = string.Empty;
    public int huaFei
    {
        get
        {
            if (huaFei_ == string.Empty)
            {
                return 0;
            }
            return int.Parse(CommonDefine.DeCrypt(huaFei_));
        }
        set
        {
            huaFei_ = CommonDefine.EnCrypt(value.ToString());
        }
    }


    private string xinZengGuKeShu_ = string.Empty;
    public int xinZengGuKeShu
    {
        get
        {
            if (xinZengGuKeShu_ == string.Empty)
            {
                return 0;
            }
            return int.Parse(CommonDefine.DeCrypt(xinZengGuKeShu_));
        }
        set
        {
            xinZengGuKeShu_ = CommonDefine.EnCrypt(value.ToString());
        }
    }


    public System.DateTime lastXuanChuanDateTime;
    public int lastXuanChuanJiBie;


    public bool IsWeiTuoXuanChuanRenWu()
    {
        // True on any day up to lastXuanChuanDateTime plus chiXuShiJian-1 days, including days
        // before it. With chiXuShiJian 3 and a last day D, it holds through D+2.
        return GameDatas.GetCurrentDateDay() <= lastXuanChuanDateTime.AddDays(chiXuShiJian - 1);
    }

    public bool IsXuanChuanShengXiao()
    {
        // Adds the lower bound, so in that example the active window runs from D through D+2.
        return IsWeiTuoXuanChuanRenWu() && GameDatas.GetCurrentDateDay() >= lastXuanChuanDateTime;
    }
    
    public int ShengYuLengQueShiJian()
    {
        // TimeSpan.Days truncates toward zero. An end date already past gives a negative count,
        // which is clamped to 0 below.
        int shengYuTime = (lastXuanChuanDateTime.AddDays(jianGeShiJian) - GameDatas.GetCurrentDateDay()).Days;
        if (shengYuTime < 0)
        {
            shengYuTime = 0;
        }
        return shengYuTime;
    }

    public double GetXuanChuanFeiYong(int xuanChuanJiBie)
    {
        // With huaFei 100 and level 2, the cost is 100 × 2.5² = 625.
        return huaFei * Math.Pow(2.5, xuanChuanJiBie);
    }

    public int GetXuanChuanXiaoGuo(int xuanChuanJiBie, bool zhengShi)
    {
        int xiaoGuo = 0;
        if (xuanChuanType == enXuanChuanType.ShiPinGuangGao)
        {
            // This type ignores both level and renQi and uses half of the current level's
            // jiChuKeLiuLiang, truncated to an int.
            xiaoGuo = (int)(GameDatas.dianPuDengJiDatas[GameDatas.dianPuDengJi].jiChuKeLiuLiang * 0.5f);
        }
        else
        {
            xiaoGuo = (int)(xinZengGuKeShu * Math.Pow(1.5f, xuanChuanJiBie) * (1 + RoleController.GetRenQiXuanChuanXiaoGuo(GameDatas.roleJiaMiData.renQi)));
        }
        // With zhengShi false, the preview value is returned regardless of the window; with
        // zhengShi true, the result is 0 outside the active window.
        if (zhengShi)
        {
            if (IsXuanChuanShengXiao())
            {
                return xiaoGuo;
            }
            else
            {
                return 0;
            }
        }
        else
        {
            return xiaoGuo;
        }
    }

    public bool IsShowKeYongFlg()
    {
        if (GameDatas.roleJiaMiData.renQi < jieSuoRenQi)
        {
            return false;
        }
        // Usable only when no run is pending, the cooldown has ended and ziJin covers huaFei. An
        // unset ziJin reads as -1, so it cannot cover a non-negative huaFei.
        if (!IsWeiTuoXuanChuanRenWu() && 
            ShengYuLengQueShiJian() == 0 &&
            huaFei <= GameDatas.roleJiaMiData.ziJin)
        {
            return true;
        }
        return false;
    }

}
