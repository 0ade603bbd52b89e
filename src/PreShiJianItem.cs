/*
 * Handles a click on one pending random event, chosen by shiJianType, by opening dialogs through
 * selectPanel. Each handler ends by calling OnShiJianOver, which removes the event from
 * GameDatas.suiJiShiJianList, saves, refreshes the main UI and re-runs the closing check if the
 * shop is in DaiDaYang. Paths that return early without calling it, such as too few funds, an ad
 * not fully watched or the info-only MingRenGuangLin dialog, leave the event pending so it can be
 * clicked again. Some handlers change GameDatas.dianPuBuffs or the lasting keLiuLiang bonuses and
 * save them right away.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class PreShiJianItem : MonoBehaviour {

	/// <summary>
	/// Set by whoever creates the item. Types not handled in the switch do nothing on click.
	/// </summary>
	[HideInInspector]
	public enSuiJiShiJianType shiJianType;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void OnShiJianButtonClick(){
		GameManager.gameManagerInsta.soundManager.PlayButtonSound ();

		switch (this.shiJianType) {
		case enSuiJiShiJianType.GuoQiShiCai:
			DoGuoQiShiCai ();
			break;
		case enSuiJiShiJianType.KaiFaZheZiJin:
			DoKaiFaZheZiJin ();
			break;
		case enSuiJiShiJianType.YongCanGuKe100:
		case enSuiJiShiJianType.YongCanGuKe200:
		case enSuiJiShiJianType.YongCanGuKe300:
		case enSuiJiShiJianType.YongCanGuKe500:
		case enSuiJiShiJianType.YongCanGuKe700:
		case enSuiJiShiJianType.YongCanGuKe1000:
		case enSuiJiShiJianType.YongCanGuKe1500:
		case enSuiJiShiJianType.YongCanGuKe2000:
			DoYongCanGuKe ();
			break;
		case enSuiJiShiJianType.MingRenGuangLin:
			DoMingRenGuangLin ();
			break;
		case enSuiJiShiJianType.MaxPaiDui:
			DoMaxPaiDuiSelect ();
			break;
		}
	}

	private void DoGuoQiShiCai(){
		// The compensation table is indexed from 0 while dianPuDengJi starts at 1.
		int peiChangJinE = GameDatas.guoQiShiCaiPeiChangJinE [GameDatas.dianPuDengJi - 1];
		string text = "顾客发现店铺使用了过期食材，嚷嚷着叫老板来处理…\r\n\r\n※顾客：老板，你今儿拿" + CommonDefine.NumberToString(peiChangJinE) + "元给我，这件事咱就算私了了，否则我现在立马打12315投诉你们！";
		GameManager.gameManagerInsta.selectPanel.ShowPanel(text, "私  了", "拒  绝", delegate(int index) {
			// Here index 0 is the first button, which pays, unlike the event dialogs below where
			// the first button refuses.
			if(index == 0){
				if(GameDatas.roleJiaMiData.ziJin < peiChangJinE){
					// Returns without ending the event, so it stays available.
					GameManager.gameManagerInsta.selectPanel.ShowPanel("资金不足，无法支付赔偿金进行私了。","确  定");
					return;
				}

				RoleController.DoZiJinBianHua(-peiChangJinE);

				GameManager.gameManagerInsta.selectPanel.ShowPanel("你支付了赔偿金，该顾客哼着小曲离开了。", "确  定", delegate(int index2) {
					OnShiJianOver();
				}, false);
			}else{
				GameManager.gameManagerInsta.selectPanel.ShowPanel("你拒绝私了，该顾客拨打了12315进行投诉，本店声誉受到了影响。<color=#CF1D1D>\r\n\r\n<特殊事件：日客流量降低50%，持续" + GameDatas.dianPuBuffDatas[enDianPuBuff.JiangDiKeLiu] + "天></color>", "确  定", delegate(int index2) {
					// The existing buff is removed first because Dictionary.Add throws on a key
					// that is already there. A refusal therefore resets the expiry instead of
					// stacking it.
					if(GameDatas.dianPuBuffs.ContainsKey(enDianPuBuff.JiangDiKeLiu)){
						GameDatas.dianPuBuffs.Remove(enDianPuBuff.JiangDiKeLiu);
					}
					GameDatas.dianPuBuffs.Add(enDianPuBuff.JiangDiKeLiu, GameDatas.GetCurrentDateDay().AddDays(1));
					GameDatas.SaveDianPuBuff();

					OnShiJianOver();
				}, false);
			}
		});
	}

	private void DoKaiFaZheZiJin(){
		// Base amount doubles with each shop level, plus a share of the weekly profit. At level 3
		// the base is 5000*2^2 = 20000.
		double kaiFaZheZiJin = 5000d * Math.Pow (2, GameDatas.dianPuDengJi - 1) + RoleController.GetDianPuZhouLiRun () * GameDatas.kaiFaZheZiJinLiRunBiLi;
		string text = "每" + GameDatas.weekStrings [GameDatas.KaiFaZheZiJinShiJian] + "可领取一次开发者资金，当前可领取" + CommonDefine.NumberToString (kaiFaZheZiJin) + "元（开发者资金额度与店铺等级和利润相关，每次领取时有一定概率获得3倍资金），是否立即领取？\r\n<需要完整观看一段15-30秒的赞助商广告>";
		GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "拒  绝", "领  取", delegate(int index) {
			if (index == 0) {
				OnShiJianOver();
			} else {
				// The three callbacks handle a fully watched ad, an ad that was not fully watched,
				// and an ad that was not available. Only the first one pays and ends the event.
				AdController.adControllerInsta.ShowRewardBasedVideoAd (new AdCallBack (() => {
					DoLingQuKaiFaZheZiJin (kaiFaZheZiJin);
				}), new AdCallBack (() => {
					GameManager.gameManagerInsta.selectPanel.ShowPanel ("未完整观看赞助商广告，苦逼的程序员拒绝给你发放开发者资金。");
				}), new AdCallBack (() => {
					GameManager.gameManagerInsta.selectPanel.ShowPanel ("哎呀妈呀，苦逼的程序员在去拉广告赞助的时候掉茅坑了！\r\n\r\n<无赞助商广告可用，请确保手机网络通畅或稍后再试>");
				}));
			}
		});
	}

	private void DoLingQuKaiFaZheZiJin(double kaiFaZheZiJin){
		string bonus = string.Empty;

		// With probability KaiFaZheZiJinJiaBeiGaiLv the amount triples, so 20000 becomes 60000,
		// and "(x3)" is added to the message.
		if (CommonDefine.RandomHit (GameDatas.KaiFaZheZiJinJiaBeiGaiLv)) {
			kaiFaZheZiJin *= 3;
			bonus = "(x3)";
		}

		RoleController.DoZiJinBianHua (kaiFaZheZiJin);

		// Rounded up before being added to the whole-number income record.
		GameDatas.dianPuYingYeJiLuData.kaiFaZheZiJinShouRu += (long)Mathf.Ceil ((float)kaiFaZheZiJin);
		GameDatas.SaveDianPuYingYeJiLu ();

		// The event is cleared before the result dialog opens.
		OnShiJianOver();
		GameManager.gameManagerInsta.selectPanel.ShowPanel("成功获得" + CommonDefine.NumberToString(kaiFaZheZiJin) + "元" + bonus + "开发者资金。", "确  定", null, false);
	}

	private void DoYongCanGuKe(){
		GameManager.gameManagerInsta.selectPanel.ShowPanel ("店铺日接待用餐顾客数超过" + GameDatas.yongCanGuKeShuShiJianDatas [this.shiJianType] + "，可立即领取程序员奖励的永久+1基础客流量/日。", "领  取", delegate(int index) {
			// Adds a permanent +1 entry under this event type with Add, so no entry for this type
			// can exist yet.
			GameDatas.suiJiShiJianAddKeLiuLiangs.Add(this.shiJianType, 1);
			GameDatas.SaveSuiJiShiJianAddKeLiuLiang();

			// If the shop is in DaiDaYang, the new guests are generated again so the bonus takes
			// effect now.
			if(GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiDaYang){
				RoleController.InitNewDayGuKe();
			}
			OnShiJianOver();
		});
	}

	private void DoMingRenGuangLin(){
		if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiDaYang) {
			// A result of 1 from DoCheckDaYang leads to the rules dialog. Any other result goes on
			// to judge the day.
			if (RoleController.DoCheckDaYang () == 1) {
				string text = "今日名人光临，所有顾客用餐时间加倍，若店铺接待完所有顾客且用餐顾客率达到90%则可获得永久+" + GameDatas.MingXingShiJianAddKeLiuLiang + "基础客流量/日的奖励且未来3天店铺客流量+20%，基础客流量奖励可重复累积获得。\r\n\r\n打烊后可在此处查看任务完成情况。";
				GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "确  定");
			} else {
				int totalGuKeShu = 0;
				// The day's guest total is the sum of all newGuKeTimes values.
				foreach (KeyValuePair<int, int> gukePair in GameDatas.newGuKeTimes) {
					totalGuKeShu += gukePair.Value;
				}

				// Both conditions must hold. The float cast keeps the ratio from using integer
				// division: 180 of 200 gives 0.9 and passes, while 179 gives 0.895 and fails.
				if (GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu == totalGuKeShu && GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu / (float)totalGuKeShu >= 0.9f) {
					string text = "<color=#93ee79>" + "完成在名人光临日接待完所有顾客且用餐顾客率不低于90%事件，获得永久+" + GameDatas.MingXingShiJianAddKeLiuLiang + "基础客流量/日且未来3天店铺客流量+20%。</color>";
					GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "领取奖励", delegate(int index) {
						// Unlike DoYongCanGuKe, this bonus adds to any earlier reward of the same
						// type, so repeated wins stack.
						if (GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey (this.shiJianType)) {
							GameDatas.suiJiShiJianAddKeLiuLiangs [this.shiJianType] += GameDatas.MingXingShiJianAddKeLiuLiang;
						} else {
							GameDatas.suiJiShiJianAddKeLiuLiangs.Add (this.shiJianType, GameDatas.MingXingShiJianAddKeLiuLiang);
						}
						GameDatas.SaveSuiJiShiJianAddKeLiuLiang ();

						if (GameDatas.dianPuBuffs.ContainsKey (enDianPuBuff.ZengJiaKeLiu)) {
							GameDatas.dianPuBuffs.Remove (enDianPuBuff.ZengJiaKeLiu);
						}
						GameDatas.dianPuBuffs.Add (enDianPuBuff.ZengJiaKeLiu, GameDatas.GetCurrentDateDay ().AddDays (1));
						GameDatas.SaveDianPuBuff ();

						OnShiJianOver();

						GameManager.gameManagerInsta.ShowPromptText ("领取奖励成功", false);
					}, false);
				} else {
					string text = string.Empty;
					// When both conditions fail, the message names only the missing guests.
					if (GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu != totalGuKeShu) {
						text = "<color=#CF1D1D>在名人光临日未接待完所有顾客，获取客流量奖励失败。</color>";
					} else {
						text = "<color=#CF1D1D>在名人光临日顾客用餐率低于90%，获取客流量奖励失败。</color>";
					}
					GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "确  定", delegate(int index) {
						OnShiJianOver();
					}, false);
				}
			}
		} else {
			// Outside DaiDaYang only the rules are shown and the event stays pending.
			string text = "今日名人光临，所有顾客用餐时间加倍，若店铺接待完所有顾客且用餐顾客率达到90%则可获得永久+" + GameDatas.MingXingShiJianAddKeLiuLiang + "基础客流量/日的奖励且未来3天店铺客流量+20%，基础客流量奖励可重复累积获得。\r\n\r\n打烊后可在此处查看任务完成情况。";
			GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "确  定");
		}
	}

	private void DoMaxPaiDuiSelect(){
		string text = "苦逼的程序员：店里有名人来的时候所有顾客都在围观，吃饭磨磨唧唧的，外面一堆排队的顾客在抱怨，需不需要我来帮助一下你呀？\r\n<color=#93ee79><特殊事件：完整观看一段15-30秒的赞助商广告后可获得店铺排队人数上限提升至999人，排队时间上限提升至999分钟的buff，持续1天></color>";
		GameManager.gameManagerInsta.selectPanel.ShowPanel (text, "拒  绝", "接  受", delegate(int index) {
			if (index == 0) {
				OnShiJianOver();
			} else {
				AdController.adControllerInsta.ShowRewardBasedVideoAd (new AdCallBack (() => {
					DoMaxPaiDui ();
				}), new AdCallBack (() => {
					GameManager.gameManagerInsta.selectPanel.ShowPanel ("未完整观看赞助商广告，苦逼的程序员拒绝给你帮助。");
				}), new AdCallBack (() => {
					GameManager.gameManagerInsta.selectPanel.ShowPanel ("哎呀妈呀，苦逼的程序员在去拉广告赞助的时候掉茅坑了！\r\n\r\n<无赞助商广告可用，请确保手机网络通畅或稍后再试>");
				}));
			}
		});
	}

	private void DoMaxPaiDui(){
		// Replaced rather than added, to avoid a duplicate-key exception. Unlike the other buffs,
		// its expiry is today's date, not the next day.
		if (GameDatas.dianPuBuffs.ContainsKey (enDianPuBuff.dianPuFanBao)) {
			GameDatas.dianPuBuffs.Remove (enDianPuBuff.dianPuFanBao);
		}
		GameDatas.dianPuBuffs.Add (enDianPuBuff.dianPuFanBao, GameDatas.GetCurrentDateDay ());
		GameDatas.SaveDianPuBuff ();
		// The queue display is refreshed right away because this buff changes the queue limits it
		// shows.
		GameManager.gameManagerInsta.mainUIPanel.RefreshPaiDuiText ();

		GameManager.gameManagerInsta.selectPanel.ShowPanel ("获得苦逼的程序员的帮助，店铺排队人数上限提升至999人，排队时间上限提升至999分钟，持续1天");
		OnShiJianOver ();
	}

	/// <summary>
	/// Must run after each completed event, or the event stays in the list and on screen.
	/// </summary>
	private void OnShiJianOver(){
		GameDatas.suiJiShiJianList.Remove (this.shiJianType);
		GameDatas.SaveSuiJiShiJian ();
		GameManager.gameManagerInsta.mainUIPanel.RefreshSuiJiShiJian ();

		// In DaiDaYang the closing check runs again, since a pending event may have been holding
		// it.
		if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiDaYang) {
			RoleController.DoCheckDaYang ();
		}
	}
}
