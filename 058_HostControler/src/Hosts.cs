/*
 * Answers license questions with fixed results: CheckHost always throws, the login check always
 * returns false, and the version is always 0. GetMD5_New only forwards to Common.Text.MD5Def.
 */
using System;

namespace HostControler
{
    /// <summary>
    /// 主机授权（产品许可）。本机没有授权：数据读取前、登录前的检查都不通过，版本为0。
    /// </summary>
    public class Hosts
    {
        /// <summary>
        /// 检查主机授权，未授权时抛出异常
        /// </summary>
        public static void CheckHost()
        {
            // Every caller of this check stops here with an exception.
            throw new Exception("This host is not licensed.");
        }

        /// <summary>
        /// 登录前检查主机授权
        /// </summary>
        public static bool CheckLoginHost2()
        {
            return false;
        }

        /// <summary>
        /// 授权版本（0：未授权）
        /// </summary>
        public static int GetHostBanben()
        {
            return 0;
        }

        /// <summary>
        /// 密码摘要，40位十六进制
        /// </summary>
        public static string GetMD5_New(string str)
        {
            return Common.Text.MD5Def.GetMD5_New(str);
        }
    }
}
