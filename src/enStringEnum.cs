/// <summary>
/// Byte-backed enum of 27 string keys valued 0 to 26 in declaration order; inserting or reordering
/// members changes the number every later key carries.
/// </summary>
public enum enStringEnum : byte
{
    GameName,
    LevelPrompt,
    GuanKaTitle,
    MuBiaoTuXing,
    GongXiGuoGuan,
    GuoGuanYongShi,
    XiaYiGuan,
    FanHui,
    ChongXinTiaoZhan,
    ChongZhi,
    TiShiTitleText,
    TiShiNeiRongText,
    ButtonQueRenText,
    ButtonQuXiao,
    NoUserRewardText,
    NoRewardVedioAdText,
    WanFaTitleText,
    YouXiWanFaTitleText,
    WanFaNeiRongText,
    DianJiText,
    WoDongLeText,
    DianJiGeZiText, 
    DianJiCengText,
    StartTiShiText,
    StartButtonText,
    DiJiCengText,
    TiShiZhongText
} 
