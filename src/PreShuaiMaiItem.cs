/*
 * Shows one shuaiMai offer with its image, name, quantity, yesterday's usage, current stock,
 * remaining shelf life and price. A click toggles selectFlgGo and asks the shuaiMai panel to
 * recompute the total, so the selection state is held only in whether that object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreShuaiMaiItem : MonoBehaviour {

	public Image shiCaiImage;
	public Text shiCaiNameText;
	public Text shiCaiShuLiangText;
	public Text baoZhiQiText;
	public Text zuoRiXiaoHaoText;
	public Text xianYouKuCunText;
	public Text jiaGeText;

	public GameObject selectFlgGo;

	[HideInInspector]
	public ShuaiMaiData shuaiMaiData;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void SetShuaiMaiData(ShuaiMaiData shuaiMaiData){
		this.shuaiMaiData = shuaiMaiData;

		// Takes the first CaiPin with the same shiCaiId, or null if none matches.
		CaiPin caiPin = null;
		foreach (var caiPinPair in GameDatas.caiPinDatas) {
			if (caiPinPair.Value.shiCaiId == shuaiMaiData.shiCaiId) {
				caiPin = caiPinPair.Value;
				break;
			}
		}
		this.shiCaiImage.sprite = CommonDefine.LoadCaiPinImage (caiPin);
		this.shiCaiImage.SetNativeSize ();

		this.shiCaiNameText.text = GameDatas.shiCaiDatas [shuaiMaiData.shiCaiId].shiCaiName;
		// shiCaiShuLiang is printed as KG without scaling, unlike the stock values below.
		this.shiCaiShuLiangText.text = "数量：" + CommonDefine.NumberToString (shuaiMaiData.shiCaiShuLiang) + "KG";

		double zuoRiXiaoHao = 0;
		foreach (var caiPinPair in GameDatas.caiPinDatas) {
			if (caiPinPair.Value.shiCaiId == shuaiMaiData.shiCaiId) {
				// Yesterday's sales times needShuLiang per sale, divided by 1000. For example, 50
				// sales with 200 each give 10 KG.
				zuoRiXiaoHao = caiPinPair.Value.GetZuoRiXiaoShou() * caiPinPair.Value.needShuLiang / 1000f;
				break;
			}
		}
		this.zuoRiXiaoHaoText.text = "昨日消耗：" + CommonDefine.NumberToString (zuoRiXiaoHao) + "KG";

		double xianYouKuCun = 0;
		// Stock stays 0 when this shiCaiId has no entry in shiCaiKuCuns.
		if (GameDatas.shiCaiKuCuns.ContainsKey (shuaiMaiData.shiCaiId)) {
			xianYouKuCun = GameDatas.shiCaiKuCuns [shuaiMaiData.shiCaiId].GetKuCunShuLiang() / 1000f;
		}
		this.xianYouKuCunText.text = "现有库存：" + CommonDefine.NumberToString (xianYouKuCun) + "KG";

		baoZhiQiText.text = "剩余保质期：" + CommonDefine.NumberToString (shuaiMaiData.shengYuBaoZhiQi) + "天";
		// zheKou is shown multiplied by 10, so 0.8 is printed as 8.
		jiaGeText.text = "甩卖价格：" + CommonDefine.NumberToString (shuaiMaiData.GetJiaGe()) + "元（" + CommonDefine.NumberToString (shuaiMaiData.zheKou * 10) + "折）";
	}

	public void OnShiCaiClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		this.selectFlgGo.SetActive (!this.selectFlgGo.activeSelf);
		GameManager.gameManagerInsta.shuaiMaiPanel.RefreshZongJia ();
	}
}
