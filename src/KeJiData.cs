/*
 * Defines four efficiency categories with Description labels, and a record pairing a level with
 * per-category double and int tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.ComponentModel;

public enum enKeJiType
{
	[Description("点餐效率")]
	DianCanJiaSu=0,
	[Description("出菜效率")]
	CaiPinChuLiJiaXiao=1,
	[Description("用餐效率")]
	YongCanJiaXiao=2,
	[Description("清洁效率")]
	QingJieJiaXiao=3,
}

public class KeJiData {

	public int keJiDengJi;
	/// <summary>
	/// Both maps start empty, so indexing a category not yet added throws KeyNotFoundException.
	/// </summary>
	public Dictionary<enKeJiType,double> jiHuoHuaFei = new Dictionary<enKeJiType, double>();
	public Dictionary<enKeJiType,int> jiHuoZengJiaXiaoLv = new Dictionary<enKeJiType, int>();
}
