/*
 * Holds one level node on the campaign map. Awake caches its components and start position. Init
 * then resets the node and sets it Passed or Locked from LevelManager, and SetLevelState sets the
 * lock icon and sprite. Clicks work only in campaign mode: they either load the level or play a
 * punch animation and sound, limited by canPunch.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Logic;
using UnityEngine.Events;
using TMPro;

public class MapLevel : MonoBehaviour
{
    public LevelState levelState;
    public enum LevelState
    {
        Passed,
        Current,
        Locked
    };

    public int levelNumber;
    public MapShip mapShip;
    private Vector3 startPosition;
    public Sprite[] defaultSprites;
    public Sprite[] passedSprites;
    public Map map;

    public SpriteRenderer lockIcon;
    [HideInInspector]
    public SpriteRenderer spriteRenderer;
    private Rigidbody2D body;
    private TextMeshPro levelText;
    private bool canPunch;
    private bool isLoading;

    /// <summary>
    /// Blackens the ship's children only for a locked level; with no ship assigned it does nothing.
    /// </summary>
    private void TintLockedShip()
    {
        if (mapShip == null)
            return;

        if (levelState == LevelState.Locked)
        {
            GameExtensions.SetTintInChildren(mapShip.t_, Color.black);
        }
    }

    /// <summary>
    /// A locked level only punches, and a Passed or Current level loads. isLoading is only ever set
    /// to true in this class, so every click after one load request is ignored.
    /// </summary>
    public void ClickOnLevel()
    {
        if (!isLoading)
        {
            if (map.mainMenu.m_CurrentMenuState != View.GUIControl_MainMenu.MenuState.CampaignMode)
                return;

            if (levelState == LevelState.Locked)
                PunchLockedLevel();
            else
            {
                LevelManager.Instance.LoadLevel(levelNumber);
                isLoading = true;
            }
        }
    }

    /// <summary>
    /// Fits the label and lock icon to the sprite variant. An unpassed variant 0 puts the label at
    /// y 2.1 and the lock at (2.15, 0.31), and other unpassed variants move only the label, to y
    /// 2.5. Passed variant 1 puts the label at y 2.55 and the others at y 2.
    /// </summary>
    private void AdjustLabelPositions(bool passed, int spriteIndex)
    {
        var c = levelText.transform.localPosition;
        var d = lockIcon.transform.localPosition;
        if (!passed)
        {
            if (spriteIndex == 0)
            {
                c.y = 2.1f;
                d.x = 2.15f;
                d.y = 0.31f;
            }
            else
                c.y = 2.5f;
            levelText.transform.localPosition = c;
            lockIcon.transform.localPosition = d;
        }
        else
        {
            if (spriteIndex == 1)
                c.y = 2.55f;
            else
                c.y = 2f;
            levelText.transform.localPosition = c;
        }
    }

    /// <summary>
    /// Setting Current hides the lock but picks no sprite, so a default sprite is chosen here
    /// before the pointer is placed on this node.
    /// </summary>
    public void SetLastOpenLevel()
    {
        SetLevelState(LevelState.Current);
        SetRandomDefaultSprite();
        map.CreateMapLevelPointer(transform);
    }

    private void PunchPassedLevel()
    {
        if (!canPunch)
            return;

        transform.DOPunchScale(new Vector3(.25f, .25f), .25f, 10, 1);
        canPunch = false;
        this.RunDelayed(DisablePunch, 541);
        SoundMgr.Instance.PassedLevelSound();
    }

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        body = GetComponent<Rigidbody2D>();
        levelText = GetComponentInChildren<TextMeshPro>();
        // Captured before anything moves the node, so ResetPosition can return to it; Init relies
        // on Awake having run.
        startPosition = transform.position;
        SetRandomDefaultSprite();
        canPunch = true;
        gameObject.name = "Level_" + levelNumber;
    }

    private void PunchLockedLevel()
    {
        if (!canPunch)
            return;

        transform.DOPunchScale(new Vector3(.25f, .25f), .25f, 10, 1);
        canPunch = false;
        // Re-enables after 0.26 seconds, just past the 0.25-second punch, so taps during the
        // animation are ignored.
        this.RunDelayed(EnablePunch, .26f);
        SoundMgr.Instance.LockedLevelSound();
    }

    private void DisablePunch()
    {
        canPunch = false;
    }

    public void ClickOnLevelIfNotPassed()
    {
        if (!isLoading)
        {
            if (map.mainMenu.m_CurrentMenuState != View.GUIControl_MainMenu.MenuState.CampaignMode)
                return;

            if (levelState == LevelState.Passed)
                PunchPassedLevel();
            else
            {
                LevelManager.Instance.LoadLevel(levelNumber);
                isLoading = true;
            }
        }
    }

    public void Init()
    {
        ResetPosition();

        // Level 1 is always open. Level 5, for example, is Passed if level 4 was passed and Locked
        // otherwise; only SetLastOpenLevel sets Current.
        if (levelNumber == 1)
            SetLevelState(LevelState.Passed);
        else
        {
            bool level = LevelManager.Instance.GetLevelPassed(levelNumber - 1);
            if (level)
                SetLevelState(LevelState.Passed);
            else
                SetLevelState(LevelState.Locked);
        }

        TintLockedShip();
    }

    private void SetPhysicsActive(bool active)
    {
        if (active)
        {
            body.bodyType = RigidbodyType2D.Dynamic;
        }
        else
        {
            body.bodyType = RigidbodyType2D.Static;
        }
    }

    public void SetPassedLevel()
    {
        SetLevelState(LevelState.Passed);
        SetRandomDefaultSprite();
        map.CreateMapLevelPointer(transform);
    }

    private void EnablePunch()
    {
        canPunch = true;
    }

    public void ResetPosition()
    {
        transform.position = startPosition;
        SetPhysicsActive(false);
    }

    void OnBecameVisible()
    {
        SetPhysicsActive(true);
    }

    private void SetRandomPassedSprite()
    {
        // Range with integers excludes its upper bound, so the index stays in the array, but an
        // empty array makes the indexing throw. A null entry leaves the sprite and label
        // unchanged.
        int a = UnityEngine.Random.Range(0, passedSprites.Length);
        var b = passedSprites[a];
        if (b != null)
        {
            spriteRenderer.sprite = b;
            AdjustLabelPositions(true, a);
        }
    }

    private void SetRandomDefaultSprite()
    {
        int a = UnityEngine.Random.Range(0, defaultSprites.Length);
        var b = defaultSprites[a];
        if (b != null)
        {
            spriteRenderer.sprite = b;
            AdjustLabelPositions(false, a);
        }
    }

    public void SetLevelState(LevelState value)
    {
        if (value != levelState)
        {
            levelState = value;
        }

        // Only Locked shows the lock, and only Passed changes the sprite. These steps run even
        // when the state is unchanged, so setting Passed again picks a new sprite.
        if (levelState == LevelState.Locked)
            lockIcon.gameObject.SetActive(true);
        else
            lockIcon.gameObject.SetActive(false);

        switch (levelState)
        {
            case LevelState.Passed:
                SetRandomPassedSprite();
                break;
        }
    }

    void OnBecameInvisible()
    {
        SetPhysicsActive(false);
    }
}
