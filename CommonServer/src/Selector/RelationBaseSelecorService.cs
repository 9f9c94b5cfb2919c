/*
 * Fills related fields on a bill after a base item is chosen. GetRelationData reads the relation
 * rows for a bill type and source data type, and for each one calls GetBaseData with the chosen
 * typeid. GetBaseData looks up the base table, return field and procedure for the row's BasicType,
 * runs that procedure, and reads the return field from its first row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class RelationBaseSelecorService : PageService
    {
        [WebMethod]
        public List<IHashObject> GetRelationData(int vchtype, int sourcedatatype, string typeid)
        {
            List<IHashObject> results = new List<IHashObject>();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //根据所选单据类型和数据类型，以及结果类型，查找涉及到的数据项名，然后调用P_XIWA_GetFreeDomSelectBaseData
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@sourcedatatype", sourcedatatype);
                System.Data.DataTable dt = dbHelper.ExecuteSQL(@"Select * from T_GBL_FreeDomRelationBasic where vchtype = @vchtype and SourceDataType = @sourcedatatype");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IHashObject obj = new HashObject();                    
                    obj["datatype"] = dt.Rows[i]["DestDataType"].ToString();
                    // Each result pairs DestDataType with the looked-up value. BasicType must
                    // parse as an int, or int.Parse throws. The list stays empty when no relation
                    // rows exist.
                    obj["value"] = GetBaseData(typeid, int.Parse(dt.Rows[i]["BasicType"].ToString()), dt.Rows[i]["ReturnTypeName"].ToString());                    
                    results.Add(obj);
                }
            }
            return results;
        }

        private string GetBaseData(string typeid, int BasicType,string ReturnTypeName)
        {
            // An empty typeid returns an empty string before any connection is opened.
            if (string.IsNullOrEmpty(typeid))
                return string.Empty;
            DbHelper dbHelper = AppUtils.CreateDBHelper();
            try
            {
                dbHelper.AddParameter("@BasicType", BasicType);
                dbHelper.AddParameter("@ReturnTypeName", ReturnTypeName);
                // Only base types with IsForGrid 0 whose version is BS or empty are considered.
                // The left join leaves ReturnTypeField null when no return type of that name
                // exists.
                System.Data.DataTable querydata = dbHelper.ExecuteSQL(@"SELECT bt.BasicType, bt.BasicTable, br.ReturnTypeField, bt.ProcName FROM FreeDomBasicType bt 
                                                        LEFT JOIN FreeDomBasicReturnType br ON bt.BasicType = br.BasicType AND br.ReturnTypeName = @ReturnTypeName
                                                        WHERE (ISNULL(bt.Version, '') = '' OR bt.Version = 'BS') AND bt.IsForGrid = 0 AND bt.BasicType = @BasicType");
                if (querydata.Rows.Count > 0)
                {
                    string basictable = querydata.Rows[0]["BasicTable"].ToString();
                    string returntypefield = querydata.Rows[0]["ReturnTypeField"].ToString();
                    // A missing return field ends the lookup with an empty string, because there
                    // is no column to read afterwards.
                    if (string.IsNullOrEmpty(returntypefield))
                        return string.Empty;
                    string sprocName = querydata.Rows[0]["ProcName"].ToString();
                    // An empty ProcName falls back to the default value procedure.
                    if (string.IsNullOrEmpty(sprocName))
                        sprocName = "P_XIWA_GetFreeDomSelectBaseData";
                    dbHelper.AddParameter("@BasicType", BasicType);
                    dbHelper.AddParameter("@BasicTable", basictable);
                    dbHelper.AddParameter("@szTypeId", typeid);
                    dbHelper.AddParameter("@ReturnTypeField", returntypefield);
                    querydata = dbHelper.ExecuteProcedure(sprocName);
                    if (querydata.Rows.Count > 0)
                    {                        
                        return querydata.Rows[0][returntypefield].ToString();
                    }
                }
                return string.Empty;
            }
            finally
            {
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }
    }
}
