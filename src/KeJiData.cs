using UnityEngine;
using System.Collections.Generic;

public enum enKeJiType
{
	ChengZhangGuanGai=0,
	YingYangGaiShan=1,
	ZhufangSheBei=2,
	FandianSheBei=3,
}

public class KeJiData {

	public int keJiDengJi;
	/// <summary>
	/// Activation cost per technology type at this level.
	/// </summary>
	public Dictionary<enKeJiType,double> jiHuoHuaFei = new Dictionary<enKeJiType, double>();
	public Dictionary<enKeJiType,int> jiHuoZengJiaXiaoLv = new Dictionary<enKeJiType, int>();
}
