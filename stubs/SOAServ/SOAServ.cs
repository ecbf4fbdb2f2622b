// Stand-in for the SOA Office server component (COM ProgID "soaserver.SOAServ") that
// SOAServer.Server creates. Only the members Server calls: it keeps the page path and the posted
// form, and has no output of its own, so the page goes on as usual.
namespace soaserver
{
    public class SOAServ
    {
        public string PHPPath { get; set; }

        public string PHPInput { get; set; }

        public string PHPOutput
        {
            get { return ""; }
        }
    }
}
