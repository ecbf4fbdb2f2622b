/*
 * Defines menu entries that form a tree under a ToolBar, plus the typed collection that holds each
 * level of that tree. Adding an item through a collection calls the owner's SetMenuItemToolBar,
 * which sets the item's Parent and passes the owner's pToolBar down the new subtree.
 * SetKeyboardShortCut parses an item's KeyboardShortCut text and appends one array entry to
 * pToolBar.sb, so it needs pToolBar to be set first. The collection also checks each stored
 * object's runtime type through the CollectionBase hooks.
 */
namespace ValvoNix.Web.UI.WebControls {
    using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web.UI.HtmlControls;

    /// <summary>
    /// Summary description for MenuItem.
    /// </summary>
    [ParseChildren(true, "SubItems")]
    public sealed class MenuItem {
        /// <summary>
        /// Constructor
        /// </summary>
        public MenuItem() {
			// This goes through the property setter, so the field holds an empty string rather
			// than null. That lets the LeftIconOver getter fall back to LeftIcon.
			this.LeftIconOver=string.Empty;
			this._toolTip=string.Empty;
            this._keyboardShortCut = string.Empty;
            this._visable = true;
            this._disable = false;
            // The collection is owned by this item, so adding to SubItems routes each child
            // through this item's SetMenuItemToolBar.
            this._menuItemCollection = new MenuItemCollection(this);
        }
        // Private field
        private string _id = string.Empty;
        private string _label = string.Empty;
        private string _leftIcon = string.Empty;
        private string _leftIconOver;
        private string _url = string.Empty;
        private MenuItemCollection _menuItemCollection;
        private string _toolTip;
        private string _keyboardShortCut;
        private bool _visable;
        private bool _disable;
        private MenuItem _menuItem;
        /// <summary>
        /// This is never set inside this class except by propagation from a parent. Until then it
        /// is null, and SetKeyboardShortCut cannot append.
        /// </summary>
        internal ToolBar pToolBar;
        /// <summary>
        /// Get Key 返回键的对应键码。如果传进来的是键盘上键则返回该回键处理类型
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private int GetKey(string key) {
            // Callers must pass a non-empty string, since key[0] throws on empty.
            // SetKeyboardShortCut only calls this with two or more characters.
            bool IsSuccess = key[0] == 'F';
            if(!IsSuccess) {
                //否则返回错误
                return -1;
            }
            else {
                key = key.Substring(1);
                int i = -1;
                try {
                    // A non-numeric tail such as "FX" makes Convert throw, and the catch turns
                    // that into -1.
                    i = Convert.ToInt32(key);
                }
                catch {
                    i = -1;
                }
                IsSuccess = !(1 > i || i > 12);
                if(!IsSuccess) {
                    return -1;
                }
                // Only F1 to F12 reach here. For example "F5" gives 5 + 111 = 116, while "F13" or
                // "F0" return -1 above.
                return i+111;
            }
        }

        /// <summary>
        /// Removes every occurrence of str, not just the first, and reports whether any was found.
        /// Modifiers are therefore detected wherever they sit in the text.
        /// </summary>
        private bool ReplaceString(string str,ref string handleString) {
            if(handleString.IndexOf(str)>=0) {
                handleString = handleString.Replace(str,"");
                return true;
            }
            else {
                return false;
            }
        }

        internal void SetKeyboardShortCut(string appendString) {
            //如果是在子菜单里或是灰色的菜单，或菜单为横线就过滤
            bool IsSuccess = !(!HasItems && !Disable && Label!= "-") || KeyboardShortCut == string.Empty;
            if(!IsSuccess) {
                // Spaces are removed and the text is uppercased, so "ctrl + shift + c" and
                // "Ctrl+Shift+C" both become "CTRL+SHIFT+C".
                string scut = KeyboardShortCut.Replace(" ", "").ToUpper();
                IsSuccess = scut != "";
                if(IsSuccess) { //如果快捷键不为空
                    // Modifiers are stripped in a fixed order. What is left is the key itself:
                    // "CTRL+SHIFT+C" becomes "C" with ctrl and shift true.
                    bool alt = ReplaceString("ALT+", ref scut);
                    bool ctrl = ReplaceString("CTRL+", ref scut);
                    bool shift = ReplaceString("SHIFT+", ref scut);
                    int ShortCutKey = -1;

                    // An empty remainder means only modifiers were given. A single character uses
                    // its character code, so 'C' gives 67 (letters were already uppercased).
                    // Longer text must be an F-key.
                    switch(scut.Length) {
                        case 0: //如果快捷键只有 Alt,Ctrl,Shift 键的情况则忽略
                            return;
                        case 1: //当硬键盘只有一个键
                            ShortCutKey = Convert.ToInt32(scut[0]); //所取快捷键
                            break;
                        default:
                            // Names such as "ESC" fail GetKey's 'F' test and yield -1, so nothing
                            // is appended for them.
                            ShortCutKey = GetKey(scut);
                            break;
                    }
                    //如果是有效键码
                    IsSuccess = ShortCutKey != -1;
                    if(IsSuccess) {
                        //加入菜单的快捷方式结构定义
                        pToolBar.sb.Append("[");
                        pToolBar.sb.Append(ShortCutKey.ToString());
                        pToolBar.sb.Append(",");
                        pToolBar.sb.Append(alt ? "true" : "false");
                        pToolBar.sb.Append(",");
                        pToolBar.sb.Append(ctrl ? "true" : "false");
                        pToolBar.sb.Append(",");
                        pToolBar.sb.Append(shift ? "true" : "false");
                        pToolBar.sb.Append(",");
                        pToolBar.sb.Append("'"+appendString+"'");
                        pToolBar.sb.Append("]");
                        pToolBar.sb.Append(",");
                    }
                }
            }
            return;
        }

        internal void SetMenuItemToolBar(MenuItem pMenuItem) {
            //设置从属
            pMenuItem.Parent = this;

            // Parent is set unconditionally above. The toolbar is copied only when this item has
            // one and the child does not yet. A child that already has a toolbar keeps it, and its
            // subtree is not revisited.
            bool IsSuccess = pToolBar != null && pMenuItem.pToolBar == null;
            if(IsSuccess) {
                pMenuItem.pToolBar = pToolBar;
                foreach (MenuItem obj in pMenuItem.SubItems) {
                    // Recursing from the child sets Parent on each grandchild again and pushes the
                    // toolbar down the whole subtree. Items built before they had a toolbar get it
                    // once their root is attached.
                    pMenuItem.SetMenuItemToolBar(obj);
                }
            }
        }

        /// <summary>
        /// Have sub menu
        /// </summary>
        [Browsable(false)]
        internal bool HasItems {
            get {
                // SetKeyboardShortCut uses this to skip items that open a submenu.
                return this.SubItems.Count>0;
            }
        }

        #region attribute
        /// <summary>
        /// 是否禁止使用
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Description("设置菜单项是否被禁用")]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("False")]
        public bool Disable {
            get {
                return _disable;
            }
            set {
                _disable = value;
            }
        }
        /// <summary>
        /// Set/Get ID of the element
        /// </summary>
        [System.ComponentModel.MergableProperty(false)]
        [System.ComponentModel.Description("此菜单项的编辑名称，不能为空")]
        [System.ComponentModel.ParenthesizePropertyName(true)]
        public string ID {
            get {
                return this._id;
            }
            set {
                this._id = value;
            }
        }
        /// <summary>
        /// 菜单的快捷键,如：Shift+Ctrl+C、Alt+Ctrl+C	、Alt+Shift+C、Alt+Ctrl+Shift+C、Alt+F1-Alt+F12、Ctrl+F1-Ctrl+F12、Shift+F1-Shift+F12、Alt+Ctrl+Shift+F1-Alt+Ctrl+Shift+F12、Ctrl+Shift+Alt+F1-Ctrl+Shift+Alt+F12、0-9、a-z（暂不支持0-9 与  a-z之间的所有硬键盘字符"）
        /// </summary>
        public string KeyboardShortCut {
            get {
                return this._keyboardShortCut;
            }
            set {
                this._keyboardShortCut = value;
            }
        }
        /// <summary>
        /// 设置菜单的左边图标
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("设置菜单的左边图标")]
        public string LeftIcon {
            get {
                return this._leftIcon;
            }
            set {
                this._leftIcon = value;
            }
        }
        /// <summary>
        /// 菜单的左边鼠标停放状态图标
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("设置当鼠标停悬时所显示的菜单左边图标")]
        public string LeftIconOver {
            get {
                // The constructor sets this to an empty string, which falls back to LeftIcon.
                // Assigning null later makes the getter return null instead of the fallback.
                if(_leftIconOver!=string.Empty) {
                    return this._leftIconOver;
                }
                else {
                    return this._leftIcon;
                }
            }
            set {
                this._leftIconOver = value;
            }
        }
        /// <summary>
        /// Label attribute for menu item
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("TEXT")]
        [System.ComponentModel.Description("设置显示文字，如果值为（-）表示分隔线项")]
        public string Label {
            get {
                return this._label;
            }
            set {
                this._label = value;
            }
        }
        /// <summary>
        /// set/get 父工具条中所对应的菜单
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public MenuItem Parent {
            get {
                return _menuItem;
            }
            set {
                // Parent is also overwritten by SetMenuItemToolBar whenever the item is added to
                // or inserted into a MenuItem-owned collection.
                _menuItem = value;
            }
        }
        /// <summary>
        /// Sub-Items
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("设置当前菜单项下的子菜单")]
        public MenuItemCollection SubItems {
            get {
                return this._menuItemCollection;
            }
        }
        /// <summary>
        /// 菜单的提示
        /// </summary>
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("设置菜单的提示")]
        public string ToolTip {
            get {
                return _toolTip;
            }
            set {
                _toolTip = value;
            }
        }
        /// <summary>
        /// Point to URL
        /// </summary>
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("设置点击菜单时所转跳到的网址（或ＪＳ脚本），如果点击后需触发服务器端事件请保持此项为空值")]
        [System.ComponentModel.DefaultValue("")]
        public string Url {
            get {
                return this._url;
            }
            set {
                this._url = value;
            }
        }
        /// <summary>
        /// set/get 菜单的显示、隐藏
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("设置菜单的显示、隐藏")]
        [System.ComponentModel.DefaultValue("True")]
        public bool Visable {
            get {
                return _visable;
            }
            set {
                _visable = value;
            }
        }
        #endregion

    }

    /// <summary>
    /// 菜单集合
    /// </summary>
    [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
    public sealed class MenuItemCollection : System.Collections.CollectionBase {
        /// <summary>
        /// Only a MenuItem or a ToolBar owner is accepted by Add and Insert. Any other owner throws
        /// there, not at construction.
        /// </summary>
        private object Owner;
        public MenuItemCollection(object pParent) {
            Owner = pParent;
        }

        /// <summary>
        /// The item is linked to the owner before it is stored. A null value throws inside
        /// SetMenuItemToolBar when Parent is set, so it is never stored.
        /// </summary>
        public int Add(MenuItem value) {
            bool IsSuccess = this.Owner is MenuItem;
            if(IsSuccess) {
                ((MenuItem)this.Owner).SetMenuItemToolBar(value);
            }
            else {
                IsSuccess = this.Owner is ToolBar;
                if(!IsSuccess) {
                    throw new System.Exception("Only MenuItem and ToolBar instances allowed for MenuItemCollection._Parent.");
                }
                ((ToolBar)this.Owner).SetMenuItemToolBar(value);
            }

            // List.Add runs OnValidate and OnInsert before storing and returns the new index.
            return List.Add(value);
        }

        public bool Contains(MenuItem value) {
            return List.Contains(value);
        }

        public int IndexOf(MenuItem value) {
            return List.IndexOf(value);
        }

        /// <summary>
        /// This mirrors Add's owner handling. Linking happens first, then the item is placed at
        /// index.
        /// </summary>
        public void Insert(int index, MenuItem value) {
            bool IsSuccess = this.Owner is MenuItem;
            if(IsSuccess) {
                ((MenuItem)this.Owner).SetMenuItemToolBar(value);
                List.Insert(index, value);
            }
            else {
                IsSuccess = this.Owner is ToolBar;
                if(IsSuccess) {
                    ((ToolBar)this.Owner).SetMenuItemToolBar(value);
                    List.Insert(index, value);
                    return;
                }
                throw new System.Exception("Only MenuItem and ToolBar instances allowed for MenuItemCollection._Parent.");
            }
        }

        /// <summary>
        /// This compares the exact runtime type with the type found by name. Because MenuItem is
        /// sealed, any MenuItem passes.
        /// </summary>
        protected override void OnInsert(int index, Object value) {
            if(!(value.GetType() == System.Type.GetType("ValvoNix.Web.UI.WebControls.MenuItem"))) {
                throw new System.ArgumentException("Insert Object Type Must Be [MenuItem]");
            }
        }

        /// <summary>
        /// Removal applies the same exact-type test, so only stored MenuItem objects can be
        /// removed.
        /// </summary>
        protected override void OnRemove(int index, Object value) {
            if(!(value.GetType() == System.Type.GetType("ValvoNix.Web.UI.WebControls.MenuItem"))) {
                throw new System.ArgumentException("Remove Object Type Must Be [MenuItem]");
            }
        }

        protected override void OnSet(int index, Object oldValue, Object newValue) {
            // This checks only the incoming value. The outgoing value is not examined.
            if(!(newValue.GetType() == System.Type.GetType("ValvoNix.Web.UI.WebControls.MenuItem"))) {
                throw new System.ArgumentException("Object Type Must Be [MenuItem]");
            }
        }

        protected override void OnValidate(Object value) {
            if(!(value.GetType() == System.Type.GetType("ValvoNix.Web.UI.WebControls.MenuItem"))) {
                // Because this override replaces the base check, a null value fails with a
                // NullReferenceException from GetType, not an ArgumentNullException.
                throw new System.ArgumentException("Object Type Must Be [MenuItem]");
            }
        }

        public void Remove(MenuItem value) {
            // Removing does not clear the item's Parent or pToolBar.
            List.Remove(value);
        }

        public MenuItem this[int index] {
            get {
                return ((MenuItem)List[index]);
            }
            set {
                // Assigning by index goes through OnValidate and OnSet but not SetMenuItemToolBar,
                // so the new item does not get Parent or pToolBar from this owner.
                List[index] = value;
            }
        }

    }
}
