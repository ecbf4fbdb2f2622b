/*
 * Holds one node of a menu tree: its id, display title, link, value and parent id, plus a list of
 * child nodes. It is marked serializable, so a whole tree can be serialized together.
 */
using System;
using System.Collections.Generic;

namespace GARVAVEL.Common.SystemMenu
{
    [Serializable]
    public class MenuModel
    {
        private string id;

        private string title;

        private string href;

        private string value;

        /// <summary>
        /// Links a node to its parent by id, alongside the Childs list; nothing here keeps the two
        /// consistent.
        /// </summary>
        private string parentId;
        
        /// <summary>
        /// Starts as an empty list, so Childs is non-null on a new node; the Childs setter can
        /// replace it, even with null.
        /// </summary>
        private IList<MenuModel> lstMenuModel = new List<MenuModel>();

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Href
        {
            get { return href; }
            set { href = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string ParentId {
            get { return parentId; }
            set { parentId = value; }
        }

        public IList<MenuModel> Childs {
            get { return lstMenuModel; }
            set { lstMenuModel = value; }
        }


    }
}
