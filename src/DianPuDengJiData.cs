using UnityEngine;

/// <summary>
/// 餐厅等级数据
/// </summary>
public class DianPuDengJiData {

    public int dengJi;

    public string dengJiString;

    /// <summary>
    /// 解锁菜品数量
    /// </summary>
    public int needJieSuoCaiPinShuLiang;

    /// <summary>
    /// 需要的菜品最大等级
    /// </summary>
    public int needMaxCaiPinDengJi;

    /// <summary>
    /// 需要菜品最大等级数量
    /// </summary>
    public int maxCaiPinDengJiShuLiang;

    /// <summary>
    /// 餐厅桌子数量
    /// </summary>
    public int dianPuZhuoZiShuLiang;

    /// <summary>
    /// 日均利润
    /// </summary>
    public double riJunLiRun;

    public int lianSuoDianShuLiang;

    public int manJiGuoDiShuLiang;

    public int jiChuKeLiuLiang;

    public int jiChuYongCanXiaoLv;

    public int maxDianCanShuLiang;

    /// <summary>
    /// Base cap on how many customers can queue.
    /// </summary>
    public int jiChuPaiDuiRenShuShangXian;
}
