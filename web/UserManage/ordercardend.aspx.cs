/*
 * Looks up the recharge card named by the "id" query value. It exposes the card's Amount as
 * totalprice and Amount times the site score rate as totalprice2; both stay 0 when there is no id
 * or no card.
 */
using System;
using Common.Text;
using LogicLayer.BLL;
using HostControler;
using LogicLayer.Model;

public partial class ordercardend : System.Web.UI.Page
{


    protected int total = 0;
    protected double totalprice = 0;
    protected double totalprice2 = 0;
    protected int id = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            // A non-numeric id makes int.Parse throw.
            id = int.Parse(Request["id"].Trim());
            RechargeCardInfo card = HostControler.BaseDalControl.GetObjectByPK<RechargeCardInfo>(id);
            if (card != null)
            {
                totalprice = card.Amount;
                totalprice2 = card.Amount * Global.WebSite_ScoreRate();
            }
        }  
    }  
}
