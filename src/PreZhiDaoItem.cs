/*
 * Runs one step of the tutorial overlay. When enabled, it places the shouZhiTransfrom marker and
 * bobs it between two points in Update. It also wires the shared zhiDaoPanel button to this step's
 * target button, so a tap runs the target's own action and also advances the tutorial.
 * OnButtonClick hides the step, moves GameDatas.currentZhiDao forward, and saves it. The two hire
 * steps repeat until two staff of that kind exist, and reaching End shows a closing message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PreZhiDaoItem : MonoBehaviour
{
    public GameObject clickButtonGo;
    public Transform shouZhiTransfrom;
    private Vector3 shouZhiPosition1;
    private Vector3 shouZhiPosition2;
    private Vector3 currentTargetPosition;
    /// <summary>
    /// Units per second. The two points are 40 apart, so each leg of the bob takes 0.5 s.
    /// </summary>
    private float shouZhiMoveSpeed = 80f;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    private void OnEnable()
    {
        if (GameDatas.currentZhiDao == enZhiDao.DianJiZhaoPinChuShi)
        {
            // Subtracting (0, -300, 0) adds 300 to y. A hire button at y 500 places the marker at
            // y 800, above the button.
            shouZhiTransfrom.position = GameManager.gameManagerInsta.chuShiPanel.zhaoPinButton.position - new Vector3(0, -300, 0);
        }
        else if (GameDatas.currentZhiDao == enZhiDao.DianJiZhaoPinFuWuYuan)
        {
            shouZhiTransfrom.position = GameManager.gameManagerInsta.fuWuYuanPanel.zhaoPinButton.position - new Vector3(0, -300, 0);
        }

        shouZhiPosition1 = shouZhiTransfrom.localPosition;
        // The second bob point is 40 units along the marker's own up axis from where it starts.
        shouZhiPosition2 = shouZhiPosition1 + shouZhiTransfrom.up * 40;

        Button zhiDaoButton = GameManager.gameManagerInsta.zhiDaoPanel.zhiDaoButton;
        // A fresh event drops the listeners left by an earlier tutorial step.
        zhiDaoButton.onClick = new Button.ButtonClickedEvent();

        Button clickButton = clickButtonGo.GetComponent<Button>();
        if (clickButton != null)
        {
            // The panel button now shares the target button's event object, so a tap runs the
            // target's listeners. The AddListener below therefore also lands on the target button,
            // which is why OnButtonClick removes it again.
            zhiDaoButton.onClick = clickButton.onClick;
            zhiDaoButton.GetComponent<RectTransform>().sizeDelta = clickButton.GetComponent<RectTransform>().sizeDelta;
            // The target may move, so the panel button is moved onto it every frame.
            StartCoroutine(RefreshZhiDaoButtonPosition());
        }
        else
        {
            // With no Button on the target, a 1440 by 2400 centered button catches any tap, so a
            // tap anywhere advances the step.
            zhiDaoButton.GetComponent<RectTransform>().sizeDelta = new Vector2(1440, 2400);
            zhiDaoButton.transform.localPosition = Vector3.zero;
        }
        zhiDaoButton.onClick.AddListener(OnButtonClick);

        shouZhiTransfrom.localPosition = shouZhiPosition1;
        currentTargetPosition = shouZhiPosition2;
    }

    void Update()
    {
        // When the marker reaches a point it switches to the other one, so it moves back and forth
        // for as long as the object stays enabled.
        shouZhiTransfrom.localPosition = Vector3.MoveTowards(shouZhiTransfrom.localPosition, currentTargetPosition, shouZhiMoveSpeed * Time.deltaTime);

        if (shouZhiTransfrom.localPosition == currentTargetPosition)
        {
            if (currentTargetPosition == shouZhiPosition1)
            {
                currentTargetPosition = shouZhiPosition2;
            }
            else
            {
                currentTargetPosition = shouZhiPosition1;
            }
        }
    }

    /// <summary>
    /// Loops until the object is deactivated, because Unity stops coroutines then. OnButtonClick
    /// deactivates the object.
    /// </summary>
    private IEnumerator RefreshZhiDaoButtonPosition()
    {
        while (true)
        {
            GameManager.gameManagerInsta.zhiDaoPanel.zhiDaoButton.transform.position = clickButtonGo.transform.position;
            yield return new WaitForEndOfFrame();
        }
    }

    public void OnButtonClick()
    {
        Button clickButton = clickButtonGo.GetComponent<Button>();
        if (clickButton != null)
        {
            clickButton.onClick.RemoveListener(OnButtonClick);
        }

        gameObject.SetActive(false);
        GameManager.gameManagerInsta.zhiDaoPanel.gameObject.SetActive(false);
        // A close tap that opens the bill at once has already moved the guide on to the payment
        // step (DaYangPenl.ShowPanel), so it is not moved again.
        if (GameManager.gameManagerInsta.zhiDaoPanel.zhiDaoItemList.IndexOf(this) != (int)GameDatas.currentZhiDao)
        {
            return;
        }

        // At the chef-hire confirm step, having fewer than two chefs sends the tutorial back to
        // the hire step, so the player hires until there are two.
        if (GameDatas.currentZhiDao == enZhiDao.DianJiQueDingZhaoPinChuShi)
        {
            if (GameDatas.chuShis.Count < 2)
            {
                GameDatas.currentZhiDao = enZhiDao.DianJiZhaoPinChuShi;
            }
            else
            {
                // The next step is the next enum value, so the enum's order must match the order
                // of the tutorial steps.
                GameDatas.currentZhiDao = (enZhiDao)System.Convert.ToByte((byte)GameDatas.currentZhiDao + 1);
            }
        }
        else if (GameDatas.currentZhiDao == enZhiDao.DianJiQueDingZhaoPinFuWuYuan)
        {
            if (GameDatas.fuWuYuans.Count < 2)
            {
                GameDatas.currentZhiDao = enZhiDao.DianJiZhaoPinFuWuYuan;
            }
            else
            {
                GameDatas.currentZhiDao = (enZhiDao)System.Convert.ToByte((byte)GameDatas.currentZhiDao + 1);
            }
        }    
        else
        {
            GameDatas.currentZhiDao = (enZhiDao)System.Convert.ToByte((byte)GameDatas.currentZhiDao + 1);  
        }
        GameDatas.SaveZhiDao();


        // End is reached only after the last step's increment. The player is then shown the
        // closing message.
        if (GameDatas.currentZhiDao == enZhiDao.End)
        {
            GameManager.gameManagerInsta.selectPanel.ShowPanel("新手指导就到此为止吧，苦逼的程序员觉得游戏里面的其它内容应该由玩家自己去发掘比较好（好吧，我承认是我想偷懒），如果实在不知道该怎么玩儿，就跟着店铺晋级条件走吧。", "确  定");
        }
    }
}
