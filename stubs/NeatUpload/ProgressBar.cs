// Stand-in for Brettle NeatUpload's ProgressBar: the page only declares it; it shows nothing.
using System.Web.UI;

namespace Brettle.Web.NeatUpload
{
    public class ProgressBar : Control
    {
    }
}
