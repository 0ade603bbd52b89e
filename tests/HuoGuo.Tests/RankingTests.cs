/*
 * Runs the ranking and version jobs against a local HuoGuoWeb server. Proxy routes HttpClient to a
 * free loopback port, Serve writes a settings file into the shared folder and starts the server
 * there, and Frames steps the game until the awaited state appears. The server uses that folder
 * for its records file, so tests write or delete it to set what the ranking holds. Closing the
 * server, or not starting it yet, makes requests fail, which reaches the failure paths.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The web jobs through the ranking server's stand-in on a free port of 127.0.0.1, reached as through HTTP_PROXY.</summary>
public class RankingTests
{
    /// <summary>
    /// One temporary folder for the whole class holds the server's settings and records files.
    /// </summary>
    static readonly string folder = Directory.CreateTempSubdirectory("huoguoweb-").FullName;

    /// <summary>Sends HttpClient through a free port, where nothing listens until Serve.</summary>
    static int Proxy()
    {
        // Port 0 lets the system pick a free port. The listener stops at once so the server can
        // bind the port later.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        // DefaultProxy applies process-wide, so HttpClients created afterwards send through this
        // port.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        return port;
    }

    static HttpListener Serve(int port, string acceptedCode = "YOUR_WEB_VERIFICATION_CODE")
    {
        string settings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "HuoGuoWeb.settings.txt"));
        // The code line of the shipped settings is swapped for acceptedCode. The first test passes
        // another value and sees the version check fail.
        File.WriteAllText(Path.Combine(folder, "HuoGuoWeb.settings.txt"), settings.Replace("\ncode=YOUR_WEB_VERIFICATION_CODE", "\ncode=" + acceptedCode));
        return HuoGuoWeb.Start(port, folder);
    }

    /// <summary>Runs frames until done holds for what they printed, for at most about 5 s.</summary>
    static string Frames(Func<string, bool> done, string output = "")
    {
        // 500 frames 10 ms apart bound the wait at about 5 s. Output accumulates, so done can
        // match text printed by any earlier frame.
        for (int i = 0; i < 500 && !done(output); i++)
        {
            output += Program.Frame();
            Thread.Sleep(10);
        }
        // The test fails, showing the collected output, if the condition never held.
        Assert.True(done(output), output);
        return output;
    }

    /// <summary>Meets level 2's conditions (6 dishes, daily profit 500), then ends the day, where the game levels up.</summary>
    static void LevelUp()
    {
        foreach (CaiPin caiPin in GameDatas.caiPinDatas.Values.Take(6))
        {
            caiPin.isJieSuo = true;
        }
        // A daily profit of 600 meets level 2's 500.
        GameDatas.riLiRuns.Add(600);
        RoleController.DoOneDayOver();
    }

    [Fact]
    public void TheQqGroupIsFetchedOnceAndTheVersionCheckDecidesUploads()
    {
        string saves;
        using (Serve(Proxy(), "NEWER_VERSION"))
        {
            // Clearing qqQun and setting the flag lets the frames show that the server filled the
            // first and cleared the second.
            GameDatas.qqQun = "";
            GameDatas.isWebYanZhengMaYouXiao = true;
            saves = TestGame.Start();
            Frames(_ => GameDatas.qqQun == "876543210" && !GameDatas.isWebYanZhengMaYouXiao);
            TestGame.NewSave("老王火锅");
            TestGame.Run("call PaiHangPanel.ShowPanel");
            Assert.True(GameManager.gameManagerInsta.paiHangPanel.paiMingWeiShangChuanButtonGo.activeSelf);
            // With the flag cleared, the upload button stays shown and answers with the update
            // notice and the fetched group number.
            Assert.Contains("版本过低，请更新官方最新版本，否则您的数据无法上传至服务器进行排名。\r\n\r\n若有疑问可加入官方交流QQ群：876543210",
                TestGame.Run("call PaiHangPanel.OnPaiMingWeiShangChuanButtonClick"));
        }
        // With the server gone, a restart on the same saves still shows the group number, so it
        // comes from stored data rather than a new fetch.
        GameDatas.qqQun = "";
        TestGame.Start(saves);
        Assert.Equal("876543210", GameDatas.qqQun);
        // The flag is static, and restoring it keeps later tests from starting with it cleared.
        GameDatas.isWebYanZhengMaYouXiao = true;
    }

    [Fact]
    public void TheRankingShowsTheChosenLevelWithTheOwnPlaceAndTheFailure()
    {
        using HttpListener server = Serve(Proxy());
        TestGame.Start();
        TestGame.NewSave("老王火锅");
        string now = DateTime.UtcNow.ToString("o"), me = GameDatas.GetUserId(GameDatas.cunDangId);
        // User a has two level-2 records and only the earlier date is listed. b's level-2 record
        // is 15 days old and left out, while b's level-3 record appears under the other level.
        File.WriteAllLines(Path.Combine(folder, "HuoGuoWeb.records.txt"), new[]
        {
            "userId=a&dianPuName=老李火锅&dianPuDengJi=2&jingShengShiJian=2020-06-09&shangChuanShiJian=" + now,
            "userId=" + me + "&dianPuName=老王火锅&dianPuDengJi=2&jingShengShiJian=2020-06-05&shangChuanShiJian=" + now,
            "userId=a&dianPuName=老李火锅&dianPuDengJi=2&jingShengShiJian=2020-06-03&shangChuanShiJian=" + now,
            "userId=b&dianPuName=老张火锅&dianPuDengJi=2&jingShengShiJian=2020-06-01&shangChuanShiJian=" + DateTime.UtcNow.AddDays(-15).ToString("o"),
            "userId=b&dianPuName=老张火锅&dianPuDengJi=3&jingShengShiJian=2020-07-01&shangChuanShiJian=" + now,
        });
        PaiHangPanel panel = GameManager.gameManagerInsta.paiHangPanel;
        TestGame.Run("call PaiHangPanel.ShowPanel");
        // The loading text hides once the request has finished.
        Frames(_ => !panel.huoQuShuJuZhongText.gameObject.activeSelf);
        Assert.Equal("老李火锅\r\n老王火锅", panel.dianPuNameText.text);
        Assert.Equal("2020年06月03日\r\n2020年06月05日", panel.jingShengShiJianText.text);
        Assert.Equal("您当前的排名：第2名", panel.ziJiPaiMingText.text);
        // Dropdown index 1 selects level 3, where this save has no record.
        TestGame.Run("set PaiHangPanel.dianPuDengJiDropdown 1\ncall PaiHangPanel.OnChangeDianPuDengJi");
        Assert.Equal("老张火锅", panel.dianPuNameText.text);
        Assert.Equal("您当前无排名", panel.ziJiPaiMingText.text);

        // Closing the server makes the next fetch fail and show the failure text.
        server.Close();
        TestGame.Run("call PaiHangPanel.ShowPanel");
        Frames(_ => panel.huoQuShuJuZhongText.text.StartsWith("排行榜数据获取失败"));
    }

    [Fact]
    public void ALevelUpUploadsItsRecordAndAFailedOneIsOfferedAgain()
    {
        // With no records file, the only entries are this test's uploads.
        File.Delete(Path.Combine(folder, "HuoGuoWeb.records.txt"));
        int port = Proxy();
        GameDatas.isWebYanZhengMaYouXiao = true;
        string saves = TestGame.Start();
        TestGame.NewSave("老王火锅");
        LevelUp();
        Assert.Equal(2, GameDatas.dianPuDengJi);
        // No server is running yet, so the upload after levelling up fails and the record stays
        // pending.
        Frames(output => output.Contains("[提示] 数据上传失败"), TestGame.Run("call PaiHangPanel.ShowPanel"));

        using HttpListener server = Serve(port);
        PaiHangPanel panel = GameManager.gameManagerInsta.paiHangPanel;
        TestGame.Run("call PaiHangPanel.ShowPanel");
        Assert.True(panel.paiMingWeiShangChuanButtonGo.activeSelf);
        Assert.Contains("您有店铺升级数据未上传成功", TestGame.Run("call PaiHangPanel.OnPaiMingWeiShangChuanButtonClick"));
        // Accepting the retry prompt uploads the pending level-2 record and then hides the button.
        Assert.Contains("[提示] 数据上传成功", Frames(_ => GameDatas.dianPuShengJiJiLuDatas[2].isUpload, TestGame.Run("call SelectPanel.OnSelectButtonClick 1")));
        Assert.False(panel.paiMingWeiShangChuanButtonGo.activeSelf);

        // A second save in the same folder levels up while the server runs, so its upload succeeds
        // at once and both shops are ranked.
        TestGame.Start(saves);
        TestGame.NewSave("老李火锅");
        LevelUp();
        Frames(_ => GameDatas.dianPuShengJiJiLuDatas[2].isUpload);
        TestGame.Run("call PaiHangPanel.ShowPanel");
        panel = GameManager.gameManagerInsta.paiHangPanel;
        Frames(_ => !panel.huoQuShuJuZhongText.gameObject.activeSelf);
        Assert.Equal("老王火锅\r\n老李火锅", panel.dianPuNameText.text);
        // Both records carry the same game date, since each save levelled up after a single
        // day-end.
        Assert.Equal("2020年06月02日\r\n2020年06月02日", panel.jingShengShiJianText.text);
        Assert.Equal("您当前的排名：第2名", panel.ziJiPaiMingText.text);
    }
}
