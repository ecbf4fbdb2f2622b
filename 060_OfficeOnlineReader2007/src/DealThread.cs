/*
 * Runs the conversion background work. Begin starts six worker threads and keeps them in static
 * fields: PDF conversion, SWF conversion, PDF and SWF conversion for library files, site map
 * creation and RAR handling. End stops each thread by aborting it and then joining it. End reads
 * ct, t1, t2 and several thread fields without null checks, so it must only run after Begin.
 */
using System.Threading;
using System.Configuration;

namespace OfficeOnlineReader2007
{
   public class DealThread
    {
        private static Thread m_Thread;
        private static Thread m_Thread3;
        private static Thread m_Thread2;
        private static Thread m_ThreadHubble;
        private static Thread m_ThreadBookContent;
        private static Thread m_ThreadBookPic;
        private static Thread m_ThreadDeleteFile;
        private static Thread m_ThreadDeleteNoUseFile;
        private static Thread m_ThreadFlv;
        private static Thread m_Threadrar;
        private static Thread m_Threadtg;
        private static Thread m_Threadsitemap;
        private static Thread m_Threadsw;
        private static Thread m_Threadcompress;

        public static void Begin()
        {
            
            Log.AddWinLog("OfficeOnlineReader", "DealThread转换程序已经开启", "");
            ct = new ConvertToPdf_OpenOffice();
            // The thread runs DealPdf on the same ct instance whose m_Thread field End stops
            // first.
            m_Thread = new Thread(ct.DealPdf);
            m_Thread.Start();

            ConvertToSwf cs = new ConvertToSwf();
            m_Thread2 = new Thread(cs.DealSwf);
            m_Thread2.Start();
                
              //新加的文库文件转换
            ConvertToPdf_Book_OpenOffice ctbook = new ConvertToPdf_Book_OpenOffice();
            // t1 and t2 are separate from the m_ fields, and End stops them before the others.
            t1 = new Thread(ctbook.DealPdf);
            t1.Start(); 
            //新的文库文件的pdf到swf
            ConvertToSwf_Book cs1 = new ConvertToSwf_Book();
            t2 = new Thread(cs1.DealSwf);
            t2.Start();


            InitBookPic dfd = new InitBookPic();
            m_Threadsitemap = new Thread(dfd.CreateSiteMap);
            m_Threadsitemap.Start();


            ConvertToRARMulu cr = new ConvertToRARMulu();
            m_Threadrar = new Thread(new ThreadStart(cr.DealRAR));
            m_Threadrar.Start();


        }






        /// <summary>
        /// These are read once when the type initializes. A missing key leaves the value null,
        /// which never equals "1" in End.
        /// </summary>
        private static string IsInitBookContent = ConfigurationSettings.AppSettings["IsInitBookContent"];
        private static string IsInitYaSuoBookPic = ConfigurationSettings.AppSettings["IsInitYaSuoBookPic"];

        /// <summary>
        /// A missing key falls back to "0", so End skips stopping the compression thread.
        /// </summary>
        private static string IsCompressFile = ConfigurationSettings.AppSettings["IsCompressFile"] == null ? "0" : ConfigurationSettings.AppSettings["IsCompressFile"];
        static ConvertToPdf_OpenOffice ct;
        static Thread t1;
        static Thread t2;

       public static void  End()
        {
            Log.AddWinLog("OfficeOnlineReader", "DealThread转换程序已经关闭", "");
            // Abort is followed by Join, so End goes on only after this thread has ended. The same
            // pair repeats for each thread below.
            ct.m_Thread.Abort();
            ct.m_Thread.Join();
            //新加的文库文件转换
            t1.Abort();
            t1.Join();
            //新的文库文件的pdf到swf
            t2.Abort();
            t2.Join();

            m_Thread.Abort();
            m_Thread.Join();
            // Begin does not assign m_ThreadBookContent, so both the setting and the null check
            // must pass before End stops it.
            if (IsInitBookContent == "1" && m_ThreadBookContent != null)
            {
                m_ThreadBookContent.Abort();
                m_ThreadBookContent.Join();

            }

            if (IsCompressFile == "1" && m_Threadcompress != null)
            {
                m_Threadcompress.Abort();
                m_Threadcompress.Join();
            }


            // These null checks let End skip workers that Begin did not start.
            if (m_ThreadBookPic != null)
            {
                m_ThreadBookPic.Abort();
                m_ThreadBookPic.Join();
            }

            if (m_ThreadDeleteFile != null)
            {
                m_ThreadDeleteFile.Abort();
                m_ThreadDeleteFile.Join();
            }

            // Begin always starts this thread, so End stops it without a null check.
            m_Threadsitemap.Abort();
            m_Threadsitemap.Join();

            if (m_ThreadFlv != null)
            {
                m_ThreadFlv.Abort();
                m_ThreadFlv.Join();
            }

            m_Threadrar.Abort();
            m_Threadrar.Join();

            m_Thread2.Abort();
            m_Thread2.Join();

           
            if (m_Threadsw != null)
            {
                m_Threadsw.Abort();
                m_Threadsw.Join();
            }

            
        }

    }
}
