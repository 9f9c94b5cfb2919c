/*
 * Serves the page for adding or editing a purchase price-inquiry voucher: one header row in
 * T_XunJia_AskNdx and quantity and price rows in T_XunJia_AskDly. Initialize picks add or edit
 * mode from the cMode page parameter, loads the header and detail rows into Context, and publishes
 * the captions and visibility of four custom fields read from CustomConfig. SaveData reads that
 * same configuration again and checks the supplier, product, inquirer and any visible custom
 * values, each check on its own connection. It then writes the voucher in one transaction: when
 * editing it first deletes the old detail rows, then writes the header and inserts every detail
 * row, and it rolls back if any step fails. GetIndexByCode also stores the custom-field enabled
 * flags in Context, so edit mode does not set them itself.
 */
using System;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class BillInquirePriceAUService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Add mode is chosen only when cMode is exactly "A"; any other value, including a
            // missing parameter, takes the edit branch.
            bool billMode = PageParams.GetValue<string>("cMode") == "A";
            if (billMode)
            {
                // A new voucher starts with an empty header, no detail rows and all four custom
                // inputs disabled.
                this.Context["IndexData"] = new HashObject();
                this.Context["details"] = new HashObjectList();

                Context["ct1Enabled"] = false;
                Context["ct2Enabled"] = false;
                Context["ct3Enabled"] = false;
                Context["ct4Enabled"] = false;
            }
            else
            {
                // A missing vchcode becomes -1. GetIndexByCode reads Rows[0] of its result, so
                // edit mode needs a voucher that exists.
                int vchcode = PageParams.GetValue<string>("vchcode") == null ? -1 : PageParams.GetValue<int>("vchcode");
                // Besides returning the header, GetIndexByCode writes ct1Enabled to ct4Enabled
                // into Context from the product's bcustom flags.
                this.Context["IndexData"] = GetIndexByCode(vchcode);
                this.Context["details"] = GetDetailByCode(vchcode);
            }

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //初始化自定义项
                string customCaption1 = "";
                // These defaults, an empty caption and hidden, stay in effect for any custom field
                // that has no CustomConfig row.
                string customCaption2 = "";
                string customCaption3 = "";
                string customCaption4 = "";

                bool customVisible1 = false;
                bool customVisible2 = false;
                bool customVisible3 = false;
                bool customVisible4 = false;

                string sqlCustomConfig = "Select * From CustomConfig";
                // The whole CustomConfig table is read once, and GetCustomConfig then filters it
                // in memory for each of the four fields.
                DataTable dtCustomConfig = dbHelper.ExecuteSQL(sqlCustomConfig);
                GetCustomConfig(dtCustomConfig, "custom01", ref customCaption1, ref customVisible1);
                GetCustomConfig(dtCustomConfig, "custom02", ref customCaption2, ref customVisible2);
                GetCustomConfig(dtCustomConfig, "custom03", ref customCaption3, ref customVisible3);
                GetCustomConfig(dtCustomConfig, "custom04", ref customCaption4, ref customVisible4);

                Context["Custom1Name"] = customCaption1;
                Context["Custom2Name"] = customCaption2;
                Context["Custom3Name"] = customCaption3;
                Context["Custom4Name"] = customCaption4;

                Context["showcustom1"] = customVisible1;
                Context["showcustom2"] = customVisible2;
                Context["showcustom3"] = customVisible3;
                Context["showcustom4"] = customVisible4;
            }

        }

        /// <summary>
        /// 从自定义名称表中得到自定义项
        /// 
        /// 根据自定义项名称设置单据表头的自定义项
        /// 
        /// </summary>
        private void GetCustomConfig(DataTable dt, string customName, ref string customCaption, ref bool customVisible)
        {
            // The key is lowercased before it goes into the filter; all callers here already pass
            // lowercase names such as "custom01".
            customName = customName.ToLower();

            // The name is placed inside a quoted filter expression, giving customname = 'custom01'
            // for the first field. If several rows match, only the first is used; with no match
            // the ref arguments keep the caller's values.
            DataRow[] drs = dt.Select(string.Format("customname = '{0}'", customName));
            if (drs != null && drs.Length > 0)
            {
                customCaption = drs[0]["caption"].ToString();
                // AppUtils.ToBoolean turns the stored visible value into the flag that decides
                // both page display and validation in SaveData.
                customVisible = AppUtils.ToBoolean(drs[0]["visible"]);
            }
        }

        /// <summary>
        /// 检查单据是否存在
        /// </summary>
        public bool CheckIsDeleteInx(int vchcode)
        {
            // Opens its own connection, separate from the one SaveData uses for its transaction.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The IF EXISTS form returns exactly one row holding 1 or 0, so ExecuteIntSQL has
                // a value to read even when no voucher matches; the other existence checks below
                // use the same pattern.
                string strSql = @"if exists(Select 1 From T_XunJia_AskNdx where vchcode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";

                dbHelper.AddParameter("@VchCode", vchcode);

                // True means the header row still exists; SaveData negates this to catch a voucher
                // deleted while it was open for editing.
                return dbHelper.ExecuteIntSQL(strSql) > 0;
            }
        }

        /// <summary>
        /// 保存单据
        /// </summary>
        [WebMethod]
        public bool SaveData(IHashObject obj)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The payload holds index (header fields), details (an array of row objects),
                // IsAdd and vchcode.
                IHashObject index = (IHashObject)obj["index"];

                // All reference checks run before the transaction begins, each on its own
                // connection. Their queries require sonnum = 0, so a record that exists with a
                // nonzero sonnum fails the same way as a missing one.
                CheckBtype(index.GetValue<string>("btypeid"));
                CheckPtype(index.GetValue<string>("ptypeid"));
                // CheckEtype returns at once for an empty inquirer, so that field may be left
                // blank, unlike the supplier and product.
                CheckEtype(index.GetValue<string>("etypeid"));

                //获取自定义项配置
                string sqlCustomConfig = "Select * From CustomConfig";
                // Visibility is read from the database again instead of being taken from the
                // client, so the checks below follow the configuration as it is now.
                DataTable dtCustomConfig = dbHelper.ExecuteSQL(sqlCustomConfig);

                //初始化自定义项
                string customCaption1 = "";
                string customCaption2 = "";
                string customCaption3 = "";
                string customCaption4 = "";

                bool customVisible1 = false;
                bool customVisible2 = false;
                bool customVisible3 = false;
                bool customVisible4 = false;

                GetCustomConfig(dtCustomConfig, "custom01", ref customCaption1, ref customVisible1);
                GetCustomConfig(dtCustomConfig, "custom02", ref customCaption2, ref customVisible2);
                GetCustomConfig(dtCustomConfig, "custom03", ref customCaption3, ref customVisible3);
                GetCustomConfig(dtCustomConfig, "custom04", ref customCaption4, ref customVisible4);

                //如果自定义项显示则检查是否满足条件
                if (customVisible1)
                {
                    this.CheckPtypeBCustom1(index.GetValue<string>("ptypeid"), index.GetValue<string>("userdefined01"));
                    this.CheckCustom1(index.GetValue<string>("userdefined01"), index.GetValue<string>("custom1fullname"));
                }
                else
                {
                    index["userdefined01"] = "";
                    index["custom1fullname"] = "";
                }

                if (customVisible2)
                {
                    this.CheckPtypeBCustom2(index.GetValue<string>("ptypeid"), index.GetValue<string>("userdefined02"));
                    this.CheckCustom2(index.GetValue<string>("userdefined02"), index.GetValue<string>("custom2fullname"));
                }
                else
                {
                    index["userdefined02"] = "";
                    index["custom2fullname"] = "";
                }

                // For custom fields 3 and 4 a missing value is read as "" and only the product's
                // bCustom flag is checked.
                if (customVisible3)
                    this.CheckPtypeBCustom3(index.GetValue<string>("ptypeid"), index.GetValue<string>("custom3", ""));
                else
                    index["custom3"] = "";

                if (customVisible4)
                    this.CheckPtypeBCustom4(index.GetValue<string>("ptypeid"), index.GetValue<string>("custom4", ""));
                else
                    index["custom4"] = "";

                // The transaction starts only after validation has finished, so a failed check
                // leaves nothing open to roll back.
                dbHelper.BeginTransaction();

                bool isAdd = obj.GetValue<bool>("IsAdd");

                // vchcode defaults to 0 when it is missing; it is used only on the edit path.
                int vchcode = obj.GetValue<int>("vchcode",0);
                // When editing, the old detail rows are deleted and the full submitted list is
                // inserted again, so the client must send every row and not only the changed ones.
                if (!isAdd)
                {
                    //检查是否被删除过了
                    CommonFunc.CheckError(!CheckIsDeleteInx(vchcode),
                        "该单据已经被其他用户删除，请检查。");

                    //如果是修改则删除表体
                    DeleteDetail(vchcode, dbHelper);
                }

                //保存单据表头
                int rowsAff;
                // The header is written after the detail delete and before the inserts, all on the
                // same DbHelper and so inside one transaction.
                if (!isAdd)
                    rowsAff = UpdateIndex((IHashObject)obj["index"], dbHelper, vchcode);
                else
                    rowsAff = SaveIndex((IHashObject)obj["index"], dbHelper);

                // A result of zero or less from the header procedure counts as failure and undoes
                // the detail delete made above.
                if (rowsAff <= 0)
                {
                    dbHelper.RollbackTransaction();
                    return false;
                }

                //保存单据表体
                bool result = SaveDetail((object[])obj["details"], rowsAff, dbHelper);
                // SaveDetail gets the header call's return value as the vchcode for each detail
                // row. A false result, which SaveDetail also returns for an empty details array,
                // rolls back the header write and any deletes.
                if (!result)
                {
                    dbHelper.RollbackTransaction();
                    return false;
                }

                // Committing only after every detail row is inserted means the header and its rows
                // are saved together or not at all.
                dbHelper.CommitTransaction();

                return true;
            }
        }

        /// <summary>
        /// 检查供应商是否被删除过了
        /// </summary>
        private void CheckBtype(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from btype where sonnum = 0 and typeid = @BtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@BtypeId", btypeid);
                // This check compares with == 0 while the others use <= 0; the query returns only
                // 0 or 1, so both forms act the same.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) == 0,
                    "供应商已经被其他用户删除或者分类，请重新选择。");
            }
        }

        /// <summary>
        /// 检查商品是否被删除过了
        /// </summary>
        private void CheckPtype(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from ptype where sonnum = 0 and typeid = @PtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@PtypeId", ptypeid);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    "存货已经被其他用户删除或者分类，请重新选择。");
            }
        }

        /// <summary>
        /// 检查商品的自定义项1是否被变更
        /// </summary>
        private void CheckPtypeBCustom1(string ptypeid, string zftypeid)
        {
            // An empty custom value skips the check, so a product whose custom 1 flag has been
            // switched off can still be saved when no custom 1 value is chosen.
            if (!string.IsNullOrEmpty(zftypeid))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    // The product must still be an active entry (sonnum = 0) with bCustom1 = 1 for
                    // the chosen value to be accepted.
                    string strSql = @"if exists(select 1 from ptype where sonnum = 0 and typeid = @PtypeId and bCustom1 = 1)
                                        Select 1
                                    Else
                                        Select 0";
                    dbHelper.AddParameter("@PtypeId", ptypeid);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                        "存货的自定义项1管理已经被其他用户取消，请重新选择。");
                }
            }
        }

        /// <summary>
        /// 检查商品的自定义项2是否被变更
        /// 
        /// </summary>
        private void CheckPtypeBCustom2(string ptypeid, string sftypeid)
        {
            if (!string.IsNullOrEmpty(sftypeid))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    string strSql = @"if exists(select 1 from ptype where sonnum = 0 and typeid = @PtypeId and bCustom2 = 1)
                                        Select 1
                                    Else
                                        Select 0";
                    dbHelper.AddParameter("@PtypeId", ptypeid);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                        "存货的自定义项2管理已经被其他用户取消，请重新选择。");
                }
            }
        }

        /// <summary>
        /// 检查商品的自定义项3是否被变更
        /// </summary>
        private void CheckPtypeBCustom3(string ptypeid, string custom3)
        {
            if (!string.IsNullOrEmpty(custom3))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    // Same rule as the custom 1 check, applied to the bCustom3 flag.
                    string strSql = @"if exists(select 1 from ptype where sonnum = 0 and typeid = @PtypeId and bCustom3 = 1)
                                        Select 1
                                    Else
                                        Select 0";
                    dbHelper.AddParameter("@PtypeId", ptypeid);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                        "存货的自定义项3管理已经被其他用户取消，请重新选择。");
                }
            }
        }

        /// <summary>
        /// 检查商品的自定义项4是否被变更
        /// </summary>
        private void CheckPtypeBCustom4(string ptypeid, string custom4)
        {
            if (!string.IsNullOrEmpty(custom4))
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    string strSql = @"if exists(select 1 from ptype where sonnum = 0 and typeid = @PtypeId and bCustom4 = 1)
                                        Select 1
                                    Else
                                        Select 0";
                    dbHelper.AddParameter("@PtypeId", ptypeid);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                        "存货的自定义项4管理已经被其他用户取消，请重新选择。");
                }
            }
        }

        /// <summary>
        /// 检查询价人是否被删除过了
        /// </summary>
        private void CheckEtype(string etypeid)
        {
            // With an empty inquirer no query runs and the save goes on.
            if (string.IsNullOrEmpty(etypeid))
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from employee where sonnum = 0 and typeid = @EtypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@EtypeId", etypeid);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    "询价人已经被其他用户删除或者分类，请重新选择。");
            }
        }

        /// <summary>
        /// 检查自定义项1是否存在
        /// 
        /// </summary>
        private void CheckCustom1(string zftypeid, string fullname)
        {
            if (string.IsNullOrEmpty(zftypeid))
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The chosen Custom1 entry must exist with sonnum = 0; fullname is used only in
                // the error message.
                string strSql = @"if exists(select 1 from Custom1 where sonnum = 0 and typeid = @ftypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@ftypeId", zftypeid);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    string.Format("自定义项1【{0}】已经被其他用户删除或者分类，请重新选择。", fullname));
            }
        }

        /// <summary>
        /// 检查自定义项2是否存在
        /// 
        /// </summary>
        private void CheckCustom2(string sftypeid, string fullname)
        {
            if (string.IsNullOrEmpty(sftypeid))
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from Custom2 where sonnum = 0 and typeid = @stypeId)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@stypeId", sftypeid);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    string.Format("自定义项2【{0}】已经被其他用户删除或者分类，请重新选择。", fullname));
            }
        }

        /// <summary>
        /// 检查自定义项3是否存在
        /// </summary>
        private void CheckCustom3(string custom3, string fullname)
        {
            if (string.IsNullOrEmpty(custom3))
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Checks a value against Custom3 in the same way CheckCustom1 checks Custom1.
                string strSql = @"if exists(select 1 from Custom3 where sonnum = 0 and typeid = @custom3)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@custom3", custom3);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    string.Format("自定义项3【{0}】已经被其他用户删除或者分类，请重新选择。", fullname));
            }
        }

        /// <summary>
        /// 检查自定义项4是否存在
        /// </summary>
        private void CheckCustom4(string custom4, string fullname)
        {
            if (string.IsNullOrEmpty(custom4))
                return;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSql = @"if exists(select 1 from Custom4 where sonnum = 0 and typeid = @custom4)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@custom4", custom4);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSql) <= 0,
                    string.Format("自定义项4【{0}】已经被其他用户删除或者分类，请重新选择。", fullname));
            }
        }

        /// <summary>
        /// 获取商品资料中的信息
        /// </summary>
        [WebMethod]
        public IHashObject GetPTypeDetail(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Left joins keep the product row when a custom value has no matching entry, and
                // the name column for that entry comes back null. Products marked deleted = 1 are
                // left out, and tax is returned as brate, the same name GetIndexByCode uses.
                string strSql = @"select tax as brate,unit1, [type], standard, c1.fullname as c1fullname, custom1, 
                                c2.fullname as c2fullname, custom2 ,p.bcustom1,p.bcustom2,
                                c3.fullname as c3fullname, custom3 ,p.bcustom3,
                                c4.fullname as c4fullname, custom4 ,p.bcustom4
                                from ptype p left join custom1 c1 on c1.typeid = p.custom1
                                left join custom2 c2 on c2.typeid = p.custom2  
                                left join custom3 c3 on c3.typeid = p.custom3
                                left join custom4 c4 on c4.typeid = p.custom4
                                where p.typeid = @PtypeId and p.deleted <> 1";
                dbHelper.AddParameter("@PtypeId", ptypeid);

                // The single row is turned into an object for the page to fill in the product's
                // unit, type, standard, rate and custom fields.
                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(strSql));
            }
        }

        /// <summary>
        /// 删除单据表头信息
        /// </summary>
        private bool DeleteIndex(int vchcode, DbHelper dbHelper)
        {
            // Uses the caller's DbHelper, so the delete runs inside any transaction that helper
            // has open.
            string strSql = "delete from T_XunJia_AskNdx where vchcode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            return dbHelper.ExecuteIntSQL(strSql) > 0;
        }

        /// <summary>
        /// 删除单据表体信息
        /// </summary>
        private bool DeleteDetail(int vchcode, DbHelper dbHelper)
        {
            // SaveData ignores this return value, so an edited voucher that had no detail rows
            // still continues to the header update.
            string strSql = "delete from T_XunJia_AskDly where vchcode = @VchCode";
            dbHelper.AddParameter("@VchCode", vchcode);
            return dbHelper.ExecuteIntSQL(strSql) > 0;
        }

        /// <summary>
        /// 保存单据表头
        /// </summary>
        private int SaveIndex(IHashObject obj, DbHelper dbHelper)
        {
            // Values are passed by position and must keep the order the procedure expects. Missing
            // dates and custom values become "", while summary may stay null.
            return BillProcFactory.P_BS_T_XunJia_AskNdx_Add
                (
                new object[]
                {
                obj.GetValue<string>("btypeid"),
                obj.GetValue<string>("ptypeid"),
                obj.GetValue<string>("etypeid"),
                obj.GetValue<string>("askdate") == null ? "" : obj.GetValue<string>("askdate"),
                obj.GetValue<string>("effectdate") == null ? "" : obj.GetValue<string>("effectdate"),
                obj.GetValue<string>("invadate") == null ? "" : obj.GetValue<string>("invadate"),
                obj.GetValue<string>("userdefined01",""),
                obj.GetValue<string>("userdefined02", ""),
                obj.GetValue<string>("custom3",""),
                obj.GetValue<string>("custom4",""),
                obj.GetValue<string>("summary")
                },
                dbHelper
                );
        }

        /// <summary>
        /// 修改单据表头
        /// </summary>
        private int UpdateIndex(IHashObject obj, DbHelper dbHelper, int vchcode)
        {
            // The same eleven values, in the same order, as SaveIndex, followed by vchcode as the
            // twelfth so the procedure can find the row to update.
            return BillProcFactory.P_BS_T_XunJia_AskNdx_Update
                (
                new object[]
                {
                obj.GetValue<string>("btypeid"),
                obj.GetValue<string>("ptypeid"),
                obj.GetValue<string>("etypeid"),
                obj.GetValue<string>("askdate") == null ? "" : obj.GetValue<string>("askdate"),
                obj.GetValue<string>("effectdate") == null ? "" : obj.GetValue<string>("effectdate"),
                obj.GetValue<string>("invadate") == null ? "" : obj.GetValue<string>("invadate"),
                obj.GetValue<string>("userdefined01", ""),
                obj.GetValue<string>("userdefined02", ""),
                obj.GetValue<string>("custom3",""),
                obj.GetValue<string>("custom4",""),
                obj.GetValue<string>("summary"),
                vchcode
                },
                dbHelper
                );
        }

        /// <summary>
        /// 保存单据表体
        /// </summary>
        private bool SaveDetail(object[] obj, int vhcode, DbHelper dbHelper)
        {
            // result starts as false, so an empty array inserts nothing and returns false, which
            // makes SaveData roll back.
            bool result = false;
            for (int i = 0; i < obj.Length; i++)
            {
                // Each row gives six positional values: voucher code, qtyup, qtydown, price, tax
                // and taxprice.
                object[] para = new object[6];
                HashObject detail = (HashObject)obj[i];

                para[0] = vhcode;
                // An empty or missing qtyup or tax string becomes 0 and is not converted; qtydown
                // has no such guard. Example: {qtyup:"", qtydown:5, price:12, tax:"",
                // taxprice:13.56} gives [vhcode, 0, 5, 12, 0, 13.56].
                para[1] = string.IsNullOrEmpty( detail.GetValue<string>("qtyup"))?0:detail.GetValue<double>("qtyup");
                para[2] = detail.GetValue<double>("qtydown");
                para[3] = detail.GetValue<double>("price", 0);
                para[4] = string.IsNullOrEmpty(detail.GetValue<string>("tax")) ? 0 : detail.GetValue<double>("tax");
                para[5] = detail.GetValue<double>("taxprice", 0);

                // The loop stops at the first failed insert; rows already inserted are left for
                // the caller's rollback to undo.
                result = BillProcFactory.P_BS_T_XunJia_AskDly_Add(para, dbHelper);
                if (!result)
                    return result;
            }
            return result;
        }

        /// <summary>
        /// 单据表体
        /// </summary>
        [WebMethod]
        public DataTable GetDetailByCode(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows come back in dlyorder, the order the page shows them in.
                string strSql = "select * from T_XunJia_AskDly where vchcode = @VchCode order by dlyorder";
                dbHelper.AddParameter("@VchCode", vchcode);
                return dbHelper.ExecuteSQL(strSql);
            }
        }

        /// <summary>
        /// 单据表头
        /// </summary>
        public IHashObject GetIndexByCode(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Left joins keep the header even when its product, supplier, inquirer or a custom
                // entry has gone, and the missing names come back null. p.tax is returned as
                // brate, matching GetPTypeDetail.
                string strSql = @"select n.*,e.fullname as efullname,p.fullname as pfullname,p.unit1,p.standard,p.[type],                                      b.fullname as bfullname,
	                                c1.fullname as custom1fullname ,c2.fullname as custom2fullname,
                                    c3.fullname as custom3fullname ,c4.fullname as custom4fullname,
                                    p.bcustom1,p.bcustom2,p.bcustom3,p.bcustom4,p.tax as brate
                                from T_XunJia_AskNdx n
	                                left join ptype p on p.typeid=n.ptypeid
	                                left join btype b on b.typeid=n.btypeid
	                                left join employee e on e.typeid=n.etypeid
	                                left join custom1 c1 on c1.typeid=n.userdefined01
	                                left join custom2 c2 on c2.typeid=n.userdefined02
                                    left join custom3 c3 on c3.typeid=n.custom3
                                    left join custom4 c4 on c4.typeid=n.custom4
                                where vchcode = @VchCode";

                dbHelper.AddParameter("@VchCode", vchcode);
                // Rows[0] requires the voucher to exist; there is no check for an empty result.
                IHashObject obj = DbHelper.DataRowToObject(dbHelper.ExecuteSQL(strSql).Rows[0]);

              
                // If the product no longer has a custom field switched on, the stored value and
                // its name are blanked so the page shows nothing out of date. Example: bcustom1 =
                // 0 clears userdefined01 and custom1fullname and makes ct1Enabled false.
                if (obj.GetValue<int>("bcustom1") == 0 )
                {
                    obj["custom1fullname"] = "";
                    obj["userdefined01"] = "";
                }

                if (obj.GetValue<int>("bcustom2") == 0)
                {
                    obj["custom2fullname"] = "";
                    obj["userdefined02"] = "";
                }

                if (obj.GetValue<int>("bcustom3") == 0)
                {
                    obj["custom3fullname"] = "";
                    obj["custom3"] = "";
                }

                if (obj.GetValue<int>("bcustom4") == 0)
                {
                    obj["custom4fullname"] = "";
                    obj["custom4"] = "";
                }

                // A field is enabled only when its flag is exactly 1; these Context entries are
                // where edit mode in Initialize gets its enabled flags.
                this.Context["ct1Enabled"] = obj.GetValue<int>("bcustom1") == 1;
                this.Context["ct2Enabled"] = obj.GetValue<int>("bcustom2") == 1;
                this.Context["ct3Enabled"] = obj.GetValue<int>("bcustom3") == 1;
                this.Context["ct4Enabled"] = obj.GetValue<int>("bcustom4") == 1;

                return obj;
            }
        }

        /// <summary>
        /// 获取往来单位信息
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public DataRow GetBtypeInfo(string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeId", btypeId);
                // One PrePrice code is shown two ways: as a purchase price rule for codes 0 to 2
                // and as a sales price rule for codes 0 to 8. A code outside a list gives NULL, so
                // 3 has a sales caption but no purchase caption. SettleName falls back to the
                // supplier's own FullName when SettleBtypeID is empty.
                string sqlString = @"select b.UserCode,b.FullName,b.[Name],b.Namepy,b.TelAndAddress,b.Area,b.Fax,b.PostCode,b.Person,b.TaxNumber,b.BankAndAcount,b.BankAcount,b.Email,b.Comment,
		                                (CASE b.PrePrice WHEN 0 THEN '最新采购价' WHEN 1 THEN '本供应商上次采购价' WHEN 2 THEN '不使用预设采购价' END) as VPrePrice,
		                                (CASE b.PrePrice WHEN 0 THEN '最新售价' WHEN 1 THEN '本客户最新售价' WHEN 2 THEN '使用一级批发价' 
			                                WHEN 3 THEN '使用二级批发价'WHEN 4 THEN '使用三级批发价'WHEN 5 THEN '使用四级批发价'WHEN 6 THEN '使用五级批发价'
			                                WHEN 7 THEN '使用参考零售价'WHEN 8 THEN '不使用预设售价' END) as CPrePrice,
		                                b.AttnID,b.TaxRegNum,b.RDate, (CASE WHEN b.SettleBtypeID = '' THEN b.FullName ELSE settle.FullName END) as SettleName, 
                                        area.FullName as AreaName, b.ARLimit, b.IsClient, b.Mobile,
                                        b.Comment1,b.Comment2,b.Comment3,b.Comment4,b.Comment5,b.Comment6,b.Comment7,b.Comment8
                                from Btype b
	                                LEFT JOIN BType settle on b.SettleBtypeID = settle.Typeid
	                                LEFT JOIN AreaType area on b.AreaTypeID = area.Typeid
                                Where b.TypeID = @BtypeId";
                // Only the first row of the result goes back to the client.
                return CommonFunc.ExecuteFirstRowSQL(dbHelper, sqlString);
            }
        }
    }
}
