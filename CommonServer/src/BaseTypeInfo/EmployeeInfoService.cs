/*
 * Backs the employee setup page and its selector. Initialize puts an employee record, a child flag
 * and the logon date into the page Context. The web methods then run against the database or the
 * shared procedure helpers: EType saves an employee through the base class, CheckOP and
 * GetEmployeeByID query tables directly, and CheckXunJia delegates to BaseInfoProc. EType sets
 * basemode before it calls CallProc, so the base class knows which kind of record it is saving.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    public class EmployeeInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            // The base initialization runs first so that PageParams and Context are ready before
            // the detail record is chosen.
            base.Initialize();
           
            //判断是否为选择界面调用获取空的基本信息容器
            if (PageParams.GetValue<bool>("IsSelector"))
                Context["EmployeeDetail"] = new HashObject();
            else
            {
                //载入时是添加轻量型第一级则不加载数据
                // copyId=='00000':表示不是复制操作，执行添加/编辑操作
                OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
                // A missing copyId counts as "00000". A plain add therefore starts from an empty
                // record, while edits and copies (add with a real copyId) reuse the caller's
                // baseData.
                if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                    Context["EmployeeDetail"] = new HashObject();
                else
                    Context["EmployeeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            }
            
            // Context holds the negation of the incoming HasChild flag, so a record without
            // children is stored as true.
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
            Context["LogDate"] = CurrentUser.GetCurrentLogOnDate();
        }
        
        /// <summary>
        /// 对人员类型增删改操作
        /// </summary>
        /// <param name="procParam"></param>
        /// <param name="isAdd"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject EType(object[] procParam, bool isAdd)
        {
            // The base class reads basemode during CallProc, so it must be set before the call.
            basemode = "E";
            // On update, slot 19 of the parameter array is overwritten with CommonFunc.URL. Update
            // calls must therefore pass at least 20 elements, and any caller value in that slot is
            // discarded.
            if (!isAdd) procParam[19] = CommonFunc.URL;
            return CallProc(procParam, isAdd);
        }

        /// <summary>
        /// 检查指定人员是否对操作员
        /// </summary>
        /// <param name="etypeid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckOP(string etypeid)
        {
            // Returns true when at least one row in T_Gbl_LoginUser references the employee id,
            // and false otherwise.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(Select 1 From T_Gbl_LoginUser Where EtypeId = @EtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@EtypeId", etypeid);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 根据人员typeId得到设置界面所需的结果集
        /// </summary>
        /// <param name="etypeid"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject GetEmployeeByID(string etypeid)
        {
            // A null or empty id skips the database and returns an empty HashObject.
            if (!string.IsNullOrEmpty(etypeid))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    // The left join keeps employees without a department, whose edept is then
                    // null. A null or empty birthday or OnDutyDate comes back as '2000-01-01', and
                    // a missing Sex comes back as '男', so the form always receives a value for
                    // these fields.
                    string sql = @"SELECT e.typeid, e.parid,e.sonnum, e.usercode, e.fullname, e.[name], e.namepy, e.comment, e.department,   
                                             d.fullname as edept, case IsNull(e.birthday,'') when '' then '2000-01-01' else e.birthday end as birthday,   
                                             e.tel, e.address, e.creditupperlimit,case IsNull(e.OnDutyDate,'') when '' then '2000-01-01' else e.OnDutyDate end as OnDutyDate,e.Account,  
                                             case IsNull(e.Sex,'') when '' then '男' else e.Sex end as Sex ,e.ID,e.Education,e.Birthplace, e.Deleted
                                            FROM employee e Left Join department d On e.department = d.typeid 
                                            WHERE e.typeid = @EtypeId ORDER BY  e.usercode ";
                    dbHelper.AddParameter("@EtypeId", etypeid);
                    DataTable dataTable = dbHelper.ExecuteSQL(sql);
                    // Only the first row is converted. No matching employee gives an empty
                    // HashObject, not null.
                    if (dataTable.Rows.Count > 0)
                        return DbHelper.DataRowToObject(dataTable.Rows[0]);
                    return new HashObject();
                }
            }
            else
                return new HashObject();
        }

        /// <summary>
        /// 对人员进行往来串户检查
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public bool CheckXunJia(string typeid)
        {
            return BaseInfoProc.CheckXunJiaE(typeid);
        }
    }
}
