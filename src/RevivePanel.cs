/*
 * Runs a revive prompt with a ten-second countdown kept in unscaled time. Enabling the panel hides
 * the buttons, and a start method begins the countdown and scales in the Yes button. Update ticks
 * the count, pops in the No button once eight seconds or fewer remain, and at zero closes the
 * panel and ends the game. Each close path disables both buttons, shrinks inner over 0.3 seconds
 * in unscaled time, then runs a callback: PopEnd ends the game, and CantinueNewTime resets the
 * panel and continues play. Ad callbacks from Start_Admob lead to the continue path.
 */
using Logic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RevivePanel : MonoBehaviour
{

    public Transform inner;//获取动画执行者也即面板本身
    public Button button_Yes;
    public Button button_No;
    public Text countText;    //倒计时文本

    /// <summary>
    /// Seconds left. It starts at 10, is restored by ResetPanel and falls by unscaledDeltaTime, so
    /// it still counts down while Time.timeScale is 0.
    /// </summary>
    private float m_count = 10;
    /// <summary>
    /// Gates SaveUpdateTotalNew; each close handler clears it first so the countdown cannot also
    /// reach zero and start a second close.
    /// </summary>
    private bool countdown;
    private int index = 8;//No按钮出现时的剩余秒数
    private bool isAbove8;//No按钮是否已出现
    /// <summary>
    /// Set on the first Escape press and not cleared by ResetPanel, so Escape can trigger No only
    /// once for this component.
    /// </summary>
    private bool click;//是否已按下返回键

    #region 广告版本
    private void OnAdsFinished()
    {
        countdown = false;
        buttonEffect(CantinueNewTime);
    }
    public void OnYesButton_Click()
    {
        countdown = false;
        CloseButton(PopEnd);  //加入按钮点击后面板关闭时的动画
        SoundMgr.Instance.ButtonPress();//点击音效
    }
    public void OnWatchAds_Click()
    {
        SoundMgr.Instance.ButtonPress();//点击音效
        // The countdown is not stopped here, so it keeps running while the ad plays.
        Start_Admob.Instance.ShowRewardVideo(OnAdsFinished);
    }
    private void OnEnable()
    {
        button_No.gameObject.SetActive(false);//在启用时将按钮设置为隐藏
        // Starting at zero scale lets tsts and OverrideAbove8 grow the buttons in from nothing.
        button_No.transform.localScale = Vector3.zero;//将按钮大小设置为零
        button_Yes.transform.localScale = Vector3.zero;//将按钮大小设置为零
        countText.text = m_count.ToString();//显示当前倒计时秒数
    }
    public void OnPopNewBegain()
    {
        countdown = true;//启用倒计时
        tsts();
    }
    void OverrideAbove8()//显示No按钮
    {
        isAbove8 = true;//No按钮已出现
        button_No.transform.localScale = Vector3.zero;//将按钮大小设置为零
        button_No.gameObject.SetActive(true);//按钮设置为打开
        button_No.interactable = true;//设置按钮为可点击
        // OutBack overshoots slightly before settling at full size; SetUpdate(true) lets it
        // animate during a pause.
        button_No.transform.DOScale(Vector3.one, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    #endregion

    void PopEnd()
    {
        this.gameObject.SetActive(false);
        // The close tween left inner at scale zero, so ResetPanel restores it before the panel is
        // shown again.
        this.ResetPanel();
        GameMenuControl.Instance.EndGame(true);
    }

    void ResetPanel()
    {
        inner.localScale = Vector3.one;
        button_No.transform.localScale = Vector3.zero;
        m_count = 10;
        countdown = false;
        isAbove8 = false;
    }

    private void Update()
    {
        // The countdown is ticked before Escape is checked in each frame.
        SaveUpdateTotalNew();
        OnButton();
    }

    public void OnCloseButtonAnim()
    {
        countdown = true;
        tsts();
    }

    public void OnPopNewBegainNew()
    {
        countdown = false;
        AnAn();
    }
    void AnAn()//将Yes按钮设置为不可点击
    {
        button_Yes.interactable = false;
        button_Yes.transform.DOScale(Vector3.one, 355f).SetUpdate(true).SetEase(Ease.InOutBounce);
    }
    public void OnNoButton_Click()
    {

        countdown = false;
        buttonEffect(PopEnd);
        SoundMgr.Instance.ButtonPress();

    }

    void CloseButton(System.Action a)//闭包赋值将行为保存下来
    {
        button_Yes.interactable = false;//让二级面板的ok按钮不可点
        button_No.interactable = false;//让二级面板的back按钮不可点击
        // SetUpdate(true) uses unscaled time, so this close completes even with Time.timeScale at 0.
        inner.transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => { if (a != null) { a(); } });//让面板变为0大小，之后执行传入的行为
    }

    void buttonEffect(System.Action a)
    {
        button_Yes.interactable = false;
        button_No.interactable = false;
        inner.transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => { if (a != null) { a(); } });
    }
    void CantinueNewTime()
    {
        gameObject.SetActive(false);
        ResetPanel();
        ContinueGame();
    }
    void ContinueGame()
    {
        GameMenuControl.Instance.ContinueNew();
    }
    void OnButton()
    {
        // Escape counts only after the No button has appeared and only for the first press.
        if (Input.GetKeyDown(KeyCode.Escape) && isAbove8 && !click)
        {
            click = true;
            OnNoButton_Click();
        }
    }
    void tsts()//显示Yes按钮并设置为可点击
    {
        button_Yes.interactable = true;
        button_Yes.transform.DOScale(Vector3.one, 0.4f).SetUpdate(true).SetEase(Ease.OutBack);
    }
    public void StartCountdown()//开始倒计时
    {

        countdown = true;
        tsts();
    }
    void SaveUpdateTotalNew()
    {
        if (countdown)//倒计时进行中
        {
            m_count = m_count - 1.0f * Time.unscaledDeltaTime;//倒计时变量会减去时间增量
            // CeilToInt shows 10 for the whole first second: at m_count 9.98 the text reads 10 and
            // drops to 9 once m_count reaches 9.
            countText.text = Mathf.CeilToInt(m_count).ToString();//将时间变量转换为秒数并传给显示的倒计时

            if (!isAbove8)//No按钮尚未出现时
            {
                // With index 8 and a start at 10, the No button appears about two seconds in;
                // isAbove8 makes this happen once per countdown.
                if (m_count <= index)
                {
                    OverrideAbove8();
                }
            }

            if (m_count <= 0)//倒计时方法小于0时
            {
                countText.text = 0.ToString();//倒计时文本显示0
                // Clearing the flag before closing means buttonEffect is queued only once, even
                // though Update keeps running during the close tween.
                countdown = false;//停止倒计时
                buttonEffect(PopEnd);//关闭面板后结束游戏
            }
        }
    }
    public void OnWatchAdsionForOne()
    {
        SoundMgr.Instance.ButtonPress();
        // An interstitial ad ends in the same continue path as a rewarded one.
        Start_Admob.Instance.ShowInterstitialVideo(OnPopNewBegainBa);

    }
    public void OnWatchAdsContinue()
    {
        SoundMgr.Instance.ButtonPress();
        Start_Admob.Instance.ShowRewardVideo(OnPopNewBegainBa);
    }
    public void OnYesButton_ClickCall()
    {
        countdown = false;
        MagicalTwo(PopEnd);
        SoundMgr.Instance.ButtonPress();

    }
    void MagicalTwo(System.Action a)//闭包执行方法
    {
        button_Yes.interactable = false;
        button_No.interactable = false;
        inner.transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => { if (a != null) { a(); } });
    }
    void OnPopNewBegainBa()//广告结束后响应事件
    {
        // The countdown stops first so it cannot reach zero and queue PopEnd during the close tween.
        countdown = false;
        Close(CantinueNewTime);
    }
    void Close(System.Action a)
    {
        button_Yes.interactable = false;
        button_No.interactable = false;
        inner.transform.DOScale(Vector3.zero, 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => { if (a != null) { a(); } });
    }
}
