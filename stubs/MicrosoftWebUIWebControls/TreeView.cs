// Stand-in for the TreeView of Microsoft.Web.UI.WebControls (the old Internet Explorer web
// controls), with only what Web.SendFile calls: nodes with an ID, a text and a link, nested to any
// depth.
using System.Collections.Generic;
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
    }

    public class TreeView : WebControl
    {
        private readonly TreeNodeCollection nodes = new TreeNodeCollection();

        public TreeNodeCollection Nodes
        {
            get { return nodes; }
        }
    }
}
