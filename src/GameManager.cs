/*
 * Central scene object that holds every panel reference, adapts the UI to the screen, loads data,
 * starts a chosen save slot, and shows short prompts and loan offers. Other scripts reach it
 * through the static gameManagerInsta, which is set in Awake. ShowDaiKuanSelect is the shared loan
 * path used when funds run short. It records the loan against the next day, adds the money, and
 * only then calls back, so callers can simply retry their purchase. RefreshKeYongFlg recomputes
 * the main UI's attention flags from game data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public CanvasScaler canvasScaler;

    public CunDangPanel cunDangPanel;
    public MainUIPanel mainUIPanel;
    public YingYePanel yingYePanel;
    public GuanLiPanel guanLiPanel;
    public KuCunPanel kuCunPanel;
    public CaiGouJiHuaPanel caiGouJiHuaPanel;
    public ChuShiPanel chuShiPanel;
    public FuWuYuanPanel fuWuYuanPanel;
    public KeJiPanel keJiPanel;
    public GuoDiPanel guoDiPanel;
    public CaiPinPanel caiPinPanel;
    public XuanChuanPanel xuanChuanPanel;
    public GuDingZiChanPanel guDingZiChanPanel;
    public LianSuoJiaMengPanel lianSuoJiaMengPanel;
    public DaYangPenl daYangPanel;
    public PaiHangPanel paiHangPanel;
    public ShuaiMaiPanel shuaiMaiPanel;
    public SelectZuiAiPanel selectZuiAiPanel;

    public WeiXinZiJinPanel weiXinZiJinPanel;
    public YinPinPanel yinPinPanel;
    public JiangLiaoPanel jiangLiaoPanel;

    public AnimationCurve animationCurve;

    [HideInInspector] public BaseErJiPanel CurrentErJiPanel;

    public static GameManager gameManagerInsta;

    public SelectPanel selectPanel;
    public ZhiDaoPanel zhiDaoPanel;
    public SoundManager soundManager;

    public Text promptText;
    public Image promptBkImage;
    private Coroutine promptCoroutine;

    public Coroutine xinShouZhiDaoCoroutine;

    private void Awake(){
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // 计算适配
        if (Screen.width * 1920 > 1080 * Screen.height){
            // Reached when width × 1920 exceeds 1080 × height, meaning the screen is wider than
            // 9:16. Such screens match height.
            canvasScaler.matchWidthOrHeight = 1f;
        }
        else{
            canvasScaler.matchWidthOrHeight = 0f;
            float gameRealSize = (float)Screen.height / Screen.width;
            float baseSize = 2.164251f;
            float gameTargetYAspect = 16f / 9;
            float offsetY = 60;
            // Narrower screens match width, and the top bar moves down in proportion to how far
            // the height/width ratio exceeds 16:9. At 1080×1920 the ratio is 16/9, so scale is 0
            // and nothing moves. At 1080×2340, (2.1667 − 1.7778) / (2.164251 − 1.7778) ≈ 1.006, so
            // the top moves down about 60.4.
            float scale = (gameRealSize - gameTargetYAspect) / (baseSize - gameTargetYAspect);
            offsetY = scale * offsetY;
            mainUIPanel.topTransfrom.localPosition += new Vector3(0, -offsetY);
        }
        
        gameManagerInsta = this;

        GameDatas.LoadGameDatas();
    }

    void Start(){
        // Starts analytics and sets up two rewarded-ad providers before cunDangPanel is shown.
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", enChannelId.TapTap.ToString());
        AdController.adControllerInsta.InitAd(enSDKType.ChuanShanJia, enAdType.Rewarded, "YOUR_CSJ_APP_ID", "YOUR_CSJ_AD_ID","");
        AdController.adControllerInsta.InitAd(enSDKType.Sigmob, enAdType.Rewarded, "YOUR_SIGMOB_APP_ID", "YOUR_SIGMOB_AD_ID", "YOUR_SIGMOB_APP_KEY");
        cunDangPanel.ShowPanel();
        WebManager.GetQQ();
        WebManager.CheckWebYanZhengMa();
    }

    void Update(){
    }

    public void DoGameStart(int cunDangId){
        GameDatas.ReadGameDatas(cunDangId);
        // A ziJin of −1 marks a slot that has never been funded. It is zeroed, and the starting
        // amount is added through DoZiJinBianHua, the same path other fund changes use.
        if (GameDatas.roleJiaMiData.ziJin == -1){
            GameDatas.roleJiaMiData.ziJin = 0;
            RoleController.DoZiJinBianHua(GameDatas.ChuShiZiJin);
        }
        mainUIPanel.ShowPanel();
        // DaiYingYe needs nothing extra. DaiZhiFuFeiYong reopens daYangPanel. Any other state
        // starts RoleController's game time manager.
        if (GameDatas.huoGuoDianStatus != enHuoGuoDianStatus.DaiYingYe){
            if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.DaiZhiFuFeiYong){
                daYangPanel.ShowPanel(true);
            }
            else{
                RoleController.StartGameTimeManager();
            }
        }
        RoleController.StartZhuoZiStatusTimerIe();
        RefreshKeYongFlg();
        // A missing ZuiAiCaiPin entry sends the player to selectZuiAiPanel first. Otherwise
        // zhiDaoPanel.CheckZhiDao starts, and its coroutine is kept in xinShouZhiDaoCoroutine.
        if (!GameDatas.suiJiShiJianAddKeLiuLiangs.ContainsKey(enSuiJiShiJianType.ZuiAiCaiPin)){
            selectZuiAiPanel.ShowPanel();
        }
        else{
            xinShouZhiDaoCoroutine = StartCoroutine(zhiDaoPanel.CheckZhiDao());
        }

    }

    public void ShowPromptText(string promptString, bool isError = true){
        // Stopping the running prompt lets a new message restart the animation instead of having
        // two coroutines move the same box.
        if (promptCoroutine != null){
            StopCoroutine(promptCoroutine);
        }

        if (isError){
            promptText.color = Color.red;
            promptBkImage.color = new Color(0.3764706f, 0.1764706f, 0.1254902f);
        }
        else{
            promptText.color = Color.green;
            promptBkImage.color = new Color(0.31764706f, 0.5019608f, 0.32156864f);
        }
        promptText.transform.parent.gameObject.SetActive(true);
        promptText.text = promptString;
        // The background is 200 wider than the text and at least 500 wide. A 250-wide text gives
        // 450, which is raised to 500.
        float currentWidth = promptText.preferredWidth + 200;
        if (currentWidth < 500){
            currentWidth = 500;
        }
        promptBkImage.rectTransform.sizeDelta = new Vector2(currentWidth, promptBkImage.rectTransform.sizeDelta.y);
        promptCoroutine = StartCoroutine(ShowPromptIe());
    }

    /// <summary>
    /// Timing uses DateTime.Now rather than Time.deltaTime, so it ignores Time.timeScale. The box
    /// shrinks from scale 2.5 to 1 at 10 units per second (about 0.26 s over the 2.6-long vector
    /// distance). It then rises 200 units at 200 per second (1 s), waits at least 0.5 s, hides, and
    /// clears promptCoroutine.
    /// </summary>
    IEnumerator ShowPromptIe(){
        promptText.transform.parent.localPosition = Vector3.zero;
        promptText.transform.parent.localScale = Vector3.one;
        promptText.transform.parent.localScale = Vector3.one * 2.5f;
        Vector3 targetScale = Vector3.one;
        float scaleSpeed = 10f;
        DateTime lastDateTime = DateTime.Now;
        float deltaTime = 0;
        while (promptText.transform.parent.localScale != targetScale){
            yield return new WaitForEndOfFrame();
            TimeSpan timeSpan = DateTime.Now - lastDateTime;
            deltaTime = (float)timeSpan.TotalMilliseconds / 1000;
            promptText.transform.parent.localScale = Vector3.MoveTowards(promptText.transform.parent.localScale,
                targetScale, scaleSpeed * deltaTime);
            lastDateTime = DateTime.Now;
        }
        Vector3 targetPosition = new Vector3(0, 200, 0);
        float moveSpeed = 200;
        lastDateTime = DateTime.Now;
        while (promptText.transform.parent.localPosition != targetPosition){
            yield return new WaitForEndOfFrame();
            TimeSpan timeSpan = DateTime.Now - lastDateTime;
            deltaTime = (float)timeSpan.TotalMilliseconds / 1000;
            promptText.transform.parent.localPosition = Vector3.MoveTowards(
                promptText.transform.parent.localPosition, targetPosition, moveSpeed * deltaTime);
            lastDateTime = DateTime.Now;

        }

        DateTime startTime = DateTime.Now;
        do{
            yield return new WaitForEndOfFrame();
        } while ((DateTime.Now - startTime).TotalSeconds < 0.5f);
       

        promptText.transform.parent.gameObject.SetActive(false);
        promptCoroutine = null;
    }

    public delegate void DoDaiKuanOver(bool isDaiKuan);

    /// <summary>
    /// currentYiDaiKuanJinE is read when the dialog opens. The credit check on confirm uses that
    /// stored value, while the cap is read again at that moment.
    /// </summary>
    public void ShowDaiKuanSelect(double daiKuanJinE, DoDaiKuanOver doDaiKuanOver){
        double currentYiDaiKuanJinE = RoleController.GetShengYuDaiKuanBenJin();
        // The daily repayment shown is principal / DaiKuanQiXian plus principal × DaiKuanLiXi /
        // DaiKuanQiXian. With a term of 30 and a rate of 0.1, a 3000 loan would show 100 principal
        // and 10 interest per day.
        string tip = "资金不足，可向银行贷款" + CommonDefine.NumberToString(daiKuanJinE) + "元完成本次操作，贷款资金分"
                     + GameDatas.DaiKuanQiXian + "天偿还（从明天开始），" +
                     "每天偿还" + CommonDefine.NumberToString(daiKuanJinE / GameDatas.DaiKuanQiXian) +
                     "元本金+" + CommonDefine.NumberToString(daiKuanJinE * GameDatas.DaiKuanLiXi / GameDatas.DaiKuanQiXian) +
                     "元利息<可贷款总额与店铺等级和利润相关，当前可贷款总额为" + CommonDefine.NumberToString(RoleController.GetDaiKuanShangXian()) +
                     "元，已贷款" + CommonDefine.NumberToString(currentYiDaiKuanJinE) +
                     "元，特别注意：若贷款后资金仍无法支付每日费用，则店铺宣布倒闭>\r\n是否确认贷款？";
        selectPanel.ShowPanel(tip, "取  消",
            "确  定",
            index => {
                // Cancelling invokes no callback, so the caller's pending action is simply
                // dropped.
                if (index == 0){
                    return;
                }
                
                if (daiKuanJinE > RoleController.GetDaiKuanShangXian() - currentYiDaiKuanJinE){
                    doDaiKuanOver?.Invoke(false);
                    ShowPromptText("信用额度不足，贷款失败");
                    return;
                }

                DateTime nowDateTime = GameDatas.GetCurrentDateDay();
                var nextDayDateTime = nowDateTime.AddDays(1);
                // Loans taken on the same day share one entry keyed by tomorrow's date.
                if (GameDatas.daiKuanDatas.ContainsKey(nextDayDateTime)){
                    GameDatas.daiKuanDatas[nextDayDateTime] += daiKuanJinE;
                }
                else{
                    GameDatas.daiKuanDatas.Add(nextDayDateTime, daiKuanJinE);
                }

                GameDatas.SaveDaiKuanDatas();
                // Funds are added before the callback runs, so a caller that retries its purchase
                // passes the fund check.
                RoleController.DoZiJinBianHua(daiKuanJinE);
                doDaiKuanOver?.Invoke(true);
                // The income record is rounded up to a whole number, so 1234.2 is stored as 1235.
                GameDatas.dianPuYingYeJiLuData.daiKuanShouRu += (long)Math.Ceiling(daiKuanJinE);
            }, true);
    }


    /// <summary>
    /// Each flag is switched off first and set again only if some entry calls for it, so stale
    /// flags clear on every call.
    /// </summary>
    public void RefreshKeYongFlg(){
        bool guanLiKeYongFlg = guanLiPanel.RefreshKeYongFlg();
        mainUIPanel.guanLiKeYongFlgGo.SetActive(guanLiKeYongFlg);
        mainUIPanel.xuanChuanKeYongFlg.SetActive(false);
        foreach (var xuanChuanData in GameDatas.xuanChuanDatas){
            if (xuanChuanData.Value.IsShowKeYongFlg()){
                mainUIPanel.xuanChuanKeYongFlg.SetActive(true);
                break;
            }
        }

        mainUIPanel.caiPinFlgGo.SetActive(false);
        foreach (var caiPin in GameDatas.caiPinDatas){
            if (caiPin.Value.IsShowKeYongFlg()){
                mainUIPanel.caiPinFlgGo.SetActive(true);
                break;
            }
        }

        mainUIPanel.yingYeKeYongFlg.SetActive(false);
        if (GameDatas.huoGuoDianStatus == enHuoGuoDianStatus.YingYe){
            mainUIPanel.yingYeKeYongFlg.SetActive(true);
            // The minute of the day. Flag stays on only when no later-arriving group with a
            // positive count is left for today.
            int currentMinute = GameDatas.GetCurrentDateTime().Hour * 60 + GameDatas.GetCurrentDateTime().Minute; 
            foreach (var newGuKeTime in GameDatas.newGuKeTimes){
                if (newGuKeTime.Key > currentMinute && newGuKeTime.Value > 0){
                    mainUIPanel.yingYeKeYongFlg.SetActive(false);
                    break;
                }
            }
        }

        // daYangKeYongFlg copies the yingYe flag computed just above.
        yingYePanel.daYangKeYongFlg.SetActive(mainUIPanel.yingYeKeYongFlg.activeSelf);
    }
}
