/*
 * Department variant of the base-type page service. Initialize fills the page context with a child
 * flag and the record to edit. SaveDepartment runs the department insert or update procedure and
 * clears caches. GetDtypeInfo loads one department row together with the full name of its linked
 * login user.
 */
using System.Data;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;

using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    public class DtypeInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            //定义服务参数
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            // Only a plain add with no copy source (copyId absent or "00000") starts from an empty
            // record; copying, editing and viewing all use the baseData passed in.
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["DTypeDetail"] = new HashObject();
            else//复制新增or修改or查询需要该数据
                Context["DTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            
        }

        [WebMethod]
        public IHashObject SaveDepartment(object[] procParam, bool isAdd)
        {
            // Writes "D" into the session mode, so inherited methods called later in this session
            // also act on departments.
            basemode = "D";
            IHashObject result = new HashObject();
            if (isAdd)
                result = BaseInfoProc.P_BS_Bas_InsertD(procParam, "P_BAS_InsertD", basemode);
            else {
                // The update result is wrapped under the "result" key, while an insert returns the
                // procedure's own hash.
                result["result"]= BaseInfoProc.P_BS_Bas_UpdateD(procParam, "P_BAS_updateD", basemode);
            }
            //保存后需要刷新缓存。
            string baseInfoKey = GetBaseInfoName(basemode);
            XWProfileCache.Current.InvalidateBaseInfoCache(baseInfoKey);            
            if (!isAdd) XWProfileCache.Current.InvalidateBaseInfoCache("employee");
            return result;
        }

        [WebMethod, NeedSyncProxy]
        public IHashObject GetDtypeInfo(string dtypeid)
        {
            // A null or empty id, or an id with no matching row, yields an empty HashObject rather
            // than null, unlike GetDetail.
            if (!string.IsNullOrEmpty(dtypeid)) {
                // The LEFT JOIN keeps departments with no matching login user; their ofullname is
                // then null.
                string sql = @"SELECT d.*, e.FullName AS ofullname FROM dbo.Department d 
                                   LEFT JOIN dbo.t_gbl_LoginUser e ON d.EtypeID = e.etypeId
                                   WHERE d.typeid = @DtypeId";
                using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                    dbHelper.AddParameter("@DtypeId", dtypeid);
                    DataTable table = dbHelper.ExecuteSQL(sql);
                    if (table.Rows.Count > 0)
                        return DbHelper.DataRowToObject(table.Rows[0]);
                    else
                        return new HashObject();
                }              
            }       
            return new HashObject();
        }
    }

}
