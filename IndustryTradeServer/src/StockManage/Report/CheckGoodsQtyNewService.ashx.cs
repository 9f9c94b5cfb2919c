/*
 * Backs a stock-count page and its web calls. Initialize fills the page context, either blank for
 * a new record or with the saved header and detail rows of an existing one. The other web methods
 * answer client lookups: goods, units, prices, barcodes, warehouses, bill numbers and imported
 * count data. Saving goes through AddUpdate, which in one transaction writes the header with
 * UpdateOrAddCheckRecordNdx, clears old detail rows with DeleteDetail when editing, and then
 * inserts each grid row with UpdateAddDetail. The save helpers share the caller's DbHelper so that
 * they run inside its transaction, while every other method opens and disposes its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.StockManage.Report
{
    public class CheckGoodsQtyNewService : BaseReportService
    {
        public override void Initialize()
        {
            // Works on a clone of PageParams; the keys written below (QueryParamStr, KTypeId) go
            // to this object, which the page later receives as queryParams.
            IHashObject queryParams = (IHashObject)PageParams.Clone();
            bool isAdd = queryParams.GetValue<bool>("IsAdd");

            Context["AllowQtySummary"] = CommonFunc.IsShowQtyFooter();
            // The assistant-quantity total is allowed only when the main quantity footer is shown
            // as well.
            Context["AllowAssQtySummary"] = CommonFunc.IsShowQtyFooter() && CommonFunc.IsShowAssistantQtyFooter();

            Context["IsAdd"] = isAdd;
            // A new record starts with an empty form and an empty grid table, and no header text
            // is built for it.
            if (isAdd)
            {
                Context["FormData"] = new HashObject();
                Context["dataSource"] = new DataTable();
            }
            else
            {
                Context["FormData"] = queryParams.GetValue<IHashObject>("Data");
                // In edit mode the detail rows are read back for record id rec through
                // GetDetailList (procedure mode R), so the Data key must be present.
                Context["dataSource"] = GetDetailList(queryParams.GetValue<int>("rec"));

                if (queryParams.GetValue<string>("Date") != null)
                {
                    // The header text starts with a cut-off label followed by the Date value, for
                    // example "label + D" for a Date of D.
                    queryParams["QueryParamStr"] = "截止时间：" + queryParams.GetValue<string>("Date");
                }

                IHashObject masterData = queryParams.GetValue<IHashObject>("Data");
                // A ktypeid of "00000" or "" means no specific warehouse. Only a real id puts the
                // warehouse name in front of the existing header text and is copied to KTypeId.
                // Example: ktypeid "00001", kfullname "K" and Date D give "warehouse label K
                // cut-off label D".
                if (masterData.GetValue<string>("ktypeid") != "00000" && masterData.GetValue<string>("ktypeid") != "")
                {
                    queryParams["QueryParamStr"] = "仓     库：" + queryParams.GetValue<string>("kfullname") + "  " + queryParams["QueryParamStr"];
                    queryParams["KTypeId"] = masterData.GetValue<string>("ktypeid");
                }
            }

            Context["LogInDate"] = CurrentUser.GetCurrentLogOnDate();

            Context["queryParams"] = queryParams;
        }

        /// <summary>
        /// 获取客户端配置
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetClientConfig(string AItem, string ADefault, string ASection)
        {
            // Values are read from the "ClientConfig" store under the section and item that the
            // client gives, and ADefault is passed through as the default value.
            return ConfigCommon.GetConfig(AItem,
                ADefault,
                ASection, "ClientConfig");
        }
        /// <summary>
        /// 设置客户端配置
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void SetClientConfig(string AItem, string AValue, string ASection)
        {
            // Writes to the same "ClientConfig" store that GetClientConfig reads.
            ConfigCommon.SetConfig(AItem, AValue, ASection, "ClientConfig");
        }

        /// <summary>
        /// 根据存货ID获取辅助单位数量
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetPtypeUnitCount(string ptypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeID", ptypeId);

                // Counts the unit rows above the base unit (nUnit > 1) that have a non-empty name.
                // A result of 0 means the goods has only its base unit.
                return dbHelper.ExecuteIntSQL("SELECT COUNT(1) " +
                    "FROM dbo.T_Jxc_PtypeUnit " +
                    "WHERE PtypeId = @PtypeID AND nUnit > 1 AND UnitName <> ''");
            }
        }


        /// <summary>
        /// 根据存货ID与当前单位获取单位名称、零售价与条码
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypeUnitPrice(string ptypeId, int unitType)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeID", ptypeId);
                dbHelper.AddParameter("@nUnit", unitType);

                // Reads the single unit row for this goods and unit number. Indexes 0, 1 and 2
                // below follow the column order of this SELECT.
                DataRow dataRow = dbHelper.ExecuteFirstRowSQL(@"select UnitName, RetailPrice, BarCode From T_Jxc_PtypeUnit 
                                                        Where PTypeID = @PtypeID AND nUnit = @nUnit");
                IHashObject hashObject = new HashObject();
                hashObject["UnitName"] = dataRow[0].ToString();
                hashObject["RetailPrice"] = Convert.ToDouble(dataRow[1]);
                hashObject["BarCode"] = dataRow[2].ToString();
                return hashObject;
            }
        }

        /// <summary>
        /// 是否可用辅助单位进行汇总
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool IsShowAssistantQtyTotal()
        {
            return CommonFunc.IsShowAssistantQtyFooter();
        }
        /// <summary>
        /// Runs the import procedure with the warehouse, the cut-off date and the current operator,
        /// and returns its result table unchanged.
        /// </summary>
        [WebMethod]
        public DataTable ImportStockQty(IHashObject obj)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@KtypeID", obj.GetValue<string>("KTypeId"));
                dbHelper.AddParameter("@EndDate", obj.GetValue<string>("Date"));
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_Jxc_ImportPandianGoodsStockQty");
            }
        }

        /// <summary>
        /// 校验仓库账面库存权限
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckLimit()
        {
            //2016:仓库账面库存
            CommonFunc.CheckError(!CommonFunc.GetLimit(2016), "你没有引入账面库存的权限，不能操作。");
        }

        /// <summary>
        /// 判断当前的仓库是否末级
        /// </summary>
        /// <param name="ktypeid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckKtypeIdIsSon(string ktypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A warehouse counts as a leaf when its sonnum is 0. IF EXISTS always selects 1 or
                // 0, so an unknown id yields false.
                string sql = "IF exists(Select 1 From Stock where TypeId = @KtypeId and sonnum = 0) select 1 else select 0";
                dbHelper.AddParameter("@KtypeId", ktypeid);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public double GetPtypePrice(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The third argument, 1, is passed to BillFunc as it stands.
                return BillFunc.GetPtypeNewestBuyPrice(dbHelper, ptypeid, 1);
            }
        }

        /// <summary>
        /// 添加或者修改
        /// </summary>
        /// <param name="isadd">是否添加</param>
        /// <param name="obj"></param>
        /// <returns></returns>
        [WebMethod]
        public bool AddUpdate(bool isadd, IHashObject obj)
        {
            // The mode code "I" (add) or "U" (edit) is passed to the header procedure.
            string cmode = isadd ? "I" : "U";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The header write, the detail delete and the detail insert share this
                // transaction, so a false result from any of them rolls back all of them.
                dbHelper.BeginTransaction();

                // When adding, the value returned here is the record id that the new detail rows
                // attach to.
                int rec = this.UpdateOrAddCheckRecordNdx(cmode, obj.GetValue<IHashObject>("FormData"), obj.GetValue<string>("KTypeId"), dbHelper);
                // Codes -1 to -4 are reported inside UpdateOrAddCheckRecordNdx. Any other negative
                // value ends the save here with a rollback.
                if (rec < 0)
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    return false;
                }

                if (!isadd)
                 {//删除所有的详细
                    // Editing replaces the details wholesale: every row of this record is deleted
                    // and the grid list is written again below.
                    if (!DeleteDetail(((IHashObject)obj["FormData"]).GetValue<int>("rec"), dbHelper))
                    {
                        CommonFunc.RollbackTransaction(dbHelper);
                        return false;
                    }
                }

                // When editing, the details attach to the existing rec from FormData rather than
                // to the procedure's return value.
                if (!isadd)
                    rec = ((IHashObject)obj["FormData"]).GetValue<int>("rec");

                // "List" must be an object[] of row hash objects.
                if (!UpdateAddDetail((object[])obj["List"], rec, dbHelper))
                {
                    CommonFunc.RollbackTransaction(dbHelper);
                    return false;
                }

                CommonFunc.CommitTransaction(dbHelper);
                return true;
            }
        }


        private bool DeletePType(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Selects 1 when the id names a leaf goods entry (sonnum = 0), otherwise 0.
                string sql = @"if exists(Select 1 From Ptype Where Typeid = @TypeId and sonnum = 0)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@TypeId", ptypeid);
                return dbHelper.ExecuteNonQuerySQL(sql) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public double GetPtypCostPrice(string ptypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeid);
                // Takes CostPrice from the first result row. An empty result gives 0.
                DataTable dataTable = dbHelper.ExecuteProcedure("P_Jxc_GetPtypeCostPrice");
                if (dataTable.Rows.Count > 0)
                    return AppUtils.ToDouble(dataTable.Rows[0]["CostPrice"]);

                return 0.00;
            }
        }
        /// <summary>
        /// 获取单号
        /// </summary>
        /// <param name="vhtype"></param>
        /// <param name="datetime"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetNumber(int vhtype, string datetime)
        {
            // The third argument to GetBillNumber is always an empty string here.
            return BillFunc.GetBillNumber(vhtype, datetime, "");
        }

        /// <summary>
        /// 单据单号自增1
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="datetime"></param>
        [WebMethod, NeedSyncProxy]
        public void IncVchNumber(int vchtype, string datetime)
        {
            // The stored bill number is advanced only when system switches 13 and 72 are both on
            // and SNLex2 is "0". Otherwise the call does nothing.
            if (GlobalStaticParams.CheckSysCon(13) && GlobalStaticParams.CheckSysCon(72) && CommonFunc.GetSysValue("SNLex2") == "0")
                BillFunc.SetBillNumber(vchtype, datetime);
        }

        /// <summary>
        /// 获取关联部门与业务员
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDepartmentAndEmployId()
        {
            IHashObject rt = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Finds a department whose EtypeID equals the current user id and which also
                // appears in that user's department rights from GetUserDrights.
                string sql = @"Select d.typeId 
                            from DepartMent d 
                            Where d.EtypeID = @TypeId and 
                            exists(Select 1 From GetUserDrights(@TypeId) Where DtypeId = d.TypeId)";
                dbHelper.AddParameter("@TypeId", CurrentUser.GetCurrentUserId());
                object obj = dbHelper.ExecuteScalerSQL(sql);
                // With no match, department is "". etypeid is always returned empty.
                rt["department"] = obj == null ? "" : obj.ToString();
                rt["etypeid"] = "";
            }

            return rt;
        }

        private bool DeleteDetail(int rec, DbHelper dbHelper)
        {
            string sql = @"delete from PanDianDly where Rec = @Rec";
            dbHelper.AddParameter("@Rec", rec);
            // A delete that removes zero rows still counts as success (>= 0), so a record that has
            // no details can still be edited.
            return dbHelper.ExecuteNonQuerySQL(sql) >= 0;
        }

        public int UpdateOrAddCheckRecordNdx(string cmode, IHashObject para, string ktypeid, DbHelper dbHelper)
        {
            int rec = 0;
            // The procedure takes positional arguments in this fixed order. A null warehouse id is
            // sent as "".
            rec = dbHelper.ExecuteReturnValueProcedure("P_XIWA_PanDianNdx",
                    cmode, //更新的状态  
                    para.GetValue<int>("rec"), //记录ID
                    para.GetValue<string>("pandiandate"), //日期
                    (ktypeid == null) ? "" : ktypeid, //仓库ID
                    para.GetValue<string>("etypeid1"), //盘点人1
                    para.GetValue<string>("etypeid2"), //盘点人2
                    para.GetValue<string>("jiezhidate"), //截止日期
                    para.GetValue<string>("comment")); //备注

            // The negative return codes map to messages: -1 the warehouse was deleted, -2 the
            // first counter was deleted or reclassified, -3 the second (supervising) person was,
            // -4 another operator deleted the record. Other values pass through unchanged.
            CommonFunc.CheckError(rec == -1, string.Format("仓库【{0}】已被删除。", para.GetValue<string>("kfullname")));
            CommonFunc.CheckError(rec == -2, string.Format("盘点人【{0}】已被删除或者分类。", para.GetValue<string>("efullname1")));
            CommonFunc.CheckError(rec == -3, string.Format("监盘人【{0}】已被删除或者分类。", para.GetValue<string>("efullname2")));
            CommonFunc.CheckError(rec == -4, "库存盘点记录已被其他操作员删除。");

            return rec;
        }
        /// <summary>
        /// Sends each grid row to P_XIWA_CheckGoodsQty in mode "S" for record rec, using the
        /// caller's DbHelper and therefore its transaction.
        /// </summary>
        public bool UpdateAddDetail(object[] list, int rec, DbHelper dbHelper)
        {
            for (int i = 0; i < list.Length; i++)
            {
                IHashObject obj = (IHashObject)list[i];
                {
                    // Null entries are skipped, but row numbers in messages still come from the
                    // position i + 1. For example, the third element is reported as row 3 even if
                    // an earlier one was null.
                    if (obj == null) continue;

                    dbHelper.AddParameter("@cMode", "S");
                    dbHelper.AddParameter("@nRec", rec);
                    dbHelper.AddParameter("@szPtypeid", obj.GetValue<string>("ptypeid"));
                    dbHelper.AddParameter("@szJobNumber", obj.GetValue<string>("blockno"));
                    // A non-empty production date is parsed and sent as yyyy-MM-dd. An empty one
                    // is sent as "".
                    dbHelper.AddParameter("@szDate", string.IsNullOrEmpty(obj.GetValue<string>("prodate")) ? "" : AppUtils.ToDateTime(obj.GetValue<string>("prodate")).ToString("yyyy-MM-dd"));
                    // For the four quantity fields, an empty string is sent as 0. Any other value
                    // is read as a double: baseqtyfact goes to nQty1, baseqty to nQty2, qty4 to
                    // nUnitQtyFact and qty3 to nUnitQty.
                    dbHelper.AddParameter("@nQty1", (obj.GetValue<string>("baseqtyfact") == "") ? 0 : obj.GetValue<double>("baseqtyfact"));
                    dbHelper.AddParameter("@nQty2", (obj.GetValue<string>("baseqty") == "") ? 0 : obj.GetValue<double>("baseqty"));
                    dbHelper.AddParameter("@nUnitQtyFact", (obj.GetValue<string>("qty4") == "") ? 0 : obj.GetValue<double>("qty4"));
                    dbHelper.AddParameter("@nUnitQty", (obj.GetValue<string>("qty3") == "") ? 0 : obj.GetValue<double>("qty3"));
                    dbHelper.AddParameter("@ftypeid", obj.GetValue<string>("ftypeid"));
                    dbHelper.AddParameter("@stypeid", obj.GetValue<string>("stypeid"));
                    dbHelper.AddParameter("@c3typeid", obj.GetValue<string>("c3typeid"));
                    dbHelper.AddParameter("@c4typeid", obj.GetValue<string>("c4typeid"));
                    dbHelper.AddParameter("@bIsIntfImport", obj.GetValue<int>("isintfimport"));
                    dbHelper.AddParameter("@nUnit", obj.GetValue<int>("nunit"));
                    dbHelper.AddParameter("@szComment", obj.GetValue<string>("pandiancomment"));
                    dbHelper.AddParameter("@OrderNo", obj.GetValue<int>("orderno"));
                    dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());

                    // The procedure's return value is checked only for the codes -1 to -6 below.
                    int recordCount = dbHelper.ExecuteReturnValueProcedure("P_XIWA_CheckGoodsQty");

                    // Codes -1 to -6 identify which reference on the row is gone: the goods,
                    // custom items 1 to 4, or the unit. Each message names the row number.
                    CommonFunc.CheckError(recordCount == -1, string.Format("第【{0}】行的存货已经被删除或分类，保存失败。", i + 1));
                    CommonFunc.CheckError(recordCount == -2, string.Format("第【{0}】行的自定义项1已经被删除或分类，保存失败。", i + 1));
                    CommonFunc.CheckError(recordCount == -3, string.Format("第【{0}】行的自定义项2已经被删除或分类，保存失败。", i + 1));
                    CommonFunc.CheckError(recordCount == -4, string.Format("第【{0}】行的自定义项3已经被删除或分类，保存失败。", i + 1));
                    CommonFunc.CheckError(recordCount == -5, string.Format("第【{0}】行的自定义项4已经被删除或分类，保存失败。", i + 1));
                    CommonFunc.CheckError(recordCount == -6, string.Format("第【{0}】行的单位已经被删除，保存失败。", i + 1));
                }
            }

            // Returns true whenever the loop completes. The procedure's error codes are reported
            // only through CheckError.
            return true;
        }

        /// <summary>
        /// 获取商品列表
        /// </summary>
        [WebMethod]
        public DataTable GetPtypeListNew(string ptypeXml, string ktypeId, string date, bool onlyInStock)
        {
            // An empty id or "00000" becomes "%", which matches every warehouse. Any other id gets
            // a trailing "%", so "00001" becomes "00001%" and matches every id that starts with
            // it.
            if (string.IsNullOrEmpty(ktypeId) || ktypeId == "00000")
                ktypeId = "%";
            else
                ktypeId = ktypeId + "%";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeXml", ptypeXml);
                dbHelper.AddParameter("@szKtypeId", ktypeId);
                dbHelper.AddParameter("@szEndDate", date);
                dbHelper.AddParameter("@OnlyInStock", onlyInStock);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // OnlyInStock and the current operator are passed straight to the list procedure.
                return dbHelper.ExecuteProcedure("P_Xiwa_CheckGoodsListQtyNdxAvg");
            }
        }

        /// <summary>
        /// 获取单据列表
        /// </summary>
        [WebMethod]
        public DataRow GetFormData(IHashObject param)
        {
            object[] objects = {
                                   param.GetValue<string>("BeginDate"),
                                   param.GetValue<string>("Date"),
                                   param.GetValue<string>("KTypeId"),
                                   param.GetValue<string>("rec"),
                                   CurrentUser.GetCurrentUserId(),
                               };
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Paging is turned off and PageTotal is registered as an output parameter before
                // the procedure call, which receives param itself.
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 0);
                dbHelper.AddParameter("@PageIndex", 0);
                dbHelper.AddOutputParameter("@PageTotal", 0);
                DataTable data = ServerCommonLibrary.Proc.OperationReportProc.P_Xiwa_CheckGoodsList(dbHelper, param)[0];
                // Only the first row of the first result table is returned.
                return data.Rows[0];
            }
        }

        [WebMethod]
        public DataTable GetDetailList(int rec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // This is the same procedure that UpdateAddDetail calls in mode "S", here called
                // in mode "R" to read the rows of rec. The full parameter list is supplied, with
                // empty or zero values for everything except rec and the operator.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@nRec", rec);
                dbHelper.AddParameter("@szPtypeid", "");
                dbHelper.AddParameter("@szJobNumber", "");
                dbHelper.AddParameter("@szDate", "");
                dbHelper.AddParameter("@nQty1", 0);
                dbHelper.AddParameter("@nQty2", 0);
                dbHelper.AddParameter("@nUnitQtyFact", 0);
                dbHelper.AddParameter("@nUnitQty", 0);
                dbHelper.AddParameter("@ftypeid", "");
                dbHelper.AddParameter("@stypeid", "");
                dbHelper.AddParameter("@c3typeid", "");
                dbHelper.AddParameter("@c4typeid", "");
                dbHelper.AddParameter("@bIsIntfImport", false);
                dbHelper.AddParameter("@nUnit", 0);
                dbHelper.AddParameter("@szComment", "");
                dbHelper.AddParameter("@OrderNo", 0);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("p_XIWA_CheckGoodsQty");
            }
        }

        /// <summary>
        /// 检查仓库编号是否存在
        /// </summary>
        /// <param name="kusercode"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckKUserCodeExists(string kusercode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@UserCode", kusercode);

                // True as soon as any warehouse has this user code.
                object value = dbHelper.ExecuteScalerSQL(@"SELECT TOP 1 TypeID FROM STOCK WHERE USERCODE = @UserCode");
                return value != null;
            }

        }

        /// <summary>
        /// 表格明细
        /// </summary>
        [WebMethod]
        public IHashObject GetPanDianData(string pandianxml, string gridxml, string ktypeid, string OperatorId, string szEndDate)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An empty warehouse id is sent as "00000".
                if (string.IsNullOrEmpty(ktypeid)) ktypeid = "00000";
                dbHelper.AddParameter("@PandianXML", pandianxml);
                dbHelper.AddParameter("@GridXML", gridxml);
                dbHelper.AddParameter("@KtypeID", ktypeid);
                // The procedure receives both the imported count XML and the current grid XML, and
                // returns one row per imported entry, with an errormsg column.
                DataTable dt = dbHelper.ExecuteProcedure("P_JXC_GetCheckGoodsStockInsertPtype");

                IHashObject hao = new HashObject();

                IHashObjectList list = new HashObjectList();
                IHashObjectList err = new HashObjectList();

                // IsError starts false and turns true at the first row with a non-empty errormsg.
                hao["IsError"] = false;
                foreach (DataRow row in dt.Rows)
                {
                    IHashObject temp = new HashObject();

                    temp["kusercode"] = row["kusercode"].ToString();
                    temp["pbarcode"] = row["pbarcode"].ToString();
                    // qty comes from the xmlqty column and baseqtyunit from baseqty, both read
                    // through Func.ToQty.
                    temp["qty"] = Func.ToQty(row["xmlqty"]);
                    temp["ptypeid"] = row["ptypeid"].ToString();
                    temp["baseqtyunit"] = Func.ToQty(row["baseqty"]);
                    temp["pusercode"] = row["pusercode"].ToString();
                    temp["pfullname"] = row["pfullname"].ToString();
                    temp["standard"] = row["standard"].ToString();
                    temp["type"] = row["type"].ToString();
                    temp["barcode"] = row["barcode"].ToString();

                    temp["blockno"] = row["blockno"].ToString();
                    temp["prodate"] = row["prodate"].ToString();

                    //存货的自定义项的名称
                    temp["ct1fullname"] = row["ct1fullname"].ToString();
                    temp["ct2fullname"] = row["ct2fullname"].ToString();
                    temp["ct3fullname"] = row["ct3fullname"].ToString();
                    temp["ct4fullname"] = row["ct4fullname"].ToString();

                    // The punit column is exposed as punit1 so that it matches the names punit2
                    // and punit3.
                    temp["punit1"] = row["punit"].ToString();
                    temp["punit2"] = row["punit2"].ToString();
                    temp["punit3"] = row["punit3"].ToString();
                    // Unit rates are parsed with Func.StringToDouble using 8 as its second
                    // argument.
                    temp["unitrate1"] = Func.StringToDouble(row["unitrate1"].ToString(), 8);
                    temp["unitrate2"] = Func.StringToDouble(row["unitrate2"].ToString(), 8);

                    temp["error"] = row["errormsg"].ToString();
                    temp["isexistgrid"] = Func.StringToInt(row["isexistgrid"].ToString());
                    temp["rowindex"] = Func.StringToInt(row["rowindex"].ToString());

                    temp["bblockno"] = Func.StringToInt(row["bblockno"].ToString());
                    temp["bcustom1"] = Func.StringToInt(row["bcustom1"].ToString());
                    temp["bcustom2"] = Func.StringToInt(row["bcustom2"].ToString());
                    temp["bcustom3"] = Func.StringToInt(row["bcustom3"].ToString());
                    temp["bcustom4"] = Func.StringToInt(row["bcustom4"].ToString());
                    temp["ftypeid"] = row["ftypeid"].ToString();
                    temp["stypeid"] = row["stypeid"].ToString();
                    temp["c3typeid"] = row["c3typeid"].ToString();
                    temp["c4typeid"] = row["c4typeid"].ToString();

                    temp["nunit"] = Func.StringToInt(row["nunit"].ToString());
                    temp["defpandianunit"] = Func.StringToInt(row["defpandianunit"].ToString());
                    temp["unitname"] = row["unitname"].ToString();
                    // Each row goes to exactly one list: errorList if its error text is non-empty,
                    // List otherwise.
                    if (temp.GetValue<string>("error") != "")//错误信息
                    {
                        hao["IsError"] = true;
                        err.Add(temp);
                    }
                    else
                    {
                        list.Add(temp);
                    }

                }

                hao["List"] = list;
                hao["errorList"] = err;

                // An error file is written only when at least one row failed, and Name receives
                // the GUID that SaveError returns.
                if (hao.GetValue<bool>("IsError"))
                    hao["Name"] = SaveError(err);
                return hao;
            }
        }


        [WebMethod, NeedSyncProxy]
        public IHashObject GetTopOtype(int vchtype)
        {
            IHashObject hao = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                // Takes the DifAtype row with the lowest Rec for this voucher type. If there is no
                // row, an empty hash object is returned.
                DataTable dt = dbHelper.ExecuteSQL("select top 1 Rec, Atype from dbo.DifAtype where VchType = @vchtype order by rec");
                if (dt.Rows.Count > 0)
                {

                    hao["rec"] = dt.Rows[0][0];
                    hao["atypeid"] = dt.Rows[0][1];
                }
            }
            return hao;
        }

        private string SaveError(IHashObjectList list)
        {
            // A null list writes no file and returns "".
            if (list == null) return "";

            string name = Guid.NewGuid().ToString();
            // The file goes into the data folder under the application base directory, named with
            // a fresh GUID. FileMode.CreateNew raises an IOException if that name already exists.
            string fileName = string.Format(@"{0}/data/盘点-错误记录{1}.txt", AppDomain.CurrentDomain.BaseDirectory, name);

            //把数据保存为文本文件
            using (FileStream fileStream = File.Open(fileName, FileMode.CreateNew))
            {
                StreamWriter sw = new StreamWriter(fileStream);

                foreach (IHashObject hao in list)
                {
                    // Writes one CRLF-terminated line per error row, built from kusercode,
                    // pbarcode, qty and the error text.
                    string temp = string.Format("{0}~{1}~{2}{3}\r\n", hao["kusercode"], hao["pbarcode"], hao["qty"], hao["error"]);
                    sw.Write(temp.ToCharArray());
                }
                sw.Flush();
                sw.Close();
            }
            // Returns only the GUID, not the path. Callers rebuild the file name from it.
            return name;
        }

        private double GetUnitRateByBarCode(string pbarcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The stored barcode is trimmed on both sides before it is compared; the input
                // value is compared as given. The first distinct unit rate found is the one used.
                string sql = "Select distinct(UnitRate) as unitrate FROM T_Jxc_PtypeUnit WHERE ltrim(rtrim(BARCODE))= @BarCode";
                dbHelper.AddParameter("@BarCode", pbarcode);
                DataRow row = dbHelper.ExecuteFirstRowSQL(sql);
                return Func.StringToDouble(row["unitrate"].ToString(), 8);

            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetPtypeByBarCode(string pbarcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BarCode", pbarcode);
                // Returns every distinct goods id whose unit rows carry this barcode, so one
                // barcode may yield several ids.
                string sql = @"Select distinct(ptypeid) as typeid FROM T_Jxc_PtypeUnit WHERE ltrim(rtrim(BARCODE))= @BarCode";
                DataTable dataTable = dbHelper.ExecuteSQL(sql);
                return dataTable;
            }
        }

        [WebMethod, NeedSyncProxy]
        public string GetBarcodeByPtypeUnit(string ptypeId, int unit)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                dbHelper.AddParameter("@nUnit", unit);

                // Returns the barcode stored for this goods and unit number.
                return dbHelper.ExecuteScalerSQL(@"SELECT BarCode FROM dbo.T_Jxc_PtypeUnit
                                                WHERE PtypeId = @PtypeId AND nUnit = @nUnit").ToString();
            }
        }

        /// <summary>
        /// For each goods id matching the barcode, looks for the first grid row with the same
        /// ptypeid and returns its 1-based position. For example, grid ids [A, B] and a barcode
        /// that maps to B give 2 with typeid "B". With no match it returns 0 and typeid "", and obj
        /// holds the last barcode row read.
        /// </summary>
        private int GetRowIndex(object[] plist, string pbarcode, out string typeid, out IHashObject obj)
        {
            object val = null;
            IHashObject ht = new HashObject();
            int index = 0;
            DataTable d = GetPtypeByBarCode(pbarcode);
            foreach (DataRow row in d.Rows)
            {
                if (row["typeid"] != null)
                {
                    val = row["typeid"].ToString();

                    ht = DbHelper.DataRowToObject(row);

                    for (int i = 0; i < plist.Length; i++)
                    {
                        if (val.ToString() == ((IHashObject)plist[i]).GetValue<string>("ptypeid"))
                        {
                            index = i + 1;

                            typeid = val.ToString();
                            obj = ht;
                            return index;
                        }

                    }
                }
            }
            typeid = "";
            obj = ht;
            return index;
        }

        /// <summary>
        /// The base quantity is the quantity times the first unit rate found for the barcode. For
        /// example, a quantity of 3 with a rate of 12 gives 36.
        /// </summary>
        private double GetBaseQty(string pbarcode, double qty)
        {
            double baseqty = 0;

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT TOP 1 UnitRate FROM T_Jxc_PtypeUnit WHERE ltrim(rtrim(BARCODE))= @BarCode ";
                dbHelper.AddParameter("@BarCode", pbarcode);
                DataRow row = dbHelper.ExecuteFirstRowSQL(sql);
                baseqty = Func.StringToQty(qty) * Func.StringToDouble(row["unitrate"].ToString(), 8);
                return baseqty;

            }
        }

        /// <summary>
        /// Lists the leaf goods that the operator has rights to and that have no count record dated
        /// on or after Date in the matching warehouses. The match covers all warehouses for "00000"
        /// and uses a prefix match otherwise. The record rec is left out of that check, so editing
        /// a record does not hide its own goods. Results are grouped per goods and ordered by user
        /// code, then id.
        /// </summary>
        [WebMethod]
        public DataTable GetPtypeOtherData(string ktypid, string date, int rec)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@KtypeID", ktypid);
                dbHelper.AddParameter("@Date", date);
                dbHelper.AddParameter("@Rec", rec);

                DataTable dataTable = dbHelper.ExecuteSQL(@"SELECT p.TypeID 
                                            FROM Ptype p 
                                                Inner Join dbo.GetUserPrights(@OperatorId) pr On p.TypeId = pr.PtypeId
                                              LEFT JOIN(SELECT PanDianDate, PTypeID 
                                                        FROM PanDianndx ndx INNER JOIN PanDianDly dly ON ndx.Rec = dly.Rec 
                                                        WHERE PanDianDate >= @Date 
                                                              and (@KtypeID = '00000' OR LEFT(ndx.KtypeID, LEN(@KtypeID)) = @KtypeID)
                                                              and ndx.Rec <> @Rec) pd 
                                                ON p.TypeID = pd.PtypeID                                                                
                                            WHERE p.SonNum = 0 
                                                AND pd.PtypeID IS NULL 
                                            Group By p.TypeId, p.UserCode
                                            ORDER BY p.UserCode, p.TypeID");
                return dataTable;
            }
        }
    }
}
