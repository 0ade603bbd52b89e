/*
 * Shows one JiangLiaoData with its collection progress and raises its level in exchange for funds.
 * A minimum renQi of 0 marks it inactive. Otherwise the slider and text compare leiJiRenQi with
 * that minimum, and isLingQuZhuangTai switches the status from collecting to success or failure.
 * The upgrade dialog previews the next level by briefly raising dengJi. On confirmation it spends
 * funds, raises dengJi, may enter the collection state at once, saves and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreJiangLiaoItem : MonoBehaviour
{
    //酱料图片、酱料名称、酱料等级、进度条、进度显示文本、状态文本、酱料属性文本
    public Image jiangLiaoImage;
    public Text jiangLiaoNameText, jiangLiaoDengJiText, jinDuValueText, zhuangTaiText, jiangLiaoShuXingText;
    public Slider jinDuSlider;
    //对应的酱料信息
    public JiangLiaoData jiangLiaoData;

    void Start () {

	}

    void Update () {

    }

    /// <summary>
    /// 设置酱料数据
    /// </summary>
    /// <param name="jiangLiaoData"></param>
    public void SetJiangLiaoData(JiangLiaoData jiangLiaoData)
    {
        this.jiangLiaoData = jiangLiaoData;
        int zuiXinRenQiZhi = this.jiangLiaoData.GetZuiXinRenQiZhi();
        // A minimum of 0 is read as not activated, which also keeps the slider from dividing by
        // zero.
        if (zuiXinRenQiZhi == 0)
        {
            // Both branches open the same colour tag, which is closed after the name is appended
            // below.
            jiangLiaoNameText.text = "<color=#985F36>";
            zhuangTaiText.text = "<color=#989898>酱料未激活</color>";
            jinDuSlider.value = 0;
            jinDuValueText.text = "-/-";
        }
        else
        {
            jiangLiaoNameText.text = "<color=#985F36>";
            if (jiangLiaoData.isLingQuZhuangTai)
            {
                // Once in the collection state the result is settled: reaching the minimum
                // succeeds, and anything less fails.
                if (jiangLiaoData.leiJiRenQi >= zuiXinRenQiZhi)
                {
                    zhuangTaiText.text = "<color=#54C33C>收集成功</color>";
                }
                else
                {
                    zhuangTaiText.text = "<color=#F52F31>收集失败</color>";
                }
            }
            else
            {
                zhuangTaiText.text = "<color=#985F36>收集中…</color>";
            }
            // The slider shows a fraction of the minimum, so 30 collected against 120 gives 0.25.
            jinDuSlider.value = (float)jiangLiaoData.leiJiRenQi / zuiXinRenQiZhi;
            jinDuValueText.text = CommonDefine.NumberToString(jiangLiaoData.leiJiRenQi) + "/" + CommonDefine.NumberToString(zuiXinRenQiZhi);
        }
        jiangLiaoNameText.text += jiangLiaoData.jiangLiaoName + "</color>";
        jiangLiaoDengJiText.text = "Lv" + jiangLiaoData.dengJi + "/" + GameDatas.MaxJiangLiaoDengJi;
        // The collection rate is twice the level in percent, so level 3 shows 6%.
        jiangLiaoShuXingText.text = "人气收集比例: " + (jiangLiaoData.dengJi * 2) + "%\r\n最低收集人气: " + CommonDefine.NumberToString(jiangLiaoData.GetZuiXinRenQiZhi());
        jiangLiaoImage.sprite = Resources.Load("JiangLiaoImages/1", typeof(Sprite)) as Sprite;
        jiangLiaoImage.SetNativeSize();
        jiangLiaoImage.material = CommonDefine.GetImageMaterial(jiangLiaoData.dengJi == 0 ? true : false);
    }

    /// <summary>
    /// 酱料点击事件
    /// </summary>
    public void OnJiangLiaoClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // The level limit stops the click before any dialog, and the confirm callback does not
        // check it again.
        if (jiangLiaoData.dengJi == GameDatas.MaxJiangLiaoDengJi)
        {
            GameManager.gameManagerInsta.ShowPromptText("【" + jiangLiaoData.jiangLiaoName + "】评级已达最大等级", true);
            return;
        }
        string showText = "消耗" + CommonDefine.NumberToString(jiangLiaoData.GetShengJiZiJin())
            + "元资金提升【" + jiangLiaoData.jiangLiaoName + "】的评级，酱料被激活后将按每天用餐顾客数的一定比例收集人气，酱料等级越高，人气收集比例越高\r\n\r\n";
        int zuiXinRenQiZhi = jiangLiaoData.GetZuiXinRenQiZhi();
        // Raising dengJi for a moment lets GetZuiXinRenQiZhi report the next level's minimum. The
        // decrement restores the level before anything else reads it.
        jiangLiaoData.dengJi++;
        int nextZuiXinRenQiZhi = jiangLiaoData.GetZuiXinRenQiZhi();
        jiangLiaoData.dengJi--;
        showText += "人气收集比例：" + (jiangLiaoData.dengJi * 2)
            + "% -> " + ((jiangLiaoData.dengJi + 1) * 2) + "%\r\n最低收集人气：" + CommonDefine.NumberToString(zuiXinRenQiZhi)
            + " -> " + CommonDefine.NumberToString(nextZuiXinRenQiZhi) + "\r\n特别注意：每周收集的人气值低于最低收集人气将导致人气收集失败，另外酱料之间评级的提升无先后顺序限制";
        showText += "\r\n\r\n是否立即提升？";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(showText, "取  消", "确  定", delegate (int index)
        {
            if (index == 0)
            {
                return;
            }
            // GetShengJiZiJin is called before the level rises, so the cost checked and charged is
            // the current level's, the same as shown.
            if(GameDatas.roleJiaMiData.ziJin < jiangLiaoData.GetShengJiZiJin())
            {
                GameManager.gameManagerInsta.ShowPromptText("店铺资金不足", true);
                return;
            }
            //资金消耗
            RoleController.DoZiJinBianHua(0 - jiangLiaoData.GetShengJiZiJin());
            //评级提升
            jiangLiaoData.dengJi++;
            //如果刚被激活且是周五，则直接进入领取状态
            if(jiangLiaoData.dengJi == 1)
            {
                if (GameDatas.GetCurrentDateDay().DayOfWeek == GameDatas.lingQuJiangLiaoRenQiShiJian)
                {
                    jiangLiaoData.isLingQuZhuangTai = true;
                }
            }
            GameDatas.SaveJiangLiao();
            SetJiangLiaoData(jiangLiaoData);
            GameManager.gameManagerInsta.ShowPromptText("提升【" + jiangLiaoData.jiangLiaoName + "】评级成功", false);
        }, true);
    }
}
