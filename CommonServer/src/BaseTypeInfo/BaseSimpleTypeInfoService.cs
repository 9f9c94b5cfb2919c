/*
 * Serves the pages that edit simple base-data types, with each type picked by a short mode code.
 * Initialize reads that code from the page parameters into the user's session. Each web method
 * reads it back from there to choose the class, stored procedure and cache key. GetNextUserCode
 * asks the matching class for the next code. SimpleBase packs the edited fields and passes them to
 * CallProc, which runs the insert or update procedure and then clears the base-info cache key that
 * GetBaseInfoName gives for the mode. If Initialize has not run in the session, basemode is null
 * and no switch case matches.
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
    /// <summary>
    /// Derived page services inherit the session-held mode and every web method here; a subclass
    /// may also set basemode itself, as the department service does before saving.
    /// </summary>
    public abstract class BaseSimpleTypeInfoService : PageService
    {
        //基础资料类别在页面打开(Initialize)时取得；WebMethod 的调用不经过 Initialize，
        //所以按当前用户的会话保存，而不是所有用户共用一个静态字段。
        protected string basemode
        {
            // Returns null until a value is stored, and also when the session holds a non-string
            // under this key, because of the as cast.
            get { return AppUtils.CurrentSession["BaseSimpleTypeInfoService.basemode"] as string; }
            set { AppUtils.CurrentSession["BaseSimpleTypeInfoService.basemode"] = value; }
        }
        public override void Initialize()
        {
            base.Initialize();
            // Written on every page open under one shared key, so opening a page for another base
            // type in the same session changes the mode seen by earlier pages' web methods.
            basemode = PageParams.GetValue<string>("BaseMode");
            string typeid = PageParams.GetValue<string>("typeId");
            // The existence check runs only when cMode is non-zero and a mode is known.
            if (PageParams.GetValue<int>("cMode") != 0 && !string.IsNullOrEmpty(basemode)) {
                CheckTypeIsDelete(basemode, typeid);
            }
        }


        private void CheckTypeIsDelete(string basemode, string typeid)
        {
            // GetDetail returns null when the lookup yields no row, so the condition is true
            // exactly when the record is missing, and CommonFunc.CheckError receives it with the
            // message.
            CommonFunc.CheckError((object)GetDetail(basemode, typeid) == null, "该记录被删除或有误，请检查。"); 
        }

        [WebMethod]
        public string GetNextUserCode(string parTypeId)
        {
            string usercode = "";
            // Mode "Z" is rewritten to "R" in the session itself, not only locally, so later calls
            // in this session also see "R"; the "R" case then uses Ztype.
            if (basemode == "Z") basemode = "R";
            // A null or unlisted mode matches no case and the method returns an empty string.
            switch (basemode) {
                case "D":
                    usercode = new Dtype().GetNextUserCode(parTypeId, "");
                    break;
                case "K":
                    usercode = new Ktype().GetNextUserCode(parTypeId, "");
                    break;
                case "W":
                    usercode = new Wtype().GetNextUserCode(parTypeId, "");
                    break;
                case "Q":
                    usercode = new Qtype().GetNextUserCode(parTypeId, "");
                    break;
                case "R":
                    usercode = new Ztype().GetNextUserCode(parTypeId, "");
                    break;
                case "E":
                    usercode = new Employee().GetNextUserCode(parTypeId, "");
                    break;
                case "CT1":
                    usercode = new Customer1().GetNextUserCode(parTypeId, "");
                    break;
                case "CT2":
                    usercode = new Customer2().GetNextUserCode(parTypeId, "");
                    break;
                case "CT3":
                    usercode = new Customer3().GetNextUserCode(parTypeId, "");
                    break;
                case "CT4":
                    usercode = new Customer4().GetNextUserCode(parTypeId, "");
                    break;
                case "PS":
                    usercode = new BaseInfo().GetNextUserCode(parTypeId, "PS");//岗位没有自己的类，用该表的直接调用。
                    break;
                case "TI":
                    usercode = new TestItem().GetNextUserCode(parTypeId, "");
                    break;
            }
            return usercode;
        }

        /// <summary>
        /// Maps a mode code to the key passed to XWProfileCache. "Z" is not listed, so callers must
        /// convert it to "R" first, as CallProc does; any unlisted mode yields an empty key.
        /// </summary>
        public string GetBaseInfoName(string basemode){
            string baseInfoKey = "";
            switch (basemode) {
                case "D":
                    baseInfoKey = "department";
                    break;
                case "K":
                    baseInfoKey = "stock";
                    break;
                case "W":
                    baseInfoKey = "workshop";
                    break;
                case "Q":
                    baseInfoKey = "brandtype";
                    break;
                case "R":
                    baseInfoKey = "areatype";
                    break;
                case "E":
                    baseInfoKey = "employee";
                    break;
                case "CT1":
                    baseInfoKey = "custom1";
                    break;
                case "CT2":
                    baseInfoKey = "custom2";
                    break;
                case "CT3":
                    baseInfoKey = "custom3";
                    break;
                case "CT4":
                    baseInfoKey = "custom4";
                    break;
                case "PS":
                    baseInfoKey = "position";
                    break;
                case "TI":
                    baseInfoKey = "titype";
                    break;
            }
            return baseInfoKey;
        }

        [WebMethod]
        public IHashObject SimpleBase(string typeid, string parid, string usercode,           
                                     string fullName, string namepy, string comment,
                                     bool deleted, bool isAdd) {
            object[] procParam;
            // Insert passes the parent id first and a trailing empty string (seven values); update
            // passes the record's own id (six values). In both arrays fullName comes before
            // usercode, the reverse of this method's parameter order, and the values are
            // positional, so reordering them changes what the procedure receives.
            if (isAdd) {
                procParam = new object[] { parid, fullName, usercode, comment, namepy, deleted, "" };
            } else {
                procParam = new object[] { typeid, fullName, usercode, comment, namepy, deleted };
            }
            return CallProc(procParam, isAdd);
        }

        protected IHashObject CallProc(object[] procParam, bool isAdd) {
            string procTableName = "";
            // Trace: "CT3" becomes "Custom3", giving P_BAS_InsertCustom3; "D" stays "D", giving
            // P_BAS_InsertD.
            procTableName = basemode;
            if (basemode == "CT1") procTableName = "Custom1";
            else if (basemode == "CT2") procTableName = "Custom2";
            else if (basemode == "CT3") procTableName = "Custom3";
            else if (basemode == "CT4") procTableName = "Custom4";
            basemode = basemode == "Z" ? "R" : basemode;         //地理位置类别存在RType表中，为了获得这样获得存储过程名字
            // Both "Z" and "R" end with basemode "R" (also written back to the session) and
            // procedure suffix "Z", e.g. P_BAS_updateZ, while the mode argument passed to
            // BaseInfoProc is "R".
            procTableName = basemode == "R" ? "Z" : procTableName;
           
            IHashObject result;
            if (isAdd)
                result = BaseInfoProc.P_BS_Bas_InsertType(procParam, "P_BAS_Insert" + procTableName, basemode);
            else
                result = BaseInfoProc.P_BS_Bas_UpdateType(procParam, "P_BAS_update" + procTableName, basemode); 
            //保存后需要刷新缓存。
            string baseInfoKey = GetBaseInfoName(basemode);
            // The cache is cleared after the procedure call whatever it returned; for "R" the key
            // is "areatype".
            XWProfileCache.Current.InvalidateBaseInfoCache(baseInfoKey);            
            // Updating a department also clears the employee cache; inserting one does not.
            if (!isAdd && baseInfoKey == "department") XWProfileCache.Current.InvalidateBaseInfoCache("employee");
            return result;
        }

        [WebMethod]
        public IHashObject GetDetail(string cbase,string sztypeid)
        {
            // The mode and id are passed positionally, and only the first returned row is used.
            DataTable t = BaseInfoProc.P_BS_Bas_GetBaseInfo(new object[] { cbase, sztypeid});
            if (t.Rows.Count > 0) {
                return DbHelper.DataRowToObject(t.Rows[0]);
            }
            return null;
        }

        [WebMethod, NeedSyncProxy]
        public bool ManageBaseInfoRight(int id)
        {
            string sql = "SELECT Stats FROM dbo.T_GBL_SysCon Where ConId = @ConId";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@ConId", id);
                // True only when the Stats value of the T_GBL_SysCon row whose ConId equals id is
                // 1; any other value gives false.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionno)
        {
            return CommonFunc.GetLimit(functionno);            
        }

        [WebMethod, NeedSyncProxy]
        public string GetServerUniqueCode()
        {
            return CommonServer.Common.MqttManage.UniqueCode;
        }
    }    
}
