/*
 * Holds a start time, name and day count, and tests whether a given moment falls in that span.
 */
using UnityEngine;
using System;

public class JieJiaRiData {

	//节假日开始时间
	public DateTime jieJiaRiDateTime;
	//节假日名字
	public string jieJiaRiName;
	//放假天数
	public int fangJiaTianShu;

	//确认当前时间是否属于节假日
	public bool IsJieJiaRi(DateTime dateTime){
		// Both ends inclusive, and the end keeps the start's time of day: a 3-day span starting
		// Jan 1 00:00 ends at Jan 3 00:00.
		return dateTime >= jieJiaRiDateTime && dateTime <= jieJiaRiDateTime.AddDays(fangJiaTianShu-1);
	}

}
