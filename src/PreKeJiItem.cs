/*
 * Draws one upgrade node for a keJi type and lets the player buy its next level. SetKeJiItemId
 * splits the item id into a keJi type and a range of levels, and RefreshKeJiItem shows whether the
 * shared level in GameDatas.keJis is below, inside or past that range. OnKeJiClick runs the same
 * range test, asks for confirmation with a cost and gain, and on confirm charges funds, stores the
 * new level and refreshes the panel and every ChuShi.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreKeJiItem : MonoBehaviour {

	private const int MaxDengJi = 10;

	public Image keJiImage;
	public Sprite yuan1Sprite;
	public Sprite yuan2Sprite;
	public Sprite yuan3Sprite;

	public Text keJiText;
	public int keJiItemId;

	/// <summary>
	/// Type and the inclusive level range [minKeJiDengJi, maxKeJiDengJi] covered by this item; all
	/// three are derived in SetKeJiItemId, so the other methods need it called first.
	/// </summary>
	private enKeJiType keJiType;
	private int minKeJiDengJi;
	private int maxKeJiDengJi;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetKeJiItemId(int keJiItemId){
		this.keJiItemId = keJiItemId;
		// Ids cycle through four types, and each group of four ids covers the next block of
		// levels. With a block of N levels, id 6 is type 2 and covers levels N+1 to 2N.
		this.keJiType = (enKeJiType)(keJiItemId % 4);
		this.minKeJiDengJi = (keJiItemId / 4) * GameDatas.KeJiItemDengJiCount + 1;
		this.maxKeJiDengJi = this.minKeJiDengJi + GameDatas.KeJiItemDengJiCount - 1;

		this.RefreshKeJiItem ();
	}

	/// <summary>
	/// A missing dictionary entry counts as level 0.
	/// </summary>
	public void RefreshKeJiItem(){
		int currentDengJi = 0;
		if (GameDatas.keJis.ContainsKey (this.keJiType)) {
			currentDengJi = GameDatas.keJis [this.keJiType];
		}

		this.keJiText.text = string.Empty;
		// Locked while the level before this block is not yet reached. If the block starts at 11,
		// level 9 is locked and level 10 is open.
		if (currentDengJi + 1 < this.minKeJiDengJi) {
			this.keJiText.text += "<color=#c1bfb6>0/" + MaxDengJi + "</color>";
			this.keJiImage.sprite = this.yuan3Sprite;
		} else if (currentDengJi >= this.maxKeJiDengJi) {
			this.keJiImage.sprite = this.yuan1Sprite;
			this.keJiText.text += "<color=#ffffff>" + MaxDengJi + "/" + MaxDengJi + "</color>";
		} else {
			this.keJiImage.sprite = this.yuan2Sprite;
			// Progress is MaxDengJi minus the levels still left in the block. With a block of
			// 11–20 and level 13, this shows 10-(20-13) = 3, so "3/10".
			this.keJiText.text += "<color=#6c3513>" + (MaxDengJi - (this.maxKeJiDengJi - currentDengJi)) + "/" + MaxDengJi + "</color>";
		}
	}

	/// <summary>
	/// Re-reads the stored level instead of trusting the displayed state, so the lock and max
	/// checks match the current data.
	/// </summary>
	public void OnKeJiClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		int currentDengJi = 0;
		if (GameDatas.keJis.ContainsKey (this.keJiType)) {
			currentDengJi = GameDatas.keJis [this.keJiType];
		}

		if (currentDengJi + 1 < this.minKeJiDengJi) {
			GameManager.gameManagerInsta.ShowPromptText ("需要先激活前置科技");
			return;
		} else if (currentDengJi >= this.maxKeJiDengJi) {
			GameManager.gameManagerInsta.ShowPromptText ("该科技已经满级");
			return;
		}

		// Cost and gain come from the entry for the next level.
		double huaFei = GameDatas.keJiDatas [currentDengJi + 1].jiHuoHuaFei [this.keJiType];
		int upZhibiao = GameDatas.keJiDatas [currentDengJi + 1].jiHuoZengJiaXiaoLv [this.keJiType];
		// jiHuoZengJiaXiaoLv is subtracted across levels, so the prompt shows only the increase
		// this level adds. At level 0 no earlier entry is read.
		if (currentDengJi != 0) {
			upZhibiao -= GameDatas.keJiDatas [currentDengJi].jiHuoZengJiaXiaoLv [this.keJiType];
		}

		GameManager.gameManagerInsta.selectPanel.ShowPanel ("花费" + CommonDefine.NumberToString (huaFei) + "元激活" + (currentDengJi + 1) + "级" + CommonDefine.GetEnumDescription (this.keJiType) + "科技，激活后" + CommonDefine.GetEnumDescription (this.keJiType) + "提升" + CommonDefine.NumberToString (upZhibiao) + "，是否确定激活？", "取  消", "确  定", delegate(int index) {
			// Index 0 is the first button, the cancel choice.
			if (index == 0)
				return;
			// Funds are checked again when the player confirms, not when the prompt opens.
			if (GameDatas.roleJiaMiData.ziJin < huaFei) {
				GameManager.gameManagerInsta.ShowPromptText ("资金不足，激活科技失败");
				return;
			}

			RoleController.DoZiJinBianHua (-huaFei);

			// currentDengJi is captured by the callback, so the increment turns the level read at
			// click time into the new stored level.
			currentDengJi++;
			if(GameDatas.keJis.ContainsKey(this.keJiType))
				GameDatas.keJis [this.keJiType] = currentDengJi;
			else
				GameDatas.keJis.Add (this.keJiType, currentDengJi);
			GameDatas.SaveKeJi();
			GameDatas.SaveKeJi ();

			GameManager.gameManagerInsta.ShowPromptText("成功激活科技", false);
			GameManager.gameManagerInsta.keJiPanel.RefreshPanel ();

			// Each ChuShi recomputes its speed so the new level takes effect right away.
			foreach (ChuShi chuShi in GameDatas.chuShis) {
				chuShi.RefreshChuCaiSuDu ();
			}
		});
	}
}
