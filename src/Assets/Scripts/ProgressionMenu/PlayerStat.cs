/*
 * Seven named values, numbered 0 to 6 in declared order, from ScoreTotalToday to CurrentRound.
 */
namespace DraraLix.Core
{
    public enum PlayerStat
    {
        ScoreTotalToday,
        ScoreSession,
        JumpsTotalToday,
        JumpSession,
        CurrencyTotalToday,
        CurrencySession,
        CurrentRound
    }
}
