/*
 * Serves the instock bill screen as web methods on top of BillParentService. It narrows loaded
 * bill details, finds the bills this one was built from and the bills built from it, and loads
 * rows from orders, checks or a source bill so a new bill can be filled from them. Each web method
 * opens its own DbHelper in a using block, binds parameters or formats a SQL template, and returns
 * DataRow arrays or hash results. Comma-separated id lists from callers go through ToIdList before
 * they are placed into IN clauses. Conversions come as check/perform pairs (CheckTurnBill with
 * InStockTurnJH, InStockTurnBackCheck with InStockTurnBack), and GetTurnBillData supplies a number
 * and period beforehand; nothing in this class enforces that order.
 */
using System;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Func = ServerCommonLibrary.Common.CommonFunc;
using Proc = ServerCommonLibrary.Bills.Process.BillBaseProcess;
using ServerCommonLibrary.Bills;
using CommonServer.Bills;
using ServerCommonLibrary.Common;
using System.Collections.Generic;
using ServerCommonLibrary.Bills.Process;
using ServerCommonLibrary;

namespace IndustryTradeServer.BuyManage.Bills
{
    /// <summary>
    /// Overrides two base hooks used when a bill is opened and paged through, and adds web methods
    /// that each create and dispose their own DbHelper, so no database state is kept between calls.
    /// </summary>
    public class BillInstockService : BillParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <param name="dbHelper"></param>
        /// <param name="FBillLoadParams"></param>
        /// <returns></returns>
        protected override ServerCommonLibrary.Bills.RetBillData LoadBillData(DbHelper dbHelper, ServerCommonLibrary.Bills.TBillLoadParams FBillLoadParams)
        {
            // The base class does the actual loading; this override only narrows the detail rows
            // afterwards.
            ServerCommonLibrary.Bills.RetBillData data = base.LoadBillData(dbHelper, FBillLoadParams);

            // Details are replaced only when openBill is set; otherwise whatever the base put in
            // details is returned unchanged.
            if (data.openBill)
            {
                // DataTable.Select with this filter keeps the rows of listData whose usedtype
                // column equals 1 and returns them as a DataRow array; rows with any other
                // usedtype, including null, are left out.
                data.details = data.listData.Select("usedtype = 1");
            }

            return data;
        }

        /// <summary>
        /// 上张单据，下张单据
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="vchcode"></param>
        /// <param name="vchtype"></param>
        /// <param name="retViewBill"></param>
        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base fills retViewBill first; PrevBill and NextBill are then overwritten with
            // the results of the two queries below.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);

            //上张单据的list
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxOrder
                           Where exists(Select 1 From DlyBuy Where SourceVchcode = DlyNdxOrder.Vchcode and SourceVchtype = DlyNdxOrder.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Group By Vchcode, Vchtype, Number
                           Union All
                           Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdx
                           Where exists(Select 1 From DlyBuy Where SourceVchcode = DlyNdx.Vchcode and SourceVchtype = DlyNdx.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype)
                           Union All 
                           Select Vchcode, Vchtype, Number, 0 as BillType From DlyNdxCheck 
                           Where exists(Select 1 From DlyBuy Where SourceVchcode2 = DlyNdxCheck.Vchcode and SourceVchtype2 = DlyNdxCheck.Vchtype and Vchcode = @Vchcode and Vchtype = @Vchtype) 
                           Group By Vchcode, Vchtype, Number
                           Order By Vchtype, Number";

            // The previous-bill query gathers the bills this one was built from: order headers and
            // general headers matched through DlyBuy.SourceVchcode/SourceVchtype, plus check
            // headers matched through SourceVchcode2/SourceVchtype2, all limited to DlyBuy rows of
            // this vchcode and vchtype. The order and check branches use Group By to fold many
            // detail rows of one source into a single row, and every row gets BillType 0.
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // The result, ordered by Vchtype then Number across all three branches, becomes the
            // previous-bill list.
            retViewBill.PrevBill = dbHelper.ExecuteSQL(sql);

            //下张单据
            sql = @"Select Vchcode, Vchtype, Number, BillType From (
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyBuy Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                        Union All
                        Select Vchcode, Vchtype, Number, 0 as BillType
                        From DlyNdx Where exists(Select 1 From DlyStock Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdx.Vchcode)
                    ) as a
                    Group By Vchcode, Vchtype, Number, BillType
                    Order By Vchtype, Number";

            // The second statement reuses the names @Vchcode and @Vchtype, so the command's
            // parameter collection is cleared before they are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            // The next-bill query lists DlyNdx headers whose DlyBuy or DlyStock rows name this
            // bill in SourceVchcode and SourceVchtype; the outer Group By merges a header reached
            // through both tables into one row, ordered by Vchtype then Number.
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);
        }

        /// <summary>
        /// 只保留数字编号
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        private static string ToIdList(string ids)
        {
            // Null and empty input are returned as they are, so the callers' IsNullOrEmpty checks
            // still catch them.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }

            List<string> list = new List<string>();
            foreach (string item in ids.Split(','))
            {
                long id;
                // Each comma-separated piece is trimmed and kept only if it parses as a long, then
                // written back as long.ToString. Example: " 12, abc,007 ," splits into "12",
                // "abc", "007", "" and keeps 12 and 7.
                if (long.TryParse(item.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            // For the example above the result is "12,7"; if no piece parses, as with "a,b", the
            // empty list joins to an empty string, which the callers treat the same as no input.
            return string.Join(",", list.ToArray());
        }

        /// <summary>
        /// 所选组合订单
        /// </summary>
        /// <param name="vchcodes"></param>
        /// <param name="dlyorders"></param>
        /// <returns></returns>
        [WebMethod]
        public ServerCommonLibrary.Bills.RetBillData LoadOtherBillData(string vchcodes, string dlyorders)
        {
            // The helper is disposed at the end of the using block on either branch below.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.RetBillData data = new ServerCommonLibrary.Bills.RetBillData();
                // Placeholders for string.Format: {0} order voucher codes, {1} order detail ids,
                // {2} the current user id used in GetHasOneKright. Details from BakDlyOrder join
                // their DlyNdxOrder header; ToQty adds IniToQty, custom and block columns are
                // blanked unless the product's flag is 1, source-2 columns are fixed at 0 and
                // RealSource columns point at the order. ktypeId keeps a non-empty detail KtypeId,
                // else takes the product's KtypeId only if GetHasOneKright returns 1, else ''; the
                // Stock join repeats this so kUserCode and kFullName match it.
                string sql = @"Select ndx.VchCode As OrderVchcode, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId, 
                                IsNull(ndx.ProjectId, '') as ProjectId, IsNull(ndx.EtypeId, '') as EtypeId, 
                                IsNull(ndx.KtypeId, '') as ndxKtypeId, 
                                IsNull(b.FullName, '') as bFullName,
                                IsNull(e.FullName, '') as eFullName,
                                IsNull(de.FullName, '') as dFullName,
                                IsNull(k.UserCode, '') as kUserCode,
                                IsNull(k.FullName, '') as kFullName,
                                ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                                IsNull(ndx.UserDefined01, '') as UserDefined01, 
                                IsNull(ndx.UserDefined02, '') as UserDefined02, 
                                IsNull(ndx.UserDefined03, '') as UserDefined03,
                                IsNull(ndx.UserDefined04, '') as UserDefined04, 
                                IsNull(ndx.UserDefined05, '') as UserDefined05, 
                                IsNull(ndx.UserDefined06, '') as UserDefined06,
                                IsNull(ndx.UserDefined07, '') as UserDefined07, 
                                IsNull(ndx.UserDefined08, '') as UserDefined08, 
                                IsNull(ndx.UserDefined09, '') as UserDefined09,
                                IsNull(ndx.UserDefined10, '') as UserDefined10, 
                                IsNull(ndx.UserDefined11, '') as UserDefined11, 
                                IsNull(ndx.UserDefined12, '') as UserDefined12,
                                IsNull(ndx.UserDefined13, '') as UserDefined13, 
                                IsNull(ndx.UserDefined14, 0) as UserDefined14, 
                                IsNull(ndx.UserDefined15, 0) as UserDefined15,
                                IsNull(ndx.UserDefined16, 0) as UserDefined16, 
                                IsNull(ndx.Summary, '') as Summary, 
                                IsNull(d.PtypeId, '') as PtypeId, 
                                Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                                Then IsNull(p.KtypeId, '') Else '' End Else IsNull(d.KtypeId, '') End as ktypeId,
                                Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else '' End as FtypeId, 
                                Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else '' End as StypeId, 
                                Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else '' End as c3typeid, 
                                Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else '' End as c4typeid, 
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
                                dbo.fn_GetBarCode(p.typeid, d.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                                IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                                dbo.fn_GetRetailPrice(p.typeid,d.unit) as RetailPrice, 
                                p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode,
                                p.bBlockNo as ManageBlockNo,
                                p.bCustom1 as ManageCustom1,
                                p.bCustom2 as ManageCustom2,
                                p.bCustom3 as ManageCustom3,
                                p.bCustom4 as ManageCustom4,
                                p.ManSerialNum as ManageSerialNo,
                                br.fullname AS pbrandtypename,
                                Cast(d.DlyOrder as nVarchar) as SerialGuid,
                                IsNull(c1.FullName, '') as ct1fullname,
                                IsNull(c2.FullName, '') as ct2fullname,
                                IsNull(d.Comment, '') as Comment, 
                                d.Unit, d.DisCount, d.DlyOrder As OrderDlyorder, d.QtyOther, d.Qty, d.ToQty + d.IniToQty as ToQty, 
                                d.Price, d.Total, d.DisCountPrice, d.DisCountTotal, d.Tax, d.TaxPrice, 
                                d.TaxTotal, d.Tax_Total,
                                Case When p.bBlockNo = 1 Then IsNull(d.BlockNo, '') Else '' End as BlockNo, 
                                Case When p.bBlockNo = 1 Then IsNull(d.ProDate, '') Else '' End as ProDate, 
                                Case When p.bBlockNo = 1 Then IsNull(d.ProduceDate, '') Else '' End as ProduceDate, 
                                IsNull(d.FreeDom01, '') as FreeDom01, 
                                IsNull(d.FreeDom02, '') as FreeDom02, 
                                IsNull(d.FreeDom03, '') as FreeDom03, 
                                IsNull(d.FreeDom04, '') as FreeDom04, 
                                IsNull(d.FreeDom05, '') as FreeDom05, 
                                IsNull(d.FreeDom06, '') as FreeDom06, 
                                IsNull(d.FreeDom07, '') as FreeDom07, 
                                IsNull(d.FreeDom08, '') as FreeDom08, 
                                IsNull(d.FreeDom09, '') as FreeDom09, 
                                IsNull(d.FreeDom10, '') as FreeDom10,
                                d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif,
                                0 As SourceVchtype2, 0 As SourceVchcode2, 0 As SourceDlyorder2, ndx.VchCode As RealSourceVchcode, ndx.Vchtype As RealSourceVchtype,
                                d.BtypeOtherCode, d.DetailSign
                                From BakDlyOrder d 
                                Left Join DlyNdxOrder ndx On d.VchCode = ndx.VchCode 
                                Left Join Btype b On ndx.BtypeId = b.TypeId
                                Left Join Employee e On ndx.EtypeId = e.TypeId
                                Left Join DepartMent de On ndx.ProjectId = de.TypeId
                                Left Join Ptype p On d.PtypeId = p.TypeId 
                                Left Join Stock k On Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                                Then IsNull(p.KtypeId, '') Else '' End Else IsNull(d.KtypeId, '') End = k.TypeId
                                Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                                Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                                Left Join BrandType br On p.BrandTypeId = br.TypeId
                                Left Join Mtype m on ndx.MtypeId = m.TypeId
                                Where d.VchCode in ({0}) and d.DlyOrder in ({1}) 
                                Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";

                // Both lists are reduced to integer text before they are formatted into the IN
                // clauses.
                vchcodes = ToIdList(vchcodes);
                dlyorders = ToIdList(dlyorders);
                // A list that is empty after filtering would leave an empty IN () in the
                // statement, so the query runs only when both lists hold at least one id.
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                {
                    // Callers receive null, not an empty array, when there is nothing to load.
                    data.details = null;
                }
                else
                {
                    // Select("1 = 1") matches every row and hands them back as a DataRow array.
                    data.details = dbHelper.ExecuteSQL(string.Format(sql, vchcodes, dlyorders, CurrentUser.GetCurrentUserId())).Select("1 = 1");
                }

                return data;
            }
        }

        /// <summary>
        /// 获取单据编号
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetTurnBillData(string date)
        {
            IHashObject returnParams = new HashObject();
            // The number comes from BillFunc.GetBillNumber with code 34 and the logged-on date,
            // not the date argument; InStockTurnJH passes the same code to SetBillNumber after a
            // successful conversion.
            returnParams["number"] = BillFunc.GetBillNumber(34, CurrentUser.GetCurrentLogOnDate());
            // The period, by contrast, is derived from the date string the caller supplies.
            returnParams["period"] = Func.DateToPeriod(date);
            return returnParams;
        }

        /// <summary>
        /// 进货转销售
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod]
        public DefaultRetData InStockTurnJH(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                TBillProcessParam BillProcParams = new TBillProcessParam();
                BillProcParams.FromHash(ABillParams);
                // The client's hash is copied into a TBillProcessParam and
                // BillProcessFunc.InstockValueToBuy does the conversion; its DefaultRetData goes
                // back to the caller unchanged.
                DefaultRetData retData = BillProcessFunc.InstockValueToBuy(dbHelper, BillProcParams);

                // SetBillNumber with code 34 and the logon date runs only for a retCode of zero or
                // more, matching the number GetTurnBillData offered; a negative code returns
                // without calling it.
                if (retData.retCode >= 0)
                {
                    //billnumber
                    BillFunc.SetBillNumber(34, CurrentUser.GetCurrentLogOnDate());
                }
                return retData;
            }
        }

        /// <summary>
        /// 进货转销售单校验
        /// </summary>
        /// <param name="ABillParams"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject CheckTurnBill(IHashObject ABillParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject checkRetVal = new HashObject();
                TBillProcessParam BillProcParams = new TBillProcessParam();
                BillProcParams.FromHash(ABillParams);
                // Builds the same TBillProcessParam as InStockTurnJH and returns the hash from
                // BillCheckFunc.CheckBillInstockValueToBuy directly, so the check and the
                // conversion read the same parameter set.
                return BillCheckFunc.CheckBillInstockValueToBuy(dbHelper, BillProcParams);
            }
        }

        [WebMethod]
        public string InStockTurnBack(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Besides the bill code, the procedure gets the logon date rather than the current
                // date, the period MonthCommon.DateToSixPeriod derives from it, and the current
                // user's id and name.
                dbHelper.AddParameter("@nVchcode", vchcode);
                dbHelper.AddParameter("@Date", CurrentUser.GetCurrentLogOnDate());
                dbHelper.AddParameter("@Period", MonthCommon.DateToSixPeriod(CurrentUser.GetCurrentLogOnDate()));
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@OperatorName", CurrentUser.GetCurrentUserName());
                // The output parameter starts as an empty string; ExecuteOutputParameterProcedure
                // returns output values in a hash, and whatever text the procedure leaves in
                // @ErrorMessage is returned as is.
                dbHelper.AddOutputParameter("@ErrorMessage", "");
                IHashObject hash = dbHelper.ExecuteOutputParameterProcedure("P_Bill_Save_InStock_Back");
                return hash.GetValue<string>("@ErrorMessage");
            }
        }

        /// <summary>
        /// Runs P_Bill_CheckBillInStock_Back with the same parameter set as InStockTurnBack and
        /// maps any message it yields into a DefaultRetData.
        /// </summary>
        [WebMethod]
        public DefaultRetData InStockTurnBackCheck(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nVchcode", vchcode);
                dbHelper.AddParameter("@Date", CurrentUser.GetCurrentLogOnDate());
                dbHelper.AddParameter("@Period", MonthCommon.DateToSixPeriod(CurrentUser.GetCurrentLogOnDate()));
                dbHelper.AddParameter("@InputNo", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@OperatorName", CurrentUser.GetCurrentUserName());
                dbHelper.AddOutputParameter("@ErrorMessage", "");
                // Unlike InStockTurnBack, the result is read from the procedure's returned data
                // through BillCheckFunc.GetMsg, not from the @ErrorMessage output.
                IHashObject hash = BillCheckFunc.GetMsg(dbHelper.ExecuteProcedure("P_Bill_CheckBillInStock_Back"));

                DefaultRetData retData = new DefaultRetData();

                // When Proc.HasErrMsgDefault finds a message in that hash, retCode becomes -10 and
                // the hash travels back in rethash.
                if (Proc.HasErrMsgDefault(hash))
                {
                    retData.retCode = -10;
                    retData.rethash = hash;
                }

                // With no message, the freshly constructed DefaultRetData is returned with no
                // field set by this method.
                return retData;
            }

        }

        /// <summary>
        /// Loads header, detail and serial-number data from a source bill so a new bill can be
        /// built from it.
        /// </summary>
        [WebMethod]
        public ServerCommonLibrary.Bills.RetBillData LoadBuildData(int sourcevchvode, int sourcevchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.RetBillData retBillData = new ServerCommonLibrary.Bills.RetBillData();
                // The header loader gets both source code and type, while the detail procedure
                // below gets only the source code.
                retBillData.ndxData = BillProcFactory.LoadBuildNdxData(sourcevchvode, sourcevchtype);
                DataTable dataTbl = BillProcFactory.P_BuildBill_BillInStockToBillBuy(sourcevchvode);
                // The spaces in the filter do not change the match; every row of the procedure's
                // table is returned.
                retBillData.details = dataTbl.Select(" 1 = 1 ");

                // Serial numbers of the source bill are kept unless the same SN already appears on
                // a DlyBuy row with VchType 161, Draft 2 and RedWord 'T' whose SourceDlyOrder is
                // the serial's DlyOrder. Example: if source row 5 carries SN A and B and such a
                // DlyBuy row from row 5 already lists A, only B is returned.
                string sql = @"Select SN, Comment, DlyOrder From DlySN d Where VchType = @VchType and VchCode = @VchCode and 
                                    not exists(Select 1 From DlyBuy detail Where VchType = 161 and Draft = 2 and RedWord = 'T' and SourceDlyOrder = d.DlyOrder and 
				                                exists(Select 1 From DlySN Where VchType = detail.VchType and VchCode = detail.VchCode and DlyOrder = detail.DlyOrder and SN = d.SN))";

                dbHelper.AddParameter("@VchType", sourcevchtype);
                dbHelper.AddParameter("@VchCode", sourcevchvode);
                // All remaining serial rows are returned as a DataRow array in serialdata.
                retBillData.serialdata = dbHelper.ExecuteSQL(sql).Select("1 = 1");

                return retBillData;
            }

        }

        [WebMethod, NeedSyncProxy]
        public ServerCommonLibrary.Bills.RetBillData LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Bills.RetBillData data = new ServerCommonLibrary.Bills.RetBillData();
                // Unlike LoadOtherBillData, ktypeId checks GetHasOneKright for the user ({2}) in
                // both cases: a non-empty detail KtypeId is kept only if the check returns 1, and
                // an empty one falls back to the product's KtypeId under the same check; either
                // failure gives ''. The Stock join repeats the expression so kUserCode and
                // kFullName follow the chosen value. Qty and ToQty are the check row's own, while
                // unit, prices, totals and tax come from the BakDlyOrder row joined on
                // SourceDlyorder2.
                string sql = @"Select ndx.VchCode As SourceVchcode2, ndx.VchType As SourceVchtype2, ndx.Number, ndx.Date, IsNull(ndx.BtypeId, '') as BtypeId,
                               IsNull(ndx.ProjectId, '') as ProjectId, IsNull(ndx.EtypeId, '') as EtypeId,
                               IsNull(b.FullName, '') as bFullName,
                               IsNull(e.FullName, '') as eFullName,
                               IsNull(de.FullName, '') as dFullName,
                               IsNull(k.UserCode, '') as kUserCode,
                               IsNull(k.FullName, '') as kFullName,
                               ndx.MtypeId,IsNull(m.FullName, '') as mFullName,
                               IsNull(ndx.UserDefined01, '') as UserDefined01,
                               IsNull(ndx.UserDefined02, '') as UserDefined02,
                               IsNull(ndx.UserDefined03, '') as UserDefined03,
                               IsNull(ndx.UserDefined04, '') as UserDefined04,
                               IsNull(ndx.UserDefined05, '') as UserDefined05,
                               IsNull(ndx.UserDefined06, '') as UserDefined06,
                               IsNull(ndx.UserDefined07, '') as UserDefined07,
                               IsNull(ndx.UserDefined08, '') as UserDefined08,
                               IsNull(ndx.UserDefined09, '') as UserDefined09,
                               IsNull(ndx.UserDefined10, '') as UserDefined10,
                               IsNull(ndx.UserDefined11, '') as UserDefined11,
                               IsNull(ndx.UserDefined12, '') as UserDefined12,
                               IsNull(ndx.UserDefined13, '') as UserDefined13,
                               IsNull(ndx.UserDefined14, 0) as UserDefined14,
                               IsNull(ndx.UserDefined15, 0) as UserDefined15,
                               IsNull(ndx.UserDefined16, 0) as UserDefined16,
                               IsNull(ndx.Summary, '') as Summary,
                               p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, p.bBlockNo as ManageBlockNo,
                               p.bCustom1 as ManageCustom1,
                               p.bCustom2 as ManageCustom2,
                               p.bCustom3 as ManageCustom3,
                               p.bCustom4 as ManageCustom4,
                               p.ManSerialNum as ManageSerialNo,
                               IsNull(d.PtypeId, '') as PtypeId,
                               Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                               Then IsNull(p.KtypeId, '') Else '' End Else Case When dbo.GetHasOneKright('{2}',IsNull(d.KtypeId, '')) = 1 
		                       Then IsNull(d.KtypeId, '') Else '' End End as ktypeId,
                               Case When p.bCustom1 = 1 Then IsNull(d.UserDefined01, '') Else Cast('' as nVarchar) End as FtypeId,
                               Case When p.bCustom2 = 1 Then IsNull(d.UserDefined02, '') Else Cast('' as nVarchar) End as StypeId,
                               Case When p.bCustom3 = 1 Then IsNull(d.Custom3, '') Else Cast('' as nVarchar) End as c3typeid,
                               Case When p.bCustom4 = 1 Then IsNull(d.Custom4, '') Else Cast('' as nVarchar) End as c4typeid,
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
                               dbo.fn_GetBarCode(p.typeid, BakDlyOrder.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,
                               IsNull(p.UnitRate1, 1) as UnitRate1,IsNull(p.UnitRate2, 1) as UnitRate2, 
                               dbo.fn_GetRetailPrice(p.typeid,BakDlyOrder.unit) as RetailPrice, 
                               IsNull(d.Comment, '') as Comment,
                               IsNull(c1.FullName, '') as ct1fullname,
                               IsNull(c2.FullName, '') as ct2fullname,
                               br.fullname AS pbrandtypename,
                               BakDlyOrder.Unit, Case When d.Mode = '让步接收' Then d.DisCount Else BakDlyOrder.Discount End As Discount, d.DlyOrder As SourceDlyorder2, BakDlyOrder.QtyOther, d.Qty, d.ToQty,
                               BakDlyOrder.Price, BakDlyOrder.Total, BakDlyOrder.DisCountPrice, BakDlyOrder.DisCountTotal, BakDlyOrder.Tax, BakDlyOrder.TaxPrice,
                               BakDlyOrder.TaxTotal, BakDlyOrder.Tax_Total, BakDlyOrder.Qty As OrderQty, BakDlyOrder.Discount As OrderDiscount,
                               Case When p.bBlockNo = 1 Then IsNull(d.BlockNo, '') Else Cast('' as nVarchar) End as BlockNo,
                               Case When p.bBlockNo = 1 Then IsNull(d.ProDate, '') Else Cast('' as nVarchar) End as ProDate,
                               Case When p.bBlockNo = 1 Then IsNull(d.ProduceDate, '') Else Cast('' as nVarchar) End as ProduceDate,
                               IsNull(d.FreeDom01, '') as FreeDom01,
                               IsNull(d.FreeDom02, '') as FreeDom02,
                               IsNull(d.FreeDom03, '') as FreeDom03,
                               IsNull(d.FreeDom04, '') as FreeDom04,
                               IsNull(d.FreeDom05, '') as FreeDom05,
                               IsNull(d.FreeDom06, '') as FreeDom06,
                               IsNull(d.FreeDom07, '') as FreeDom07,
                               IsNull(d.FreeDom08, '') as FreeDom08,
                               IsNull(d.FreeDom09, '') as FreeDom09,
                               IsNull(d.FreeDom10, '') as FreeDom10,
                               d.FreeDom11, d.FreeDom12, d.FreeDom13, d.FreeDom14, d.FreeDom15, d.FreeDom16, d.FreeDomDateDif,
                               BakDlyOrder.Vchcode As OrderVchcode, BakDlyOrder.Dlyorder As OrderDlyorder,
                               ndx.VchCode As RealSourceVchcode, ndx.Vchtype As RealSourceVchtype, BakDlyOrder.BtypeOtherCode, d.Dlyorder As SerialGuid, BakDlyOrder.DetailSign
                               From DlyCheck d
                               Left Join DlyNdxCheck ndx On d.VchCode = ndx.VchCode
                               Left Join BakDlyOrder On BakDlyOrder.Dlyorder = d.SourceDlyorder2
                               Left Join Btype b On ndx.BtypeId = b.TypeId
                               Left Join Employee e On ndx.EtypeId = e.TypeId
                               Left Join DepartMent de On ndx.ProjectId = de.TypeId
                               Left Join Ptype p On d.PtypeId = p.TypeId 
                               Left Join Stock k On Case When IsNull(d.KtypeId, '') = '' Then Case When dbo.GetHasOneKright('{2}',IsNull(p.KtypeId, '')) = 1
                               Then IsNull(p.KtypeId, '') Else '' End Else Case When dbo.GetHasOneKright('{2}',IsNull(d.KtypeId, '')) = 1 
		                       Then IsNull(d.KtypeId, '') Else '' End End = k.TypeId
                               Left Join Custom1 c1 On d.UserDefined01 = c1.TypeId
                               Left Join Custom2 c2 On d.UserDefined02 = c2.TypeId
                               Left Join BrandType br On p.BrandTypeId = br.TypeId
                               Left Join Mtype m on ndx.MtypeId = m.TypeId
                               Where d.VchCode in ({0}) and d.SourceDlyOrder in ({1}) and d.Mode <> '拒收' And Abs(d.ToQty) < Abs(d.Qty) Order By ndx.Date, ndx.VchCode, d.RowNo, d.DlyOrder";


                // Both id lists are filtered to integers before formatting, and {2} takes the
                // current user id. When either list is empty after filtering, the query is skipped.
                vchcodes = ToIdList(vchcodes);
                dlyorders = ToIdList(dlyorders);
                if (string.IsNullOrEmpty(vchcodes) || string.IsNullOrEmpty(dlyorders))
                {
                    data.details = null;
                    return data;
                }
                // The Where clause drops rows whose Mode equals one literal and keeps only rows
                // with Abs(ToQty) below Abs(Qty): Qty 10 with ToQty 4 is returned, ToQty 10 is
                // not, and Qty -10 with ToQty -4 is returned. Discount takes the check row's value
                // only for a second Mode literal and the order's value otherwise.
                DataTable tbl = dbHelper.ExecuteSQL(string.Format(sql, vchcodes, dlyorders, CurrentUser.GetCurrentUserId()));

                // Select() with no filter returns every row, the same as the other loaders'
                // Select("1 = 1").
                data.details = tbl.Select();
                return data;
            }
        }
    }
}
