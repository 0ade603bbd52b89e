/*
 * Byte-backed states, each with a DescriptionAttribute label; NULL is value 0 and so the default.
 */
using System.ComponentModel;

//房产状态
public enum enFangChanZhuangTai : byte
{
    [Description("未租用")]
    NULL,
    [Description("租用")]
    ZuYong,
    [Description("自有")]
    ZiYou,
}
