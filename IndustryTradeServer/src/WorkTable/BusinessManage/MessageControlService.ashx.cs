/*
 * Builds the starting context for the message-control page: it clones the page parameters, then
 * loads the operator list with SignOnline set to true. It also creates a grid pager source over
 * the same parameter hash and leaves the receiver fields empty. SetQueryParams has to run first
 * because it replaces the queryParams field. GetOperatorList then writes into that shared hash
 * before GetGridData receives it.
 */
using System.Data;

using Carpa;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    /// <summary>
    /// 消息控制
    /// </summary>
    public class MessageControlService : PageService
    {
        protected IHashObject queryParams = new HashObject();
        #region Initialize
        public override void Initialize()
        {
            base.Initialize();
            // This has to come before the lookups below, because it replaces queryParams and both
            // GetOperatorList and GetGridData read the new object.
            SetQueryParams();

            Context["queryParams"] = queryParams;//当前主程序的params参数传给ashx页面，以供ashx文件调用主程序参数
            // This runs before the grid source is built, so the SignOnline=true flag it writes
            // into queryParams is also in the hash given to GetGridData.
            Context["listDataSource"] = GetOperatorList(true);
            Context["IsUse"] = true;
            Context["dataSource"] = GetGridData((HashObject)queryParams);
            Context["showReceiver"] = "";
            Context["receiverState"] = "";
        }

        protected void SetQueryParams()
        {
            queryParams = base.PageParams.Clone();
        } 
        #endregion Initialize

        #region select

        /// <summary>
        /// 获取人员信息
        /// </summary>
        /// <param name="signOnline"></param>
        /// <returns></returns>
        public DataTable GetOperatorList(bool signOnline)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The flag is written into the shared queryParams field, not into a local hash, so
                // it stays set for every later reader of the field.
                queryParams["SignOnline"] = signOnline;
                return dbHelper.ExecuteProcedure("T_OA_GetOperatorList", queryParams);
            }
        }

        /// <summary>
        /// 获取grid数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public virtual MessageControlPagerSource GetGridData(HashObject queryParams)
        {
            // The parameter hides the queryParams field of the same name, and the pager source
            // keeps a reference to whatever hash is passed in.
            return new MessageControlPagerSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
    }

    public class MessageControlPagerSource : XWDbPagerDataSource<HashObject>
    {
        public MessageControlPagerSource(string value, HashObject queryParams)
            : base(value)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable dataTable = new DataTable();
            return dataTable;
        }
    }
}
