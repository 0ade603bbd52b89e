/*
 * Shows one dish card in the menu. It displays the dish image, star rating, price, stock, sales,
 * upgrade success rate and bonus, plus either the unlock conditions or the upgrade button.
 * Clicking the card builds a confirmation message and shows it through selectPanel. On confirm,
 * the dish goes to RoleController.DoCaiPinJieSuo if locked, or to DoCaiPinGaiJin if unlocked.
 * RefreshKuCun and RefreshXiaoLiang can be called alone to update the counts without rebuilding
 * the card.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreCaiPinItem : MonoBehaviour
{
    public Image caiPinImage;
    public GameObject jieSuoButtonGo;
    public GameObject gaiLiangButtonGo;
    public Text caiPinNameText;
    public Text kuCunText;
    public Text shouJiaText;
    public Text gaiJinChengGongLvText;
    public Text zongXiaoLiangText;
    public Text zengYiText;

    public List<Image> caiPinStarImageList = new List<Image>();

    public GameObject daiJiSuoGo;
    public Text jieSuoTiaoJianText;

    [HideInInspector]
    public CaiPin caiPin;

    public GameObject keYongFlg;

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
        caiPinImage.SetNativeSize();

        caiPinNameText.text = caiPin.caiPinName;
        //评级
        for (int i = 0; i < caiPinStarImageList.Count; i++)
        {
            // Stars up to caiPinJiBie get the material for false and the rest get the material for
            // true. For example, level 3 on five stars gives false to stars 1 to 3 and true to
            // stars 4 and 5.
            if (i + 1 <= caiPin.caiPinJiBie)
            {
                caiPinStarImageList[i].material = CommonDefine.GetImageMaterial(false);
            }
            else
            {
                caiPinStarImageList[i].material = CommonDefine.GetImageMaterial(true);
            }
        }

        shouJiaText.text = "售价：" + CommonDefine.NumberToString(caiPin.GetCaiPinShouJia()) + "元/份";
        RefreshKuCun();

        zengYiText.text = "增益：" + caiPin.zengYiType.GetEnumDescription();
        // The numeric bonus is appended only when it is non-zero, so a zero value shows just the
        // bonus type.
        if (caiPin.zengYiValue != 0)
        {
            zengYiText.text = zengYiText.text + "+" + CommonDefine.NumberToString(caiPin.zengYiValue);
        }

        daiJiSuoGo.SetActive(!caiPin.isJieSuo);
        // Both buttons are hidden first, then exactly one is turned back on, depending on
        // isJieSuo.
        jieSuoButtonGo.SetActive(false);
        gaiLiangButtonGo.SetActive(false);
        if (!caiPin.isJieSuo)
        {
            jieSuoTiaoJianText.text = CommonDefine.NumberToString(caiPin.jieSuoRenQi) + "人气\r\n花费" + CommonDefine.NumberToString(caiPin.jieSuoJinE) + "元";

            jieSuoButtonGo.SetActive(true);
        }
        else
        {
            gaiLiangButtonGo.SetActive(true);
        }

        keYongFlg.SetActive(caiPin.IsShowKeYongFlg());
    }

    public void OnCaiPinButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (caiPin.isJieSuo)
        {
            //已满级
            if (caiPin.caiPinJiBie == 5)
            {
                GameManager.gameManagerInsta.ShowPromptText("已达最高改进级别，无法继续改进", true);
                return;
            }

            int gaiJinHuaFei = caiPin.GetGaiJinHuaFei();

            // Raises the level for a moment to read the next level's price, then restores it. The
            // decrement must come right after, or the dish would keep the higher level with no
            // upgrade done. For example, at level 2 xinShouJia is the level 3 price, while
            // GetCaiPinShouJia below again returns the level 2 price.
            caiPin.caiPinJiBie++;
            double xinShouJia = caiPin.GetCaiPinShouJia();
            caiPin.caiPinJiBie--;

            string caoZuoNeiRong = "对" + caiPin.caiPinName + "进行改良：\r\n1、改良成功率为" 
                + CommonDefine.NumberToString(caiPin.GetGaiJinChengGongLv() * 100) 
                + "%\r\n2、消耗资金" + CommonDefine.NumberToString(gaiJinHuaFei)
                + "元\r\n3、改进成功后售价由" + CommonDefine.NumberToString(caiPin.GetCaiPinShouJia())
                + "元/份提升到" + CommonDefine.NumberToString(xinShouJia)
                + "元/份\r\n<color=#93ee79>4、改良成功后只能由评级不低于" + (caiPin.caiPinJiBie + 1)
                + "星的厨师出菜</color>\r\n是否改进菜品？"
                ;

            // mingRenGuangLinDengJiList holds the levels that trigger the special event; here it
            // is checked against the level the upgrade would reach.
            if (caiPin.mingRenGuangLinDengJiList.Contains(caiPin.caiPinJiBie + 1))
            {
                caoZuoNeiRong += "\r\n\r\n<color=#93ee79>【特殊事件】改良该菜品后将触发名人光临事件</color>";
            }

            caoZuoNeiRong = caoZuoNeiRong == null ? "" : caoZuoNeiRong;

            // Index 0 returns without acting; any other index starts the upgrade on this dish.
            GameManager.gameManagerInsta.selectPanel.ShowPanel(caoZuoNeiRong, "取  消", "确  定", delegate (int index)
            {
                if(index == 0)
                {
                    return;
                }
                RoleController.DoCaiPinGaiJin(caiPin);
            }, true);
        }
        else
        {
            string caoZuoNeiRong = "解锁该菜品需要：\r\n1、店铺人气不低于"
                + CommonDefine.NumberToString(caiPin.jieSuoRenQi) + "\r\n2、花费"
                + CommonDefine.NumberToString(caiPin.jieSuoJinE) + "元\r\n是否立即解锁？";

            // An entry of 0 in the event level list marks unlocking itself as the trigger.
            if (caiPin.mingRenGuangLinDengJiList.Contains(0))
            {
                caoZuoNeiRong += "\r\n\r\n<color=#93ee79>【特殊事件】解锁该菜品后将触发名人光临事件</color>";
            }

            GameManager.gameManagerInsta.selectPanel.ShowPanel(caoZuoNeiRong, "取  消", "确  定", delegate (int index)
            {
                if (index == 0)
                {
                    return;
                }
                // The unlock itself, including any checks on popularity and money, is done by
                // RoleController, not here.
                RoleController.DoCaiPinJieSuo(caiPin);
            }, true);
        }
    }

    public void RefreshKuCun()
    {
        // Refreshing stock also refreshes sales and success rate, so callers need only this one
        // call.
        kuCunText.text = "库存：" + caiPin.GetCaiPinKuCun() + "份";
        RefreshXiaoLiang();
    }

    public void RefreshXiaoLiang()
    {
        zongXiaoLiangText.text = "销量：" + CommonDefine.NumberToString2(caiPin.zongXiaoLiang) + "份";
        gaiJinChengGongLvText.text = "改良成功率：";
        // At level 5 no rate is computed and "-%" is shown.
        if (caiPin.caiPinJiBie == 5)
        {
            gaiJinChengGongLvText.text += "-%";
        }
        else
        {
            gaiJinChengGongLvText.text = gaiJinChengGongLvText.text + CommonDefine.NumberToString(caiPin.GetGaiJinChengGongLv() * 100) + "%";
        }
    }
}
