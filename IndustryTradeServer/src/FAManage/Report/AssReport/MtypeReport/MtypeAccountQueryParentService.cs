/*
 * Web methods behind an Mtype account query page. They build SELECT text against the Mtype table,
 * with caller ids quoted through EscapeSql, and pass it to MtypeAccountDAL, or they forward rights
 * checks to the DAL classes. No state is shared between the methods, so the client may call them
 * in any order. MtypeEmployeeAccountQueryService is a concrete subclass that only calls the base
 * setup.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public abstract class MtypeAccountQueryParentService : IndustryTradeServer.FAManage.Common.AccountQueryBaseService
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal. Null stays
        /// null, and string.Format then renders it as an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetMtypeBasicInfo(IHashObject queryParams)
        {
            int mtypeLeveal;
            // TryParse leaves mtypeLeveal at 0 when MtypeLeveal is missing or not numeric. The
            // filter then reads leveal <= 0 and leveal > 0, which matches no row, so the table
            // comes back empty.
            int.TryParse(queryParams.GetValue<string>("MtypeLeveal"), out mtypeLeveal);
            // A row is kept when the id filter is '00000' or typeId starts with it, and its level
            // is from 1 to mtypeLeveal. It must also be a leaf (sonnum = 0) or have a typeid
            // exactly 5 characters per level long. Example: with level 2, leaves at levels 1 and 2
            // are kept, plus any 10-character id.
            return MtypeAccountDAL.GetMtypeBasicInfo(
                    string.Format(@"select leveal,typeId,UserCode,FullName from Mtype 
                where ('{0}' = '00000' OR LEFT(typeId, LEN('{0}')) like '{0}') and deleted <> 1 and leveal <= {1}  and leveal > 0 
                and (sonnum = 0 or len(typeid) = 5 * {1})  order by typeid ", EscapeSql(queryParams.GetValue<string>("MtypeId")), mtypeLeveal));
        }

        [WebMethod,NeedSyncProxy]
        public IHashObject GetMtypeAssAtypeAccountData(string strMode, string strAtypeId)
        {
            int returnValue;
            IHashObject param = new HashObject();
            // The DAL fills returnValue through an out parameter, and both the code and the table
            // go back in one hash object.
            param["dataTable"] = MtypeAccountDAL.GetMtypeAssAtypeAccountData(strMode, strAtypeId, out returnValue);
            param["returnValue"] = returnValue;
            return param;
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetMtypeInfoById(string strMtypeMainId)
        {
            string strSql = "";
            // Empty, whitespace-only or '00000' ids skip the real lookup and yield a fixed level-0
            // row with typeId '00000', one per Mtype row whose typeid is '00000'.
            if (string.IsNullOrEmpty(strMtypeMainId) || string.IsNullOrEmpty(strMtypeMainId.Trim()) || strMtypeMainId.Equals("00000"))
                strSql = "select 0 as leveal, '00000' as typeId, '项目资料' as UserCode, '项目资料' as  FullName from Mtype where typeid = '00000'";
            else
                strSql = string.Format(@"select leveal,typeId,UserCode,FullName from Mtype where typeid = '{0}' and deleted <> 1 order by typeid ", EscapeSql(strMtypeMainId));
            return MtypeAccountDAL.GetMtypeBasicInfo(strSql);
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetMtypeDetailInfoById(string strMtypeMainId)
        {
            string strSql = "";
            // With no id, every live row above level 0 is listed. Otherwise only rows whose first
            // five characters equal the given id are listed, for example the subtree under a
            // five-character id.
            if (string.IsNullOrEmpty(strMtypeMainId) || string.IsNullOrEmpty(strMtypeMainId.Trim()))
                strSql = "select leveal,typeId,UserCode,FullName from Mtype where leveal > 0 and deleted <> 1 order by typeid";
            else
                strSql = string.Format(@"select leveal,typeId,UserCode,FullName from Mtype where leveal > 0 and LEFT(typeid, 5) = '{0}' and deleted <> 1 order by typeid ", EscapeSql(strMtypeMainId));
            return MtypeAccountDAL.GetMtypeBasicInfo(strSql);
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckBTypeRight(string strTypeID)
        {
            return AssReportDAL.HasVendorOrCustomerRights(strTypeID);
        }


        [WebMethod,NeedSyncProxy]
        public bool CheckDepartmentRights(string strTypeID)
        {
            return MtypeAccountDAL.HasDepartmentRights(strTypeID);
        }

    }

    public class MtypeEmployeeAccountQueryService:MtypeAccountQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
