/*
 * Serves the currency-conversion bill by overriding every method of the bill-management base. Each
 * call opens a database helper in a using block, turns the client's hash into a typed parameter
 * object with FromHash, and passes both to a shared bill-processing or bill-checking function. It
 * returns that function's result, and the helper is disposed once the function has finished. Only
 * loading adds logic of its own: it splits the detail rows into an exchanged-out set and an
 * exchanged-in set.
 */
using System.Web;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace CommonServer.Bills.BillsManage.CAManage
{
    /// <summary>
    /// 货币转换单管理服务类
    /// </summary>
    public class BillMoneyChangeManageService : BillManageService
    {
        /// <summary>
        /// 初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 装载单据数据
        /// </summary>
        /// <param name="loadParams">装载参数</param>
        /// <returns>装载单据数据反馈结果</returns>
        [WebMethod, NeedSyncProxy]
        public override RetBillData LoadBillData(IHashObject loadParams)
        {            
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillLoadParams loadPr = new TBillLoadParams();
                loadPr.FromHash(loadParams);

                RetBillData RetData = BillProcessFunc.LoadBillData(dbHelper, loadPr);
                // The split runs only when the shared loader reports the bill as opened; otherwise
                // details and detailsfoot stay as the loader set them.
                if (RetData.openBill)
                {
                    // 货币转换两张用途类型分别为：
                    // 1、换出类型 ；2、换入类型
                    RetData.details = RetData.listData.Select("usedtype = 1");
                    // The first row of ndxData is the bill header. For example, draft = 2 takes
                    // the usedtype 2 rows from otherData, while draft = 1 or any other value takes
                    // them from listData.
                    if (AppUtils.ToInt32(RetData.ndxData.Rows[0]["draft"]) == 2)
                        RetData.detailsfoot = RetData.otherData.Select("usedtype = 2");
                    else
                        RetData.detailsfoot = RetData.listData.Select("usedtype = 2");
                }

                return RetData; 
            }
        }

        /// <summary>
        /// 删除单据
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData DeleteBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam processPr = new TBillProcessParam();
                processPr.FromHash(ABillParams);

                // Delete, audit and save differ only in which shared function receives the parsed
                // parameters; this service adds no checks of its own around them.
                return BillProcessFunc.DeleteBill(dbHelper, processPr);
            }
        }
        /// <summary>
        /// 单据审核\弃审方法
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData AuditingBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam processPr = new TBillProcessParam();
                processPr.FromHash(ABillParams);

                return BillProcessFunc.AuditingBill(dbHelper, processPr);
            }
        }
        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public override DefaultRetData SaveBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam processPr = new TBillProcessParam();
                processPr.FromHash(ABillParams);

                return BillProcessFunc.SaveBill(dbHelper, processPr);
            }
        }

        /// <summary>
        /// 单据直接验证审核处理方法
        /// </summary>
        /// <param name="ABillParams">客户端提交的参数包</param> 
        /// <returns>交易处理反馈数据</returns>
        [WebMethod, NeedSyncProxy]
        public override IHashObject CheckBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam processPr = new TBillProcessParam();
                processPr.FromHash(ABillParams);

                // Checking uses the conversion-specific routine of BillCheckFunc and passes its
                // hash result straight back to the client.
                return BillCheckFunc.CheckBillMoneyChange(dbHelper, processPr);
            }
        }
    }

}
