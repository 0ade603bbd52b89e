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
    public static string Reset(string folder = null)
    {
        FrameDriver.Reset();
        folder = folder ?? Path.Combine(Path.GetTempPath(), "huoguo-test-" + System.Guid.NewGuid().ToString("N"));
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
        return folder;
    }

    /// <summary>
    /// Starts the game as the host does, on the saves in folder (a new folder when null).
    /// </summary>
    public static string Start(string folder = null)
    {
        folder = Reset(folder);
        SceneBuilder.Build();
        Program.Frame();
        return folder;
    }

    /// <summary>
    /// Runs host commands, one per line; returns what they printed.
    /// </summary>
    public static string Run(string commands)
    {
        string output = "";
        foreach (string line in commands.Split('\n'))
        {
            if (line.Trim().Length > 0)
            {
                output += Program.Run(line);
            }
        }
        return output;
    }

    /// <summary>
    /// Answers the open dialog with its button index.
    /// </summary>
    public static string Select(int index)
    {
        return Run("call SelectPanel.OnSelectButtonClick " + index);
    }

    public static string NewSave(string name)
    {
        return Run("call CunDangPanel.OnNewCunDangButtonClick\nset CunDangPanel.cunDangNameInputField " + name + "\ncall CunDangPanel.OnKaiShiYouXiClick");
    }

    /// <summary>
    /// A new save past the favourite-dish quiz.
    /// </summary>
    public static string OpenShop()
    {
        string folder = Start();
        NewSave("老王火锅");
        for (int i = 0; i < 10; i++)
        {
            Run("call PreZuiAiCaiPinItem#" + i + ".OnZuiAiClick");
        }
        Run("call SelectZuiAiPanel.OnCommitButtonClick\ncall SelectPanel.OnSelectButtonClick 0");
        return folder;
    }

    public static string Hire(string panel, int count)
    {
        string output = "";
        for (int i = 0; i < count; i++)
        {
            output += Run("call " + panel + ".ShowPanel\ncall " + panel + ".OnZhaoPinButtonClick\ncall SelectPanel.OnSelectButtonClick 1");
        }
        return output;
    }

    /// <summary>
    /// Two chefs, two waiters, today's stock, and the shop opened at 11:00.
    /// </summary>
    public static string StaffBuyAndOpen()
    {
        return Hire("ChuShiPanel", 2) + Hire("FuWuYuanPanel", 2)
            + Run("call CaiGouJiHuaPanel.ShowPanel\ncall CaiGouJiHuaPanel.OnZhiNengCaiGouButtonClick\ncall CaiGouJiHuaPanel.OnLiJiZhiXingButtonClick\ncall YingYePanel.ShowPanel\ncall YingYePanel.OnYingYeShiJianClick 11");
    }
}
