/*
 * Checks MSMenu on a small menu built by Menu: File with an Open subitem bound to Ctrl+O, then
 * Help. One test renders the menu and looks for the two group ids, the labels and the access-key
 * script. The other raises a postback with an item id and captures the label that MenuItemClick
 * reports.
 */
using System.IO;
using System.Web.UI;
using ValvoNix.Web.UI.WebControls;
using Xunit;

namespace Tests.Office
{
    public class ValvoNixTests
    {
        private static MSMenu Menu(Page page)
        {
            MSMenu menu = new MSMenu { ID = "m" };
            // Each test passes a fresh Page, so no two menus share one.
            page.Controls.Add(menu);
            MenuItem file = new MenuItem { ID = "file", Label = "File" };
            file.SubItems.Add(new MenuItem { ID = "open", Label = "Open", KeyboardShortCut = "Ctrl+O" });
            menu.Items.Add(file);
            menu.Items.Add(new MenuItem { ID = "help", Label = "Help" });
            return menu;
        }

        [Fact]
        public void MSMenuRendersItsBarItsDropDownGroupAndShortcuts()
        {
            MSMenu menu = Menu(new Page());
            StringWriter html = new StringWriter();
            menu.RenderControl(new HtmlTextWriter(html));
            string text = html.ToString();

            // File and Help give groups 0 and 1 in the rendered ids.
            Assert.Contains("ID=\"m_Group_0\"", text);
            Assert.Contains("ID=\"m_Group_1\"", text);
            Assert.Contains(">File<", text);
            Assert.Contains(">Open<", text);
            // 79 is the character code of O in Ctrl+O.
            Assert.Contains("m_accessKeys.concat([[79,false,true,false,", text);
        }

        [Fact]
        public void PostBackOfAnItemIdRaisesMenuItemClickWithThatItem()
        {
            MSMenu menu = Menu(new Page());
            string clicked = null;
            menu.MenuItemClick += (sender, e) => clicked = e.EventItem.Label;

            ((IPostBackEventHandler)menu).RaisePostBackEvent("open");

            Assert.Equal("Open", clicked);
        }
    }
}
