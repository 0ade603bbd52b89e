/*
 * Computes a payout as total revenue times a ratio looked up by lianSuoId, plus a fixed amount,
 * floored at zero.
 */
using UnityEngine;

public class LianSuoJiaMengData{
	
	public int lianSuoId;
	public double zongDianZhouLiRu;
	public double guDingShouYi;
	public bool isKeLingQu;

	public double GetKeLingQuShouYi(){
		FangChanData fangChanData = RoleController.GetLianSuoToFangChan (lianSuoId);
		double shouYi = zongDianZhouLiRu * fangChanData.lianSuoDianShouYiBiLi + guDingShouYi;
		if (shouYi < 0) {
			shouYi = 0;
		}
		return shouYi;
	}
	
}
