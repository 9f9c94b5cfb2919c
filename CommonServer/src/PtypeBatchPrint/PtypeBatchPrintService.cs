/*
 * Serves the product summary print page. It titles the page after the bill type and exposes
 * grouping settings, bill columns and footer switches. It also tracks per-bill print counts in
 * T_Bill_PrintCount, which CheckPrintPass combines with the print-password state from
 * CheckPrintPassNull.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace CommonServer.PtypeBatchPrint
{
    /// <summary>
    /// 商品排序汇总类
    /// </summary>
    public class PtypeBatchPrintService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("Vchtype")) + "汇总";
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetGroupSetting(int vchtype)
        {
            // Passes true as the second argument; the settings page calls the same procedure with
            // false.
            return PtypeBatchPrintProc.GetGroupSetting(vchtype, true);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetBillColumns(int vchtype)
        {
            return PtypeBatchPrintProc.GetBillColumns(vchtype);
        }

        [WebMethod, NeedSyncProxy]
        public bool IsShowQtyFooter()
        {
            return CommonFunc.IsShowQtyFooter();
        }

        [WebMethod, NeedSyncProxy]
        public bool IsShowAssistantQtyFooter()
        {
            // The assistant-quantity footer shows only when the main quantity footer is also
            // enabled.
            return CommonFunc.IsShowQtyFooter() && CommonFunc.IsShowAssistantQtyFooter();
        }

        /// <summary>
        /// 检查是否弄输入过打印密码
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool CheckPrintPass(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory billProc = new BillProcFactory(dbHelper);
                // These three parameters go onto the shared helper before CheckPrintPassNull,
                // which is built on that same helper. VchCode and VchType are added only
                // afterwards, for the count query.
                dbHelper.AddParameter("@cMode", "E");
                dbHelper.AddParameter("@Password", "");
                dbHelper.AddParameter("@NewPassword", "");
                int nullPass = billProc.CheckPrintPassNull();
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                const string checkPrintCoutSql = @"Select PrintCount From T_Bill_PrintCount Where VchCode = @VchCode and VchType = @VchType";
                int printCount = AppUtils.ToInt32(dbHelper.ExecuteIntSQL(checkPrintCoutSql)); 
                // True only when the bill has been printed at least once and CheckPrintPassNull
                // returned a positive value, so a never-printed bill always gives false.
                if (printCount > 0 && nullPass > 0)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 更新打印状态
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void UpdatePrintCount(int vchtype, int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The index table name depends on the bill type and is inserted into the SQL text
                // with string.Format, while the codes stay as parameters.
                string NdxName = GlobalStaticParams.GetBillNdxName(vchtype);
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                // Nothing happens unless the bill exists in its index table. If it does, the
                // counter is created at 1 or incremented, so the first call inserts 1 and the
                // third leaves 3.
                string updatePrintStatus = @"if exists(Select 1 From {0} Where VchCode = @VchCode)
                               Begin
                                   if exists(Select 1 From T_Bill_PrintCount Where VchCode = @VchCode and VchType = @VchType)
                                       Update T_Bill_PrintCount Set PrintCount = PrintCount + 1 Where VchCode = @VchCode and VchType = @VchType
                                   Else
                                       Insert Into T_Bill_PrintCount(VchCode, VchType, PrintCount) Values(@VchCode, @VchType, 1)
                               End";
                updatePrintStatus = string.Format(updatePrintStatus, NdxName);
                dbHelper.ExecuteNonQuerySQL(updatePrintStatus);
            }
        }
    }
}
