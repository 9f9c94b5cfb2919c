/*
 * Backs the warehouse (ktype) setup page. Initialize loads the record and, in update mode, decides
 * from database checks whether the warehouse may be deleted. The two private checks ask whether
 * the warehouse appears in stock positions or in stock and opening tables. Ktype builds a
 * positional array and inserts or updates through BaseInfoProc. It then invalidates the base-info
 * cache for mode "K".
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

namespace CommonServer.BaseTypeInfo
{
    public class KtypeInfoService : BaseSimpleTypeInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The flag is read once and reused, negated, for the Context value and for both delete
            // checks.
            bool hasChild = PageParams.GetValue<bool>("HasChild");
           
            //载入时是添加轻量型第一级则不加载数据
            // copyId=='00000':表示不是复制操作，执行添加/编辑操作
            OperationMode cMode = PageParams.GetValue<OperationMode>("cMode");
            // A plain add (no copy, since copyId defaults to "00000") starts empty. Edits and
            // copies use baseData.
            if (cMode == OperationMode.Add && PageParams.GetValue<string>("copyId","00000") == "00000")
                Context["KTypeDetail"] = new HashObject();
            else
                Context["KTypeDetail"] = PageParams.GetValue<IHashObject>("baseData");
            Context["HasChild"] = !hasChild;
            // Only update mode queries the database. Any other mode assumes the warehouse is
            // unused.
            if (cMode == OperationMode.Update)
            {
                //只专职删除操作使用的权限参数
                Context["NotUsed"] = NeverUsedInBills(PageParams.GetValue<string>("typeId")) && !hasChild;
                // EnDeleted is true only when the warehouse has no children and no Position row
                // references it.
                Context["EnDeleted"] = !hasChild && NeverUsedInPS(PageParams.GetValue<string>("typeId"));
            }
            else
            {
                //默认为没引用
                Context["NotUsed"] = true;
                Context["EnDeleted"] = true;
            }
        }

        /// <summary>
        /// 检查仓库是否在库位中使用(0是没使用)
        /// </summary>
        /// <param name="ktypeId"></param>
        /// <returns></returns>
        private bool NeverUsedInPS(string ktypeId)
        {
            // Returns true when the warehouse has no row in Position. A null id is sent as an
            // empty string.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"IF EXISTS(SELECT 1 FROM Position WHERE ktypeid = @KtypeId) 
                                                SELECT 1
                                             ELSE
                                                SELECT 0";
                dbHelper.AddParameter("@KtypeId", ktypeId ?? "");
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        /// <summary>
        /// 检查仓库是否有使用实现的单据引用（0是没引用）
        /// </summary>
        /// <param name="ktypeId"></param>
        /// <returns></returns>
        private bool NeverUsedInBills(string ktypeId)
        {
            // Returns true only when none of DlyIniFact, DlyStock or Position has a row with this
            // warehouse id. A null id is sent as an empty string.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"IF (EXISTS(SELECT 1 FROM DlyIniFact WHERE ktypeid = @KtypeId)) OR 
                                                (EXISTS(SELECT 1 FROM DlyStock WHERE ktypeid = @KtypeId))   OR
                                                (EXISTS(SELECT 1 FROM Position WHERE ktypeid = @KtypeId))
                                                SELECT 1
                                             ELSE
                                                SELECT 0";
                dbHelper.AddParameter("@KtypeId", ktypeId ?? "");
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        [WebMethod]
        public IHashObject Ktype(string typeid, string parid, string usercode, string fullName, string name, string namepy,string comment, bool deleted,bool isAdd,bool bPosition)
        {
            object[] param;
            // Add uses 10 slots, with the parent id first and an empty string in slot 9. Update
            // uses 9 slots, with the warehouse's own id first.
            if (isAdd)
            {
                param = new object[10];
                param[0] = parid;
                param[9] = "";
            }
            else
            {
                param = new object[9];
                param[0] = typeid;
            }
            // Slots 1–8 are shared by both modes and bound by position: the fixed "stock" marker,
            // fullName, name, usercode, comment, namepy, deleted and bPosition. Note that name
            // comes before usercode.
            param[1] = "stock";
            param[2] = fullName;
            param[3] = name;
            param[4] = usercode;
            param[5] = comment;
            param[6] = namepy;
            param[7] = deleted;
            param[8] = bPosition;
            basemode = "K";
            IHashObject k = new HashObject();

            
            // Insert returns the procedure's HashObject directly. Update wraps its result under
            // the "result" key, so callers read the two modes differently.
            if (isAdd)
                k = BaseInfoProc.P_BS_Bas_InsertK(param);
            else
                k["result"] = BaseInfoProc.P_BS_Bas_UpdateK(param);
            
            // The cache name is derived from basemode "K", which was set just above.
            XWProfileCache.Current.InvalidateBaseInfoCache(GetBaseInfoName(basemode));
            return k;
        }

        /// <summary>
        /// 仓库编号是否在库位里面使用
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        [WebMethod]
        public bool IsUsedInPosition(string typeid)
        {
            return BaseInfoProc.IsUsedInPosition(typeid);       
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetKtypeInfo(string dtypeid)
        {
            IHashObject result = BaseInfoProc.GetBSBaseInfo("K", dtypeid);
            return result;
        }
    }
}
