/*
 * Reusable modal dialog with one or two buttons. Each ShowPanel overload sets the prompt, its
 * alignment, the button labels and the callback, then ChangeBoxHeight sizes the frame to the text.
 * A button click hides the panel before calling doClick with that button's index, so the callback
 * can open this dialog again. A background click closes the panel only when isClickBkClose was
 * set, and it never calls doClick.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectPanel : MonoBehaviour
{
    public delegate void DelDoClick(int index);
    /// <summary>
    /// Button labels by index; each label's parent object is the button that gets shown or hidden.
    /// </summary>
    public List<Text> buttonTextList = new List<Text>();

    public Text promptText;
    public RectTransform box1;
    public RectTransform box2;
    /// <summary>
    /// Each ShowPanel call overwrites this callback; it may be null.
    /// </summary>
    public DelDoClick doClick;

    private bool isClickBkClose;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowPanel(string promptString, string leftButtonString, string rightButtonString, DelDoClick doClick, bool isClickBkClose = true)
    {
        this.isClickBkClose = isClickBkClose;
        gameObject.SetActive(true);
        this.promptText.text = promptString;
        // Text that fits on one line is centered; longer text is left-aligned.
        if (CommonDefine.GetTextLine(this.promptText) == 1)
        {
            this.promptText.alignment = TextAnchor.MiddleCenter;
        }
        else
        {
            this.promptText.alignment = TextAnchor.MiddleLeft;
        }
        foreach (var item in buttonTextList)
        {
            item.transform.parent.gameObject.SetActive(true);
        }
        buttonTextList[0].text = leftButtonString;
        buttonTextList[1].text = rightButtonString;
        this.doClick = doClick;
        ChangeBoxHeight();
    }
    /// <summary>
    /// One-button form: all buttons are hidden, then only the first is shown again. A call like
    /// (text, label, null, true) binds here, because a bool cannot be the callback argument of the
    /// two-button form.
    /// </summary>
    public void ShowPanel(string promptString, string buttonString = "确  定", DelDoClick doClick = null, bool isClickBkClose = true)
    {
        this.isClickBkClose = isClickBkClose;
        gameObject.SetActive(true);
        this.promptText.text = promptString;
        if (CommonDefine.GetTextLine(this.promptText) == 1)
        {
            this.promptText.alignment = TextAnchor.MiddleCenter;
        }
        else
        {
            this.promptText.alignment = TextAnchor.MiddleLeft;
        }
        foreach (var item in buttonTextList)
        {
            item.transform.parent.gameObject.SetActive(false);
        }
        buttonTextList[0].text = buttonString;
        buttonTextList[0].transform.parent.gameObject.SetActive(true);
        this.doClick = doClick;
        ChangeBoxHeight();
    }

    /// <summary>
    /// 改变box高度
    /// </summary>
    private void ChangeBoxHeight()
    {
        // Adds 40 of padding with a floor of 400. Example: a preferred height of 500 gives box2
        // 540, box1 1120 and the button row at y -425. A height of 200 is raised to 400, giving
        // box1 980 and y -355.
        float height = promptText.preferredHeight + 40;
        if (height < 400)
        {
            height = 400;
        }
        box2.sizeDelta = new Vector2(box2.sizeDelta.x, height);
        box1.sizeDelta = new Vector2(box1.sizeDelta.x, box2.sizeDelta.y + 580);
        buttonTextList[0].transform.parent.parent.localPosition = new Vector3(0, -box1.sizeDelta.y / 2 + 135);
    }

    /// <summary>
    /// 选择按钮点击
    /// </summary>
    public void OnSelectButtonClick(int index)
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // The panel is hidden before the callback runs, so the callback may reopen it.
        gameObject.SetActive(false);
        if (doClick != null)
        {
            doClick(index);
        }
    }
    /// <summary>
    /// 背景按钮点击
    /// </summary>
    public void OnBkButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        if (isClickBkClose)
        {
            gameObject.SetActive(false);
        }
    }
}
