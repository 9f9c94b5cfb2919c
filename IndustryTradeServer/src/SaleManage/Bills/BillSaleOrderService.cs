/*
 * Server-side web methods for sale-order bills, built on the shared bill service base class. Two
 * overrides hook into the base loading path: one filters the loaded detail rows, and one fills the
 * upstream and downstream bill lists shown with a bill. The other web methods are standalone
 * checks and loaders that the client calls while editing or generating bills. Every method except
 * CheckGatheringLimit opens its own DbHelper in a using block. Parameters are added to that helper
 * before the SQL or procedure that reads them runs. ToIdList filters the comma-separated id
 * strings that LoadOtherBillData inserts into its SQL.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;

namespace IndustryTradeServer.SaleManage.Bills
{
    public class BillSaleOrderService : BillParentService
    {
        #region 私有方法

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            // The base class does the actual load. This override only narrows the detail rows
            // afterwards.
            RetBillData retBilldata = base.LoadBillData(dbHelper, FBillLoadParams);

            // Only an opened bill has its details replaced, by the listData rows whose usedtype is
            // 1. Otherwise details stays as the base method set it.
            if (retBilldata.openBill)
                retBilldata.details = retBilldata.listData.Select("usedtype = 1");

            return retBilldata;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base method runs first; PrevBill and NextBill are then overwritten with the
            // queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Upstream bills are the T_XunJia_DlyNdx headers that BakDlyOrder rows of this bill
            // name as their source. Many detail rows can share one source, so Group By collapses
            // them to one row per header. The fixed 0 fills BillType so the column matches
            // NextBill.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From T_XunJia_DlyNdx
                           Where exists(Select 1 From BakDlyOrder Where SourceVchcode = T_XunJia_DlyNdx.Vchcode and SourceVchtype = T_XunJia_DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            // These parameters must be added before ExecuteSQL, because the SQL text refers to
            // them by name.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            // Downstream bills are collected from three detail tables that name this bill as their
            // source: DlySale and DlyOther, whose headers are in DlyNdx, and DlySc, whose headers
            // are in DlyNdxSc. Only the DlyNdxSc branch keeps a real BillType; the other two
            // report 0. The outer Group By removes a header that appears through several detail
            // rows.
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlySale Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyOther Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, BillType
                        From DlyNdxSc d Where exists(Select 1 From DlySc Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = d.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";

            // Clears the parameters added for the first query, so @Vchcode and @Vchtype are each
            // registered once for this command.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// Rebuilds a comma-separated list keeping only entries that parse as int, with spaces
        /// trimmed. For example, " 12, 7,x,,3" becomes "12,7,3". Null or empty input returns an
        /// empty string.
        /// </summary>
        private static string ToIdList(string idList)
        {
            if (string.IsNullOrEmpty(idList))
                return "";

            List<string> ids = new List<string>();
            foreach (string item in idList.Split(','))
            {
                int id;
                // Adding id.ToString() rather than the raw item also normalises forms such as "+5"
                // or "007" to "5" and "7".
                if (int.TryParse(item.Trim(), out id))
                    ids.Add(id.ToString());
            }
            return string.Join(",", ids.ToArray());
        }

        #endregion

        #region 业务实现方法


        #region 20101227 根据业务流程，这个方法只能算订单生产的辅助方法，写在这个类中软件不好，
        //但由于是临时发布一个补丁版本，所以暂时只能这样了

        //订单中止
        [WebMethod]
        public bool UserFinishOrder(int vchcode)
        {
            // Marks an order as stopped, in three steps that must run in order: an existence
            // check, the stored procedure, then the operation log.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string retSql = @"if exists(select 1 from DlyNdxOrder Where VchCode = {0})
                                    Select 1
                                Else
                                    Select 0";

                // A vchcode with no DlyNdxOrder row gives 0, and the message about a deleted or
                // un-audited bill is reported.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(string.Format(retSql, vchcode)) == 0, "该单据已被删除或反审核，不能中止执行。");

                // The factory is built on the same dbHelper, so the parameters added next are the
                // ones its procedure call receives.
                BillProcFactory procFac = new BillProcFactory(dbHelper);

                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Custom1", 1);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());

                // The procedure reports its outcome through retCode. A negative value carries
                // errMessage back through CheckError.
                DefaultRetData retData = procFac.P_Jxc_UserFinishOrder();
                CommonFunc.CheckError(retData.retCode < 0, retData.errMessage);

                // The log entry uses the action "Over", code 150 and the order's vchcode.
                if (retData.retCode >= 0)
                    CommonFunc.OperationLog(dbHelper, "Over", 150, vchcode);

                return true;
            }
        }
        #endregion

        [WebMethod]
        public IHashObject CheckGatheringLimit(int functionNo)
        {
            // No database access here. The result holds the flag from GetLimit and the detail
            // string for the same function number.
            IHashObject retData = new HashObject();

            retData["hasLimit"] = CommonFunc.GetLimit(functionNo);
            retData["detailStr"] = CommonFunc.GetDetailLimitString(functionNo);

            return retData;
        }

        [NeedSyncProxy]
        [WebMethod]
        public bool CheckDetailHasOrderBom(int vchCode, int dlyOrder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The query returns 1 when at least one T_SC_BOM_Order row has this bill and
                // detail line as its source, and 0 otherwise. The method compares with 1 to turn
                // that into a bool.
                string retSql = @"if exists(Select 1 From T_SC_BOM_Order Where SourceVchcode = {0} and SourceDlyOrder ={1})
                                   Select 1 
                                Else 
                                   Select 0 ";

                return dbHelper.ExecuteIntSQL(string.Format(retSql, vchCode, dlyOrder)) == 1;
            }
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable CheckOrderHasSetBOM(int AVchCode,string actionStr,string billName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Builds one prompt row per distinct product full name among this bill's order-BOM
                // lines that have a linked T_SC_BOM_Order row. An empty table means there is
                // nothing to warn about. The action and bill name are bound as parameters rather
                // than formatted into the text.
                string retSql = @" Select p.fullname + '存货已经设置了订单BOM，' + @ActionStr + '单据' + @BillName + '将同时删除对应的订单BOM，是否继续？' as errMsg
                                From BakDlyOrder d Inner Join T_SC_BOM_Order t On d.VchCode = t.SourceVchcode and d.DlyOrder = t.SourceDlyOrder 
                                Left Join Ptype p On d.PtypeId = p.TypeId 
                                Where d.VchCode = {0} and d.BomType = '订单BOM'
                                Group By p.fullname";

                // Null arguments are sent as empty strings. In SQL Server, concatenating a NULL
                // parameter would normally make the whole errMsg NULL.
                dbHelper.AddParameter("@ActionStr", actionStr ?? "");
                dbHelper.AddParameter("@BillName", billName ?? "");

                return dbHelper.ExecuteSQL(string.Format(retSql, AVchCode));
            }
        }


        [NeedSyncProxy]
        [WebMethod]
        public string CheckBillSaleOrder(int vchtype, int vchcode, string detailXml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                StringBuilder sbMsg = new StringBuilder();
                // The procedure checks the detail lines passed in as XML for this bill type and
                // code.
                dbHelper.AddParameter("@iVchType", vchtype);
                dbHelper.AddParameter("@iVchCode", vchcode);
                dbHelper.AddParameter("@cDetailXML", detailXml);

                DataTable retTable = dbHelper.ExecuteProcedure("P_Bill_CheckBillSaleOrder");

                // Each result row contributes its first column as one line of text. No rows gives
                // an empty string, which the caller can read as no problems found.
                for (int i = 0; i < retTable.Rows.Count; i++)
                {
                    sbMsg.AppendLine(retTable.Rows[i][0].ToString());
                }
                return sbMsg.ToString();
            }
        }

        [WebMethod, NeedSyncProxy]
        public void CheckOrderCanModify(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // An order with no DlyNdxOrder row skips the completion check and goes straight to
                // the usage checks below.
                string retSql = @"Select VchType, OrderOver, UserOver From DlyNdxOrder Where VchCode = {0}";

                DataRow orderRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, string.Format(retSql, vchcode));

                if (orderRow != null)
                {
                    int orderOver = AppUtils.ToInt32(orderRow["orderover"]);
                    int userOver = AppUtils.ToInt32(orderRow["userover"]);

                    // Either flag equal to 1 blocks the change with the "order already finished"
                    // message.
                    CommonFunc.CheckError(orderOver == 1 || userOver == 1, "该订单已经完成，不能再修改。");
                }

                // The nested joins bind inside out: DlyNdx is joined to DlySale first, then that
                // pair to BakDlyOrder. The match uses abs(d.SourceDlyOrder), so a sale line points
                // to the order line whatever the sign of its SourceDlyOrder. Only headers with
                // VchType 11 or 25, RedWord and RedOld 'F', and Draft 2 count.
                retSql = @"if exists(Select 1 From BakDlyOrder b inner Join DlySale d inner join DlyNdx ndx On d.VchCode = ndx.VchCode 
                                        On b.DlyOrder = abs(d.SourceDlyOrder) 
                                    Where b.VchType = 151 and b.VchCode = {0} and ndx.VchType in (11, 25) and 
                                        ndx.RedWord = 'F' and ndx.RedOld = 'F' and ndx.Draft = 2)
	                        Select 1
                        Else
	                        Select 0";

                // A second form of use: a BatchRoleDetail row whose source is vchtype 151 with
                // this vchcode.
                string retSql1 = @"if exists(Select 1 from BatchRoleDetail where SourceVchtype = 151 and SourceVchCode = {0})
                                    Select 1
                                Else
                                    Select 0 ";


                retSql = string.Format(retSql, vchcode);

                retSql1 = string.Format(retSql1, vchcode);

                // The || short-circuits, so the BatchRoleDetail query runs only when the sale
                // query did not return 1.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(retSql) == 1 || dbHelper.ExecuteIntSQL(retSql1) == 1, "该订单已经被选用，不能再修改。");

            }
        }

        /// <summary>
        /// 比较往来科目的应收账款和客户的最大应收款，决定是否提示警示信息
        /// </summary>
        /// <param name="btypeId">往来单位ID</param>
        /// <param name="arapSQL">查询往来科目余额的SQL语句</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBtypeRaRpDateLimit(string btypeId, string arapSQL)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject retData = new HashObject();
                // The customer name is looked up first because every warning message includes it.
                string btypeName = BaseLocalData.GetBctypeFullName(btypeId);

                dbHelper.AddParameter("@BtypeId", btypeId);

                string retSQL =
                    @"Select ArLimit From BType Where TypeId = @BtypeId";

                // ArLimit is the customer's receivable ceiling. A value of 0 turns the check off
                // below.
                double arLimit = AppUtils.ToDouble(dbHelper.ExecuteScalerSQL(retSQL));

                // The current receivable balance comes from BillFunc using the caller-supplied
                // arapSQL, on the same connection.
                double arTotal = BillFunc.GetBtypeCurrentARAP(dbHelper, btypeId, arapSQL);

                // Example: with a limit of 5000, a balance of 5000 takes the "reached" wording and
                // 6200 takes the "exceeded" wording. With a balance of 4000 or a limit of 0,
                // retcode and errmessage are not set at all and only artotal is returned.
                if (arLimit != 0 && arTotal >= arLimit)
                {
                    retData["retcode"] = -1;

                    // This is an exact double comparison, so "reached" is chosen only when the two
                    // values are equal.
                    if (arTotal == arLimit)
                    {
                        // The amounts appear in the message only if the user passes both
                        // CheckViewCost for bill type 151's function number and GetLimit(1948).
                        // Failing either gives the wording without figures.
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(151)) ||
                            !CommonFunc.GetLimit(1948))
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款已达到应收上限。", btypeName);
                        else
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已达到应收上限[{2}]。", btypeName, arTotal, arLimit);
                    }
                    else
                    {
                        if (!CommonFunc.CheckViewCost(GlobalStaticParams.GetBillFunctionNo(151)) ||
                            !CommonFunc.GetLimit(1948))
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款已超过应收上限。", btypeName);
                        else
                            retData["errmessage"] = string.Format("当前客户({0})的应收账款[{1}]已超过应收上限[{2}]。", btypeName, arTotal, arLimit);
                    }
                }

                // artotal is set on every path, including when no warning applies.
                retData["artotal"] = arTotal;

                return retData;
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The procedure reads these named parameters. Custom3 carries the template id, the
                // product and comment filters are empty, and IsPaging 0 turns paging off.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@szPtypeId", "");
                dbHelper.AddParameter("@szComment", "");
                dbHelper.AddParameter("@Custom1", "");
                dbHelper.AddParameter("@Custom2", "");
                dbHelper.AddParameter("@Custom3", tempId);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);
                dbHelper.AddParameter("@PageIndex", 0);
                // PageTotal is input/output because the procedure is given a slot to write back
                // into, even though paging is off here.
                dbHelper.AddInputOutputParameter("@PageTotal", 0);

                BillProcFactory procFac = new BillProcFactory(dbHelper);

                DataTable retData = procFac.P_Jxc_GetBillTemplateList();

                // A template with no detail rows is reported as probably deleted by another user.
                CommonFunc.CheckError(retData.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");

                // The extra columns are added before the loop fills freedom values, so every
                // returned row has the same shape.
                CommonFunc.CreateColumn(retData, "discount", typeof(decimal));
                CommonFunc.CreateColumn(retData, "price", typeof(decimal));
                CommonFunc.CreateColumn(retData, "isfromqtyorbtype", typeof(bool));
                CommonFunc.CreateAllFreeDomColumn(retData);

                // The procedure names depend only on the bill type, so they are looked up once and
                // shared by every row.
                string freeDomProcNames = GetBillFreeDomProcName(dbHelper, vchtype);

                TBillFreeDomParam freeDomParam;
                TBillFreeDomInfo freeDomInfo;

                foreach (DataRow row in retData.Rows)
                {
                    // A new parameter object is built per row. Only PtypeId changes between rows;
                    // the bill date (passed as billData), customer and warehouse come from the
                    // arguments.
                    freeDomParam = new TBillFreeDomParam();

                    freeDomParam.VchType = vchtype;
                    freeDomParam.ProcNames = freeDomProcNames;
                    freeDomParam.BillDate = billData;
                    freeDomParam.BtypeId = btypeId;
                    freeDomParam.KtypeId = ktypeId;
                    freeDomParam.PtypeId = row["ptypeid"].ToString();
                    freeDomParam.Custom1 = "";
                    freeDomParam.Custom2 = "";
                    freeDomParam.Custom3 = "";
                    freeDomParam.Custom4 = "";
                    freeDomParam.BlockNo = "";
                    freeDomParam.ProDate = "";
                    // BillUnit is fixed at 1 for every template row.
                    freeDomParam.BillUnit = 1;

                    // The returned FreeDom01–FreeDom16 values are copied one to one into the
                    // matching row columns.
                    freeDomInfo = BillFunc.GetBillFreeDom(dbHelper, freeDomParam);

                    row["freedom01"] = freeDomInfo.FreeDom01;
                    row["freedom02"] = freeDomInfo.FreeDom02;
                    row["freedom03"] = freeDomInfo.FreeDom03;
                    row["freedom04"] = freeDomInfo.FreeDom04;
                    row["freedom05"] = freeDomInfo.FreeDom05;
                    row["freedom06"] = freeDomInfo.FreeDom06;
                    row["freedom07"] = freeDomInfo.FreeDom07;
                    row["freedom08"] = freeDomInfo.FreeDom08;
                    row["freedom09"] = freeDomInfo.FreeDom09;
                    row["freedom10"] = freeDomInfo.FreeDom10;
                    row["freedom11"] = freeDomInfo.FreeDom11;
                    row["freedom12"] = freeDomInfo.FreeDom12;
                    row["freedom13"] = freeDomInfo.FreeDom13;
                    row["freedom14"] = freeDomInfo.FreeDom14;
                    row["freedom15"] = freeDomInfo.FreeDom15;
                    row["freedom16"] = freeDomInfo.FreeDom16;
                }

                return retData;
            }
        }
        #endregion

        /// <summary>
        /// 载入订单数据
        /// </summary>
        /// <param name="sourcevchvode">原单据编号</param>
        /// <param name="sourcevchtype">原单据类型</param>
        /// <param name="dvchtype">生成单据类型</param>
        /// <param name="sourcedlyorder">原订单行</param>
        /// <returns></returns>
        [WebMethod]
        public RetBillData LoadSaleOrderData(int sourcevchvode, int sourcevchtype, int dvchtype, int sourcedlyorder)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retData = new RetBillData();

                // The header data comes from the source bill, whatever kind of bill is being
                // generated.
                retData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);

                DataTable tab=new DataTable();
                
                // For dvchtype 11, 25 or 150, a dedicated BillProcFactory builder returns the rows
                // for the whole source bill, and sourcedlyorder is not used. Any other type falls
                // through to the SQL below, which selects a single source line.
                if (dvchtype == 11)
                {
                    tab = BillProcFactory.P_BuildBill_SaleOrderToBillSale(sourcevchvode);
                }
                else if (dvchtype == 25)
                {
                    tab = BillProcFactory.P_BuildBill_SaleOrderToCommission(sourcevchvode);
                }
                else if (dvchtype == 150) {
                    tab = BillProcFactory.P_BuildBill_SaleOrderToBuyOrder(sourcevchvode);
                }
                else
                {

                    // QtySC is the line quantity minus the Draft 2 T_SC_RWDDYDD quantities sourced
                    // from it with vchtype 171 and 181. For example, Qty 100 with 30 under 171 and
                    // 20 under 181 gives QtySC 50, and TOQTYSC 30 and TOQTYWEIWAI 20 are reported
                    // alongside.
                    string strsql = @" SELECT  DLY.VCHCODE ,DLY.PTYPEID ,
                                        DLY.QTY ,DLY.TOQTY ,
                                        ( SELECT    ISNULL(SUM(qty), 0)
                                          FROM      T_SC_RWDDYDD
                                          WHERE     sourcedlyorder = DLY.dlyorder
                                                    AND vchtype = 171
                                                    AND Draft = 2
                                                    AND SourceVchtype = 151
                                        ) AS TOQTYSC ,
                                        ( SELECT    ISNULL(SUM(qty), 0)
                                          FROM      T_SC_RWDDYDD
                                          WHERE     sourcedlyorder = DLY.dlyorder
                                                    AND vchtype = 181
                                                    AND Draft = 2
                                                    AND SourceVchtype = 151
                                        ) AS TOQTYWEIWAI ,
                                        ( DLY.QTY - ( SELECT ISNULL(SUM(qty), 0) FROM T_SC_RWDDYDD WHERE sourcedlyorder = DLY.dlyorder AND vchtype = 171 AND Draft = 2 AND SourceVchtype = 151 )
                                                  - ( SELECT ISNULL(SUM(qty), 0) FROM T_SC_RWDDYDD WHERE sourcedlyorder = DLY.dlyorder AND vchtype = 181 AND Draft = 2 AND SourceVchtype = 151 ) ) AS QtySC ,
                                        DLY.DLYORDER ,Dly.Comment ,CAST(n.pubufts AS INT) AS TimeStamp ,
                                        pl.vchcode AS gjvchcode ,pl.number AS gjnumber
                                FROM    BakDlyOrder DLY
                                        LEFT JOIN DlyNdxOrder n ON DLY.VchCode = n.VchCode
                                        LEFT JOIN ptype p ON dly.ptypeid = p.typeid
                                        LEFT JOIN workplan pl ON p.workplanvchcode = pl.vchcode
                                WHERE   DLY.VCHCODE = {0} AND dlyorder = {1}
			                                AND ISNULL(DLY.Toqty, 0) < ISNULL(DLY.Qty, 0)
			                                AND ISNULL(DLY.QTY, 0) > ( SELECT   ISNULL(SUM(qty), 0)
                                                                   FROM     T_SC_RWDDYDD
                                                                   WHERE    sourcedlyorder = DLY.dlyorder
                                                                            AND Draft = 2
                                                                 )
                                ORDER BY DLYORDER";

                    // Both values are ints, so the formatted text contains only digits.
                    strsql = string.Format(strsql, sourcevchvode, sourcedlyorder);

                    // The line is returned only if ToQty is below Qty and Qty exceeds the sum of
                    // all Draft 2 T_SC_RWDDYDD quantities for that dlyorder. Otherwise tab is
                    // empty and details becomes an empty array.
                    tab = dbHelper.ExecuteSQL(strsql);
                }
                // The filter "1 = 1" matches every row, so details holds all rows of whichever
                // table was built.
                retData.details = tab.Select(" 1 = 1 ");
                return retData;
            }
        }

        [WebMethod]
        public DataTable LoadOtherBillData(string vchcodeList, string dlyorderList)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // ToQty is the sum of Qty over Draft 2, vchtype 151 BakDlyOrder lines that cite
                // each T_XunJia_Dly line as their source, or 0 when there are none. pCostMode
                // turns CostMode 0, 1, 3 and 4 into names and anything else into an empty string.
                string sqlstr = @"Select s.PtypeId, s.UserDefined01 as FTypeId, s.UserDefined02 as STypeId,s.custom3 as c3typeid,s.custom4 as c4typeid, s.Unit, n.Number, 
                                s.FreeDom01, s.FreeDom02, s.FreeDom03, s.FreeDom04, s.FreeDom05, 
                                s.FreeDom06, s.FreeDom07, s.FreeDom08, s.FreeDom09, s.FreeDom10, 
                                s.FreeDom11, s.FreeDom12, s.FreeDom13, s.FreeDom14, s.FreeDom15, s.FreeDom16, s.FreeDomDateDif, 
                                s.VchCode as SourceVchCode, s.VchType as SourceVchType, s.DlyOrder as SourceDlyOrder, s.Comment, 
                                n.Date, s.VchCode, s.GroupId, s.DlyOrder,
                                p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, 
                                p.bBlockNo as ManageBlockNo,
			                    p.bCustom1 as ManageCustom1,
			                    p.bCustom2 as ManageCustom2,
			                    p.bCustom3 as ManageCustom3,
			                    p.bCustom4 as ManageCustom4,
                                s.Qty, IsNull(bd.Qty, 0) as ToQty, s.Price, s.Total, 
                                s.Discount, s.DisCountPrice, s.DisCountTotal,
                                s.Tax, s.TaxPrice, s.TaxTotal, s.Tax_Total, s.BtypeOtherCode, 
                                IsNull(p.UserCode, '') as pUserCode, 
                                IsNull(p.FullName, '') as pFullName, 
                                IsNull(p.Name, '') as pname, 
                                IsNull(p.NamePy, '') as pnamepy, 
                                IsNull(p.Area, '') as parea, 
                                IsNull(p.SafeDayCount, '') as psafedaycount, 
                                p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8, 
                                IsNull(p.UnitOther, '') as punitother, 
                                IsNull(p.Unit1, '') as BillUnit, 
                                IsNull(p.Unit1, '') as BaseUnit, 
                                IsNull(p.Unit2, '') as BillUnitFZ,IsNull(p.Unit3, '') as BillUnitFZ2, 
                                IsNull(p.Standard, '') as Standard, 
                                IsNull(p.Type, '') as Type, 
                                dbo.fn_GetBarCode(p.typeid, s.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                                IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                dbo.fn_GetRetailPrice(p.typeid,s.unit) as RetailPrice, 
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                br.fullname AS pbrandtypename,
                                n.Summary, n.UserDefined01, n.UserDefined02, n.UserDefined03, n.UserDefined04, 
                                n.UserDefined05, n.UserDefined06, n.UserDefined07, n.UserDefined08, n.UserDefined09, 
                                n.UserDefined10, n.UserDefined11, n.UserDefined12, n.UserDefined13, n.UserDefined14, 
                                n.UserDefined15, n.UserDefined16, n.ProjectId, d.fullname as dfullname, n.EtypeId, e.fullname as efullname,
                                s.RequireDate as todate, n.Mtypeid, m.fullname as mfullname, n.Btypeid, b.fullname as bfullname
                            From T_XunJia_Dly s 
                                Left Join T_XunJia_DlyNdx n On s.VchCode = n.VchCode
                                Left Join Btype b On n.BtypeId = b.TypeId  
                                Left Join Custom1 c1 On s.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On s.UserDefined02 = c2.TypeId
                                Left Join Ptype p On s.PtypeId = p.TypeId 
                                Left Join BrandType br On p.BrandTypeId = br.TypeId 
                                Left Join Department d on d.typeid = n.ProjectId
                                Left Join Employee e On e.typeid = n.EtypeId
                                Left Join Mtype m on n.MtypeId = m.TypeId
                                Left Join (Select Sum(Qty) as Qty, SourceDlyOrder, SourceVchCode, SourceVchType 
                                            From BakDlyOrder Where VchType = 151 and Draft = 2
                                            Group By SourceDlyOrder, SourceVchCode, SourceVchType) bd 
                                 On s.VchCode = bd.SourceVchCode and s.DlyOrder = bd.SourceDlyOrder and s.VchType = bd.SourceVchType
                            Where s.VchCode in ({0}) and s.DlyOrder in ({1})
                            Order By n.Date, s.VchCode, s.RowNo, s.DlyOrder";

                // The two lists filter independently. With vchcodes "5,6" and dlyorders "1,2", any
                // line numbered 1 or 2 in bill 5 or bill 6 is returned. Both lists pass through
                // ToIdList first, so non-numeric entries are dropped before they reach the IN
                // clauses.
                return dbHelper.ExecuteSQL(string.Format(sqlstr, ToIdList(vchcodeList), ToIdList(dlyorderList)));

            }

        }


    }
}
