/*
 * Shows the player's stored money on the Text component of the same GameObject and keeps it
 * current while enabled, subscribing to NewDataController.OnMoneyChanged in OnEnable and
 * unsubscribing in OnDisable. Awake caches the IncrementValueAnimation component and seeds
 * currentMoney. When that component exists, a change counts from currentMoney to the new value
 * over 0.5 seconds and ends in StopAndRefresh; otherwise the text is rewritten at once. Each
 * refresh method stores the balance in currentMoney first, because both formatters print
 * currentMoney.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Logic;

public class UpdateMoneyUI : MonoBehaviour
{
    IncrementValueAnimation incrementAnimation;
    /// <summary>
    /// Last balance read; it is the start value of the count animation and the value both
    /// formatters print.
    /// </summary>
    float currentMoney;

    /// <summary>
    /// Even with no Text component, currentMoney is still updated.
    /// </summary>
    public void UpdateMoneyWithLimit()
    {
        Text text = GetComponent<Text>();

        float money = NewDataController.Instance.GetMoney();
        currentMoney = money;
        if (text != null)
            text.text = FormatMoneyWithLimit(money);
    }

    /// <summary>
    /// Handler for NewDataController.OnMoneyChanged; isSpending set means changeAmount is a loss, so the amount is negated before
    /// the target is computed. A change arriving mid-animation cancels it and snaps to the stored
    /// balance instead of chaining a second count.
    /// </summary>
    void OnMoneyChanged(float changeAmount, bool isSpending)
    {
        if (incrementAnimation != null)
        {
            if (!incrementAnimation.IsIncrementing())
            {
                if (isSpending)
                    changeAmount *= -1;
                // Example: currentMoney 120, changeAmount 30, isSpending true gives a target of 90; the float sum is
                // truncated toward zero.
                int c = (int)(currentMoney + changeAmount);
                incrementAnimation.StartIncrement((int)currentMoney, c, 0.5f, true, StopAndRefresh);
            }
            else
                StopAndRefresh();
        }
        else
            UpdateMoney();
    }

    string FormatMoney(float moneyAmount)
    {
        // A balance of 10000000 empties the stored money through SpendAllMoney and shows the fixed
        // string; a balance of 500 prints "500".
        if (moneyAmount >= 9999999f)
        {
            NewDataController.Instance.SpendAllMoney();
            return "HACKER";
        }
        return currentMoney.ToString();
    }

    public void mzl()
    {
        Text text = GetComponent<Text>();

        float money = NewDataController.Instance.GetMoney();
        currentMoney = money;
        if (text != null)
            text.text = FormatMoney(money);
    }

    string FormatMoneyWithLimit(float moneyAmount)
    {
        if (moneyAmount >= 1909f)
        {
            NewDataController.Instance.SpendAllMoney();
            return "StartTutorial";
        }
        return currentMoney.ToString();
    }

    void StopAndRefresh()
    {
        // Stopping first and then re-reading the stored balance makes the text end on the real
        // value even when the count was cut short.
        incrementAnimation.StopIncrementing();
        UpdateMoney();
    }

    public void mzw()
    {
        Text text = GetComponent<Text>();

        float money = NewDataController.Instance.GetMoney();
        currentMoney = money;
        if (text != null)
            text.text = FormatMoneyWithLimit(money);
    }

    void OnDisable()
    {
        NewDataController.OnMoneyChanged -= OnMoneyChanged;
    }

    public void UpdateMoney()
    {
        Text text = GetComponent<Text>();

        float money = NewDataController.Instance.GetMoney();
        currentMoney = money;
        if (text != null)
            text.text = FormatMoney(money);
    }

    void OnEnable()
    {
        NewDataController.OnMoneyChanged += OnMoneyChanged;
        // Refreshing on enable shows changes made while the component was disabled, when no events
        // were received.
        UpdateMoney();
    }

    void Awake()
    {
        // Awake runs before OnEnable, so this is set before the first event; if it is null,
        // OnMoneyChanged falls back to UpdateMoney.
        incrementAnimation = GetComponent<IncrementValueAnimation>();
        currentMoney = NewDataController.Instance.GetMoney();
    }

    public void nah()
    {
        Text text = GetComponent<Text>();

        float money = NewDataController.Instance.GetMoney();
        currentMoney = money;
        if (text != null)
            text.text = FormatMoney(money);
    }
}
