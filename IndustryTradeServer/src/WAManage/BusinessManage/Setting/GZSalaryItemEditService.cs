/*
 * Backs the salary item edit page with lookups and data checks. GetSubject and GetFullNameByTypeId
 * fetch account details for an item. GetSalaryItemByID loads one item by calling
 * GZDbHelp.GZManageSalaryItem with MType 'L', while GZManageSalaryItem passes the page's own
 * parameters and returns only the error code. Check and CheckSalaryItemData tell the page whether
 * an item already has salary data.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;

namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    public class GZSalaryItemEditService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 获取项目对应科目
        /// </summary>
        /// <param name="projectName"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetSubject(string projectName)
        {
            return GZDbHelp.GetSubject(projectName);
        }

        [WebMethod, NeedSyncProxy]
        public string GetFullNameByTypeId(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeId);
                string strSql = "Select FullName From atypecw Where Typeid = @typeid";
                // An empty name is returned when no atypecw row matches the type id.
                string value = Convert.ToString(dbHelper.ExecuteScalerSQL(strSql));
                return value;
            }
        }

        /// <summary>
        /// 验证是否能保存特定的项目
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [WebMethod]
        public bool Check(int id)
        {
            string sql ="";
            // Item 3 keeps its data in t_gz_salarypiece, so any row there counts; every other id
            // is matched against salaryid in t_gz_salarydly.
            if(id == 3)//计件工资
                sql = "if exists(select 1 from t_gz_salarypiece)  Select 1  Else  Select 0";
            else 
                sql = "if exists(select 1 from t_gz_salarydly where salaryid = '" + id + "') Select 1  Else  Select 0";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // True only when the query selects 1.
                string value = dbHelper.ExecuteScalerSQL(sql).ToString();
                if (value == "1")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// 检查特定项目是否已经有数据存在
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckSalaryItemData(int id)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@id", id);
                // Unlike Check, rows whose Total is 0 are not counted here.
                return dbHelper.ExecuteIntSQL(@"if exists(select 1 from t_gz_salarydly where Total <> 0 AND salaryid = @id)
                                                Select 1 Else Select 0") == 1;
            }
        }

        /// <summary>
        /// 根据Id查询GZSalaryItem的值
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public DataTable GetSalaryItemByID(int id)
        {
            int aErrorCode = 0;
            IHashObject param = new HashObject();
            // Only ID picks the item; the other fields are blank placeholders for the call.
            param["MType"] = 'L';
            param["ID"] = id;
            param["Name"] = "";
            param["Type"] = "";
            param["State"] = "";
            param["Orderid"] = 0;
            param["ATypeID"] = "";
            param["IsFixed"] ="";//编辑是此值的默认值
            return GZDbHelp.GZManageSalaryItem(out aErrorCode, param);
        }

        [NeedSyncProxy, WebMethod]
        public int GZManageSalaryItem(IHashObject param)
        {
            int aErrorCode = 0;
            // The returned table is discarded; the caller gets only the error code.
            GZDbHelp.GZManageSalaryItem(out aErrorCode, param);
            return aErrorCode;
        }

        
    }
}
