/*
 * Builds a quick-login authorization request from partner, charset, service names and a return
 * page, then writes the HTML form that Submit0.BuildRequest produces into the response.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Com.Alipay;

public partial class _AlipayDefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string service = "user.auth.quick.login";
        string return_url = Global.UrlRoot() + "oauth/Alipayreturn_url.aspx";
        // Both stay empty but are still sent as parameters.
        string anti_phishing_key = "";
        string exter_invoke_ip = "";

        // The sorted dictionary hands the parameters to the builder in key order.
        SortedDictionary<string, string> sParaTemp = new SortedDictionary<string, string>();

        //基本参数
        sParaTemp.Add("partner", Config0.Partner);
        sParaTemp.Add("_input_charset", Config0.Input_charset.ToLower());
        sParaTemp.Add("service", "alipay.auth.authorize");
        sParaTemp.Add("target_service", service);
        sParaTemp.Add("return_url", return_url);
        sParaTemp.Add("anti_phishing_key", anti_phishing_key);
        sParaTemp.Add("exter_invoke_ip", exter_invoke_ip);

        string sHtmlText = Submit0.BuildRequest(sParaTemp, "get", "确认");
        Response.Write(sHtmlText);
    }
}
