//添加按钮状态
public enum enAddButtonStatus : byte
{
    NULL,
    AddZhuoZi, // 添加桌子
    KuoZuMianJi, // 扩租面积
}
