/*
 * Records one shop level-up: the new level, when it happened, funds and popularity at that time,
 * an upload flag and a DianPuYingYeJiLuData of business counters. The counters round-trip through
 * a comma-joined string: GetSaveString writes fifteen fields, and ParseDataString reads them back
 * in the same order. CopyJiLuData duplicates one counter record into another by reflection.
 */
using System;
using System.Text;

/// <summary>
/// 店铺升级记录数据
/// </summary>
public class DianPuShengJiJiLuData {

    public int dianPuDengJi;

    public DateTime jingShengShiJian;

    public long currentDianPuZiJin;

    public long currentDianPuRenQi;

    public bool isUpload;

    /// <summary>
    /// Created with the record, so the nested counters start non-null and at zero.
    /// </summary>
    public DianPuYingYeJiLuData dianPuYingYeJiLuData = new DianPuYingYeJiLuData();
}

public class DianPuYingYeJiLuData {
    
    public long jieDaiGuKeShu;
    
    public int paiSongChuanDanCiShu;
    public int saoLouCiShu;
    public int shiPinGuangGaoCiShu;
    public int diTeGuangGaoCiShu;
    public int wangHongHeZuoCiShu;
    public int yingShiZhiRuCiShu;

    public long yingYeShouRu;
    public long yinPinShouRu;
    public long kaiFaZheZiJinShouRu;
    public long daiKuanShouRu;
    public long lianSuoJingYingShouRu;
    public long liBaoZiJinShouRu;

    public long zongShouRu;
    public long zongZhiChu;

    /// <summary>
    /// Fields are comma-joined with a trailing comma. ParseDataString must read them in this same
    /// order.
    /// </summary>
    public string GetSaveString() {
        StringBuilder s = new StringBuilder();
        s.Append(jieDaiGuKeShu.ToString());
        s.Append(CommonDefine.splitChar);
        s.Append(paiSongChuanDanCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(saoLouCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(shiPinGuangGaoCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(diTeGuangGaoCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(wangHongHeZuoCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(yingShiZhiRuCiShu);
        s.Append(CommonDefine.splitChar);
        s.Append(yingYeShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(yinPinShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(kaiFaZheZiJinShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(daiKuanShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(lianSuoJingYingShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(liBaoZiJinShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(zongShouRu);
        s.Append(CommonDefine.splitChar);
        s.Append(zongZhiChu);
        s.Append(CommonDefine.splitChar);
        return s.ToString();
    }

    public void ParseDataString(string dataString) {
        // Splitting GetSaveString output yields sixteen parts, the last one empty because of the
        // trailing comma; only the first fifteen are read. A shorter string throws when the index
        // runs past the end, and non-numeric text throws in Parse.
        string[] datas = dataString.Split(CommonDefine.splitChar);
        int p = 0;
        jieDaiGuKeShu = long.Parse(datas[p++]);
        paiSongChuanDanCiShu = int.Parse(datas[p++]);
        saoLouCiShu = int.Parse(datas[p++]);
        shiPinGuangGaoCiShu = int.Parse(datas[p++]);
        diTeGuangGaoCiShu = int.Parse(datas[p++]);
        wangHongHeZuoCiShu = int.Parse(datas[p++]);
        yingShiZhiRuCiShu = int.Parse(datas[p++]);
        yingYeShouRu = long.Parse(datas[p++]);
        yinPinShouRu = long.Parse(datas[p++]);
        kaiFaZheZiJinShouRu = long.Parse(datas[p++]);
        daiKuanShouRu = long.Parse(datas[p++]);
        lianSuoJingYingShouRu = long.Parse(datas[p++]);
        liBaoZiJinShouRu = long.Parse(datas[p++]);
        zongShouRu = long.Parse(datas[p++]);
        zongZhiChu = long.Parse(datas[p++]);
    }

    public long GetZongFenLeiShouRu() {
        // Sums the six income categories only; zongShouRu, zongZhiChu and the count fields are
        // left out.
        return yingYeShouRu + yinPinShouRu + kaiFaZheZiJinShouRu + daiKuanShouRu + lianSuoJingYingShouRu + liBaoZiJinShouRu;
    }

    public void CopyJiLuData(DianPuYingYeJiLuData resDianPuYingYeJiLu) {
        // GetFields returns the public fields, so a public field added later is copied too, while
        // properties and private fields are not. Every field here is a number, so the copy shares
        // nothing with the source.
        foreach (var item in typeof(DianPuYingYeJiLuData).GetFields()) {
            item.SetValue(this, item.GetValue(resDianPuYingYeJiLu));
        }
    }
}
