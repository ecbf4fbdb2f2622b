/*
 * Runs no server-side logic of its own; Page_Load is empty, so the page renders only what its
 * markup declares.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using Modulebiz = Common.Text.Check;
using Common.Text;
using Common.ControlOperation;
using LogicLayer;
using Common;
using HostControler;

public partial class MessageManage_MessageDefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
