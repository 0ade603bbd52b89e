//绩效考核
public enum enJiXiaoKaoHe : byte
{
    DianCan, // 点餐
    ChuCai, // 出菜
    QingJie, // 清洁
}
