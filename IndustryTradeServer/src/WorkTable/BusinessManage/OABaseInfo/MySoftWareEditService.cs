/*
 * Add and edit dialog for the current user's 常用工具 entries. Initialize builds the title from the
 * isAddNew page flag; AddSoftWare and UpdateSoftWare both run CheckExisted first, then tag the
 * same parameter object with cMode A or U and pass it to OASystemProc.EditMySoftWare, so a failed
 * check stops the save.
 */
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.Web;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer;

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo
{
    public class MySoftWareEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = GetTitle();
            Context["FormTitle"] = GetTitle();
        }

        private string GetTitle()
        {
            string result = "";
            // The template is filled with 新增 when isAddNew is true and with 编辑 otherwise, giving
            // for example 新增常用工具.
            result = "{0}常用工具";
            if (base.PageParams.GetValue<bool>("isAddNew"))
                result = string.Format(result, "新增");
            else
                result = string.Format(result, "编辑");
            return result;

        }

        public void CheckExisted(string exSoftName, string exSoftPath, string softName, string softPath)
        {
            // An empty name or an empty path is rejected before any database work.
            CommonFunc.CheckError(softName == string.Empty || softPath == string.Empty, "名称和路径都不能为空.");
            using (DbHelper dh = AppUtils.CreateDBHelper())
            {
                string sql = "IF EXISTS(Select 1 from T_OA_MySoftWare where SoftName = @SoftName and ETypeId = @ETypeId) \r\n" +
                                    "                                    SELECT 1 \r\n" +
                                    "                                ELSE  \r\n" +
                                    "                                    SELECT 0";
                dh.AddParameter("@SoftName", softName);
                dh.AddParameter("@ETypeId", CurrentUser.GetCurrentUserId());
                // A name already stored for this user is rejected unless it equals exSoftName, the
                // name being edited: keeping name A while editing A passes, while renaming A to an
                // existing B fails with a message that names B.
                CommonFunc.CheckError(dh.ExecuteIntSQL(sql) == 1 && exSoftName != softName, string.Format("常用工具\"{0}\"已存在，请重新输入。", softName));
            }
        }

        [WebMethod]
        public void AddSoftWare(HashObject param)
        {
            CheckExisted(param.GetValue<string>("ExSoftName"), param.GetValue<string>("ExSoftPath"), param.GetValue<string>("SoftName"), param.GetValue<string>("SoftPath"));
            param["cMode"] = "A";
            OASystemProc.EditMySoftWare(param);
        }

        [WebMethod]
        public void UpdateSoftWare(HashObject param)
        {
            CheckExisted(param.GetValue<string>("ExSoftName"), param.GetValue<string>("ExSoftPath"), param.GetValue<string>("SoftName"), param.GetValue<string>("SoftPath"));
            param["cMode"] = "U";
            OASystemProc.EditMySoftWare(param);
        }
    }
}
