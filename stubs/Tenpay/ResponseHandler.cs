// Stand-in for the Tenpay SDK's ResponseHandler and PayResponseHandler: reads the parameters of
// Tenpay's return. Checking the return's signature with Tenpay is out of reach here, so every return
// is answered as not signed by Tenpay (not paid).
using System.Web;

namespace tenpay
{
    public class ResponseHandler
    {
        protected readonly HttpContext httpContext;
        string key = "";

        public ResponseHandler(HttpContext httpContext)
        {
            this.httpContext = httpContext;
        }

        public void setKey(string key)
        {
            this.key = key;
        }

        public string getParameter(string name)
        {
            return httpContext.Request.Params[name] ?? "";
        }

        public bool isTenpaySign()
        {
            return false;
        }

        /// <summary>告诉财付通处理结果并跳转到 url</summary>
        public void doShow(string url)
        {
            httpContext.Response.Write("<html><head><meta name=\"TENCENT_ONLINE_PAYMENT\" content=\"China TENCENT\">"
                + "<script language=\"javascript\">window.location.href='" + url + "';</script></head><body></body></html>");
        }
    }

    public class PayResponseHandler : ResponseHandler
    {
        public PayResponseHandler(HttpContext httpContext) : base(httpContext)
        {
        }
    }
}
