/// <summary>
/// A new table starts at Null, the default value 0.
/// </summary>
public enum enZhuoZiStatus : byte
{
    Null, // 没人

    /// <summary>
    /// Service states are listed in the order a table passes through them.
    /// </summary>
    DianCan, // 点餐
    ChuCai, // 出菜
    YongCan, // 用餐
    ShouKuan, // 收款
    QingJie, // 清洁
}
