using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;

namespace Dalrizo.WebControls
{
	/// <summary>
	/// Called to build one table cell for a data row and column with the given alignment.
	/// </summary>
	public delegate TableCell TableCellCreateDelegate(TableRow tableRow,DataRow dataRow,DataColumn dataColumn,HorizontalAlign cellAlign);

	/// <summary>
	/// Handler signature for command events raised with BmTableCmdEventArgs.
	/// </summary>
	public delegate void BmTableCmdEventHandler(object sender,BmTableCmdEventArgs e);
}
