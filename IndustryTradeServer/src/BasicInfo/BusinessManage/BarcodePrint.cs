/*
 * Serves the barcode-printing page. Initialize puts a paging data source and a unit filter table
 * into the page context, and the web methods return product rows, unit barcodes and price-column
 * settings to the client. Product lookups read through GetUserHasRightsP with the current user id,
 * so they only see what that function returns for the user. Unit queries join T_Jxc_PtypeUnit to
 * ptype and brandtype. The caller's wsCondition text is placed right after the joins and followed
 * by AND terms, so it has to supply the WHERE clause itself. BarCodePagerSourceOther runs the same
 * unit query with an extra unit filter.
 */
using System;
using System.Collections;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class BarcodePrintService : PageService
    {
        /// <summary>
        /// The data source starts with an empty parameter set. With no wsCondition, its DoExQuery
        /// returns an empty table instead of querying.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IList list = new ArrayList();
            Context["DataSource"] = new BarCodePagerSourceOther(AppUtils.ConnectionString, new HashObject());
            Context["InitFilter"] = GetInitFilter();
        }

        private DataTable GetInitFilter()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("text");
            dt.Columns.Add("value");
            dt.Rows.Add("全部", "0");
            dt.Rows.Add("基本单位", "1");
            dt.Rows.Add("辅助单位1", "2");
            dt.Rows.Add("辅助单位2", "3");
            return dt;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable Judge(string ptypeid)
        {
            // This is a prefix match on TypeID: ptypeid "00001" matches "00001" and "0000100002"
            // alike. Only leaf rows (sonnum = 0) that are not deleted are returned, ordered by
            // UserCode, with Brand as '' when no brand row joins.
            string Sql = "select p.TypeID,p.BarCode,isnull(br.fullname,'') as Brand,p.preprice4 From GetUserHasRightsP('"+ CurrentUser.GetCurrentUserId() + "') p left join brandtype br on p.brandtypeid = br.typeid Where P.TypeID Like '' + @ptypeid + '%'and p.sonnum = 0 and p.Deleted = 0 order by p.UserCode ";
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                // A null ptypeid becomes "", so the LIKE pattern is just '%' and every leaf
                // product the user can see is returned.
                dbhelper.AddParameter("@ptypeid", ptypeid ?? "");
                return dbhelper.ExecuteSQL(Sql);
            }
        }

        /// <summary>
        /// 根据ptypeid在ptype中搜索对应记录
        /// </summary>
        /// <param name="ptypeid"></param>
        [WebMethod, NeedSyncProxy]
        public DataTable GetPtype(string ptypeid)
        {
            // This is an exact match on typeId. The result is empty when the id is unknown or
            // GetUserHasRightsP does not return it for the current user.
            string Sql = "SELECT  UserCode,FullName,barcode,Standard,[Type],preprice4,Name,Comment1,Comment2,Comment3,Comment4,Comment5,Comment6,Comment7,Comment8   FROM GetUserHasRightsP('" + CurrentUser.GetCurrentUserId() + "')  WHERE typeId=@ptypeid ";
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                dbhelper.AddParameter("@ptypeid", ptypeid ?? "");
                return dbhelper.ExecuteSQL(Sql);
            }
        }

        /// <summary>
        /// 打印时检查存货是否已被删除或已被分类
        /// </summary>
        /// <param name="list">传入的参数列表</param>
        [WebMethod]
        public void CheckPtype(IList list)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sqlPtype = "";
                string sqlOther = "";

                // Null entries are skipped. Each remaining entry runs two count queries against
                // ptype directly, with no rights filter.
                foreach (IHashObject vl in list)
                {
                    if (vl == null)
                        continue;
                    sqlPtype = "select Count(1) from Ptype where Typeid=@ptypeid";
                    sqlOther = "select Count(1) from Ptype where Typeid = @ptypeid and SonNum <= 0";

                    dbHelper.AddParameter("@ptypeid", vl.GetValue<string>("ptypeid") ?? "");
                    // This check has to run first. For a missing row both counts are 0, so this
                    // order reports it as deleted rather than classified.
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sqlPtype) == 0, "存货已被删除，不能打印条码。");

                    dbHelper.AddParameter("@ptypeid", vl.GetValue<string>("ptypeid") ?? "");
                    // The row counts only while SonNum <= 0. Once the product has children, the
                    // count drops to 0 and the "classified" message is raised.
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sqlOther) == 0, "存货已被分类，不能打印条码。");
                }
            }
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetPtypeInfo(string parid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This returns only TypeIDs of visible, non-deleted leaf products under a parent
                // prefix.
                string sqlCommand = string.Format(@"select p.TypeID 
                                              From GetUserHasRightsP('{0}') p 
                                              left join brandtype br on p.brandtypeid = br.typeid 
                                              Where P.TypeID Like @parid 
	                                                and p.sonnum = 0 
                                                    and p.Deleted = 0 
                                              order by p.UserCode ", CurrentUser.GetCurrentUserId());

                // In C#, a null parid concatenates to "%", which matches every leaf product.
                dbHelper.AddParameter("@parid", parid + "%");
                return dbHelper.ExecuteSQL(sqlCommand);
            }
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetExistsPtypeInfo(string ptypeids)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The id list is turned into one parameter per id, and those parameter names fill
                // the IN list.
                string sqlCommand = string.Format(@"select p.TypeID as ptypeid,p.usercode as pusercode,p.fullname as pfullname,p.BarCode,isnull(br.fullname,'') as brfullname,p.preprice4
                                              From GetUserHasRightsP('{0}') p 
                                              left join brandtype br on p.brandtypeid = br.typeid 
                                              Where P.TypeID in ({1}) 
	                                                and p.sonnum = 0 
                                                    and p.Deleted = 0 
                                              order by p.UserCode ", CurrentUser.GetCurrentUserId(), BuildIdParameters(dbHelper, ptypeids));

                return dbHelper.ExecuteSQL(sqlCommand);
            }
        }

        private static string BuildIdParameters(DbHelper dbHelper, string ids)
        {
            string[] parts = (ids ?? "").Split(',');
            string[] names = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                names[i] = "@pid" + i;
                dbHelper.AddParameter(names[i], parts[i].Trim().Trim('\''));
            }
            return string.Join(",", names);
        }

        [WebMethod,NeedSyncProxy]
        public bool CheckPtypeExists(string ptypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This reads ptype directly, so it also finds deleted rows, parent nodes and rows
                // outside the user's rights.
                string sql = "IF EXISTS( SELECT 1 FROM ptype  "
                               + " WHERE typeId =@ptypeId ) "
                               + " SELECT 1 "
                               + " ELSE "
                               + "  SELECT 0 ";
                dbHelper.AddParameter("@ptypeId", ptypeId ?? "");
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetDataSource(string wsCondition)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result holds only units that have a non-empty barcode, ordered by product
                // code and then unit number.
                string sql = String.Format(@"select PU.PTypeID, isnull(br.fullname,'') as Brand, P.usercode, 
                                           PU.nUnit, PU.UnitName, PU.UnitRate, PU.RetailPrice, PU.BarCode 
                                           FROM T_Jxc_PtypeUnit PU LEFT JOIN ptype P ON PU.PtypeId = p.typeId 
                                              left join brandtype br on P.brandtypeid = br.typeid 
                                            {0}
                                           AND ISNULL(PU.BarCode, '') <> ''   
                                           Order By P.usercode, PU.nUnit ", wsCondition);
                
                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod,NeedSyncProxy]
        public DataTable GetNoBarCode(string wsCondition)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This is the opposite of GetDataSource: units with an empty barcode. Only units
                // that have a name, or the basic unit (nUnit = 1), are listed, so unused auxiliary
                // slots are left out. dwlx gives the unit's label text.
                string sql = String.Format(@"select  P.fullname, 
                                           Case PU.nUnit when 1 then '基本单位' when 2 then '辅助单位1' when 3 then '辅助单位2' else '' end  as dwlx 
                                           FROM T_Jxc_PtypeUnit PU LEFT JOIN ptype P ON PU.PtypeId = p.typeId  
                                            {0}
                                           AND ISNULL(PU.BarCode, '') = ''
                                           AND (ISNULL(PU.UnitName, '') <> '' or pu.nUnit = 1)   
                                           Order By P.usercode, PU.nUnit ", wsCondition);

                return dbHelper.ExecuteSQL(sql);
            }
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypePrice(string ptypeid, int nUnit)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This looks up one unit row of a product. When no row matches, it returns an
                // empty HashObject instead of null, so callers always get an object.
                dbHelper.AddParameter("@ptypeid", ptypeid);
                dbHelper.AddParameter("@nUnit", nUnit);
                DataTable dtUnit = dbHelper.ExecuteSQL("SELECT * FROM T_Jxc_PtypeUnit WHERE PtypeId = @ptypeid AND nUnit = @nUnit");
                if (dtUnit.Rows.Count > 0)
                    return DbHelper.DataTableFirstRowToObject(dtUnit);
                else
                    return new HashObject();
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypePriceColumn()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // RetailPrice and MinSalePrice are left out. An empty ShowName falls back to
                // FieldName, but a NULL ShowName does not match WHEN '' and stays NULL.
                return dbHelper.ExecuteSQL(@"select ColumnOrder, FieldName, DataField, 
                                                    case ShowName WHEN '' THEN FieldName ELSE ShowName END AS ShowName, 
                                                    Visible, CanSet 
                                             from T_JXC_PtypePriceColumn where Visible = 1 and DataField not in ('RetailPrice', 'MinSalePrice')  order by ColumnOrder");
            }
        }
    }

    [Serializable]
    public class BarCodePagerSourceOther : BaseReportPagerSourceOther
    {
        public BarCodePagerSourceOther(string dbConnection, HashObject queryParams)
            : base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // With an empty or missing wsCondition, this returns a table with no columns and never
            // touches the database.
            if (String.IsNullOrEmpty(queryParams.GetValue<string>("wsCondition")))
            {
                return new DataTable();
            }
            else
            {
                // Unit is the value picked from the InitFilter table. It is passed as a string and
                // compared with 0 and nUnit in SQL.
                dbHelper.AddParameter("@Unit", queryParams.GetValue<string>("Unit"));

                string sql = String.Format(@"select PU.PTypeID, isnull(br.fullname,'') as Brand, P.usercode, 
                                           PU.nUnit, PU.UnitName, PU.UnitRate, PU.RetailPrice, PU.BarCode 
                                           FROM T_Jxc_PtypeUnit PU LEFT JOIN ptype P ON PU.PtypeId = p.typeId 
                                              left join brandtype br on P.brandtypeid = br.typeid 
                                            {0}
                                           AND ISNULL(PU.BarCode, '') <> ''   
                                           AND ( @Unit = 0 or PU.nUnit = @Unit )
                                           Order By P.usercode, PU.nUnit ", queryParams.GetValue<string>("wsCondition"));

                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
