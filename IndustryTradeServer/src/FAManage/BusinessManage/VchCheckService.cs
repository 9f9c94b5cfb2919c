/*
 * Web methods behind the voucher review page. Initialize puts the current period and a stored sort
 * preference into the page context. SetSortVoucherType writes that preference back to the same
 * config key, so the setting survives later loads. The query, audit, batch-audit and
 * associated-entry checks all delegate to VchCheckDAL. CheckFunction asks whether the current user
 * holds the reverse-audit right.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;
using IndustryTradeServer.FAManage.DAL.BusinessManage;

namespace IndustryTradeServer.FAManage.BusinessManage
{
    public class VchCheckService : FAManageService
    {

      
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The current period is exposed so the client can default its query range.
            Context["CurrentPeriod"] = CommonFunc.GetPeriod();
            // "1" is the default value, so sorting by voucher number is on unless "0" has been
            // stored.
            Context["SortByVoucherNo"] = ConfigCommon.GetConfig("SortVoucherNo", "1", "VoucherCheck", "ClientConfig") == "1";
        }
        /// <summary>
        /// 存储排序设置
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public void SetSortVoucherType(bool isSortVoucherType)
        {
            // Writes to the same key, section and config group that Initialize reads, so the
            // client's choice takes effect on the next load.
            ConfigCommon.SetConfig("SortVoucherNo", isSortVoucherType ? "1" : "0", "VoucherCheck", "ClientConfig");
        }
        /// <summary>
        /// 包括查询
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="vchCode"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="OperateID"></param>
        /// <param name="isCheck"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetCheck(string mode, int vchCode, string startDate, string endDate, string OperateID, bool isCheck, bool isSortVoucher)
        {
            // All filters, including the isSortVoucher ordering flag, go to the DAL unchanged.
            return VchCheckDAL.GetCheck(mode, vchCode, startDate, endDate, OperateID, isCheck, isSortVoucher);
        }
        /// <summary>
        /// 查询凭证是否录入往来
        /// </summary>
        /// <param name="vchcode"></param>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckWLAss(int vchCode)
        {
            // Checks in the DAL whether the voucher has associated entries recorded; the summary
            // calls these 往来 entries.
            return VchCheckDAL.CheckWLAss(vchCode);
        }
        /// <summary>
        /// 审核或反审核凭证
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="vchCode"></param>
        /// <param name="szChecker"></param>
        /// <param name="szMessage"></param>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject AuditVoucher(string mode, int vchCode, string szChecker, string szMessage)
        {
            // mode selects audit or reverse audit. szMessage is passed along, and the DAL's
            // IHashObject result goes back to the client.
            return VchCheckDAL.AuditVoucher(mode, vchCode, szChecker, szMessage);
        }
        /// <summary>
        /// 审核或反审核凭证
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="checker"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject AuditVchcheckAll(string xml, string checker)
        {
            // Batch form: the XML lists the vouchers to process, and checker is applied to all of
            // them.
            return VchCheckDAL.AuditAllVoucher(xml, checker);
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckFunction()
        {
            // Checks the named right 反审核 (reverse audit) for the logged-in user, not for a user id
            // supplied by the client.
            return CommonFunc.CheckFunction("反审核", CurrentUser.GetCurrentUserId());
        }
    }

}
