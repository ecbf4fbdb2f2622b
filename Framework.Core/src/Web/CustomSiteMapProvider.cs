/*
 * Supplies an ASP.NET site map built in code: a root node with two fixed children, built once
 * under a lock and kept in _root until Clear resets it.
 */
using System.Web;
using System.Web.UI.WebControls;

namespace Framework.Core.Web
{
   public class CustomSiteMapProvider:StaticSiteMapProvider
    {
        private SiteMapNode _root = null;
        
        //清除方法，其中的_root设置为null，并调用基类的Clear方法
        
        protected override void Clear()
        {
            _root = null;
            base.Clear();
        }
        //初始化SiteMap，通过Monitor方法对象锁定，创建根节点，添加节点
        
        public override SiteMapNode BuildSiteMap()
        {
            SiteMapNode node;
            lock (this)
            {
                // Checked inside the lock, so concurrent first calls build the tree only once.
                if (_root != null)
                    return _root;
                // Empties the base node tables before rebuilding, so AddNode meets no nodes from
                // an earlier build.
                Clear();
                _root = new SiteMapNode(this, "root", "url", "title");
                AddNode(_root, null);
                node = new SiteMapNode(this, "sub1", "suburl1", "subtitle1");
                AddNode(node, _root);
                node = new SiteMapNode(this, "sub2", "suburl2", "subtitle2");
                AddNode(node, _root);
             }
            return _root;
        }
        //GetRootNodeCore 根据不同的状态加载根节点
        
        protected override SiteMapNode GetRootNodeCore()
        {
            if(_root==null)
                BuildSiteMap();
            return _root;
        }
       
    }

}
