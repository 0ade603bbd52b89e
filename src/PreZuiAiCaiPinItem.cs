/*
 * Shows one dish as a choosable favourite in selectZuiAiPanel and toggles its selection mark on
 * tap. The number of marks is capped at the size of GameDatas.kaiFaZheZuiAiCaiPinIdList.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreZuiAiCaiPinItem : MonoBehaviour
{
    public Image caiPinImage;
    public Text caiPinNameText;
    public GameObject selectFlgGo;
    public CaiPin caiPin;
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
        // Runs after the sprite is assigned, so the image takes that sprite's pixel size.
        caiPinImage.SetNativeSize();
    }

    public void OnZuiAiClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        // Selecting is blocked only when this dish is unmarked and the cap is already reached.
        // With a cap of 3 and 3 marked, tapping an unmarked dish shows the prompt, while tapping a
        // marked one still unmarks it.
        if (!selectFlgGo.activeSelf && GameManager.gameManagerInsta.selectZuiAiPanel.GetSelectCaiPinList().Count == GameDatas.kaiFaZheZuiAiCaiPinIdList.Count)
        {
            GameManager.gameManagerInsta.ShowPromptText("最多只能选择" + GameDatas.kaiFaZheZuiAiCaiPinIdList.Count + "个最爱点的菜", true);
        }
        else
        {
            selectFlgGo.SetActive(!selectFlgGo.activeSelf);
            GameManager.gameManagerInsta.selectZuiAiPanel.RefreshSelectCaiPinShuLiang();
        }
    }
}
