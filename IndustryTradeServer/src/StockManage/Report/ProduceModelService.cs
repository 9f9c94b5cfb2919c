/*
 * Serves the list of PtypeProdureNdx models and the calls its page makes. GetDataSource fills
 * Context with the grid table. The grid marks each model as assemble, split or both, based on its
 * TYPE value. SetQueryParams overwrites the base query defaults with fixed values. The remaining
 * web methods each open their own DbHelper for a single job: one asks p_gbl_GetJxcPeriodOrDate for
 * a period, one deletes a model with its detail rows, and two check a model by ID.
 */
using System;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;

namespace IndustryTradeServer.StockManage.Report
{
    public class ProduceModelService : CommonServer.Report.BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void GetDataSource()
        {
            // Runs the same query as the GetGridData web method, so the first page render and
            // later client calls return identical tables.
            Context["dataSource"] = GetGridData();
        }

        [WebMethod]
        public DataTable GetGridData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // TYPE 1 marks a row Assemble only, 2 marks it Split only, and 3 marks it both;
                // any other value leaves both columns empty.
                return dbHelper.ExecuteSQL(@"SELECT ID, FULLNAME, PTYPEID, COMMENT, USERCODE, 
                                            CASE WHEN [TYPE] IN (1, 3) THEN '√' ELSE '' END AS Assemble, 
                                            CASE WHEN [TYPE] IN (2, 3) THEN '√' ELSE '' END AS Split 
                                            FROM dbo.PtypeProdureNdx");
            }
        }

        protected override void SetQueryParams()
        {
            // The base runs first, so these fixed values replace anything it set under the same
            // keys.
            base.SetQueryParams();
            queryParams["lMode"] = "R";
            queryParams["DbName"] = "Ndx";
            queryParams["NdxId"] = 0;
            queryParams["PTypeId"] = "00000";
            queryParams["FullName"] = "FullName";
            queryParams["Qty"] = 0;
            queryParams["DlyId"] = 0;
            queryParams["Comment"] = "m";
            queryParams["KTypeId"] = "0";
            queryParams["cMode"] = 0;
            queryParams["ETypeId"] = "";
            queryParams["szType"] = "";
            queryParams["btCustom01"] = "";
            queryParams["btCustom02"] = 0;
        }

        [WebMethod]
        public IHashObject GetJxcPeriod()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This empty hash is replaced through the out parameter of the procedure call
                // below.
                IHashObject retHash = new HashObject();
                HashObject tmpHash = new HashObject();
                tmpHash["lMode"] = 1;
                tmpHash["Period"] = 0;
                tmpHash["BeginDate"] = "2008-09-01";
                tmpHash["EndDate"] = "2008-09-30";
                // @lMode is a plain input. Period and the two dates are input-output parameters,
                // so the values in tmpHash are only starting values and the procedure's results
                // come back in retHash.
                dbHelper.AddParameter("@lMode", tmpHash.GetValue<int>("lMode"));
                dbHelper.AddInputOutputParameter("@lPeriod", tmpHash.GetValue<int>("Period"));
                dbHelper.AddInputOutputParameter("@szBeginDate", tmpHash.GetValue<string>("BeginDate"));
                dbHelper.AddInputOutputParameter("@szEndDate", tmpHash.GetValue<string>("EndDate"));
                int ret = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("p_gbl_GetJxcPeriodOrDate", out retHash);
                // The procedure's return value is put in the output hash under "ret", next to the
                // output parameters.
                retHash["ret"] = ret;
                return retHash;
            }
        }

        [WebMethod]
        public bool DeleteModel(int nId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ID", nId);
                // The model and its detail rows are deleted in one batch; the method returns true
                // only when ExecuteNonQuerySQL reports a number above zero.
                return dbHelper.ExecuteNonQuerySQL(@"DELETE FROM PtypeProdureNdx WHERE [ID] = @ID
                                            DELETE FROM PtypeProdureDly WHERE [NDXID] = @ID
                                            SELECT @@ROWCOUNT") > 0;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckModelIsAssemble(int modelId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Matches only Type 1 or 3, the same values that show the Assemble mark in
                // GetGridData; the result is true when ExecuteIntSQL gives a nonzero value.
                string sql = string.Format(@"Select * From PtypeProdureNdx Where Type In (1, 3) and ID ={0}", modelId);
                return dbHelper.ExecuteIntSQL(sql) != 0 ? true : false;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckModelIsExists(int modelId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The same check as CheckModelIsAssemble, without the Type filter, so a model of
                // any type counts.
                string sql = string.Format(@"Select * From PtypeProdureNdx Where ID ={0}", modelId);
                return dbHelper.ExecuteIntSQL(sql) != 0 ? true : false;
            }
        }
    }
}
