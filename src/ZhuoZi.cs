/*
 * Per-table state: an id, a list of int ids, a status that starts as enZhuoZiStatus.Null and a
 * counter that starts at 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZhuoZi
{
    public int zhuoZiId;
    public List<int> dianCanCaiPinList = new List<int>();
    public enZhuoZiStatus zhuoZiStatus;
    public int statusYiChiXuShiJian;

    public ZhuoZi(int zhuoZiId)
    {
        this.zhuoZiId = zhuoZiId;
        zhuoZiStatus = enZhuoZiStatus.Null;
        statusYiChiXuShiJian = 0;
    }
}
