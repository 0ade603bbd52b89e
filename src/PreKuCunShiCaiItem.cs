/*
 * Shows one stock entry: its image, its name, the stored quantity and the nearest shelf life or
 * expired amount. SetKuCunShiCai binds the entry and fills the static parts, RefreshKuCun can be
 * called again to update the numbers, and a click opens the details view in the kuCun panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PreKuCunShiCaiItem : MonoBehaviour {

	public Image shiCaiImage;
	public Text shiCaiNameText;
	public Text shiCaiShuLiangText;
	public Text baoZhiQiText;

	[HideInInspector]
	public KuCunShiCai kuCunShiCai;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// The image comes from the first CaiPin whose shiCaiId matches. If none matches, caiPin stays
	/// null and is passed on as null.
	/// </summary>
	public void SetKuCunShiCai(KuCunShiCai kuCunShiCai){
		this.kuCunShiCai = kuCunShiCai;

		CaiPin caiPin = null;
		foreach (KeyValuePair<int, CaiPin> caiPinPair in GameDatas.caiPinDatas) {
			if (caiPinPair.Value.shiCaiId == kuCunShiCai.shiCaiId) {
				caiPin = caiPinPair.Value;
				break;
			}
		}
		this.shiCaiImage.sprite = CommonDefine.LoadCaiPinImage (caiPin);
		this.shiCaiImage.SetNativeSize ();

		this.shiCaiNameText.text = GameDatas.shiCaiDatas [kuCunShiCai.shiCaiId].shiCaiName;

		this.RefreshKuCun ();
	}

	public void RefreshKuCun(){
		// The stored quantity is divided by 1000 and labelled KG.
		this.shiCaiShuLiangText.text = "库存：" + CommonDefine.NumberToString (this.kuCunShiCai.GetKuCunShuLiang () / 1000f) + "KG";

		// Element 0 holds the remaining days. When it is 0 or less, element 1 holds the expired
		// amount, which is scaled by 1000 like the stock.
		List<int> minBaoZhiQi = this.kuCunShiCai.GetMinBaoZhiQi ();
		if (minBaoZhiQi [0] > 0)
			this.baoZhiQiText.text = "<color=#717171>剩余保质期：" + minBaoZhiQi [0] + "天</color>";
		else {
			this.baoZhiQiText.text = "<color=#CF1D1D>已过期" + CommonDefine.NumberToString(minBaoZhiQi[1] / 1000f) + "KG</color>";
		}
	}

	public void OnShiCaiClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		GameManager.gameManagerInsta.kuCunPanel.ShowShiCaiXiangQing (this.kuCunShiCai);
	}
}
