/*
 * Imports business bills in two stages from rows keyed "zd" plus a column number. CheckData
 * validates each row against master data through p_jxc_CheckImportData. It returns a status text,
 * per-field existence messages and highlight colors for each row, plus one overall isSucceed flag.
 * ImportData then writes the rows: a row whose zd1 is P in either case starts a bill header saved
 * by SaveNdxData. The rows after it are that bill's details, saved by SaveDetailData with the
 * header's returned vchcode. Each bill runs in its own transaction on one shared DbHelper, and the
 * method returns how many bills were committed.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage {
    /// <summary>
    /// 导入业务单据服务
    /// </summary>
    public class ImportBillDataService : PageService {

        /// <summary>
        /// 重写Initialize方法进行一些处理
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            // 初始化
            Context["Title"] = "导入业务单据";
        }


        /// <summary>
        /// 检查数据
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public HashObject CheckData(List<HashObject> dataSource) {
            // The output list matches dataSource one for one and in order. isSucceed is passed by
            // reference to both checkers, so a single failing row makes the overall result false
            // while later rows are still checked.
            HashObjectList dataList = new HashObjectList();
            HashObject resultObj = new HashObject();
            bool isSucceed = true;

            // Row kind depends only on zd1: P or p means header, and any other value, including a
            // missing one, means detail.
            foreach (HashObject rowData in dataSource) {
                //主单
                if (rowData.GetValue<string>("zd1", "").ToUpper() == "P") {
                    //检查主单数据
                    dataList.Add(CheckNdxData(rowData, ref isSucceed));
                } else {//从单
                    dataList.Add(CheckDetailData(rowData, ref isSucceed));
                }
            }
            resultObj["dataSource"] = dataList;
            resultObj["isSucceed"] = isSucceed;
            return resultObj;
        }


        /// <summary>
        /// 检查主单数据
        /// </summary>
        /// <param name="ndxData"></param>
        /// <param name="isSucceed"></param>
        /// <returns></returns>
        private HashObject CheckNdxData(HashObject ndxData, ref bool isSucceed) {
            //创建 主单 全称字段 的 rowdata 下标
            int[] fullNameIndex = { 0, 4, 6, 8, 9, 16, 19, 24, 21, 23 };
            // The header arrays are parallel and indexed by i. For slot i, the full name comes
            // from zd+fullNameIndex[i] and the user code from zd+userCodeIndex[i]. The result goes
            // under fields[i], and fullCMode[i] is the check mode. Slot 0 is a placeholder, so the
            // loop starts at 1. For example, i = 4 reads the name from zd9 and the code from zd10,
            // writes ktype and uses mode 4.
            int[] userCodeIndex = { 0, 3, 5, 7, 10, 17, 18, 25, 20, 22 };
            //主单检验字段集合
            string[] fields = { "", "atype", "btype", "etype", "ktype",
				    "parptypeid", "dtype", "outintype", "settlebtype", "mtype" };
            //创建 主单 全体系编码字段 CMode 数组
            int[] fullCMode = { 0, 1, 2, 3, 4, 23, 7, 8, 21, 13 };

            HashObject result = new HashObject();
            HashObject param = new HashObject();
            int procResult = 1;
            bool exitsIllegal = false;//是否存在非法数据
            try {
                // A slot is checked only when its full-name column is non-empty; blank slots leave
                // no key in result at all.
                for (int i = 1; i < fullNameIndex.Length; i++) {
                    if (ndxData.GetValue<string>("zd" + fullNameIndex[i], "") != "") {

                        // vchtype and vchtypecol depend only on zd2, so every checked slot
                        // recomputes them with the same value. vchtypecol is set only for the bill
                        // names listed here, and 报损单 and 报溢单 count only when CommonFunc.IsCMSQ()
                        // is true.
                        result["vchtype"] = GlobalStaticParams.GetBillVchType(ndxData.GetValue<string>("zd2"));
                        if (ndxData.GetValue<string>("zd2") == "其他入库单") { result["vchtypecol"] = 140; }
                        if (ndxData.GetValue<string>("zd2") == "其他出库单") { result["vchtypecol"] = 141; }
                        if (CommonFunc.IsCMSQ()) {
                            if (ndxData.GetValue<string>("zd2") == "报损单") { result["vchtypecol"] = 9; }
                            if (ndxData.GetValue<string>("zd2") == "报溢单") { result["vchtypecol"] = 14; }
                        }

                        // Slot 7 reads full name zd24 and code zd25, writes field outintype and
                        // uses mode 8. For the bill types that got a vchtypecol, that numeric
                        // value is sent as the code instead of the zd25 text; e.g. 其他入库单 sends
                        // 140.
                        if ((ndxData.GetValue<string>("zd2") == "其他入库单") && (i == 7)) {
                            param["usercode"] = 140;
                        } else if ((ndxData.GetValue<string>("zd2") == "其他出库单") && (i == 7)) {
                            param["usercode"] = 141;
                        } else if ((CommonFunc.IsCMSQ()) && (ndxData.GetValue<string>("zd2") == "报损单") && (i == 7)) {
                            param["usercode"] = 9;
                        } else if ((CommonFunc.IsCMSQ()) && (ndxData.GetValue<string>("zd2") == "报溢单") && (i == 7)) {
                            param["usercode"] = 14;
                        } else {
                            param["usercode"] = ndxData.GetValue<string>("zd" + userCodeIndex[i], "");
                        }
                        param["fullname"] = ndxData.GetValue<string>("zd" + fullNameIndex[i], "");
                        param["cmode"] = fullCMode[i];
                        // Mode 2 (the btype slot) and mode 21 (the settlebtype slot) are narrowed
                        // by bill type. Sales-side bills named here switch to 21, and
                        // purchase-side bills switch to 22. A bill named in neither list keeps its
                        // mode, so btype stays 2 and settlebtype stays 21.
                        if (param.GetValue<int>("cmode").In(new int[] { 2, 21 })) {
                            if (CommonFunc.CheckExists(ndxData.GetValue<string>("zd2"), "销售退货单,销售单,委托发货单,委托退货单,委托结算单,委托结算调整单,销售订单")) {
                                param["cmode"] = 21;
                            } else if (CommonFunc.CheckExists(ndxData.GetValue<string>("zd2"), "采购退货单,采购单,采购订单")) {
                                param["cmode"] = 22;
                            }
                        }
                        CheckResult(ndxData, ref isSucceed, fullNameIndex, fields, result, param, ref procResult, ref exitsIllegal, i);
                    }
                }
                if (exitsIllegal) {
                    result["result"] = "存在非法数据";

                } else {
                    result["result"] = "通过检查";
                }
            } catch (Exception) {
                isSucceed = false;
                result["result"] = "数据转换出错，请检查数据文件";
            }
            return result;
        }


        /// <summary>
        /// Runs the existence check for slot i and records it in result. A procResult of 1 means
        /// the name was not found: this sets the row and overall failure flags, colors the field
        /// yellow and appends ":不存在". Any other value colors the field white and appends ":存在".
        /// procResult and exitsIllegal are passed by reference so the caller sees the outcome
        /// across slots.
        /// </summary>
        private static void CheckResult(HashObject ndxData, ref bool isSucceed, int[] fullNameIndex, string[] fields, HashObject result, HashObject param, ref int procResult, ref bool exitsIllegal, int i) {
            // Slot 7 without a vchtypecol skips the procedure entirely. It counts as found, and
            // its field is written as an empty string instead of a name.
            if (result.GetValue<string>("vchtypecol", "") == string.Empty && i == 7) {
                procResult = 0;
            } else {
                procResult = SystemInfoProc.p_jxc_CheckImportData(param);
            }
            result[fields[i] + "color"] = System.Drawing.Color.White;
            if (procResult == 1) {
                isSucceed = false;
                exitsIllegal = true;
                result[fields[i] + "color"] = System.Drawing.Color.Yellow;
                result[fields[i]] = ndxData.GetValue<string>("zd" + fullNameIndex[i], "") + ":不存在";
            } else {
                result[fields[i] + "color"] = System.Drawing.Color.White;
                if ((i == 7) && (result.GetValue<string>("vchtypecol", "") == string.Empty)) {
                    result[fields[i]] = "";
                } else {
                    result[fields[i]] = ndxData.GetValue<string>("zd" + fullNameIndex[i], "") + ":存在";
                }
            }
        }

        /// <summary>
        /// 检查从单数据
        /// </summary>
        /// <param name="detailData"></param>
        /// <param name="isSucceed"></param>
        /// <returns></returns>
        private HashObject CheckDetailData(HashObject detailData, ref bool isSucceed) {

            //创建 从单 全称、全编码索引 的 rowdata 下标
            int[] fullNameIndex = { 0, 3, 6, 8, 9, 15, 16, 19, 20, 19, 21, 23, 25 };
            // The detail arrays use the same parallel layout as the header ones, but only slots 9
            // and 10 are read through them below. Slot 9 reads name zd19 and code zd18 into
            // custom1, and slot 10 reads name zd21 and code zd20 into custom2. Each uses its slot
            // number as the mode.
            int[] userCodeIndex = { 0, 4, 5, 7, 10, 14, 17, 18, 21, 18, 20, 22, 24 };
            //从单检验字段集合
            string[] fields = { "", "atype", "btype", "etype", "ktype", "parptypeid", "dtype", "ptype",
				"outintype", "custom1", "custom2", "custom3", "custom4", "result" };



            HashObject result = new HashObject();
            HashObject param = new HashObject();
            int procResult = 0;
            bool exitsIllegal = false;//是否存在非法数据

            try {
                //验证商品代码和全称
                if (detailData.GetValue<string>("zd4", "") != "") {
                    // The product is required: its full name zd4 must be present, and zd3 and zd4
                    // are checked with mode 6. The param object is reused, and each later check
                    // overwrites all three keys before calling the procedure.
                    param["usercode"] = detailData.GetValue<string>("zd3", "");
                    param["fullname"] = detailData.GetValue<string>("zd4", "");
                    param["cmode"] = 6;
                    procResult = SystemInfoProc.p_jxc_CheckImportData(param);

                    result["ktypecolor"] = System.Drawing.Color.White;
                    result["ptypecolor"] = System.Drawing.Color.White;

                    if (procResult == 1) {
                        exitsIllegal = true;
                        isSucceed = false;
                        result["ptypecolor"] = System.Drawing.Color.Yellow;
                        result["ptype"] = detailData.GetValue<string>("zd4", "") + ":不存在";
                    } else {
                        result["ptype"] = detailData.GetValue<string>("zd4", "") + ":存在";
                    }
                    //验证仓库代码和全称
                    if (detailData.GetValue<string>("zd26", "") != string.Empty && detailData.GetValue<string>("zd27", "") != string.Empty) {
                        // The warehouse zd26/zd27 is checked with mode 4 only when both code and
                        // name are filled. If either is blank, ktype is left unset and ktypecolor
                        // stays white.
                        param["usercode"] = detailData.GetValue<string>("zd26", "");
                        param["fullname"] = detailData.GetValue<string>("zd27", "");
                        param["cmode"] = 4;
                        procResult = SystemInfoProc.p_jxc_CheckImportData(param);

                        if (procResult == 1) {
                            exitsIllegal = true;
                            isSucceed = false;
                            result["ktypecolor"] = System.Drawing.Color.Yellow;
                            result["ktype"] = detailData.GetValue<string>("zd27", "") + ":不存在";
                        } else {
                            result["ktype"] = detailData.GetValue<string>("zd27", "") + ":存在";
                        }
                    }

                    //验证其他往来单位、分类代码和全称
                    for (int i = 9; i <= 10; i++) {
                        // Unlike the product, these entries are optional and are compared after
                        // Trim, so whitespace-only entries are skipped. A found entry gets a
                        // message but no color key, since only the yellow case writes one.
                        if ((detailData.GetValue<string>("zd" + fullNameIndex[i], "").Trim() != string.Empty) && (detailData.GetValue<string>("zd" + userCodeIndex[i], "").Trim() != string.Empty)) {
                            param["usercode"] = detailData.GetValue<string>("zd" + userCodeIndex[i], "");
                            param["fullname"] = detailData.GetValue<string>("zd" + fullNameIndex[i], "");
                            param["cmode"] = i;
                            procResult = SystemInfoProc.p_jxc_CheckImportData(param);

                            if (procResult == 1) {
                                exitsIllegal = true;
                                isSucceed = false;
                                result[fields[i] + "color"] = System.Drawing.Color.Yellow;
                                result[fields[i]] = detailData.GetValue<string>("zd" + fullNameIndex[i], "") + ":不存在";
                            } else {
                                result[fields[i]] = detailData.GetValue<string>("zd" + fullNameIndex[i], "") + ":存在";
                            }
                        }
                    }

                    // exitsIllegal collects failures from the product, the warehouse and both
                    // optional checks, so any one of them marks the row as containing illegal
                    // data.
                    if (exitsIllegal) {
                        result["result"] = "存在非法数据";
                    } else {
                        result["result"] = "通过检查";
                    }



                } else {
                    // A detail row without a product name always fails both the row and the
                    // overall result. The message is just ":不存在" because zd4 is empty.
                    exitsIllegal = true;
                    isSucceed = false;
                    result["ptypecolor"] = System.Drawing.Color.Yellow;
                    result["ptype"] = detailData.GetValue<string>("zd4", "") + ":不存在";
                    result["result"] = "存在非法数据";
                }

            } catch (Exception) {
                // As in the header check, an exception replaces only the status text; messages
                // already written for this row remain.
                isSucceed = false;
                result["result"] = "数据转换出错，请检查数据文件";
            }
            return result;
        }


        /// <summary>
        /// 导入单据
        /// </summary>
        /// <returns>导入的数据条数</returns>
        [WebMethod]
        public int ImportData(HashObjectList dataSource, string SaveDetailProcName) {
            // One DbHelper and its transactions serve the whole import. A bill is committed only
            // when its header saved with a positive vchcode and at least one detail row saved
            // without throwing. Otherwise it is rolled back and not counted. Example: rows P, D,
            // D, P, P, D with every save working return 2, because the second P has no detail rows
            // and is rolled back when the third P arrives.
            using (var dbHelper = AppUtils.CreateDBHelper()) {
                bool isBundleSucceed = false;
                bool isDetailSucceed = false;
                int succeedTotal = 0;
                int vchCode = 0;
                // hasBegin stays false until the first header row. Detail rows before any header
                // are ignored, since isBundleSucceed is still false, and no commit or rollback is
                // attempted for them.
                bool hasBegin = false;

                HashObject ndxData = new HashObject();
                foreach (HashObject rowData in dataSource) {
                    //主单
                    if (rowData.GetValue<string>("zd1", "").ToUpper() == "P") {
                        // A new header closes the previous bill before its own transaction begins;
                        // this order is what ties each detail to the nearest header above it.
                        if (hasBegin) {
                            if (isBundleSucceed && isDetailSucceed) {
                                CommonFunc.CommitTransaction(dbHelper);
                                succeedTotal++;
                            } else {
                                CommonFunc.RollbackTransaction(dbHelper);
                            }
                        }
                        dbHelper.BeginTransaction();
                        hasBegin = true;
                        isBundleSucceed = true;
                        // isDetailSucceed starts false for each bill, so a header with no
                        // following detail rows ends in rollback.
                        isDetailSucceed = false;
                        //导入主单
                        try {
                            // The header row is kept so that its zd2 bill type can steer how each
                            // detail row is saved.
                            ndxData = rowData;
                            vchCode = SaveNdxData(dbHelper, rowData);
                            // SaveNdxData returns 0 on any exception, so a non-positive result and
                            // a thrown error both count as a failed header. With isBundleSucceed
                            // false, the loop skips this bill's detail rows.
                            if (vchCode <= 0) {
                                isBundleSucceed = false;
                                CommonFunc.RollbackTransaction(dbHelper);
                            }
                        } catch {
                            isBundleSucceed = false;
                            CommonFunc.RollbackTransaction(dbHelper);
                        }
                    } else if (isBundleSucceed) {
                        //导入从单
                        isDetailSucceed = true;
                        // Each detail row sets isDetailSucceed to true before saving. A throw
                        // clears both flags and rolls back, so the rest of this bill's details are
                        // skipped and the bill is not counted, even if earlier details saved.
                        try {
                            SaveDetailData(dbHelper, vchCode, ndxData, rowData, SaveDetailProcName);
                        } catch {
                            isDetailSucceed = false;
                            isBundleSucceed = false;
                            CommonFunc.RollbackTransaction(dbHelper);
                        }
                    }

                }
                // The last bill has no following header to close it, so it is committed or rolled
                // back here by the same rule.
                if (hasBegin) {
                    if (isBundleSucceed && isDetailSucceed) {
                        CommonFunc.CommitTransaction(dbHelper);
                        succeedTotal++;
                    } else {
                        CommonFunc.RollbackTransaction(dbHelper);
                    }
                }
                return succeedTotal;
            }
        }


        /// <summary>
        /// Parses with double.TryParse under the current culture and returns Default for anything
        /// that does not parse, including null and empty strings; e.g. "12.5" gives 12.5 and "abc"
        /// gives Default.
        /// </summary>
        private double StrToFloatDef(string s, double Default) {
            double Result;
            if (double.TryParse(s, out Result) == true) {
                return Result;
            } else {
                return Default;
            }
        }

        /// <summary>
        /// Binds the header columns of one P row as parameters on the shared DbHelper and calls
        /// p_jxc_importDlyndx. ImportData uses that procedure's return value as the bill's vchcode.
        /// Any exception, from conversion or from the procedure, is swallowed and reported as 0,
        /// which ImportData treats as a failed header.
        /// </summary>
        private int SaveNdxData(DbHelper dbHelper, HashObject ndxData) {

            //存储过程参数赋值
            try {

                dbHelper.AddParameter("@Vchtype", ndxData.GetValue<string>("zd2"));	//varchar(32)	K/C
                dbHelper.AddParameter("@szBTypeID", ndxData.GetValue<string>("zd5"));	//往来单位
                dbHelper.AddParameter("@Custom1", ndxData.GetValue<string>("zd6"));	//往来单位(供方地址)
                dbHelper.AddParameter("@szEtypeID", ndxData.GetValue<string>("zd7"));	//部门
                dbHelper.AddParameter("@Custom2", ndxData.GetValue<string>("zd8"));	//部门(法人代表)
                dbHelper.AddParameter("@szKtypeID", ndxData.GetValue<string>("zd10"));	//仓库
                dbHelper.AddParameter("@Custom3", ndxData.GetValue<string>("zd9"));	//仓库(仓库地址)
                dbHelper.AddParameter("@szBillNumber", ndxData.GetValue<string>("zd11"));	//单据编号
                try {
                    // The bill date is normalized to yyyy-MM-dd. Text that Convert.ToDateTime
                    // cannot parse is sent as an empty string rather than failing the header.
                    dbHelper.AddParameter("@szBillDate", Convert.ToDateTime(ndxData.GetValue<string>("zd12")).ToString("yyyy-MM-dd"));	//单据日期
                } catch (Exception) {
                    dbHelper.AddParameter("@szBillDate", "");	//单据日期
                }
                dbHelper.AddParameter("@szSummary", ndxData.GetValue<string>("zd13"));	//摘要(备注)
                dbHelper.AddParameter("@szKtypeID2", ndxData.GetValue<string>("zd14"));	//转拨仓库(转拨单)
                dbHelper.AddParameter("@Custom4", ndxData.GetValue<string>("zd15"));	//客户地址(仓库地址 转拨单)

                dbHelper.AddParameter("@szDtypeID", ndxData.GetValue<string>("zd18"));	//往来分类(结算分类)
                dbHelper.AddParameter("@Custom5", ndxData.GetValue<string>("zd19"));	//往来分类(往来分类全名)
                dbHelper.AddParameter("@szParID", ndxData.GetValue<string>("zd17"));	//由谁报销(商品代码 往来费用单)
                dbHelper.AddParameter("@Custom6", ndxData.GetValue<string>("zd16"));	//由谁报销(商品全名 往来费用单)
                // The operator is the current logged-in user, not a value from the import file.
                dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserName());	//当前操作员名称

                dbHelper.AddParameter("@BtypeUserCode2", ndxData.GetValue<string>("zd20"));	//结算往来单位
                dbHelper.AddParameter("@BtypeFullName2", ndxData.GetValue<string>("zd21"));	//结算往来单位
                dbHelper.AddParameter("@Custom7", ndxData.GetValue<string>("zd24"));	//发生往来
                dbHelper.AddParameter("@Custom8", ndxData.GetValue<string>("zd25"));	//结算往来
                dbHelper.AddParameter("@mUserCode", ndxData.GetValue<string>("zd22"));	//往来人员
                dbHelper.AddParameter("@mFullName", ndxData.GetValue<string>("zd23"));	//往来人员

                dbHelper.AddParameter("@UserDefined01", ndxData.GetValue<string>("zd26"));
                dbHelper.AddParameter("@UserDefined02", ndxData.GetValue<string>("zd27"));
                dbHelper.AddParameter("@UserDefined03", ndxData.GetValue<string>("zd28"));
                dbHelper.AddParameter("@UserDefined04", ndxData.GetValue<string>("zd29"));
                dbHelper.AddParameter("@UserDefined05", ndxData.GetValue<string>("zd30"));
                dbHelper.AddParameter("@UserDefined06", ndxData.GetValue<string>("zd31"));
                dbHelper.AddParameter("@UserDefined07", ndxData.GetValue<string>("zd32"));
                dbHelper.AddParameter("@UserDefined08", ndxData.GetValue<string>("zd33"));
                dbHelper.AddParameter("@UserDefined09", ndxData.GetValue<string>("zd34"));
                dbHelper.AddParameter("@UserDefined10", ndxData.GetValue<string>("zd35"));
                dbHelper.AddParameter("@UserDefined11", ndxData.GetValue<string>("zd36"));
                dbHelper.AddParameter("@UserDefined12", ndxData.GetValue<string>("zd37"));
                dbHelper.AddParameter("@UserDefined13", ndxData.GetValue<string>("zd38"));
                // Only the last three user-defined fields are sent as numbers; a blank or
                // non-numeric value becomes 0 through StrToFloatDef.
                dbHelper.AddParameter("@UserDefined14", StrToFloatDef(ndxData.GetValue<string>("zd39"), 0));
                dbHelper.AddParameter("@UserDefined15", StrToFloatDef(ndxData.GetValue<string>("zd40"), 0));
                dbHelper.AddParameter("@UserDefined16", StrToFloatDef(ndxData.GetValue<string>("zd41"), 0));

                return SystemInfoProc.p_jxc_importDlyndx(dbHelper);

            } catch (Exception) {
                return 0;
            }
        }

        /// <summary>
        /// Saves one detail row into the bill identified by vchcode, taking the bill type from the
        /// header row's zd2. Unlike SaveNdxData, it does not catch exceptions. A bad value, such as
        /// a non-numeric zd17, therefore reaches ImportData and fails the whole bill.
        /// </summary>
        private void SaveDetailData(DbHelper dbHelper, int vchcode, HashObject ndxData, HashObject detailData, string SaveDetailProcName) {
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@sVchtype", ndxData.GetValue<string>("zd2"));	//varchar(32)	K/C

            dbHelper.AddParameter("@szUserCode", detailData.GetValue<string>("zd3"));	//商品代码
            dbHelper.AddParameter("@szFullName", detailData.GetValue<string>("zd4"));	//商品全名
            dbHelper.AddParameter("@szATypeID", "");	//商品分类
            dbHelper.AddParameter("@Custom1", "");       //商品分类

            // For 其他出库单 and 报损单, the price, amount, cost and selling-price columns are forced to
            // "0" in detailData itself. The caller's row object is therefore changed, and those
            // file values are ignored.
            if (ndxData.GetValue<string>("zd2", "") == "其他出库单" || ndxData.GetValue<string>("zd2", "") == "报损单") {
                detailData["zd6"] = "0";
                detailData["zd7"] = "0";
                detailData["zd12"] = "0";
                detailData["zd13"] = "0";
                detailData["zd9"] = "0";
                detailData["zd10"] = "0";
            }

            if (ndxData.GetValue<string>("zd2", "") == "其他出库单") {
                // For 其他出库单, quantity, amount, cost amount, processing cost and gift quantity are
                // negated; e.g. a zd5 of 3 is sent as -3. The unit price zd6 and cost price zd8
                // keep their sign.
                dbHelper.AddParameter("@dQty", -1 * Func.StringToQty(detailData.GetValue<string>("zd5")));	//数量
                dbHelper.AddParameter("@dPrice", Func.StringToTaxPrice(detailData.GetValue<string>("zd6")));	//单价
                dbHelper.AddParameter("@dTotal", -1 * Func.StringToTotal(detailData.GetValue<string>("zd7")));	//金额
                dbHelper.AddParameter("@Custom2", Func.StringToTaxPrice(detailData.GetValue<string>("zd8")));	//成本单价
                dbHelper.AddParameter("@Custom3", -1 * Func.StringToTaxPrice(detailData.GetValue<string>("zd9")));//成本金额
                dbHelper.AddParameter("@Custom4", -1 * Func.StringToTotal(detailData.GetValue<string>("zd10")));//加工成本
                dbHelper.AddParameter("@QtyOther", -1 * Func.StringToQty(detailData.GetValue<string>("zd28"))); //赠品数量
            } else {
                dbHelper.AddParameter("@dQty", Func.StringToQty(detailData.GetValue<string>("zd5")));	//数量
                dbHelper.AddParameter("@dPrice", Func.StringToTaxPrice(detailData.GetValue<string>("zd6")));	//单价
                dbHelper.AddParameter("@dTotal", Func.StringToTotal(detailData.GetValue<string>("zd7")));	//金额
                dbHelper.AddParameter("@Custom2", Func.StringToTaxPrice(detailData.GetValue<string>("zd8")));	//成本单价
                dbHelper.AddParameter("@Custom3", Func.StringToTaxPrice(detailData.GetValue<string>("zd9")));	//成本金额
                dbHelper.AddParameter("@Custom4", Func.StringToTotal(detailData.GetValue<string>("zd10")));	//加工成本
                dbHelper.AddParameter("@QtyOther", Func.StringToQty(detailData.GetValue<string>("zd28"))); //赠品数量
            }
            dbHelper.AddParameter("@Custom5", Func.StringToTotal(detailData.GetValue<string>("zd11")));	//差额
            dbHelper.AddParameter("@Custom6", Func.StringToTaxPrice(detailData.GetValue<string>("zd12")));	//售价单价
            dbHelper.AddParameter("@Custom7", Func.StringToTotal(detailData.GetValue<string>("zd13")));	//售价金额
            dbHelper.AddParameter("@szComment", detailData.GetValue<string>("zd14"));	//备注
            // An empty production date is sent as DBNull.Value.ToString(), which is the empty
            // string, not a database null.
            dbHelper.AddParameter("@szProDate", detailData.GetValue<string>("zd15") == "" ? DBNull.Value.ToString() : detailData.GetValue<string>("zd15"));	//生产日期
            dbHelper.AddParameter("@szBlockno", detailData.GetValue<string>("zd16"));	//批次

            // zd17 is parsed as a float and truncated toward zero, so "2.9" becomes 2; a blank or
            // missing value gives 0.
            if (string.IsNullOrEmpty(detailData.GetValue<string>("zd17")))
                dbHelper.AddParameter("@Custom8", 0);   //拆零
            else
                dbHelper.AddParameter("@Custom8", (int)float.Parse(detailData.GetValue<string>("zd17")));

            dbHelper.AddParameter("@szCustom1Code", detailData.GetValue<string>("zd18")); //往来分类
            dbHelper.AddParameter("@szCustom1Name", detailData.GetValue<string>("zd19")); //往来分类
            dbHelper.AddParameter("@szCustom2Code", detailData.GetValue<string>("zd20")); //往来分类
            dbHelper.AddParameter("@szCustom2Name", detailData.GetValue<string>("zd21")); //往来分类
            dbHelper.AddParameter("@szCustom3Code", detailData.GetValue<string>("zd22")); //往来分类
            dbHelper.AddParameter("@szCustom3Name", detailData.GetValue<string>("zd23")); //往来分类
            dbHelper.AddParameter("@szCustom4Code", detailData.GetValue<string>("zd24")); //往来分类
            dbHelper.AddParameter("@szCustom4Name", detailData.GetValue<string>("zd25")); //往来分类

            dbHelper.AddParameter("@szKTypeCode", detailData.GetValue<string>("zd26")); //往来分类
            dbHelper.AddParameter("@szKTypeName", detailData.GetValue<string>("zd27"));//往来分类

            dbHelper.AddParameter("@BtypeOtherCode", detailData.GetValue<string>("zd29"));//往来单位(赠品往来单位)

            // The detail sign zd30 is passed through only for the trade bill types listed; every
            // other bill sends "0".
            if (ndxData.GetValue<string>("zd2").In(new string[] { "采购单", "采购退货单", "销售单", "销售退货单", "采购订单", "销售订单", "委托发货单", "委托结算单", "委托退货单" })) {
                dbHelper.AddParameter("@DetailSign", detailData.GetValue<string>("zd30"));	//往来单据号
            } else {
                dbHelper.AddParameter("@DetailSign", "0");	//往来单据号
            }

            // The second argument, 1, is the fallback that the existing note calls the default
            // base unit.
            dbHelper.AddParameter("@BillUnit", Func.StringToInt(detailData.GetValue<string>("zd31"), 1));   //单位ID,1：基本计量单位，缺省

            dbHelper.AddParameter("@FreeDom01", detailData.GetValue<string>("zd32"));//自由项
            dbHelper.AddParameter("@FreeDom02", detailData.GetValue<string>("zd33"));//自由项
            dbHelper.AddParameter("@FreeDom03", detailData.GetValue<string>("zd34"));//自由项
            dbHelper.AddParameter("@FreeDom04", detailData.GetValue<string>("zd35"));//自由项
            dbHelper.AddParameter("@FreeDom05", detailData.GetValue<string>("zd36"));//自由项
            dbHelper.AddParameter("@FreeDom06", detailData.GetValue<string>("zd37"));//自由项
            dbHelper.AddParameter("@FreeDom07", detailData.GetValue<string>("zd38"));//自由项
            dbHelper.AddParameter("@FreeDom08", detailData.GetValue<string>("zd39"));//自由项
            dbHelper.AddParameter("@FreeDom09", detailData.GetValue<string>("zd40"));//自由项
            dbHelper.AddParameter("@FreeDom10", detailData.GetValue<string>("zd41"));//自由项
            dbHelper.AddParameter("@FreeDom11", detailData.GetValue<string>("zd42"));//自由项
            dbHelper.AddParameter("@FreeDom12", detailData.GetValue<string>("zd43"));//自由项
            dbHelper.AddParameter("@FreeDom13", detailData.GetValue<string>("zd44"));//自由项
            // The last three free fields go through BasicFun.StrToFloatDef, not this class's own
            // StrToFloatDef. The date difference goes through StrToIntDef, and each uses 0 as the
            // fallback.
            dbHelper.AddParameter("@FreeDom14", BasicFun.StrToFloatDef(detailData.GetValue<string>("zd45"), 0));//自由项,浮点数
            dbHelper.AddParameter("@FreeDom15", BasicFun.StrToFloatDef(detailData.GetValue<string>("zd46"), 0));//自由项,浮点数
            dbHelper.AddParameter("@FreeDom16", BasicFun.StrToFloatDef(detailData.GetValue<string>("zd47"), 0));//自由项,浮点数
            dbHelper.AddParameter("@FreeDomDateDif", BasicFun.StrToIntDef(detailData.GetValue<string>("zd48"), 0));//自由项,整数

            // A non-empty SaveDetailProcName from the caller replaces p_jxc_importbakDly for every
            // detail row of the import, using the same bound parameters.
            if (String.IsNullOrEmpty(SaveDetailProcName)) {
                SystemInfoProc.p_jxc_importbakDly(dbHelper);
            } else {
                dbHelper.ExecuteReturnValueProcedure(SaveDetailProcName);//自定义存储过程
            }


            // When system settings 13 and 72 both check true, BillFunc.SetBillNumber sets the bill
            // number using the header's bill type and the current login date. This runs inside the
            // bill's transaction after every detail row, not once per bill.
            if (GlobalStaticParams.CheckSysCon(13) == true && GlobalStaticParams.CheckSysCon(72) == true) {
                BillFunc.SetBillNumber(dbHelper, GlobalStaticParams.GetBillVchType(ndxData.GetValue<string>("zd2")), CurrentUser.GetCurrentLogOnDate());
            }


        }
    }
}
