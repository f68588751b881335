/*
 * Builds a slug by stripping accents, lowercasing and turning each run of other characters into
 * one hyphen, so "Cổng Bán Hàng" becomes "cong-ban-hang".
 */
using System.Text;
using System.Text.RegularExpressions;

namespace GALREVAN.Framework.Common.Extensions;

public static class StringExtensions
{
    public static string ToUniqueName(this string name)
    {
        var letters = Regex.Replace(name.Normalize(NormalizationForm.FormD), @"\p{Mn}", "");
        return Regex.Replace(letters.ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
    }
}
