// Stand-in for the Alipay SDK's Notify, Notify0 and Notify2: Verify checks a return or notification
// with Alipay, which this machine has no way to reach, so every one is answered as unverified (not
// paid).
using System.Collections.Generic;

namespace Com.Alipay
{
    public class Notify
    {
        public bool Verify(SortedDictionary<string, string> inputPara, string notify_id, string sign)
        {
            return false;
        }
    }

    public class Notify0 : Notify
    {
    }

    public class Notify2 : Notify
    {
    }
}
