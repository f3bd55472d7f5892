namespace SelviDex.Dto;

/// <summary>
/// Static helpers for Vietnamese weekday labels and for pulling fields out of scanned citizen ID
/// card data.
/// </summary>
public class Util
{    
   /// <summary>
   /// Returns the Vietnamese label for a weekday. Monday, and any value outside the defined
   /// DayOfWeek members, falls to the default and gets "Thứ 2".
   /// </summary>
   public static string GetDayofWeek(DayOfWeek day)
    {
        var title = string.Empty;
        switch (day)
        {
            case DayOfWeek.Tuesday:
                title = "Thứ 3";
                break;
            case DayOfWeek.Wednesday:
                title = "Thứ 4";
                break;
            case DayOfWeek.Thursday:
                title = "Thứ 5";
                break;
            case DayOfWeek.Friday:
                title = "Thứ 6";
                break;
            case DayOfWeek.Saturday:
                title = "Thứ 7";
                break;
            case DayOfWeek.Sunday:
                title = "Chủ nhật";
                break;
            default:
                title = "Thứ 2";
                break;
        }
        return title;
    }

    /// <summary>
    /// Splits the scanned card text on a fixed two-character separator. It needs at least 7 fields,
    /// with field 0 at least 12 characters (its last 12 are kept) and fields 3 and 6 exactly 8 each.
    /// It returns them joined as one 28-character string: 12 + 8 + 8. Anything else gives an empty
    /// string. A null input throws on Split.
    /// </summary>
    public static string ParserCCCD(string data)
    {
        var sResult = string.Empty;
        var sArr = data.Split(new[] { "\u0010Ü" }, StringSplitOptions.None);
        // With fewer than 7 fields, sResult stays empty and is returned unchanged.
        if (sArr.Length >= 7)
        {
            if (sArr[0].Length < 12)
            {
                return string.Empty;
            }
            if (sArr[3].Length != 8)
            {
                return string.Empty;
            }
            if(sArr[6].Length != 8)
            {
                return string.Empty;
            }
            string so = sArr[0];
            if (sArr[0].Length > 12)
            {
                so = sArr[0].Substring(sArr[0].Length - 12);
            }
            // The fields are joined with no separator, so callers must split the result by fixed
            // offsets 0, 12 and 20.
            sResult = so + sArr[3] + sArr[6];
        }
        return sResult;
    }
}
