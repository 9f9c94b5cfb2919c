/*
 * Backs the accounting-period setup page. Initialization fills the context with the open period,
 * whether initial setup is over, the current year, a tree of years and a year-keyed map of period
 * rows, read from T_GBL_MonthProc and shared settings on one database helper. The web methods
 * delete a year, check and save period definitions sent as XML, and report whether cash data
 * exists; checking and deleting raise the stored procedure's @ErrMsg as an exception when it
 * returns a negative value.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;

namespace IndustryTradeServer.FAManage.Report
{
    public class PeriodSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                this.Context["openPeriod"] = MonthCommon.GetCurrentOpenPeriodSix(dbHelper);
                this.Context["iniOver"] = GlobalStaticParams.IniOver;
                this.Context["currentYear"] = CommonFunc.GetCurrentYear();
                this.Context["treeData"] = this.GetTreeData(dbHelper);
                this.Context["allPeriodData"] = this.GetAllPeriodData(dbHelper);
            }
        }
        /// <summary>
        /// 查看是否已经期初结束
        /// </summary>
        private bool GetIniOver(DbHelper dbHelper)
        {
            string sql = "SELECT SubValue FROM dbo.T_GBL_SysDataCW WHERE SubName = 'iniOver'";
            return Convert.ToBoolean(dbHelper.ExecuteIntSQL(sql));
        }
        /// <summary>
        /// 获取year的树形结构
        /// </summary>
        private TreeNodeData GetTreeData(DbHelper dbHelper)
        {
            TreeNodeData treeDatas = new TreeNodeData();
            // Each distinct year becomes a child node, in ascending order.
            DataTable rs = dbHelper.ExecuteSQL("Select Distinct Year From T_GBL_MonthProc Order By Year");
            for (int i = 0; i < rs.Rows.Count; i++)
                treeDatas.AddChild(rs.Rows[i]["Year"].ToString());
            return treeDatas;
        }

        /// <summary>
        /// 获取所有年对应的period
        /// </summary>
        private IHashObject GetAllPeriodData(DbHelper dbHelper)
        {
            IHashObject retValue = new HashObject();
            // Period holds the year in front of the period number, so a stored Year*100+3 with its
            // Year gives 3.
            DataTable dt = dbHelper.ExecuteSQL("SELECT Year, Period-Year*100 as Period, StartDate, EndDate FROM T_GBL_MonthProc Order By Year, Period");
            IHashObject objData;
            string year;
            IHashObjectList list;
            foreach (DataRow row in dt.Rows)
            {
                objData = new HashObject();
                year = row["Year"].ToString();
                objData["year"] = year;
                objData["period"] = row["Period"].ToString();
                objData["startdate"] = row["StartDate"].ToString();
                objData["enddate"] = row["EndDate"].ToString();
                // The first row of a year creates its list; later rows of that year append to it,
                // keeping the query's period order.
                if (!retValue.ContainsKey(year))
                {
                    list = new HashObjectList();
                    retValue[year] = list;
                }
                else
                    list = retValue[year] as IHashObjectList;
                list.Add(objData);
            }
            return retValue;
        }

        [WebMethod]
        public void DeleteYear(string year)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams = new HashObject();
                dbHelper.AddParameter("@year", year);
                // Starts empty and is read back as the exception message when the procedure
                // returns a negative value.
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                int retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_CustomMonthDelete", out outParams);
                if (retValue < 0)
                    throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
            }
        }

        [WebMethod]
        public void CheckSaveData(int period, string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject outParams = new HashObject();
                dbHelper.AddParameter("@OpenPeriod", period);
                dbHelper.AddParameter("@xml", xml);
                dbHelper.AddInputOutputParameter("@ErrMsg", "");
                // Sends the open period and the XML definitions; a negative return turns @ErrMsg
                // into an exception.
                int retValue = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GBL_CustomMonthCheck", out outParams);
                if (retValue < 0)
                    throw new Exception(outParams.GetValue<string>("@ErrMsg", ""));
            }
        }

        [WebMethod]
        public int SaveData(int period, string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OpenPeriod", period);
                dbHelper.AddParameter("@xml", xml);
                // No return value or error message is read here, unlike CheckSaveData; the result
                // is the current year read after the save.
                dbHelper.ExecuteNonQueryProcedure("P_GBL_CustomMonthSave");
                return CommonFunc.GetCurrentYear();
            }
        }

        [WebMethod]
        public bool CheckHasCashData()
        {
            // Delegates to the shared system-info procedure.
            return ServerCommonLibrary.Proc.SystemInfoProc.CheckHasCashData();
        }

    }
}
