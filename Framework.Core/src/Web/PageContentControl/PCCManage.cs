/*
 * Loads the page content configuration XML, whose path is the PCCConfig.xml.Path setting, into a
 * typed DSPcc cached on the DataBus, and applies it to pages. IsConfig finds the form config ID
 * for a URL, an optional template ID and a role; GetControlConfig gathers that form's control
 * rows; InitializePageControls hides or disables the matching controls. A control rule may name a
 * condition type as "type,assembly", loaded by reflection, whose Confirm result sets visibility or
 * enabled state instead of a fixed false. Loading works as in a singleton whose cache entry
 * carries a removal callback that reads the file again.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Framework.Core.Util;
using Framework.Core.Web.SystemBus;
using System.Data;

namespace Framework.Core.Web.PageContentControl
{
    /// <summary>
    /// 页面内容配置管理
    /// </summary>
    public class PCCManage
    {
        /// <summary>
        /// 页面内容配置的强类型DataSet
        /// </summary>
        public DSPcc PCCConfig
        {
            get
            {
                DataBus bus = DataBus.Instance;
                // On a miss the file is read again and put back on the bus before being returned.
                if (bus.IsExists(BusKey.PCC_Config))
                {
                    return bus.Get(BusKey.PCC_Config) as DSPcc;
                }
                else
                {
                    return this.ReadConfigToBus();
                }
            }
        }
        /// <summary>
        /// Built when the type is first used; the private constructor loads the file at that
        /// moment.
        /// </summary>
        static readonly PCCManage instance = new PCCManage();
        /// <summary>
        /// 获取页面内容配置单实例
        /// </summary>
        public static PCCManage Instance
        {
            get
            {
                return instance;
            }
        }
        private PCCManage()
        {
            //加入缓存
            ReadConfigToBus();

        }
        /// <summary>
        /// 读取配置文件并加入缓存总线
        /// </summary>
        private DSPcc ReadConfigToBus()
        {
            try
            {
                //数据文件的路径
                string strPath = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["PCCConfig.xml.Path"];
                // The XML is read into an untyped DataSet and merged in with
                // MissingSchemaAction.Ignore, so tables and columns outside the DSPcc schema are
                // dropped; an absent file leaves DSPcc empty.
                DSPcc pccConfig = new DSPcc();
                DataSet ds = new DataSet();
                //判断文件的存在
                if (System.IO.File.Exists(strPath))
                    //读取数据
                    ds.ReadXml(strPath);
                pccConfig.Merge(ds, false, MissingSchemaAction.Ignore);
                //加入缓存总线
                DataBus.Instance.Set(BusKey.PCC_Config,
                    pccConfig,
                    new CacheDependency(strPath),
                    new CacheItemRemovedCallback(RemovedCallback));

                return pccConfig;

            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 记录配置信息调用
        /// </summary>
        /// <param name="k"></param>
        /// <param name="v"></param>
        /// <param name="r"></param>
        private void RemovedCallback(string k, object v, CacheItemRemovedReason r)
        {
            // Reads and caches the file again when the bus drops the entry; the arguments are not
            // used.
            ReadConfigToBus();
        }
        /// <summary>
        /// 是否存在配置
        /// </summary>
        /// <param name="formUrl"></param>
        /// <param name="roleID"></param>
        /// <param name="fConfigID"></param>
        /// <returns></returns>
        public bool IsConfig(URLContent formUrl, string roleID, out int fConfigID)
        {
            // TmpID narrows the match only when the URL carries it; without it any row for that
            // form URL can match.
            string tmpID = formUrl.GetParameterValue("TmpID");
            string expression = "FormURL = '" + formUrl.NoParameterURL + "'";
            if (!string.IsNullOrEmpty(tmpID))
            {
                // Single quotes are doubled so the value stays one filter literal, for example a'b
                // becomes 'a''b'.
                expression += " and TmpID = '" + tmpID.Replace("'", "''") + "'";
            }
            DataRow[] drs = this.PCCConfig.FormConfig.Select(expression);
            if (drs.Length > 0)
            {
                // Takes the ID of the first matching form row; int.Parse throws if that value is
                // not an integer.
                fConfigID = int.Parse(drs[0][this.PCCConfig.FormConfig.FConfigIDColumn.ColumnName].ToString());
                // The form counts as configured only if this role has a RoleConfig row for the ID;
                // otherwise fConfigID is reset to -1 below even though a form row was found.
                DataRow[] drRoles = this.PCCConfig.RoleConfig.Select("FConfigID = " + fConfigID + " and RoleID = '" + roleID + "'");//查看这个页面是否能配置，
                if (drRoles.Length > 0)
                {
                    return true;
                }

            }
            // -1 in the out value means no configuration applies.
            fConfigID = -1;
            return false;

        }
        /// <summary>
        /// 获得配置控件
        /// </summary>
        /// <param name="fConfigID"></param>
        /// <returns></returns>
        public DSPcc.ControlConfigDataTable GetControlConfig(int fConfigID)
        {
            // Rows are copied with ImportRow into a new standalone table, so changes to the result
            // do not touch the cached DSPcc.
            DataRow[] rows = this.PCCConfig.ControlConfig.Select("FConfigID = " + fConfigID);
            DSPcc.ControlConfigDataTable cc = new DSPcc.ControlConfigDataTable();
            foreach (DataRow row in rows)
                cc.ImportRow(row);
            return cc;
        }
        /// <summary>
        /// 通过配置初始化页面控件
        /// </summary>
        /// <param name="page"></param>
        /// <param name="pageURL"></param>
        /// <param name="fConfigID"></param>
        public void InitializePageControls(Page page, string pageURL, int fConfigID)
        {
            // A null page or empty URL returns without changing anything.
            if (page == null || string.IsNullOrEmpty(pageURL))
                return;
            DSPcc.ControlConfigDataTable cConfig = this.GetControlConfig(fConfigID);
            string controlID;
            int right;
            string rightCondition;
            Control control;
            foreach (DSPcc.ControlConfigRow dr in cConfig.Rows)
            {
                controlID = dr.ControlID;
                right = dr.Right;
                rightCondition = dr.RightCondition;

                // Searches the whole tree from the page; if no control has this ID the rule is
                // skipped.
                control = this.FindControlRecursive(page, controlID);//找到页面控件
                if (control != null)
                {
                    // Rights other than Invisible and Unenable leave the control untouched.
                    if (right == (int)PCCOperRight.Invisible)
                    {
                        if (!string.IsNullOrEmpty(rightCondition))
                        {
                            // If the condition type cannot be loaded the control keeps its current
                            // visibility; only an empty condition forces it hidden.
                            IRightCondition firc = GetRightConditionInterface(rightCondition);
                            if (firc != null)
                            {
                                RightConditionArgs e = new RightConditionArgs(HttpRequestParser.Parse(pageURL));
                                // Confirm decides: true shows the control and false hides it; the
                                // args carry the parsed page URL.
                                control.Visible = firc.Confirm(e);
                            }
                        }
                        else
                        {
                            control.Visible = false;//控件不可见
                        }
                    }
                    else if (right == (int)PCCOperRight.Unenable)
                    {
                        if (!string.IsNullOrEmpty(rightCondition))
                        {
                            IRightCondition firc = GetRightConditionInterface(rightCondition);
                            if (firc != null)
                            {
                                RightConditionArgs e = new RightConditionArgs(HttpRequestParser.Parse(pageURL));
                                // The Confirm result becomes the enabled state, so false disables
                                // the control.
                                SetControlEnabled(control, firc.Confirm(e));
                            }
                        }
                        else
                        {
                            SetControlEnabled(control, false);//控件不可用
                        }
                    }

                }

            }
        }
        /// <summary>
        /// A WebControl uses Enabled and an HtmlControl uses the inverted Disabled; any other
        /// control type is left as it is.
        /// </summary>
        private void SetControlEnabled(Control control, bool enabled)
        {
            WebControl wc = control as WebControl;
            if (wc != null)
            {
                wc.Enabled = enabled;
                return;
            }
            HtmlControl hc = control as HtmlControl;
            if (hc != null)
            {
                hc.Disabled = !enabled;
            }
        }
        /// <summary>
        /// 采用递归算法查找控件
        /// </summary>
        /// <param name="root"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private Control FindControlRecursive(Control root, string id)
        {
            // The root itself is compared first, and the search is depth-first, returning the
            // first control whose ID matches.
            if (root.ID == id)
            {
                return root;
            }
            foreach (Control c in root.Controls)
            {
                Control t = FindControlRecursive(c, id);
                if (t != null)
                {
                    return t;
                }
            }
            return null;
        }
        /// <summary>
        /// 获得权限条件处理接口
        /// </summary>
        /// <param name="strAssemblyAndTypeName"></param>
        /// <returns></returns>
        private IRightCondition GetRightConditionInterface(string strAssemblyAndTypeName)
        {
            if (strAssemblyAndTypeName == null)
                return null;
            // Expects the type name and then the assembly name without extension: "Ns.Cond,MyLib"
            // passes MyLib.dll to GetAssembly and creates Ns.Cond; parts are not trimmed and
            // entries after the second are ignored.
            string[] strArrayInfo = strAssemblyAndTypeName.Split(',');
            if (strArrayInfo == null || strArrayInfo.Length < 2)
                return null;
            System.Reflection.Assembly ass = Framework.Core.Util.Assembly.GetAssembly(strArrayInfo[1] + ".dll");
            if (ass == null)
                return null;
            // CreateInstance uses the public parameterless constructor; a type that does not
            // implement IRightCondition yields null through the as cast.
            IRightCondition firc = ass.CreateInstance(strArrayInfo[0]) as IRightCondition;
            return firc;
        }
    }
}
