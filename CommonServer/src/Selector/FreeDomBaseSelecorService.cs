/*
 * Looks up configuration for a bill type's free data items and custom fields, and resolves a
 * selected value. The two lookup methods each run a stored procedure tagged with version BS. Each
 * returns the first row as a hash object, or an empty one when no row comes back. GetSelecorResult
 * runs a value procedure, checking any caller-named procedure against FreeDomBasicType first, and
 * returns one column of the first row.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class FreeDomBaseSelecorService : PageService
    {
        //获取自由数据项
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetFreeDomSelect(int vchtype, int DataArea, string fieldName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchtType", vchtype);
                dbHelper.AddParameter("@DataArea", DataArea);
                dbHelper.AddParameter("@FieldName", fieldName);
                dbHelper.AddParameter("@Version","BS");
                System.Data.DataTable querydata = dbHelper.ExecuteProcedure("P_XIWA_GetFreeDomSelect");
                if (querydata.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(querydata);
                else
                    return new HashObject();
            }
        }
        //获取自定义数据项
        [WebMethod]
        public IHashObject GetCustomSelect(int vchtype, int datatype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchtType", vchtype);
                dbHelper.AddParameter("@DataType", datatype);
                dbHelper.AddParameter("@Version","BS");
                System.Data.DataTable querydata = dbHelper.ExecuteProcedure("P_XIWA_GetCustomBaseSelect");
                if (querydata.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(querydata);
                else
                    return new HashObject();
            }
        }
        /// <summary>
        /// 获取返回信息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetSelecorResult(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // With no procname, the default value procedure is used. A named procedure must
                // appear in FreeDomBasicType.ProcName, otherwise ArgumentException is thrown
                // before any parameter is bound.
                string sprocName = param.GetValue<string>("procname");
                if (string.IsNullOrEmpty(sprocName))
                    sprocName = "P_XIWA_GetFreeDomSelectBaseData";
                else if (!IsFreeDomBasicProc(sprocName))
                    throw new ArgumentException("procname");
                dbHelper.AddParameter("@BasicType", param.GetValue<string>("basictype"));
                dbHelper.AddParameter("@BasicTable", param.GetValue<string>("basictable"));
                dbHelper.AddParameter("@szTypeId", param.GetValue<string>("typeid"));
                dbHelper.AddParameter("@ReturnTypeField", param.GetValue<string>("returntypefield"));
                System.Data.DataTable querydata = dbHelper.ExecuteProcedure(sprocName);
                // The column read is the one named by returntypefield, so that name must match a
                // column the procedure returns. No rows yields an empty string.
                if (querydata.Rows.Count > 0)
                    return querydata.Rows[0][param.GetValue<string>("returntypefield")].ToString();
                else
                    return "";
            }
        }

        private static bool IsFreeDomBasicProc(string procName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ProcName", procName);
                // Opens its own DbHelper and reports whether at least one FreeDomBasicType row has
                // exactly this ProcName.
                return dbHelper.ExecuteSQL("SELECT ProcName FROM FreeDomBasicType WHERE ProcName = @ProcName").Rows.Count > 0;
            }
        }
    }
}
