/*
 * Holds a version string split into integer parts and orders two versions part by part with the >
 * and < operators, counting a missing part as 0. Both operators go through Compare, so "1.2" and
 * "1.2.0" are equal and neither operator returns true for them.
 */
using System;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// A version number such as 1.2.3.4, compared part by part (missing parts count as 0).
    /// </summary>
    public class VersionData
    {
        private readonly string m_version;
        private readonly int[] m_parts;

        public VersionData(string version, char separator)
        {
            // Kept exactly as given, untrimmed, for ToString.
            m_version = version;
            string[] parts = version.Split(separator);
            m_parts = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                m_parts[i] = int.Parse(parts[i].Trim());
        }

        private static int Compare(VersionData first, VersionData second)
        {
            int count = Math.Max(first.m_parts.Length, second.m_parts.Length);
            for (int i = 0; i < count; i++)
            {
                // Parts compare as numbers, not text, so "1.10" is greater than "1.9" because 10 >
                // 9.
                int a = i < first.m_parts.Length ? first.m_parts[i] : 0;
                int b = i < second.m_parts.Length ? second.m_parts[i] : 0;
                if (a != b)
                    return a.CompareTo(b);
            }
            return 0;
        }

        /// <summary>
        /// There is no == overload, so == between two VersionData objects compares references.
        /// </summary>
        public static bool operator >(VersionData first, VersionData second)
        {
            return Compare(first, second) > 0;
        }

        public static bool operator <(VersionData first, VersionData second)
        {
            return Compare(first, second) < 0;
        }

        public override string ToString()
        {
            return m_version;
        }
    }
}
