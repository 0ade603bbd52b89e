/*
 * Byte-backed states, each with a DescriptionAttribute label; DaiYingYe is value 0 and so the
 * default.
 */
using System.ComponentModel;

//火锅店状态
public enum enHuoGuoDianStatus : byte
{
    [Description("待营业")]
    DaiYingYe,
    [Description("营业中")]
    YingYe,
    [Description("待打烊")]
    DaiDaYang,
    [Description("待支付费用")]
    DaiZhiFuFeiYong,
}
