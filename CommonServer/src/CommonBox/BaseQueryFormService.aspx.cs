/*
 * Serves a query-form page. On initialization it loads period date ranges into Context, and its
 * web methods turn a reference-data id into a typeid/fullname pair for display. Most name lookups
 * follow one path: an empty id becomes "00000", and the name is first taken from BaseLocalData.
 * Only when that name is empty is the database queried, with a batch that returns the requested
 * row or, if it is absent, the "00000" row. GetVchTypeName, GetUserDefineName and GetFeeName skip
 * both the local data and the empty-id step and query the database directly. GetBillsInUse passes
 * its two strings to a stored procedure and returns the table it produces.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;

namespace CommonServer.CommonBox
{
    /// <summary>
    /// 查询服务
    /// </summary>
    public class BaseQueryFormService : PageService
    {
        /// <summary>
        /// Runs the base initialization first, then uses one DbHelper for two queries. It reads the
        /// stock period number and the accounting period number from the system settings table,
        /// then matches them against the month table to get date ranges. Results go into Context
        /// under JxcBeginDate/JxcEndDate, BeginDate/EndDate, YearBeginDate/YearEndDate, JxcPeriod
        /// and Period. Any period with no matching month row falls back to the current logon date,
        /// so each of these keys is given a value.
        /// </summary>
        public override void Initialize()
        {
            //重新加载进销存期间
            base.Initialize();
            // The using block disposes the helper once both queries are done; both reads share
            // this one helper.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // Only the two settings rows named JxcPeriod and Period are fetched, so the
                // resulting table holds at most these two SubName/SubValue pairs.
                string sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('JxcPeriod', 'Period')";
                // GetSubValue then picks each value out of this small table by its lowercase name;
                // the table is not used again after the two values are read.
                DataTable period = db.ExecuteSQL(sql);
                // The setting is converted to an int so it can be placed in the Period filter
                // below; for example, a stored value of "3" gives JxcPeriod = 3 and the filter
                // "Period=3".
                int JxcPeriod = AppUtils.ToInt32(CommonFunc.GetSubValue(period, "jxcperiod"));
                int Period = AppUtils.ToInt32(CommonFunc.GetSubValue(period, "period"));


                // The period variable is reused: from here on it holds every row of the month
                // table, with each row's StartDate, EndDate and Period number. All four lookups
                // below filter this one in-memory table instead of querying again.
                sql = "Select StartDate, EndDate, Period From T_Gbl_MonthProc";
                period = db.ExecuteSQL(sql);
                // DataTable.Select applies the filter expression in memory and returns the
                // matching rows as an array, which is empty when the month table has no row for
                // that period.
                DataRow[] dvPeriod = period.Select(string.Format("Period={0}", JxcPeriod));
                if (dvPeriod != null && dvPeriod.Length > 0)
                {
                    // Only the first matching row is used. Column lookup by name on a DataRow
                    // ignores case, so "startdate" finds the StartDate column. The value is stored
                    // as its ToString text.
                    Context["JxcBeginDate"] = dvPeriod[0]["startdate"].ToString();
                    Context["JxcEndDate"] = dvPeriod[0]["enddate"].ToString();
                }
                else
                {
                    // With no month row for the stock period, begin and end both become the logon
                    // date, which gives a one-day range.
                    Context["JxcBeginDate"] = CurrentUser.GetCurrentLogOnDate();
                    Context["JxcEndDate"] = CurrentUser.GetCurrentLogOnDate();
                }
                // Same lookup for the accounting period read from the Period setting, filling
                // BeginDate and EndDate. When both period numbers are equal, both ranges come from
                // the same month row.
                dvPeriod = period.Select(string.Format("Period={0}", Period));
                if (dvPeriod != null && dvPeriod.Length > 0)
                {
                    Context["BeginDate"] = dvPeriod[0]["startdate"].ToString();

                    Context["EndDate"] = dvPeriod[0]["enddate"].ToString();
                }
                else
                {
                    Context["BeginDate"] = CurrentUser.GetCurrentLogOnDate();
                    Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
                }
                // The year start is taken from the start date of month row 1, whatever the current
                // periods are.
                dvPeriod = period.Select("Period=1");
                if (dvPeriod != null && dvPeriod.Length > 0)
                    Context["YearBeginDate"] = dvPeriod[0]["startdate"].ToString();
                else
                    Context["YearBeginDate"] = CurrentUser.GetCurrentLogOnDate();
                // The year end is taken from the end date of month row 12; if the table has no
                // period 12, the logon date is used, as for the year start.
                dvPeriod = period.Select("Period=12");
                if (dvPeriod != null && dvPeriod.Length > 0)
                    Context["YearEndDate"] = dvPeriod[0]["enddate"].ToString();
                else
                    Context["YearEndDate"] = CurrentUser.GetCurrentLogOnDate();
                // The raw period numbers are stored as ints alongside the date strings.
                Context["JxcPeriod"] = JxcPeriod;
                Context["Period"] = Period;
            }
        }
        #region 基础资料名称
        /// <summary>
        /// 科目
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetAtypeName(string typeId)
        {
            // An empty or null id is replaced by "00000", the same id the SQL below falls back to,
            // so an empty request resolves to that row's name.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            // The result starts out as the requested id plus the name found in BaseLocalData, and
            // it is returned as it is when that name is not empty.
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetAtypeFullName(typeId);
            // Only an empty name from local data leads to a database read; in that case the method
            // returns the database row, not result.
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    // The batch returns the row for the requested id when it exists and otherwise
                    // the "00000" row. An unknown id such as "12345" therefore comes back with
                    // typeid "00000" and that row's name, not with the id that was asked for.
                    string sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId)
                                    Select TypeId, FullName From AtypeCw Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From AtypeCw Where TypeId = '00000'";
                    // The id is bound as a parameter rather than spliced into the SQL text.
                    db.AddParameter("@TypeId", typeId);
                    // The single row is converted to a hash object whose keys come from the
                    // selected TypeId and FullName columns.
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            // Local-data path: the requested id is echoed back with the name BaseLocalData
            // returned.
            return result;
        }
        /// <summary>
        /// 往来单位
        /// </summary>
        /// <param name="typeId"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBtypeName(string typeId, string mode)
        {
            // Empty ids default to "00000", as in the other lookups.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            // The default field pair is used for any mode other than BS, BC or BW, including null.
            // The comparisons are exact, so "bs" also takes the default.
            string szBtypeField = "btype";
            string szBfullNameField = "bfullname";
            // mode only picks which field pair BaseLocalData searches; the database fallback below
            // always reads the Btype table, whatever the mode.
            if (mode == "BS")//供应商
            {
                szBtypeField = "bvtype";
                szBfullNameField = "bvbfullname";
            }
            else if (mode == "BC")
            {
                szBtypeField = "bctype";
                szBfullNameField = "bcbfullname";
            }
            else if (mode == "BW")
            {
                szBtypeField = "bwtype";
                szBfullNameField = "bwbfullname";
            }
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Local lookup with the chosen pair; for example, mode "BC" searches field bctype and
            // takes the name from bcbfullname.
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetBaseFullName(szBtypeField, typeId, szBfullNameField);
            // As in GetAtypeName, only an empty local name reaches the database.
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Btype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Btype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Btype Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    // Unlike most lookups, the row is kept in a variable so that its name can be
                    // changed before it is returned.
                    IHashObject objResult = DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                    // When the database gave no typeid or fell back to "00000", the name is
                    // replaced by an "all" label that matches mode: suppliers for BS, customers
                    // for BC, processing units for BW, and all units otherwise.
                    if (string.IsNullOrEmpty(objResult.GetValue<string>("typeid")) || objResult.GetValue<string>("typeid").Equals("00000"))
                    {
                        if (mode == "BS")
                            objResult["fullname"] = "全部供应商";
                        else if (mode == "BC")
                            objResult["fullname"] = "全部客户";
                        else if (mode == "BW")
                            objResult["fullname"] = "全部加工单位";
                        else
                            objResult["fullname"] = "全部往来单位";
                    }
                    // Returned with the typeid the row carried, which is "00000" whenever the
                    // requested id was not found, even though the name was replaced.
                    return objResult;
                }
            }
            // Local-data path: the "all" labels are only applied on the database path, so a local
            // name found for "00000" is returned unchanged.
            return result;
        }
        /// <summary>
        /// 存货资料
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypeName(string typeId)
        {
            // Same path as GetAtypeName, with GetPtypeFullName as the local lookup and the Ptype
            // table as the database fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // An empty result here is the only trigger for the Ptype query below.
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetPtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Ptype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Ptype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Ptype Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 检验项目
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetTitypeName(string typeId)
        {
            // Same path for test items: local data through GetTItypeFullName, then the TestItem
            // table with the "00000" fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetTItypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From TestItem Where TypeId = @TypeId)
                                    Select TypeId, FullName From TestItem Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From TestItem Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 部门职员
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetEtypeName(string typeId)
        {
            // Id "99999" is answered before the empty-id step and without any lookup, returning a
            // fixed employee name in the usual typeid/fullname shape.
            if (typeId == "99999")
            {
                IHashObject other = new HashObject();
                other["typeid"] = typeId;
                other["fullname"] = "其他职员";
                return other;
            }
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            // All other ids follow the usual path, with the Employee table as the database
            // fallback.
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetEtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Employee Where TypeId = @TypeId)
                                    Select TypeId, FullName From Employee Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Employee Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 仓库
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetKtypeName(string typeId)
        {
            // The two listed stock ids skip every lookup and share one fixed warehouse name.
            if ((typeId == "9999900003") || (typeId == "9999900002"))
            {
                // The requested id is echoed back, so each of the two ids keeps its own typeid.
                IHashObject other = new HashObject();
                other["typeid"] = typeId;
                other["fullname"] = "代销业务仓库";
                return other;
            }
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            // Other ids follow the usual path against the Stock table.
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetKtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Stock Where TypeId = @TypeId)
                                    Select TypeId, FullName From Stock Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Stock Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 部门
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDtypeName(string typeId)
        {
            // Same path for departments, with the DepartMent table as the database fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetDtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From DepartMent Where TypeId = @TypeId)
                                    Select TypeId, FullName From DepartMent Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From DepartMent Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 单据类型
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetVchTypeName(string typeId)
        {
            // There is no empty-id step and no local data here: the id goes straight to the
            // database. Any id that is not found, including null, yields the row with VchType 0.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // dbo.GetVchtype() is queried as a table, and the batch calls it twice: once for
                // the existence test and once for the select. Aliasing VchType and Name to TypeId
                // and FullName gives the result the same shape as the other lookups.
                string sql = @"if exists(Select 1 From dbo.GetVchtype() Where VchType = @TypeId)
                                    Select VchType as TypeId, Name as FullName From dbo.GetVchtype() Where VchType = @TypeId
                                Else
                                    Select VchType as TypeId, Name as FullName From dbo.GetVchtype() Where VchType = 0";
                db.AddParameter("@TypeId", typeId);
                return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));

            }
        }
        /// <summary>
        /// 品牌
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetQTypeName(string typeId)
        {
            // Same path for brands, with GetBrandTypeFullName locally and the BrandType table as
            // the fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetBrandTypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From BrandType Where TypeId = @TypeId)
                                    Select TypeId, FullName From BrandType Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From BrandType Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 自定义资料1
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom1Name(string typeId)
        {
            // Custom1 to Custom4 each follow the same path, each with its own local lookup and its
            // own table.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetCustom1FullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Custom1 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom1 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom1 Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 自定义资料2
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom2Name(string typeId)
        {
            // Same as GetCustom1Name, against the Custom2 table.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetCustom2FullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Custom2 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom2 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom2 Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 自定义资料3
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom3Name(string typeId)
        {
            // Same as GetCustom1Name, against the Custom3 table.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetCustom3FullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Custom3 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom3 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom3 Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 自定义资料4
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom4Name(string typeId)
        {
            // Same as GetCustom1Name, against the Custom4 table.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetCustom4FullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Custom4 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom4 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom4 Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 通用独立资料
        /// </summary>
        /// <param name="typeId">编码</param>
        ///  <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetUserDefineName(string typeId)
        {
            // Like GetVchTypeName, this goes straight to the database. T_CW_UserDefined is keyed
            // by Id, the fallback is the row with Id 0, and the userdefined column is aliased as
            // FullName.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_CW_UserDefined Where Id = @TypeId)
                                    Select Id as TypeId, userdefined as FullName From T_CW_UserDefined Where Id = @TypeId
                                Else
                                    Select Id as TypeId, userdefined as FullName From T_CW_UserDefined Where Id = 0";
                db.AddParameter("@TypeId", typeId);
                return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
            }
        }
        /// <summary>
        /// 车间
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetWTypeName(string typeId)
        {
            // Same path for workshops, with the WorkShop table as the fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetWtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From WorkShop Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkShop Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkShop Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 机台
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetMTypeName(string typeId)
        {
            // Same path for machines; the local lookup is GetMtyepFullName and the database table
            // is Mtype.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetMtyepFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Mtype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Mtype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Mtype Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 费用类型
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetFeeName(string typeId)
        {
            // Goes straight to the database against Difatype, which is keyed by Rec. An unknown id
            // does not fall back to a stored row; it yields a constructed row with TypeId 0 and an
            // empty FullName.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From Difatype Where Rec = @TypeId)
                                    Select Rec as TypeId, Memo as FullName From Difatype Where Rec = @TypeId
                                Else
                                    Select 0 as TypeId, '' as FullName";
                db.AddParameter("@TypeId", typeId);
                return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));

            }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetOPtypeName(string typeId)
        {
            // Operators are looked up among employees. This uses the same local data and Employee
            // table as GetEtypeName, but without its "99999" case.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetEtypeFullName(typeId);
            // For "00000", a fixed "all operators" label replaces whatever local data returned, so
            // the database step is skipped for that id.
            if (string.IsNullOrEmpty(typeId) || typeId == "00000")
                result["fullname"] = "全部操作员";
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Employee Where TypeId = @TypeId)
                                    Select TypeId, FullName From Employee Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Employee Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    // The database row is kept so that a missing or "00000" result can receive the
                    // same all-operators label before it is returned.
                    IHashObject objResult = DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                    if (string.IsNullOrEmpty(objResult.GetValue<string>("typeid")) || objResult.GetValue<string>("typeid").Equals("00000"))
                        objResult["fullname"] = "全部操作员";
                    // Returned with the row's own typeid, which is "00000" whenever the requested
                    // id was not found.
                    return objResult;
                }
            }
            return result;
        }
        /// <summary>
        /// 工种
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetGZtypeName(string typeId)
        {
            // Same path for work types, with the WorkGroup table as the fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetGZtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From WorkGroup Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkGroup Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkGroup Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 工序
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetGXtypeName(string typeId)
        {
            // Same path for processes, with GetGxtypeFullName locally and the WorkProcess table as
            // the fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetGxtypeFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From WorkProcess Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkProcess Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkProcess Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }

        /// <summary>
        /// 职位
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPositionName(string typeId)
        {
            // Same path for positions, with the Position table as the fallback.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = ServerCommonLibrary.Common.BaseLocalData.GetPositionFullName(typeId);
            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (DbHelper db = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(Select 1 From Position Where TypeId = @TypeId)
                                    Select TypeId, FullName From Position Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Position Where TypeId = '00000'";
                    db.AddParameter("@TypeId", typeId);
                    return DbHelper.DataRowToObject(db.ExecuteSingleRowSQL(sql));
                }
            }
            return result;
        }
        /// <summary>
        /// 单据禁用状态
        /// </summary>
        /// <param name="vchtypes"></param>
        /// <param name="billNames"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetBillsInUse(string vchtypes, string billNames)
        {
            // Both strings are passed unchanged as @Vchtypes and @VchNames to
            // P_GBL_GetBillsNotInUsed. The rows and columns of the returned table are whatever
            // that procedure produces, and the helper is disposed once the table has been
            // returned.
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@Vchtypes", vchtypes);
                db.AddParameter("@VchNames", billNames);
                return db.ExecuteProcedure("P_GBL_GetBillsNotInUsed");
            }
        }
        #endregion
    }
}
