using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Small helpers used everywhere: empty-string tests, comparison, packing of data for the service.
    /// </summary>
    public static class Misc
    {
        /// <summary>
        /// True when the string is null or has no characters (it is not trimmed).
        /// </summary>
        public static bool IsStringEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// True when the value is null, DBNull or its text (ToString) is empty.
        /// </summary>
        public static bool IsStringEmpty(this object value)
        {
            return value == null || value is DBNull || string.IsNullOrEmpty(value.ToString());
        }

        /// <summary>
        /// Compares two strings ignoring case.
        /// </summary>
        public static bool IsStringsEqual(string first, string second)
        {
            return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The same for a value that holds text (a column's Tag): compared by its string form.
        /// </summary>
        public static bool IsStringsEqual(object first, string second)
        {
            return IsStringsEqual(first == null ? null : first.ToString(), second);
        }

        /// <summary>
        /// Packs data for the service: ObjectSerializer (XML) and then Zipper (GZip).
        /// UnPackData is the inverse.
        /// </summary>
        public static byte[] SerializeAndCompress(this object data)
        {
            return Zipper.Compress(ObjectSerializer.Serialize(data));
        }

        /// <summary>
        /// Unpacks data made by SerializeAndCompress.
        /// </summary>
        public static T UnPackData<T>(this byte[] packedData)
        {
            return Utils.UnPackData<T>(packedData);
        }

        /// <summary>
        /// MD5 hash of the file's contents, Base64-encoded.
        /// </summary>
        public static string GetHashFromFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            using (MD5 md5 = MD5.Create())
                return Convert.ToBase64String(md5.ComputeHash(stream));
        }
    }
}
