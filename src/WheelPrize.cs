/*
 * One slice of the wheel, which rolls its own value, shows it with a sprite and text, and pays it
 * out. Coin tiers draw an amount from WheelManager's prize table, using the tier number as the
 * list index. Skill slices draw 1 to 5. The win border stays transparent until EnableWinBorder
 * fades it in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WheelPrize : MonoBehaviour
{
	public WheelUI wheelUiManager;

    public Image prizeImage;
    public Image winBorderImage;

    public int prizeValue;
    public int skillAmount;

    public PlayerSkillsType skillType;

    public enum PrizeType
    {
        NoPrize = -1,
        Small = 0,
        Medium = 1,
        Big = 2,
        Huge = 3,
        SkillReward = 4,
    }

    public Text prizeValueText;
    public PrizeType prizeType;

    CoinEffect skillAnimationEffect;

    private int GetRandomSkillAmount()
    {
        // The maximum is excluded, so this yields 1 to 5.
        return (Random.Range(1, 6));
    }

    public void GiveSkillPrize()
    {
        Logic.SkillsControl.Instance.GiveSkill(skillType, prizeValue);
    }

    private int GetSmallPriceValue()
    {
        int resultValue = 0;

        if (prizeType == PrizeType.NoPrize)
        {
            return resultValue;
        }

        // Small through Huge cast to 0 to 3 and index the prize list directly, so the list order
        // must follow the enum.
        resultValue = WheelManager.Instance.WheelPrizeContainer.GetSmallPrize1((int)prizeType);

        // The random coin amount is rounded up to a multiple of ten before it is shown or paid.
        resultValue = resultValue.RoundUpToTen();

        return (resultValue);
    }

    private void Awake()
    {
        skillAnimationEffect = prizeImage.GetComponent<CoinEffect>();
        ResetWinBorder();
    }
	
	private void SetSkillImage()
	{
		if (prizeType == PrizeType.NoPrize) {return;}
		
		if (prizeType == PrizeType.SkillReward)
        {
            // Skill slices choose their sprite by skillAmount; other tiers index prizeSprites by
            // the enum's number.
            prizeImage.sprite = wheelUiManager.GetSkillSprite(skillAmount);
        }
        else
        {
            prizeImage.sprite = wheelUiManager.prizeSprites[(int)prizeType];
        }
	}

    public void CreateCoinsAnimation()
    {
        skillAnimationEffect.Action(0f);
    }

    /// <summary>
    /// Without animation the prize is rolled at once. With it, the entrance tween starts now, the
    /// roll happens after 0.5 s, and doAfterDelay, if given, runs after 1 s.
    /// </summary>
    public void GenerateRewardPrize(bool needToPlayAnimation, System.Action doAfterDelay = null)
    {
        if (!needToPlayAnimation)
        {
            GeneratePrize();
        }
        else
        {
            this.RunDelayed(GeneratePrize, 0.5f);
			
			wheelUiManager.PlayEntranceTweenOutIn();
			
			if (doAfterDelay != null)
			{
				this.RunDelayed(doAfterDelay.Invoke, 1f);
			}
        }
    }

    private void SetValueText()
    {
        prizeValueText.text = prizeValue.ToString();
    }

    private void GeneratePrize()
    {
        // NoPrize keeps its current value and skill type, while coin tiers set the skill type to
        // None.
        if (prizeType != PrizeType.NoPrize && prizeType != PrizeType.SkillReward)
        {
            prizeValue = GetSmallPriceValue();

            skillType = PlayerSkillsType.None;
        }
        else if (prizeType == PrizeType.SkillReward)
        {
            int randomSkillsAmount = GetRandomSkillAmount();

            SetPrize(randomSkillsAmount);
        }

        SetValueText();
        SetSkillImage();
        ResetWinBorder();
    }

    public void SetPrize(int valueToSet)
    {
        prizeValue = valueToSet;
    }

    public void GiveMoney()
    {
        WheelManager.Instance.GivePrize(prizeValue);  
    }

    public void EnableWinBorder()
    {
        if (winBorderImage != null)
        {
            winBorderImage.DOFade(1, 0.5f);
        }
    }

    public void ResetWinBorder()
    {
        if (winBorderImage != null)
        {
            if (prizeType != PrizeType.NoPrize)
            {
                // Alpha 0 hides the border but keeps the win or loss tint, so EnableWinBorder only
                // has to fade the alpha up to 1.
                winBorderImage.color = new Color(wheelUiManager.winColor.r, wheelUiManager.winColor.g, wheelUiManager.winColor.b, 0);
            }
            else
            {
                winBorderImage.color = new Color(wheelUiManager.lossColor.r, wheelUiManager.lossColor.g, wheelUiManager.lossColor.b, 0);
            }
        }
    }
}
