/*
 * Random event kinds stored as bytes, most tagged with a Chinese Description naming the event:
 * favourite dish, WeChat follow reward code, dish improvement streaks, diner-count milestones,
 * celebrity visits and a full queue.
 */
using System.ComponentModel;

public enum enSuiJiShiJianType : byte
{
    [Description("最爱点的菜品事件")]
    ZuiAiCaiPin,
    [Description("关注微信奖励兑换码")]
    WeiXinZiJin,
    /// <summary>
    /// Unlike their neighbours, these two members carry no Description attribute.
    /// </summary>
    KaiFaZheZiJin,
    GuoQiShiCai,
    [Description("连续改良菜品失败事件")]
    LianXuGaiLiangShiBai,
    [Description("低概率改良菜品成功事件")]
    DiGaiLvGaiLiangChengGong,
    [Description("高概率改良菜品失败事件")]
    GaoGaiLvGaiLiangShiBai,
    /// <summary>
    /// Daily diner milestones of 100, 200, 300, 500, 700, 1000, 1500 and 2000 take values 7 through
    /// 14.
    /// </summary>
    [Description("日用餐顾客数超过100事件")]
    YongCanGuKe100,
    [Description("日用餐顾客数超过200事件")]
    YongCanGuKe200,
    [Description("日用餐顾客数超过300事件")]
    YongCanGuKe300,
    [Description("日用餐顾客数超过500事件")]
    YongCanGuKe500,
    [Description("日用餐顾客数超过700事件")]
    YongCanGuKe700,
    [Description("日用餐顾客数超过1000事件")]
    YongCanGuKe1000,
    [Description("日用餐顾客数超过1500事件")]
    YongCanGuKe1500,
    [Description("日用餐顾客数超过2000事件")]
    YongCanGuKe2000,
    [Description("名人光临事件")]
    MingRenGuangLin,
    [Description("最大化排队事件")]
    MaxPaiDui,
}
