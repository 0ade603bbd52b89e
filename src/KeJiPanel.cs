/*
 * Creates a fixed number of items on the first ShowPanel call, and on every call refreshes each
 * item and rewrites the bonus summary. The summary reads four enKeJiType values. For each one,
 * GameDatas.keJis maps the type to a key in GameDatas.keJiDatas, and that entry's
 * jiHuoZengJiaXiaoLv gives the figure. Unlike the other grids, this grid's height is never resized
 * here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeJiPanel : BaseErJiPanel
{
    public GameObject preKeJiItemGo;
    public GridLayoutGroup grid;

    public Text keJiJiaChengText;

    [HideInInspector]
    public List<PreKeJiItem> keJiItemList = new List<PreKeJiItem>();
    private void Start()
    {
    }

    private void Update()
    {
        
    }

    public override void ShowPanel()
    {
        base.ShowPanel();

        if (this.keJiItemList.Count == 0)
        {
            // The division happens before the multiply, so 40 entries with KeJiItemDengJiCount 10
            // give 16 items, and 45 entries also give 16.
            int keJiItemCount = GameDatas.keJiDatas.Count / GameDatas.KeJiItemDengJiCount * 4;
            for (int i = 0; i < keJiItemCount; i++)
            {
                PreKeJiItem preKeJiItem = Instantiate(this.preKeJiItemGo, this.grid.transform).GetComponent<PreKeJiItem>();
                preKeJiItem.SetKeJiItemId(i);
                this.keJiItemList.Add(preKeJiItem);
            }
        }
        this.RefreshPanel();
    }

    public  void RefreshPanel()
    {
        // Each item refreshes itself, which lets RefreshPanel be called from outside after data
        // changes.
        foreach (PreKeJiItem _pre in this.keJiItemList)
        {
            _pre.RefreshKeJiItem();
        }


        //计算科技加成
        int dianCanXiaoLv = 0;
        int chuCaiXiaoLv = 0;
        int yongCanXiaoLv = 0;
        int qingJieXiaoLv = 0;
        // A type missing from keJis leaves its figure at 0. When the type is present, the chained
        // lookups expect both the keJiDatas entry and its jiHuoZengJiaXiaoLv key to exist, or a
        // KeyNotFoundException is thrown.
        if (GameDatas.keJis.ContainsKey(enKeJiType.DianCanJiaSu))
        {
            dianCanXiaoLv = GameDatas.keJiDatas[GameDatas.keJis[enKeJiType.DianCanJiaSu]].jiHuoZengJiaXiaoLv[enKeJiType.DianCanJiaSu];
        }
        if (GameDatas.keJis.ContainsKey(enKeJiType.CaiPinChuLiJiaXiao))
        {
            chuCaiXiaoLv = GameDatas.keJiDatas[GameDatas.keJis[enKeJiType.CaiPinChuLiJiaXiao]].jiHuoZengJiaXiaoLv[enKeJiType.CaiPinChuLiJiaXiao];
        }
        if (GameDatas.keJis.ContainsKey(enKeJiType.YongCanJiaXiao))
        {
            yongCanXiaoLv = GameDatas.keJiDatas[GameDatas.keJis[enKeJiType.YongCanJiaXiao]].jiHuoZengJiaXiaoLv[enKeJiType.YongCanJiaXiao];
        }
        if (GameDatas.keJis.ContainsKey(enKeJiType.QingJieJiaXiao))
        {
            qingJieXiaoLv = GameDatas.keJiDatas[GameDatas.keJis[enKeJiType.QingJieJiaXiao]].jiHuoZengJiaXiaoLv[enKeJiType.QingJieJiaXiao];
        }
        

        // Lays out the four figures two per line.
        this.keJiJiaChengText.text = "当前科技加成：\r\n点餐效率+" + CommonDefine.NumberToString(dianCanXiaoLv) + "、出菜效率+" + CommonDefine.NumberToString(chuCaiXiaoLv) + "\r\n用餐效率+" + CommonDefine.NumberToString(yongCanXiaoLv) + "、清洁效率+" + CommonDefine.NumberToString(qingJieXiaoLv);
    }
}
