/*
 * Backs the page that adds, edits and copies a document template. Initialize sets the page state
 * and loads the template's lines in read mode "R" through the same assembly procedure that the
 * save methods call with other modes. The check methods each run one existence query against the
 * template header table or the product table, so the page can catch duplicate codes or names and
 * missing products before saving. SaveData or SaveDataAs writes the header in table "Ndx", and
 * SaveDataDetail writes each product line in table "Dly" under the header id given as Code.
 * SaveData hands back that id so the page can pass it on.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Bills;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Report.Template
{
    /// <summary>
    /// Adds, edits and copies a document template: a header row in Ndx plus product lines in Dly.
    /// </summary>
    public class CallTemplateAddAndEditService : PageService
    {
        public override void Initialize()
        {

            //流水单据参数
            Context["saveAsIsEnable"] = true;
            // Save-as is off when copying or when there is no template code yet (Code 0), because
            // there is no saved template to branch from.
            if (PageParams.GetValue<string>("sMode") == "sCopy")
            {
                Context["saveAsIsEnable"] = false;
            }
            if (PageParams.GetValue<int>("Code") == 0)
            {
                Context["saveAsIsEnable"] = false;
            }
            // Types 140 and 141 share one fixed title instead of the name GetBillName returns for
            // the type.
            if (PageParams.GetValue<int>("VchType") == 140 || PageParams.GetValue<int>("VchType") == 141)
            {
                Context["title"] = "其他出入库单模板";
            }
            else
            {
                Context["title"] = GlobalStaticParams.GetBillName(PageParams.GetValue<int>("VchType")) + "模板";
            }

            // Mode "R" reads the template lines. The empty name and product fields are there only
            // so every procedure parameter is present.
            PageParams["lMode"] = "R";         //@lMode检索类型
            PageParams["DBName"] = "Ndx";         //@DBName商品单据表
            PageParams["ModeNum"] = "";   //@ModeNum模板编号
            PageParams["ModeNam"] = "";          //@ModeNam模板名称
            PageParams["Comment"] = "";   //@Comment备注
            PageParams["DlyId"] = 0;    //@DlyId
            PageParams["PTypeId"] = "";   //@PTypeId商品编号
            PageParams["Qty"] = 0;

            // FormData from the page parameters is passed on as it is, or an empty HashObject when
            // it is absent, so the page always gets a form object.
            Context["formData"] = PageParams.GetValue<HashObject>("FormData", new HashObject());
            // The grid is filled at load by calling the web method directly with the read-mode
            // keys set just above, so those keys must be in place before this call.
            Context["dataSource"] = GetNewGridData(PageParams);
            // BillRow from the system settings sets how many rows the grid shows.
            Context["countNumber"] = GetSysValue("BillRow");
            // The same PageParams, now holding the read-mode keys, go to the page as queryParams.
            Context["queryParams"] = PageParams;
        }

        [WebMethod]
        public DataTable GetNewGridData(IHashObject param)
        {
            // Passes the parameter hash straight to the procedure wrapper. Initialize uses it with
            // lMode "R", and the page can call it again with its own parameters.
            return OperationReportProc.P_BS_Jxc_VchTemplateAssemble(param);
        }

        //用商品编号查条码
        [WebMethod]
        [NeedSyncProxy]
        public string GetBarCode(string PTypeID)
        {
            string sql = "Select barcode From ptype where TypeID = @TypeID";
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeID", PTypeID);
                var result = dbHelper.ExecuteSQL(sql);
                // A product with no row returns an empty string rather than null.
                return (result.Rows.Count == 0 ? "" : result.Rows[0]["barcode"].ToString());
            }
        }
        //检验模板编号
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckUsercode(int type, string usercode, int ID)
        {
            string sql;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Type 1 is the edit case: the template's own ID is left out, so keeping its
                // current code is not a clash. Any other type checks every template. The result is
                // true when the code is taken; for example, code "A01" held only by ID 5 and
                // checked with type 1 and ID 5 gives false.
                if (type == 1)
                {
                    sql = @"if exists(Select 1 from t_jxc_billtemplatendx where usercode = @usercode  and ID <> @ID) 
                              Select 1
                           Else
                             Select 0";
                    dbHelper.AddParameter("@usercode", usercode);
                    dbHelper.AddParameter("@ID", ID);
                }
                else
                {
                    sql = @"if exists(Select 1 from t_jxc_billtemplatendx where usercode = @usercode) 
                              Select 1
                           Else
                             Select 0";
                    dbHelper.AddParameter("@usercode", usercode);
                }
                int result = dbHelper.ExecuteIntSQL(sql);
                if (result == 1)
                    return true;
                else
                    return false;
            }
        }
        //检验模板名称
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckFullName(int type, string fullname, int ID)
        {
            string sql;
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Same rule as CheckUsercode, applied to the template name instead of the code.
                if (type == 1)
                {
                    sql = @"if exists(Select 1 from t_jxc_billtemplatendx where fullname = @fullname  and ID <> @ID) 
                              Select 1
                           Else
                             Select 0";
                    dbHelper.AddParameter("@fullname", fullname);
                    dbHelper.AddParameter("@ID", ID);
                }
                else
                {
                    sql = @"if exists(Select 1 from t_jxc_billtemplatendx where fullname = @fullname) 
                              Select 1
                           Else
                             Select 0";
                    dbHelper.AddParameter("@fullname", fullname);
                }
                int result = dbHelper.ExecuteIntSQL(sql);
                if (result == 1)
                    return true;
                else
                    return false;
            }
        }
        [WebMethod]
        public int GetSysValue(string name)
        {
            // The setting comes back from CommonFunc and is converted with AppUtils.ToInt32, so
            // callers get a number.
            return AppUtils.ToInt32(CommonFunc.GetSysValue(name));
        }

        //检验模板商品是否被删除
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckDelete(string ptypeid)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from ptype where typeid = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";

                dbHelper.AddParameter("@PtypeId", ptypeid);

                // Returns true when the product is gone: no ptype row makes the query give 0,
                // which maps to true.
                return dbHelper.ExecuteIntSQL(sql) == 0 ? true : false;
            }
        }
        //检验商品
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckLeveled(string ptypeid)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"if exists(select 1 from ptype where typeid = @PtypeId and SonNum > 0)
                                    Select 1
                                Else
                                    Select 0";

                dbHelper.AddParameter("@PtypeId", ptypeid);

                // True only when the product exists and its SonNum is above zero; a missing
                // product gives false.
                return dbHelper.ExecuteIntSQL(sql) > 0 ? true : false;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject SaveData(string lMode, int VchType, int Code, string userCode, string fullName, string comment)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@lMode", lMode);          //@lMode检索类型
                dbHelper.AddParameter("@DBName", "Ndx");          //@DBName商品单据表
                dbHelper.AddParameter("@Vchtype", VchType);         //@VchType检索单据类型
                // @NdxId is input-output. It goes in as Code, and its value after the call is read
                // back into result["id"].
                dbHelper.AddInputOutputParameter("@NdxId", Code);  //@NdxId
                dbHelper.AddParameter("@szFullName", fullName);   //@@@szFullName
                dbHelper.AddParameter("@szUserCode", userCode);          //@szUserCode
                dbHelper.AddParameter("@szComment", comment);   //@szComment
                dbHelper.AddInputOutputParameter("@DlyId", 0);    //@DlyId
                dbHelper.AddParameter("@szPtypeID", "");   //@szPtypeID
                dbHelper.AddParameter("@dQty", 0);   //@@Qty


                // The output parameters land in the hs field, and the procedure's return value is
                // passed back as ReturnCode for the page to check.
                int rs = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_Jxc_VchTemplateAssemble", out hs);
                IHashObject result = new HashObject();
                result["ReturnCode"] = rs;
                result["id"] = hs.GetValue<int>("@NdxId");
                return result;
            }
        }

        //存为方法
        private IHashObject hs;
        public static int NdxId;
        public static int retNdxId;
        [WebMethod]
        [NeedSyncProxy]
        public int SaveDataAs(int VchType, string fullName, string userCode, string comment, int RowCount)
        {
            // PageParams is cloned so the mode "A" keys set here do not change the page's own
            // parameters.
            HashObject AParams_ = (HashObject)PageParams.Clone();
            AParams_["lMode"] = "A";         //@lMode检索类型
            AParams_["DBName"] = "Ndx";         //@DBName商品单据表
            AParams_["VchType"] = VchType;        //@VchType检索单据类型
            // The RowCount argument is what goes to the procedure as NdxId.
            AParams_["NdxId"] = RowCount;     //@NdxId
            AParams_["ModeNam"] = fullName;      //@ModeNam模板名称
            AParams_["ModeNum"] = userCode;         //@ModeNum模板编号
            AParams_["Comment"] = comment;   //@Comment备注
            AParams_["DlyId"] = 0;    //@DlyId
            AParams_["PTypeId"] = "";   //@PTypeId商品编号
            AParams_["Qty"] = 0;   //@@Qty


            // The int from the procedure wrapper is returned unchanged.
            return OperationReportProc.P_Jxc_VchTemplateAssembleInt(AParams_);

        }

        //新
        [WebMethod]
        [NeedSyncProxy]
        public bool IsExistNdxId(string lMode, int Code)
        {
            int rs = 1;

            // Only mode "W" looks the header up; any other mode leaves rs at 1 and reports true.
            // For "W" with Code 12 and no row of ID 12, the query gives 0 and the method returns
            // false.
            if (lMode == "W")
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    string sql = @"if exists(select 1 from t_jxc_billtemplatendx where ID = @Id)
                                        Select 1
                                    Else
                                        Select 0";

                    dbHelper.AddParameter("@Id", Code);

                    rs = dbHelper.ExecuteIntSQL(sql);
                }
            }

            return rs == 0 ? false : true;
        }
        [WebMethod]
        [NeedSyncProxy]
        public int SaveDataDetail(string lMode, int VchType, int Code, System.Collections.IList il)
        {
            for (int int_i = 0; int_i < il.Count; int_i++)
            {
                // A fresh clone for each row keeps one row's values from carrying into the next
                // call.
                HashObject AParams_ = (HashObject)PageParams.Clone();
                HashObject row = (HashObject)il[int_i];

                AParams_["lMode"] = lMode;         //@lMode检索类型
                // Each row is saved as a line under header Code in table "Dly", with one procedure
                // call per row.
                AParams_["DBName"] = "Dly";         //@DBName商品单据表
                AParams_["VchType"] = VchType;        //@VchType检索单据类型
                AParams_["NdxId"] = Code;     //@NdxId
                AParams_["ModeNam"] = "";      //@ModeNam模板名称
                AParams_["ModeNum"] = "";         //@ModeNum模板编号
                AParams_["Comment"] = "";   //@Comment备注
                AParams_["DlyId"] = 0;    //@DlyId
                AParams_["PTypeId"] = row.GetValue<string>("ptypeid");   //@PTypeId商品编号
                // Rows need "ptypeid" and "qty" keys. Values that are missing fall back to
                // GetValue's default.
                AParams_["Qty"] = row.GetValue<double>("qty");   //@@Qty

                OperationReportProc.P_Jxc_VchTemplateAssembleInt(AParams_);
            }

            // Always returns 0, whatever the calls did; an empty list makes no calls at all.
            return 0;
        }
    }
}
