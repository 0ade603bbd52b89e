/*
 * Shows one GuoDiData in a grid and raises its level in exchange for renQi. SetIndex turns on
 * arrows so the grid reads as a snake: even rows point right, odd rows point left, and each row's
 * end points down to the next row. Upgrades follow id order, and each one needs the previous entry
 * at MaxGuoDiDengJi. A confirmed upgrade spends and saves renQi, raises and saves the level, and
 * rebuilds the day's customers while the status is DaiYingYe.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreGuoDiItem : MonoBehaviour
{
    //锅底图片、锅底名称、锅底等级、向右箭头标识、向下箭头标识、向左箭头标识
    public Image guoDiImage;
    public Text guoDiNameText, guoDiDengJiText;
    public GameObject rightJianTouGo, downJianTouGo, leftJianTouGo;
    [HideInInspector]
    //当前Item展示的位置序号
    public int gridIndex = 0;
    [HideInInspector]
    //锅底信息
    public GuoDiData guoDiData;

    void Start () {

	}

    void Update () {

    }

    /// <summary>
    /// 设置当前Item的序号
    /// </summary>
    /// <param name="gridIndex"></param>
    /// <param name="constraintCount"></param>
    public void SetIndex(int gridIndex, int constraintCount)
    {
        this.gridIndex = gridIndex;
        // Row and column come from the flat index: with 3 per row, index 5 is row 1, column 2.
        int rowIndex = gridIndex / constraintCount;
        int columnIndex = gridIndex % constraintCount;
        if(rowIndex % 2 == 0)
        {
            // Column index 2 is taken as the end of an even row, which gets a down arrow instead
            // of a right arrow. Arrows are only switched on here, never off.
            if(columnIndex == 2)
            {
                // The last row gets no down arrow. With 9 entries and 3 per row that row is 9/3 -
                // 1 = 2, so index 8 shows no arrow.
                if(rowIndex != (GameDatas.guoDiDatas.Count / constraintCount - 1))
                {
                    downJianTouGo.SetActive(true);
                }
            }
            else
            {
                rightJianTouGo.SetActive(true);
            }
        }
        else
        {
            // Odd rows run leftward, so column 0 is their end.
            if(columnIndex == 0)
            {
                if(rowIndex != (GameDatas.guoDiDatas.Count / constraintCount - 1))
                {
                    downJianTouGo.SetActive(true);
                }
            }
            else
            {
                leftJianTouGo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 设置锅底信息
    /// </summary>
    /// <param name="guoDiData"></param>
    public void SetGuoDiData(GuoDiData guoDiData)
    {
        this.guoDiData = guoDiData;
        guoDiNameText.text = guoDiData.guoDiName;
        guoDiDengJiText.text = "Lv" + guoDiData.guoDiDengJi + "/" + GameDatas.MaxGuoDiDengJi;
        guoDiImage.sprite = Resources.Load("GuoDiImages/" + guoDiData.guoDiImageId, typeof(Sprite)) as Sprite;
        guoDiImage.SetNativeSize();
        // Level 0 marks an entry not yet researched, drawn with the material chosen with true.
        guoDiImage.material = CommonDefine.GetImageMaterial(guoDiData.guoDiDengJi == 0 ? true : false);
    }

    /// <summary>
    /// 锅底点击事件
    /// </summary>
    public void OnGuoDiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        string showText = "消耗" + CommonDefine.NumberToString(guoDiData.xiaoHaoRenQi) + "店铺人气提升【"
            + guoDiData.guoDiName + "】的评级，提升后店铺基础客流量+1，是否立即提升？";
        GameManager.gameManagerInsta.selectPanel.ShowPanel(showText, "取  消", "确  定", delegate (int index)
        {
            if (index == 0)
            {
                return;
            }
            if (guoDiData.guoDiDengJi >= GameDatas.MaxGuoDiDengJi)
            {
                GameManager.gameManagerInsta.ShowPromptText("已经达到最大等级", true);
                return;
            }
            // Entry 0 has no predecessor. Every other entry looks up guoDiId - 1 in guoDiDatas and
            // requires it to be at max level, so list positions must match ids.
            if (guoDiData.guoDiId != 0 && GameDatas.guoDiDatas[guoDiData.guoDiId - 1].guoDiDengJi != GameDatas.MaxGuoDiDengJi)
            {
                GameManager.gameManagerInsta.ShowPromptText("需要前一个锅底评级为满级", true);
                return;
            }
            if (GameDatas.roleJiaMiData.renQi < guoDiData.xiaoHaoRenQi)
            {
                GameManager.gameManagerInsta.ShowPromptText("店铺人气不足", true);
                return;
            }
            //人气消耗、刷新、保存
            GameDatas.roleJiaMiData.renQi -= guoDiData.xiaoHaoRenQi;
            GameDatas.SaveRenQi();
            GameManager.gameManagerInsta.mainUIPanel.RefreshRenQi();
            //锅底提升，对应刷新游戏
            guoDiData.guoDiDengJi += 1;
            GameDatas.SaveGuoDi();
            SetGuoDiData(guoDiData);
            // Only while the shop awaits opening are the day's customers rebuilt, so the higher
            // base flow counts at once.
            if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiYingYe)
            {
                //初始化当日顾客=>基础客流量提升，改变明日顾客数量
                RoleController.InitNewDayGuKe();
            }
            GameManager.gameManagerInsta.guoDiPanel.RefreshJiChuKeLiuLiang();
            GameManager.gameManagerInsta.ShowPromptText("锅底研发成功，基础客流量增加", false);
        }, true);
    }
}
