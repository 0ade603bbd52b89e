/*
 * Shared constants and static helpers cover: the sound preference in PlayerPrefs, number and date
 * formatting for the UI, randomness, enum descriptions, canvas and text measurement, resource and
 * material loading, and a reversible string encoding. EnCrypt and DeCrypt wrap a repeating-key XOR
 * in a text form of three decimal digits per byte. The data classes use that form to store their
 * numeric fields.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.ComponentModel;

public static class CommonDefine {

    public const enChannelId channelId = enChannelId.TapTap;

    /// <summary>
    /// Field separator for the comma-joined save strings.
    /// </summary>
    public const char splitChar = ',';

    public const string LineString = "\r\n";

    public const string AppId = "YOUR_APP_ID";

    #region 存档数据加密

    /// <summary>
    /// Shared by EnCrypt and DeCrypt; text encoded under one key decodes wrongly under another.
    /// </summary>
    const string CryptKey = "YOUR_CRYPT_KEY";

    #endregion

    const string SoundKey = "SoundKey";
    
    public static bool GetSound() {
        // With no saved preference, sound counts as on.
        if (!PlayerPrefs.HasKey(SoundKey)) {
            return true;
        }
        return PlayerPrefs.GetInt(SoundKey) == 1;
    }

    public static void SaveSound(bool isOpenSound) {
        // Stored as 1 or 0 and written out at once.
        PlayerPrefs.SetInt(SoundKey, isOpenSound ? 1 : 0);
        PlayerPrefs.Save();
    }

    public const int MaxShuLiang = 99999;

    public const string TeShuXinXiColor = "<color=#ca8f43>";

    public const string RedColor = "<color=#CF1D1D>";

    public const string GreenColor = "<color=#93ee79>";

    public const string WhiteColor = "<color=#BEBEBE>";

    /// <summary>
    /// Splits seconds into three fields of 3600, 60 and 1. For example, 3725 gives "01:02:05".
    /// </summary>
    public static string TimeToString(float time) {
        int hours = (int)(time / 3600);
        time -= hours * 3600;
        int minutes = (int)(time / 60);
        time -= minutes * 60;
        int seconds = (int)time;
        return IntToString(hours, 2) + ":" + IntToString(minutes, 2) + ":" + IntToString(seconds, 2);
    }

    /// <summary>
    /// Left-pads with zeros: (5, 2) gives "05", and a longer number is left unchanged.
    /// </summary>
    public static string IntToString(int number, int len) {
        string numberString = number.ToString();
        while (numberString.Length < len) {
            numberString = "0" + numberString;
        }
        return numberString;
    }

    public static string NumberToString2(long number) {
        // Example: 950 stays "950", 12345 becomes "12.3k" and 1500000 becomes "1.5m".
        if (number < 1000) {
            return NumberToString(number);
        } else if (number < 1000 * 1000) {
            return NumberToString(Math.Round(number / 1000.0f, 1)) + "k";
        } else {
            return NumberToString(Math.Round(number / (1000.0f * 1000.0f), 1)) + "m";
        }
    }

    public static string NumberToString(double number) {
        string head = string.Empty;
        // The sign is tested after rounding, so −0.004 prints as "0" with no minus.
        if (Math.Round(number, 2) < 0) {
            head = "-";
        }
        number = Math.Round(Math.Abs(number), 2);
        long intNumber = (long)number;
        // Keeps only the rounded fraction. For example, 1234.5 gives "1,234.5", and the fraction
        // digits come from the invariant ToString, whatever the device's decimal separator.
        number = Math.Round(number - intNumber, 2);
        string doubleString = string.Empty;
        if (number != 0) {
            doubleString = NumberToString(intNumber) + "." + number.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.')[1];
        } else {
            doubleString = NumberToString(intNumber);
        }
        return head + doubleString;
    }

    public static string NumberToString(long number) {
        string head = "";
        if (number < 0) {
            number = -number;
            head = "-";
        }
        char[] charList = number.ToString().ToCharArray();
        string numberString = string.Empty;
        for (int i = 0; i < charList.Length; i++) {
            // Walks the digits from the right and puts a comma before every third: 1234567 gives
            // "1,234,567".
            if (i != 0 && i % 3 == 0) {
                numberString = charList[charList.Length - 1 - i] + "," + numberString;
            } else {
                numberString = charList[charList.Length - 1 - i] + numberString;
            }
        }
        return head + numberString;
    }

    public static string DateTimeToString(System.DateTime dateTime) {
        return dateTime.Year + "年" + dateTime.Month + "月" + dateTime.Day + "日";
    }

    public static string DateTimeToString2(System.DateTime dateTime) {
        string month = dateTime.Month.ToString();
        // Month and day are zero-padded, so month 3 and day 5 become "03" and "05".
        if (month.Length < 2) {
            month = "0" + month;
        }
        string day = dateTime.Day.ToString();
        if (day.Length < 2) {
            day = "0" + day;
        }
        return dateTime.Year + "年" + month + "月" + day + "日";
    }

    public static string MD5Code(string text) {
        HashAlgorithm ha = new MD5CryptoServiceProvider();
        byte[] hash = ha.ComputeHash(Encoding.UTF8.GetBytes(text));
#pragma warning disable
        // The hex form has dashes between bytes; removing them leaves 32 uppercase hex characters
        // for the 16-byte hash.
        return System.BitConverter.ToString(hash).Replace("-", "");
#pragma warning restore
    }

    public static void WriteFile(string text, string path) {
        // FileMode.Create truncates an existing file, and the text is written with the platform
        // default encoding.
        FileStream fs = new FileStream(path, FileMode.Create);
        byte[] bytes = System.Text.Encoding.Default.GetBytes(text);
        fs.Write(bytes, 0, bytes.Length);
        fs.Flush();
        fs.Close();
    }

#region 随机

    /// <summary>
    /// 随机命中
    /// </summary>
    public static bool RandomHit(double rate) {
        int bigNumber = 1000000;
        // Draws 1 to 1,000,000 and hits when the draw is at most rate × 1,000,000: 0.25 hits on
        // draws up to 250000. A rate of 1 or more always hits, and 0 or less never does.
        if (RandomInt(1, bigNumber) <= rate * bigNumber) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 随机命中多个
    /// </summary>
    public static int RandomHit(double[] rates) {
        int bigNumber = 1000000;
        int number = RandomInt(1, bigNumber);
        int cumulative = 0;
        for (int i = 0; i < rates.Length; i++) {
            // Rates form consecutive bands: {0.2, 0.3} map draws up to 200000 to 0 and
            // 200001–500000 to 1. A draw past every band falls through to 0.
            if (number <= rates[i] * bigNumber + cumulative) {
                return i;
            }
            cumulative = (int)(cumulative + rates[i] * bigNumber);
        }
        return 0;
    }

    /// <summary>
    /// 产生闭区间内的随机整数
    /// </summary>
    public static int RandomInt(int min, int max) {
        // Next excludes its upper bound, so max + 1 makes max reachable; each call makes a new
        // Random seeded from a Guid hash.
        return new System.Random(Guid.NewGuid().GetHashCode()).Next(min, max + 1);
    }
#endregion

#region 枚举

    /// <summary>
    /// Returns the DescriptionAttribute text on the enum member, or the member name when it has
    /// none.
    /// </summary>
    public static string GetEnumDescription(this Enum enumValue) {
        string value = enumValue.ToString();
        FieldInfo field = enumValue.GetType().GetField(value);
        object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (objs == null || objs.Length == 0) {
            return value;
        } else {
            DescriptionAttribute da = (DescriptionAttribute)objs[0];
            return da.Description;
        }
    }
#endregion

    /// <summary>
    /// 将一个世界中的3D坐标换算成其在Canvas上的2D位置坐标
    /// </summary>
    public static Vector2 GetCanvasPosition(Camera sceneCamera, Vector3 worldPosition, Canvas canvas) {
        Vector2 position = sceneCamera.WorldToScreenPoint(worldPosition);
        Vector2 localPos;
        // The scene camera gives screen coordinates, which are then converted into the canvas's
        // local space through the canvas's own camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, position,
             canvas.worldCamera, out localPos);
        return localPos;
    }

    public static int GetTextLine(Text text) {
        string textBackup = text.text;
        // Emptying the text measures one line's height. The original text is restored before the
        // full height is read, and the ratio of the two is the line count.
        text.text = "";
        float oneLineHeight = text.preferredHeight * text.lineSpacing;
        text.text = textBackup;
        return (int)(text.preferredHeight / oneLineHeight);
    }

    public static System.DateTime InitDateTimeSFM(this System.DateTime dateTime) {
        // Rebuilding from year, month and day drops the time of day.
        return System.DateTime.Parse(dateTime.Year + "/" + dateTime.Month + "/" + dateTime.Day);
    }

    public static Sprite LoadCaiPinImage(CaiPin caiPin) {
        // Sprites are looked up by dish id under Resources/CaiPinImages.
        return Resources.Load("CaiPinImages/" + caiPin.caiPinId, typeof(Sprite)) as Sprite;
    }

    public static Material GetImageMaterial(bool isGray) {
        Shader shader = null;
        if (isGray) {
            shader = Shader.Find("Custom/UI-Gray");
        } else {
            shader = Shader.Find("UI/Default");
        }
        // Builds a new Material on each call.
        return new Material(shader);
    }

    private static string XOR(string strSource, string key) {
        // Key bytes come from UTF-16 and repeat across the source bytes; XOR with the same key is
        // its own inverse, which lets DeCrypt reuse this method.
        byte[] bys = Encoding.Unicode.GetBytes(key);
        byte[] bySource = System.Text.Encoding.Default.GetBytes(strSource);
        for (int i = 0; i < bySource.Length; i++) {
            Int32 a = bySource[i];
            a = a ^ bys[i % bys.Length];
            bySource[i] = (byte)a;
        }
        return System.Text.Encoding.Default.GetString(bySource);
    }

    public static string EnCrypt(string strSource) {
        strSource = XOR(strSource, CryptKey);
        byte[] bytes = System.Text.Encoding.Default.GetBytes(strSource);
        string Rs = string.Empty;
        foreach (byte bt in bytes) {
            // Each byte becomes three decimal digits, so 7 is written "007" and 200 stays "200",
            // and the output length is always a multiple of three.
            Rs = Rs + string.Format("{0:D3}", bt);
        }
        return Rs;
    }

    public static string DeCrypt(string strDest) {
        // Text whose length is not a multiple of three is rejected with an empty result.
        if (strDest.Length % 3 != 0) {
            return string.Empty;
        }
        Int32 BytesLen = strDest.Length / 3;
        byte[] destBytes = new byte[BytesLen];
        for (int i = 0; i < BytesLen; i++) {
            destBytes[i] = System.Convert.ToByte(strDest.Substring(i * 3, 3));
        }
        return XOR(System.Text.Encoding.Default.GetString(destBytes), CryptKey);
    }
}
