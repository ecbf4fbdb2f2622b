/*
 * Backs an order completion page; Page_Load does nothing, so total and totalprice stay zero.
 */
using System;

public partial class orderend : System.Web.UI.Page
{
    protected int total = 0;
    protected double totalprice = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
