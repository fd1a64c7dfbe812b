/// <summary>
/// Names the best poker hand that can be made from the cards known so far (2 to 7 of them, the
/// board then my hole cards). A card is a rank of "A23456789TJQK" and a suit of "cdhs", e.g. "Td".
/// </summary>
public class HandsEvaluator
{
    // Weakest first; an underscore reads as a space on the label.
    public enum HandStrength
    {
        High_Card,
        One_Pair,
        Two_Pair,
        Three_of_a_Kind,
        Straight,
        Flush,
        Full_House,
        Four_of_a_Kind,
        Straight_Flush,
        Royal_Flush
    }

    const string RANKS = "23456789TJQKA";
    const string SUITS = "cdhs";

    public static HandStrength getStrength(string[] cards)
    {
        // Ranks are 2..14 (ace high); per suit, which ranks are held.
        int[] rankCount = new int[15];
        bool[,] suitRanks = new bool[4, 15];
        int[] suitCount = new int[4];
        for (int i = 0; i < cards.Length; i++)
        {
            int rank = RANKS.IndexOf(cards[i][0]) + 2;
            int suit = SUITS.IndexOf(cards[i][1]);
            rankCount[rank]++;
            if (!suitRanks[suit, rank])
            {
                suitRanks[suit, rank] = true;
                suitCount[suit]++;
            }
        }

        bool isFlush = false;
        for (int s = 0; s < 4; s++)
        {
            if (suitCount[s] >= 5)
            {
                isFlush = true;
                bool[] held = new bool[15];
                for (int r = 2; r <= 14; r++)
                {
                    held[r] = suitRanks[s, r];
                }
                int high = StraightHigh(held);
                if (high == 14)
                {
                    return HandStrength.Royal_Flush;
                }
                if (high > 0)
                {
                    return HandStrength.Straight_Flush;
                }
            }
        }

        int quads = 0, trips = 0, pairs = 0;
        bool[] present = new bool[15];
        for (int r = 2; r <= 14; r++)
        {
            present[r] = rankCount[r] > 0;
            if (rankCount[r] == 4) quads++;
            else if (rankCount[r] == 3) trips++;
            else if (rankCount[r] == 2) pairs++;
        }

        if (quads > 0) return HandStrength.Four_of_a_Kind;
        // Two sets of three also make a full house.
        if (trips > 0 && (pairs > 0 || trips > 1)) return HandStrength.Full_House;
        if (isFlush) return HandStrength.Flush;
        if (StraightHigh(present) > 0) return HandStrength.Straight;
        if (trips > 0) return HandStrength.Three_of_a_Kind;
        if (pairs > 1) return HandStrength.Two_Pair;
        if (pairs > 0) return HandStrength.One_Pair;
        return HandStrength.High_Card;
    }

    /// <summary>
    /// The top rank of the highest five in a row among held[2..14], or 0 for none. The ace also
    /// counts low, so A-2-3-4-5 (the wheel) gives 5.
    /// </summary>
    static int StraightHigh(bool[] held)
    {
        for (int high = 14; high >= 5; high--)
        {
            int run = 0;
            while (run < 5 && held[high - run == 1 ? 14 : high - run])
            {
                run++;
            }
            if (run == 5)
            {
                return high;
            }
        }
        return 0;
    }
}
