/*
 * Plain data holder with an id, a name, caiGouDanJia and baoZhiQi, and no behavior.
 */
using UnityEngine;

public class ShiCai
{
    public int shiCaiId;
    public string shiCaiName;
    public double caiGouDanJia;
    public int baoZhiQi;
}
