/*
 * Backs the test-item edit page. Initialize loads the item by typeId unless it is a fresh add. It
 * then records, for purchase, production and outsourced processing, whether the item is still
 * unused, using three existence queries on the matching test detail tables. The web methods expose
 * the single-item query, the three usage checks, and a save that delegates to the inherited
 * CallProc with basemode set to "TI".
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 测试项目管理中间层
    /// </summary>
    public class TItypeInfoService : BaseSimpleTypeInfoService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            // Unlike the other type services, an edit or copy reads the row from the database by
            // typeId instead of using a passed-in object.
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId", "00000") == "00000")
                Context["TestItemDetail"] = new HashObject();
            else
                Context["TestItemDetail"] = this.GetTestItemByID(PageParams.GetValue<string>("typeId"));
            Context["IsGM"] = CommonFunc.IsGM();
            Context["HasChild"] = !PageParams.GetValue<bool>("HasChild");
            Context["LogDate"] = CurrentUser.GetCurrentLogOnDate();
            // This test looks at cMode only. An Add that copies an existing item still gets all
            // three flags true, even though its details were loaded from the copied row.
            if (PageParams.GetValue<OperationMode>("cMode") == OperationMode.Add)
            {
                Context["NotUsedInBuy"] = true;
                Context["NotUsedInProduce"] = true;
                Context["NotUsedInConsign"] = true;
            }
            else
            {
                // Each flag negates the usage query, so true means no test detail row in that
                // business area references the item.
                Context["NotUsedInBuy"] = !CheckIsUsedInBuy(PageParams.GetValue<string>("typeId"));
                Context["NotUsedInProduce"] = !CheckIsUsedInProduce(PageParams.GetValue<string>("typeId"));
                Context["NotUsedInConsign"] = !CheckIsUsedInConsign(PageParams.GetValue<string>("typeId"));
            }
        }

        /// <summary>
        /// 字典表操作
        /// </summary>
        [WebMethod]
        public IHashObject TIType(object[] procParam, bool isAdd)
        {
            // The inherited basemode is set to "TI" before delegating, so CallProc runs under the
            // test-item mode for this request.
            basemode = "TI";
            return CallProc(procParam, isAdd);
        }

        /// <summary>
        /// 根据选中的id查询测试项目
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        public DataRow GetTestItemByID(string typeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeId", typeid);
                // The LEFT JOIN keeps items with no matching employee, and their efullname comes
                // back null. The item is matched on TypeID, and only the first row is returned.
                return dbHelper.ExecuteFirstRowSQL(@"SELECT  ti.Rec, ti.TypeID, ti.ParID, ti.leveal, ti.sonnum, ti.soncount,
                                                            ti.UserCode, ti.FullName, ti.Name, ti.NamePY, ti.TestStandard,
                                                            ti.ETypeID, ti.Comment, ti.bBuy, ti.bProduce, ti.bConsign, ti.deleted,
                                                            ti.ParRec, ti.UpdateTag, e.fullname as efullname
                                                    FROM dbo.TestItem ti
                                                    LEFT JOIN Employee e 
                                                    ON ti.ETypeID = e.typeid
                                                    WHERE ti.TypeID = @typeId");
            }
        }

        /// <summary>
        /// 检查测试项目是否在采购业务中使用
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckIsUsedInBuy(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TITypeId", typeId);
                // IF EXISTS yields exactly 1 when at least one purchase test detail row references
                // the item, and 0 otherwise.
                string checkSqlText = @"IF EXISTS(Select 1 From dbo.T_Jxc_BuyTestDlyTestItem Where TITypeId = @TITypeId)
                                            SELECT 1 ELSE SELECT 0";
                return dbHelper.ExecuteIntSQL(checkSqlText) == 1;
            }
        }

        /// <summary>
        /// 检查测试项目是否在生产业务中使用
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckIsUsedInProduce(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TITypeId", typeId);
                // Same 1-or-0 existence pattern, applied to the production test detail table.
                string checkSqlText = @"IF EXISTS(Select 1 From dbo.T_SC_ProduceTestDlyTestItem Where TITypeId = @TITypeId)
                                            SELECT 1 ELSE SELECT 0";
                return dbHelper.ExecuteIntSQL(checkSqlText) == 1;
            }
        }

        /// <summary>
        /// 检查测试项目是否在委外加工业务中使用
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckIsUsedInConsign(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TITypeId", typeId);
                // Same pattern again, applied to the outsourced processing test detail table.
                string checkSqlText = @"IF EXISTS(Select 1 From dbo.T_SC_ConsignTestDlyTestItem Where TITypeId = @TITypeId)
                                            SELECT 1 ELSE SELECT 0";
                return dbHelper.ExecuteIntSQL(checkSqlText) == 1;
            }
        }
    }
}
