namespace LogicLayer.BLL
{
    /// <summary>
    /// 常用枚举值的显示文字
    /// </summary>
    public class EnumCommon
    {
        /// <summary>
        /// 性别：0 保密，1 男，2 女
        /// </summary>
        public static string GetSex(int sex)
        {
            switch (sex)
            {
                case 1:
                    return "男";
                case 2:
                    return "女";
                default:
                    return "保密";
            }
        }
    }
}
