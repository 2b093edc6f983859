/*
 * Animates a tutorial pointer hand on a UI Image using DOTween tweens and per-frame updates, with
 * the behaviour chosen by handMoveType. PointingObject swings the hand back and forth in Update,
 * and Click blinks between the default and pressed sprites on a timer. Slinding starts a loop from
 * OnEnable: move to endTransformPlace, press, wait timeToAnim, jump back to the stored anchored
 * position and repeat. StartDragNDrop starts another loop: fade in, move to a point, press, drag
 * to the skill drop point, fade out and start over. Awake caches the components and positions
 * these paths read.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandMove : MonoBehaviour
{
    /// <summary>
    /// Unity stores enum fields by their integer value, so the explicit numbers (KnifeHand is 7)
    /// are what saved inspector settings refer to.
    /// </summary>
    public enum HandMoveType
    {
        PointingObject = 0,
        Slinding = 1,
        Click = 2,
        DragNDrop = 3,
        KnifeHand = 7
    }

    /// <summary>
    /// Where the hand goes back to once its animation ends.
    /// </summary>
    public enum BackPositions
    {
        DragNDrop
    }

    public HandMoveType handMoveType;
    public BackPositions backPos;
    /// <summary>
    /// Optional arrow shown with the hand; it is moved to the overlay together with the hand.
    /// </summary>
    public GameObject arrowParent;
    public Vector3 endPosition;
    public float timeToAnim;
    /// <summary>
    /// Used two ways: as the DOMove duration in seconds (larger is slower) and as a rate multiplier
    /// in AnimatePointing (larger is faster).
    /// </summary>
    public float moveSpeed = 1f;
    /// <summary>
    /// Seconds left until the next Click blink; Awake copies the starting value 0.7 into
    /// timerCounter as the reset interval.
    /// </summary>
    private float timer = 0.7f;
    private float timerCounter;
    public GameObject fingerObj;
    public RectTransform endTransformPlace;
    public Sprite defaulSprite;
    public Sprite pressedSprite;
    public GameObject tapLighting;
    /// <summary>
    /// Holds the most recently started tween; Disable, HideHandType and the drag restarts kill it,
    /// and each new step overwrites it.
    /// </summary>
    private Tweener animationTweener;
    private Image fingerImage;
    private Image lightImage;
    private Vector3 startPosition;
    /// <summary>
    /// Set to the starting position in Awake, so endPosition works as an offset from the start for
    /// the pointing swing.
    /// </summary>
    private Vector3 savedEndPosition;

    private RectTransform rect;
    private Vector3 startAnchoredPosition;
    private Coroutine slideRoutine;
    public RectTransform CurrentPlace;
    public Transform knifeHolderParent;
    /// <summary>
    /// Drag target kept so FinishDrag and FinishDragKnifes can restart the same drag.
    /// </summary>
    private Vector3 movedPosition;

    /// <summary>
    /// Ends one slide cycle: snaps back to the anchored position stored in Awake and starts the
    /// next cycle, so the slide repeats until it is stopped.
    /// </summary>
    private void RevertHandPosition()
    {
        rect.anchoredPosition = startAnchoredPosition;
        StartRotate();
    }

    public void HandClick(Vector3 handPosition)
    {
        if (handMoveType == HandMoveType.Click)
        {
            gameObject.SetActive(true);
            transform.position = handPosition;
        }
    }

    private void WaitDelayForDrag()
    {
        fingerImage.sprite = pressedSprite;
        ShowTap();
        ImageColorModify(1);
        // After a 0.7 second wait the hand drags to the drop point over moveSpeed seconds; the tap
        // lighting hides as the move starts, and fingerObj is pinned to the hand on every tween
        // update.
        animationTweener = transform.DOMove(knifeHolderParent.transform.position, moveSpeed)
            .OnStart(() => HideTap()).OnUpdate(() => fingerObj.transform.position = transform.position)
            .SetDelay(0.7f).SetEase(Ease.OutSine).OnComplete(FadeTutorialHandblack);
    }

    private void FinishDrag()
    {
        // Killing without completing keeps the old tween's OnComplete from firing before the drag
        // restarts.
        animationTweener.Kill();
        StartDragNDrop(movedPosition);
        TutorialManager.Instance.SkillHandParentToggle(true);
    }

    private void WaitDelay()
    {
        fingerObj.transform.position = transform.position;
    }

    private void FinishDragKnifes()
    {
        animationTweener.Kill();
        StartDragNDrop(movedPosition);
        TutorialManager.Instance.ToggleShootSkillHand(true);
    }

    private void WaitForPressed()
    {
        fingerImage.sprite = pressedSprite;
        ShowTap();
    }

    /// <summary>
    /// Fades the finger over 1 second after a 0.8 second delay, then deactivates the hand; the
    /// light fade runs only when fingerObj is set, because lightImage is assigned only in that
    /// case.
    /// </summary>
    public void FadeHandOnly()
    {
        fingerImage.DOFade(0f, 1f).SetDelay(0.8f).OnComplete(HideHand);
        if (fingerObj != null)
        {
            lightImage.DOFade(0f, 1f).SetDelay(0.8f).OnComplete(HideFinger);
        }
    }

    private void OnDisable()
    {
        // Disabling any type except DragNDrop kills the current tween and this behaviour's
        // coroutines; a DragNDrop hand leaves them as they are.
        if (handMoveType != HandMoveType.DragNDrop)
        {
            Disable();
        }
    }

    private void MoveAndPress()
    {
        SetFingerSprite(defaulSprite);
        // On arrival the default sprite is set, and after timeToAnim seconds the hand jumps back
        // and the next cycle starts.
        this.RunDelayed(RevertHandPosition, timeToAnim);
    }

    public void DisableImmediately(Vector3 handPosition)
    {
        if (handMoveType == HandMoveType.KnifeHand)
        {
            gameObject.SetActive(false);
            transform.position = handPosition;
        }
    }

    public void ShowTap()
    {
        tapLighting.SetActive(true);
    }

    /// <summary>
    /// Pins fingerObj to the hand first, then changes only the light's alpha; callers here pass 0
    /// (off) or 1 (full).
    /// </summary>
    private void ImageColorModify(int lightAlpha)
    {
        WaitDelay();
        if (fingerObj != null)
        {
            lightImage.color = new Color(lightImage.color.r, lightImage.color.g, lightImage.color.b, lightAlpha);
        }
    }

    private void HideHand()
    {
        Disable();
        gameObject.SetActive(false);
    }

    private void HideFinger()
    {
        fingerObj.SetActive(false);
    }

    private void HidePressed()
    {
        fingerImage.sprite = pressedSprite;
        ShowTap();
    }

    /// <summary>
    /// Kills without completing, so pending OnComplete steps are dropped and the hand stops where
    /// it is.
    /// </summary>
    public void Disable()
    {
        animationTweener.Kill();
        StopAllCoroutines();
    }

    private void AnimatePointing()
    {
        if (handMoveType == HandMoveType.PointingObject)
        {
            // PingPong maps time onto 0..1..0; with moveSpeed 1, Time.time 0.5 and 1.5 both give
            // 0.5, and a full swing takes 2 seconds.
            float progress = Mathf.PingPong(Time.time * moveSpeed, 1f);
            transform.position = Vector3.Lerp(startPosition, savedEndPosition + endPosition, progress);
        }
    }

    public void StartDragNDrop(Vector3 handPosition)
    {
        // Forcing the DragNDrop type also stops the pointing and blink modes, which check the type
        // every frame.
        handMoveType = HandMoveType.DragNDrop;
        fingerImage.sprite = defaulSprite;
        transform.position = CurrentPlace.transform.position;
        knifeHolderParent = CutoutManager.Instance.skillDropPoint;
        movedPosition = handPosition;
        // The hand starts transparent at CurrentPlace, fades in over 1 second, then moves to
        // handPosition over 0.9 seconds and continues in WaitDelayForDrag; the chain comes back
        // here through FadeTutorialHandblack and FinishDrag.
        fingerImage.color = new Color(fingerImage.color.r, fingerImage.color.g, fingerImage.color.b, 0f);
        moveSpeed = 0.9f;
        fingerImage.DOFade(1f, 1f).OnComplete(() =>
            animationTweener = transform.DOMove(handPosition, moveSpeed).OnComplete(WaitDelayForDrag));
    }

    public void DoublePress()
    {
        tapLighting.SetActive(true);
    }

    private void UpdateHand()
    {
        AnimatePointing();
        UpdateBlink();
    }

    private void StartRotate()
    {
        // The pressed sprite appears 0.5 seconds in while the move waits 1 second, so the hand
        // shows as pressed for about half a second before it travels.
        this.RunDelayed(WaitForPressed, 0.5f);
        animationTweener = transform.DOMove(endTransformPlace.position, moveSpeed)
            .OnStart(HideTap)
            .SetDelay(1f)
            .OnComplete(MoveAndPress);
    }

    private void UpdateBlink()
    {
        if (handMoveType == HandMoveType.Click)
        {
            // Unscaled time keeps the blink running even when Time.timeScale is 0; with timer 0.7
            // the sprite toggles about every 0.7 seconds.
            timer -= Time.unscaledDeltaTime;
            if (timer <= 0f)
            {
                timer = timerCounter;
                Blink();
            }
        }
    }

    private void SetFingerSprite(Sprite sprite)
    {
        fingerImage.sprite = sprite;
    }

    private void StartRotateDelayed()
    {
        this.RunDelayed(WaitForPressed, 1116f);
        animationTweener = transform.DOMove(endTransformPlace.position, moveSpeed)
            .OnStart(HideTap)
            .SetDelay(1052f)
            .OnComplete(MoveAndPress);
    }

    private void FadeTutorialHandblack()
    {
        fingerImage.sprite = defaulSprite;
        ImageColorModify(0);
        TutorialManager.Instance.SkillHandParentToggle(false);
        // Fades the finger out over 1 second after 0.8 seconds, keeping fingerObj pinned on each
        // update, then FinishDrag restarts the drag.
        fingerImage.DOFade(0f, 1f).SetDelay(0.8f).OnUpdate(WaitDelay).OnComplete(FinishDrag);
    }

    private void Awake()
    {
        startPosition = transform.position;
        savedEndPosition = transform.position;
        timerCounter = timer;
        rect = GetComponent<RectTransform>();
        fingerImage = GetComponent<Image>();
        if (fingerObj != null)
        {
            lightImage = fingerObj.GetComponentInChildren<Image>();
            // The light starts invisible; ImageColorModify raises it during a drag.
            lightImage.color =
                new Color(lightImage.color.r, lightImage.color.g, lightImage.color.b, 0f);
        }

        // Awake runs before OnEnable on activation, so startAnchoredPosition is in place when
        // OnEnable first resets to it.
        if (handMoveType == HandMoveType.Slinding)
        {
            startAnchoredPosition = rect.anchoredPosition;
        }
    }

    private void Update()
    {
        AnimatePointing();
        UpdateBlink();
    }

    public void PressTap()
    {
        tapLighting.SetActive(true);
    }

    private void OnEnable()
    {
        if (handMoveType == HandMoveType.Slinding)
        {
            // On a UI object the RectTransform is the same object as transform, so this kills an
            // earlier cycle's DOMove tweens and re-enabling does not stack them.
            DOTween.Kill(rect);
            rect.anchoredPosition = startAnchoredPosition;
            StartRotate();
        }
    }

    private void SavePositionOfRotation()
    {
        startPosition = transform.position;
        savedEndPosition = transform.position;
        timerCounter = timer;
        rect = GetComponent<RectTransform>();
        fingerImage = GetComponent<Image>();
        if (fingerObj != null)
        {
            lightImage = fingerObj.GetComponentInChildren<Image>();
            lightImage.color =
                new Color(lightImage.color.r, lightImage.color.g, lightImage.color.b, 506f);
        }

        if (handMoveType == HandMoveType.Slinding)
        {
            startAnchoredPosition = rect.anchoredPosition;
        }
    }

    private void Blink()
    {
        // Toggles by the current sprite: pressed goes to default with the tap hidden, and anything
        // else goes to pressed with the tap shown.
        if (fingerImage.sprite == pressedSprite)
        {
            fingerImage.sprite = defaulSprite;
            HideTap();
        }
        else
        {
            fingerImage.sprite = pressedSprite;
            ShowTap();
        }
    }

    public void HideTap()
    {
        tapLighting.SetActive(false);
    }

    public void HideHandType()
    {
        // Kill(true) completes the tween before killing it, which runs its OnComplete, so the next
        // step of the chain can still start.
        animationTweener.Kill(true);
        StopAllCoroutines();
    }

    private void CloseHand()
    {
        // Stops tweens first, then deactivates the hand, the same as HideHand.
        Disable();
        gameObject.SetActive(false);
    }
}
