using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Fresh engine state, save folder and game tables for one test. The game loads its tables once
/// per process, as on a phone, so the tables it fills are emptied before each load.
/// </summary>
static class TestGame
{
    public static void Reset()
    {
        FrameDriver.Reset();
        string folder = Path.Combine(Path.GetTempPath(), "huoguo-test-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        PlayerPrefs.DataFolder = folder;
        GameDatas.caiPinDatas.Clear();
        GameDatas.shiCaiDatas.Clear();
        GameDatas.xuanChuanDatas.Clear();
        GameDatas.dianPuDengJiDatas.Clear();
        GameDatas.kuoJianZhuoZiHuaFei.Clear();
        GameDatas.lianSuoDianMingZis.Clear();
        GameDatas.fangChanDatas.Clear();
        GameDatas.keJiDatas.Clear();
        GameDatas.guoDiDatas.Clear();
        GameDatas.yinPinDatas.Clear();
        GameDatas.jiangLiaoDatas.Clear();
        GameDatas.jieJiaRiDataList.Clear();
        GameDatas.mingXingNames.Clear();
        GameDatas.pingBiCiList.Clear();
    }
}
