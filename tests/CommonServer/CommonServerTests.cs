/*
 * Runs CommonServer services directly or through the shared .ajax handler, with
 * AppUtils.CurrentSession or a request session set by each test, since the serial number format,
 * the subject diary and the attachment folder all read the session. Serial numbering takes its
 * date and operator from that session; the account tree test switches sessions to show the diary
 * is kept per session; the attachment tests put one file in the session's upload folder and one
 * temp file outside it, and expect only the first to be deleted or read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using CommonServer.BaseTypeInfo;
using CommonServer.Dog;
using CommonServer.PlugIn;
using CommonServer.Selector;
using Galbenia.Web.Handlers;
using Galbenia.Web.Script;
using Newtonsoft.Json.Linq;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Dog;
using Tests.GalreLix;
using Xunit;

namespace Tests.CommonServer
{
    /// <summary>
    /// CommonServer's services as the .ajax handler calls them, on jobs that need no database:
    /// serial numbers made from their format, the registration checks refusing on a machine
    /// without the dongle, and the deleting of an attachment's uploaded file.
    /// </summary>
    [Collection("GalreLix site")]
    public class CommonServerTests
    {
        /// <summary>
        /// One handler factory serves every WebRequest.Run call, which routes a service path plus a
        /// method suffix such as "/FileDelete" to the service.
        /// </summary>
        private static readonly AjaxHandlerFactory Ajax = new AjaxHandlerFactory();

        [Fact]
        public void BatchSerialNumbersFollowTheFormatFromTheNextNumber()
        {
            // The session must hold the login date and user name before the call, because the
            // format's date and operator parts are filled from them.
            var session = new Tests.ServerCommonLibrary.MemorySession();
            session["CurrentLoginDate"] = "2024-03-05";
            session["CurrentUserName"] = "张三";
            AppUtils.CurrentSession = session;

            // The first argument is the last number used: from 9 the two numbers are 10 and 11,
            // padded to three digits by "[000]", so the result ends in "010" and "011" and maxno
            // is 11.
            IHashObject result = new SerialNumInputService().BatchGenerateSN(9, "yyyymmdd操作员[000]", 2);

            Assert.Equal(new[] { "20240305张三010", "20240305张三011" }, ((ArrayList)result["sn"]).ToArray());
            Assert.Equal(11, result.GetValue<int>("maxno"));
        }

        [Fact]
        public void RegistrationIsRefusedWithoutTheDongle()
        {
            // Product info is loaded first; on a machine without the dongle, the key check, saving
            // registration details and the plug-in key check all refuse, the last by throwing.
            DogCommon.IniDogProductInfo();
            Assert.False(new PublicRegisterService().CheckHaspKey());

            var param = new HashObject();
            param["Company"] = "Company";
            param["Area"] = "Area";
            param["DogNo"] = "D001";
            param["UserCardNo"] = "C001";
            param["RegCodeNo"] = "REG-0001";
            Assert.False(new PublicRegisterService().SaveRegInfo(param));
            Assert.ThrowsAny<System.Exception>(() => new PlugInPubRegService().CheckKeyNo("D001", "13800000000", "Plugin.dll", "KEY-0001"));
        }

        [Fact]
        public void AccountSelectTreesShowTheSessionsOwnSubjectDiary()
        {
            var first = new Tests.ServerCommonLibrary.MemorySession();
            var second = new Tests.ServerCommonLibrary.MemorySession();
            AppUtils.CurrentSession = first;
            // Each session records a different account in its subject diary; if the diary were
            // shared, the second call would show up in the first session's tree.
            new AtypeAccountSelectService().GetSubjectDiary(new ArrayList { new HashObject(new[] { "usercode", "fullname" }, new object[] { "1001", "库存现金" }) });
            AppUtils.CurrentSession = second;
            new AtypeAccountSelectService().GetSubjectDiary(new ArrayList { new HashObject(new[] { "usercode", "fullname" }, new object[] { "1002", "银行存款" }) });

            // Back on the first session, Initialize builds the tree from that session's diary, so
            // only its single entry appears as "usercode fullname".
            AppUtils.CurrentSession = first;
            var page = new AtypeAccountSelectService();
            page.Initialize();

            var accounts = ((TreeNodeData)page.Context["treeView1"]).ChildNodes;
            Assert.Equal(new[] { "1001 库存现金" }, accounts.ConvertAll(node => ((TreeNodeData)node).Text).ToArray());
        }

        [Fact]
        public void AttachFileDeleteDeletesOnlyTheSessionsUploads()
        {
            // The session's upload folder; WebRequest's session id is "test".
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "upload", "test");
            Directory.CreateDirectory(folder);
            string uploaded = Path.Combine(folder, "attach.txt");
            File.WriteAllText(uploaded, "a");
            string other = Path.GetTempFileName();
            const string service = "/CommonServer/CommonServer.BillAttach.EditorAttachService.ajax";

            // The same delete call is made for a file inside the upload folder and one outside it;
            // only the first is removed.
            WebRequest.Run(Ajax, service, "/FileDelete", body: new JObject(new JProperty("fileName", uploaded)).ToString());
            WebRequest.Run(Ajax, service, "/FileDelete", body: new JObject(new JProperty("fileName", other)).ToString());

            Assert.False(File.Exists(uploaded));
            Assert.True(File.Exists(other));
            File.Delete(other);
        }

        [Fact]
        public void AttachSaveReadsOnlyTheSessionsUploads()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "upload", "test");
            Directory.CreateDirectory(folder);
            string uploaded = Path.Combine(folder, "attach.txt");
            File.WriteAllText(uploaded, "a");
            string other = Path.GetTempFileName();
            foreach (string service in new[] { "/CommonServer/CommonServer.BillAttach.EditorAttachService.ajax",
                "/CommonServer/CommonServer.BillAttach.EditorBasicTypeAttachService.ajax" })
            {
                // The upload keeps the received file's path in the session, where GetUpload reads the name it gives the client.
                var session = new System.Web.SessionState.SessionStateItemCollection();
                // SaveAttach finds an upload by matching the name against this session list of
                // received paths, so the temp file, never listed, is reported as missing.
                session["__MultiFileReceiver"] = new List<string> { uploaded };

                string saveUploaded = WebRequest.Run(Ajax, service, "/SaveAttach", session: session,
                    body: new JObject(new JProperty("param", new JObject(new JProperty("name", uploaded)))).ToString()).Text;
                string saveOther = WebRequest.Run(Ajax, service, "/SaveAttach", session: session,
                    body: new JObject(new JProperty("param", new JObject(new JProperty("name", other)))).ToString()).Text;

                // Both attachment services are checked the same way, each with a fresh session.
                Assert.DoesNotContain("文件不存在", saveUploaded);
                Assert.Contains("文件不存在", saveOther);
            }
            File.Delete(uploaded);
            File.Delete(other);
        }
    }
}
