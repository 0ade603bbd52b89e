/*
 * ShowPanel clears the input. The claim button compares the typed text with CommonDefine.MD5Code
 * of a fixed string, and on a match grants the reward through RoleController.DoGetWeiXinZiJin.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeiXinZiJinPanel : BaseErJiPanel
{
    public InputField jiangLiDuiHuanMaInput;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public override void ShowPanel()
    {
        base.ShowPanel();
        jiangLiDuiHuanMaInput.text = string.Empty;
    }

    /// <summary>
    /// 领取奖励按钮点击
    /// </summary>
    public void OnLingQuJiangLiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (jiangLiDuiHuanMaInput.text == string.Empty)
        {
            GameManager.gameManagerInsta.ShowPromptText("奖励兑换码输入不能为空", true);
            return;
        }

        if (jiangLiDuiHuanMaInput.text == CommonDefine.MD5Code("HuoGuo1234"))
        {
            RoleController.DoGetWeiXinZiJin();
            // The panel is hidden before the result dialog opens. The amounts in the message are
            // literals, not values read back from the grant.
            base.gameObject.SetActive(false);
            GameManager.gameManagerInsta.selectPanel.ShowPanel("奖励兑换码验证通过，成功获得" + CommonDefine.NumberToString(30000L) + "元资金、永久+" + 2 + "基础客流量/日", "确  定", null, true); 
        }
        else
        {
            GameManager.gameManagerInsta.ShowPromptText("奖励兑换码验证错误", true);
        }
    }
}
