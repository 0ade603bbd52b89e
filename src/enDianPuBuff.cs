//店铺Buff
public enum enDianPuBuff : byte
{
    JiangDiKeLiu, // 客流量-50%，持续3天
    ZengJiaKeLiu, // 客流量+20%，持续3天
    weiShangLaiBa, // 名人光临，持续1天
    dianPuFanBao, // 排队人数和排队时间上限999，持续1天
}
