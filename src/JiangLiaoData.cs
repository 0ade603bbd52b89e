using UnityEngine;

//酱料类
public class JiangLiaoData {
	
	//酱料Id
	public int jiangLiaoId;
	//酱料名
	public string jiangLiaoName;
	//消耗资金（单位：分）
	public int xiaoHaoZiJin;
	//平均每天最小客流量
	public int pingJunMeiTianZuiXiaoKeLiuLiang;
	//等级  即用了多少个xiaoHaoZiJin
	public int dengJi;
	//累计人气
	public int leiJiRenQi;
	//是否领取状态
	public bool isLingQuZhuangTai;

	//获取升级所需资金  即xiaoHaoZiJin 倍
	public long GetShengJiZiJin(){
		// Cost grows geometrically with level. Example: id 0, xiaoHaoZiJin 100, dengJi 2 gives 100
		// × 1.9² = 361; higher ids raise the base by id/40.
		return (long)(xiaoHaoZiJin * Mathf.Pow(1.9f+(float)jiangLiaoId/40, dengJi));
	}

	//获取最新的人气值
	public int GetZuiXinRenQiZhi(){
		// Example: 50 minimum daily visitors at level 3 gives 50 × 3 × 2 / 100 × 7 = 21.
		return (int)(pingJunMeiTianZuiXiaoKeLiuLiang * dengJi * 2 / 100f * 7);
	}

}
