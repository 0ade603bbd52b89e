/*
 * Shows one purchase row for a dish and lets the player set a whole number of kilograms of its
 * main ingredient with +1, +10, -1 and -10 buttons. The chosen amount lives only in
 * caiGouShuLiangText as "NKG" and is parsed back from there whenever it is needed. Each button
 * rewrites that text and then calls RefreshFeiYong, which recomputes the quantity and the cost,
 * asks the purchase plan panel to re-total, and updates the stock preview. SetCaiPin must run
 * before any refresh, because every refresh reads caiPin.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreCaiGouItem : MonoBehaviour
{
    public Image caiPinImage;
    public Text caiPinNameText;
    public Text kuCunText;
    public Text zuoRiXiaoShouText;
    public Text currentShouJiaText;

    public Text caiGouJiaGeText;
    public Text baoZhiQiText;
    public Text shiCaiText;
    public Text caiGouShuLiangText;
    public Text feiYongText;
    public GameObject daiJieSuoFlg;

    [HideInInspector]
    public CaiPin caiPin;
    [HideInInspector]
    public double caiGouFeiYong;
    [HideInInspector]
    public int caiGouShuLiang;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetCaiPin(CaiPin caiPin)
    {
        this.caiPin = caiPin;
        caiPinImage.sprite = CommonDefine.LoadCaiPinImage(caiPin);
        caiPinNameText.text = caiPin.caiPinName;

        caiPinImage.SetNativeSize();
        daiJieSuoFlg.SetActive(!caiPin.isJieSuo);

        zuoRiXiaoShouText.text = "昨日销售:" + CommonDefine.NumberToString(caiPin.GetZuoRiXiaoShou()) + "份";
        currentShouJiaText.text = "当前售价:" + CommonDefine.NumberToString(caiPin.GetCaiPinShouJia()) + "元";
        RefreshCaiPinKuCun();

        shiCaiText.text = "主材:" + GameDatas.shiCaiDatas[caiPin.shiCaiId].shiCaiName + "x" + caiPin.needShuLiang + "g";
        caiGouJiaGeText.text = "采购价:" + CommonDefine.NumberToString(GameDatas.shiCaiDatas[caiPin.shiCaiId].caiGouDanJia) + "元/KG";
        baoZhiQiText.text = "食材保质期:" + GameDatas.shiCaiDatas[caiPin.shiCaiId].baoZhiQi + "天";
        // The amount resets to 0 before RefreshFeiYong, because RefreshFeiYong reads the quantity
        // back from this text.
        caiGouShuLiangText.text = "0KG";
        RefreshFeiYong();
    }

    public void RefreshCaiPinKuCun()
    {
        // Converts kilograms to grams and divides by the grams one portion needs, truncating. For
        // example, 3 KG with needShuLiang 200 gives 3000 / 200 = 15 extra portions. A needShuLiang
        // of 0 would throw DivideByZeroException.
        int zengKuCun = caiGouShuLiang * 1000 / caiPin.needShuLiang;
        kuCunText.text = "库存:" + CommonDefine.NumberToString(caiPin.GetCaiPinKuCun()) + "份 <color=#ca8f43>↑" + zengKuCun + "份</color>";
    }

    public void RefreshFeiYong()
    {
        caiGouShuLiang = GetCurrentCaiGouShuLiang();
        // Cost is kilograms times the per-kilogram price, rounded to two decimals. For example, 12
        // KG at 3.55 gives 42.6.
        caiGouFeiYong = System.Math.Round(caiGouShuLiang * GameDatas.shiCaiDatas[caiPin.shiCaiId].caiGouDanJia,2);
        feiYongText.text = CommonDefine.NumberToString(caiGouFeiYong) + "元";
        // Runs after this row's quantity and cost fields are updated, so the panel-wide total sees
        // the new values.
        GameManager.gameManagerInsta.caiGouJiHuaPanel.RefreshZongFeiYong();

        RefreshCaiPinKuCun();
    }

    private int GetCurrentCaiGouShuLiang()
    {
        // Keeps the text before the first "KG" and parses it, so "25KG" becomes 25. Text that is
        // not a plain integer makes int.Parse throw FormatException.
        return int.Parse(caiGouShuLiangText.text.Split(new string[] { "KG" }, System.StringSplitOptions.None)[0]);
    }

    public void OnAdd1ButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (!CheckZhongLiang(1))
        {
            return;
        }

        int zhong = GetCurrentCaiGouShuLiang() + 1;
        // Clamps to CommonDefine.MaxShuLiang, so adding past the limit lands exactly on it.
        if (zhong > CommonDefine.MaxShuLiang)
        {
            zhong = CommonDefine.MaxShuLiang;
        }

        caiGouShuLiangText.text = zhong.ToString() + "KG";
        RefreshFeiYong();
    }

    public void OnAdd10ButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (!CheckZhongLiang(10))
        {
            return;
        }

        // A +10 step that would pass the maximum is cut to the maximum, not rejected.
        int zhong = GetCurrentCaiGouShuLiang() + 10;
        if (zhong > CommonDefine.MaxShuLiang)
        {
            zhong = CommonDefine.MaxShuLiang;
        }

        caiGouShuLiangText.text = zhong.ToString() + "KG";
        RefreshFeiYong();
    }

    public void OnRed1ButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        int zhong = GetCurrentCaiGouShuLiang() - 1;
        // The floor is zero, so pressing -1 at 0KG leaves 0KG.
        if (zhong < 0)
        {
            zhong = 0;
        }

        caiGouShuLiangText.text = zhong.ToString() + "KG";
        RefreshFeiYong();
    }

    public void OnRed10ButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // A -10 step from 4KG gives -6, which is clamped to 0.
        int zhong = GetCurrentCaiGouShuLiang() - 10;
        if (zhong < 0)
        {
            zhong = 0;
        }

        caiGouShuLiangText.text = zhong.ToString() + "KG";
        RefreshFeiYong();
    }

    private bool CheckZhongLiang(int addShuLiang)
    {
        return true;
    }
}
