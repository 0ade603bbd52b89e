/*
 * Tracks stock of one item as quantities keyed by a date string, plus a list of those keys kept in
 * ascending date order. Adding merges into a date bucket and re-sorts. Using consumes from the
 * oldest buckets first, drops emptied ones, and removes this entry from GameDatas.shiCaiKuCuns
 * once the total reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KuCunShiCai {

	//蔬菜ID
	public int shiCaiId;
	//蔬菜数据key-购买日期  value-库存数量
	public Dictionary<string,int> shiCaiDatas=new Dictionary<string, int>();
	//购买日期列表
	public List<string> sortCaiGouRiQiList = new List<string>();

	//构造
	public KuCunShiCai(int shiCaiId){
		this.shiCaiId = shiCaiId;
	}

	//添加库存
	public void AddKuCun(int shuLiang,DateTime shengChanRiQi){
		string gameDateTimeString = RoleController.GetGameDateTimeString(shengChanRiQi);

		if (shiCaiDatas.ContainsKey(gameDateTimeString)) {
			shiCaiDatas [gameDateTimeString] += shuLiang;
		} else {
			shiCaiDatas.Add(gameDateTimeString,shuLiang);
		}

		RefreshSortCaiGouRiQi ();
	}

	//使用蔬菜菜 true保质期已经为0（需要报废）
	public bool ShiYongShiCai(int shuLiang){
		
		bool isBaoFei=false;
		// Read from the oldest bucket before anything is consumed; throws if no buckets exist.
		isBaoFei = GetMinBaoZhiQi()[0]<=0;

		List<string> keyList = new List<string>();
		// Oldest first: with buckets 3 and 5 and a request of 4, the first is marked for removal,
		// shuLiang drops to 1, and the second is left with 4.
		foreach (string key in sortCaiGouRiQiList) {
			if (shiCaiDatas [key] >= shuLiang) {
				shiCaiDatas [key] -= shuLiang;
				if (shiCaiDatas [key] == 0) {
					keyList.Add (key);
				}
				break;
			} else {
				keyList.Add (key);
				shuLiang -= shiCaiDatas [key];
			}
		}

			// Removal waits until after the loop because changing the list inside its foreach
			// would throw.
			foreach(string key in keyList){
				shiCaiDatas.Remove(key);
				sortCaiGouRiQiList.Remove (key);
			}

		if (GetKuCunShuLiang () <= 0) {
			GameDatas.shiCaiKuCuns.Remove (shiCaiId);
		}

		return isBaoFei;
	}

	//刷新购买日期列表
	public void RefreshSortCaiGouRiQi(){
		sortCaiGouRiQiList.Clear ();
		foreach (var item in shiCaiDatas) {
			sortCaiGouRiQiList.Add (item.Key);
		}
		// Each key must parse with DateTime.Parse; the whole-day difference orders the keys.
		sortCaiGouRiQiList.Sort (delegate(string rq1,string rq2) {
			DateTime dt1 = DateTime.Parse(rq1);
			DateTime dt2 = DateTime.Parse(rq2);
			return (int)(dt1-dt2).TotalDays;
		});
	}

	//获取该蔬菜总库存量
	public int GetKuCunShuLiang(){
		int zongShuLiang=0;
		foreach (var item in shiCaiDatas) {
			zongShuLiang += item.Value;
		}
		return zongShuLiang;
	}

	//获取日期最小的蔬菜的保质期
	//list[0] 保质期 list[1] 蔬菜数量
	public List<int> GetMinBaoZhiQi(){
		int baoZhiQi= RoleController.GetKuCunShiCaiShengYuBaoZhiQi(shiCaiId,sortCaiGouRiQiList[0]);
		int shiCaiShuLiang = shiCaiDatas[sortCaiGouRiQiList[0]];

		List<int> list = new List<int>();
		list.Add(baoZhiQi);
		list.Add (shiCaiShuLiang);
		return list;
	}
	
}
