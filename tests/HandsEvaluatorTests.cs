/*
 * Checks getStrength, which names the best hand in 2 to 7 card codes, each a rank character and a
 * suit letter. The test also checks that the enum's names, with underscores read as spaces, are
 * the text the label shows.
 */
using Xunit;
using static HandsEvaluator;

// The hand-strength label's rules: the best hand from what is known, 2 to 7 cards.
public class HandsEvaluatorTests
{
    /// <summary>
    /// A is both high and low: A-2-3-4-5 is a straight, as is T-J-Q-K-A. Q-K-A-2-3 does not wrap
    /// around, so it is only a high card.
    /// </summary>
    [Theory]
    [InlineData(HandStrength.High_Card, "Ah", "Kd")]
    [InlineData(HandStrength.One_Pair, "Ah", "Ad")]
    [InlineData(HandStrength.High_Card, "2c", "7d", "9h", "Js", "Kc")]
    [InlineData(HandStrength.One_Pair, "2c", "7d", "9h", "Js", "2d")]
    [InlineData(HandStrength.Two_Pair, "2c", "7d", "9h", "7s", "2d", "Kh")]
    [InlineData(HandStrength.Three_of_a_Kind, "2c", "7d", "9h", "9s", "9d")]
    [InlineData(HandStrength.Straight, "6c", "7d", "8h", "9s", "Td", "2c")]
    [InlineData(HandStrength.Straight, "Ac", "2d", "3h", "4s", "5d")]
    [InlineData(HandStrength.Straight, "Tc", "Jd", "Qh", "Ks", "Ad", "2c", "2d")]
    [InlineData(HandStrength.High_Card, "Qc", "Kd", "Ah", "2s", "3d")]
    [InlineData(HandStrength.Flush, "2h", "7h", "9h", "Jh", "Kh")]
    [InlineData(HandStrength.Flush, "2h", "3h", "4h", "5c", "6d", "9h", "Kh")]
    [InlineData(HandStrength.Full_House, "2c", "2d", "9h", "9s", "9d")]
    [InlineData(HandStrength.Full_House, "2c", "2d", "2h", "9s", "9d", "9c", "Kh")]
    [InlineData(HandStrength.Four_of_a_Kind, "9c", "9d", "9h", "9s", "2d", "2c")]
    [InlineData(HandStrength.Straight_Flush, "5s", "6s", "7s", "8s", "9s", "9d", "9c")]
    [InlineData(HandStrength.Straight_Flush, "As", "2s", "3s", "4s", "5s")]
    [InlineData(HandStrength.Royal_Flush, "Ts", "Js", "Qs", "Ks", "As", "2d", "3c")]
    public void BestHandFromTheKnownCards(HandStrength expected, params string[] cards)
    {
        Assert.Equal(expected, getStrength(cards));
    }

    [Fact]
    public void UnderscoresReadAsWordsOnTheLabel()
    {
        // Two_Pair becomes "Two Pair" once its underscore is replaced.
        Assert.Equal("Two Pair", getStrength(new[] { "2c", "2d", "7h", "7s", "Kd" }).ToString().Replace('_', ' '));
    }
}
