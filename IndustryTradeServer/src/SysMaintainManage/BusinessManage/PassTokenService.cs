/*
 * Binds and unbinds security keys to operators. Initialize places a paging data source in the page
 * context; the source hands a clone of the page parameters to the P_XIWA_PassToken procedure.
 * CheckReBind reports an error when a non-empty pass code already belongs to a login user.
 * WriteDate sends a bind or unbind request to P_XIWA_WritePassToken and turns negative results
 * into messages.
 */
using System.Data;
using System.Data.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;


namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class PassTokenService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // The source keeps the cloned parameters as its queryParams and passes them unchanged
            // to the procedure in DoQuery.
            this.Context["dataSource"] = new PassTokenPagerSource(AppUtils.ConnectionString, (HashObject)this.PageParams.Clone());
        }


        [WebMethod]
        [NeedSyncProxy]
        public void CheckReBind(string passCode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = "select * from T_GBL_LoginUser where Pass_Code = @PassCode";
                db.AddParameter("@PassCode", passCode);

                DataTable dt = db.ExecuteSQL(sql);
                // A match only produces the message when passCode is non-empty, so an empty code
                // is never reported as already bound.
                if (dt.Rows.Count > 0)
                {
                    CommonFunc.CheckError(!string.IsNullOrEmpty(passCode), string.Format("该安全钥匙已经绑定到\"{0}\"操作员，请更换安全钥匙。", dt.Rows[0]["fullname"]));
                }
            }

        }


        [WebMethod]
        public int WriteDate(bool aset, string etypeid, string passcode, int level, int passHave)
        {
            IHashObject param = new HashObject();
            // A true aset sends mode "W" (bind) and a false one sends "U" (unbind). The same flag
            // decides which message each failure gets below.
            param["cMode"] = aset ? "W" : "U";
            param["etypeid"] = etypeid;
            param["passcode"] = passcode;
            param["passlevel"] = level;
            param["passhave"] = passHave;

            int result = SystemInfoProc.P_XIWA_WritePassToken(param);

            // The checks run in order, so for -2101 the specific message is checked before the
            // general negative-result message for the same mode.
            CommonFunc.CheckError(result == -2101 && aset, "该安全钥匙已经绑定到其他操作员，请更换安全钥匙。");
            CommonFunc.CheckError(result == -2101 && !aset, "该操作员没有绑定安全钥匙，不需要取消绑定。");
            CommonFunc.CheckError(result < 0 && aset, "绑定出错，请稍候重试。");
            CommonFunc.CheckError(result < 0 && !aset, "取消绑定出错，请稍候重试。");

            // Only a result that passed every check above reaches the caller, which in practice
            // means a non-negative one.
            return result;
        }
    }
    [System.Serializable]
    public class PassTokenPagerSource : XWDbPagerDataSource
    {
        public PassTokenPagerSource(string value, HashObject queryParams) :
            base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            return SystemInfoProc.P_XIWA_PassToken(queryParams);
        }
    }
}
