/*
 * Holds a title, a date string and a details string.
 */
namespace PelneNo
{
    public class ExcelPrintParams
    {
        public string title { get; set; }
        public string dateStr { get; set; }
        public string detailsStr { get; set; }
    }
}
