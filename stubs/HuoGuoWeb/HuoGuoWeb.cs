// Stands in for the game's ranking server: GET /huoguoqq.txt and the signed form posts to
// /HuoGuoWeb/HuoGuoWeb.aspx that WebManager sends. Settings come from HuoGuoWeb.settings.txt, and
// upload records are kept in HuoGuoWeb.records.txt, both in the server's folder.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public static class HuoGuoWeb
{
    static readonly object recordsLock = new object();

    public static void Main()
    {
        Start(8080, AppContext.BaseDirectory);
        Console.WriteLine("HuoGuoWeb: listening on http://*:8080/, records in " + AppContext.BaseDirectory);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Serves http://*:port/ (any Host, so proxied requests for api.example:8080 are answered) on a
    /// background task, with its files in folder; disposing the listener stops it.
    /// </summary>
    public static HttpListener Start(int port, string folder)
    {
        Dictionary<string, string> settings = File.ReadAllLines(Path.Combine(folder, "HuoGuoWeb.settings.txt"))
            .Where(line => !line.StartsWith("#") && line.Contains('=')).ToDictionary(line => line.Split('=', 2)[0], line => line.Split('=', 2)[1].Trim());
        string records = Path.Combine(folder, "HuoGuoWeb.records.txt");
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://*:" + port + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = Task.Run(() => Reply(context, settings, records));
            }
        });
        return listener;
    }

    static void Reply(HttpListenerContext context, Dictionary<string, string> settings, string records)
    {
        string answer;
        try
        {
            answer = Answer(context.Request, settings, records);
            context.Response.StatusCode = answer == null ? 404 : 200;
        }
        catch (Exception e)
        {
            answer = e.Message;
            context.Response.StatusCode = 500;
        }
        Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + context.Request.HttpMethod + " " + context.Request.RawUrl + " -> " + context.Response.StatusCode + " " + answer?.Replace("\r\n", " | "));
        try
        {
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer ?? "Not found"));
            context.Response.Close();
        }
        catch (Exception)
        {
            context.Response.Abort(); // the client has gone
        }
    }

    static string Answer(HttpListenerRequest request, Dictionary<string, string> settings, string records)
    {
        if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/huoguoqq.txt")
        {
            return settings["qq"];
        }
        if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/HuoGuoWeb/HuoGuoWeb.aspx")
        {
            return null;
        }
        NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
        // Signed as WebManager.AddFormFieldsMd5code signs: every field before Check, name then value then salt.
        string signed = "";
        foreach (string key in form.AllKeys.Where(key => key != "Check"))
        {
            signed += key + form[key] + settings["salt"];
        }
        if (!string.Equals(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed))), form["Check"], StringComparison.OrdinalIgnoreCase))
        {
            return "Error=Check";
        }
        switch (form["requestType"])
        {
            case "CheckWebYanZhengMa":
                return "Result=" + (form["WebYanZhengMa"] == settings["code"] ? "1" : "0");
            case "UploadShengJiData":
                return "Result=" + (Upload(form, settings["code"], records) ? "0" : "1");
            case "GetPaiHangData":
                return "Result=" + Rankings(form["userId"], records);
        }
        return "Error=requestType";
    }

    /// <summary>Appends the record as one form-encoded line, its game date as yyyy-MM-dd, with the upload time.</summary>
    static bool Upload(NameValueCollection form, string code, string records)
    {
        string date = form["jingShengShiJian"];
        if (form["WebYanZhengMa"] != code || string.IsNullOrEmpty(form["userId"]) || string.IsNullOrEmpty(form["dianPuName"])
            || !int.TryParse(form["dianPuDengJi"], out _) || !long.TryParse(form["currentDianPuZiJin"], out _) || !long.TryParse(form["currentDianPuRenQi"], out _)
            || !(DateTime.TryParse(date, out DateTime reached) || DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out reached)))
        {
            return false;
        }
        form.Remove("Check");
        form.Remove("WebYanZhengMa");
        form["jingShengShiJian"] = reached.ToString("yyyy-MM-dd");
        form["shangChuanShiJian"] = DateTime.UtcNow.ToString("o");
        lock (recordsLock)
        {
            File.AppendAllText(records, form + "\n");
        }
        return true;
    }

    /// <summary>
    /// One line per level with uploads from the last 14 days: level, the asker's place (0 for none), then
    /// name and date of each shop by the game date it reached the level, one entry per user.
    /// </summary>
    static string Rankings(string userId, string records)
    {
        string[] lines;
        lock (recordsLock)
        {
            lines = File.Exists(records) ? File.ReadAllLines(records) : new string[0];
        }
        IEnumerable<NameValueCollection> recent = lines
            .Select(HttpUtility.ParseQueryString).Where(r => DateTime.Parse(r["shangChuanShiJian"]) > DateTime.Now.AddDays(-14));
        return string.Join("\r\n", recent.GroupBy(r => int.Parse(r["dianPuDengJi"])).OrderBy(level => level.Key).Select(level =>
        {
            List<NameValueCollection> shops = level.GroupBy(r => r["userId"]).Select(user => user.OrderBy(r => r["jingShengShiJian"], StringComparer.Ordinal).First())
                .OrderBy(r => r["jingShengShiJian"], StringComparer.Ordinal).ToList();
            return level.Key + "," + (shops.FindIndex(r => r["userId"] == userId) + 1)
                + string.Concat(shops.Select(r => "," + r["dianPuName"].Replace(',', '，').Replace('&', '＆').Replace('=', '＝').Replace("\r", "").Replace("\n", "") + "," + r["jingShengShiJian"]));
        }));
    }
}
