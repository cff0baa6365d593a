/*
 * Shows and hides a list of shop object controllers when the game enters or leaves the Skin state.
 * It forwards Apply, Purchase and Back presses to each controller in list order. Start subscribes
 * to the shared state events, prepares every controller and then hides the shop, so it stays
 * inactive until the Skin state is entered. Other code reaches it through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using DraraLix.Core;
using DG.Tweening;

public class PhysicalShop : MonoBehaviour
{
    public static PhysicalShop Instance;

    [Space(10)]
    [SerializeField] private List<PhysicalShopObjectController> shopObjectControllers;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        EventContainer.Instance.OnGamestateEnter += GameStateEnter;
        EventContainer.Instance.OnGamestateExit += GameStateExit;
        // Each controller is set up, shown once and hidden again, so its first current-skin
        // selection and centering run before the shop is hidden.
        InitializeShopControllers();
        // The handlers live on the event container, so they still fire after this GameObject is
        // deactivated, and Show can reactivate it.
        Hide();
    }

    private void Show()
    {
        gameObject.SetActive(true);
        ShowShopObjects();
    }

    private void Hide()
    {
        HideShopObjects();
        gameObject.SetActive(false);
    }

    private void InitializeShopControllers()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].SetupShopObjects();
            shopObjectControllers[i].ShowShopObjects();
            shopObjectControllers[i].HideShopObjects();
        }
    }

    private void GameStateEnter(GameState state)
    {
        switch (state)
        {
            // Every state other than Skin is ignored.
            case GameState.Skin:
                Show();
                break;
            default:
                break;
        }
    }

    private void GameStateExit(GameState state)
    {
        switch (state)
        {
            case GameState.Skin:
                Hide();
                break;
            default:
                break;
        }
    }

    private void ShowShopObjects()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].ShowShopObjects();
        }
    }

    private void HideShopObjects()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].HideShopObjects();
        }
    }

    public void ApplyPressed()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].ApplyPressed();
        }
    }

    public void PurchasePressed()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].PurchasePressed();
        }
    }

    public void BackPressed()
    {
        for (int i = 0; i < shopObjectControllers.Count; i++)
        {
            shopObjectControllers[i].BackPressed();
        }
    }

    /// <summary>
    /// Appends to the end of the list. A controller added after Start is not set up by
    /// InitializeShopControllers.
    /// </summary>
    public void AddShopController(PhysicalShopObjectController controller)
    {
        shopObjectControllers.Add(controller);
    }
}
