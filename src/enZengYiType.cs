/*
 * Serializable bonus kinds: daily customer flow, dining efficiency, queue size cap and queue time
 * cap; NULL, valued 0, means none.
 */
using System.ComponentModel;
[System.Serializable]
public enum enZengYiType : byte
{
    [Description("无")]
    NULL,
    [Description("日客流量")]
    RiKeLiuLiang,
    [Description("用餐效率")]
    YongCanXiaoLv,
    [Description("排队人数上限")]
    PaiDuiRenShuShangXian,
    [Description("排队时间上限")]
    PaiDuiShiJianShangXian,
}
