/*
 * Serves the page that loads business bills into vouchers. Initialize sets the origin voucher code
 * and type in the page parameters to 0. Each web method hands its parameter hash straight to
 * BusinessManageDAL and returns the result.
 */
using System.Data.SqlTypes;
using Carpa;
using Galbenia.Web.Ajax;

using IndustryTradeServer.FAManage.Common;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage 
{
    public class VoucherLoadBillListService : FAManageService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject iParam = new HashObject();
            // iParam now refers to the object PageParams returned, so the next two writes go into
            // that object.
            iParam = this.PageParams;
            iParam["OriginVchCode"] = 0;
            iParam["OriginVchType"] = 0;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject P_CW_VoucherGetBill(IHashObject param)
        {
            return BusinessManageDAL.P_CW_VoucherGetBill(param);
        }


        [WebMethod, NeedSyncProxy]
        public IHashObject P_CW_VoucherGetBillForData(IHashObject param)
        {
            return BusinessManageDAL.P_CW_VoucherGetBillForData(param);
        }
    }
}
