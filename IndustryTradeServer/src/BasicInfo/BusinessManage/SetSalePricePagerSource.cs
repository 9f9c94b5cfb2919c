/*
 * Serves the inventory sale price settings page. Initialize installs a
 * SetSalePricePagerSourceOther whose BaseMode "K" makes the first query return an empty table. Web
 * methods do four jobs: read the price column layout, save edited prices as XML through
 * P_XIWA_SaveWJGLData, store formula prices, and export selected grid rows to an Excel file or
 * import prices. After a formula save or an import, each stored procedure named in
 * T_Inf_PlugIn_AfterPtypeSetPrice is called with an XML description of the affected items.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    /// <summary>
    /// 存货售价设置
    /// </summary>
    public class SetSalePriceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Default query: BaseMode "K" short-circuits both pager sources to an empty table.
            // "00000" is the ParTypeId value that SetSalePricePagerSource widens to "%", and nUnit
            // "0" matches the "全部" (all) entry of the unit filter.
            HashObject initParams = new HashObject();
            initParams["BaseMode"] = "K";
            initParams["ParTypeId"] = "00000";
            initParams["nUnit"] = "0";
            Context["dataSource"] = new SetSalePricePagerSourceOther(AppUtils.ConnectionString, initParams);
            Context["InitFilter"] = GetInitFilter();
        }

        [WebMethod]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An empty ShowName falls back to FieldName. Rows come back ordered by
                // ColumnOrder, and ExportPtypeSalePrice places its price columns in that order.
                return dbHelper.ExecuteSQL("select ColumnOrder, FieldName, DataField, case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, Visible, CanSet from T_JXC_PtypePriceColumn order by ColumnOrder ");
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool IsDBToPager()
        {
            // Returns the negation of the DBToPagerType system setting.
            return !CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType);
        }

        /// <summary>
        /// Text/value pairs for the unit filter. The values "0" to "5" are strings, like the nUnit
        /// default set in Initialize.
        /// </summary>
        private DataTable GetInitFilter()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("text");
            dt.Columns.Add("value");
            dt.Rows.Add("全部", "0");
            dt.Rows.Add("基本单位", "1");
            dt.Rows.Add("辅助单位1", "2");
            dt.Rows.Add("辅助单位2", "3");
            dt.Rows.Add("入库单位", "4");
            dt.Rows.Add("出库单位", "5");
            return dt;
        }

        [WebMethod]
        public string UpdateSalePrice(string XML)
        {
            int result = 0;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject param = new HashObject();
                param["cXML"] = XML;
                result = dbHelper.ExecuteReturnValueProcedure("P_XIWA_SaveWJGLData", param);
            }
            // -1 means the chosen items were deleted or reclassified, and any other negative code
            // means a generic failure. Zero or positive returns an empty string, which the caller
            // treats as success.
            if (result == -1) return "所选存货已经被删除或分类，请重新选择存货。";
            else if (result < 0) return "数据更新失败，请稍后重试。";
            else return string.Empty;
        }

        [WebMethod]
        public HashObject GetAllSysValue(List<string> PriceSubNames)
        {
            HashObject values = new HashObject();
            foreach (string name in PriceSubNames)
            {
                // Each requested name becomes a key mapped to its system value.
                values.Add(name, CommonFunc.GetSysValue(name));
            }
            return values;
        }

        [WebMethod]
        public DataTable GetAutoSalePrice()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL("select * from T_GBL_AutoSalePrice");
            }
        }

        [WebMethod, NeedSyncProxy]
        public void SaveFormulaPrice(string pTypeID, int nMode, int nUnit, string nPrice, string nOperat, string nVaule)
        {
            // The formula price is stored first, and the plug-in procedures run afterwards so they
            // see the new price.
            BaseInfoProc.P_Jxc_AutoPrice(nMode, pTypeID, nUnit, nPrice, nOperat, nVaule);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Each plug-in receives a one-record XML document: Root wrapping a Record element
                // with a PtypeId attribute set to pTypeID.
                StringBuilder xml = new StringBuilder();
                xml.Append("<Root>");
                xml.Append("<Record ");
                xml.Append(string.Format("PtypeId=\"{0}\" ", pTypeID));
                xml.Append("/>");
                xml.Append("</Root>");
                string sql = "Select ProcName From T_Inf_PlugIn_AfterPtypeSetPrice";
                DataTable procs = dbHelper.ExecuteSQL(sql);
                foreach (DataRow row in procs.Rows)
                {
                    string procName = row["procname"].ToString();
                    // The command is shared across iterations, so parameters are cleared before
                    // each call to avoid passing @PtypeXml twice.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@PtypeXml", xml.ToString());
                    dbHelper.ExecuteNonQueryProcedure(procName);
                }
            }
        }

        [WebMethod]
        public string ExportPtypeSalePrice(List<IHashObject> dataSource)
        {
            MSExcel excel = new MSExcel();
            excel.CreateExceFile();
            // Row 1 is the header. Columns 1-3 are code, full name and unit, and each configured
            // price column follows from column 4 onward.
            excel.setValue(1, 1, 1, 1, "存货编号", 5);
            excel.setValue(1, 2, 1, 2, "存货全名", 5);
            excel.setValue(1, 3, 1, 3, "计量单位", 5);
            DataTable columns = GetPtypePriceColumn();
            for (int col = 0; col < columns.Rows.Count; col++)
            {
                excel.setValue(1, col + 4, 1, col + 4, columns.Rows[col]["FieldName"].ToString(), 5);
            }
            // The array is sized for every incoming row, but only rows whose "selectd" flag is
            // true are filled. rowCount counts those rows, and only that many rows are written to
            // the sheet.
            string[,] values = new string[dataSource.Count, columns.Rows.Count + 3];
            int rowCount = 0;
            foreach (IHashObject item in dataSource)
            {
                HashObject data = (HashObject)item;
                if (!data.GetValue<bool>("selectd", false)) continue;
                values[rowCount, 0] = data.GetValue<string>("ptypeid_pusercode");
                values[rowCount, 1] = data.GetValue<string>("ptypeid_pfullname");
                values[rowCount, 2] = data.GetValue<string>("unitname");
                for (int col = 0; col < columns.Rows.Count; col++)
                {
                    // Each price is read by the column's DataField in lower case, parsed as a
                    // double and written in invariant form, so "12.50" becomes "12.5". A missing
                    // or non-numeric value makes double.Parse throw and aborts the export.
                    values[rowCount, col + 3] = double.Parse(data.GetValue<string>(columns.Rows[col]["DataField"].ToString().ToLower()))
                        .ToString(CultureInfo.InvariantCulture);
                }
                rowCount++;
            }
            // With selected rows, data fills rows 2..rowCount+1 and the whole used block is
            // formatted as text ("@"). With none, the first 1000 rows are formatted as text,
            // leaving only the header.
            if (rowCount > 0)
            {
                excel.Formula(2, 1, rowCount + 1, columns.Rows.Count + 3, values);
                excel.NumberFormat(1, 1, rowCount + 1, columns.Rows.Count + 3, "@");
            }
            else excel.NumberFormat(1, 1, 1000, columns.Rows.Count + 3, "@");
            excel.SetCaption("存货售价设置");
            if (!Directory.Exists(CommonFunc.GetSystemDirectory() + "存货售价设置"))
                Directory.CreateDirectory(CommonFunc.GetSystemDirectory() + "存货售价设置");
            // A new GUID prefixes the file name so repeated exports never overwrite each other.
            // The full path is returned to the caller.
            string fileName = CommonFunc.GetSystemDirectory() + "存货售价设置\\" + Guid.NewGuid().ToString() + " 存货售价设置.xlsx";
            excel.SaveAs(fileName);
            return fileName;
        }

        [WebMethod]
        public IHashObject SaveImportSalePrice(string importXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                dbHelper.AddParameter("@DetailXML", importXml);
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                dbHelper.AddOutputParameter("@SuccessCount", 0);
                // The out argument replaces the HashObject created above with the procedure's
                // output parameters, including @SuccessCount. The returned table is then added
                // under "NewData" as an object list.
                DataTable newData = dbHelper.ExecuteProcedureAndOutputParameter("P_Jxc_ImportPtypeSalePrice", out result);
                result["NewData"] = DbHelper.DataTableToObjectList(newData);
                string sql = "Select ProcName From T_Inf_PlugIn_AfterPtypeSetPrice";
                DataTable procs = dbHelper.ExecuteSQL(sql);
                foreach (DataRow row in procs.Rows)
                {
                    string procName = row["procname"].ToString();
                    dbHelper.Command.Parameters.Clear();
                    // Unlike SaveFormulaPrice, the plug-ins here receive the raw import XML.
                    dbHelper.AddParameter("@PtypeXml", importXml);
                    dbHelper.ExecuteNonQueryProcedure(procName);
                }
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckBillDetailLimit()
        {
            return CommonFunc.GetDetailLimit(1832, 71);
        }
    }

    [Serializable]
    public class SetSalePricePagerSource : BaseReportPagerSource
    {
        public SetSalePricePagerSource(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams ;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            if (queryParams.GetValue<string>("BaseMode") == "K") return new DataTable();
            string strPtypeId = queryParams.GetValue<string>("ParTypeId", "");
            if (string.IsNullOrEmpty(strPtypeId) || strPtypeId == "00000") strPtypeId = "%";
            string nUnit = queryParams.GetValue<string>("nUnit");
            dbHelper.AddParameter("@Ptypeids", strPtypeId);
            dbHelper.AddParameter("@Unit", nUnit);
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("P_XIWA_SetSalePrice");
        }
    }

    /// <summary>
    /// Pager source that Initialize installs. It has the same "K" short-circuit, but ParTypeId goes
    /// to p_jxc_GetPtypePrice unchanged.
    /// </summary>
    [Serializable]
    public class SetSalePricePagerSourceOther : BaseReportPagerSourceOther
    {
        public SetSalePricePagerSourceOther(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            if (queryParams.GetValue<string>("BaseMode") == "K") return new DataTable();
            string strPtypeId = queryParams.GetValue<string>("ParTypeId", "");
            string nUnit = queryParams.GetValue<string>("nUnit");
            dbHelper.AddParameter("@PTypeId", strPtypeId);
            dbHelper.AddParameter("@Unit", nUnit);
            dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
            return dbHelper.ExecuteProcedure("p_jxc_GetPtypePrice");
        }
    }
}
