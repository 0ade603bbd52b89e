/*
 * Shows one save slot's name, level and bankruptcy flag, and passes itself to the save panel when
 * clicked. SetCunDangData also makes this slot current everywhere: it sets GameDatas.cunDangId and
 * recreates saveKeys before ReadIsPoChan runs, so that read applies to this slot. A list filled in
 * a loop leaves the last slot current.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreCunDangItem : MonoBehaviour
{
    //存档名字、存档等级、破产提示
    public Text cunDangNameText, cunDangDengJiText;
    public GameObject poChanFlgGo;
    [HideInInspector]
    //存档Id
    public int cunDangId = 0;
    [HideInInspector]
    //店铺时间
    public string dianPuShiJian;

    void Start () {

	}

    void Update () {

    }

    /// <summary>
    /// 设置存档信息
    /// </summary>
    /// <param name="cunDangId"></param>
    /// <param name="dianPuName"></param>
    /// <param name="dianPuDengJi"></param>
    /// <param name="dianPuShiJian"></param>
    public void SetCunDangData(int cunDangId, string dianPuName, int dianPuDengJi, string dianPuShiJian)
    {
        this.cunDangId = cunDangId;
        this.dianPuShiJian = dianPuShiJian;
        cunDangNameText.text = dianPuName;
        // The level is used directly as a key into dianPuDengJiDatas, so it must be present there.
        cunDangDengJiText.text = "<Lv" + dianPuDengJi + " " + GameDatas.dianPuDengJiDatas[dianPuDengJi].dengJiString + ">";
        //设置当前存档Id
        GameDatas.cunDangId = cunDangId;
        //重新初始化密钥
        GameDatas.saveKeys = new SaveKyes();
        //是否破产
        poChanFlgGo.SetActive(GameDatas.ReadIsPoChan());
    }

    /// <summary>
    /// 存档点击事件
    /// </summary>
    public void OnCunDangClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.cunDangPanel.ShowCunDangXiangQing(this);
    }
}
