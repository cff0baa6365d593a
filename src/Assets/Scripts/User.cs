/*
 * Serializable holder for a user id, a list of integers for games and a coin count.
 */
using System;
using System.Collections.Generic;

namespace DraraLix.Core
{
    [Serializable]
    class User
    {
        public string userId { get; set; }
        public List<int> Games { get; set; }
        public int CCCoins { get; set; }
    }
}
