/*
 * Eight named values, numbered 0 to 7 in declared order, from Menu to CurrencyShop.
 */
namespace DraraLix.Core
{
    public enum GameState
    {
        Menu,
        MainMenu,
        InGame,
        GameOver,
        Reward,
        Skin,
        Tutorial,
        CurrencyShop
    }
}
