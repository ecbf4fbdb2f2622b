/*
 * Lists the languages BmPagePicker uses for its captions; SimplyChinese is the default.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.ComponentModel.Design;

namespace Dalrizo.WebControls
{
    public enum Language
    {
        SimplyChinese,
        TraditionalChinese,
        English
    }
}
