/*
 * Shortens a long to at most four leading digits plus a metric suffix, counting digits in threes
 * from the right; up to four digits come back unchanged.
 */
using UnityEngine;

/// <summary>
/// 色々フォーマットする便利屋さん
/// </summary>
public class Format
{
    // 数字の接頭辞をつける
    public static string FormatPrefix(long number)
    {
        string numStr = number.ToString();
        string firstStr = string.Empty;
        string secondStr = string.Empty;
        int numLength = numStr.Length;
        // For 12345, max is (int)(5/3.0+0.9)=2, the head is "12", the tail "34", and "k" is
        // picked: "12.34k".
        int max = (int)(numLength / 3.0f + 0.9f);
        string[] prefixes = { "k", "M", "G", "T", "P", "E" };

        int firstStrLength = numLength - 3 * (max - 1);

        int loopNum = max;
        // A lone leading digit widens to four, so 1234567 gives "1234k".
        if (firstStrLength == 1)
        {
            firstStrLength = 4;
            loopNum--;
        }

        if (loopNum <= 1)
        {
            return numStr;
        }
        if (firstStrLength < 4 && (numLength - firstStrLength) >= (4 - firstStrLength))
        {
            secondStr = numStr.Substring(firstStrLength, 4 - firstStrLength);
        }

        firstStr = numStr.Substring(0, firstStrLength);
        if (secondStr.Length > 0)
        {
            return firstStr + "." + secondStr + prefixes[loopNum - 2];
        }

        return firstStr + prefixes[loopNum - 2];
    }
}
