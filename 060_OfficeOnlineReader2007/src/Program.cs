using Mono.Unix;
using Mono.Unix.Native;

namespace OfficeOnlineReader2007
{
    class Program
    {
        /// <summary>
        /// 开启转换线程，收到退出信号（Ctrl+C、kill）时关闭
        /// </summary>
        static void Main(string[] args)
        {
            UnixSignal[] quit = new UnixSignal[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM) };
            DealThread.Begin();
            UnixSignal.WaitAny(quit);
            DealThread.End();
        }
    }
}
