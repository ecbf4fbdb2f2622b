// Stand-in for the TreeView of Microsoft.Web.UI.WebControls (the old Internet Explorer web
// controls), with only what Web.SendFile calls: nodes with an ID, a text and a link, nested to any
// depth. It renders the tree as nested HTML lists of links.
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Web.UI.WebControls
{
    public class TreeNodeCollection : List<TreeNode>
    {
    }

    public class TreeNode
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public string ID { get; set; }

        public string Text { get; set; }

        public string NavigateUrl { get; set; }

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        internal void Render(HtmlTextWriter writer)
        {
            writer.Write("<li");
            if (!string.IsNullOrEmpty(ID))
            {
                writer.WriteAttribute("id", ID, true);
            }
            writer.Write(">");
            if (string.IsNullOrEmpty(NavigateUrl))
            {
                writer.Write(HttpUtility.HtmlEncode(Text));
            }
            else
            {
                writer.Write("<a");
                writer.WriteAttribute("href", NavigateUrl, true);
                writer.Write(">" + HttpUtility.HtmlEncode(Text) + "</a>");
            }
            TreeView.RenderNodes(nodes, writer);
            writer.Write("</li>");
        }
    }

    public class TreeView : WebControl
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            RenderNodes(nodes, writer);
        }

        internal static void RenderNodes(TreeNodeCollection nodes, HtmlTextWriter writer)
        {
            if (nodes.Count == 0)
            {
                return;
            }
            writer.Write("<ul>");
            foreach (TreeNode node in nodes)
            {
                node.Render(writer);
            }
            writer.Write("</ul>");
        }
    }
}
