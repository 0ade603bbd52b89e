/*
 * Shows one yinPin tile in a grid that is read as a snake path, with arrows pointing to the next
 * tile, plus its name, level and image. A click shows the upgrade odds and, once confirmed, checks
 * the level cap, the earlier yinPin and the funds, then charges the cost and adds a random number
 * of levels. Saves go through GameDatas.SaveYinPin, and the panel's keDanJia is refreshed
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PreYinPinItem : MonoBehaviour {

	private const int MaxDengJi = 10;

	public Image yinPinImage;
	public Text yinPinNameText;
	public Text yinPinDengJiText;

	public GameObject rightJianTouGo;
	public GameObject downJianTouGo;
	public GameObject leftJianTouGo;

	[HideInInspector]
	public int gridIndex;
	public YinPinData yinPinData;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Even rows point right and odd rows point left, and the turning column points down. The
	/// turning column is fixed at 2, which is the right edge when constraintCount is 3.
	/// </summary>
	public void SetIndex(int gridIndex, int constraintCount){
		this.gridIndex = gridIndex;

		int rowIndex = gridIndex / constraintCount;
		int columnIndex = gridIndex % constraintCount;

		if(rowIndex % 2 == 0){
			if(columnIndex == 2){
				// No down arrow in the row 21/constraintCount - 1. With constraintCount 3 that is
				// row 6. Arrows are only switched on here, never off.
				if(rowIndex != 21 / constraintCount - 1)
					this.downJianTouGo.SetActive(true);
			}else{
				this.rightJianTouGo.SetActive(true);
			}
		}else{
			if(columnIndex == 0){
				if(rowIndex != 21 / constraintCount - 1)
					this.downJianTouGo.SetActive(true);
			}else{
				this.leftJianTouGo.SetActive(true);
			}
		}
	}

	public void SetYinPinData(YinPinData yinPinData){
		this.yinPinData = yinPinData;

		this.yinPinNameText.text = yinPinData.yinPinName;
		this.yinPinDengJiText.text = "Lv" + yinPinData.yinPinDengJi + "/" + MaxDengJi;

		this.yinPinImage.sprite = Resources.Load("YinPinImages/" + yinPinData.imageId, typeof(Sprite)) as Sprite;
		this.yinPinImage.SetNativeSize ();
		// The material is chosen by whether the level is still 0.
		this.yinPinImage.material = CommonDefine.GetImageMaterial (yinPinData.yinPinDengJi == 0);
	}

	public void OnYinPinClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		string shangShengGaiLv = string.Empty;
		foreach (var baoJiGaiLvPair in GameDatas.yinPinBaoJiGaiLvs) {
			if(!string.IsNullOrEmpty(shangShengGaiLv))
				shangShengGaiLv += "\r\n";
			// Key 10 is worded as going straight to the maximum. Other keys are worded as that
			// many levels.
			if (baoJiGaiLvPair.Key == 10) {
				shangShengGaiLv += "有" + System.Math.Round(baoJiGaiLvPair.Value * 100, 0) + "%的概率直接提升至满级";
			} else {
				shangShengGaiLv += "有" + System.Math.Round(baoJiGaiLvPair.Value * 100, 0) + "%的概率直接提升" + baoJiGaiLvPair.Key + "级";
			}
		}
		string promptString = "消耗" + CommonDefine.NumberToString(yinPinData.xiaoHaoZiJin) + "元资金将【" + yinPinData.yinPinName + "】的评级提升1级，提升后店铺客单价+1元/桌，是否立即提升？\r\n\r\n拼脸的时候到了:\r\n" + shangShengGaiLv;
		GameManager.gameManagerInsta.selectPanel.ShowPanel(promptString, "取  消", "确  定", delegate(int index) {
			if(index == 0)
				return;
			if(yinPinData.yinPinDengJi >= MaxDengJi){
				GameManager.gameManagerInsta.ShowPromptText("已经达到最大等级");
				return;
			}
			// Each yinPin after the first needs the entry one index before it in
			// GameDatas.yinPinDatas to be at MaxDengJi.
			if(yinPinData.yinPinId != 0 && GameDatas.yinPinDatas[yinPinData.yinPinId - 1].yinPinDengJi != MaxDengJi){
				GameManager.gameManagerInsta.ShowPromptText("需要前一个饮品评级为满级");
				return;
			}

			if(GameDatas.roleJiaMiData.ziJin < yinPinData.xiaoHaoZiJin){
				GameManager.gameManagerInsta.ShowPromptText("店铺资金不足");
				return;
			}

			RoleController.DoZiJinBianHua(-yinPinData.xiaoHaoZiJin);

			// Slot 0 holds 1 minus the sum of all listed odds, which is the plain outcome. The
			// later slots hold each listed chance in the order the dictionary gives them.
			List<double> suijiHuodeJilv = new List<double>();
			suijiHuodeJilv.Add(1);
			foreach(KeyValuePair<int, double> baoJiGaiLvPair in GameDatas.yinPinBaoJiGaiLvs){
				suijiHuodeJilv.Add(baoJiGaiLvPair.Value);
				suijiHuodeJilv[0] -= baoJiGaiLvPair.Value;
			}

			int upDengJi = 0;
			promptString = "饮品研发成功，店铺客单价得到提升";

			int randomIndex = CommonDefine.RandomHit(suijiHuodeJilv.ToArray());
			// Slot 4 jumps straight to MaxDengJi.
			if(randomIndex == 4){
				upDengJi = MaxDengJi - yinPinData.yinPinDengJi;
				promptString += "\r\n\r\n人品大爆发了，【" + yinPinData.yinPinName + "】的评级直接提升满级";
			}else{
				// Any other slot i gives i+1 levels, capped at the levels left. From level 8, slot
				// 2 would give 3 levels, capped to 2.
				upDengJi = randomIndex + 1;
				if(upDengJi > MaxDengJi - yinPinData.yinPinDengJi){
					upDengJi = MaxDengJi - yinPinData.yinPinDengJi;
				}
				// The extra message appears only for a bonus outcome that still gives more than
				// one level after the cap.
				if(randomIndex != 0 && upDengJi > 1){
					promptString += "\r\n\r\n运气还不错，【" + yinPinData.yinPinName + "】的评级直接提升" + upDengJi + "级";
				}
			}

			yinPinData.yinPinDengJi += upDengJi;
			GameDatas.SaveYinPin();

			this.SetYinPinData(yinPinData);

			GameManager.gameManagerInsta.yinPinPanel.RefreshKeDanJia();

			GameManager.gameManagerInsta.selectPanel.ShowPanel(promptString);
		});
	}
}
