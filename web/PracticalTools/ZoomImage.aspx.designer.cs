public partial class PracticalTools_ZoomImage
{
    protected System.Web.UI.WebControls.Image ImageDrag;
    protected System.Web.UI.WebControls.Image ImageIcon;
    protected System.Web.UI.WebControls.TextBox txt_width;
    protected System.Web.UI.WebControls.TextBox txt_height;
    protected System.Web.UI.WebControls.TextBox txt_top;
    protected System.Web.UI.WebControls.TextBox txt_left;
    protected System.Web.UI.WebControls.TextBox txt_DropWidth;
    protected System.Web.UI.WebControls.TextBox txt_DropHeight;
    protected System.Web.UI.WebControls.Image imgphoto;
    protected System.Web.UI.WebControls.FileUpload fuPhoto;
}
