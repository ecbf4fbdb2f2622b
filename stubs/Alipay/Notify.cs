// Stand-in for the Alipay SDK's Notify, Notify0 and Notify2: Verify checks a return or notification
// with Alipay, which this machine has no way to reach, so every one is answered as unverified (not
// paid). Only a test sets AnswerPaid to have them verified.
using System.Collections.Generic;

namespace Com.Alipay
{
    public class Notify
    {
        /// <summary>仅供测试：为 true 时通知按已付款验证通过</summary>
        public static bool AnswerPaid;

        public bool Verify(SortedDictionary<string, string> inputPara, string notify_id, string sign)
        {
            return AnswerPaid;
        }
    }

    public class Notify0 : Notify
    {
    }

    public class Notify2 : Notify
    {
    }
}
