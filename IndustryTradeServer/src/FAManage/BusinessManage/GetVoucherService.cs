/*
 * Exposes the voucher category list to the client as a synchronous web method that returns the
 * table from VoucherDAL.LoadVoucherType unchanged.
 */
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using IndustryTradeServer.FAManage.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class GetVoucherService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 装载凭证类别
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable LoadVoucherType()
        {
            return VoucherDAL.LoadVoucherType();
        }

    }
}
