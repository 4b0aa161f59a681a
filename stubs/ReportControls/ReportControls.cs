// Stand-in for Allabex.Reports.ReportControls, the report-settings controls of an outside
// assembly that cannot be had. NewReportManager only keeps a reference to the controls that
// asked for a report, so the type is all it needs.
using System.Windows.Forms;

namespace Allabex.Reports
{
    /// <summary>The controls of a report's settings and variants (a user control).</summary>
    public class ReportControls : UserControl
    {
    }
}
