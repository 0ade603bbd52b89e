/*
 * Shows one lianSuo shop with its image, its name and its accumulated income, and pays that income
 * out on click when isKeLingQu is set. After a payout it zeroes the income fields, saves, redraws
 * itself through SetLianSuoData, updates the flags in GameManager, and adds the amount to the
 * income record.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreLianSuoItem : MonoBehaviour {

	public Text lianSuoDianMingZi;
	public Image lianSuoJiaMengDianImage;

	public Text shouYiText;

	[HideInInspector]
	public LianSuoJiaMengData lianSuoJiaMengData;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void SetLianSuoData(LianSuoJiaMengData lianSuoJiaMengData){
		this.lianSuoJiaMengData = lianSuoJiaMengData;

		// Ids wrap over six sprites named 0–5 under LianSuoJiaMengDianImages, so id 7 uses sprite
		// 1.
		int lianSuoImageId = lianSuoJiaMengData.lianSuoId % 6;
		this.lianSuoJiaMengDianImage.sprite = Resources.Load("LianSuoJiaMengDianImages/" + lianSuoImageId, typeof(Sprite)) as Sprite;
		this.lianSuoJiaMengDianImage.SetNativeSize();

		this.lianSuoDianMingZi.text = GameDatas.lianSuoDianMingZis [lianSuoJiaMengData.lianSuoId];
		if (lianSuoJiaMengData.isKeLingQu) {
			this.shouYiText.text = "收益<color=#93ee79>(可领取)</color>\r\n";
		} else {
			this.shouYiText.text = "累计收益\r\n";
		}
		this.shouYiText.text += CommonDefine.NumberToString(lianSuoJiaMengData.GetKeLingQuShouYi()) + "元";
	}

	public void OnLianSuoClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		if (!this.lianSuoJiaMengData.isKeLingQu) {
			GameManager.gameManagerInsta.ShowPromptText ("每周一才可领取收益");
			return;
		}

		// The amount is read before the fields it comes from are reset below.
		double keLingQuShouYi = this.lianSuoJiaMengData.GetKeLingQuShouYi();
		RoleController.DoZiJinBianHua (keLingQuShouYi);

		// Both fields are zeroed in one chained assignment, which also clears the figure returned
		// by GetKeLingQuShouYi when the item is redrawn.
		this.lianSuoJiaMengData.zongDianZhouLiRu = this.lianSuoJiaMengData.guDingShouYi = 0;
		this.lianSuoJiaMengData.isKeLingQu = false;

		GameDatas.SaveLianSuoJiaMengDatas ();
		this.SetLianSuoData (this.lianSuoJiaMengData);

		GameManager.gameManagerInsta.RefreshKeYongFlg ();

		// The record holds whole numbers, so the amount is rounded up. For example, 1234.2 is
		// stored as 1235.
		GameDatas.dianPuYingYeJiLuData.lianSuoJingYingShouRu += (long)Mathf.Ceil ((float)keLingQuShouYi);
		GameDatas.SaveDianPuYingYeJiLu ();

		GameManager.gameManagerInsta.ShowPromptText ("成功领取" + CommonDefine.NumberToString (keLingQuShouYi) + "元收益", false);
	}
}
