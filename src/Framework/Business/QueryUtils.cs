/*
 * Normalizes sort input. Blank input becomes "-LastModifiedOnDate"; otherwise the sign is kept
 * (default "+") and the first letter is capitalized, so " code" becomes "+Code".
 */
namespace GALREVAN.Framework.Business;

public static class QueryUtils
{
    public static string FormatSortInput(string sort)
    {
        if (string.IsNullOrWhiteSpace(sort))
            return "-LastModifiedOnDate";
        var sign = sort[0] == '-' ? "-" : "+";
        sort = sort.TrimStart('+', '-', ' ');
        return sign + char.ToUpper(sort[0]) + sort.Substring(1);
    }
}
