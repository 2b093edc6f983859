using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One skill button of the battle's shop bar. It shows the skill of its battle slot (battleSlot) and its
/// count, buys one more for coins, and hands drags to SkillsControl, which casts the skill where
/// the drag is released. A button with no skill hides itself.
/// </summary>
public class IngameShopControls : MonoBehaviour
{
    public Image skillIcon; // icon copied to follow the pointer while dragging
    public int battleSlot; // battle skill slot of this button
    public bool skillCast; // set when the skill is cast, cleared when the recharge ends
    public Text countText;
    public Text priceText;
    public Image rechargeImage;

    PlayerSkillsType skillType = PlayerSkillsType.None;
    int count;
    int price;
    float rechargeTime;

    public void InitializeSkill(PlayerSkillsType type, Sprite icon, float recharge, int skillCount, int skillPrice)
    {
        skillType = type;
        rechargeTime = recharge;
        count = skillCount;
        price = skillPrice;
        skillCast = false;
        if (skillIcon != null)
            skillIcon.sprite = icon;
        if (priceText != null)
            priceText.text = price.ToString();
        UpdateCount();
        gameObject.SetActive(type != PlayerSkillsType.None);
    }

    /// <summary>
    /// Buys one more of this skill during the battle, paid like the menu shop.
    /// </summary>
    public void BuySkill()
    {
        if (skillType == PlayerSkillsType.None)
            return;
        if (NewDataController.Instance.SpendMoney(price))
        {
            NewDataController.Instance.SaveMoney();
            count = SkillsControl.Instance.BuySkillIngame(battleSlot);
            UpdateCount();
        }
        else
        {
            SoundMgr.Instance.NoCoinsSound(1f);
        }
    }

    /// <summary>
    /// Drag start; an empty or recharging skill cannot be dragged.
    /// </summary>
    public void BeginDrag()
    {
        if (count > 0 && !skillCast)
            SkillsControl.Instance.OnStartDrag(this);
    }

    public void Drag()
    {
        SkillsControl.Instance.OnDragging(this);
    }

    public void EndDrag()
    {
        SkillsControl.Instance.OnEndDrag(this);
    }

    /// <summary>
    /// Called by IngameShop when the skill was cast; the button unlocks after the recharge time.
    /// </summary>
    public void StartRecharge(int skillCount)
    {
        count = skillCount;
        UpdateCount();
        if (rechargeImage != null)
        {
            rechargeImage.fillAmount = 0f;
            rechargeImage.DOFillAmount(1f, rechargeTime).SetEase(Ease.Linear);
        }
        Invoke("EndRecharge", rechargeTime);
    }

    void EndRecharge()
    {
        skillCast = false;
        if (rechargeImage != null)
            rechargeImage.fillAmount = 1f;
    }

    void UpdateCount()
    {
        if (countText != null)
            countText.text = count.ToString();
    }
}
