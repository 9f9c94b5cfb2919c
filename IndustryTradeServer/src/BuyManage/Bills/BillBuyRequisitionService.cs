/*
 * Serves the purchase requisition bill. It narrows the base bill load, links the bill to the
 * orders built from it, marks the bill finished or unfinished, reports whether it still exists,
 * and loads the lines still open for building into an order. Each web method opens its own
 * DbHelper in a using block. The stored-procedure factory calls take no arguments, so their inputs
 * are the parameters added to the same helper just before each call, and that order must be kept.
 */
using System;
using CommonServer.Bills;
using ServerCommonLibrary.Bills;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using System.Data;

namespace IndustryTradeServer.BuyManage.Bills
{
    /// <summary>
    /// 采购请购单
    /// </summary>
    public class BillBuyRequisitionService : BillParentService
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override RetBillData LoadBillData(DbHelper dbHelper, TBillLoadParams FBillLoadParams)
        {
            RetBillData retData = base.LoadBillData(dbHelper, FBillLoadParams);
            // When the bill is opened, details is replaced by the listData rows whose usedtype is
            // 1. Rows with any other value stay in listData but are left out of details.
            if (retData.openBill)
                retData.details = retData.listData.Select("usedtype = 1");
            return retData;
        }

        protected override void LoadPrevNextBillDetail(DbHelper dbHelper, int vchcode, int vchtype, ref RetViewBill retViewBill)
        {
            // The base call runs first, and its NextBill result is then replaced by the orders
            // built from this requisition.
            base.LoadPrevNextBillDetail(dbHelper, vchcode, vchtype, ref retViewBill);
            // The query finds order headers that have at least one BakDlyOrder line whose source
            // is this bill. Grouping collapses duplicate headers, and BillType is the constant 0
            // for every row.
            string sql = @"Select Vchcode, Vchtype, Number, 0 as BillType
                            From DlyNdxOrder Where exists(Select 1 From BakDlyOrder Where SourceVchcode = @Vchcode and SourceVchtype = @Vchtype and Vchcode = DlyNdxOrder.Vchcode)
                            Group By Vchcode, Vchtype, Number
                            Order By Vchtype, Number";
            // The command is shared with the base call, so its parameters are cleared before
            // @Vchcode and @Vchtype are added again.
            dbHelper.Command.Parameters.Clear();
            dbHelper.AddParameter("@Vchcode", vchcode);
            dbHelper.AddParameter("@Vchtype", vchtype);
            retViewBill.NextBill = dbHelper.ExecuteSQL(sql);

        }

        [WebMethod]
        public DefaultRetData UserFinishBill(int vchcode, int type)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory factory = new BillProcFactory(dbHelper);
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@Custom1", type);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                DefaultRetData retData = factory.P_XunJia_UserFinishBill();
                // Logging happens only when the procedure returned a code of 0 or higher.
                CommonFunc.CheckError(retData.retCode < 0, retData.errMessage);
                if (retData.retCode >= 0)
                {
                    if (type == 1)
                        CommonFunc.OperationLog(dbHelper, "Over", (int)VchType.XunJiaBuyRequest, vchcode);
                    else
                        CommonFunc.OperationLog(dbHelper, "UnOver", (int)VchType.XunJiaBuyRequest, vchcode);
                }

                // The header's pubufts value is read back as an int and returned in
                // rethash["timestamp"]. retCode is then set to 0 whatever non-negative code the
                // procedure gave.
                string sql = @"Select CAST(pubufts AS INT) AS TimeStamp from T_XunJia_DlyNdx where VchCode = @VchCode";
                dbHelper.AddParameter("@VchCode", vchcode);
                retData.rethash["timestamp"] = dbHelper.ExecuteIntSQL(sql);
                retData.retCode = 0;
                return retData;
            }
        }

        /// <summary>
        /// 判断单据是否已经被删除
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool BillHasDeleted(int vchcode)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                string sql = @"if exists(select 1 from T_XunJia_DlyNdx Where VchCode = @VchCode)
                                    Select 1
                                Else
                                    Select 0";
                // The query returns 1 when a header row exists and 0 otherwise, so the method
                // returns true only when the bill is gone. For example, an unknown vchcode yields
                // 0 and therefore true.
                return dbHelper.ExecuteIntSQL(sql) == 0;
            }
        }

        [WebMethod]
        public IHashObject LoadBuildData(int vchcode, int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result holds the header data under "ndxData" and the open lines under
                // "details".
                IHashObject result = new HashObject();

                BillProcFactory factory = new BillProcFactory(dbHelper);

                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@TableName", "T_XunJia_DlyNdx");
                result["ndxData"] = factory.GetBillNdxData();

                // Qty is the line quantity minus the summed Qty of matching BakDlyOrder lines of
                // type 150 with Draft 2, matched on source bill, line and type. Total is that
                // remainder times Price. For example, Qty 10 with 4 already taken and Price 2.5
                // gives Qty 6 and Total 15.00. CostMode values other than 0, 1, 3 and 4 get an
                // empty label.
                string sql = @"Select s.PtypeId, s.UserDefined01 as FTypeId, s.UserDefined02 as STypeId,s.custom3 as c3typeid,s.custom4 as c4typeid, s.Unit, n.Number, 
                                    s.FreeDom01, s.FreeDom02, s.FreeDom03, s.FreeDom04, s.FreeDom05, 
                                    s.FreeDom06, s.FreeDom07, s.FreeDom08, s.FreeDom09, s.FreeDom10, 
                                    s.FreeDom11, s.FreeDom12, s.FreeDom13, s.FreeDom14, s.FreeDom15, s.FreeDom16, s.FreeDomDateDif, 
                                    s.VchCode as SourceVchCode, s.VchType as SourceVchType, s.DlyOrder as SourceDlyOrder, s.Comment, 
                                    s.GroupId, s.DlyOrder,
                                    p.CostMode,case p.CostMode when 0 then '移动平均法'  WHEN 1 THEN '先进先出法'  when 3 then '个别计价法' when 4 then '全月平均法' else '' end as pCostMode, 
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
                                    p.Comment as pcomment,p.Comment1,p.Comment2,p.Comment3,p.Comment4,p.Comment5,p.Comment6,p.Comment7,p.Comment8,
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
                                    br.fullname AS pbrandtypename, s.RequireDate As todate
                                From T_XunJia_Dly s 
                                    Left Join T_XunJia_DlyNdx n On s.VchCode = n.VchCode 
                                    Left Join Custom1 c1 On s.UserDefined01 = c1.TypeId
                                    Left Join Custom2 c2 On s.UserDefined02 = c2.TypeId
                                    Left Join Ptype p On s.PtypeId = p.TypeId
                                    Left Join (Select Sum(Qty) as Qty, SourceDlyOrder, SourceVchCode, SourceVchType 
                                                From BakDlyOrder Where VchType = 150 and Draft = 2
                                                Group By SourceDlyOrder, SourceVchCode, SourceVchType) bd 
                                     On s.VchCode = bd.SourceVchCode and s.DlyOrder = bd.SourceDlyOrder and s.VchType = bd.SourceVchType
                                    Left Join BrandType br On p.BrandTypeId = br.TypeId 
                                Where s.VchCode = @VchCode
                                Order By s.RowNo, s.DlyOrder";

                dbHelper.AddParameter("@VchCode", vchcode);

                // Lines with nothing left (qty 0 or less) are dropped, and the rest are reordered
                // by GroupId and DlyOrder instead of the SQL order.
                result["details"] = dbHelper.ExecuteSQL(sql).Select("qty > 0", "GroupId, DlyOrder");
                return result;
            }
        }
    }
}
