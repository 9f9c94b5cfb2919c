/*
 * Backs the purchase order bill page. It loads an order and its linked bills, and builds order
 * lines from inquiry bills (the T_XunJia tables), net of quantities already ordered. It also
 * checks whether an order may be edited or ended early, fills lines from bill templates and
 * prepares downstream bills from an order. Each web method opens its own DbHelper in a using block
 * and adds named parameters just before the query or procedure that reads them. Open quantities
 * come from subtracting summed BakDlyOrder lines with VchType 150 and Draft 2 from each inquiry
 * line.
 */
namespace IndustryTradeServer.BuyManage.Bills
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using CommonServer.Bills;
    using ServerCommonLibrary.Bills;
    using ServerCommonLibrary.Common;

    public class BillBuyOrderService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Runs the base load first. Only for an open bill does it narrow the details to the rows
        /// of listData whose usedtype is 1; otherwise the base details are returned unchanged.
        /// </summary>
        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData billData = base.LoadBillData(dbHelper, FBillLoadParams);
            if (billData.openBill)
            {
                billData.details = billData.listData.Select("usedtype = 1");
            }
            return billData;
        }
        /// <summary>
        /// After the base fills the linked-bill info, both PrevBill and NextBill are replaced with
        /// the results of the two queries below, so whatever the base put there is discarded.
        /// </summary>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // Upstream bills are the inquiry headers in T_XunJia_DlyNdx that any BakDlyOrder line
            // of this order names as its source. Grouping removes duplicates when several lines
            // point at one inquiry, and BillType is always 0.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From T_XunJia_DlyNdx
                           Where exists(Select 1 From BakDlyOrder Where SourceVchcode = T_XunJia_DlyNdx.Vchcode and SourceVchtype = T_XunJia_DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            // Downstream bills are headers from DlyNdx with DlyBuy lines sourced from this order,
            // plus headers from DlyNdxCheck with DlyCheck lines sourced from it. They are merged
            // with Union All and then de-duplicated by the Group By.
            sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From (
                        Select Vchcode, Vchtype, Number
                        From DlyNdx Where exists(Select 1 From DlyBuy Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number
                        From DlyNdxCheck Where exists(Select 1 From DlyCheck Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdxCheck.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number
                    Order By Vchtype, Number";
            // Empties the command's parameter collection before @Vchcode and @Vchtype are added
            // again for the second query.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// Returns the permission flag and the detail-limit text for the given function number in
        /// one object, under the keys hasLimit and detailStr.
        /// </summary>
        [WebMethod]
        public IHashObject CheckGatheringLimit(int functionNo)
        {
            IHashObject limits = new HashObject();
            limits["hasLimit"] = CommonFunc.GetLimit(functionNo);
            limits["detailStr"] = CommonFunc.GetDetailLimitString(functionNo);
            return limits;
        }

        /// <summary>
        /// Ends an order early. It confirms the order still exists in DlyNdxOrder, runs
        /// P_Jxc_UserFinishOrder with Custom1 set to 1 and the current user as operator, and
        /// records an Over operation log entry. It returns true whenever it reaches the end.
        /// </summary>
        [WebMethod]
        public bool UserFinishOrder(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                string strSQL = @"if exists(select 1 from DlyNdxOrder Where VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                // The SQL selects 0 when no DlyNdxOrder row exists, which trips CheckError with
                // the deleted-or-unaudited message before the procedure runs.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSQL) == 0, "该单据已被删除或反审核，不能中止执行。");

                BillProcFactory factory = new BillProcFactory(dbHelper);
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Custom1", 1);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                DefaultRetData retData = factory.P_Jxc_UserFinishOrder();
                // A negative retCode from the procedure is passed to CheckError together with the
                // procedure's own error message.
                CommonFunc.CheckError(retData.retCode < 0, retData.errMessage);

                // The operation log is written only for a retCode of zero or more.
                if (retData.retCode >= 0)
                    CommonFunc.OperationLog(dbHelper, "Over", 150, vchcode);
                return true;
            }
        }

        /// <summary>
        /// Loads an inquiry bill as the source for a new order. ndxData holds the header read
        /// through GetBillNdxData, and details holds its lines with product, unit, category and
        /// brand data and the quantity still open for ordering.
        /// </summary>
        [WebMethod]
        public IHashObject LoadBuildData(int vchcode, int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject resultObj = new HashObject();
                BillProcFactory factory = new BillProcFactory(dbHelper);
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@TableName", "T_XunJia_DlyNdx");
                resultObj["ndxData"] = factory.GetBillNdxData();

                // Qty and Total are what remains after ordering. Take a line with Qty 10 and Price
                // 2.5 whose matching BakDlyOrder lines (VchType 150, Draft 2) sum to 4: Qty is
                // 6.0000 and Total is 15.00. With no such lines, IsNull counts the ordered sum as
                // 0. The CostMode case maps codes 0, 1, 3 and 4 to method names; any other code
                // gives an empty string.
                string strSQL =
                    @"Select s.PtypeId, s.UserDefined01 as FTypeId, s.UserDefined02 as STypeId,s.custom3 as c3typeid,s.custom4 as c4typeid, s.Unit, n.Number, 
                                    s.FreeDom01, s.FreeDom02, s.FreeDom03, s.FreeDom04, s.FreeDom05, 
                                    s.FreeDom06, s.FreeDom07, s.FreeDom08, s.FreeDom09, s.FreeDom10, 
                                    s.FreeDom11, s.FreeDom12, s.FreeDom13, s.FreeDom14, s.FreeDom15, s.FreeDom16, s.FreeDomDateDif, 
                                    s.VchCode as SourceVchCode, s.VchType as SourceVchType, s.DlyOrder as SourceDlyOrder, s.Comment, 
                                    s.GroupId, s.DlyOrder,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'   when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, 
                                    p.bBlockNo as ManageBlockNo,
			                        p.bCustom1 as ManageCustom1,
			                        p.bCustom2 as ManageCustom2,
			                        p.bCustom3 as ManageCustom3,
			                        p.bCustom4 as ManageCustom4,
                                    Cast(s.Qty - IsNull(bd.Qty, 0) as Numeric(18, 4)) as Qty, 
                                    s.Price, 
                                    Cast((s.Qty - IsNull(bd.Qty, 0)) * s.Price as Numeric(18, 2)) as Total,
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
                                    br.fullname AS pbrandtypename
                                From T_XunJia_Dly s 
                                    Left Join T_XunJia_DlyNdx n On s.VchCode = n.VchCode 
                                    Left Join Custom1 c1 On s.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On s.UserDefined02 = c2.TypeId
                                    Left Join Ptype p On s.PtypeId = p.TypeId
                                    Left Join (Select Sum(Qty) as Qty, SourceDlyOrder, SourceVchCode 
                                                From BakDlyOrder Where VchType = 150 and Draft = 2
                                                Group By SourceDlyOrder, SourceVchCode) bd 
                                     On s.VchCode = bd.SourceVchCode and s.DlyOrder = bd.SourceDlyOrder 
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId 
                                Where s.VchCode = @VchCode
                                Order By s.RowNo, s.DlyOrder";
                dbHelper.AddParameter("@VchCode", vchcode);
                // DataTable.Select keeps only lines with quantity left, so fully ordered lines
                // (Qty 0 or below) are dropped. It sorts the rest by GroupId, then DlyOrder, and
                // returns a DataRow array rather than the table.
                resultObj["details"] = dbHelper.ExecuteSQL(strSQL).Select("qty > 0", "GroupId, DlyOrder");

                return resultObj;
            }
        }

        /// <summary>
        /// Loads lines from several inquiry bills at once to build an order. Unlike LoadBuildData,
        /// it also returns each bill's header fields (date, summary, user-defined fields,
        /// department, employee and Mtype names, require date). It matches ordered quantities on
        /// SourceVchType as well, and takes comma-separated id lists instead of a single bill.
        /// </summary>
        [WebMethod]
        public DataRow[] LoadOtherBillData(string vchcodeList, string dlyorderList)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string strSQL =
            @"Select s.PtypeId, s.UserDefined01 as FTypeId, s.UserDefined02 as STypeId,s.custom3 as c3typeid,s.custom4 as c4typeid, s.Unit, n.Number, 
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
                                p.Tax,
                                Cast(s.Qty - IsNull(bd.Qty, 0) as Numeric(18, 4)) as Qty, 
                                s.Price, 
                                Cast((s.Qty - IsNull(bd.Qty, 0)) * s.Price as Numeric(18, 2)) as Total,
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
                                s.RequireDate as todate, n.Mtypeid, m.fullname as mfullname
                            From T_XunJia_Dly s 
                                Left Join T_XunJia_DlyNdx n On s.VchCode = n.VchCode 
                                Left Join Custom1 c1 On s.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On s.UserDefined02 = c2.TypeId
                                Left Join Ptype p On s.PtypeId = p.TypeId 
                                Left Join BrandType br On p.BrandTypeId = br.TypeId 
                                Left Join Department d on d.typeid = n.ProjectId
                                Left Join Employee e On e.typeid = n.EtypeId
                                Left Join Mtype m on n.MtypeId = m.TypeId
                                Left Join (Select Sum(Qty) as Qty, SourceDlyOrder, SourceVchCode, SourceVchType 
                                            From BakDlyOrder Where VchType = 150 and Draft = 2
                                            Group By SourceDlyOrder, SourceVchCode, SourceVchType) bd 
                                 On s.VchCode = bd.SourceVchCode and s.DlyOrder = bd.SourceDlyOrder and s.VchType = bd.SourceVchType
                            Where s.VchCode in ({0}) and s.DlyOrder in ({1})
                            Order By n.Date, s.VchCode, s.RowNo, s.DlyOrder";
                // The two lists filter independently: a row is kept when its VchCode is in the
                // first list and its DlyOrder is in the second, however they pair up. Both lists
                // are placed into the SQL text through ToSafeIdList. Rows with no open quantity
                // are dropped, and the rest are sorted by Date, VchCode, GroupId, DlyOrder.
                return dbHelper.ExecuteSQL(string.Format(strSQL, ToSafeIdList(vchcodeList), ToSafeIdList(dlyorderList))).Select("qty > 0", "Date, VchCode, GroupId, DlyOrder");
            }
        }

        /// <summary>
        /// Rebuilds a comma-separated id list from parsed integers, so the text formatted into the
        /// IN clauses holds only digits, minus signs and commas. For " '12', 7" each item is
        /// trimmed of spaces, quotes, tabs and line breaks, giving "12,7".
        /// </summary>
        private static string ToSafeIdList(string idList)
        {
            // Null or empty input is returned unchanged, without any parsing.
            if (string.IsNullOrEmpty(idList))
                return idList;
            List<string> ids = new List<string>();
            foreach (string item in idList.Split(','))
            {
                int id;
                // CheckError is tripped with the bad-list-format message by any item that
                // int.TryParse rejects. Examples are an empty entry from "1,,2", a non-numeric
                // token, or a value beyond the int range such as 3000000000.
                CommonFunc.CheckError(!int.TryParse(item.Trim(' ', '\'', '\t', '\r', '\n'), out id), "单据编号列表格式不正确。");
                ids.Add(id.ToString());
            }
            return string.Join(",", ids);
        }

        /// <summary>
        /// Refuses edits to an order that is finished or already drawn on by later bills. It
        /// returns nothing and signals each refusal through CheckError, checking in this order:
        /// finished flags, direct use, then indirect use.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void CheckOrderCanModify(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                string strSQL = @"Select VchType, OrderOver, UserOver From DlyNdxOrder Where VchCode = @VchCode";
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, strSQL);
                // Without a DlyNdxOrder row the finished check is skipped; with one, OrderOver or
                // UserOver equal to 1 marks the order as finished.
                if (dr != null)
                {
                    int routeOver = AppUtils.ToInt32(dr["orderover"]);
                    int ntId = AppUtils.ToInt32(dr["userover"]);
                    CommonFunc.CheckError(routeOver == 1 || ntId == 1, "该订单已经完成，不能再修改。");
                }
                // Direct use means a DlyBuy line whose absolute SourceDlyOrder equals the DlyOrder
                // of one of this order's BakDlyOrder lines. Its DlyNdx bill must be of type 34 or
                // 161, with RedWord and RedOld 'F' and Draft 2. Because of abs, a negative
                // SourceDlyOrder matches the same line as its positive value.
                strSQL = @"if exists(Select 1 From BakDlyOrder b inner Join DlyBuy d inner join DlyNdx ndx On d.VchCode = ndx.VchCode 
                                        On b.DlyOrder = abs(d.SourceDlyOrder) 
                                    Where b.VchType = 150 and b.VchCode = @VchCode and ndx.VchType in (34, 161) and 
                                        ndx.RedWord = 'F' and ndx.RedOld = 'F' and ndx.Draft = 2)
	                        Select 1
                        Else
	                        Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSQL) == 1, "该订单已经被选用，不能再修改。");

                // Indirect use applies the same line match to a DlyBuy line of type 161. The
                // DlyNdx bill checked here is a type 34 bill whose SourceVchCode is that line's
                // VchCode, with the same RedWord, RedOld and Draft conditions.
                strSQL = @"if exists(Select 1 From BakDlyOrder b inner Join DlyBuy d inner join DlyNdx ndx On d.VchCode = ndx.SourceVchCode 
                                        On b.DlyOrder = abs(d.SourceDlyOrder) 
                                    Where b.VchType = 150 and b.VchCode = @VchCode and d.VchType = 161 and ndx.VchType = 34 and 
                                        ndx.RedWord = 'F' and ndx.RedOld = 'F' and ndx.Draft = 2)
	                                Select 1
                                Else 
	                                Select 0";
                dbHelper.AddParameter("@VchCode", vchcode);
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(strSQL) == 1, "该订单已经被选用，不能再修改。");
            }
        }

        /// <summary>
        /// Loads the lines of template tempId through P_Jxc_GetBillTemplateList and adds discount,
        /// price and free-field columns. Each line's free fields are filled for this vchtype, the
        /// billData date, btypeId and ktypeId.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataTable GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // @IsPaging is 0 here, @Custom3 carries the template id, and @PageTotal is
                // registered as input-output with a starting value of 0.
                dbHelper.AddParameter("@lMode", 1);
                dbHelper.AddParameter("@Vchtype", vchtype);
                dbHelper.AddParameter("@szPtypeId", string.Empty);
                dbHelper.AddParameter("@szComment", string.Empty);
                dbHelper.AddParameter("@Custom1", string.Empty);
                dbHelper.AddParameter("@Custom2", string.Empty);
                dbHelper.AddParameter("@Custom3", tempId);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);
                dbHelper.AddParameter("@PageIndex", 0);
                dbHelper.AddInputOutputParameter("@PageTotal", 0);
                BillProcFactory factory = new BillProcFactory(dbHelper);
                DataTable tempDT = factory.P_Jxc_GetBillTemplateList();
                // An empty result trips CheckError with a message that the template has no lines
                // and may have been deleted by another user.
                CommonFunc.CheckError(tempDT.Rows.Count <= 0, "您选择的模板无明细，请检查是否被其他用户删除。");
                // The result gets decimal discount and price columns, and CreateAllFreeDomColumn
                // adds the free-field columns that the loop below writes into.
                CommonFunc.CreateColumn(tempDT, "discount", typeof(decimal));
                CommonFunc.CreateColumn(tempDT, "price", typeof(decimal));
                CommonFunc.CreateAllFreeDomColumn(tempDT);
                //重新获取下单据自由项定义
                string procNames = GetBillFreeDomProcName(dbHelper, vchtype);
                // The free-field proc names are fetched once above and reused for every row. Each
                // row calls GetBillFreeDom with its own PtypeId, blank custom, batch and
                // production-date fields, and BillUnit 1, then copies FreeDom01 to FreeDom16 into
                // the row.
                foreach (DataRow dataRow in tempDT.Rows)
                {
                    TBillFreeDomParam tBillFreeDomParam = new TBillFreeDomParam();
                    tBillFreeDomParam.VchType = vchtype;
                    tBillFreeDomParam.ProcNames = procNames;
                    tBillFreeDomParam.BillDate = billData;
                    tBillFreeDomParam.BtypeId = btypeId;
                    tBillFreeDomParam.KtypeId = ktypeId;
                    tBillFreeDomParam.PtypeId = dataRow["ptypeid"].ToString();
                    tBillFreeDomParam.Custom1 = "";
                    tBillFreeDomParam.Custom2 = "";
                    tBillFreeDomParam.Custom3 = "";
                    tBillFreeDomParam.Custom4 = "";
                    tBillFreeDomParam.BlockNo = "";
                    tBillFreeDomParam.ProDate = "";
                    tBillFreeDomParam.BillUnit = 1;
                    TBillFreeDomInfo billFreeDom = BillFunc.GetBillFreeDom(dbHelper, tBillFreeDomParam);
                    dataRow["freedom01"] = billFreeDom.FreeDom01;
                    dataRow["freedom02"] = billFreeDom.FreeDom02;
                    dataRow["freedom03"] = billFreeDom.FreeDom03;
                    dataRow["freedom04"] = billFreeDom.FreeDom04;
                    dataRow["freedom05"] = billFreeDom.FreeDom05;
                    dataRow["freedom06"] = billFreeDom.FreeDom06;
                    dataRow["freedom07"] = billFreeDom.FreeDom07;
                    dataRow["freedom08"] = billFreeDom.FreeDom08;
                    dataRow["freedom09"] = billFreeDom.FreeDom09;
                    dataRow["freedom10"] = billFreeDom.FreeDom10;
                    dataRow["freedom11"] = billFreeDom.FreeDom11;
                    dataRow["freedom12"] = billFreeDom.FreeDom12;
                    dataRow["freedom13"] = billFreeDom.FreeDom13;
                    dataRow["freedom14"] = billFreeDom.FreeDom14;
                    dataRow["freedom15"] = billFreeDom.FreeDom15;
                    dataRow["freedom16"] = billFreeDom.FreeDom16;
                }
                return tempDT;
            }
        }

        /// <summary>
        /// Prepares a downstream bill from purchase order sourcevchvode. ndxData is the header from
        /// LoadBuildNdxData, and details comes from a build procedure chosen by the target type
        /// dvchtype.
        /// </summary>
        [WebMethod]
        public RetBillData LoadBuyOrderData(int sourcevchvode, int sourcevchtype, int dvchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                RetBillData retBillData = new RetBillData();
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable dtDetails = new DataTable();
                // 34 (purchase, per the inline note) uses the order-to-purchase procedure and 161
                // the order-to-stock-in procedure. Any other value falls through to the
                // send-for-check procedure, so an unexpected type still produces details rather
                // than an error.
                if (dvchtype == 34/*购货*/)
                    dtDetails = BillProcFactory.P_BuildBill_BillBuyOrderToBillBuy(sourcevchvode);
                else if (dvchtype == 161)
                    dtDetails = BillProcFactory.P_BuildBill_BuyOrderToBuyInStock(sourcevchvode);
                else
                    dtDetails = BillProcFactory.P_BuildBill_BillBuyOrderToBillBuySendCheck(sourcevchvode);
                // The filter 1 = 1 matches every row, so this turns the whole table into a DataRow
                // array.
                retBillData.details = dtDetails.Select(" 1 = 1 ");
                return retBillData;
            }
        }

        /// <summary>
        /// 根据单位id获取该单位是否需要质检
        /// </summary>
        /// <param name="btypeid"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool GetBtypeNeedQMCheck(string btypeid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // A null btypeid is sent as an empty string.
                dbHelper.AddParameter("@TypeId", btypeid ?? string.Empty);
                // True only when bQuality reads as 1; any other value gives false.
                return dbHelper.ExecuteIntSQL("SELECT bQuality FROM Btype Where typeid = @TypeId") == 1;
            }
        }
    }
}
