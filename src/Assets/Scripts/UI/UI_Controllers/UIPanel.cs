/*
 * Base class for UI screens. Each panel carries the game state it stands for and can wire an
 * optional back button. It registers itself with the UI controller at Start and then stays
 * inactive until shown. Show sets the game state, may clear navigation history, applies an
 * optional vignette, and either plays the forward transition or, if the panel was layered down,
 * fades it back up. Panels without a transitioner switch their GameObject on and off directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DraraLix.Core;

public abstract class UIPanel : MonoBehaviour {

	[SerializeField]
	private GameState gameState;
	[SerializeField]
	private bool clearHistory;
	[SerializeField]
	private bool keepPreviousPanelOpen;
	[SerializeField]
	private Button backButton;

    [SerializeField]
    private bool useVignette;
    [SerializeField]
    [Range(0f, 1f)]
    private float vignetteStrength;

	/// <summary>
	/// Set by LayerDown; makes the next Show fade the panel back up instead of replaying its
	/// transition.
	/// </summary>
	private bool layered;
	public RectTransform RectT { get { return rectT; } private set { rectT = value; } }
	public CanvasGroup UiGroup { get { return uiGroup; } protected set { uiGroup = value; } }

    protected RectTransform rectT;
    protected CanvasGroup uiGroup;

    [SerializeField]
    protected float vignetteFadeDuration = 0.5f;

    protected UIPanelTransitioner transition;

    public bool KeepPreviousPanelOpen { get { return keepPreviousPanelOpen; } private set { keepPreviousPanelOpen = value; } }
	public GameState GameState { get { return gameState; } protected set { gameState = value; } }
	protected Button BackButton { get { return backButton; } private set { backButton = value; } }

	protected virtual void Awake() {
		SetupBtnListener();
	}

	// Use this for initialization
	protected virtual void Start() {
		Setup();
		
		this.gameObject.SetActive(false);		//lobby skal aktiveres manuelt, resten aktiveres først når de bliver vist
	}
	
	// Update is called once per frame
	protected virtual void Update() {
		// Escape acts as back only on panels that have a back button assigned.
		if(BackButton != null && Input.GetKeyDown(KeyCode.Escape))
			OnBackBtnPressed();
	}

	private void Setup() {
		UiGroup = GetComponent<CanvasGroup>();
		transition = GetComponent<UIPanelTransitioner>();
		RectT = GetComponent<RectTransform>();
		// Ensures a CanvasGroup exists, since layering and SetInteractable rely on it.
		if(UiGroup == null) {
			UiGroup = gameObject.AddComponent<CanvasGroup>();
		} else {
			UiGroup = gameObject.GetComponent<CanvasGroup>();
		}

		// The transitioner is optional; without one, Show and Hide just toggle the GameObject.
		if(transition != null)
			transition.Setup(this);

		UIController.Instance.AddPanel(this);
	}

	private void SetupBtnListener() {
		if(BackButton != null) {
			BackButton.onClick.AddListener(() => OnBackBtnPressed());
		}
	}

	public virtual void Show() {
		EventContainer.Instance.SetState(GameState);
		if(clearHistory)
			UIController.Instance.ClearHistory();

		this.gameObject.SetActive(true);

        if(useVignette) {
            VignetteController.Instance.SetAlpha(vignetteStrength, vignetteFadeDuration);
        }

		if(transition != null) {
			if(!layered) {
				transition.ActivateTransition(true);
			} else {
				LayerUp();
			}
		}
	}

	public virtual void Hide() {
		if(transition != null) {
			transition.ActivateTransition(false);
		} else {
			this.gameObject.SetActive(false);
		}
	}

	public virtual void LayerUp() {
		UiGroup.DOFade(1f, 0.2f);
		UiGroup.interactable = true;
		layered = false;
	}

	public virtual void LayerDown() {
		// Dims to half opacity and blocks input until LayerUp restores both.
		UiGroup.DOFade(0.5f, 0.2f);
		UiGroup.interactable = false;
		layered = true;
	}

	public virtual void HideNoTransition() {
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Like Show, but without vignette or transition.
	/// </summary>
	public virtual void ShowNoTransition() {
		EventContainer.Instance.SetState(GameState);
		if(clearHistory)
			UIController.Instance.ClearHistory();

		this.gameObject.SetActive(true);
	}

	public void SetInteractable(bool value) {
		UiGroup.interactable = value;
	}

	protected virtual void OnBackBtnPressed() {
		UIController.Instance.GoBack();
	}
}
