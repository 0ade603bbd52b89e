/*
 * Talks to a web endpoint through static coroutines, which are started on
 * GameManager.gameManagerInsta. Each request builds a form dictionary and passes it to
 * GetUnityWebRequest. That method adds a Check hash over the fields and posts the form with a
 * 20-second timeout. JieXiResponse then turns the reply text into key/value pairs.
 * CheckWebYanZhengMa sets GameDatas.isWebYanZhengMaYouXiao, and UploadPaiHangData checks that flag
 * first, so the check must finish before an upload can be sent. Results reach the player through
 * paiHangPanel.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;
using UnityEngine.Networking;

public class WebManager
{
    private static string url = "http://api.example:8080/HuoGuoWeb/HuoGuoWeb.aspx";

    /// <summary>
    /// Downloads only while the PlayerPrefs key is missing. Once a download succeeds, the value
    /// comes from PlayerPrefs and the remote text is not fetched again.
    /// </summary>
    public static void GetQQ()
    {
        if (PlayerPrefs.HasKey("qqQunKey"))
        {
            GameDatas.qqQun = PlayerPrefs.GetString("qqQunKey");
        }
        else
        {
            GameManager.gameManagerInsta.StartCoroutine(GetQQIE());
        }
    }

    public static IEnumerator GetQQIE()
    {
        UnityWebRequest unityWebRequest = UnityWebRequest.Get("http://api.example:8080/huoguoqq.txt");
        unityWebRequest.timeout = 20;
        yield return unityWebRequest.SendWebRequest();
        // On failure nothing is stored, so the next GetQQ call tries the download again.
        if (unityWebRequest.error == null)
        {
            GameDatas.qqQun = unityWebRequest.downloadHandler.text;
            PlayerPrefs.SetString("qqQunKey", GameDatas.qqQun);
            PlayerPrefs.Save();
        }
    }

    public static void CheckWebYanZhengMa()
    {
        // Uses GetUserId(0), whereas the upload and ranking paths use the current cunDangId.
        string userId = GameDatas.GetUserId(0);
        GameManager.gameManagerInsta.StartCoroutine(CheckWebYanZhengMaIe(userId, "YOUR_WEB_VERIFICATION_CODE"));
    }
    
    public static IEnumerator CheckWebYanZhengMaIe(string userId, string webYanZhengMa)
    {
        Dictionary<string, string> formFields = new Dictionary<string, string>();
        formFields.Add("requestType", enRequestType.CheckWebYanZhengMa.ToString());
        formFields.Add("userId", userId);  
        formFields.Add("WebYanZhengMa", "YOUR_WEB_VERIFICATION_CODE");
        UnityWebRequest www = GetUnityWebRequest(formFields);
        // The wait sits outside the try because C# forbids yield return inside a try block that
        // has a catch clause.
        yield return www.SendWebRequest();
        try
        {
            if (www.error == null)
            {
                string reSult = www.downloadHandler.text;
                if (reSult != string.Empty)
                {
                    Dictionary<string, string> rstData = JieXiResponse(reSult);
                    // A reply without Result leaves the flag unchanged. A malformed reply makes
                    // JieXiResponse return null, so ContainsKey throws; the empty catch absorbs
                    // this and the flag again stays as it was. Here "1" means valid, while the
                    // upload treats "0" as success.
                    if (rstData.ContainsKey("Result"))
                    {
                        GameDatas.isWebYanZhengMaYouXiao = rstData["Result"] == "1";
                    }
                    Debug.Log("收到Web验证码结果：" + GameDatas.isWebYanZhengMaYouXiao);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public static void UploadPaiHangData(DianPuShengJiJiLuData dianPuShengJiJiLuData)
    {
        // Reports failure locally and sends no request unless an earlier CheckWebYanZhengMa reply
        // set the flag.
        if (!GameDatas.isWebYanZhengMaYouXiao)
        {
            GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(false);
            return;
        }
        string userId = GameDatas.GetUserId(GameDatas.cunDangId);
        GameManager.gameManagerInsta.StartCoroutine(UploadPaiHangDataIe(userId, GameDatas.dianPuName, dianPuShengJiJiLuData));
    }

    public static IEnumerator UploadPaiHangDataIe(string userId, string dianPuName, DianPuShengJiJiLuData dianPuShengJiJiLuData)
    {
        Dictionary<string, string> formFields = new Dictionary<string, string>();
        formFields.Add("requestType", enRequestType.UploadShengJiData.ToString());
        formFields.Add("userId", userId);  
        formFields.Add("dianPuDengJi", dianPuShengJiJiLuData.dianPuDengJi.ToString());  
        formFields.Add("dianPuName", dianPuName);  
        formFields.Add("jingShengShiJian", dianPuShengJiJiLuData.jingShengShiJian.ToString());  
        formFields.Add("currentDianPuZiJin", dianPuShengJiJiLuData.currentDianPuZiJin.ToString());
        formFields.Add("currentDianPuRenQi", dianPuShengJiJiLuData.currentDianPuRenQi.ToString());
        formFields.Add("yingYeJiLuData", dianPuShengJiJiLuData.dianPuYingYeJiLuData.GetSaveString());
        formFields.Add("WebYanZhengMa", "YOUR_WEB_VERIFICATION_CODE");
        UnityWebRequest www = GetUnityWebRequest(formFields);
        yield return www.SendWebRequest();
        try
        {
            if (www.error != null)
            {
                GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(false);
                yield break;
            }
            string reSult = www.downloadHandler.text;
            if (reSult == string.Empty)
            {
                GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(false);
                yield break;
            }
            Dictionary<string, string> rstData = JieXiResponse(reSult);
            // Success needs Result to be exactly "0". The record at dianPuDengJi is marked
            // uploaded and saved before the panel refreshes its button, so the refresh sees the
            // new state. A null parse result throws and ends in the catch, which also reports
            // false.
            if (rstData.ContainsKey("Result") && rstData["Result"] == "0")
            {
                Debug.Log("排行榜上传成功");
                GameDatas.dianPuShengJiJiLuDatas[dianPuShengJiJiLuData.dianPuDengJi].isUpload = true;
                GameDatas.SaveDianPuShengJiJiLu();
                GameManager.gameManagerInsta.paiHangPanel.RefreshPaiMingWeiShangChuanButton();
                GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(true);
            }
            else
            {
                GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(false);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            GameManager.gameManagerInsta.paiHangPanel.ShowUploadResult(false);
        }
    }

    public static void GetPaiHangData()
    {
        string userId = GameDatas.GetUserId(GameDatas.cunDangId);
        GameManager.gameManagerInsta.StartCoroutine(GetPaiHangBangDataIe(userId));
    }

    public static IEnumerator GetPaiHangBangDataIe(string userId)
    {
        Dictionary<string, string> formFields = new Dictionary<string, string>();
        formFields.Add("requestType", enRequestType.GetPaiHangData.ToString());
        formFields.Add("userId", userId);  
        UnityWebRequest www = GetUnityWebRequest(formFields);
        yield return www.SendWebRequest();
        try
        {
            if (www.error != null)
            {
                Debug.Log(www.error);
                GameManager.gameManagerInsta.paiHangPanel.ShowGetPaiMingShiBai();
                yield break;
            }
            string reSult = www.downloadHandler.text;
            if (reSult == string.Empty)
            {
                GameManager.gameManagerInsta.paiHangPanel.ShowGetPaiMingShiBai();
                yield break;
            }
            Dictionary<string, string> rstData = JieXiResponse(reSult);
            Dictionary<int, List<PaiHangBangData>> paiHangShuJu = new Dictionary<int, List<PaiHangBangData>>();
            Dictionary<int, int> ziJiPaiMingDatas = new Dictionary<int, int>();
            // Result holds lines separated by CRLF, which JieXiResponse keeps when it rejoins the
            // text. Each line has the form level,ownRank,name,time,name,time and so on. For
            // example, "3,5,ShopA,<time>" gives ziJiPaiMingDatas[3] = 5 and one entry for level 3.
            // An empty Result passes empty maps to RefreshPanel. A missing Result key, a repeated
            // level, a non-number or an unpaired trailing name throws, and the catch shows the
            // failure.
            if (rstData["Result"] != string.Empty)
            {
                string[] disPlayStrings = rstData["Result"].Split(new string[] { "\r\n" }, StringSplitOptions.None);
                foreach (var item in disPlayStrings)
                {
                    string[] ss = item.Split(new char[] { ',' });
                    int dengJi = int.Parse(ss[0]);
                    int ziJiPaiMing = int.Parse(ss[1]);
                    ziJiPaiMingDatas.Add(dengJi, ziJiPaiMing);
                    List<PaiHangBangData> temp = new List<PaiHangBangData>();
                    // Pairs start at index 2 and advance two at a time, reading name at i and time
                    // at i+1.
                    for (int i = 2; i < ss.Length; i += 2)
                    {
                        string dianPuName = ss[i];
                        DateTime shangChuanShijian = DateTime.Parse(ss[i + 1]);
                        temp.Add(new PaiHangBangData(dianPuName, dengJi, shangChuanShijian));
                    }
                    paiHangShuJu.Add(dengJi, temp);
                }
            }
            GameManager.gameManagerInsta.paiHangPanel.RefreshPanel(paiHangShuJu, ziJiPaiMingDatas);
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            GameManager.gameManagerInsta.paiHangPanel.ShowGetPaiMingShiBai();
        }
    }

    /// <summary>
    /// Adds Check to the caller's own dictionary. Passing the same dictionary a second time would
    /// put Check into the hash input and make Add throw on the duplicate key.
    /// </summary>
    private static UnityWebRequest GetUnityWebRequest(Dictionary<string, string> formFields)
    {
        AddFormFieldsMd5code(formFields);
        

        UnityWebRequest www = UnityWebRequest.Post(url, formFields);
        www.timeout = 20;
        return www;
    }

    /// <summary>
    /// Concatenates key, value and the fixed suffix for each field, in the dictionary's enumeration
    /// order, then hashes the result with CommonDefine.MD5Code. For requestType=X and userId=u1,
    /// the input is "requestTypeX" + suffix + "userIdu1" + suffix. Check is added after hashing, so
    /// it is not part of its own input.
    /// </summary>
    private static void AddFormFieldsMd5code(Dictionary<string, string> formFields)
    {
        string ss = string.Empty;
        foreach (var item in formFields)
        {
            ss += item.Key + item.Value + "YOUR_SIGNING_SALT";
        }
        ss = CommonDefine.MD5Code(ss);
        formFields.Add("Check", ss);
    }

    /// <summary>
    /// Keeps only the text before the first "&lt;!DOCTYPE html&gt;", drops empty CRLF lines and
    /// rejoins the rest with CRLF. It then splits on "&amp;" into key=value pairs. For example,
    /// "Result=0\r\n\r\n&lt;!DOCTYPE html&gt;…" gives {Result: "0"}. Any piece without exactly one
    /// "=", or a repeated key, makes the whole result null.
    /// </summary>
    private static Dictionary<string, string> JieXiResponse(string responseString)
    {
        string[] tempString = responseString.Split(new string[] { "<!DOCTYPE html>" }, StringSplitOptions.None);
        tempString = tempString[0].Split(new string[] { "\r\n" }, StringSplitOptions.None);
        responseString = string.Empty;
        for (int i = 0; i < tempString.Length; i++)
        {
            if (tempString[i] != string.Empty)
            {
                if (responseString != string.Empty)
                {
                    responseString += "\r\n";
                }
                responseString += tempString[i];
            }
        }
        string[] args = responseString.Split(new string[] { "&" }, StringSplitOptions.None);
        Dictionary<string, string> reSultDic = new Dictionary<string, string>();
        foreach (var item in args)
        {
            string[] keyValue = item.Split(new string[] { "=" }, StringSplitOptions.None);
            if (keyValue.Length != 2)
            {
                return null;
            }
            if (reSultDic.ContainsKey(keyValue[0]))
            {
                return null;
            }
            reSultDic.Add(keyValue[0], keyValue[1]);
        }
        return reSultDic;
    }

}
