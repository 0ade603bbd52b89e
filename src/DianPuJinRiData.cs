using UnityEngine;

/// <summary>
/// 餐厅今日数据
/// </summary>
public class DianPuJinRiData {
    /// <summary>
    /// 今日接待顾客数
    /// </summary>
    public int jinRiJieDaiGuKeShu;

    /// <summary>
    /// 今日用餐顾客数
    /// </summary>
    public int jinRiYongCanGuKeShu;

    /// <summary>
    /// 今日菜品收入
    /// </summary>
    public double jinRiCaiPinShouRu;

    /// <summary>
    /// 今日饮品收入
    /// </summary>
    public int jinRiYinPinShouRu;

    /// <summary>
    /// 今日采购支出
    /// </summary>
    public double jinRiCaiGouZhiChu;
}
