/*
 * Turns bill requests into database work. Each mutating operation builds a BillProcessFactory from
 * the caller's DbHelper, a TBillProcessMode and the TBillProcessParam, then returns what its
 * Process call yields, so these methods differ only in the mode they pass. LoadBillData reads a
 * bill directly through a chain of stored procedures on the same DbHelper. It fetches the title
 * row, then detail rows from the draft or formal procedure, then extra data for formal bills, then
 * serial numbers, and most later steps depend on earlier ones having returned rows.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace ServerCommonLibrary.Bills
{
    /// <summary>
    /// 提供单据处理的静态函数方法。
    /// </summary>
    public static class BillProcessFunc
    {
        /// <summary>
        /// 保存业务单据。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData SaveBill(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // The connection and parameters go to the factory unchanged, and the DefaultRetData
            // from Process is handed back without inspection, so every error code comes from the
            // processing layer.
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.Save, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 保存草稿单据。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData SaveDraft(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.Draft, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 审核业务单据。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData AuditingBill(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.Auditing, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 保存并审核业务单据。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData SaveAndAudit(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.SaveAndAudit, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 反审单据；审核人与反审人为同一个人。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData UnAuditing(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.UnAuditing, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 驳回单据；审核人为系统管理员，驳回人为审核人；
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData ReAuditing(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.ReAuditing, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 删除单据；调用该接口删除的单据审核状态须为未审核。
        /// <para>当单据为草稿时，将删除草稿单据。</para>
        /// <para>当单据为正式单据时，将删除并归档单据.</para>
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData DeleteBill(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.Delete, FBillProcessParam);
            return processFactory.Process();
        }
        /// <summary>
        /// 内部调入成本价转采购价；需要先通过参数检查调入单是否已经转成过采购价；
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData InstockValueToBuy(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // This conversion runs under the generic TurnBill mode, so anything that alters
            // TurnBill processing alters this entry point too.
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.TurnBill, FBillProcessParam);
            return processFactory.Process();
        }

        /// <summary>
        /// 单据重新结算；系统管理员调用。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillProcessParam">单据处理参数类实例</param>
        /// <returns>数据处理结果</returns>
        public static DefaultRetData ReSettle(DbHelper dbHelper, TBillProcessParam FBillProcessParam)
        {
            // ReSettle has no explicit value in TBillProcessMode, so it takes 11, one past
            // TurnBill = 10; inserting a member before it would change the mode sent here.
            var processFactory = new BillProcessFactory(dbHelper, TBillProcessMode.ReSettle, FBillProcessParam);
            return processFactory.Process();

        }


        /// <summary>
        /// 加载业务单据，包括单据Title及列表数据、存货序列号。
        /// </summary>
        /// <param name="dbHelper">数据库连接对象</param>
        /// <param name="FBillLoadParams">单据数据加载参数类实例</param>
        /// <returns>单据数据加载结果</returns>
        public static RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // Fields are filled only by the steps that run: otherData stays unset for drafts, and
            // serialdata stays unset whenever openBill ends up false.
            var result = new RetBillData();

            // The title procedure is looked up by VchType. Parameters are added just before each
            // ExecuteProcedure call, and VchCode and VchType are added again before every later
            // call rather than reused.
            var vchProcName = GlobalStaticParams.GetBillNdxProcName(FBillLoadParams.VchType);
            dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
            dbHelper.AddParameter("@VchType", FBillLoadParams.VchType);
            result.ndxData = dbHelper.ExecuteProcedure(vchProcName); //单据Title数据
            // Zero title rows leaves openBill false, which blocks the other-data and serial steps;
            // the detail query below is not gated on it.
            result.openBill = result.ndxData.Rows.Count > 0; //单据Title数据不为空时，认为可以打开该单据
            //打开的要么正式单据，要么草稿单据
            //打开单据时，要先判断是否是草稿单据
            int draft=2;
            // draft starts at 2, so a missing title row or a title set without a draft column
            // counts as a formal bill. Only a first-row draft value of 1 switches to
            // GetBillDraftProcName; 0 or an absent column keeps GetBillDlyProcName.
            if (result.openBill && result.ndxData.Columns.Contains("draft"))
                draft = AppUtils.ToInt32(result.ndxData.Rows[0]["draft"]);
            if (draft==1)
            {
                vchProcName = GlobalStaticParams.GetBillDraftProcName(FBillLoadParams.VchType);
                dbHelper.AddParameter("@VchType", FBillLoadParams.VchType);
            }
            else
                vchProcName = GlobalStaticParams.GetBillDlyProcName(FBillLoadParams.VchType);
            // When no detail procedure is configured for the VchType, this step is skipped and
            // openBill keeps the title result alone. When it runs with no title row, openBill
            // stays false regardless of the detail rows.
            if (!string.IsNullOrEmpty(vchProcName))
            {
                dbHelper.AddParameter("@nMode", FBillLoadParams.BillType);
                dbHelper.AddParameter("@Vchcode", FBillLoadParams.VchCode);
                dbHelper.AddParameter("@operatorid", CurrentUser.GetCurrentUserId());
                result.listData = dbHelper.ExecuteProcedure(vchProcName); //单据列表数据
                result.openBill = result.openBill && result.listData.Rows.Count > 0;//单据列表数据不为空时，才能打开单据
            }
            //加载其他数据：付款账户、可转入仓库、部门权限集、项目合同权限集等
            if (result.openBill)
            {
                // Drafts skip P_Xiwa_JxcLoadOther, so otherData is never set for them.
                if (draft!=1)
                {
                    dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                    dbHelper.AddParameter("@VchType", FBillLoadParams.VchType);
                    result.otherData = dbHelper.ExecuteProcedure("P_Xiwa_JxcLoadOther"); //单据其他数据:可转入当前用户的仓库，当前用户的部门/项目权限集。
                }
            }
            //加载存货序列号
            if (result.openBill)
            {
                // The name is reset so the serial-number procedure is chosen independently of the
                // detail one.
                vchProcName = "";
                if (draft==1)
                {
                    // A draft's serial procedure can be overridden per VchType through this
                    // plug-in table. A missing row or an empty ProcName falls back to
                    // P_Bill_LoadDraftBillSerialInfo.
                    string strSql = "Select ProcName From T_Inf_PlugIn_DraftBillLoadSerialProc Where VchType = @Vchtype";
                    dbHelper.AddParameter("@Vchtype", FBillLoadParams.VchType);
                    System.Data.DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSql);
                    if (row != null)
                        vchProcName = row["procname"].ToString();
                    if (string.IsNullOrEmpty(vchProcName))
                        vchProcName = "P_Bill_LoadDraftBillSerialInfo";
                }
                else //判断是否取在途序列号，如果是入库类单据则取在途序列号，其他取正式的序列号
                {
                    if (BillBasicConfig.AllFactStockVchTypes.Contains(FBillLoadParams.VchType))
                        vchProcName = "P_Bill_LoadBillFactSerialInfo";
                    else
                        vchProcName = "P_Bill_LoadBillSerialInfo";
                }
                dbHelper.AddParameter("@VchCode", FBillLoadParams.VchCode);
                dbHelper.AddParameter("@VchType", FBillLoadParams.VchType);
                System.Data.DataTable dtSerial = dbHelper.ExecuteProcedure(vchProcName);
                // DataTable.Select returns a DataRow array. For VchType 21 or 48 only rows with
                // InOut = 1 are kept; for any other type the always-true "1 = 1" filter returns
                // every row.
                if (FBillLoadParams.VchType == 21 || FBillLoadParams.VchType == 48)  //销售出库和调拨单只取出库序列号
                    result.serialdata = dtSerial.Select("InOut = 1");
                else
                    result.serialdata = dtSerial.Select("1 = 1");
            }
            // A false openBill means the bill should not be opened, even though ndxData and
            // possibly listData hold rows.
            return result;
        }

    }
}
