// Stand-in for Brettle NeatUpload's InputFile: a file field whose posted file is taken from the
// HTTP request and saved where the caller asks.
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Brettle.Web.NeatUpload
{
    public enum MoveToOptions
    {
        Overwrite
    }

    public class InputFile : WebControl
    {
        public InputFile() : base(HtmlTextWriterTag.Input) { }

        HttpPostedFile PostedFile
        {
            get
            {
                HttpContext context = HttpContext.Current;
                if (context == null) return null;
                HttpPostedFile file = context.Request.Files[UniqueID];
                return file != null && file.FileName.Length > 0 ? file : null;
            }
        }

        public bool HasFile
        {
            get { return PostedFile != null; }
        }

        /// <summary>File name without the client's folder.</summary>
        public string FileName
        {
            get { return PostedFile == null ? null : Path.GetFileName(PostedFile.FileName); }
        }

        public long ContentLength
        {
            get { return PostedFile == null ? 0 : PostedFile.ContentLength; }
        }

        /// <summary>
        /// The options argument is ignored, and the file is saved with ASP.NET's SaveAs.
        /// NeatUpload's own MoveTo moves the file that its upload module has already stored.
        /// </summary>
        public void MoveTo(string path, MoveToOptions options)
        {
            PostedFile.SaveAs(path);
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            base.AddAttributesToRender(writer);
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            if (Page != null && Page.Form != null)
                Page.Form.Enctype = "multipart/form-data";
            base.OnPreRender(e);
        }
    }
}
