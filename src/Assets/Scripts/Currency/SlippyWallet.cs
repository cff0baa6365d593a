using DraraLix.Core;
using UnityEngine;

/// <summary>
/// Holds two cube balances, earned and bought, saved under separate PlayerPrefs keys; the total
/// shown is their sum.
/// </summary>
public class SlippyWallet : MonoBehaviour
{
    public static SlippyWallet Instance;

    [SerializeField, ReadOnly] private int earnedCubes;
    [SerializeField, ReadOnly] private int boughtCubes;

    public int EarnedCubes { get => earnedCubes; private set => earnedCubes = value; }
    public int BoughtCubes { get => boughtCubes; private set => boughtCubes = value; }


    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Loads in Start, not Awake; missing keys read as 0, so a fresh install starts with zero of
    /// both.
    /// </summary>
    private void Start()
    {
        // Initial load of currency from PlayerPrefs
        EarnedCubes = GetGCubes(CurrencyType.Earned);
        BoughtCubes = GetGCubes(CurrencyType.Bought);

        // Subscribe to Reward Ads for earned currency
        EventContainer.Instance.OnRewardAdComplete += OnRewardAdComplete;
    }

    private void OnRewardAdComplete(int rewardAmount)
    {
        // Reward Ad can be obtained through 2 different things. Daily Rewards, and Revival Screen.
        // Both of them grant you earned currency.
        if (EventContainer.Instance.CurrentState == GameState.GameOver || EventContainer.Instance.CurrentState == GameState.CurrencyShop)
        {
            // Rewards finished in any other state add nothing to the wallet.
            AddCubes(CurrencyType.Earned, rewardAmount);
        }

    }

    /// <summary>
    /// Amount may be negative; SubtractCubes relies on this to bring an overdrawn earned balance
    /// back to zero. Saves before the menu refresh.
    /// </summary>
    public void AddCubes(CurrencyType type, int amount)
    {
        switch (type)
        {
            case CurrencyType.Earned:
                EarnedCubes += amount;
                break;
            case CurrencyType.Bought:
                BoughtCubes += amount;
                break;
            default:
                break;
        }

        // An unknown type changes nothing but still rewrites both stored values.
        SaveGCubes();

        // Update text on menu
        UIMainMenu mainMenu = UIController.Instance.GetPanel(GameState.MainMenu) as UIMainMenu;
        // Null when the MainMenu panel is missing or is not a UIMainMenu; the menu text is then
        // left as is.
        if(mainMenu != null)
        {
            mainMenu.UpdateGCubes(GetTotalCubes());
        }
    }

    /// <summary>
    /// Spends earned cubes first and takes any shortfall from bought cubes. Example: earned 3,
    /// bought 10, amount 5 gives earned -2, then earned 0 and bought 8. A zero earned balance goes
    /// straight to the bought branch.
    /// </summary>
    public void SubtractCubes(SpendType type, int amount)
    {

        // Only spend earned GCubes if user has any. Otherwise, spend bought GCubes.

        if (earnedCubes > 0)
        {
            // EarnedCubes is greater than 0 here, but subtracting may result in a negative
            // earned cube amount that needs to be handled.
            earnedCubes -= amount;
            // Mathf.Sign returns 1 for 0, so spending exactly the earned balance never touches
            // bought cubes.
            SaveGCubes();

            // If after subtracting we result in a negative value, we need to take those cubes instead
            // from the boughtCubes pot.
            if (Mathf.Sign(earnedCubes) == -1)
            {
                // Record how many cubes are being "spent" out of reserved bought cubes.
                int extraEarnedCubes = earnedCubes;

                // AddCubes will add to earned cubes, which we need to counter.
                AddCubes(CurrencyType.Earned, extraEarnedCubes * -1);

                // Add extra earned cubes to bought cube pot, so that when we take cubes out next, it takes away from reserved bought cubes.
                boughtCubes += extraEarnedCubes;

                // Notify analytics
                if (type == SpendType.Skin)
                {
                    GameAnalyticsController.Instance.LogCustomEvent("UsedSomeBoughtCurrencyOnSkin", extraEarnedCubes * -1);
                }

                SaveGCubes();
            }
            // No earned cubes remaining. Take all from bought pot.
        }
        else
        {
            boughtCubes -= amount;

            SaveGCubes();

            // Notify analytics
            if (type == SpendType.Skin)
            {
                GameAnalyticsController.Instance.LogCustomEvent("UsedBoughtCurrencyOnSkin", amount);
            }
        }
    }

    public int GetTotalCubes()
    {
        return EarnedCubes + BoughtCubes;
    }

    /// <summary>
    /// Both balances are always written together; GetGCubes reads the same keys.
    /// </summary>
    public void SaveGCubes()
    {
        PlayerPrefs.SetInt("OMGTRNH", EarnedCubes);
        PlayerPrefs.SetInt("OMGTRNHNGFKG", BoughtCubes);
    }

    /// <summary>
    /// Reads PlayerPrefs, not the fields, so it returns the last saved value.
    /// </summary>
    public int GetGCubes(CurrencyType type)
    {
        switch (type)
        {
            case CurrencyType.Earned:
                return PlayerPrefs.GetInt("OMGTRNH");
            case CurrencyType.Bought:
                return PlayerPrefs.GetInt("OMGTRNHNGFKG");
            default:
                return 0;
        }
    }
}
