/*
 * Page with an empty Page_Load. It declares the protected fields total and totalprice, which
 * nothing in this code assigns.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using Common;
using Common.Text;

using HostControler;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;


using Common.Log;
using Common.DataOperation;

public partial class orderoutend : System.Web.UI.Page
{
    protected int total;
    protected double totalprice;

    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
