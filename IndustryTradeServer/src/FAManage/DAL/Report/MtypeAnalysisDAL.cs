/*
 * Reads Mtype, account, department, employee, customer and vendor data for a category analysis
 * report. Each method opens its own DbHelper, binds its parameters and returns one query result.
 * The *Data methods return tree columns (typeid, parid, leveal, sonnum, fullname), while the
 * *RowData methods return flat typeid, usercode and fullname rows at one given leveal. Static
 * HashObject tables hold SQL fragments keyed by a ModuleType member's name, such as
 * "MtypeCustomer", and GetAssisAtypeIsExist splices one from atypeAssisFilter into its query.
 * Customer, vendor and department reads go through the operator-scoped functions GetUserHasRightsB
 * and GetUserHasRightsD, while the Mtype and Employee reads take no operator.
 */
using System.Data;
using Galbenia.Web.Script;

using ServerCommonLibrary.Common;
namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// Every field is static readonly and is filled by its initializer when the type is first used,
    /// so no query method depends on another having run first and they can be called in any order.
    /// The readonly modifier fixes only the table references, not their entries, and
    /// atypeAssisFilter is public.
    /// </summary>
    public static class MtypeAnalysisDAL
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public enum ModuleType
        {
            /// <summary>
            /// 按客户统计
            /// </summary>
            MtypeCustomer,
            /// <summary>
            /// 按客户展开
            /// </summary>
            CustomerMtype,
            /// <summary>
            /// 按部门统计
            /// </summary>
            MtypeDepartment,
            /// <summary>
            /// 按部门展开
            /// </summary>
            DepartmentMtype,
            /// <summary>
            /// 按员工统计
            /// </summary>
            MtypeEmployee,
            /// <summary>
            /// 按员工展开
            /// </summary>
            EmployeeMtype,
            /// <summary>
            /// 按供应商统计
            /// </summary>
            MtypeVendor,
            /// <summary>
            /// 按供应商展开
            /// </summary>
            VendorMtype
        }

        /// <summary>
        /// 初始化行sql条件
        /// </summary>
        private static readonly IHashObject InitConditionSql = new HashObject
                                                                   {
                                                                       //Note:辅助核算类型是客户,行是客户大类,应利用行内容是小集客户类表的辅助核算项目表(dialog数据源)
                                                                       {
                                                                           ModuleType.
                                                                               MtypeCustomer.ToString(),
                                                                           " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.clientid ) "
                                                                           },
                                                                       //Note:辅助核算类型是客户大类，行是客户小集,应利用行内容是客户大类的辅助核算项目表(dialog数据源)
                                                                       {
                                                                           ModuleType.
                                                                               CustomerMtype.ToString(),
                                                                           " AND LEN(da.clientid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.clientid ) "
                                                                           },
                                                                       //Note:辅助核算类型是部门,行是部门大类,应利用行内容是部门小集的辅助核算项目表(dialog数据源)
                                                                       {
                                                                           ModuleType.
                                                                               MtypeDepartment.ToString(),
                                                                           " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserDrights(@operatorId) t WHERE t.DTypeID = da.dtypeid ) "
                                                                           },
                                                                       //Note:辅助核算类型是大类,行是小类,应利用行内容是大类的辅助核算项目表(dialog数据源)
                                                                       {
                                                                           ModuleType.
                                                                               DepartmentMtype.ToString(),
                                                                           " AND LEN(da.dtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserDrights(@operatorId) t WHERE t.DTypeID = da.dtypeid ) "
                                                                           },
                                                                       //Note:按员工统计
                                                                       {
                                                                           ModuleType.
                                                                               MtypeEmployee.ToString(),
                                                                           " AND LEN(da.mtypeid) >= @rowLen "
                                                                           },
                                                                       //Note:按员工展开
                                                                       {
                                                                           ModuleType.
                                                                               EmployeeMtype.ToString(),
                                                                           " AND LEN(da.etypeid) >= @rowLen "
                                                                           },
                                                                       //Note:按供应商统计
                                                                       {
                                                                           ModuleType.
                                                                               MtypeVendor.ToString(),
                                                                           " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                           },
                                                                       //Note:按供应商展开
                                                                       {
                                                                           ModuleType.
                                                                               VendorMtype.ToString(),
                                                                           " AND LEN(da.btypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                           }
                                                                   };
        /// <summary>
        /// 统计列sql条件
        /// </summary>
        private static readonly IHashObject ConditionSql = new HashObject
                                                               {
                                                                   //Note:辅助核算类型是客户,统计列是客户大类,应利用统计列内容是小集客户类表的辅助核算项目表(dialog数据源)
                                                                   {
                                                                       ModuleType.
                                                                           MtypeCustomer.ToString(),
                                                                       " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                       },
                                                                   //Note:辅助核算类型是客户大类，统计列是客户小集,应利用统计列内容是客户大类的辅助核算项目表(dialog数据源)
                                                                   {
                                                                       ModuleType.
                                                                           CustomerMtype.ToString(),
                                                                       " AND LEN(da.btypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                       },
                                                                   //Note:辅助核算类型是部门,统计列是部门大类,应利用统计列内容是部门小集的辅助核算项目表(dialog数据源)
                                                                   {
                                                                       ModuleType.
                                                                           MtypeDepartment.ToString(),
                                                                       " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserDrights(@operatorId) t WHERE t.DTypeID = da.projectid ) "
                                                                       },
                                                                   //Note:辅助核算类型是大类,统计列是小类,应利用统计列内容是大类的辅助核算项目表(dialog数据源)
                                                                   {
                                                                       ModuleType.
                                                                           DepartmentMtype.ToString(),
                                                                       " AND LEN(da.projectid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserDrights(@operatorId) t WHERE t.DTypeID = da.projectid ) "
                                                                       },
                                                                   //Note:按员工统计
                                                                   {
                                                                       ModuleType.
                                                                           MtypeEmployee.ToString(),
                                                                       " AND LEN(da.mtypeid) >= @rowLen "
                                                                       },
                                                                   //Note:按员工展开
                                                                   {
                                                                       ModuleType.
                                                                           EmployeeMtype.ToString(),
                                                                       " AND LEN(da.etypeid) >= @rowLen "
                                                                       },
                                                                   //Note:按供应商统计
                                                                   {
                                                                       ModuleType.
                                                                           MtypeVendor.ToString(),
                                                                       " AND LEN(da.mtypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                       },
                                                                   //Note:按供应商展开
                                                                   {
                                                                       ModuleType.
                                                                           VendorMtype.ToString(),
                                                                       " AND LEN(da.btypeid) >= @rowLen AND EXISTS ( SELECT 1 FROM dbo.GetUserBrights(@operatorId) t WHERE t.BTypeID = da.btypeid ) "
                                                                       }
                                                               };
        /// <summary>
        /// 分组列Sql条件
        /// </summary>
        private static readonly IHashObject GroupBySql = new HashObject
                                                             {
                                                                 //Note:辅助核算类型是客户,行是客户大类，则应用Table中的btypeid分组
                                                                 {
                                                                     ModuleType.
                                                                         MtypeCustomer.ToString(),
                                                                     ",mtypeid,btypeid"
                                                                     },
                                                                 //Note:辅助核算类型是客户大类，行是客户，则普通科目应用Table中的btypeid分组,包含科目辅助属性的则按科目辅助属性分组
                                                                 {
                                                                     ModuleType.
                                                                         CustomerMtype.ToString(),
                                                                     ",btypeid,mtypeid"
                                                                     },
                                                                 //Note:辅助核算类型是部门，行是部门大类，则应用Table中的dtypeid分组
                                                                 {
                                                                     ModuleType.
                                                                         MtypeDepartment.ToString(),
                                                                     ",mtypeid,dtypeid"
                                                                     },
                                                                 //Note:辅助核算类型是部门大类，行是部门，则普通科目应用Table中的dtypeid分组,包含科目辅助属性的则按科目辅助属性分组
                                                                 {
                                                                     ModuleType.
                                                                         DepartmentMtype.ToString(),
                                                                     ",dtypeid,mtypeid"
                                                                     },
                                                                 //Note:按员工统计
                                                                 {
                                                                     ModuleType.
                                                                         MtypeEmployee.ToString(),
                                                                     ",mtypeid,etypeid"
                                                                     },
                                                                 //Note:按员工展开
                                                                 {
                                                                     ModuleType.
                                                                         EmployeeMtype.ToString(),
                                                                     ",etypeid,mtypeid"
                                                                     },
                                                                 //Note:按供应商统计
                                                                 {
                                                                     ModuleType.
                                                                         MtypeVendor.ToString(),
                                                                     ",mtypeid,btypeid"
                                                                     },
                                                                 //Note:按供应商展开
                                                                 {
                                                                     ModuleType.
                                                                         VendorMtype.ToString(),
                                                                     ",btypeid,mtypeid"
                                                                     }
                                                             };
        /// <summary>
        /// 辅助核算的具体明细
        /// </summary>
        public readonly static IHashObject atypeAssisFilter = new HashObject
                                                                  {
                                                                      {
                                                                          ModuleType.
                                                                              MtypeCustomer.ToString(),
                                                                          " AND CheckMtype = 1 AND CheckClient = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              CustomerMtype.ToString(),
                                                                          " AND CheckClient = 1 AND CheckMtype = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              MtypeDepartment.ToString(),
                                                                          " AND CheckMtype = 1 AND CheckDep = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              DepartmentMtype.ToString(),
                                                                          " AND CheckDep = 1 AND CheckMtype = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              MtypeEmployee.ToString(),
                                                                          " AND CheckMtype = 1 AND CheckEtype = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              EmployeeMtype.ToString(),
                                                                          " AND CheckEtype = 1 AND CheckMtype = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              MtypeVendor.ToString(),
                                                                          " AND CheckMtype = 1 AND CheckBtype = 1 "
                                                                          },
                                                                      {
                                                                          ModuleType.
                                                                              VendorMtype.ToString(),
                                                                          " AND CheckBtype = 1 AND CheckMtype = 1 "
                                                                          }
                                                                  };
        /// <summary>
        /// 判断该科目是否含有辅助核算
        /// </summary>
        /// <returns></returns>
        public static bool GetAssisAtypeIsExist(ModuleType moduleType)
        {
            // Each call gets a fresh helper, and the using block disposes it when the method
            // returns, including when the query throws.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The fragment is looked up by the enum member's name, with "" passed as the
                // fallback, and is concatenated into the text rather than bound. For MtypeCustomer
                // the condition becomes Deleted = 0 AND CheckMtype = 1 AND CheckClient = 1. Paired
                // members such as MtypeCustomer and CustomerMtype carry the same two flags in
                // swapped order, so they give the same answer. No account id is bound, so the
                // check spans every undeleted row of dbo.atypecw.
                string sqlStr = "IF EXISTS(SELECT 1 FROM dbo.atypecw WHERE Deleted = 0 " + atypeAssisFilter.GetValue(moduleType.ToString(), "") + @" ) 
                                                SELECT 1 ELSE SELECT  0";
                // The IF branch selects 1 when a matching row exists and 0 otherwise, so comparing
                // with 1 turns that single integer into the bool result.
                return dbHelper.ExecuteIntSQL(sqlStr) == 1;
            }
        }
        /// <summary>
        /// 获取科目的路径
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        public static DataTable GetAtypePath(string atypeId)
        {
            // Returning from inside the using block still disposes the helper after ExecuteSQL has
            // filled the DataTable, which the caller then uses without a connection.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The id is bound as a parameter and used only by the CTE's anchor member, which
                // picks the starting account without testing Deleted.
                dbHelper.AddParameter("@atypeId", atypeId);
                // The recursive member climbs one level per pass by joining each found row's parid
                // to an undeleted account's typeId, so the set holds the account and its live
                // ancestors. The walk stops when no parent matches, and a chain deeper than SQL
                // Server's default limit of 100 recursions makes the query fail. Rows whose typeId
                // is five characters or shorter are dropped, and ORDER BY UserCode lists the rest
                // in code order. The leading semicolon ends any earlier statement, which a WITH
                // clause needs.
                return
                    dbHelper.ExecuteSQL(
                        @";WITH  AtypePath
                                                AS ( SELECT typeId, parid, FullName, UserCode
                                                     FROM   dbo.atypecw
                                                     WHERE  typeid = @atypeId
                                                     UNION ALL
                                                     SELECT a.typeId, a.parid, a.FullName, a.UserCode
                                                     FROM   dbo.atypecw a ,
                                                            AtypePath b
                                                     WHERE  a.typeId = b.parid and a.Deleted = 0 )
                                          SELECT  typeId, parid, FullName, UserCode
                                          FROM    AtypePath
                                          WHERE   LEN(typeId) > 5
                                          ORDER BY UserCode");
            }
        }
            
        /// <summary>
        /// 获取大类数据
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMtypeData(string parTypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The trailing % turns LIKE into a prefix match. With parTypeId "00001", every
                // typeid starting with "00001" is returned, including "00001" itself. A null or
                // empty parTypeId becomes "%" and matches every undeleted row, and any % or _
                // inside the value also acts as a wildcard.
                dbHelper.AddParameter("@parTypeId", parTypeId + "%");
                // The CASE blanks ParId only for the row whose TypeId is '00000', so that row
                // comes back with no parent while every other row keeps its parid. Only rows with
                // deleted = 0 are read, so a NULL deleted flag also leaves a row out.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT typeid, Case When TypeId = '00000' Then '' Else parid End As ParId, leveal, sonnum, fullname
                                            FROM Mtype WHERE Typeid LIKE @parTypeId AND deleted = 0
                                            ORDER BY UserCode");
            }
        }

        /// <summary>
        /// 获取部门
        /// </summary>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetDtypeData(string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The operator id is passed to GetUserHasRightsD, so the result holds exactly the
                // rows that function returns for that operator. No level or deletion filter is
                // added here, and ORDER BY UserCode relies on the function exposing that column.
                dbHelper.AddParameter("@operatorId", operatorId);
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT typeid, parid, leveal, sonnum, fullname
                                            FROM GetUserHasRightsD(@operatorId)t
                                            ORDER BY UserCode");
            }
        }

        /// <summary>
        /// 获取员工
        /// </summary>
        /// <returns></returns>
        public static DataTable GetEtypeData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // No operator or deleted filter applies to employees. Only leveal > 0 trims rows,
                // so a row with leveal 0, a negative value or NULL is left out of the tree.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT typeid, parid, leveal, sonnum, fullname
                                            FROM Employee WHERE leveal > 0 ORDER BY UserCode");
            }
        }

        /// <summary>
        /// 获取客户
        /// </summary>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetCtypeData(string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Customers and vendors both come from GetUserHasRightsB for this operator, and
                // the isclient test below is what separates them.
                dbHelper.AddParameter("@operatorId", operatorId);
                // isclient = 1 keeps customers, while GetStypeData uses isclient = 0 for vendors,
                // so a row whose isclient is NULL appears in neither list.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT typeid, parid, leveal, sonnum, fullname
                                            FROM GetUserHasRightsB(@operatorId)t
                                            WHERE isclient = 1
                                            ORDER BY UserCode");
            }
        }

        /// <summary>
        /// 获取供应商
        /// </summary>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetStypeData(string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@operatorId", operatorId);
                // This is the same query as GetCtypeData except for isclient = 0, which keeps the
                // vendor rows that the operator may see.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT typeid, parid, leveal, sonnum, fullname
                                            FROM GetUserHasRightsB(@operatorId)t
                                            WHERE isclient = 0
                                            ORDER BY UserCode");
            }
        }

        /// <summary>
        /// 取得科目中的大类类别：0：无，1：客户，2：部门，3：员工，4：供应商
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        public static string GetAtypeMtypeId(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The account id is bound as a parameter, so quotes in it need no escaping.
                dbHelper.AddParameter("@atypeId", atypeId);
                // This reads the CheckMtypeID column of the account whose typeId matches and
                // returns it as text, so callers compare it with string codes rather than
                // integers.
                return dbHelper.ExecuteScalerSQL(
                    @"SELECT CheckMtypeID FROM dbo.atypecw WHERE typeId = @atypeId").ToString();
            }
        }

        /// <summary>
        /// 获取大类行数据
        /// </summary>
        /// <param name="level"></param>
        /// <param name="mtypeId"></param>
        /// <returns></returns>
        public static DataTable GetMtypeRowData(int level, string mtypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The prefix match limits rows to typeids starting with mtypeId. With mtypeId
                // "00001" and level 2, only leveal-2 rows whose typeid begins with "00001" come
                // back. A null mtypeId becomes "%" and removes the prefix limit.
                dbHelper.AddParameter("@mtypeId", mtypeId + "%");
                // leveal must equal the level exactly, so rows above or below that depth are
                // excluded, and a level that no row has yields an empty table.
                dbHelper.AddParameter("@level", level);
                // The deleted <> 1 test differs from GetMtypeData's deleted = 0 only for flag
                // values other than 0 and 1, and a NULL flag fails both tests. Only the id, user
                // code and full name are returned, with no parent or child counts.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT  typeid, usercode, fullname
                                            FROM    Mtype
                                            WHERE   deleted <> 1
                                                    AND leveal = @level
                                                    AND typeid LIKE @mtypeId
                                            ORDER BY usercode");
            }
        }

        /// <summary>
        /// 获取客户行数据
        /// </summary>
        /// <param name="level"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetCustomerRowData(int level, string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The operator id scopes rows to those GetUserHasRightsB returns for that
                // operator, and the bound level then picks one depth.
                dbHelper.AddParameter("@operatorId", operatorId);
                dbHelper.AddParameter("@level", level);
                // Unlike GetCtypeData, this keeps only customer rows at exactly leveal = @level. A
                // level with no visible customers gives an empty table.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT  typeid, usercode, fullname
                                            FROM    GetUserHasRightsB(@operatorId) t
                                            WHERE   leveal = @level
                                                    AND isclient = 1
                                            ORDER BY usercode");
            }
        }

        /// <summary>
        /// 获取部门行数据
        /// </summary>
        /// <param name="level"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetDepartmentRowData(int level, string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@operatorId", operatorId);
                dbHelper.AddParameter("@level", level);
                // This uses the same rights function as GetDtypeData, but it is cut to one leveal
                // and returns usercode instead of the tree columns.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT  typeid, usercode, fullname
                                            FROM    GetUserHasRightsD(@operatorId) t
                                            WHERE   leveal = @level
                                            ORDER BY usercode");
            }
        }

        /// <summary>
        /// 获取员工行数据
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static DataTable GetEmployeeRowData(int level)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@level", level);
                // Unlike GetEtypeData, this takes the level directly from the caller with no
                // leveal > 0 test, so asking for level 0 returns leveal-0 employee rows that
                // GetEtypeData leaves out.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT  typeid, usercode, fullname
                                            FROM    Employee
                                            WHERE   leveal = @level
                                            ORDER BY usercode");
            }
        }

        /// <summary>
        /// 获取供应商行数据
        /// </summary>
        /// <param name="level"></param>
        /// <param name="operatorId"></param>
        /// <returns></returns>
        public static DataTable GetVendorRowData(int level, string operatorId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@operatorId", operatorId);
                dbHelper.AddParameter("@level", level);
                // This is the vendor counterpart of GetCustomerRowData, with the same rights
                // function and level test but isclient = 0.
                return
                    dbHelper.ExecuteSQL(
                        @"SELECT  typeid, usercode, fullname
                                            FROM    GetUserHasRightsB(@operatorId) t
                                            WHERE   leveal = @level
                                                    AND isclient = 0
                                            ORDER BY usercode");
            }
        }
    }
}
