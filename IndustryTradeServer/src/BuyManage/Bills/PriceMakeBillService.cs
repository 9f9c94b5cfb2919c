/*
 * Serves the price-making bill page as a set of web methods. Initialize seeds the page context
 * with the period, the current user and the logon date, and each other method answers one client
 * request. Bill numbering, BtypeId codes, tax rates, base-info checks and the QM-check flag go
 * straight to shared bill helpers. The source-document loaders return sales-order, want-buy and
 * ask-price rows as DataTables. Each database-backed method opens its own DbHelper and disposes it
 * before returning, so no connection is shared between calls.
 */
using System;
using System.Collections.Generic;
using ServerCommonLibrary;
using Global = ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;



using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Bills;
using System.Web;

namespace IndustryTradeServer.BuyManage.Bills
{
    public class PriceMakeBillService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // These three values are filled after base.Initialize, so they sit alongside whatever
            // the base page places in Context.
            Context["period"] = CommonFunc.GetPeriod();
            Context["CurrentUserId"] = CurrentUser.GetCurrentUserId();
            Context["LogOnDate"] = CurrentUser.GetCurrentLogOnDate();
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetBillNumber(int vchtype)
        {
            // The number is requested for the user's logon date, not for the clock date.
            return Global.BillFunc.GetBillNumber(vchtype, CurrentUser.GetCurrentLogOnDate(), "");
        }

       

        [NeedSyncProxy]
        [WebMethod]
        public void IncVchNumber(int vchtype, string datetime)
        {
            // The stored number is advanced only when both CheckSysCon(13) and CheckSysCon(72)
            // return true; otherwise the call does nothing.
            if (Global.GlobalStaticParams.CheckSysCon(13) && Global.GlobalStaticParams.CheckSysCon(72))
                Global.BillFunc.SetBillNumber(vchtype, datetime);
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetBtypeOtherCode(string btypeid, string ptypeid)
        {
            return Global.BillFunc.GetBtypeOtherCode(btypeid, ptypeid);
        }

        [NeedSyncProxy]
        [WebMethod]
        public DataTable CheckBaseInfo(string xml)
        {
            return BaseInfoProc.P_Jxc_PriceMakeBill_Check(xml);
        }

        [WebMethod]
        public DataTable GetSaleOrderBillData(string codelist, string orderlist)
        {
            string sql = "";
            // Null or empty inputs become "-1" first, so Split is never called on null and the IN
            // lists below are never empty, which would be invalid SQL.
            if (codelist == "" || codelist == null) codelist = "-1";
            if (orderlist == "" || orderlist == null) orderlist = "-1";
            // Both lists are reduced to integers before they are formatted into the statement
            // text.
            codelist = ToIntegerList(codelist);
            orderlist = ToIntegerList(orderlist);
            // Rows come from BakDlyOrder joined to the order header, Ptype, btype and the four
            // custom tables. Only the requested vouchers and line numbers are kept, sorted by
            // header date, voucher and line.
            sql = string.Format(@"Select ndx.VchCode, ndx.Number, ndx.Date as createDate, IsNull(ndx.BtypeId, '''') as BtypeId, IsNull(ndx.ProjectId, '''') as ProjectId, IsNull(ndx.EtypeId, '''') as EtypeId,  IsNull(ndx.UserDefined01, '''') as UserDefined01,  IsNull(ndx.UserDefined02, '''') as UserDefined02,  IsNull(ndx.UserDefined03, '''') as UserDefined03,  IsNull(d.ToDate, '''') as date, IsNull(ndx.Summary, '''') as Summary,  IsNull(d.PtypeId, '''') as PtypeId,  IsNull(d.KtypeId, '''') as KtypeId,  IsNull(d.UserDefined01, '''') as FtypeId,  IsNull(d.UserDefined02, '''') as StypeId, IsNull(d.Custom3, '''') as C3typeId, IsNull(d.Custom4, '''') as C4typeId, IsNull(p.Unit1, '''') as BillUnit,  IsNull(p.Unit2, '''') as BillUnitFZ,  IsNull(p.Standard, '''') as Standard,   IsNull(p.Type, '''') as Type,  dbo.fn_GetBarCode(p.typeid, d.Unit) as barcode,Isnull(p.Unitfz,'') as UnitFz,  IsNull(p.UnitRate1, 1) as UnitRate1,  dbo.fn_GetRetailPrice(p.typeid,d.unit) as RetailPrice,  IsNull(d.Comment, '''') as Comment,  d.Unit, d.DisCount, d.DlyOrder, d.QtyOther, d.Qty, d.ToQty,  d.Price as priceA, d.Total as totalA,  d.DisCountPrice as price, d.DisCountTotal as total, d.Tax, d.TaxPrice,  d.TaxTotal, d.Tax_Total,  IsNull(d.BlockNo, '''') as BlockNo,  IsNull(d.ProDate, '''') as ProDate,p.usercode as pusercode,p.fullname as pfullname,b.usercode as bvusercode,b.fullname as bvfullname,  c1.UserCode AS ct1usercode,  c2.UserCode AS ct2usercode,  c3.UserCode AS ct3usercode,  c4.UserCode AS ct4usercode,  c1.fullname as ct1fullname, c2.fullname as ct2fullname ,c3.fullname as ct3fullname, c4.fullname as ct4fullname,  c1.Namepy AS ftypeid_fnamepy, c1.Comment AS ftypeid_fcomment, c2.Namepy AS stypeid_snamepy, c2.Comment AS stypeid_scomment,  p.bCustom1, p.bCustom2,p.bCustom3, p.bCustom4  From BakDlyOrder d  Left Join DlyNdxOrder ndx On d.VchCode = ndx.VchCode  Left Join Ptype p On d.PtypeId = p.TypeId  left join btype b on b.typeid=ndx.btypeid left join Custom1 c1 on c1.typeid = d.UserDefined01 left join Custom2 c2 on c2.typeid = d.UserDefined02 left join Custom3 c3 on c3.typeid = d.Custom3 left join Custom4 c4 on c4.typeid = d.Custom4 Where d.VchCode in ({0}) and d.DlyOrder in ({1})  Order By ndx.Date, ndx.VchCode, d.DlyOrder ", codelist, orderlist);

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return dbHelper.ExecuteSQL(sql);
            }

        }

        /// <summary>
        /// Splits on commas, trims each piece and keeps only the pieces that parse as int, writing
        /// them back in canonical form; for example " 12, x ,007" gives "12,7". When nothing
        /// parses, the result is "-1", so the caller's IN clause still holds one value.
        /// </summary>
        private static string ToIntegerList(string list)
        {
            List<string> items = new List<string>();
            foreach (string item in list.Split(','))
            {
                int value;
                if (int.TryParse(item.Trim(), out value)) items.Add(value.ToString());
            }
            return items.Count > 0 ? string.Join(",", items.ToArray()) : "-1";
        }

        [WebMethod]
        public DataTable GetWantBuyBillData(HashObject param)
        {

            // The procedure reads these by position, so the order matters: PTypeId, ETypeId,
            // BeginDate, EndDate, the current user id, then MTypeId. Absent keys become empty
            // strings.
            object[] objs = new object[]{
                param.GetValue<string>("PTypeId",""),
                param.GetValue<string>("ETypeId",""),
                param.GetValue<string>("BeginDate",""),
                param.GetValue<string>("EndDate",""),
                CurrentUser.GetCurrentUserId(),param.GetValue<string>("MTypeId","")
            };

            DbHelper db = AppUtils.CreateDBHelper();
            try
            {
                BillProcFactory Ps = new BillProcFactory(db);
                return Ps.P_BS_Base_GetWantBuyBillData(objs);
            }
            finally
            {
                // The helper is disposed in finally, so the connection is released even when the
                // procedure throws.
                if (db != null)
                    db.Dispose();
            }

        }
        [WebMethod]
        public DataTable GetAskPriceBillData(IHashObject param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BillProcFactory Ps = new BillProcFactory(dbHelper);
                // The same helper is handed both to the factory and to the call.
                return Ps.P_BS_Base_GetAskPriceBillData(dbHelper, param);
            }

        }

        [NeedSyncProxy]
        [WebMethod]
        public  double GetPtypeTaxRate(string PtypeId) {
           
            return CommonFunc.GetPtypeTaxRate(PtypeId);
        }

        /// <summary>
        /// 获取供应商是否需要来货检验
        /// </summary>
        /// <param name="btypeId">供应商编码</param>
        [WebMethod]
        [NeedSyncProxy]
        public int IsBtypeNeedQMCheck(string btypeId)
        {
            return Global.BillFunc.IsBtypeNeedQMCheck(btypeId);
        }
    }
}
