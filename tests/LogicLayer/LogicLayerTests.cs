/*
 * Runs the user, data-access, transaction and mail-queue code against the database of
 * tests/App.config, with local listeners in place of outside services: SmtpSink for SMTP, an
 * HttpListener for the SMS web service and a just-closed port for a mail server that does not
 * answer. Rows are keyed by GUIDs or random numbers so repeated runs do not collide in the shared
 * database. Tests that need a current request set HttpContext.Current and clear it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Hosting;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using SendEmailList;
using Xunit;

namespace Tests.LogicLayer
{
    // LogicLayer, HostControler and SendEmailList against the SQL Server stand-in (tests/App.config).
    public class LogicLayerTests
    {
        /// <summary>
        /// Reads back through ExpandDalControl with a parameterised query; the licence test shows
        /// BaseDalControl's reads throw instead.
        /// </summary>
        static IList<UsersInfo> UsersByOpenid(string openid)
        {
            return ExpandDalControl.GetList<UsersInfo>(new StringBuilder("select * from Users where openid=@openid"),
                new SqlParameter[] { new SqlParameter("@openid", openid) });
        }

        [Fact]
        public void AddNewUser_StoresTheUserWithPasswordDigest_ReadBackWithoutLicenceCheck()
        {
            // Twelve hex digits of a GUID make a login no earlier run has used.
            string login = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // the operation log reads the client address of the current request
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                Assert.True(Users.AddNewUser(1, login, "123456", "张三", 1, "", "", "13800000000", "",
                    login + "@example.com", "", "", "", "男", "", "", -1, -1, -1, 0, ""));
            }
            finally
            {
                HttpContext.Current = null;
            }

            IList<UsersInfo> users = UsersByOpenid(login);
            Assert.Single(users);
            Assert.Equal("张三", users[0].Name);
            Assert.Equal(login + "@example.com", users[0].Email);
            // The password is stored as the 40-digit GetMD5_New digest of 123456, and
            // Hosts.GetMD5_New gives the same value.
            Assert.Equal("7c823c1ddd340d38026b9262b73043c4591dd1b0", users[0].Password);
            Assert.Equal(users[0].Password, Hosts.GetMD5_New("123456"));
            // the new user gets its default folder
            object folders = SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select count(1) from BookFolder where UserID=@id"), new SqlParameter("@id", users[0].ID));
            // Exactly one default folder is expected for the new user.
            Assert.Equal(1, Convert.ToInt32(folders));
        }

        [Fact]
        public void Licence_IsInForce_ForReadsLoginAndEdition()
        {
            // Without a licence the base reads throw "not licensed", login gives null, the host
            // check false and the edition 0.
            Assert.Contains("not licensed", Assert.ThrowsAny<Exception>(() => BaseDalControl.GetObjectByPK<UsersInfo>(1)).Message);
            Assert.Contains("not licensed", Assert.ThrowsAny<Exception>(() => BaseDalControl.GetTopListByCondition(new UsersInfo(), 1, "1=1", "")).Message);
            Assert.Null(Users.UserLogin("admin", "admin"));
            Assert.False(Hosts.CheckLoginHost2());
            Assert.Equal(0, Hosts.GetHostBanben());
        }

        [Fact]
        public void BaseDalControl_UpdateWritesOnlyTheAssignedProperties()
        {
            UsersInfo user = new UsersInfo();
            user.openid = "p" + Guid.NewGuid().ToString("N").Substring(0, 12);
            user.Name = "A&B";
            user.Email = "a@example.com";
            user.Flag = 0;
            // Insert returns the new row's identity, which must be positive.
            int id = BaseDalControl.Insert(user);
            Assert.True(id > 0);

            UsersInfo change = new UsersInfo();
            change.ID = id;
            change.Email = "b@example.com";
            // Only ID and Email are set on change, so the stored Name, openid and Flag must
            // survive the Update.
            Assert.True(BaseDalControl.Update(change));

            UsersInfo stored = UsersByOpenid(user.openid)[0];
            Assert.Equal(id, stored.ID);
            Assert.Equal("b@example.com", stored.Email);
            Assert.Equal("A&amp;B", stored.Name); // strings are stored HTML-encoded
        }

        [Fact]
        public void GetUsersByEmailAndRoleID_MatchesTheLoginOrTheUserName()
        {
            UsersInfo user = new UsersInfo();
            user.UserName = "n" + Guid.NewGuid().ToString("N").Substring(0, 12);
            user.openid = user.UserName + "@example.com";
            user.Email = user.openid;
            user.Flag = 0;
            int id = BaseDalControl.Insert(user);

            // Either the user name or the login finds the user, each time together with the
            // matching email.
            Assert.Equal(id, Users.GetUsersByEmailAndRoleID(user.UserName, user.Email, -1)[0].ID);
            Assert.Equal(id, Users.GetUsersByEmailAndRoleID(user.openid, user.Email, -1)[0].ID);
            // With the right name but another email nothing matches.
            Assert.Empty(Users.GetUsersByEmailAndRoleID(user.UserName, "other@example.com", -1));
        }

        [Fact]
        public void SqlPlus_TransactionRollsBackWhenAStatementFails()
        {
            string name = "r" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var prms = new List<SqlParameter[]> { new SqlParameter[] { new SqlParameter("@n", name) } };
            // The first insert would succeed alone; the second names a missing table, so the
            // transaction fails and returns false.
            bool ok = SQLPlus.RunSqlByTransation2(new[] { "insert into Role(RoleName, Flag) values (@n, 0)", "insert into NoSuchTable(x) values (1)" }, prms);
            Assert.False(ok);
            // A count of 0 shows the first insert was rolled back too.
            object count = SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select count(1) from Role where RoleName=@n"), new SqlParameter("@n", name));
            Assert.Equal(0, Convert.ToInt32(count));
        }

        [Fact]
        public void QueuedMail_IsSentBySmtpToTheMailboxOfItsProject_AndRecorded()
        {
            // Port 0 lets the system pick a free port, which is then written into the mailbox row
            // so the mail goes to the sink.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                Task<string> session = SmtpSink.Serve(listener);
                int project = new Random().Next(100000, 900000);
                SQLPlus.ExecuteNonQuery(CommandType.Text,
                    new StringBuilder("insert into Emails(ProjectID, UserName, Password, SmtpHost, Port, CreateDate, Flag) values (@p, 'sender@example.com', 'pw', '127.0.0.1', @port, getdate(), 0)"),
                    new SqlParameter("@p", project), new SqlParameter("@port", ((IPEndPoint)listener.LocalEndpoint).Port));

                SendEmailInfo mail = new SendEmailInfo();
                mail.ProjectID = project;
                mail.Marking = "test";
                mail.Subject = "Queued " + project;
                mail.ToEmails = "reader@example.com";
                mail.Body = "Hello";
                // Stores the mail in the queue and sends it at once through the mailbox of its
                // project.
                SendEmailInfo result = EmailList.InsertAndSendImmediately(mail);

                Assert.Equal(EmailSendStatus.SendSuccess, result.SendStatus);
                Assert.True(result.SendEmailListID > 0, result.AlertInfo);
                // Waits at most ten seconds for the sink to finish its session.
                Assert.True(session.Wait(10000), "no mail reached the sink");
                Assert.Contains("reader@example.com", session.Result);
                object status = SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select SendStatus from SendEmailList where SendEmailListID=@id"),
                    new SqlParameter("@id", result.SendEmailListID));
                // After a successful send the queue row holds SendStatus 1.
                Assert.Equal(1, Convert.ToInt32(status));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void QueuedMail_IsFoundByItsId()
        {
            SendEmailInfo mail = new SendEmailInfo();
            mail.ProjectID = 1;
            mail.Subject = "Later";
            mail.ToEmails = "reader@example.com";
            mail.Body = "Hello";
            // Insert only queues the mail; no send is attempted.
            int id = EmailList.Insert(mail).SendEmailListID;

            Assert.Equal("待发送", EmailList.SelectSendEmailByID(id).Rows[0]["SendStatusName"]);
            // The array overload finds the same single row.
            Assert.Equal(1, EmailList.SelectSendEmailByID(new[] { id }).Rows.Count);
        }

        [Fact]
        public void FailedSends_AlertTheAdministratorsBySmsAtMostTwiceADayPerMailbox()
        {
            // the SMS web service of tests/App.config
            HttpListener sms = new HttpListener();
            // The address must match the SMS web service configured in tests/App.config.
            sms.Prefixes.Add("http://127.0.0.1:25252/sms/");
            sms.Start();
            int alerts = 0;
            // Counts each request and answers it with result 0; the loop ends with an exception
            // once sms is closed.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext c = sms.GetContext();
                    Interlocked.Increment(ref alerts);
                    byte[] answer = Encoding.UTF8.GetBytes("<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><SendSmsAtOnceResponse xmlns=\"http://tempuri.org/\"><SendSmsAtOnceResult>0</SendSmsAtOnceResult></SendSmsAtOnceResponse></s:Body></s:Envelope>");
                    c.Response.ContentType = "text/xml; charset=utf-8";
                    c.Response.OutputStream.Write(answer, 0, answer.Length);
                    c.Response.Close();
                }
            });
            // the failed send is logged (Common.Log.WebLogs) under the folder of the application
            string app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            // Makes the temporary folder the application path for the logging code, alongside a
            // request rooted there.
            AppDomain.CurrentDomain.SetData(".appPath", app);
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("/", app, "", "", TextWriter.Null));
            try
            {
                // a mailbox whose SMTP server does not answer
                TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
                closed.Start();
                int port = ((IPEndPoint)closed.LocalEndpoint).Port;
                // Nothing listens on the port once stopped, so a connection to it is refused at
                // once.
                closed.Stop();
                int project = new Random().Next(100000, 900000);
                SQLPlus.ExecuteNonQuery(CommandType.Text,
                    new StringBuilder("insert into Emails(ProjectID, UserName, Password, SmtpHost, Port, CreateDate, Flag) values (@p, @u, 'pw', '127.0.0.1', @port, getdate(), 0)"),
                    new SqlParameter("@p", project), new SqlParameter("@u", "down" + project + "@example.com"), new SqlParameter("@port", port));

                // Three failed sends on the same mailbox.
                for (int i = 0; i < 3; i++)
                {
                    SendEmailInfo mail = new SendEmailInfo();
                    mail.ProjectID = project;
                    mail.Subject = "Down " + i;
                    mail.ToEmails = "reader@example.com";
                    mail.Body = "Hello";
                    Assert.Equal(EmailSendStatus.SendFail, EmailList.InsertAndSendImmediately(mail).SendStatus);
                }
                // Three failures but only two alerts: the limit of two per mailbox a day holds
                // back the third.
                Assert.Equal(2, alerts);
            }
            finally
            {
                HttpContext.Current = null;
                AppDomain.CurrentDomain.SetData(".appPath", null);
                sms.Close();
                // Removes the folder together with the log written there.
                if (Directory.Exists(app)) Directory.Delete(app, true);
            }
        }

        [Fact]
        public void QueuedMail_WithABadRecipient_IsRefusedAndNotStored()
        {
            SendEmailInfo mail = new SendEmailInfo();
            mail.ProjectID = 1;
            mail.Subject = "Bad";
            mail.ToEmails = "not-an-address";
            mail.Body = "Hello";
            SendEmailInfo result = EmailList.InsertAndSendImmediately(mail);
            // -9999 marks a mail that was not stored, and AlertInfo names the address that was
            // refused.
            Assert.Equal(-9999, result.SendEmailListID);
            Assert.Contains("not-an-address", result.AlertInfo);
        }
    }
}
