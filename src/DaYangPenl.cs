/*
 * Builds the daily report: today's customers, income and costs, service-time averages, fixed daily
 * charges and net profit. At closing it also lets the player pay those charges. ShowPanel(bool)
 * picks between a view-only mode and the closing mode. RefreshPanel fills every text and stores
 * today's net profit in jinRiCunLiRun, which DoZhiFu later records, so payment relies on a prior
 * refresh. Paying deducts cash, updates the franchise, daily-profit and sauce records, saves them
 * and ends the day. Declining a needed loan marks the shop bankrupt instead.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DaYangPenl : BaseErJiPanel
{
    public Image titleImage;
    public Sprite jinRiShuJuSprite;
    public Sprite yiDaYangSprite;
    public Sprite yiPoChanSprite;
    public Text jinRiShuJuText;
    public Text zuJinHeRenGongFeiYongText;
    public Text jiXiaoKaoHeText;
    public Text riCunLiRunText;
    public GameObject closeButton;
    public GameObject zhiFuButton;
    public GameObject yiPoChanFlgGo;
    public GameObject bkGo;

    /// <summary>
    /// True when opened at closing time, which shows the pay button instead of the close button.
    /// </summary>
    bool isDaYang = false;
    /// <summary>
    /// Net profit computed by the last RefreshPanel and consumed by DoZhiFu.
    /// </summary>
    double jinRiCunLiRun = 0;

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowPanel(bool isDaYang)
    {
        base.ShowPanel();
        this.isDaYang = isDaYang;

        RefreshPanel();
    }

    private void RefreshPanel()
    {
        // All mode-specific controls are hidden first, so only the branch chosen at the end turns
        // its own ones back on.
        closeButton.SetActive(false);
        zhiFuButton.SetActive(false);
        bkGo.SetActive(false);
        yiPoChanFlgGo.SetActive(false);

        string yongCanLv = "-";
        // Dining rate as a percentage of received customers, so 40 of 50 gives 80. It stays "-"
        // when no customer was received, which avoids dividing by zero.
        if (GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu != 0)
        {
            yongCanLv = CommonDefine.NumberToString(GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu / (double)GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu * 100);
        }

        #region 今日数据
        double xuanChuanFeiYong = 0;
        // Each active promotion adds its cost at its last level divided by its duration. A cost of
        // 3000 over a duration of 10 adds 300 to today's share.
        foreach (var item in GameDatas.xuanChuanDatas)
        {
            if (item.Value.IsXuanChuanShengXiao())
            {
                xuanChuanFeiYong += item.Value.GetXuanChuanFeiYong(item.Value.lastXuanChuanJiBie) / item.Value.chiXuShiJian;
            }
        }

        double jinRiYingYeShouRu = GameDatas.dianPuJinRiData.jinRiCaiPinShouRu + GameDatas.dianPuJinRiData.jinRiYinPinShouRu;
        string color1 = "<color=#A62E14>";
        jinRiShuJuText.text = "今日接待顾客："+ color1 + CommonDefine.NumberToString(GameDatas.dianPuJinRiData.jinRiJieDaiGuKeShu) + "</color>\r\n今日用餐顾客："+ color1 + CommonDefine.NumberToString(GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu) +"（"+ yongCanLv + "%）</color>\r\n今日营业收入："+ color1 + CommonDefine.NumberToString(jinRiYingYeShouRu) +"元</color>\r\n今日采购支出："+ color1 + CommonDefine.NumberToString(GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu) +"元</color>\r\n宣传费用平摊："+ color1 + CommonDefine.NumberToString(xuanChuanFeiYong) +"元</color>";
        #endregion

        #region 绩效考核
        // With no diners there is nothing to divide by, so dashes are shown. Otherwise slot [0] of
        // each performance entry is a total divided by the diner count to give the average, and
        // slot [1] is shown directly as the maximum.
        if (GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu == 0)
        {
            jiXiaoKaoHeText.text = "每桌点餐时间：平均-分钟、最大-分钟\r\n每桌出菜时间：平均-分钟、最大-分钟\r\n每桌清洁时间：平均-分钟、最大-分钟";
        }
        else
        {
            jiXiaoKaoHeText.text = "每桌点餐时间："+ color1 + "平均" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.DianCan][0] / GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu) + "分钟、最大" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.DianCan][1]) + "分钟</color>\r\n每桌出菜时间："+ color1 + "平均" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.ChuCai][0] / GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu) + "分钟、最大" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.ChuCai][1]) + "分钟</color>\r\n每桌清洁时间："+ color1 + "平均" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.QingJie][0] / GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu) + "分钟、最大" + CommonDefine.NumberToString(GameDatas.jiXiaoDatas[enJiXiaoKaoHe.QingJie][1]) + "分钟</color>";
        }
        #endregion

        #region 自付贷款
        List<double> riZhiChus = GetRiZhiChu();
        double shengYuBenJin = RoleController.GetShengYuDaiKuanBenJin();
        zuJinHeRenGongFeiYongText.text = "店铺租金："+ color1 + CommonDefine.NumberToString(riZhiChus[0]) + "元</color>\r\n维护费用："+ color1 + CommonDefine.NumberToString(riZhiChus[1]) + "元</color>\r\n人员工资："+ color1 + CommonDefine.NumberToString(riZhiChus[2]) +"元</color>\r\n银行贷款："+ color1 + CommonDefine.NumberToString(riZhiChus[3]) +"元</color>" + (shengYuBenJin == 0 ? "" : color1 + "（剩余本金" + CommonDefine.NumberToString(shengYuBenJin) + "元）</color>") + "\r\n合计："+ color1 + CommonDefine.NumberToString(riZhiChus[0] + riZhiChus[1] + riZhiChus[2] + riZhiChus[3]) + "元</color>";
        #endregion

        #region 日纯利润
        // Gross profit starts from the whole drink revenue, then adds units sold times per-unit
        // profit for each unlocked dish. It is averaged per diner, or shown as "-" when there are
        // no diners.
        double caiPinLiRun = GameDatas.dianPuJinRiData.jinRiYinPinShouRu;
        foreach (var item in GameDatas.caiPinDatas)
        {
            if (!item.Value.isJieSuo)
            {
                continue;
            }
            caiPinLiRun += item.Value.GetJinRiXiaoShou() * item.Value.GetCaiPinLiRun();
        }
        string pingJunMaoLiRun = "-";
        if (GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu != 0)
        {
            pingJunMaoLiRun = CommonDefine.NumberToString(caiPinLiRun / GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu);
        }
        riCunLiRunText.text = "平均毛利润："+ color1 + pingJunMaoLiRun +"元/客流量</color>";

        // Net profit is income minus purchases, the promotion share and the total fixed charges at
        // index 4 of GetRiZhiChu. For example, 5000 income, 1500 purchases, 300 promotion and 2000
        // charges give 1200.
        double cunLiRun = jinRiYingYeShouRu - GameDatas.dianPuJinRiData.jinRiCaiGouZhiChu - xuanChuanFeiYong;
        cunLiRun -= riZhiChus[4];
        riCunLiRunText.text += "\r\n今日纯利润："+ color1 + CommonDefine.NumberToString(cunLiRun) +"元</color>";
        jinRiCunLiRun = cunLiRun;
        #endregion

        // Bankruptcy takes precedence over closing mode, so after a declined loan the refresh
        // shows the bankrupt flag and no pay button.
        if (GameDatas.isPoChan)
        {
            yiPoChanFlgGo.SetActive(true);
            bkGo.SetActive(true);

            titleImage.sprite = yiPoChanSprite;
        }
        else if (isDaYang)
        {
            zhiFuButton.SetActive(true);
            bkGo.SetActive(true);
            titleImage.sprite = yiDaYangSprite;

            // If the guide is waiting on one of these two steps, its marker is hidden and the
            // guide advances to the payment step.
            if (GameDatas.currentZhiDao == enZhiDao.DianJiYingYe2 || GameDatas.currentZhiDao == enZhiDao.DianJiDaYang)
            {
                GameManager.gameManagerInsta.zhiDaoPanel.zhiDaoItemList[(byte)GameDatas.currentZhiDao].gameObject.SetActive(false);
                GameDatas.currentZhiDao = enZhiDao.ZhiFuFeiYong;
            }
        }
        else
        {
            closeButton.SetActive(true);
            titleImage.sprite = jinRiShuJuSprite;
        }
        titleImage.SetNativeSize();
    }

    /// <summary>
    /// Returns five values in fixed order: rent, maintenance, wages, loan payment and their sum.
    /// Callers index them by position, so the order must not change.
    /// </summary>
    List<double> GetRiZhiChu()
    {
        List<double> feiYongs = new List<double>();
        #region 租金、维护费、人员工资、贷款月息

        double riZuJin = RoleController.GetRiZuJin();
        double riWeiFuFeiYong = 0;
        double riGongZiFeiYong = 0;
        double riDaiKuanFeiYong = 0;
        // Wages are the sum over all chefs and all waiters.
        foreach (var item in GameDatas.chuShis)
        {
            riGongZiFeiYong += item.GetXinZi();
        }
        foreach (var item in GameDatas.fuWuYuans)
        {
            riGongZiFeiYong += item.GetXinZi();
        }
        riWeiFuFeiYong = RoleController.GetRiWeiFuFeiYong(GameDatas.zhuoZis.Count);
        foreach (var item in GameDatas.daiKuanDatas)
        {
            // Loans keyed by a day later than the current day are not charged yet. Each charged
            // loan costs its amount divided by DaiKuanQiXian times 1.2, so 10000 with a term of
            // 100 costs 120 per day.
            if (item.Key > GameDatas.GetCurrentDateDay())
            {
                continue;
            }
            riDaiKuanFeiYong += item.Value / GameDatas.DaiKuanQiXian * 1.2f;
        }
        feiYongs.Add(riZuJin);
        feiYongs.Add(riWeiFuFeiYong);
        feiYongs.Add(riGongZiFeiYong);
        feiYongs.Add(riDaiKuanFeiYong);

        double feiYongHeJi = 0;
        foreach (var item in feiYongs)
        {
            feiYongHeJi += item;
        }
        feiYongs.Add(feiYongHeJi);
        #endregion
        return feiYongs;
    }

    public void OnZhiFuButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        List<double> riZhiChus = GetRiZhiChu();
        double feiYong = riZhiChus[4];
        // When charges exceed cash, a loan for the shortfall is offered. Accepting pays the full
        // amount. Declining sets and saves bankruptcy, refreshes into bankrupt mode and shows the
        // notice.
        if (feiYong> GameDatas.roleJiaMiData.ziJin)
        {
            GameManager.gameManagerInsta.ShowDaiKuanSelect((feiYong - GameDatas.roleJiaMiData.ziJin),(bool isDaiKuan)=> {
                if (isDaiKuan)
                {
                    DoZhiFu(feiYong);
                }
                else
                {
                    GameDatas.isPoChan = true;
                    GameDatas.SaveIsPoChan();
                    RefreshPanel();
                    GameManager.gameManagerInsta.selectPanel.ShowPanel("您的信用贷款额度不足，无法完成今日的费用支付，店铺宣布破产！\r\n\r\n<欢迎加入玩家交流QQ群："+ GameDatas.qqQun +"，与其他玩家交流经验>", "确  定", null, false);
                }
            });
        }
        else
        {
            DoZhiFu(feiYong);
        }
    }

    void DoZhiFu(double feiYong)
    {
        RoleController.DoZiJinBianHua(-feiYong);

        // Franchises that are currently claimable are skipped. The rest gain 0.001 of their linked
        // property's listed price as fixed income and add today's net profit to their running
        // total.
        foreach (var item in GameDatas.lianSuoJiaMengDatas)
        {
            if (item.Value.isKeLingQu)
            {
                continue;
            }
            item.Value.guDingShouYi += RoleController.GetLianSuoToFangChan(item.Key).guaPaiJiaGe * 0.001f;
            item.Value.zongDianZhouLiRu += jinRiCunLiRun;
        }
        GameDatas.SaveLianSuoJiaMengDatas();

        // Keeps a rolling window of daily profits: once the count exceeds RiLiRunTianShu, the
        // oldest day is dropped.
        GameDatas.riLiRuns.Add(jinRiCunLiRun);
        if (GameDatas.riLiRuns.Count > GameDatas.RiLiRunTianShu)
        {
            GameDatas.riLiRuns.RemoveAt(0);
        }
        GameDatas.SaveRiLiRun();
        foreach (var item in GameDatas.jiangLiaoDatas)
        {
            if (item.Value.dengJi == 0)
            {
                continue;
            }
            if (item.Value.isLingQuZhuangTai)
            {
                continue;
            }
            // Sauces above level 0 that are not awaiting collection gain popularity of diners ×
            // level × 2 / 100, truncated. 150 diners at level 3 give 9.
            item.Value.leiJiRenQi += (int)(GameDatas.dianPuJinRiData.jinRiYongCanGuKeShu * item.Value.dengJi * 2 / 100f);
        }
        GameDatas.SaveJiangLiao();
        // Records are saved and the panel hidden before DoOneDayOver, so today's data is already
        // stored when the day ends.
        gameObject.SetActive(false);
        RoleController.DoOneDayOver();
    }

    public override void OnCloseButtonClick()
    {
        base.OnCloseButtonClick();
        GameManager.gameManagerInsta.guanLiPanel.ShowPanel();
    }

    public void OnJinRiYingYeShouRuShuoMingButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.selectPanel.ShowPanel("【今日营业收入】今日菜品销售收入+今日饮品收入\r\n\r\n【宣传费用平摊】计算目前生效的所有宣传平摊到每一天的费用，这个只是一种记账方式，用来更合理的计算纯利润，并不是很多玩家以为的宣传费用扣了两次…", "确  定", null, true);
    }

    public void OnPingJunMaoLiRunShuoMingButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.selectPanel.ShowPanel("【平均毛利润】 (今日营业收入 - 今日消耗食材成本) / 今日用餐顾客数\r\n\r\n平均毛利润是一个衡量店铺盈利能力的重要参数，在进行店铺宣传活动时，若宣传的获客成本高于平均毛利润，则表示本次宣传活动将出现亏损。\r\n※程序员：请一定一定一定要注意获客成本和平均毛利润的关系，玩家之间巨大的纯利润差异一般都是这里导致的。\r\n\r\n【今日纯利润】今日营业收入-今日采购支出-今日宣传费用平摊-今日费用合计，其中未计算扩建桌子、装修店面、解锁菜品等一次性支出。", "确  定", null, true);
    }

    public void OnPoChanButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.mainUIPanel.DoTuiChuCunDang();
    }
    public void OnJiXiaoKaoHeShuoMingButtonClick()
    {
        GameManager.gameManagerInsta.soundManager.PlayButtonSound();
        GameManager.gameManagerInsta.selectPanel.ShowPanel("【点餐速度和清洁速度】点餐和清洁是服务员的工作，若你发现这两项速度太慢，可考虑多招聘几个服务员。\r\n\r\n【出菜速度】出菜是厨师的工作，若你发现出菜速度太慢，你需要考虑多招几个厨师或者提升厨师评级。\r\n\r\n特别注意：厨师只能出评级不高于自己的菜品，若是由于能出菜品的高星级厨师数量不够，你只招聘新厨师是无法提升出菜速度的。\r\n※程序员：你最好不要把厨师经验集中给某一个厨师升级，最理想的状态是平均给所有厨师升级，否则你会崩溃的…", "确  定", null, true);
    }

}
