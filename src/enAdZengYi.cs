/*
 * Lists the boosts a rewarded ad starts in OnAdZengYiClick, each with a Description text.
 */
using System.ComponentModel;

//广告增益
public enum enAdZengYi : byte
{
    [Description("排队人数上限和排队时间上限×1.3")]
    AddPaiDuiShiJianShangXian,
    [Description("用餐效率×2")]
    AddYongCanXiaoLv,
    [Description("菜品营业额×1.2")]
    WangHongDianBangDingCaiZuoYeJiGaoDaoShangYeYouXiao,
}
