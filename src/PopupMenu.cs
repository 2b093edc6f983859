/*
 * Fills an instantiated popup's title, message and three buttons for each dialog layout, and
 * writes touch state for its buttons to the shared InitController instance. A caller instantiates
 * the prefab, which runs Awake to reset its anchored position, and then calls one Init variant.
 * That variant sets the text, toggles button visibility and replaces click listeners. The slide-in
 * variants instead start a DOTween move and append listeners without clearing the old ones.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using Logic;

public class PopupMenu : MonoBehaviour
{
	/// <summary>
	/// The three-argument Init variants need both text fields assigned, while the four-argument
	/// ones skip whichever is unassigned.
	/// </summary>
	public Text Title;
	public Text Message;

	/// <summary>
	/// Single-callback variants wire OkButton and set only the pair's visibility. Two-callback
	/// variants wire the pair and set only OkButton's visibility, so every other button keeps the
	/// active state the prefab gave it.
	/// </summary>
	public Button PositiveButton;
	public Button NegativeButton;
	public Button OkButton;

	/// <summary>
	/// Shows NegativeButton and hides PositiveButton, but binds the callback to OkButton, so the
	/// visible NegativeButton gets no listener here. Removing listeners first keeps a reused popup
	/// from also firing earlier callbacks.
	/// </summary>
	public void InitWithNegative(string title, string message, UnityAction okAction)
    {
		Title.text = title;
		Message.text = message;
		
		PositiveButton.gameObject.SetActive(false);
		NegativeButton.gameObject.SetActive(true);

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(okAction);
	}
    /// <summary>
    /// Records a press with no finger identity, storing -1 in ButtonPressed and true in
    /// IsButtonPressed. RateUsTouchUp writes the same pair.
    /// </summary>
    public void OkButtonTouchDown()
    {
        InitController.Instance.ButtonPressed = -1;
        InitController.Instance.IsButtonPressed = true;
    }
    public void RateUsTouchUp()
    {
        InitController.Instance.ButtonPressed = -1;
        InitController.Instance.IsButtonPressed = true;
    }
    /// <summary>
    /// The first touch in the Began phase this frame supplies the finger. Example: touches with
    /// fingerId 2 (Moved) and 5 (Began) store 5. With no began touch, as with a mouse where
    /// touchCount is 0, ButtonPressed keeps its previous value, yet IsButtonPressed is still set.
    /// </summary>
    public void MouseDown()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                InitController.Instance.ButtonPressed = Input.GetTouch(i).fingerId;

                break;
            }
        }
        InitController.Instance.IsButtonPressed = true;
    }
    /// <summary>
    /// Wires the pair of buttons and hides OkButton; Init with four arguments, InitConfirm and
    /// InitTwoButtonsHalf run the same steps. Clearing both listener lists first means a reused
    /// popup invokes only the new callbacks.
    /// </summary>
    public void InitTwoButtons(string titleText, string msgText, UnityAction okAction, UnityAction cancelAction)
    {
        if (Title != null)
            Title.text = titleText;

        if (Message != null)
            Message.text = msgText;

        OkButton.gameObject.SetActive(false);

        PositiveButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.RemoveAllListeners();

        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    public void Init(string titleText, string msgText, UnityAction okAction, UnityAction cancelAction)
    {
        if (Title != null)
            Title.text = titleText;

        if (Message != null)
            Message.text = msgText;

        OkButton.gameObject.SetActive(false);

        PositiveButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.RemoveAllListeners();

        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    /// <summary>
    /// Shows PositiveButton and hides NegativeButton, but the callback goes to OkButton; InitWithOk
    /// runs exactly the same steps.
    /// </summary>
    public void InitWithPositive(string title, string message, UnityAction okAction)
	{
		Title.text = title;
		Message.text = message;

		PositiveButton.gameObject.SetActive(true);
		NegativeButton.gameObject.SetActive(false);

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(okAction);
    }

    /// <summary>
    /// In DOTween's DOMove the second argument is the duration in seconds and the third snaps
    /// values to integers. Listeners are appended without RemoveAllListeners, so each repeated call
    /// adds one more invocation per click.
    /// </summary>
    public void InitSlideIn(UnityAction okAction, UnityAction cancelAction, Vector3 position)
    {
        this.transform.DOMove(position, 520f, true).SetEase((Ease)82);
        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    /// <summary>
    /// Runs inside Instantiate, before the caller's Init call and before any position the caller
    /// sets afterwards. InitMenu's later localPosition therefore still applies.
    /// </summary>
    void Awake()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0,0,0);
    }

    /// <summary>
    /// Hides both pair buttons and binds the single callback to OkButton; InitNoButtons and
    /// InitMessage run the same steps. OkButton's own active state stays as the prefab had it.
    /// </summary>
    public void Init(string title, string message, UnityAction okAction)
    {
		Title.text = title;
		Message.text = message;

		PositiveButton.gameObject.SetActive(false);
		NegativeButton.gameObject.SetActive(false);

		OkButton.onClick.RemoveAllListeners();
		OkButton.onClick.AddListener(okAction);
    }

    public void InitWithOk(string title, string message, UnityAction okAction)
    {
        Title.text = title;
        Message.text = message;

        PositiveButton.gameObject.SetActive(true);
        NegativeButton.gameObject.SetActive(false);

        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(okAction);
    }

    public void InitNoButtons(string title, string message, UnityAction okAction)
    {
        Title.text = title;
        Message.text = message;

        PositiveButton.gameObject.SetActive(false);
        NegativeButton.gameObject.SetActive(false);

        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(okAction);
    }

    /// <summary>
    /// Captures the finger the same way as MouseDown.
    /// </summary>
    public void ButtonTouchDown()
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                InitController.Instance.ButtonPressed = Input.GetTouch(i).fingerId;

                break;
            }
        }
        InitController.Instance.IsButtonPressed = true;
    }

    /// <summary>
    /// Clears the press by storing finger -1 and false, undoing any of the touch-down handlers.
    /// </summary>
    public void MouseUp()
    {
        InitController.Instance.ButtonPressed = -1;
        InitController.Instance.IsButtonPressed = false;
    }

    public void InitConfirm(string titleText, string msgText, UnityAction okAction, UnityAction cancelAction)
    {
        if (Title != null)
            Title.text = titleText;

        if (Message != null)
            Message.text = msgText;

        OkButton.gameObject.SetActive(false);

        PositiveButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.RemoveAllListeners();

        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    public void InitMessage(string title, string message, UnityAction okAction)
    {
        Title.text = title;
        Message.text = message;

        PositiveButton.gameObject.SetActive(false);
        NegativeButton.gameObject.SetActive(false);

        OkButton.onClick.RemoveAllListeners();
        OkButton.onClick.AddListener(okAction);
    }

	/// <summary>
	/// Follows the same steps as InitSlideIn but without snapping, and with its own duration and
	/// ease.
	/// </summary>
	public void InitSlideInFromRight(UnityAction okAction, UnityAction cancelAction, Vector3 positionY)
    {
		this.transform.DOMove(positionY, 488f, false).SetEase((Ease)(-122));

		PositiveButton.onClick.AddListener(okAction);
		NegativeButton.onClick.AddListener(cancelAction);
	}

	public void InitSlideInFromDown(UnityAction okAction, UnityAction cancelAction, Vector3 positionY)
    {
		this.transform.DOMove(positionY, 185f, false).SetEase((Ease)(-44));

		PositiveButton.onClick.AddListener(okAction);
		NegativeButton.onClick.AddListener(cancelAction);
	}

    public void InitTwoButtonsHalf(string titleText, string msgText, UnityAction okAction, UnityAction cancelAction)
    {
        if (Title != null)
            Title.text = titleText;

        if (Message != null)
            Message.text = msgText;

        OkButton.gameObject.SetActive(false);

        PositiveButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.RemoveAllListeners();

        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    /// <summary>
    /// Unlike the other two-callback variants, this also activates OkButton but adds no listener to
    /// it. Its clicks therefore run only what the prefab or an earlier call bound.
    /// </summary>
    public void InitThreeButtons(string titleText, string msgText, UnityAction okAction, UnityAction cancelAction)
    {
        if (Title != null)
            Title.text = titleText;

        if (Message != null)
            Message.text = msgText;

        OkButton.gameObject.SetActive(true);

        PositiveButton.onClick.RemoveAllListeners();
        NegativeButton.onClick.RemoveAllListeners();

        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }

    /// <summary>
    /// Tweens to position over 0.2 seconds with OutCirc. After InitMenu this moves the popup down
    /// from 1000 units above into place. As in the slide-in variants, listeners are appended, not
    /// replaced.
    /// </summary>
    public void InitRateUs(UnityAction okAction, UnityAction cancelAction, Vector3 position)
    {
        this.transform.DOMove(position, 0.2f).SetEase(Ease.OutCirc);
        PositiveButton.onClick.AddListener(okAction);
        NegativeButton.onClick.AddListener(cancelAction);
    }
}
