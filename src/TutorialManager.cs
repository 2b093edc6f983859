/*
 * Runs a step-by-step onboarding through a persistent singleton that records the current and
 * previous tutorial step. Each accepted step change dispatches to a routine that usually turns on
 * an input blocker and then, after a delay, asks CutoutManager to highlight a button or
 * GameMenuControl to show the pointing hand. Steps only move forward, and the three step setters
 * differ only in which routine each step maps to. Awake reads from PlayerPrefs whether the
 * tutorial should run, and ending or skipping it writes 1 back. During the aiming step, aiming
 * reports restart a timed hint; the skill steps move the hand to an overlay and can later put it
 * back.
 */
using DG.Tweening;

using UnityEngine;
using UnityEngine.EventSystems;

using View;
using Logic;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances destroy their own GameObject in Awake, so
    /// every caller reaches the surviving one.
    /// </summary>
    public static TutorialManager Instance;

    /// <summary>
    /// True in the first step of the level tutorial, while the upgrade hand is shown.
    /// </summary>
    public bool isTutorialUpgrade => IsTutorial && CurrentTutorialStep == TutorialSteps.AimingAndHand;

    /// <summary>
    /// Which tutorial battle is played: the skill one once the UseSkill step is reached, the first
    /// battles before.
    /// </summary>
    public Sequence GetTutorialSequence => CurrentTutorialStep == TutorialSteps.UseSkill ? Sequence.UseSkill : Sequence.Battle;
    /// <summary>
    /// PlayerPrefs key for the overall tutorial state; only a stored 1 means the tutorial is done
    /// (see IfNeedTutorial).
    /// </summary>
    private const string tutorialKey = "Tutorial_Main";
    /// <summary>
    /// Step that was current before the latest accepted change, kept so a replay can be rolled back
    /// to it.
    /// </summary>
    public TutorialSteps LastTutorialStep;
    /// <summary>
    /// Compared numerically against requested steps, so the order of the TutorialSteps values
    /// decides which requests are accepted.
    /// </summary>
    public TutorialSteps CurrentTutorialStep;

    /// <summary>
    /// Set once a snapshot exists; ReturnToCachedTutorialSteps does nothing until then.
    /// </summary>
    private bool hasCachedSteps;
    private TutorialSteps cachedStep;
    private TutorialSteps cachedNextStep;
    public bool IsTutorial = false;
    /// <summary>
    /// Handle of the pending delayed hint for the aiming step, kept so a new aiming report or a
    /// passed level can cancel it.
    /// </summary>
    private Coroutine currentCoroutine;
    /// <summary>
    /// Read when the delayed hint fires, so a player who is aiming at that moment gets no hand.
    /// </summary>
    private bool playerIsAiming;
    /// <summary>
    /// Marks that the aiming hint hand is on screen, so DisableLevelAimingAndHand hides it only
    /// when it was actually shown.
    /// </summary>
    private bool tutorialHandActive;
    /// <summary>
    /// Original parent of the hand, saved before the hand is moved onto the overlay so
    /// SkillHandParentToggle(false) can put it back.
    /// </summary>
    private Transform skillHandParent;
    private int parentHandIndex;
    private int skillHandIndex;


    /// <summary>
    /// The blocker goes up at once and the cutout follows after the delay, so the order of these
    /// two calls sets what the player sees while waiting; the other Point methods follow the same
    /// pattern.
    /// </summary>
    public void PointBuySkillButton()
    {
        ToggleDisableButtons(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBuySkillButton), 0.5f);
    }

    /// <summary>
    /// In the game scene one blocker image is toggled; in the menu only the shop states use the
    /// menu's own blocker and campaign mode uses the campaign blocker, while any other menu state
    /// changes nothing.
    /// </summary>
    public void ToggleDisableButtons(bool dis)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
        {
            GameMenuControl.Instance.disableInteractionsImage.SetActive(dis);
        }
            

        else if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            var control = FindObjectOfType<GUIControl_MainMenu>();
            if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.ShopFromCampaign
            || control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.ShopFromMainMenu)
            {
                control.disableInteractionsImage.SetActive(dis);
            }
            else if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.CampaignMode)
            {
                CutoutManager.Instance.campaignBlocker.SetActive(dis);
            }
        }
            

        
    }

    /// <summary>
    /// Fires from the delayed call in SecondPartTutorialDelayed and shows hand variant 3, but only
    /// if the player is not aiming and the level is not yet passed.
    /// </summary>
    private void TutorialSecondPartHand()
    {
        if (!playerIsAiming && !ScenarioSpawner.instance.IsLevelPassed())
        {
            GameMenuControl.Instance.SetTutorialHand(3, false);
            tutorialHandActive = true;
        }
    }

    /// <summary>
    /// With true, the hand and its optional arrow are moved under the overlay as last sibling, so
    /// they draw above their new siblings; with false they return to the parent and indices saved
    /// by HandShowForSkill or UseSkillGlowingHand, which must run first.
    /// </summary>
    public void SkillHandParentToggle(bool isCatapult)
    {
        var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
        var handTransform = hand.transform;
        Transform hantTransform2 = null;
        if (hand.arrowParent != null)
        {
            hantTransform2 = hand.arrowParent.transform;
        }
        if (isCatapult)
        {
            if (hand.arrowParent != null)
            {
                hantTransform2.transform.SetParent(GameMenuControl.Instance.TutorialHandOverlay.transform);
                hantTransform2.transform.SetAsLastSibling();
            }
            handTransform.SetParent(GameMenuControl.Instance.TutorialHandOverlay.transform);
            handTransform.SetAsLastSibling();
        }
        else
        {
            if (hand.arrowParent != null)
            {
                hantTransform2.transform.SetParent(skillHandParent);
                hantTransform2.transform.SetSiblingIndex(skillHandIndex);
            }
            handTransform.SetParent(skillHandParent);
            handTransform.SetSiblingIndex(parentHandIndex);
        }
    }

    public void PointGoToNextLevel2()
    {
        ToggleDisableButtons(true);

        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutNextLevelButton), 0.9f);
    }

    public void PointLevel3OnMap()
    {
        ToggleDisableButtons(true);

        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.PointMapLevel3), 0.75f);
    }

    /// <summary>
    /// Keeps one manager across scene loads; IsTutorial is still evaluated on a duplicate before
    /// its destruction takes effect.
    /// </summary>
    private void Awake()
    {
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        IsTutorial = IfNeedTutorial();
    }

    /// <summary>
    /// Only ends the tutorial from the UseSkill step. ResetSteps runs before IsTutorial is cleared,
    /// because it only resets the steps while IsTutorial is true; the state is then saved as 1, the
    /// hand goes back to its saved parent, and catapult logic is switched back on.
    /// </summary>
    public void EndTutorial()
    {
        if (IsTutorial && CurrentTutorialStep == TutorialSteps.UseSkill)
        {
            ResetSteps();
            IsTutorial = false;
            SetTutorialState(1);
            SkillHandParentToggle(false);
            var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
            hand.FadeHandOnly();
            GlobalLogic.Instance.handShowedSkill = true;
            GlobalLogic.Instance.ToggleCatapultLogic(true);
            GameMenuControl.Instance.TutorialTextAchiev.GetComponent<TweenEffectBase>().PlayReversedAndDisable();
            My_GoogleAnalytics.instance.TutorialComplete();
        }
    }

    public void PointLevel2OnMap()
    {
        ToggleDisableButtons(true);

        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.PointMapLevel2), 0.75f);
    }

    /// <summary>
    /// Persisted under tutorialKey; writing 1 makes IfNeedTutorial return false on the next launch.
    /// </summary>
    public void SetTutorialState(int newState)
    {
        PlayerPrefs.SetInt(tutorialKey, newState);
    }

    public void ResetTutorialStep()
    {
        if (IsTutorial)
        {
            LastTutorialStep = TutorialSteps.None;
            CurrentTutorialStep = TutorialSteps.None;
        }
    }

    /// <summary>
    /// Acts only when the saved state still requires the tutorial: it writes TowerPart as 1, sets
    /// both steps to None and reports the start to analytics.
    /// </summary>
    public void BeginTutorial()
    {
        if (IsTutorial)
        {
            SetTutorialTower(1);
            IsTutorial = true;
            ResetSteps();
            My_GoogleAnalytics.instance.BeginTutorial();
        }
    }

    /// <summary>
    /// Maps each step to the routine that first presents it; None and unlisted values do nothing.
    /// </summary>
    private void SetTutorialStepInner(TutorialSteps step)
    {
        switch (step)
        {
            case TutorialSteps.AimingAndHand:
                UpgradeLevelTutorial();
                break;

            case TutorialSteps.AimingIfStay:
                AimingIfStayTutorial();
                break;

            case TutorialSteps.GoToNextLevel2:
                PointGoToNextLevel2();
                break;

            case TutorialSteps.PointLevel2OnMap:
                PointLevel2OnMap();
                break;

            case TutorialSteps.GoToShop:
                PointShopButton();
                break;

            case TutorialSteps.SkillsTab:
                PointSkillsTab();
                break;

            case TutorialSteps.BuySkill:
                PointBuySkillButton();
                break;

            case TutorialSteps.BackToLevels:
                PointBackShopButton();
                break;

            case TutorialSteps.PointLevel3OnMap:
                PointLevel3OnMap();
                break;

            case TutorialSteps.UseSkill:
                UseSkillTutorialHand();
                break;

            case TutorialSteps.IfWeDie:
                PointReplayButtonIfWeDie();
                break;
        }
    }

    /// <summary>
    /// Accepts only forward moves. For example, from GoToShop (4) a request for SkillsTab (5)
    /// records 4 as the last step and runs the SkillsTab routine, while a request for
    /// GoToNextLevel2 (2) or GoToShop again is ignored.
    /// </summary>
    public void TrySetTutorialStep(TutorialSteps tutorialStep)
    {
        if (!IsTutorial)
            return;
        if (CurrentTutorialStep == tutorialStep)
            return;
        if (CurrentTutorialStep > tutorialStep)
        {
            return;
        }
        LastTutorialStep = CurrentTutorialStep;
        CurrentTutorialStep = tutorialStep;

        SetTutorialStepInner(tutorialStep);
    }

    public void PointBuySkillButtonFromMenu()
    {
        ToggleDisableButtonsForMoneyAndGemTutorial(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBuySkillButton), 100f);
    }

    /// <summary>
    /// If the level is already passed, the hand is hidden and the pending call is stopped;
    /// otherwise the second-part hand is scheduled and its handle replaces currentCoroutine.
    /// </summary>
    private void SecondPartTutorialDelayed()
    {
        if (ScenarioSpawner.instance.IsLevelPassed())
        {
            DisableLevelAimingAndHand();
            StopCoroutine(currentCoroutine);
            return;
        }

        currentCoroutine = this.RunDelayed(new UnityEngine.Events.UnityAction(TutorialSecondPartHand), 306f);
    }

    private void CacheTutorialSteps()
    {
        cachedStep = LastTutorialStep;
        cachedNextStep = CurrentTutorialStep;
        hasCachedSteps = true;
    }

    /// <summary>
    /// Clears handShowedSkill and turns catapult logic off before showing the drag hand;
    /// EndTutorial sets both back.
    /// </summary>
    public void UseSkillTutorialHand()
    {
        GlobalLogic.Instance.handShowedSkill = false;
        GlobalLogic.Instance.ToggleCatapultLogic(false);
        HandShowForSkill();
    }

    // TowerPart: 1 - replay starts from shooting, 0 - replay starts from start
    public void SetTutorialTower(int num)
    {
        PlayerPrefs.SetInt("TowerPart", num);
    }

    /// <summary>
    /// Marks the tutorial as finished in PlayerPrefs and reports it to analytics as skipped.
    /// </summary>
    public void ExitFromTutorial()
    {
        if (IsTutorial)
        {
            SetTutorialState(1);
            IsTutorial = false;
            ResetSteps();
            My_GoogleAnalytics.instance.TutorialSkip();
        }
    }

    private bool WarriorAttackOnPlayerAim()
    {
        bool a = PlayerPrefs.HasKey("Enemy");

        if (!a)
        {
            return false;
        }

        int b = PlayerPrefs.GetInt("WarriorAttackPlayer");

        if (b == 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Snapshots the step before IfWeDie so that ReturnToCachedTutorialSteps can undo the death
    /// step after a replay.
    /// </summary>
    public void PointReplayButtonIfWeDie()
    {
        CachePreviousTutorialSteps();
        ToggleDisableButtons(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutReplayButton), 0.5f);
    }

    private void AimingIfStayHand()
    {
        if (!playerIsAiming && !ScenarioSpawner.instance.IsLevelPassed())
        {
            GameMenuControl.Instance.SetTutorialHand(2, false);
            tutorialHandActive = true;
        }
    }

    /// <summary>
    /// Schedules the idle hint and stores its handle, so SetPlayerAiming can cancel it and start
    /// the wait again; a passed level hides the hand and cancels instead.
    /// </summary>
    private void AimingIfStayTutorial()
    {
        if (ScenarioSpawner.instance.IsLevelPassed())
        {
            DisableLevelAimingAndHand();
            StopCoroutine(currentCoroutine);
            return;
        }

        currentCoroutine = this.RunDelayed(new UnityEngine.Events.UnityAction(AimingIfStayHand), 5f);
    }

    /// <summary>
    /// Like EndTutorial it clears the steps before IsTutorial is turned off so the clear takes
    /// effect, then saves state 1; here the hand goes to the overlay and catapult logic stays off.
    /// </summary>
    public void GoToShopAfterTutorial()
    {
        if (IsTutorial && CurrentTutorialStep == (TutorialSteps)(-22))
        {
            ClearTutorialSteps();
            IsTutorial = false;
            SetTutorialState(1);
            SkillHandParentToggle(true);
            var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
            hand.FadeHandOnly();
            GlobalLogic.Instance.handShowedSkill = true;
            GlobalLogic.Instance.ToggleCatapultLogic(false);
            GameMenuControl.Instance.TutorialTextAchiev.GetComponent<TweenEffectBase>().PlayReversedAndDisable();
            My_GoogleAnalytics.instance.TutorialStartDone();
        }
    }

    /// <summary>
    /// Same reparenting as SkillHandParentToggle: true moves the hand and arrow onto the overlay,
    /// false restores the saved parent and sibling indices.
    /// </summary>
    public void ToggleShootSkillHand(bool checkOnOnly)
    {
        var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
        var handTransform = hand.transform;
        Transform hantTransform2 = null;
        if (hand.arrowParent != null)
        {
            hantTransform2 = hand.arrowParent.transform;
        }
        if (checkOnOnly)
        {
            if (hand.arrowParent != null)
            {
                hantTransform2.transform.SetParent(GameMenuControl.Instance.TutorialHandOverlay.transform);
                hantTransform2.transform.SetAsLastSibling();
            }
            handTransform.SetParent(GameMenuControl.Instance.TutorialHandOverlay.transform);
            handTransform.SetAsLastSibling();
        }
        else
        {
            if (hand.arrowParent != null)
            {
                hantTransform2.transform.SetParent(skillHandParent);
                hantTransform2.transform.SetSiblingIndex(skillHandIndex);
            }
            handTransform.SetParent(skillHandParent);
            handTransform.SetSiblingIndex(parentHandIndex);
        }
    }

    /// <summary>
    /// Saves the hand's current parent and sibling indices before the delayed call reparents it,
    /// then shows the text and hand and starts the drag gesture from the in-game shop bar's
    /// position.
    /// </summary>
    public void UseSkillGlowingHand()
    {
        var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
        hand.backPos = (TutorialHandMove.BackPositions)8;

        skillHandParent = hand.transform.parent;
        parentHandIndex = hand.transform.GetSiblingIndex();
        if (hand.arrowParent != null)
        {
            skillHandIndex = hand.arrowParent.transform.GetSiblingIndex();
        }
        this.RunDelayed(() =>
        {
            SkillHandParentToggle(true);
            GameMenuControl.Instance.TutorialTextAchiev.SetActive(true);
            GameMenuControl.Instance.TutorialHand.SetActive(true);
            var rct = CutoutManager.Instance.ingameShopBar;
            hand.StartDragNDrop(rct.transform.position);
        }, 37f);
    }

    public void PointBackToLevelsButton()
    {
        ToggleDisableButtons(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBackToShopButton), 23f);
    }

    public void GoToShopButtonIfReplay()
    {
        ToggleDisableButtonsForMoneyAndGemTutorial(false);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutShopButton), 544f);
    }

    /// <summary>
    /// Same forward-only rule and dispatch as TrySetTutorialStep.
    /// </summary>
    public void SetTutorialStep(TutorialSteps tutorialStep)
    {
        if (!IsTutorial)
            return;
        if (CurrentTutorialStep == tutorialStep)
            return;
        if (CurrentTutorialStep > tutorialStep)
        {
            return;
        }
        LastTutorialStep = CurrentTutorialStep;
        CurrentTutorialStep = tutorialStep;

        SetTutorialStepInner(tutorialStep);
    }

    /// <summary>
    /// Only matters during AimingIfStay. Starting to aim only records the flag; stopping cancels
    /// the pending hint and, if the level is not passed, starts the wait again, so the hand appears
    /// only after the player stays idle for the whole delay.
    /// </summary>
    public void SetPlayerAiming(bool isPlayerAiming)
    {
        if (!IsTutorial)
            return;

        if (CurrentTutorialStep != TutorialSteps.AimingIfStay)
            return;

        playerIsAiming = isPlayerAiming;

        if (isPlayerAiming == false)
        {
            StopCoroutine(currentCoroutine);
            if (!ScenarioSpawner.instance.IsLevelPassed())
            {
                AimingIfStayTutorial();
            }
        }
    }

    /// <summary>
    /// Behaves the same as SetPlayerAiming.
    /// </summary>
    public void SetIsAiming(bool isPlayerAiming)
    {
        if (!IsTutorial)
            return;

        if (CurrentTutorialStep != TutorialSteps.AimingIfStay)
            return;

        playerIsAiming = isPlayerAiming;

        if (isPlayerAiming == false)
        {
            StopCoroutine(currentCoroutine);
            if (!ScenarioSpawner.instance.IsLevelPassed())
            {
                AimingIfStayTutorial();
            }
                
        }
            
    }

    /// <summary>
    /// Alternative step-to-routine map used by SetTutorialStepTransformExceptNone; it differs from
    /// SetTutorialStepInner for AimingAndHand, PointLevel2OnMap, GoToShop, BuySkill and
    /// BackToLevels.
    /// </summary>
    private void SetTutorialStepTransform(TutorialSteps tutorialStep)
    {
        switch (tutorialStep)
        {
            case TutorialSteps.AimingAndHand:
                AimHandTutorial();
                break;

            case TutorialSteps.AimingIfStay:
                AimingIfStayTutorial();
                break;

            case TutorialSteps.GoToNextLevel2:
                PointGoToNextLevel2();
                break;

            case TutorialSteps.PointLevel2OnMap:
                ReturnLevelToShop();
                break;

            case TutorialSteps.GoToShop:
                GoToShopButtonIfReplay();
                break;

            case TutorialSteps.SkillsTab:
                PointSkillsTab();
                break;

            case TutorialSteps.BuySkill:
                PointBuySkillButtonFromMenu();
                break;

            case TutorialSteps.BackToLevels:
                PointBackToLevelsButton();
                break;

            case TutorialSteps.PointLevel3OnMap:
                PointLevel3OnMap();
                break;

            case TutorialSteps.UseSkill:
                UseSkillTutorialHand();
                break;

            case TutorialSteps.IfWeDie:
                PointReplayButtonIfWeDie();
                break;
        }
    }

    public void PointBuySkillButtonAfterPurchase()
    {
        ToggleDisableButtonsForMoneyAndGemTutorial(false);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBuySkillButton), 883f);
    }

    /// <summary>
    /// Hides the level hint only while in AimingIfStay with the hand shown, and then clears
    /// tutorialHandActive so a second call does nothing.
    /// </summary>
    public void DisableLevelAimingAndHand()
    {
        if (IsTutorial && CurrentTutorialStep == TutorialSteps.AimingIfStay && tutorialHandActive)
        {
            GameMenuControl.Instance.DisableLevelTutorial();
            tutorialHandActive = false;
        }
    }

    private bool FirstTurretMakeShootTutorialIfNeed()
    {
        bool a = PlayerPrefs.HasKey("Projectile");

        if (!a)
        {
            return true;
        }

        int b = PlayerPrefs.GetInt("Catapult");

        if (b == 1)
        {
            return false;
        }
        return false;
    }


    /// <summary>
    /// Same pattern as ToggleDisableButtons, but inside the menu the menu blocker is used for the
    /// exit and wheel-of-fortune states.
    /// </summary>
    public void ToggleDisableButtonsForMoneyAndGemTutorial(bool dis)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
            GameMenuControl.Instance.disableInteractionsImage.SetActive(dis);

        else if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            var control = FindObjectOfType<GUIControl_MainMenu>();

            if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.ExitMenu
            || control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.WheelOfFortuneMenu)
            {
                control.disableInteractionsImage.SetActive(dis);
            }
            else if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.CampaignMode)
            {
                CutoutManager.Instance.campaignBlocker.SetActive(dis);
            }
        }
    }

    /// <summary>
    /// The free-skill text's canvas is set to screen-space overlay before the cutout, so Unity
    /// draws it over the scene whatever camera the canvas used before.
    /// </summary>
    public void PointSkillsTab()
    {
        ToggleDisableButtons(true);
        CutoutManager.Instance.EnableFreeText();
        CutoutManager.Instance.freeSkillText.GetComponentInParent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutSkillsTab), 2.5f);
    }


    /// <summary>
    /// Shows hand variant 1 with the flag set to true; AimHandTutorial shows the same variant with
    /// false.
    /// </summary>
    private void UpgradeLevelTutorial()
    {
        GameMenuControl.Instance.SetTutorialHand(1, true);
    }

    public void PointBackShopButtonAfterPurchase()
    {
        ToggleDisableButtonsForSettingsTutorial(false);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.PointMapLevel3), 234f);
    }

    /// <summary>
    /// Stores LastTutorialStep in both slots. For example, if IfWeDie (10) was reached from
    /// UseSkill (9), a restore sets both Last and Current to UseSkill.
    /// </summary>
    private void CachePreviousTutorialSteps()
    {
        cachedStep = LastTutorialStep;
        cachedNextStep = LastTutorialStep;
        hasCachedSteps = true;
    }

    public void PointShopButton()
    {
        ToggleDisableButtons(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutShopButton), 0.9f);
    }

    /// <summary>
    /// Restores only during the tutorial and after a snapshot exists; the restore bypasses the
    /// forward-only check, so it can move the step backwards.
    /// </summary>
    public void ReturnToCachedTutorialSteps()
    {
        if (IsTutorial && hasCachedSteps)
        {
            LastTutorialStep = cachedStep;
            CurrentTutorialStep = cachedNextStep;
        }
    }

    /// <summary>
    /// Records the hand's original placement before anything moves it; the delayed call then lifts
    /// the hand onto the overlay and starts the drag from the in-game shop bar.
    /// </summary>
    public void HandShowForSkill()
    {
        var hand = GameMenuControl.Instance.TutorialHand.GetComponent<TutorialHandMove>();
        hand.backPos = TutorialHandMove.BackPositions.DragNDrop;
        skillHandParent = hand.transform.parent;
        parentHandIndex = hand.transform.GetSiblingIndex();
        if (hand.arrowParent != null)
        {
            skillHandIndex = hand.arrowParent.transform.GetSiblingIndex();
        }
        this.RunDelayed(() =>
        {
            SkillHandParentToggle(true);
            GameMenuControl.Instance.TutorialTextAchiev.SetActive(true);
            GameMenuControl.Instance.TutorialHand.SetActive(true);
            var rct = CutoutManager.Instance.ingameShopBar;
            hand.StartDragNDrop(rct.transform.position);
        }, 0.125f);
    }

    public void ReturnLevelToShop()
    {
        ToggleDisableButtons(false);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.PointMapLevel2), 200f);
    }

    /// <summary>
    /// Same forward-only rule as TrySetTutorialStep, but it dispatches through
    /// SetTutorialStepTransform.
    /// </summary>
    public void SetTutorialStepTransformExceptNone(TutorialSteps tutorialStep)
    {
        if (!IsTutorial)
            return;
        if (CurrentTutorialStep == tutorialStep)
            return;
        if (CurrentTutorialStep > tutorialStep)
        {
            return;
        }
        LastTutorialStep = CurrentTutorialStep;
        CurrentTutorialStep = tutorialStep;
        SetTutorialStepTransform(tutorialStep);
    }

    /// <summary>
    /// Sets both steps to None only while IsTutorial is true; ClearTutorialSteps and
    /// ResetTutorialStep do the same.
    /// </summary>
    public void ResetSteps()
    {
        if (IsTutorial)
        {
            LastTutorialStep = TutorialSteps.None;
            CurrentTutorialStep = TutorialSteps.None;
        }
    }

    public void ClearTutorialSteps()
    {
        if (IsTutorial)
        {
            LastTutorialStep = TutorialSteps.None;
            CurrentTutorialStep = TutorialSteps.None;
        }
    }

    private void AimHandTutorial()
    {
        GameMenuControl.Instance.SetTutorialHand(1, false);
    }

    public void PointShopButtonAfterPurchase()
    {
        ToggleDisableButtonsForSettingsTutorial(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBackToShopButton), 1409f);
    }

    /// <summary>
    /// Same pattern as ToggleDisableButtons, but inside the menu the menu blocker is used for the
    /// settings and main menu states.
    /// </summary>
    public void ToggleDisableButtonsForSettingsTutorial(bool dis)
    {
        if (SELNONO_ScenesLoader.instance.IsGameScene())
            GameMenuControl.Instance.disableInteractionsImage.SetActive(dis);

        else if (SELNONO_ScenesLoader.instance.IsMenuScene())
        {
            var control = FindObjectOfType<GUIControl_MainMenu>();

            if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.Settings
            || control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.MainMenu)
            {
                control.disableInteractionsImage.SetActive(dis);
            }
            else if (control.m_CurrentMenuState == GUIControl_MainMenu.MenuState.CampaignMode)
            {
                CutoutManager.Instance.campaignBlocker.SetActive(dis);
            }
        }
    }

    /// <summary>
    /// Unlike UseSkillTutorialHand, this turns catapult logic on before showing the skill hand.
    /// </summary>
    public void UseSkillGlowingHandWithCatapult()
    {
        GlobalLogic.Instance.handShowedSkill = false;
        GlobalLogic.Instance.ToggleCatapultLogic(true);
        UseSkillGlowingHand();
    }

    public void PointMenuButton()
    {
        ToggleDisableButtonsForMoneyAndGemTutorial(false);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutShopButton), 68f);
    }

    public void PointBackShopButton()
    {
        ToggleDisableButtons(true);
        this.RunDelayed(new UnityEngine.Events.UnityAction(CutoutManager.Instance.CutoutBackToShopButton), 0.5f);
    }

    /// <summary>
    /// A missing key or any stored value other than 1 means the tutorial must run. For example, no
    /// key or 0 gives true, and 1 gives false.
    /// </summary>
    private bool IfNeedTutorial()
    {
        bool a = PlayerPrefs.HasKey(tutorialKey);

        if (!a)
        {
            return true;
        }
        else
        {
            int b = PlayerPrefs.GetInt(tutorialKey);

            if (b == 1)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// The numbering is the tutorial order. Step setters reject any value lower than the current
    /// step, and None (-1) sits below every real step, so after a reset any step can be entered.
    /// </summary>
    public enum TutorialSteps
    {
        None = -1,
        AimingAndHand = 0,
        AimingIfStay = 1,
        GoToNextLevel2 = 2,
        PointLevel2OnMap = 3,
        GoToShop = 4,
        SkillsTab = 5,
        BuySkill = 6,
        BackToLevels = 7,
        PointLevel3OnMap = 8,
        UseSkill = 9,
        IfWeDie = 10,
    }

    /// <summary>
    /// Chosen by GetTutorialSequence from the current step.
    /// </summary>
    public enum Sequence
    {
        Battle,
        UseSkill
    }
}
