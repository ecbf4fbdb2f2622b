/*
 * Shows ad columns grouped by ad type: a radio list of types picks which columns are listed, one
 * page at a time. The chosen type is kept in BL_AD.SessionADType. Page_Load must therefore run
 * GetAdTypeList, which can seed it with the first type, before LoadContent reads it. Changing the
 * radio choice replaces the stored type and reloads.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Data.SqlClient;

public partial class SystemManage_ADTypeList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            GetAdTypeList();
            LoadContent();
        }
    }


    /// <summary>
    /// 装载内容
    /// </summary>
    private void LoadContent()
    {
        string typeid = Convert.ToString(BL_AD.SessionADType.AdTypeID);
        if (string.IsNullOrEmpty(typeid))
        {
            typeid = "0";
        }
        IList<EU_AdColumnInfo> Collist = new List<EU_AdColumnInfo>();
        // Loads all columns whose Ad_TypeID equals the current type, with no row limit or order.
        // The list is then sliced to the current page, after RecordCount is set.
        Collist = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.EU_AdColumnInfo>(new LogicLayer.Model.EU_AdColumnInfo(),
                                     int.MaxValue,
                                     "Ad_TypeID='" + typeid + "'",
                                     "");
        AspNetPager1.RecordCount = Collist.Count;
        Collist = Common.DataOperation.ListDef.GetPartOfList<LogicLayer.Model.EU_AdColumnInfo>(Collist, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        RptView.DataSource = Collist;
        RptView.DataBind();
    }

    private void GetAdTypeList()
    {
        IList<EU_AdTypeInfo> tlist = new List<EU_AdTypeInfo>();
        tlist = HostControler.BaseDalControl.GetListByFlagOrder<EU_AdTypeInfo>(new EU_AdTypeInfo(), 0, null);

        EU_AdTypeInfo typemodel = BL_AD.SessionADType;
        // When no type is stored, or its ID is 0, the first listed type becomes the current one.
        // With an empty list nothing is stored and the radio list stays unbound.
        if (typemodel == null || typemodel.AdTypeID == 0)
        {
            if (tlist != null && tlist.Count > 0)
            {
                typemodel = tlist[0];
                BL_AD.SessionADType = typemodel;
            }
        }
        if (tlist != null && tlist.Count > 0)
        {
            rblADType.DataSource = tlist;
            rblADType.DataTextField = "AdTypeName";
            rblADType.DataValueField = "AdTypeID";
            rblADType.DataBind();
            rblADType.SelectedValue = typemodel.AdTypeID.ToString();

        }
    }
    protected void rblADType_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Builds a fresh model from the selected item with Flag 0 instead of reloading the type.
        EU_AdTypeInfo typemodel = new EU_AdTypeInfo();
        typemodel.AdTypeID = Convert.ToInt32(rblADType.SelectedValue);
        typemodel.AdTypeName = Convert.ToString(rblADType.SelectedItem.Text);
        typemodel.Flag = 0;
        BL_AD.SessionADType = typemodel;
        LoadContent();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadContent();
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // The new column page receives the selected type ID.
        Response.Redirect("ADTypeAdd.aspx?typeid=" + rblADType.SelectedValue);
    }

    protected static string GetEnryID(object obj)
    {
        return Common.Text.ShareUrl.IDEncryTo(Convert.ToString(obj));
    }
}
