/*
 * Shows one level of a xuanChuan option with its fee, its gain per day and its cost per unit of
 * gain, and on click passes the same data and level to the confirmation panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreXuanChuanJiBieItem : MonoBehaviour {

	public Text jiBieText;
	public Text xiaoGuoText;

	[HideInInspector]
	public int xuanChuanJiBie;
	public XuanChuanData xuanChuanData;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void SetXuanChuanData(XuanChuanData xuanChuanData, int xuanChuanJiBie){
		this.xuanChuanData = xuanChuanData;
		this.xuanChuanJiBie = xuanChuanJiBie;

		this.jiBieText.text = GameDatas.xuanChuanJiBieStrings [xuanChuanData.xuanChuanType] [xuanChuanJiBie];
		this.xiaoGuoText.text = "费用：" + CommonDefine.NumberToString (xuanChuanData.GetXuanChuanFeiYong (xuanChuanJiBie)) + "元\r\n" +
			"效果：+" + CommonDefine.NumberToString (xuanChuanData.GetXuanChuanXiaoGuo (xuanChuanJiBie, false)) + "客流量/日";
		// Cost per unit is the fee divided by the daily gain and by chiXuShiJian. For example, a
		// fee of 3000 with a gain of 100 over 3 gives 10.
		this.xiaoGuoText.text += "\r\n成本：" + CommonDefine.NumberToString (xuanChuanData.GetXuanChuanFeiYong (xuanChuanJiBie) / xuanChuanData.GetXuanChuanXiaoGuo(xuanChuanJiBie, false) / xuanChuanData.chiXuShiJian) + "元/客流量";
	}

	public void OnJiBieClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		GameManager.gameManagerInsta.xuanChuanPanel.ShowXuanChuanQueRenPanel (this.xuanChuanData, this.xuanChuanJiBie);
	}
}
