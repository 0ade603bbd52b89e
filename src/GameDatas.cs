/*
 * Holds the game's fixed tuning values, the static tables loaded from text resources, and the live
 * state of one save slot, and moves that state to and from PlayerPrefs. LoadGameDatas fills the
 * static tables from comma-separated resource files. ReadGameDatas then points cunDangId and
 * saveKeys at a slot and calls one Read method per section; most of these reset their field to a
 * default before applying the stored string. Each Save method serializes one section back under
 * its key and calls PlayerPrefs.Save. Stored records use ',' between fields and a CRLF pair
 * between records, and saved fractional numbers use invariant culture. LoadGameDatas must run
 * before ReadGameDatas, because several readers look up the loaded tables by id and throw on an
 * unknown one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Every member is static, so only one save slot can be loaded at a time, and loading another slot
/// overwrites the previous slot's state in place.
/// </summary>
public class GameDatas
{
    /// <summary>
    /// currentCunDangIdKey, UserIdKey, SoundKey and CunDangVersionKey are used without a slot
    /// number, so they belong to the device rather than to any one save slot, and deleting a slot
    /// leaves them in place.
    /// </summary>
    public const string currentCunDangIdKey = "currentCunDangIdKey";
    public const string UserIdKey = "UserIdKey";
    public const string Md5Key = "MD5_KEY_PLACEHOLDER";
    public const string webYanZhengMa = "WEB_VERIFICATION_CODE_PLACEHOLDER";
    public static bool isWebYanZhengMaYouXiao = true;
    public const string qqQunKey = "qqQunKey";
    public const string SoundKey = "SoundKey";
    public static string qqQun = "123456789";

    /// <summary>
    /// When the stored version differs from this value, CheckCunDangVersion returns false once and
    /// then records this value, so raising it makes that method report a mismatch exactly once on
    /// each device.
    /// </summary>
    public const int CunDangVersion = 3;
    public const string CunDangVersionKey = "CunDangVersionKey";

    /// <summary>
    /// Filled by LoadGameDatas and keyed by the first column of each CaiPinDatas line. The per-slot
    /// fields on its entries (unlock flag, level and sales counters) are reset and then overwritten
    /// by ReadCaiPinWanJiaDatas.
    /// </summary>
    public static Dictionary<int, CaiPin> caiPinDatas = new Dictionary<int, CaiPin>();

    public static Dictionary<int, ShiCai> shiCaiDatas = new Dictionary<int, ShiCai>();

    public static Dictionary<enXuanChuanType, XuanChuanData> xuanChuanDatas = new Dictionary<enXuanChuanType, XuanChuanData>();

    public static Dictionary<int, DianPuDengJiData> dianPuDengJiDatas = new Dictionary<int, DianPuDengJiData>();

    /// <summary>
    /// Game time a slot starts with when it has no stored gameDateTimeKey. It is parsed once, with
    /// the current culture, when the class is first used.
    /// </summary>
    public static DateTime StartDateTime = DateTime.Parse("2020/06/01");

    /// <summary>
    /// Has an entry for all seven DayOfWeek values, so a lookup with any DayOfWeek finds a label.
    /// </summary>
    public static Dictionary<DayOfWeek, string> weekStrings = new Dictionary<DayOfWeek, string>()
    {
        { DayOfWeek.Sunday,"周日"},
        { DayOfWeek.Monday, "周一"},
        { DayOfWeek.Tuesday,"周二"},
        { DayOfWeek.Wednesday,"周三"},
        { DayOfWeek.Thursday,"周四"},
        { DayOfWeek.Friday,"周五"},
        { DayOfWeek.Saturday,"周六"},
    };
    public const int XianShiMiao_YouXiFen = 5;

    public const int YongCanJiChuYongShi = 30;

    public const float YongCanXiaoLv_RenQi = 0.05f;

    public const int ZiDongJieZhangTime = 30;

    public const int GuDingZiDongJieZhangTimeZhuoZi = 12;

    public const int MinZiDongJieZhangTime = 1;

    public const int ChuShiZiJin = 20000;

    public const int WeiXinAddZiJin = 30000;
    public const int WeiXinAddKeLiuLiang = 2;

    public const int InitZhuoZiShuLiang = 6;

    public const int KuoJianZhuoZiPaiDuiRenShuShangXian = 3;

    public const int BasePaiDuiShiJianShangXian = 30;

    /// <summary>
    /// Area of one table. KuoZuMianJi (50) divided by this gives 50 / 5 = 10 table slots per
    /// property, which is the figure DoDeleteCunDang multiplies by the property count.
    /// </summary>
    public const int ZhuoZiMianJi = 5;

    /// <summary>
    /// Highest star level. XingJiChuCaiCiShus, XingJiGongZuoCiShus and chuShiXingJiStrings each
    /// hold MaxXingJi + 1 = 6 entries, one for each index from 0 to 5.
    /// </summary>
    public const int MaxXingJi = 5;

    /// <summary>
    /// Eleven weights that add up to 0.9998.
    /// </summary>
    public static List<double> xinChuShiChuCaiSuDuGaiLvs = new List<double>()
    {
        0.0203f,
        0.0610f,
        0.1017f,
        0.1424f,
        0.1831f,
        0.2035f,
        0.1831f,
        0.0814f,
        0.0203f,
        0.0020f,
        0.0010f
    };

    /// <summary>
    /// Relative weights for keys 11 to 22, with a total of 705. LoadGameDatas replaces this
    /// dictionary with a copy in which each weight is divided by that total. For example, key 18
    /// becomes 150 / 705 ≈ 0.213, and all twelve values then sum to 1.
    /// </summary>
    public static Dictionary<int, double> newGuKeTimesBase = new Dictionary<int, double>()
    {
        { 11 ,50  },
        { 12 ,100 },
        { 13 ,80 },
        { 14 ,40 },
        { 15 ,20 },
        { 16 ,30 },
        { 17 ,70 },
        { 18 ,150},
        { 19 ,100},
        { 20 ,50},
        { 21 ,10},
        { 22 ,5},
    };

    public const int ChuShiZiJinShengXing = 12;

    /// <summary>
    /// Six ascending counts, one for each index from 0 to 5. They rise from 0 at index 0 to
    /// 1,200,000 at index 5.
    /// </summary>
    public static List<int> XingJiChuCaiCiShus = new List<int>()
    {
        0,
        4000,
        30000,
        150000,
        500000,
        1200000
    };

    /// <summary>
    /// Six ascending counts laid out the same way as XingJiChuCaiCiShus, rising from 0 to 400,000.
    /// </summary>
    public static List<int> XingJiGongZuoCiShus = new List<int>()
    {
        0,
        1000,
        5000,
        20000,
        100000,
        400000
    };

    /// <summary>
    /// Keys 0 to 4. Each value is eight times the previous one up to key 2 (100 → 800 → 6400) and
    /// four times the previous one after that (6400 → 25600 → 102400).
    /// </summary>
    public static Dictionary<int, int> baiFenBaiGaiLiangCaiPinXiaoLiangs = new Dictionary<int, int>()
    {
        { 0, 100},
        { 1, 800 },
        { 2, 6400 },
        { 3, 25600 },
        { 4, 102400 },
    };

    public static Dictionary<enAddButtonStatus, int> addButtongZhuangTaiChiXuShiJians = new Dictionary<enAddButtonStatus, int>()
    {
        { enAddButtonStatus.AddZhuoZi, 2},
        { enAddButtonStatus.KuoZuMianJi , 5},
    };

    public const int KuoZuMianJi = 50;

    public const float WeiFuFeiYongBiLi = 0.004f;

    public const double ZhouMoGuKeBeiLv = 1.6f;

    /// <summary>
    /// Filled in file order by LoadGameDatas. Index i holds the integer from line i of
    /// KuoJianZhuoZiHuaFeiDatas.
    /// </summary>
    public static List<int> kuoJianZhuoZiHuaFei = new List<int>();

    /// <summary>
    /// Each line of LianSuoDianMingZiDatas is kept as raw text. An empty line, including a trailing
    /// one, becomes an empty name.
    /// </summary>
    public static List<string> lianSuoDianMingZis = new List<string>();

    /// <summary>
    /// Keyed by a counter that LoadGameDatas assigns in file order (0, 1, 2…) rather than by a
    /// value from the file. Id 0 is the property that ReadFangChanDatas sets to ZuYong by default.
    /// </summary>
    public static Dictionary<int, FangChanData> fangChanDatas = new Dictionary<int, FangChanData>();

    /// <summary>
    /// The duration table and the interval table below cover the same three enAdZengYi values.
    /// Every duration is 1 and every interval is 0.
    /// </summary>
    public static Dictionary<enAdZengYi, int> AdZengYiStatusChiXuShiJians = new Dictionary<enAdZengYi, int>()
    {
         { enAdZengYi.AddPaiDuiShiJianShangXian, 1},
         { enAdZengYi.AddYongCanXiaoLv , 1},
         { enAdZengYi.WangHongDianBangDingCaiZuoYeJiGaoDaoShangYeYouXiao, 1},
    };

    public static Dictionary<enAdZengYi, int> AdZengYiStatusJianGeShiJians = new Dictionary<enAdZengYi, int>()
    {
         { enAdZengYi.AddPaiDuiShiJianShangXian, 0},
         { enAdZengYi.AddYongCanXiaoLv , 0},
         { enAdZengYi.WangHongDianBangDingCaiZuoYeJiGaoDaoShangYeYouXiao, 0},
    };

    public const int DaiKuanQiXian = 7;

    public const double DaiKuanLiXi = 0.2f;

    public const double zhaoPinHuaFei = 1000;

    public const int RiLiRunTianShu = 30;

    public static Dictionary<int, string> chuShiXingJiStrings = new Dictionary<int, string>()
    {
        { 0,"学徒" },
        { 1,"初级" },
        { 2,"中级" },
        { 3,"高级" },
        { 4,"技师" },
        { 5,"高级技师" },
    };

    public const float kaiFaZheZiJinLiRunBiLi = 0.2f;

    public const DayOfWeek KaiFaZheZiJinShiJian = DayOfWeek.Wednesday;

    public const double KaiFaZheZiJinJiaBeiGaiLv = 0.1f;

    /// <summary>
    /// Four level labels for each promotion type. The two float tables below also hold exactly four
    /// entries, keyed 0 to 3.
    /// </summary>
    public static Dictionary<enXuanChuanType, List<string>> xuanChuanJiBieStrings = new Dictionary<enXuanChuanType, List<string>>()
    {
        { enXuanChuanType.DiTeGuangGao, new List<string> { "月台灯箱广告",  "车厢内部海报广告",  "大型墙贴广告",  "品牌专列广告"  } },
        { enXuanChuanType.WangHongHeZuo, new List<string> { "50万粉丝网红",  "200万粉丝网红",  "600万粉丝网红",  "2,000万粉丝网红"  } },
        { enXuanChuanType.YingShiZhiRu, new List<string> { "新人网剧投放",  "著名网剧投放",  "一线影视剧投放",  "超一线影视剧投放"  } },
    };

    public static Dictionary<int, float> WangHongHeZuoShuangBeiChuShiJingYanGaiLvs = new Dictionary<int, float>() {
    { 0, 0.3f },
    { 1, 0.5f },
    { 2, 0.7f },
    { 3, 1 },
    };

    public static Dictionary<int, float> YingShiZhiRuShuangBeiRenQiGaiLvs = new Dictionary<int, float>() {
    { 0, 0.3f },
    { 1, 0.5f },
    { 2, 0.7f },
    { 3, 1 },
    };

    /// <summary>
    /// Keyed by the level in the first column of KeJiDatas. Each entry carries one cost and one
    /// gain for each of the four enKeJiType values.
    /// </summary>
    public static Dictionary<int, KeJiData> keJiDatas = new Dictionary<int, KeJiData>();

    public const int KeJiItemDengJiCount = 10;

    public static Dictionary<int, GuoDiData> guoDiDatas = new Dictionary<int, GuoDiData>();
    public const int MaxGuoDiDengJi = 10;

    public const int KaiQiJieZhangJiaSuZhuoZiShuLiang = 15;

    /// <summary>
    /// Kept in file order. Each entry holds a parsed date, a name and a day count.
    /// </summary>
    public static List<JieJiaRiData> jieJiaRiDataList = new List<JieJiaRiData>();

    /// <summary>
    /// Ten ascending amounts, from 5,000 to 8,000,000.
    /// </summary>
    public static List<int> guoQiShiCaiPeiChangJinE = new List<int>()
    {
        5000,
        20000,
        60000,
        150000,
        300000,
        600000,
        1000000,
        2000000,
        4000000,
        8000000,
    };

    public static List<int> kaiFaZheZuiAiCaiPinIdList = new List<int>()
    {
        103200,
        103600,
        103700,
        103900,
        103300,
        100200,
        100700,
        102700,
        101100,
        102600,
    };

    public static Dictionary<enDianPuBuff, int> dianPuBuffDatas = new Dictionary<enDianPuBuff, int>()
    {
        { enDianPuBuff.JiangDiKeLiu, 3},
        { enDianPuBuff.ZengJiaKeLiu, 3},
        { enDianPuBuff.weiShangLaiBa, 1},
        { enDianPuBuff.dianPuFanBao, 1},
    };

    public const string JiangLiDuiHuanMaCode = "HuoGuo1234";

    /// <summary>
    /// Filled from the PingBiCiKu resource. LoadGameDatas always appends a single ',' entry at the
    /// end, and GetPingBiCi scans the list from first entry to last.
    /// </summary>
    public static List<string> pingBiCiList = new List<string>();

    public const string WuGuangGaoTiShiString = "哎呀妈呀，苦逼的程序员在去拉广告赞助的时候掉茅坑了！\r\n\r\n<无赞助商广告可用，请确保手机网络通畅或稍后再试>";

    public static Dictionary<int, YinPinData> yinPinDatas = new Dictionary<int, YinPinData>();
    public const int MaxYinPinDengJi = 10;
    /// <summary>
    /// Holds only the keys 2, 3, 4 and 10. A plain indexer lookup with any other key throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, double> yinPinBaoJiGaiLvs = new Dictionary<int, double>()
    {
        {2, 0.1f},
        { 3 ,0.05f},
        { 4 ,0.02f},
        { 10 ,0.01f},
    };

    public static Dictionary<int, JiangLiaoData> jiangLiaoDatas = new Dictionary<int, JiangLiaoData>();
    public const int MaxJiangLiaoDengJi = 5;
    public const DayOfWeek lingQuJiangLiaoRenQiShiJian = DayOfWeek.Friday;

    /// <summary>
    /// Pairs each YongCanGuKe event type with the count its member name ends in, from 100 up to
    /// 2000.
    /// </summary>
    public static Dictionary<enSuiJiShiJianType, int> yongCanGuKeShuShiJianDatas = new Dictionary<enSuiJiShiJianType, int>()
    {
        { enSuiJiShiJianType.YongCanGuKe100, 100 },
        { enSuiJiShiJianType.YongCanGuKe200, 200 },
        { enSuiJiShiJianType.YongCanGuKe300, 300 },
        { enSuiJiShiJianType.YongCanGuKe500, 500 },
        { enSuiJiShiJianType.YongCanGuKe700, 700 },
        { enSuiJiShiJianType.YongCanGuKe1000, 1000 },
        { enSuiJiShiJianType.YongCanGuKe1500, 1500 },
        { enSuiJiShiJianType.YongCanGuKe2000, 2000 },
    };

    public static List<string> mingXingNames = new List<string>();
    public const int MingXingShiJianAddKeLiuLiang = 2;

    public const int CaiPinShiJianAddKeLiuLiang = 5;

    public const int JiaSuChiXuShiJian = 30;

    public const int KaiFangGuoDiDianPuDengJi = 1;
    public const int KaiFangKeJiDianPuDengJi = 1;
    public const int YinPinDianPuDengJi = 1;
    public const int JiangLiaoDianPuDengJi = 1;
    public const int ShuaiMaiDianPuDengJi = 2;

    /// <summary>
    /// A single builder reused by most Save methods, and once per table by SaveZhuoZiDatas. Each
    /// user clears it before writing, so one save must finish before another starts, or their texts
    /// would mix.
    /// </summary>
    static StringBuilder saveString = new StringBuilder();

    /// <summary>
    /// Slot number, set by ReadGameDatas and DoDeleteCunDang. Apart from the shop name, the
    /// per-slot keys are taken from saveKeys.
    /// </summary>
    public static int cunDangId;

    /// <summary>
    /// Rebuilt by ReadGameDatas and DoDeleteCunDang right after cunDangId is set. Every method that
    /// reads or writes a per-slot key dereferences it, so it must not be null when they run.
    /// </summary>
    public static SaveKyes saveKeys = null;
    public static string dianPuName;
    /// <summary>
    /// True when the slot's isPoChanKey exists at all, whatever value is stored under it.
    /// </summary>
    public static bool isPoChan;

    /// <summary>
    /// Main game clock. ReadGameDateTime_YuanGong copies this value as the default for the staff
    /// clock, so the main clock must be read first.
    /// </summary>
    public static DateTime currentDateTime;

    public static DateTime currentDateTime_YuanGong;

    public static enHuoGuoDianStatus huoGuoDianStatus;

    #region 店铺

    public static int dianPuDengJi;

    #endregion

    #region 资金和热气

    /// <summary>
    /// Created fresh by ReadGameDatas. It holds money, reputation and the distributable chef
    /// experience, and turns money and reputation into strings for storage and back.
    /// </summary>
    public static RoleJiaMiData roleJiaMiData;
    #endregion

    #region 牌队

    /// <summary>
    /// One DateTime per queue entry, stored as comma-separated text and restored in the same list
    /// order.
    /// </summary>
    public static List<DateTime> paiDuiList = new List<DateTime>();

    #endregion

    #region 食材库存
    public static Dictionary<int, KuCunShiCai> shiCaiKuCuns = new Dictionary<int, KuCunShiCai>();

    #endregion

    /// <summary>
    /// Tables keyed by zhuoZiId. The ids must run 0, 1, 2… without gaps, because ReadZhuoZiDatas
    /// stops at the first missing index.
    /// </summary>
    public static Dictionary<int, ZhuoZi> zhuoZis = new Dictionary<int, ZhuoZi>();
    /// <summary>
    /// Integer pairs saved and restored by SaveGuKeTimes and ReadGuKeTimes. When no pairs are
    /// stored, RoleController.InitNewDayGuKe is called instead.
    /// </summary>
    public static Dictionary<int, int> newGuKeTimes = new Dictionary<int, int>();

    public static DianPuJinRiData dianPuJinRiData = null;

    /// <summary>
    /// Keyed by the day text exactly as stored, which is never parsed as a date. The inner map goes
    /// from caiPinId to the amount sold.
    /// </summary>
    public static Dictionary<string, Dictionary<int, int>> riCaiPinXiaoLiangs = new Dictionary<string, Dictionary<int, int>>();

    public static List<ChuShi> chuShis = new List<ChuShi>();

    public static List<FuWuYuan> fuWuYuans = new List<FuWuYuan>();

    #region 广告增益

    public static enAddButtonStatus addButtonStatus;
    public static DateTime addButtonStatusStartShiJian;

    /// <summary>
    /// adZengYis holds only the boosts that were stored. adZengYiLastDateTimes always has every
    /// enAdZengYi value after reading, defaulting to DateTime.MinValue.
    /// </summary>
    public static Dictionary<enAdZengYi, DateTime> adZengYis = new Dictionary<enAdZengYi, DateTime>();
    public static Dictionary<enAdZengYi, DateTime> adZengYiLastDateTimes = new Dictionary<enAdZengYi, DateTime>();
    #endregion

    #region 贷款

    /// <summary>
    /// Keyed by a DateTime, so two loans with the same timestamp cannot both be present, and a
    /// repeated date in the stored text makes ReadDaiKuanDatas throw.
    /// </summary>
    public static Dictionary<DateTime, double> daiKuanDatas = new Dictionary<DateTime, double>();

    #endregion

    public static Dictionary<int, LianSuoJiaMengData> lianSuoJiaMengDatas = new Dictionary<int, LianSuoJiaMengData>();

    public static List<double> riLiRuns = new List<double>();

    public static List<ShuaiMaiData> shuaiMaiDatas = new List<ShuaiMaiData>();

    /// <summary>
    /// Each list holds exactly two numbers: index 0 is labelled money and index 1 is labelled day.
    /// </summary>
    public static Dictionary<enJiXiaoKaoHe, List<double>> jiXiaoDatas = new Dictionary<enJiXiaoKaoHe, List<double>>();

    public static Dictionary<enKeJiType, int> keJis = new Dictionary<enKeJiType, int>();

    public static Dictionary<enSuiJiShiJianType, int> suiJiShiJianAddKeLiuLiangs = new Dictionary<enSuiJiShiJianType, int>();
    public static Dictionary<int, DianPuShengJiJiLuData> dianPuShengJiJiLuDatas = new Dictionary<int, DianPuShengJiJiLuData>();

    public static DianPuYingYeJiLuData dianPuYingYeJiLuData;

    public static List<enSuiJiShiJianType> suiJiShiJianList = new List<enSuiJiShiJianType>();
    /// <summary>
    /// Only stored event types are present after reading. Types with no stored entry are missing
    /// from the dictionary rather than set to a default.
    /// </summary>
    public static Dictionary<enSuiJiShiJianType, DateTime> lastSuiJiShiJianDateTimes = new Dictionary<enSuiJiShiJianType, DateTime>();

    public static Dictionary<enDianPuBuff, DateTime> dianPuBuffs = new Dictionary<enDianPuBuff, DateTime>();


    public static enZhiDao currentZhiDao;

    /// <summary>
    /// Device-wide setting, read from and written to SoundKey with no slot number.
    /// </summary>
    public static bool isSoundOpen;

    /// <summary>
    /// The flag and the remaining day count are saved together by SaveJiaSuData, and are reset to
    /// false and 0 when a slot has neither stored.
    /// </summary>
    public static bool isJiaSu = false;
    public static int jiaSuShengYuTianShu;
    /// <summary>
    /// Holds the value of GetCurrentDateDay at the last SaveLastKuoJianGuangGaoShiJian call, or
    /// DateTime.MinValue when that was never saved.
    /// </summary>
    public static DateTime lastKuoJianGuangGaoShiJian;
    /// <summary>
    /// 获取用户id
    /// </summary>
    /// <param name="cunDangId"></param>
    /// <returns></returns>
    public static string GetUserId(int cunDangId)
    {
        // The hash is built once per device from the current time, its millisecond and a random
        // number, stored under UserIdKey, and reused on every later call. Each call appends the
        // slot number and a fixed 2, so slot 3 gives "<hash>-3-2". All slots on one device share
        // the hash and differ only in this suffix.
        string code = string.Empty;
        if (!PlayerPrefs.HasKey(UserIdKey))
        {
            code = CommonDefine.MD5Code((DateTime.Now.ToString() + ":" + DateTime.Now.Millisecond + ":" + CommonDefine.RandomInt(1, 1000000)));
            PlayerPrefs.SetString(UserIdKey, code);
            PlayerPrefs.Save();
        }
        else {
            code = PlayerPrefs.GetString(UserIdKey);
        }
        code += "-" + cunDangId.ToString();
        code += "-" + 2;
        return code;
    }

    /// <summary>
    /// 获取当前存档id
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentCunDangId()
    {
        // -1 means no slot has ever been chosen on this device. Other values are whatever
        // SaveCurrentCunDangId last stored.
        if (!PlayerPrefs.HasKey(currentCunDangIdKey))
            return -1;
        else
            return PlayerPrefs.GetInt(currentCunDangIdKey);
    }

    /// <summary>
    /// 读取是否启用声音
    /// </summary>
    public static void ReadIsSoundOpen()
    {
        // Sound defaults to on. When the key exists, only a stored 1 keeps it on, and any other
        // stored integer turns it off.
        isSoundOpen = true;
        if (!PlayerPrefs.HasKey(SoundKey))
            return;
        isSoundOpen = PlayerPrefs.GetInt(SoundKey) == 1 ? true : false;
    }

    /// <summary>
    /// 保存是否启用声音
    /// </summary>
    public static void SaveIsSoundOpen()
    {
        PlayerPrefs.SetInt(SoundKey, isSoundOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 保存当前存档id
    /// </summary>
    /// <param name="cunDangId"></param>
    public static void SaveCurrentCunDangId(int cunDangId)
    {
        PlayerPrefs.SetInt(currentCunDangIdKey, cunDangId);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 检查存档版本，如果不同则记录新版本并返回false
    /// </summary>
    public static bool CheckCunDangVersion()
    {
        // A missing key counts as version 0, so a first install returns false and stores
        // CunDangVersion. Later calls return true until the constant changes. The method only
        // records the version and does not remove any slot data itself.
        int lastCunDangVersion = 0;
        if (PlayerPrefs.HasKey(CunDangVersionKey))
        {
            lastCunDangVersion = PlayerPrefs.GetInt(CunDangVersionKey);
        }
        if (lastCunDangVersion != CunDangVersion)
        {
            PlayerPrefs.SetInt(CunDangVersionKey, CunDangVersion);
            PlayerPrefs.Save();
            return false;
        }
        return true;
    }

    /// <summary>
    /// 执行删除存档
    /// </summary>
    /// <param name="cunDangId"></param>
    public static void DoDeleteCunDang(int cunDangId)
    {
        // cunDangId and saveKeys are replaced here, so after this call they refer to the deleted
        // slot instead of the slot that was loaded before.
        GameDatas.cunDangId = cunDangId;
        saveKeys = new SaveKyes();
        PlayerPrefs.DeleteKey(SaveKyes.dianPuNameKey + GameDatas.cunDangId);
        // Table records are removed at indexes 0 to Count × 50 / 5 − 1. For example, four
        // properties give 4 × 50 / 5 = 40 keys. If LoadGameDatas has not filled fangChanDatas, the
        // count is zero and no table record is removed.
        int maxZhuoZiCount = fangChanDatas.Count * GameDatas.KuoZuMianJi / GameDatas.ZhuoZiMianJi;
        for (int i = 0; i < maxZhuoZiCount; i++)
            PlayerPrefs.DeleteKey(saveKeys.zhuoZiDatasKey + "," + i);
        // Deletes one key for each public field of SaveKyes, using that field's value on the new
        // instance, turned into a string, as the key name.
        FieldInfo[] saveFields = typeof(SaveKyes).GetFields();
        foreach (FieldInfo saveField in saveFields)
            PlayerPrefs.DeleteKey(saveField.GetValue(saveKeys).ToString());
        PlayerPrefs.Save();
    }


    /// <summary>
    /// 加载游戏数据
    /// </summary>
    public static void LoadGameDatas()
    {
        #region 调整占座客流基础比重

        // LoadGameDatas must run once before any slot is read. The tables are filled with Add, so
        // a second call throws at the first repeated id, and the list tables would receive every
        // line twice.
        double sumGaiLv = 0;
        foreach (var item in newGuKeTimesBase)
            sumGaiLv += item.Value;
        Dictionary<int, double> newNewGuKeTimesBase = new Dictionary<int, double>();
        foreach (var item in newGuKeTimesBase)
        {
            // Dividing by the total of 705 turns each weight into a share, for example 50 →
            // 0.0709. Running this again divides by a total of 1 and changes nothing.
            newNewGuKeTimesBase.Add(item.Key, item.Value / sumGaiLv);
        }
        // The field is replaced with a new dictionary instead of being edited in place, because a
        // Dictionary cannot be changed while it is being enumerated.
        newGuKeTimesBase = newNewGuKeTimesBase;

        #endregion
        #region 读取菜品种类 

        // Each resource line is split on ',' with no trimming or quoting, so a comma inside a name
        // would shift every later column. Every line, including the last, must be a full record:
        // an empty line makes int.Parse throw FormatException. The other resource readers below
        // follow the same rule.
        string[] allLines = (Resources.Load("GameDatas/CaiPinDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            string[] values = allLines[i].Split(new char[] { ',' });

            CaiPin caiPin = new CaiPin();
            caiPin.caiPinId = int.Parse(values[valuesCount++]);
            caiPin.caiPinName= values[valuesCount++];
            caiPin.jieSuoJinE = int.Parse(values[valuesCount++]);
            caiPin.jieSuoRenQi = int.Parse(values[valuesCount++]);
            caiPin.zengYiType = (enZengYiType)int.Parse(values[valuesCount++]);
            caiPin.zengYiValue = int.Parse(values[valuesCount++]);
            // Every column after the sixth is a level. -1 marks an unused slot and is dropped, so
            // the tail "3,-1,5" gives the list [3, 5]. j only bounds the loop, while valuesCount
            // advances in step with it and does the indexing.
            for (int j = valuesCount; j < values.Length; j++)
            {
                int dengJi = int.Parse(values[valuesCount++]);
                if (dengJi != -1)
                    caiPin.mingRenGuangLinDengJiList.Add(dengJi);
            }
            // Add throws ArgumentException on a repeated caiPinId, so each id may appear on only
            // one line.
            caiPinDatas.Add(caiPin.caiPinId, caiPin);


        }

        #endregion
        #region 读取食材种类

        allLines = (Resources.Load("GameDatas/ShiCaiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            string[] values = allLines[i].Split(new char[] { ',' });

            ShiCai shiCai = new ShiCai();
            shiCai.shiCaiId = int.Parse(values[valuesCount++]);
            shiCai.shiCaiName = values[valuesCount++];
            shiCai.caiGouDanJia = double.Parse(values[valuesCount++]);
            shiCai.baoZhiQi = int.Parse(values[valuesCount++]);
            shiCaiDatas.Add(shiCai.shiCaiId, shiCai);
        }

        #endregion
        #region 读取菜品对应食材

        // This file only sets shiCaiId and needShuLiang on dishes that are already loaded. A dish
        // id missing from CaiPinDatas throws KeyNotFoundException, and a dish listed twice keeps
        // the values from its last line.
        allLines = (Resources.Load("GameDatas/CaiPin_ShiCaiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            string[] values = allLines[i].Split(new char[] { ',' });

            int caiPinId = int.Parse(values[valuesCount++]);
            int shiCaiId = int.Parse(values[valuesCount++]);
            int shuLiang = int.Parse(values[valuesCount++]);

            caiPinDatas[caiPinId].shiCaiId = shiCaiId;
            caiPinDatas[caiPinId].needShuLiang = shuLiang;


        }

        #endregion
        #region 读取餐厅等级数据

        // Thirteen columns, read in the fixed order below and keyed by the first column, the
        // level. A repeated level throws on Add.
        allLines = (Resources.Load("GameDatas/DianPuDengJiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            string[] values = allLines[i].Split(new char[] { ',' });

            DianPuDengJiData dianPuDengJiData = new DianPuDengJiData();
            dianPuDengJiData.dengJi = int.Parse(values[valuesCount++]);
            dianPuDengJiData.dengJiString = values[valuesCount++];
            dianPuDengJiData.needJieSuoCaiPinShuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.needMaxCaiPinDengJi = int.Parse(values[valuesCount++]);
            dianPuDengJiData.maxCaiPinDengJiShuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.dianPuZhuoZiShuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.riJunLiRun = double.Parse(values[valuesCount++]);
            dianPuDengJiData.lianSuoDianShuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.jiChuKeLiuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.jiChuYongCanXiaoLv = int.Parse(values[valuesCount++]);
            dianPuDengJiData.maxDianCanShuLiang = int.Parse(values[valuesCount++]);
            dianPuDengJiData.jiChuPaiDuiRenShuShangXian = int.Parse(values[valuesCount++]);
            dianPuDengJiData.manJiGuoDiShuLiang = int.Parse(values[valuesCount++]);


            dianPuDengJiDatas.Add(dianPuDengJiData.dengJi, dianPuDengJiData);


        }

        #endregion
        #region 读取宣传数据

        // Keyed by the enXuanChuanType number in the first column, so each promotion type may
        // appear on only one line.
        allLines = (Resources.Load("GameDatas/XuanChuanDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            string[] values = allLines[i].Split(new char[] { ',' });

            XuanChuanData xuanChuanData = new XuanChuanData();
            xuanChuanData.xuanChuanType = (enXuanChuanType)int.Parse(values[valuesCount++]);
            xuanChuanData.jieSuoRenQi = int.Parse(values[valuesCount++]);
            xuanChuanData.huaFei = int.Parse(values[valuesCount++]);
            xuanChuanData.chiXuShiJian = int.Parse(values[valuesCount++]);
            xuanChuanData.jianGeShiJian = int.Parse(values[valuesCount++]);
            xuanChuanData.xinZengGuKeShu = int.Parse(values[valuesCount++]);
            xuanChuanData.sumXuanChuanJiBie = int.Parse(values[valuesCount++]);


            xuanChuanDatas.Add(xuanChuanData.xuanChuanType, xuanChuanData);


        }

        #endregion
        #region 读取扩建座位花费数据

        allLines = (Resources.Load("GameDatas/KuoJianZhuoZiHuaFeiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            // Line order matters: the cost on line i ends up at list index i.
            kuoJianZhuoZiHuaFei.Add(int.Parse(allLines[i]));
            
        }

        #endregion
        #region 读取连锁店名字

        allLines = (Resources.Load("GameDatas/LianSuoDianMingZiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            lianSuoDianMingZis.Add(allLines[i]);
        }

        #endregion
        #region 读取房产数据

        allLines = (Resources.Load("GameDatas/FangChanDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        int fangChanId = 0;
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            FangChanData fangChanData = new FangChanData();
            // The id comes from a counter starting at 0, not from the file. Reordering lines
            // therefore renumbers the properties and changes which stored fangChanKey states they
            // receive.
            fangChanData.fangChanId = fangChanId++;
            string[] values = allLines[i].Split(new char[] { ',' });
            fangChanData.zhuangXiuHuaFei = double.Parse(values[valuesCount++]);
            fangChanData.riZuJin = double.Parse(values[valuesCount++]);
            fangChanData.guaPaiJiaGe = double.Parse(values[valuesCount++]);
            fangChanData.gouMaiHouAddLianSuoDian = int.Parse(values[valuesCount++]);
            // The fifth column is a percentage stored as a fraction, so 15 becomes 0.15.
            fangChanData.lianSuoDianShouYiBiLi = double.Parse(values[valuesCount++])/100f;

            fangChanDatas.Add(fangChanData.fangChanId, fangChanData);


        }

        #endregion
        #region 读取科技数据

        allLines = (Resources.Load("GameDatas/KeJiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;

            KeJiData keJiData = new KeJiData();
            string[] values = allLines[i].Split(new char[] { ',' });

            // Nine columns: the level, then four costs, then four gains, each group in the fixed
            // order DianCanJiaSu, CaiPinChuLiJiaXiao, YongCanJiaXiao, QingJieJiaXiao.
            keJiData.keJiDengJi = int.Parse(values[valuesCount++]);
            keJiData.jiHuoHuaFei.Add(enKeJiType.DianCanJiaSu, double.Parse(values[valuesCount++]));
            keJiData.jiHuoHuaFei.Add(enKeJiType.CaiPinChuLiJiaXiao, double.Parse(values[valuesCount++]));
            keJiData.jiHuoHuaFei.Add(enKeJiType.YongCanJiaXiao, double.Parse(values[valuesCount++]));
            keJiData.jiHuoHuaFei.Add(enKeJiType.QingJieJiaXiao, double.Parse(values[valuesCount++]));
            keJiData.jiHuoZengJiaXiaoLv.Add(enKeJiType.DianCanJiaSu, int.Parse(values[valuesCount++]));
            keJiData.jiHuoZengJiaXiaoLv.Add(enKeJiType.CaiPinChuLiJiaXiao, int.Parse(values[valuesCount++]));
            keJiData.jiHuoZengJiaXiaoLv.Add(enKeJiType.YongCanJiaXiao, int.Parse(values[valuesCount++]));
            keJiData.jiHuoZengJiaXiaoLv.Add(enKeJiType.QingJieJiaXiao, int.Parse(values[valuesCount++]));


            keJiDatas.Add(keJiData.keJiDengJi, keJiData);


        }

        #endregion
        #region 读取国地数据

        allLines = (Resources.Load("GameDatas/GuoDiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;

            GuoDiData guoDiData = new GuoDiData();
            string[] values = allLines[i].Split(new char[] { ',' });

            // Keyed by the id in the first column. ReadGuoDi and SaveGuoDi later add a per-slot
            // level to these entries.
            guoDiData.guoDiId = int.Parse(values[valuesCount++]);
            guoDiData.guoDiName = values[valuesCount++];
            guoDiData.xiaoHaoRenQi = int.Parse(values[valuesCount++]);
            guoDiData.guoDiImageId = int.Parse(values[valuesCount++]);

            guoDiDatas.Add(guoDiData.guoDiId, guoDiData);


        }

        #endregion

        #region 读取音频数据

        allLines = (Resources.Load("GameDatas/YinPinDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;

            YinPinData yinPinData = new YinPinData();
            string[] values = allLines[i].Split(new char[] { ',' });

            // Keyed by the id in the first column. ReadYinPin and SaveYinPin later attach a
            // per-slot level to these entries.
            yinPinData.yinPinId = int.Parse(values[valuesCount++]);
            yinPinData.yinPinName = values[valuesCount++];
            yinPinData.xiaoHaoZiJin = int.Parse(values[valuesCount++]);
            yinPinData.imageId = int.Parse(values[valuesCount++]);

            yinPinDatas.Add(yinPinData.yinPinId, yinPinData);


        }

        #endregion

        #region 读取奖励数据

        allLines = (Resources.Load("GameDatas/JiangLiaoDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;

            JiangLiaoData jiangLiaoData = new JiangLiaoData();
            string[] values = allLines[i].Split(new char[] { ',' });

            // Keyed by the id in the first column. ReadJiangLiao later restores each entry's
            // level, accumulated value and claim flag.
            jiangLiaoData.jiangLiaoId = int.Parse(values[valuesCount++]);
            jiangLiaoData.jiangLiaoName = values[valuesCount++];
            jiangLiaoData.xiaoHaoZiJin = int.Parse(values[valuesCount++]);
            jiangLiaoData.pingJunMeiTianZuiXiaoKeLiuLiang = int.Parse(values[valuesCount++]);

            jiangLiaoDatas.Add(jiangLiaoData.jiangLiaoId, jiangLiaoData);


        }

        #endregion
        #region 节假日记录数据

        allLines = (Resources.Load("GameDatas/JieJiaRiDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            int valuesCount = 0;
            JieJiaRiData jieJiaRiData = new JieJiaRiData();
            string[] values = allLines[i].Split(new char[] { ',' });
            // The date column is parsed with the current culture, so the file's date text must
            // match that culture's format.
            jieJiaRiData.jieJiaRiDateTime = DateTime.Parse(values[valuesCount++]);
            jieJiaRiData.jieJiaRiName = values[valuesCount++];
            jieJiaRiData.fangJiaTianShu = int.Parse(values[valuesCount++]);

            jieJiaRiDataList.Add(jieJiaRiData);

        }
        #endregion

        #region 读取明星名字
        // Each line becomes one name, including any empty line.
        allLines = (Resources.Load("GameDatas/MingXingDatas") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {
            mingXingNames.Add(allLines[i]);
        }

        #endregion
        #region 读取屏蔽词库

        // PingBiCiKu is loaded from the Resources root rather than the GameDatas folder. Each line
        // may hold several comma-separated words, and the empty pieces produced by doubled or
        // trailing commas are skipped.
        allLines = (Resources.Load("PingBiCiKu") as TextAsset).text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < allLines.Length; i++)
        {

            foreach (var item in allLines[i].Split(new char[] { (',') }))
            {
                if (item == string.Empty)
                    continue;
                pingBiCiList.Add(item);
            }
        }
        // Appends the one-character entry ',' last. In GetPingBiCi, any text containing a comma
        // therefore matches this entry when no earlier entry has matched.
        pingBiCiList.Add(',' + string.Empty);
        #endregion
    }

    /// <summary>
    /// 读取游戏数据
    /// </summary>
    /// <param name="cunDangId"></param>
    public static void ReadGameDatas(int cunDangId)
    {
        // Sets the slot, rebuilds saveKeys and a fresh roleJiaMiData, and then reads every
        // section. Order matters where one reader depends on another: ReadGameDateTime must come
        // before ReadGameDateTime_YuanGong, whose default copies currentDateTime. Readers that
        // look up loaded tables need LoadGameDatas to have run.
        GameDatas.cunDangId = cunDangId;
        saveKeys = new SaveKyes();
        roleJiaMiData = new RoleJiaMiData();

        // The name is looked up by slot number directly rather than through saveKeys, and comes
        // back as an empty string for an unnamed slot.
        dianPuName = ReadDianPuName(cunDangId);
        isPoChan = ReadIsPoChan();
        ReadDianPuDengJi();
        // A slot without stored money or reputation keeps whatever the fresh RoleJiaMiData starts
        // with, because these two readers reset nothing.
        ReadZiJin();
        ReadRenQi();
        ReadFangChanDatas();
        // The clock, staff clock, shop status and tables write their defaults straight back when
        // their key is missing, so reading a new slot also creates those first records.
        ReadGameDateTime();
        ReadGameDateTime_YuanGong();
        ReadHuoGuoDianStatus();
        ReadCaiPinWanJiaDatas();
        ReadKuCunShiCais();
        ReadZhuoZiDatas();
        ReadCaiPinXiaoShouJiLu();
        ReadJinRiYingYeShuJu();
        ReadXuanChuanData();
        ReadPaiDuiDatas();
        ReadYuanGongJingYan();
        ReadAddButtonStatus();
        ReadAdZengYi();
        ReadAdZengYiLastDateTime();
        ReadDaiKuanDatas();
        ReadLianSuoJiaMengDatas();
        ReadRiLiRun();
        ReadShuaiMaiDatas();
        ReadJiXiaoKaoHeDatas();
        ReadKeJi();
        ReadGuoDi();
        ReadChuShiDatas();
        ReadFuWuYuanDatas();
        ReadSuiJiShiJianAddKeLiuLiang();
        ReadDianPuShengJiJiLu();
        ReadDianPuYingYeJiLu();
        ReadSuiJiShiJian();
        ReadZhiDao();
        ReadDianPuBuff();
        ReadLastSuiJiShiJianDateTime();
        ReadYinPin();
        ReadJiangLiao();
        ReadJiaSuData();
        ReadLastKuoJianGuangGaoShiJian();
        // Read last. With no stored key it calls RoleController.InitNewDayGuKe, by which point
        // every other section is already in memory.
        ReadGuKeTimes();
    }

    /// <summary>
    /// 获取当前日期时间
    /// </summary>
    /// <returns></returns>
    public static DateTime GetCurrentDateTime()
    {
        return currentDateTime;
    }

    /// <summary>
    /// Returns currentDateTime passed through InitDateTimeSFM. SaveLastKuoJianGuangGaoShiJian
    /// stores exactly this value.
    /// </summary>
    public static DateTime GetCurrentDateDay()
    {
        return currentDateTime.InitDateTimeSFM();
    }
    /// <summary>
    /// 读取店铺名称，返回字符串
    /// </summary>
    public static string ReadDianPuName(int cunDangId)
    {
        // The key is the dianPuNameKey prefix followed by the slot number, so this works before
        // saveKeys exists. An unnamed slot returns an empty string.
        if (!PlayerPrefs.HasKey(SaveKyes.dianPuNameKey + cunDangId.ToString()))
            return string.Empty;
        else
            return PlayerPrefs.GetString(SaveKyes.dianPuNameKey + cunDangId.ToString());
    }

    /// <summary>
    /// 保存店铺名称
    /// </summary>
    public static void SaveDianPuName(int cunDangId, string dianPuName)
    {
        PlayerPrefs.SetString(SaveKyes.dianPuNameKey + cunDangId.ToString(), dianPuName);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 读取是否婆产
    /// </summary>
    public static bool ReadIsPoChan()
    {
        // Only whether the key exists matters. SaveIsPoChan writes an empty string, and that value
        // is never read.
        if (!PlayerPrefs.HasKey(saveKeys.isPoChanKey))
            return false;
        else
            return true;
    }

    /// <summary>
    /// 保存是否婆产
    /// </summary>
    public static void SaveIsPoChan()
    {
        PlayerPrefs.SetString(saveKeys.isPoChanKey, string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 读取餐厅等级
    /// </summary>
    public static void ReadDianPuDengJi()
    {
        // A slot with no stored level starts at level 1.
        dianPuDengJi = 1;
        if (!PlayerPrefs.HasKey(saveKeys.dianPuDengJiKey))
            return;
        dianPuDengJi = PlayerPrefs.GetInt(saveKeys.dianPuDengJiKey);
    }
    /// <summary>
    /// 保存餐厅等级
    /// </summary>
    public static void SaveDianPuDengJi()
    {
        PlayerPrefs.SetInt(saveKeys.dianPuDengJiKey, dianPuDengJi);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 读取店铺资金
    /// </summary>
    private static void ReadZiJin()
    {

        // Nothing is reset here: when the key is missing, the fresh RoleJiaMiData built in
        // ReadGameDatas supplies the value.
        if (!PlayerPrefs.HasKey(saveKeys.ziJinKey))
            return;
        else
            roleJiaMiData.InitZiJin(PlayerPrefs.GetString(saveKeys.ziJinKey));
    }

    /// <summary>
    /// 保存店铺资金到数据库
    /// </summary>
    public static void SaveZiJin()
    {
        // The stored text is whatever GetZiJinString returns, and InitZiJin reads it back when the
        // slot is loaded.
        PlayerPrefs.SetString(saveKeys.ziJinKey, roleJiaMiData.GetZiJinString());
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 读取店铺热气
    /// </summary>
    private static void ReadRenQi()
    {
        if (!PlayerPrefs.HasKey(saveKeys.dianPuRenQiKey))
            return;
        else
            roleJiaMiData.InitRenQi(PlayerPrefs.GetString(saveKeys.dianPuRenQiKey));
    }

    /// <summary>
    /// 保存店铺热气到数据库
    /// </summary>
    public static void SaveRenQi()
    {
        PlayerPrefs.SetString(saveKeys.dianPuRenQiKey, roleJiaMiData.GetRenQiString());
        PlayerPrefs.Save();
    }

    #region 店铺当前日期时间

    /// <summary>
    /// A new slot starts at StartDateTime and stores it at once, so the key exists after the first
    /// read.
    /// </summary>
    public static void ReadGameDateTime()
    {
        if (!PlayerPrefs.HasKey(saveKeys.gameDateTimeKey))
        {
            currentDateTime = StartDateTime;
            SaveGameDateTime();
            return;
        }
        currentDateTime = DateTime.Parse(PlayerPrefs.GetString(saveKeys.gameDateTimeKey));
    }

    /// <summary>
    /// 保存日期时间
    /// </summary>
    public static void SaveGameDateTime()
    {
        // The time is stored with DateTime.ToString() in the current culture and read back with
        // DateTime.Parse. Every DateTime saved in this class follows this round trip, so the same
        // culture settings must be in effect when saving and when reading.
        PlayerPrefs.SetString(saveKeys.gameDateTimeKey, currentDateTime.ToString());
        PlayerPrefs.Save();
    }

    #endregion
    #region 店铺当前员工日期时间

    private static void ReadGameDateTime_YuanGong()
    {
        if (!PlayerPrefs.HasKey(saveKeys.gameDateTimeKey_YuanGong))
        {
            // The staff clock defaults to the main clock, which ReadGameDatas has already loaded,
            // and the default is saved at once.
            currentDateTime_YuanGong = currentDateTime;
            SaveGameDateTime_YuanGong();
            return;
        }
        currentDateTime_YuanGong = DateTime.Parse(PlayerPrefs.GetString(saveKeys.gameDateTimeKey_YuanGong));
    }

    /// <summary>
    /// 保存日期时间
    /// </summary>
    public static void SaveGameDateTime_YuanGong()
    {
        PlayerPrefs.SetString(saveKeys.gameDateTimeKey_YuanGong, currentDateTime_YuanGong.ToString());
        PlayerPrefs.Save();
    }

    #endregion
    #region 店铺当前营业状态

    private static void ReadHuoGuoDianStatus()
    {
        if (!PlayerPrefs.HasKey(saveKeys.huoGuoDianStatusKey))
        {
            huoGuoDianStatus = enHuoGuoDianStatus.DaiYingYe;
            SaveHuoGuoDianStatus();
            return;
        }
        // The status is stored as the enum member's name. Enum.Parse throws if a stored name no
        // longer exists in enHuoGuoDianStatus, and the same holds for every enum restored by name
        // in this class.
        huoGuoDianStatus = (enHuoGuoDianStatus)Enum.Parse(typeof(enHuoGuoDianStatus), PlayerPrefs.GetString(saveKeys.huoGuoDianStatusKey));
    }

    /// <summary>
    /// 保存营业状态
    /// </summary>
    public static void SaveHuoGuoDianStatus()
    {
        PlayerPrefs.SetString(saveKeys.huoGuoDianStatusKey, huoGuoDianStatus.ToString());
        PlayerPrefs.Save();
    }

    #endregion


    /// <summary>
    /// 读取菜品等级和菜品修改销量
    /// </summary>
    private static void ReadCaiPinWanJiaDatas()
    {
        // Every dish is first reset to its InitIsJieSuo state with zero counters. Dishes that are
        // absent from the stored text therefore keep those defaults.
        foreach (var item in GameDatas.caiPinDatas)
        {
            item.Value.InitIsJieSuo();
            item.Value.caiPinJiBie = 0;
            item.Value.zongXiaoLiang = 0;
            item.Value.gaiJinXiaoLiang = 0;
            item.Value.lianXuGaiJinShiBaiCiShu = 0;
        }
        if (!PlayerPrefs.HasKey(saveKeys.caiPinWanJiaDatasKey))
            return;
        //caiPinId,@,caiPinJiBie,@,zongXiaoLiang,@,gaiJinXiaoLiang,@,lianXuGaiJinShiBaiCiShu,\r\n
        foreach (var item in PlayerPrefs.GetString(saveKeys.caiPinWanJiaDatasKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            int caiPinId = 0;
            int caiPinJiBie = 0;
            int zongXiaoLiang = 0;
            int gaiJinXiaoLiang = 0;
            int lianXuGaiJinShiBaiCiShu = 0;
            string[] values = item.Split(new char[] { ',' });
            // Fields are read as name/value pairs, so their order is free and unknown names are
            // ignored. A line without caiPinId leaves the id at 0 and then looks up dish 0.
            for (int i = 0; i < values.Length; i += 2)
            {
                switch (values[i])
                {
                    case "caiPinId":
                        caiPinId = int.Parse(values[i + 1]);
                        break;
                    case "caiPinJiBie":
                        caiPinJiBie = int.Parse(values[i + 1]);
                        break;
                    case "zongXiaoLiang":
                        zongXiaoLiang = int.Parse(values[i + 1]);
                        break;
                    case "gaiJinXiaoLiang":
                        gaiJinXiaoLiang = int.Parse(values[i + 1]);
                        break;
                    case "lianXuGaiJinShiBaiCiShu":
                        lianXuGaiJinShiBaiCiShu = int.Parse(values[i + 1]);
                        break;
                }
            }
            // Any dish present in the save is marked unlocked, which matches SaveCaiPinWanJiaDatas
            // writing only unlocked dishes.
            caiPinDatas[caiPinId].isJieSuo = true;
            caiPinDatas[caiPinId].caiPinJiBie = caiPinJiBie;
            caiPinDatas[caiPinId].zongXiaoLiang = zongXiaoLiang;
            caiPinDatas[caiPinId].gaiJinXiaoLiang = gaiJinXiaoLiang;
            caiPinDatas[caiPinId].lianXuGaiJinShiBaiCiShu = lianXuGaiJinShiBaiCiShu;

        }

    }

    /// <summary>
    /// Writes one CRLF-separated line per unlocked dish, for example
    /// "caiPinId,100200,caiPinJiBie,2,zongXiaoLiang,350,gaiJinXiaoLiang,40,lianXuGaiJinShiBaiCiShu,1".
    /// </summary>
    public static void SaveCaiPinWanJiaDatas()
    {
        saveString.Clear();
        foreach (var item in caiPinDatas)
        {
            if (!item.Value.isJieSuo)
                continue;
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append("caiPinId");
            saveString.Append(',');
            saveString.Append(item.Key);
            saveString.Append(',');

            saveString.Append("caiPinJiBie");
            saveString.Append(',');
            saveString.Append(item.Value.caiPinJiBie);
            saveString.Append(',');

            saveString.Append("zongXiaoLiang");
            saveString.Append(',');
            saveString.Append(item.Value.zongXiaoLiang);
            saveString.Append(',');

            saveString.Append("gaiJinXiaoLiang");
            saveString.Append(',');
            saveString.Append(item.Value.gaiJinXiaoLiang);
            saveString.Append(',');

            saveString.Append("lianXuGaiJinShiBaiCiShu");
            saveString.Append(',');
            saveString.Append(item.Value.lianXuGaiJinShiBaiCiShu);


        }
        // An empty result deletes the key instead of storing "". An empty string would pass the
        // reader's HasKey check and then be parsed as one empty record. Every Save method in this
        // class that has this branch relies on the same reasoning.
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.caiPinWanJiaDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.caiPinWanJiaDatasKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    #region 食材库存
    private static void ReadKuCunShiCais()
    {
        // Lines are grouped by shiCaiId into one KuCunShiCai each, keyed inside by the
        // purchase-date text. The same id with the same date text twice throws on Add.
        shiCaiKuCuns.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.kuCunShiCaiKey))
            return;
        //shiCaiId,@,caiGouRiQi,@,shuLiang,\r\n
        foreach (var item in PlayerPrefs.GetString(saveKeys.kuCunShiCaiKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            int valuesCount = 0;
            string[] values = item.Split(new char[] { ',' });
            int shiCaiId = int.Parse(values[valuesCount++]);
            string shiCaiGouRiQi = values[valuesCount++];
            int shuLiang = int.Parse(values[valuesCount++]);
            if (shiCaiKuCuns.ContainsKey(shiCaiId))
                shiCaiKuCuns[shiCaiId].shiCaiDatas.Add(shiCaiGouRiQi, shuLiang);
            else
            {
                KuCunShiCai kuCunShiCai = new KuCunShiCai(shiCaiId);
                kuCunShiCai.shiCaiDatas.Add(shiCaiGouRiQi, shuLiang);
                shiCaiKuCuns.Add(shiCaiId, kuCunShiCai);
            }

        }
        foreach (var item in shiCaiKuCuns)
        {
            // Each ingredient is sorted once, after all of its batches have been added.
            item.Value.RefreshSortCaiGouRiQi();
        }

    }

    /// <summary>
    /// Writes one "id,date,amount" line per purchase batch, flattening the two-level map. The date
    /// text is written exactly as it is held in memory.
    /// </summary>
    public static void SaveKuCunShiCais()
    {
        saveString.Clear();
        foreach (var item in shiCaiKuCuns)
        {
            foreach (var caiGou in item.Value.shiCaiDatas)
            {
                if (saveString.Length != 0)
                    saveString.Append("\r\n");
                saveString.Append(item.Key.ToString());
                saveString.Append(',');
                saveString.Append(caiGou.Key);
                saveString.Append(',');
                saveString.Append(caiGou.Value);
            }
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.kuCunShiCaiKey);
        else
            PlayerPrefs.SetString(saveKeys.kuCunShiCaiKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 座子数据


    private static void ReadZhuoZiDatas()
    {

        // Reads the table records at indexes 0, 1, 2… up to the area-based maximum and stops at
        // the first missing key, so tables after a gap are not loaded.
        zhuoZis.Clear();

        // The area from RoleController divided by 5 caps the index. For example, an area of 50
        // allows 10 records.
        int maxZhuoZiCount = RoleController.GetDianPuMianJi() / GameDatas.ZhuoZiMianJi;
        for (int i = 0; i < maxZhuoZiCount; i++)
        {
            if (!PlayerPrefs.HasKey(saveKeys.zhuoZiDatasKey + "," + i))
                break;
            string[] values = PlayerPrefs.GetString(saveKeys.zhuoZiDatasKey + "," + i).Split(new char[] { ',' });
            int zhuoZiDatasCount = 0;
            // Record layout: id, status name, elapsed time, then any number of dish ids in their
            // list order.
            ZhuoZi zhuoZi = new ZhuoZi(int.Parse(values[zhuoZiDatasCount++]));
            zhuoZi.zhuoZiStatus = (enZhuoZiStatus)Enum.Parse(typeof(enZhuoZiStatus), values[zhuoZiDatasCount++]);
            zhuoZi.statusYiChiXuShiJian = int.Parse(values[zhuoZiDatasCount++]);
            for (int j = zhuoZiDatasCount; j < values.Length; j++)
            {

                zhuoZi.dianCanCaiPinList.Add(int.Parse(values[j]));
            }
            zhuoZis.Add(zhuoZi.zhuoZiId, zhuoZi);

        }

        // A slot with no stored tables gets ids 0 to InitZhuoZiShuLiang − 1, that is 0 to 5, and
        // they are saved at once.
        if (zhuoZis.Count == 0)
        {
            List<int> saveZuoZiIdList = new List<int>();
            for (int i = 0; i < InitZhuoZiShuLiang; i++)
            {
                zhuoZis.Add(i, new ZhuoZi(i));
                saveZuoZiIdList.Add(i);
            }
            SaveZhuoZiDatas(saveZuoZiIdList);
        }
    }

    /// <summary>
    /// Writes only the listed ids, each under its own key zhuoZiDatasKey + "," + id. A listed id
    /// missing from zhuoZis throws KeyNotFoundException, and the ids after it are not written.
    /// </summary>
    public static void SaveZhuoZiDatas(List<int> saveZuoZiIdList)
    {
        StringBuilder saveKeyBuilder = new StringBuilder();
        foreach (var item in saveZuoZiIdList)
        {
            ZhuoZi zhuoZi = zhuoZis[item];
            saveString.Clear();
            saveString.Append(zhuoZi.zhuoZiId.ToString());
            saveString.Append(',');
            saveString.Append(zhuoZi.zhuoZiStatus.ToString());
            saveString.Append(',');
            saveString.Append(zhuoZi.statusYiChiXuShiJian.ToString());
            foreach (var caiPinId in zhuoZi.dianCanCaiPinList)
            {
                saveString.Append(',');
                saveString.Append(caiPinId.ToString());
            }
            saveKeyBuilder.Clear();
            saveKeyBuilder.Append(saveKeys.zhuoZiDatasKey);
            saveKeyBuilder.Append(',');
            saveKeyBuilder.Append(item);
            PlayerPrefs.SetString(saveKeyBuilder.ToString(), saveString.ToString());
        }
        PlayerPrefs.Save();

    }

    /// <summary>
    /// Deletes the stored records for the given ids only. The zhuoZis dictionary in memory is left
    /// unchanged.
    /// </summary>
    public static void RemoveZhuoZIDatas(List<int> removeZuoZiIdList)
    {
        foreach (var item in removeZuoZiIdList)
        {

            PlayerPrefs.DeleteKey(saveKeys.zhuoZiDatasKey + "," + item);
        }
        PlayerPrefs.Save();

    }

    #endregion

    #region 当日营业状态
    private static void ReadJinRiYingYeShuJu()
    {
        // A fresh object is created first, so a missing key gives all-zero counters, and a name
        // absent from the stored text keeps its zero.
        dianPuJinRiData = new DianPuJinRiData();
        if (!PlayerPrefs.HasKey(saveKeys.jinRiYingYeShuJuKey))
            return;
        string[] values = PlayerPrefs.GetString(saveKeys.jinRiYingYeShuJuKey).Split(new char[] { ',' });
        // Name/value pairs. The two money fields are parsed with invariant culture to match
        // SaveJinRiYingYeShuJu.
        for (int i = 0; i < values.Length; i += 2)
        {
            switch (values[i])
            {
                case "jinRiJieDaiGuKeShu":
                    dianPuJinRiData.jinRiJieDaiGuKeShu = int.Parse(values[i + 1]);
                    break;
                case "jinRiYongCanGuKeShu":
                    dianPuJinRiData.jinRiYongCanGuKeShu = int.Parse(values[i + 1]);
                    break;
                case "jinRiCaiGouZhiChu":
                    dianPuJinRiData.jinRiCaiGouZhiChu = double.Parse(values[i + 1], CultureInfo.InvariantCulture);
                    break;
                case "jinRiCaiPinShouRu":
                    dianPuJinRiData.jinRiCaiPinShouRu = double.Parse(values[i + 1], CultureInfo.InvariantCulture);
                    break;
                case "jinRiYinPinShouRu":
                    dianPuJinRiData.jinRiYinPinShouRu = int.Parse(values[i + 1]);
                    break;
            }
        }
    }


    /// <summary>
    /// Always writes all five pairs, such as "jinRiJieDaiGuKeShu,12,…,jinRiCaiGouZhiChu,350.5,…".
    /// Invariant culture keeps the decimal mark as '.', so it cannot clash with the ',' separator.
    /// </summary>
    public static void SaveJinRiYingYeShuJu()
    {
        saveString.Clear();
        saveString.Append("jinRiJieDaiGuKeShu");
        saveString.Append(',');
        saveString.Append(dianPuJinRiData.jinRiJieDaiGuKeShu.ToString());
        saveString.Append(',');
        saveString.Append("jinRiYongCanGuKeShu");
        saveString.Append(',');
        saveString.Append(dianPuJinRiData.jinRiYongCanGuKeShu.ToString());
        saveString.Append(',');
        saveString.Append("jinRiCaiGouZhiChu");
        saveString.Append(',');
        saveString.Append(dianPuJinRiData.jinRiCaiGouZhiChu.ToString(CultureInfo.InvariantCulture));
        saveString.Append(',');
        saveString.Append("jinRiCaiPinShouRu");
        saveString.Append(',');
        saveString.Append(dianPuJinRiData.jinRiCaiPinShouRu.ToString(CultureInfo.InvariantCulture));
        saveString.Append(',');
        saveString.Append("jinRiYinPinShouRu");
        saveString.Append(',');
        saveString.Append(dianPuJinRiData.jinRiYinPinShouRu.ToString());
        PlayerPrefs.SetString(saveKeys.jinRiYingYeShuJuKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 宣传数据
    private static void ReadXuanChuanData()
    {

        // Every promotion type starts as never run (DateTime.MinValue) before the stored triples
        // are applied.
        foreach (var item in xuanChuanDatas)
        {
            item.Value.lastXuanChuanDateTime = DateTime.MinValue;
        }
        if (!PlayerPrefs.HasKey(saveKeys.xuanChuanDatasKey))
            return;
        string[] values = PlayerPrefs.GetString(saveKeys.xuanChuanDatasKey).Split(new char[] { ',' });
        // Triples of type name, last run time and last level. A type name that is not in
        // xuanChuanDatas throws on lookup.
        for (int i = 0; i < values.Length; i += 3)
        {
            enXuanChuanType xuanChuanType = (enXuanChuanType)Enum.Parse(typeof(enXuanChuanType), values[i]);
            DateTime lastXuanChuanDateTime = DateTime.Parse(values[i + 1]);
            xuanChuanDatas[xuanChuanType].lastXuanChuanDateTime = lastXuanChuanDateTime;
            xuanChuanDatas[xuanChuanType].lastXuanChuanJiBie = int.Parse(values[i + 2]);
        }
    }

    /// <summary>
    /// 保存宣传数据
    /// </summary>
    public static void SaveXuanChuanData()
    {
        // Writes every promotion type, including ones never run, whose time is written as
        // DateTime.MinValue text. The key is deleted only if xuanChuanDatas is empty.
        saveString.Clear();
        foreach (var item in xuanChuanDatas)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.lastXuanChuanDateTime.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.lastXuanChuanJiBie);
        }

        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.xuanChuanDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.xuanChuanDatasKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 占座新增来客数
    private static void ReadGuKeTimes()
    {
        // When the key is missing, this hands over to RoleController.InitNewDayGuKe instead of
        // leaving the map empty.
        newGuKeTimes.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.newGuKeTimesKey))
        {
            RoleController.InitNewDayGuKe();
            return;
        }
        string[] values = PlayerPrefs.GetString(saveKeys.newGuKeTimesKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            // Pairs of two integers. Add throws on a repeated first value.
            newGuKeTimes.Add(int.Parse(values[i]), int.Parse(values[i + 1]));
        }
    }

    /// <summary>
    /// 保存占座新增来客数
    /// </summary>
    public static void SaveGuKeTimes()
    {
        // Builds the text by string concatenation into a local variable that hides the shared
        // saveString field, so the shared builder is left untouched.
        string saveString = string.Empty;
        foreach (var item in GameDatas.newGuKeTimes)
        {
            if (saveString != string.Empty)
                saveString += ",";
            saveString += item.Key.ToString() + "," + item.Value;
        }
        if (saveString == string.Empty)
            PlayerPrefs.DeleteKey(saveKeys.newGuKeTimesKey);
        else
            PlayerPrefs.SetString(saveKeys.newGuKeTimesKey, saveString);
        PlayerPrefs.Save();
    }
    #endregion

    #region 菜品销售计录
    private static void ReadCaiPinXiaoShouJiLu()
    {
        riCaiPinXiaoLiangs.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.caiPinXiaoShouJiLuKey))
            return;
        //RiQi,@,caiPinId,@,caiPinXiaoLiang,@,caiPinId,@,caiPinXiaoLiang\r\n
        foreach (var item in PlayerPrefs.GetString(saveKeys.caiPinXiaoShouJiLuKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {

            int valuesCount = 0;
            string[] values = item.Split(new char[] { ',' });
            // The first field is the day text. The rest are id/amount pairs, so
            // "D,100200,3,103200,5" gives D → {100200: 3, 103200: 5}.
            string dayString = values[valuesCount++];
            Dictionary<int, int> caiPinXiaoLiangs = new Dictionary<int, int>();
            for (int i = valuesCount; i < values.Length; i += 2)
            {
                int caiPinId = int.Parse(values[i]);
                int caiPinXiaoLiang = int.Parse(values[i + 1]);
                caiPinXiaoLiangs.Add(caiPinId, caiPinXiaoLiang);
            }
            // Add throws on a repeated day text.
            riCaiPinXiaoLiangs.Add(dayString,caiPinXiaoLiangs);
           
        }
    }

    /// <summary>
    /// Writes one line per day in the dictionary's enumeration order. A day with no sales writes
    /// only its day text.
    /// </summary>
    public static void SaveRiCaiPinXiaoLiangs()
    {
        saveString.Clear();
        foreach (var item in riCaiPinXiaoLiangs)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append(item.Key);
            foreach (var caiPinXiaoLiang in item.Value)
            {
                saveString.Append(',');
                saveString.Append(caiPinXiaoLiang.Key.ToString());
                saveString.Append(',');
                saveString.Append(caiPinXiaoLiang.Value.ToString());
            }
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.caiPinXiaoShouJiLuKey);
        else
            PlayerPrefs.SetString(saveKeys.caiPinXiaoShouJiLuKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 牌队
    /// <summary>
    /// 读取排队数据
    /// </summary>
    private static void ReadPaiDuiDatas()
    {
        paiDuiList.Clear();

        if (!PlayerPrefs.HasKey(saveKeys.paiDuiDatasKey))
            return;
        // Each comma-separated piece must be a parseable date text. An empty piece would make
        // DateTime.Parse throw, which is why an empty list deletes the key.
        string[] values = PlayerPrefs.GetString(saveKeys.paiDuiDatasKey).Split(new char[] { ',' });
        foreach (var item in values)
        {
            paiDuiList.Add(DateTime.Parse(item));
        }

    }

    /// <summary>
    /// 保存排队数据
    /// </summary>
    public static void SavePaiDuiDatas()
    {
        saveString.Clear();
        foreach (var item in paiDuiList)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.ToString());
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.paiDuiDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.paiDuiDatasKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    #endregion

    #region 厨师
    private static void ReadChuShiDatas()
    {
        chuShis.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.chuShiDatasKey))
            return;
        //chuShiName.@,
        //baseChuCaiSuDu.@,
        //yiChuCaiCiShu.@,
        //jinRiChuCai.@,
        //nextChuCaiDateTime.@,
        foreach (var item in PlayerPrefs.GetString(saveKeys.chuShiDatasKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            // Five fields per chef line. Names are written without escaping, so a name containing
            // ',' or a line break would shift the fields when read back.
            string[] values = item.Split(new char[] { ',' });
            int valuesCount = 0;
            ChuShi chuShi = new ChuShi();
            chuShi.chuShiName = values[valuesCount++];
            chuShi.baseChuCaiSuDu = double.Parse(values[valuesCount++], CultureInfo.InvariantCulture);
            chuShi.yiChuCaiCiShu = int.Parse(values[valuesCount++]);
            chuShi.jinRiChuCai = int.Parse(values[valuesCount++]);
            chuShi.nextChuCaiDateTime = DateTime.Parse(values[valuesCount++]);

            // The star level is not stored. It is recomputed through RefreshChuShiXingJi after the
            // loaded fields are set.
            chuShi.RefreshChuShiXingJi();
            chuShis.Add(chuShi);
        }

    }

    /// <summary>
    /// Mirror of ReadChuShiDatas: the speed uses invariant culture, and the next work time uses
    /// DateTime.ToString().
    /// </summary>
    public static void SaveChuShiDatas()
    {
        saveString.Clear();
        foreach (var item in chuShis)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append(item.chuShiName);
            saveString.Append(',');
            saveString.Append(item.baseChuCaiSuDu.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append(item.yiChuCaiCiShu);
            saveString.Append(',');
            saveString.Append(item.jinRiChuCai);
            saveString.Append(',');
            saveString.Append(item.nextChuCaiDateTime.ToString());
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.chuShiDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.chuShiDatasKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    private static void ReadFuWuYuanDatas()
    {
        fuWuYuans.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.fuWuYuanDatasKey))
            return;
        foreach (var item in PlayerPrefs.GetString(saveKeys.fuWuYuanDatasKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            // Five fields per waiter line, in the same order SaveFuWuYuanDatas writes them. The
            // two speeds use invariant culture.
            string[] values = item.Split(new char[] { ',' });
            int valuesCount = 0;
            FuWuYuan fuWuYuan = new FuWuYuan();
            fuWuYuan.fuWuYuanName = values[valuesCount++];
            fuWuYuan.baseDianCanSuDu = double.Parse(values[valuesCount++], CultureInfo.InvariantCulture);
            fuWuYuan.baseQingJieSuDu = double.Parse(values[valuesCount++], CultureInfo.InvariantCulture);
            fuWuYuan.gongZuoCiShu = int.Parse(values[valuesCount++]);
            fuWuYuan.nextKongXianDateTime = DateTime.Parse(values[valuesCount++]);

            // The star level is rebuilt through RefreshFuWuYuanXingJi rather than being read from
            // storage.
            fuWuYuan.RefreshFuWuYuanXingJi();
            fuWuYuans.Add(fuWuYuan);
        }

    }

    public static void SaveFuWuYuanDatas()
    {
        saveString.Clear();
        foreach (var item in fuWuYuans)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append(item.fuWuYuanName);
            saveString.Append(',');
            saveString.Append(item.baseDianCanSuDu.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append(item.baseQingJieSuDu.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append(item.gongZuoCiShu);
            saveString.Append(',');
            saveString.Append(item.nextKongXianDateTime.ToString());
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.fuWuYuanDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.fuWuYuanDatasKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    public static void ReadYuanGongJingYan()
    {
        // Stored as a PlayerPrefs integer, unlike money and reputation, which are stored as
        // RoleJiaMiData strings. A missing key resets it to 0.
        roleJiaMiData.keFenPeiChuShiJingYan = 0;
        if (!PlayerPrefs.HasKey(saveKeys.keFenPeiChuShiJingYanKey))
            return;
        roleJiaMiData.keFenPeiChuShiJingYan = PlayerPrefs.GetInt(saveKeys.keFenPeiChuShiJingYanKey);
    }

    public static void SaveYuanGongJingYan()
    {
        PlayerPrefs.SetInt(saveKeys.keFenPeiChuShiJingYanKey, roleJiaMiData.keFenPeiChuShiJingYan);
        PlayerPrefs.Save();
    }
    #endregion

    #region 添加按钮状态

    private static void ReadAddButtonStatus()
    {
        // Defaults to NULL with DateTime.MinValue. A stored value has the form "Name,time".
        addButtonStatus = enAddButtonStatus.NULL;
        addButtonStatusStartShiJian = DateTime.MinValue;
        if (!PlayerPrefs.HasKey(saveKeys.addButtonStatusKey))
            return;

        string[] values = PlayerPrefs.GetString(saveKeys.addButtonStatusKey).Split(new char[] { ',' });
        int valuesCount = 0;
        addButtonStatus = (enAddButtonStatus)Enum.Parse(typeof(enAddButtonStatus), values[valuesCount++]);
        addButtonStatusStartShiJian = DateTime.Parse(values[valuesCount++]);

    }

    public static void SaveAddButtonStatus()
    {
        // Always writes, even for NULL, so the key exists after the first save.
        saveString.Clear();
        saveString.Append(addButtonStatus.ToString());
        saveString.Append(',');
        saveString.Append(addButtonStatusStartShiJian.ToString());
        PlayerPrefs.SetString(saveKeys.addButtonStatusKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 广告增益
    private static void ReadAdZengYi()
    {
        // Only stored boosts are restored. Boosts without an entry are simply absent.
        adZengYis.Clear();

        if (!PlayerPrefs.HasKey(saveKeys.adZengYiKey))
            return;

        string[] values = PlayerPrefs.GetString(saveKeys.adZengYiKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            // Add throws on a repeated boost name.
            adZengYis.Add((enAdZengYi)Enum.Parse(typeof(enAdZengYi), values[i]), DateTime.Parse(values[i + 1]));
        }
    }

    public static void SaveAdZengYi()
    {
        saveString.Clear();
        foreach (var item in adZengYis)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.ToString());
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.adZengYiKey);
        else
            PlayerPrefs.SetString(saveKeys.adZengYiKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion
    #region 记录看广告激励座子的时间
    private static void ReadAdZengYiLastDateTime()
    {
        adZengYiLastDateTimes.Clear();

        // Seeds every enAdZengYi value with DateTime.MinValue so that later lookups by any value
        // succeed. Stored pairs then overwrite these through the indexer, which also tolerates
        // repeated names.
        foreach (enAdZengYi adZengYiEnum in Enum.GetValues(typeof(enAdZengYi)))
            adZengYiLastDateTimes.Add(adZengYiEnum, DateTime.MinValue);

        if (!PlayerPrefs.HasKey(saveKeys.adZengYiLastDateTimeKey))
            return;
        string[] values = PlayerPrefs.GetString(saveKeys.adZengYiLastDateTimeKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            adZengYiLastDateTimes[(enAdZengYi)Enum.Parse(typeof(enAdZengYi), values[i])] = DateTime.Parse(values[i + 1]);
        }
    }

    public static void SaveAdZengYiLastDateTime()
    {
        // Writes every enAdZengYi value, including entries still at the DateTime.MinValue seed.
        saveString.Clear();
        foreach (var item in adZengYiLastDateTimes)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.ToString());
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.adZengYiLastDateTimeKey);
        else
            PlayerPrefs.SetString(saveKeys.adZengYiLastDateTimeKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion
    #region 贷款数据

    /// <summary>
    /// 读取贷款数据
    /// </summary>
    private static void ReadDaiKuanDatas()
    {
        daiKuanDatas.Clear();


        if (!PlayerPrefs.HasKey(saveKeys.daiKuanDatasKey))
            return;
        string[] values = PlayerPrefs.GetString(saveKeys.daiKuanDatasKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            // Pairs of date and amount. The amount uses invariant culture to match
            // SaveDaiKuanDatas.
            daiKuanDatas.Add(DateTime.Parse(values[i]), double.Parse(values[i + 1], CultureInfo.InvariantCulture));
        }

    }

    public static void SaveDaiKuanDatas()
    {
        saveString.Clear();
        foreach (var item in daiKuanDatas)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.ToString(CultureInfo.InvariantCulture));
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.daiKuanDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.daiKuanDatasKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 房产相关
    private static void ReadFangChanDatas()
    {
        // All states are reset first: property 0 starts rented (ZuYong) and the rest start as
        // NULL, and stored pairs then override them.
        foreach (var item in fangChanDatas)
        {
            if (item.Key == 0)
                item.Value.fangChanZhuangTai = enFangChanZhuangTai.ZuYong;
            else
                item.Value.fangChanZhuangTai = enFangChanZhuangTai.NULL;
        }
        if (!PlayerPrefs.HasKey(saveKeys.fangChanKey))
            return;
        //fangChanId,@,
        //fangChanZhuangTai,@,
        string[] values = PlayerPrefs.GetString(saveKeys.fangChanKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            int fangChanId = int.Parse(values[i]);
            enFangChanZhuangTai fangChanZhuangTai = (enFangChanZhuangTai)Enum.Parse(typeof(enFangChanZhuangTai), values[i + 1]);
            // A stored id that is not in fangChanDatas, for example after lines were removed from
            // FangChanDatas, throws KeyNotFoundException.
            fangChanDatas[fangChanId].fangChanZhuangTai = fangChanZhuangTai;

        }

    }

    public static void SaveFangChanDatas()
    {
        saveString.Clear();
        foreach (var item in fangChanDatas)
        {
            // Only non-NULL properties are written, for example "0,ZuYong". Skipped entries read
            // back as their defaults: ZuYong for id 0 and NULL for all others.
            if (item.Value.fangChanZhuangTai == enFangChanZhuangTai.NULL)
                continue;
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.fangChanZhuangTai.ToString());
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.fangChanKey);
        else
            PlayerPrefs.SetString(saveKeys.fangChanKey, saveString.ToString());
        PlayerPrefs.Save();


    }
    #endregion

    #region 连锁加盟相关
    /// <summary>
    /// 读取连锁加盟数据
    /// </summary>
    private static void ReadLianSuoJiaMengDatas()
    {
        lianSuoJiaMengDatas.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.lianSuoJiaMengKey))
            return;
        //lianSuoId,@,zongDianZhouLiRu,@,guDingShouYi,@,isKeLingQu,\r\n
        foreach (var item in PlayerPrefs.GetString(saveKeys.lianSuoJiaMengKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            LianSuoJiaMengData lianSuoJiaMengData = new LianSuoJiaMengData();
            string[] values = item.Split(new char[] { ',' });
            // Name/value pairs per line. isKeLingQu is read with bool.Parse, which accepts the
            // "True"/"False" text that Append(bool) writes.
            for (int i = 0; i < values.Length; i += 2)
            {
                switch (values[i])
                {
                    case "lianSuoId":
                        lianSuoJiaMengData.lianSuoId = int.Parse(values[i + 1]);
                        break;
                    case "zongDianZhouLiRu":
                        lianSuoJiaMengData.zongDianZhouLiRu = double.Parse(values[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case "guDingShouYi":
                        lianSuoJiaMengData.guDingShouYi = double.Parse(values[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case "isKeLingQu":
                        lianSuoJiaMengData.isKeLingQu = bool.Parse(values[i + 1]);
                        break;

                }
            }
            // Keyed by lianSuoId. A repeated id throws, and a line missing lianSuoId is stored
            // under 0.
            lianSuoJiaMengDatas.Add(lianSuoJiaMengData.lianSuoId, lianSuoJiaMengData);
        }
    }

    /// <summary>
    /// One line per franchise with four named pairs. The two amounts use invariant culture.
    /// </summary>
    public static void SaveLianSuoJiaMengDatas()
    {
        saveString.Clear();
        foreach (var item in lianSuoJiaMengDatas)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append("lianSuoId");
            saveString.Append(',');
            saveString.Append(item.Value.lianSuoId);
            saveString.Append(',');
            saveString.Append("zongDianZhouLiRu");
            saveString.Append(',');
            saveString.Append(item.Value.zongDianZhouLiRu.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append("guDingShouYi");
            saveString.Append(',');
            saveString.Append(item.Value.guDingShouYi.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append("isKeLingQu");
            saveString.Append(',');
            saveString.Append(item.Value.isKeLingQu);

        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.lianSuoJiaMengKey);
        else
            PlayerPrefs.SetString(saveKeys.lianSuoJiaMengKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    #endregion

    #region 日利润
    private static void ReadRiLiRun()
    {
        riLiRuns.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.riLiRunKey))
            return;
        // One invariant-culture number per entry, kept in list order.
        foreach (var item in PlayerPrefs.GetString(saveKeys.riLiRunKey).Split(new char[] { ',' }))
        {
            riLiRuns.Add(double.Parse(item, CultureInfo.InvariantCulture));
        }
    }
    public static void SaveRiLiRun()
    {

        saveString.Clear();
        foreach (var item in riLiRuns)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.ToString(CultureInfo.InvariantCulture));
        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.riLiRunKey);
        else
            PlayerPrefs.SetString(saveKeys.riLiRunKey, saveString.ToString());
        PlayerPrefs.Save();

    }

    #endregion
    #region 摔卖数据
    private static void ReadShuaiMaiDatas()
    {
        shuaiMaiDatas.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.shuaiMaiDatasKey))
            return;
        foreach (var item in PlayerPrefs.GetString(saveKeys.shuaiMaiDatasKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
        {
            ShuaiMaiData shuaiMaiData = new ShuaiMaiData();
            string[] values = item.Split(new char[] { ',' });
            int datasCount = 0;
            shuaiMaiData.shiCaiId = int.Parse(values[datasCount++]);
            shuaiMaiData.shiCaiShuLiang = int.Parse(values[datasCount++]);
            // Four fields per line: ingredient id, quantity, a float discount in invariant
            // culture, and remaining shelf life.
            shuaiMaiData.zheKou = float.Parse(values[datasCount++], CultureInfo.InvariantCulture);
            shuaiMaiData.shengYuBaoZhiQi = int.Parse(values[datasCount++]);
            shuaiMaiDatas.Add(shuaiMaiData);
        }

    }

    public static void SaveShuaiMaiDatas()
    {
        // Writes the four fields in the same order ReadShuaiMaiDatas reads them, one line per
        // entry.
        saveString.Clear();
        foreach (var item in shuaiMaiDatas)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append(item.shiCaiId.ToString());
            saveString.Append(',');
            saveString.Append(item.shiCaiShuLiang);
            saveString.Append(',');
            saveString.Append(item.zheKou.ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append(item.shengYuBaoZhiQi);


        }
        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.shuaiMaiDatasKey);
        else
            PlayerPrefs.SetString(saveKeys.shuaiMaiDatasKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 绩效考核
    private static void ReadJiXiaoKaoHeDatas()
    {
        jiXiaoDatas.Clear();


        // With no stored data, every enJiXiaoKaoHe value starts at [0, 0]. With stored data, only
        // the values present in the text are added, and the others are missing from the
        // dictionary.
        if (!PlayerPrefs.HasKey(saveKeys.jiXiaoKaoHeKey))
        {
            foreach (enJiXiaoKaoHe jiXiao in Enum.GetValues(typeof(enJiXiaoKaoHe)))
                jiXiaoDatas.Add(jiXiao, new List<double>()
                {
                    0, //money
                    0, //day
                });
            return;
        }
        string[] values = PlayerPrefs.GetString(saveKeys.jiXiaoKaoHeKey).Split(new char[] { ',' });
        // Triples of name, money and day. Add throws on a repeated name.
        for (int i = 0; i < values.Length; i += 3)
        {
            enJiXiaoKaoHe jiXiao = (enJiXiaoKaoHe)Enum.Parse(typeof(enJiXiaoKaoHe), values[i]);

            jiXiaoDatas.Add(jiXiao, new List<double>()
            {
                double.Parse(values[i+1], CultureInfo.InvariantCulture), //money
                double.Parse(values[i+2], CultureInfo.InvariantCulture), //day
            }
            );
        }

    }

    public static void SaveJiXiaoKaoHeDatas()
    {
        saveString.Clear();
        foreach (var item in jiXiaoDatas)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            // Index 0 and index 1 are written explicitly, so each list must hold at least two
            // numbers.
            saveString.Append(item.Value[0].ToString(CultureInfo.InvariantCulture));
            saveString.Append(',');
            saveString.Append(item.Value[1].ToString(CultureInfo.InvariantCulture));
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.jiXiaoKaoHeKey);
        else
            PlayerPrefs.SetString(saveKeys.jiXiaoKaoHeKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 科技等级

    private static void ReadKeJi()
    {

        keJis.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.keJiKey))
            return;

        // Pairs of technology name and level. Only stored technologies are added, and absent ones
        // are missing rather than set to 0.
        string[] values = PlayerPrefs.GetString(saveKeys.keJiKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            enKeJiType keJi = (enKeJiType)Enum.Parse(typeof(enKeJiType), values[i]);
            keJis.Add(keJi, int.Parse(values[i+1]));
        }

    }

    public static void SaveKeJi()
    {
        saveString.Clear();

        foreach (var item in keJis)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value);
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.keJiKey);
        else
            PlayerPrefs.SetString(saveKeys.keJiKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 国地等级
    private static void ReadGuoDi()
    {
        // Every level is reset to 0 first, and only the stored pairs raise it.
        foreach (var item in guoDiDatas)
        {
            item.Value.guoDiDengJi = 0;
        }
        if (!PlayerPrefs.HasKey(saveKeys.guoDiDataKey))
            return;

        string[] values = PlayerPrefs.GetString(saveKeys.guoDiDataKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            int guoDiId = int.Parse(values[i]);
            // A stored id that is not in guoDiDatas throws KeyNotFoundException.
            guoDiDatas[guoDiId].guoDiDengJi = int.Parse(values[i + 1]);
        }

    }

    public static void SaveGuoDi()
    {
        saveString.Clear();

        foreach (var item in guoDiDatas)
        {
            // Level-0 entries are skipped, so the stored text lists only upgraded entries, for
            // example "2,3,5,1".
            if (item.Value.guoDiDengJi == 0)
                continue;
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.guoDiDengJi);
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.guoDiDataKey);
        else
            PlayerPrefs.SetString(saveKeys.guoDiDataKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 随机事件 来客流量增加
    private static void ReadSuiJiShiJianAddKeLiuLiang()
    {
        suiJiShiJianAddKeLiuLiangs.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.suiJiShiJianAddKeLiuLiangKe))
            return;


        // Pairs of event name and integer value. Add throws on a repeated event name.
        string[] values = PlayerPrefs.GetString(saveKeys.suiJiShiJianAddKeLiuLiangKe).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            enSuiJiShiJianType suiJiShiJianType = (enSuiJiShiJianType)Enum.Parse(typeof(enSuiJiShiJianType), values[i]);
            int value = int.Parse(values[i + 1]);
            suiJiShiJianAddKeLiuLiangs.Add(suiJiShiJianType, value);
        }

    }

    public static void SaveSuiJiShiJianAddKeLiuLiang()
    {
        saveString.Clear();
        foreach (var item in suiJiShiJianAddKeLiuLiangs)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value);

        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.suiJiShiJianAddKeLiuLiangKe);
        else
            PlayerPrefs.SetString(saveKeys.suiJiShiJianAddKeLiuLiangKe, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 记录餐厅升级经营数据

    /// <summary>
    /// 读取升级经营数据
    /// </summary>
    private static void ReadDianPuShengJiJiLu()
    {
        dianPuShengJiJiLuDatas.Clear();


        if (!PlayerPrefs.HasKey(saveKeys.dianPuShengJiJiLuKey))
            return;
        // Any parse failure on any line discards the whole set: the catch deletes the key and
        // returns, while lines parsed before the failure stay in memory.
        try
        {

            foreach (var item in PlayerPrefs.GetString(saveKeys.dianPuShengJiJiLuKey).Split(new string[] { "\r\n" }, StringSplitOptions.None))
            {
                string[] values = item.Split(new char[] { ',' });
                int valuesCount = 0;
                DianPuShengJiJiLuData dianPuShengJiJiLuData = new DianPuShengJiJiLuData();
                dianPuShengJiJiLuData.dianPuDengJi = int.Parse(values[valuesCount++]);
                dianPuShengJiJiLuData.jingShengShiJian = DateTime.Parse(values[valuesCount++]);
                dianPuShengJiJiLuData.currentDianPuZiJin = long.Parse(values[valuesCount++]);
                dianPuShengJiJiLuData.currentDianPuRenQi = long.Parse(values[valuesCount++]);
                dianPuShengJiJiLuData.isUpload = bool.Parse(values[valuesCount++]);
                StringBuilder yingYeJiLuString = new StringBuilder();
                // Fields after the fifth belong to the nested DianPuYingYeJiLuData and are joined
                // back with ','. ParseDataString therefore receives the text as GetSaveString
                // wrote it, provided that text contains no CRLF.
                for (int i = valuesCount; i < values.Length; i++)
                {
                    if (yingYeJiLuString.Length != 0)

                        yingYeJiLuString.Append(",");
                    yingYeJiLuString.Append(values[i]);
                }
                dianPuShengJiJiLuData.dianPuYingYeJiLuData.ParseDataString(yingYeJiLuString.ToString());

                // Keyed by level. A repeated level throws, which also triggers the catch and
                // clears the stored key.
                dianPuShengJiJiLuDatas.Add(dianPuShengJiJiLuData.dianPuDengJi, dianPuShengJiJiLuData);
            }
        }
        catch (Exception) {
            PlayerPrefs.DeleteKey(saveKeys.dianPuShengJiJiLuKey);
            PlayerPrefs.Save();
            return;
        }
            

    }

    /// <summary>
    /// 保存升级经营数据
    /// </summary>
    public static void SaveDianPuShengJiJiLu()
    {
        // Line layout: level, time, money, reputation, upload flag, then the nested record text.
        // Money and reputation are written as they are and read back with long.Parse.
        saveString.Clear();
        foreach (var item in dianPuShengJiJiLuDatas)
        {
            if (saveString.Length != 0)
                saveString.Append("\r\n");
            saveString.Append(item.Value.dianPuDengJi.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.jingShengShiJian.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.currentDianPuZiJin);
            saveString.Append(',');
            saveString.Append(item.Value.currentDianPuRenQi);
            saveString.Append(',');
            saveString.Append(item.Value.isUpload);
            saveString.Append(',');
            saveString.Append(item.Value.dianPuYingYeJiLuData.GetSaveString());

        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.dianPuShengJiJiLuKey);
        else
            PlayerPrefs.SetString(saveKeys.dianPuShengJiJiLuKey, saveString.ToString());
        PlayerPrefs.Save();

    }


    private static void ReadDianPuYingYeJiLu()
    {
        // A fresh record is used when the key is missing. Otherwise the stored text goes to
        // ParseDataString.
        dianPuYingYeJiLuData = new DianPuYingYeJiLuData();
        if (!PlayerPrefs.HasKey(saveKeys.yingYeJiLuKey))
            return;
        dianPuYingYeJiLuData.ParseDataString(PlayerPrefs.GetString(saveKeys.yingYeJiLuKey));

    }

    /// <summary>
    /// 保存营业记录数据
    /// </summary>
    public static void SaveDianPuYingYeJiLu()
    {

        // Always writes the record text, without the empty check the other sections use.
        PlayerPrefs.SetString(saveKeys.yingYeJiLuKey, dianPuYingYeJiLuData.GetSaveString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 扫描到的知道数据
    private static void ReadZhiDao()
    {
        // A slot without a stored value starts at DianJiGuanLi.
        currentZhiDao = enZhiDao.DianJiGuanLi;
        if (!PlayerPrefs.HasKey(saveKeys.zhiDaoKey))
            return;
        currentZhiDao = (enZhiDao)Enum.Parse(typeof(enZhiDao), PlayerPrefs.GetString(saveKeys.zhiDaoKey));
    }

    public static void SaveZhiDao()
    {
        PlayerPrefs.SetString(saveKeys.zhiDaoKey, currentZhiDao.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 随机事件
    private static void ReadSuiJiShiJian()
    {
        suiJiShiJianList.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.suiJiShiJianKey))
            return;

        // Each comma-separated piece is one event name, restored in list order, and repeats are
        // allowed.
        foreach (var item in PlayerPrefs.GetString(saveKeys.suiJiShiJianKey).Split(new char[] { ',' }))
        {
            suiJiShiJianList.Add((enSuiJiShiJianType)Enum.Parse(typeof(enSuiJiShiJianType), item));
        }

    }


    public static void SaveSuiJiShiJian()
    {
        saveString.Clear();
        foreach (var item in suiJiShiJianList)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.ToString());
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.suiJiShiJianKey);
        else
            PlayerPrefs.SetString(saveKeys.suiJiShiJianKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 开放者资金期限Buff
    private static void ReadDianPuBuff()
    {
        dianPuBuffs.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.huoGuoDianBuffKey))
            return;
        // Pairs of buff name and time. Add throws on a repeated buff name.
        string[] values = PlayerPrefs.GetString(saveKeys.huoGuoDianBuffKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            enDianPuBuff dianPuBuff = (enDianPuBuff)Enum.Parse(typeof(enDianPuBuff), values[i]);
            DateTime lastDateTime = DateTime.Parse(values[i + 1]);
            dianPuBuffs.Add(dianPuBuff, lastDateTime);
        }


    }


    public static void SaveDianPuBuff()
    {
        saveString.Clear();
        foreach (var item in dianPuBuffs)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.ToString());
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.huoGuoDianBuffKey);
        else
            PlayerPrefs.SetString(saveKeys.huoGuoDianBuffKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion

    #region 随机试进时间记录
    private static void ReadLastSuiJiShiJianDateTime()
    {
        lastSuiJiShiJianDateTimes.Clear();
        if (!PlayerPrefs.HasKey(saveKeys.lastSuiJiShiJianDateTimeKey))
            return;
        // Pairs of event name and last time. Add throws on a repeated event name.
        string[] values = PlayerPrefs.GetString(saveKeys.lastSuiJiShiJianDateTimeKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            enSuiJiShiJianType suiJiShiJianType = (enSuiJiShiJianType)Enum.Parse(typeof(enSuiJiShiJianType), values[i]);
            DateTime lastDateTime = DateTime.Parse(values[i + 1]);
            lastSuiJiShiJianDateTimes.Add(suiJiShiJianType, lastDateTime);
        }


    }
    #region 随机试进时间记录

    public static void SaveLastSuiJiShiJianDateTime()
    {
        // Writes every pair currently in lastSuiJiShiJianDateTimes, using DateTime.ToString() for
        // the times.
        saveString.Clear();
        foreach (var item in lastSuiJiShiJianDateTimes)
        {
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.ToString());
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.lastSuiJiShiJianDateTimeKey);
        else
            PlayerPrefs.SetString(saveKeys.lastSuiJiShiJianDateTimeKey, saveString.ToString());
        PlayerPrefs.Save();

    }
    #endregion
    #endregion

    #region 音频数据
    /// <summary>
    /// 读取音频等级
    /// </summary>
    private static void ReadYinPin()
    {
        // Every level is reset to 0 first, and stored pairs then raise it. A stored id that is not
        // in yinPinDatas throws.
        foreach (var item in yinPinDatas)
        {
            item.Value.yinPinDengJi = 0;

        }
        if (!PlayerPrefs.HasKey(saveKeys.yinPinDataKey))
            return;

        string[] values = PlayerPrefs.GetString(saveKeys.yinPinDataKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 2)
        {
            int yinPinId = int.Parse(values[i]);
            yinPinDatas[yinPinId].yinPinDengJi = int.Parse(values[i + 1]);
        }

    }

    public static void SaveYinPin()
    {
        saveString.Clear();

        foreach (var item in yinPinDatas)
        {
            // Level-0 entries are left out, and ReadYinPin restores them as 0.
            if (item.Value.yinPinDengJi == 0)
                continue;
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.yinPinDengJi);
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.yinPinDataKey);
        else
            PlayerPrefs.SetString(saveKeys.yinPinDataKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 奖励数据

    private static void ReadJiangLiao()
    {
        // Every reward starts at level 0, with 0 accumulated and not claimed. Stored groups of
        // four fields then restore the level, accumulated value and flag for each id.
        foreach (var item in jiangLiaoDatas)
        {
            item.Value.dengJi = 0;
            item.Value.leiJiRenQi = 0;
            item.Value.isLingQuZhuangTai = false;
        }
        if (!PlayerPrefs.HasKey(saveKeys.jiangLiaoDataKey))
            return;
        string[] values = PlayerPrefs.GetString(saveKeys.jiangLiaoDataKey).Split(new char[] { ',' });
        for (int i = 0; i < values.Length; i += 4)
        {
            int jiangLiaoId = int.Parse(values[i]);
            jiangLiaoDatas[jiangLiaoId].dengJi = int.Parse(values[i + 1]);
            jiangLiaoDatas[jiangLiaoId].leiJiRenQi = int.Parse(values[i + 2]);
            jiangLiaoDatas[jiangLiaoId].isLingQuZhuangTai = bool.Parse(values[i + 3]);
        }

    }



    public static void SaveJiangLiao()
    {
        saveString.Clear();
        foreach (var item in jiangLiaoDatas)
        {
            // Entries at level 0 are skipped, so their accumulated value and flag are not stored
            // and read back as 0 and false.
            if (item.Value.dengJi == 0)
                continue;
            if (saveString.Length != 0)
                saveString.Append(',');
            saveString.Append(item.Key.ToString());
            saveString.Append(',');
            saveString.Append(item.Value.dengJi);
            saveString.Append(',');
            saveString.Append(item.Value.leiJiRenQi);
            saveString.Append(',');
            saveString.Append(item.Value.isLingQuZhuangTai);
        }


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.jiangLiaoDataKey);
        else
            PlayerPrefs.SetString(saveKeys.jiangLiaoDataKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 加速相关
    private static void ReadJiaSuData()
    {
        isJiaSu = false;
        jiaSuShengYuTianShu = 0;
        if (!PlayerPrefs.HasKey(saveKeys.jiaSuDataKey))
            return;

        string[] values = PlayerPrefs.GetString(saveKeys.jiaSuDataKey).Split(new char[] {','});

        // The stored text has the form "True,12": the flag goes through bool.Parse and the day
        // count through int.Parse.
        isJiaSu = bool.Parse(values[0]);
        jiaSuShengYuTianShu = int.Parse(values[1]);
    }

    public static void SaveJiaSuData()
    {
        // Writes the flag and the remaining days in that order, matching ReadJiaSuData.
        saveString.Clear();
        saveString.Append(isJiaSu.ToString());
        saveString.Append(',');
        saveString.Append(jiaSuShengYuTianShu);


        if (saveString.Length == 0)
            PlayerPrefs.DeleteKey(saveKeys.jiaSuDataKey);
        else
            PlayerPrefs.SetString(saveKeys.jiaSuDataKey, saveString.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    #region 调整次数池


    private static void ReadLastKuoJianGuangGaoShiJian()
    {
        // Defaults to DateTime.MinValue when nothing has been stored.
        lastKuoJianGuangGaoShiJian = DateTime.MinValue;
        if (!PlayerPrefs.HasKey(saveKeys.lastKuoJianGuangGaoShiJianKey))
            return;

        lastKuoJianGuangGaoShiJian = DateTime.Parse(PlayerPrefs.GetString(saveKeys.lastKuoJianGuangGaoShiJianKey));

    }

    public static void SaveLastKuoJianGuangGaoShiJian()
    {
        // The field and the stored text both come from GetCurrentDateDay, so they follow the game
        // clock rather than the device clock.
        lastKuoJianGuangGaoShiJian = GetCurrentDateDay();


        PlayerPrefs.SetString(saveKeys.lastKuoJianGuangGaoShiJianKey, GetCurrentDateDay().ToString());
        PlayerPrefs.Save();

    }
    #endregion
    #region 屏蔽词库

    /// <summary>
    /// Returns the first list entry all of whose characters appear somewhere in checkString, in any
    /// order or position, or an empty string if none does. For example, the entry "ab" matches
    /// "b-x-a". A null checkString throws at Contains.
    /// </summary>
    public static string GetPingBiCi(string checkString)
    {
        foreach (var item in pingBiCiList)
        {
            bool isPingBiCi = true;
            // Each character is tested on its own, so an entry matches even when its characters
            // are scattered through the text and not adjacent.
            foreach (char ch in item.ToCharArray())
            {
                if (!checkString.Contains(ch.ToString()))
                {
                    isPingBiCi = false;
                    break;
                }
            }
            if (isPingBiCi)
                return item;
        }
        // Reached only when no entry matched. Because of the trailing ',' entry, this happens only
        // for text that contains no comma.
        return string.Empty;
    }
        #endregion

    }
