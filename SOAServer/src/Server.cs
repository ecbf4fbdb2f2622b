using System.Web;

namespace SOAServer
{
  public class Server
  {
    private HttpRequest Request;
    private HttpResponse Response;
    private HttpServerUtility PageServer;
    public Server ()
    {
      Request = HttpContext.Current.Request;
      Response = HttpContext.Current.Response;
      PageServer = HttpContext.Current.Server;
      // Mono has no COM (GetTypeFromProgID and Server.CreateObject throw), so the type is named
      // directly and created as a managed object.
      System.Type ServerType = typeof (soaserver.SOAServ);
      soaserver.SOAServ ServeServ = (soaserver.SOAServ) System.Activator.CreateInstance(ServerType);
      ServeServ.PHPPath = PageServer.MapPath(Request.ServerVariables["SCRIPT_NAME"]);
      // Form.ToString gives the posted fields URL-encoded, so the component receives the raw form
      // string rather than parsed values.
      ServeServ.PHPInput = Request.Form.ToString ();
      
      if (ServeServ.PHPOutput != "")
      {
        Response.Clear ();
        Response.Write(ServeServ.PHPOutput);
        // End stops the rest of the page from executing, so only the script output is sent.
        Response.End();
      }
    }
    
    public void Connect()
    {}
  }
}
