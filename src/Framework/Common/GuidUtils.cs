/*
 * Builds a GUID from the MD5 hash of a string, so the same input always gives the same GUID.
 */
using System.Security.Cryptography;
using System.Text;

namespace GALREVAN.Framework.Common;

public static class GuidUtils
{
    public static Guid GenerateGuidFromString(string input)
    {
        return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(input)));
    }
}
