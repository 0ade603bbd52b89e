/*
 * Holds timing values and a callback for a table status. The constructor divides sumTime by
 * GameDatas.XianShiMiao_YouXiFen before storing it. chiXuShiJian and shengYuTime start at 0.
 */
using UnityEngine;

public class ZhuoZiZhuangTaiTimer
{
    public double startTime;
    public double sumTime;
    public double chiXuShiJian;
    public double shengYuTime;
    public DoZhuoZiStatusOver doZhuoZiStatusOver;
    public delegate void DoZhuoZiStatusOver();

    public ZhuoZiZhuangTaiTimer(double startTime, double sumTime, DoZhuoZiStatusOver doZhuoZiStatusOver)
    {
        this.startTime = startTime;
        this.sumTime = sumTime / GameDatas.XianShiMiao_YouXiFen;
        this.doZhuoZiStatusOver = doZhuoZiStatusOver;
    }
}
