/*
 * Public enumerations for control options: border style, main style, menu bar layout and work
 * mode. Each has explicit integer values starting at 0.
 */
namespace SOAOfficeX
{
	public enum soaBorderStyle
	{
		BorderNone = 0,
		BorderFlat = 1,
		Border3D = 2,
		Border3DThin = 3,
	}
    public enum soaMainStyle {
        UserCustom=0,
        VistaGreen=1,
        VistaBlue=2,
        Silver=3,
    }
    public enum soaMenubarStyle {
        Standard = 0,
        Horizontal1=1,
        Horizontal2=2,
        Vertical1=3,
        Vertical2=4,
        Center1=5,
    }
    /// <summary>
    /// Members are grouped by name prefix: doc 0 to 4, xls 5 to 7 and ppt 8 to 9.
    /// </summary>
    public enum soaWorkMode
	{
		docUseRevision = 0,
		docAdmin = 1,
		docNoRevision = 2,
		docReadOnly = 3,
		docHandDrawOnly = 4,
		xlsEditing = 5,
		xlsReadOnly=6,
		xlsDefineDataTable=7,
		pptEditing = 8,
		pptReadOnly = 9,
	}
}
