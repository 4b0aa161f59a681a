using System;
using System.Globalization;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Dates in the form the database and the saved settings use: yyyyMMdd
    /// (an unambiguous SQL Server date literal; DateManager falls back from the older yyyyddMM).
    /// </summary>
    public static class DateTimeConverter
    {
        private const string DB_DATE_FORMAT = "yyyyMMdd";

        public static string ConvertDBDate(DateTime date)
        {
            return date.ToString(DB_DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a date written by ConvertDBDate; throws FormatException for any other text.
        /// </summary>
        public static DateTime ConvertDT(string date)
        {
            return DateTime.ParseExact(date, DB_DATE_FORMAT, CultureInfo.InvariantCulture);
        }
    }
}
