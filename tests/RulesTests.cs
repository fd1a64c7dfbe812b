using System;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// The game's pure rules: chip amounts as shown, the AES key exchange, two-digit numbers.
public class RulesTests
{
    // Below 10^digits in full with separators; above, K/M/B cut (not rounded) to 3 figures.
    [Theory]
    [InlineData("0", 0, "0")]
    [InlineData("999", 0, "999")]
    [InlineData("1000", 4, "1,000")]
    [InlineData("2300000", 9, "2,300,000")]
    [InlineData("1000", 3, "1K")]
    [InlineData("1239", 3, "1.23K")]
    [InlineData("1009", 3, "1K")]
    [InlineData("10999", 3, "10.9K")]
    [InlineData("99999", 3, "99.9K")]
    [InlineData("999999", 3, "999K")]
    [InlineData("1000000", 4, "1M")]
    [InlineData("2359999", 4, "2.35M")]
    [InlineData("12399999", 4, "12.3M")]
    [InlineData("999999999", 4, "999M")]
    [InlineData("1239999999", 4, "1.23B")]
    public void ChipsAreShownInFullOrCutToThreeFigures(string chips, int digits, string shown)
    {
        Assert.Equal(shown, Utils.ConvertChipsStringToString(chips, digits));
    }

    // The ad reward key goes to the server AES-256-CBC, zero IV, PKCS7, base64, with Config.AES_KEY.
    [Theory]
    [InlineData("")]
    [InlineData("adv-key-0123456789abcdef")]
    [InlineData("ключ 키")]
    public void Aes256RoundTripsAndMatchesTheServersCipher(string text)
    {
        string sealedText = Utils.AESEncrypt256(text, Config.AES_KEY);
        Assert.Equal(text, Utils.AESDecrypt256(sealedText, Config.AES_KEY));

        using Aes aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(Config.AES_KEY);
        byte[] plain = aes.DecryptCbc(Convert.FromBase64String(sealedText), new byte[16], PaddingMode.PKCS7);
        Assert.Equal(text, Encoding.UTF8.GetString(plain));
    }

    [Theory]
    [InlineData(0, "00")]
    [InlineData(9, "09")]
    [InlineData(10, "10")]
    [InlineData(59, "59")]
    public void TwoPositionIntegers(int number, string shown)
    {
        Assert.Equal(shown, Utils.GetTwoPositionInteger(number));
    }
}

// Baccarat scoring (MiniGameManager.CalcHands), on the table scene's mini-game as built.
public class BaccaratRulesTests : GameTest
{
    // A card's rank counts (ace 1, ten and faces 0); a side scores the sum's last digit.
    [Theory]
    [InlineData("7s 8d", "Kh", "5", "0")]
    [InlineData("As 9h", "Tc Jd Qs", "0", "0")]
    [InlineData("9s 9h 9d", "Ac 2d 3s", "7", "6")]
    [InlineData("4c 5d", "8s", "9", "8")]
    public void ASideScoresTheLastDigitOfItsCards(string player, string banker, string playerScore, string bankerScore)
    {
        Scenes.Build("Scene2_GameTable");
        MiniGameManager mini = Find<MiniGameManager>();
        foreach (string card in player.Split(' '))
        {
            mini.CalcHands("P", card);
        }
        foreach (string card in banker.Split(' '))
        {
            mini.CalcHands("B", card);
        }
        Assert.Equal(playerScore, mini.labelPlayerScore.text);
        Assert.Equal(bankerScore, mini.labelBankerScore.text);
    }
}
