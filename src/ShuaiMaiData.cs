/*
 * GetJiaGe multiplies the caiGouDanJia of GameDatas.shiCaiDatas[shiCaiId] by shiCaiShuLiang and
 * zheKou. For example, 10 × 5 × 0.8 gives 40.
 */
using UnityEngine;

public class ShuaiMaiData
{
    public int shiCaiId;
    public int shiCaiShuLiang;
    public float zheKou;
    public int shengYuBaoZhiQi;

    public double GetJiaGe()
    {
        return GameDatas.shiCaiDatas[shiCaiId].caiGouDanJia * shiCaiShuLiang * zheKou;
    }
}
