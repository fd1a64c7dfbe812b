/*
 * Static helpers for UI code: AES string encryption, number and date formatting for display, color
 * schemes for medals, tiers and prizes, and coroutine image loaders for NGUI textures. The methods
 * share no state, and Vibrate is the only one that reads a setting.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Text;

public class Utils{

    public static void Vibrate()
    {
        // Vibration is skipped entirely when the VIBRATE setting is off.
        if(Config.SETTING.VIBRATE)
            Handheld.Vibrate();
    }

    /// <summary>
	/// AES256 Cryptography
	/// </summary>
	/// <param name="Input">Target string.</param>
	/// <param name="key">Key.</param>
    public static string AESEncrypt256(string Input, string key)
    {
        var AES = new RijndaelManaged();
        AES.KeySize = 256;
        AES.BlockSize = 128;
        AES.Mode = CipherMode.CBC;
        AES.Padding = PaddingMode.PKCS7;
        // The key's UTF-8 bytes are used as the key directly, so they must be 16, 24 or 32 bytes
        // long. Setting Key resizes KeySize to match, and any other length throws.
        AES.Key = System.Text.Encoding.UTF8.GetBytes(key);
        // AESDecrypt256 sets the same IV. It has to, because the IV is not stored with the output.
        AES.IV = new byte[16];
        var encrypt = AES.CreateEncryptor(AES.Key, AES.IV);
        byte[] xBuff = null;
        using (var ms = new MemoryStream())
        {
            // Disposing the CryptoStream flushes the final padded block into ms, so ToArray must
            // come after this using block closes.
            using (var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write))
            {
                byte[] inputBytes = Encoding.UTF8.GetBytes(Input);
                cs.Write(inputBytes, 0, inputBytes.Length);
            }
            xBuff = ms.ToArray();
        }
        return Convert.ToBase64String(xBuff);
    }

    /// <summary>
    /// Reverses AESEncrypt256: Base64-decodes the input, decrypts with the same key bytes and IV,
    /// and reads the result as UTF-8. A wrong key or altered input usually fails the PKCS7 padding
    /// check and throws when the stream is closed.
    /// </summary>
    public static string AESDecrypt256(string Input, string key)
    {
        var AES = new RijndaelManaged();
        AES.KeySize = 256;
        AES.BlockSize = 128;
        AES.Mode = CipherMode.CBC;
        AES.Padding = PaddingMode.PKCS7;
        AES.Key = System.Text.Encoding.UTF8.GetBytes(key);
        AES.IV = new byte[16];
        var decrypt = AES.CreateDecryptor();
        byte[] xBuff = null;
        using (var ms = new MemoryStream())
        {
            using (var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write))
            {
                byte[] inputBytes = Convert.FromBase64String(Input);
                cs.Write(inputBytes, 0, inputBytes.Length);
            }

            xBuff = ms.ToArray();
        }

        return Encoding.UTF8.GetString(xBuff);
    }

    /// <summary>
    /// Pads single digits for clock-style display: 7 gives "07", and 12 gives "12".
    /// </summary>
    public static string GetTwoPositionInteger(int number)
    {
        if (number < 10)
        {
            return "0" + number;
        }
        else
        {
            return "" + number;
        }
    }

    public static void SetMedalEffect(UISprite medal, UISprite medalEffect)
    {
        // Sprites medal_1 to medal_6 each get a glow color; any other sprite name hides the
        // effect.
        if (medal.spriteName.Equals("medal_1"))
        {
            medalEffect.color = new Color(1f, 0f, 0f);
            medalEffect.gameObject.SetActive(true);
        }
        else if (medal.spriteName.Equals("medal_2"))
        {
            medalEffect.color = new Color(218f / 255f, 0f, 255f / 255f);
            medalEffect.gameObject.SetActive(true);
        }
        else if (medal.spriteName.Equals("medal_3"))
        {
            medalEffect.color = new Color(0f, 72f / 255f, 255f / 255f);
            medalEffect.gameObject.SetActive(true);
        }
        else if (medal.spriteName.Equals("medal_4"))
        {
            medalEffect.color = new Color(0f, 252f / 255f, 255f / 255f);
            medalEffect.gameObject.SetActive(true);
        }
        else if (medal.spriteName.Equals("medal_5"))
        {
            medalEffect.color = new Color(1f, 1f, 1f);
            medalEffect.gameObject.SetActive(true);
        }
        else if (medal.spriteName.Equals("medal_6"))
        {
            medalEffect.color = new Color(255f / 255f, 191f / 255f, 53f / 255f);
            medalEffect.gameObject.SetActive(true);
        }
        else
        {
            medalEffect.gameObject.SetActive(false);
        }
    }

    public static void SetTier(string tier, UISprite tierBox, UISprite tierMark, UILabel tierName)
    {
        // A tier string with no matching case leaves all three widgets unchanged.
        if (tier.Equals("SEMI-PRO"))
        {
            tierBox.color = new Color(126f/255f, 126f/255f, 126f/255f);
            tierMark.spriteName = "icon_SemiPro";
            tierName.text = tier;
            tierName.color = new Color(126f / 255f, 126f / 255f, 126f / 255f);
        }
        else if (tier.Equals("EXPERT"))
        {
            tierBox.color = new Color(1f, 0f, 0f);
            tierMark.spriteName = "icon_expert";
            tierName.text = tier;
            tierName.color = new Color(1f, 0f, 0f);
        }
        else if (tier.Equals("ELITE"))
        {
            tierBox.color = new Color(0f, 1f, 0f);
            tierMark.spriteName = "icon_elite";
            tierName.text = tier;
            tierName.color = new Color(0f, 1f, 0f);
        }
        else if (tier.Equals("PRO"))
        {
            tierBox.color = new Color(173f / 255f, 0f, 255f / 255f);
            tierMark.spriteName = "icon_Pro";
            tierName.text = tier;
            tierName.color = new Color(173f / 255f, 0f, 255f / 255f);
        }
        else if (tier.Equals("MASTER"))
        {
            tierBox.color = new Color(0f, 248f / 255f, 249f / 255f);
            tierMark.spriteName = "icon_master";
            tierName.text = tier;
            tierName.color = new Color(0f, 248f / 255f, 249f / 255f);
        }
        else if (tier.Equals("LEGEND"))
        {
            tierBox.color = new Color(255f / 255f, 163f / 255f, 30f / 255f);
            tierMark.spriteName = "icon_legend";
            tierName.text = tier;
            tierName.color = new Color(255f / 255f, 163f / 255f, 30f / 255f);
        }
    }

    public static void SetPrize(int grade, UISprite prizeBox, UISprite prizeInnerBox, UILabel labelGrade)
    {
        // Grades 0 to 2 map to first, second and third prize. Any other grade leaves the label and
        // boxes as they were.
        switch (grade)
        {
            case 0:
                labelGrade.text = "1ST PRIZE";
                prizeBox.color = new Color(253f / 255f, 249f / 255f, 67f / 255f);
                prizeInnerBox.color = new Color(253f / 255f, 249f / 255f, 67f / 255f);
                break;
            case 1:
                labelGrade.text = "2ND PRIZE";
                prizeBox.color = new Color(146f / 255f, 253f / 255f, 67f / 255f);
                prizeInnerBox.color = new Color(146f / 255f, 253f / 255f, 67f / 255f);
                break;
            case 2:
                labelGrade.text = "3RD PRIZE";
                prizeBox.color = new Color(67f / 255f, 135f / 255f, 253f / 255f);
                prizeInnerBox.color = new Color(67f / 255f, 135f / 255f, 253f / 255f);
                break;
        }
    }

    /// <summary>
    /// A coroutine, so it must be run through StartCoroutine. It fetches a 192x192 profile picture
    /// from the Facebook Graph API, and on error the texture keeps its current image.
    /// </summary>
    public static IEnumerator SetFacebookImage(string facebookID, UITexture texture)
    {
        WWW www = new WWW("https://graph.facebook.com/" + facebookID + "/picture?type=square&width=192&height=192");
        yield return www;
        if (www.error == null)
        {
            texture.mainTexture = www.texture;
        }
        www.Dispose();
    }

    /// <summary>
    /// Same as SetFacebookImage, but for any URL.
    /// </summary>
    public static IEnumerator SetImage(string url, UITexture texture)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            texture.mainTexture = www.texture;
        }
        www.Dispose();
    }

    /// <summary>
    /// Chip counts below 10^digitNum are shown in full with thousands separators; larger counts are
    /// abbreviated with K, M or B. Convert.ToUInt64 returns 0 for null and throws on text that is
    /// not a non-negative integer.
    /// </summary>
    public static string ConvertChipsStringToString(string chips, int digitNum)
    {
        ulong amount = Convert.ToUInt64(chips);

        ulong smallestValue = 1;
        for (int i = 0; i < digitNum; i++)
        {
            smallestValue *= 10;
        }

        if (amount < smallestValue)
        {
            // Example: digitNum 4 makes smallestValue 10000, so 9999 becomes "9,999" while 12345
            // goes on to the K branches.
            return string.Format("{0:N0}", amount);
        }
        else if (amount < 1000)
        {
            return amount.ToString();
        }
        else if (amount < 10000)
        {
            return string.Format("{0:#,.##}K", (amount - 5));
        }
        else if (amount < 100000)
        {
            // Each comma before the period divides by 1000. Subtracting half of the last shown
            // digit turns rounding into truncation: 12399 minus 50 is 12349, shown as "12.3K"
            // rather than "12.4K".
            return string.Format("{0:#,.#}K", (amount - 50));
        }
        else if (amount < 1000000)
        {
            return string.Format("{0:#,.}K", (amount - 500));
        }
        else if (amount < 10000000)
        {
            return string.Format("{0:#,,.##}M", (amount - 5000));
        }
        else if (amount < 100000000)
        {
            return string.Format("{0:#,,.#}M", (amount - 50000));
        }
        else if (amount < 1000000000)
        {
            return string.Format("{0:#,,.}M", (amount - 500000));
        }
        else
        {
            // Billions keep two decimals: 1234567890 minus 5000000 is 1229567890, shown as
            // "1.23B".
            return string.Format("{0:#,,,.##}B", (amount - 5000000));
        }
    }

    public static ulong ConvertChipsStringToUlong(string chips)
    {
        return Convert.ToUInt64(chips);
    }

    /// <summary>
    /// Treats timestamp as seconds after the Unix epoch, with no time-zone conversion, and formats
    /// it in US English with an ordinal day suffix. Day 1 gets "st", 22 gets "nd", and 11 to 13 get
    /// "th".
    /// </summary>
    public static string ConvertTimeStampToString(int timestamp)
    {
        CultureInfo myCulture = new CultureInfo("en-US");
        DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        date = date.AddSeconds(timestamp);
        int day = date.Day;
        string suffix = (day % 10 == 1 && day != 11) ? "st" : (day % 10 == 2 && day != 12) ? "nd" : (day % 10 == 3 && day != 13) ? "rd" : "th";
        return date.ToString("MMM, d", myCulture) + suffix + " " + date.ToString("yyyy", myCulture);
    }

    public static void ClearGridList(GameObject gridObj)
    {
        // Destroys every child of the grid, then asks Unity to unload assets that nothing
        // references any more.
        NGUITools.DestroyChildren(gridObj.transform);
        Resources.UnloadUnusedAssets();
    }
}
