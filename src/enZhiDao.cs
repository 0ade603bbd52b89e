//指导信
public enum enZhiDao : byte
{
    /// <summary>
    /// Each guide step is a byte numbered from 0 in declaration order.
    /// </summary>
    DianJiGuanLi,
    DianJiChuShi,
    DianJiZhaoPinChuShi,
    DianJiQueDingZhaoPinChuShi,
    CloseChuShi,
    DianJiFuWuYuan,
    DianJiZhaoPinFuWuYuan,
    DianJiQueDingZhaoPinFuWuYuan,
    DianJiXuanChuan,
    DianJiPaiSongChuanDan,
    QueDingXuanChuan,
    DianJiCaiGou,
    DianJiZhiNengCaiGou,
    DianJiLiJiZhiXing,
    DianJiYingYe,
    QueDingYingYe,
    DianJiDengJi,
    GuanBiDengJi,
    DianJiYingYe2,
    DianJiDaYang,
    ZhiFuFeiYong,

    /// <summary>
    /// End comes after the last step, so its value, 21, equals the number of steps.
    /// </summary>
    End,
}
