/*
 * Declares several HashStructure-derived classes with public fields and no methods, so any
 * conversion to or from hash objects is left to their base. Some carry request values such as
 * voucher code and type, entity ids, dates, block number and production date. Others carry
 * returned values such as names, quantities, a price with discount and tax rate, or free-item
 * values. The price pair and the free-item pair share field names: Discount and TaxRate, and
 * FreeDom01 to FreeDom16.
 */
using System;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Bills {
    /// <summary>  余额的计算数据</summary>
    public class TBillBalanceParams : HashStructure
    {
        public int VchCode = 0;
        public int VchType = 0;
        public int CancelType = 0;
        public int ArSettleType = 0;
        public int ApSettleType = 0;
        public string BtypeId = "";
        public string PtypeId = "";
        /// <summary>
        /// BeginDate and EndDate are kept as strings, not DateTime, so their format is set by
        /// whoever fills them.
        /// </summary>
        public string BeginDate = "";
        public string EndDate = "";
        // 物料类型
        public string MtypeId = "";
    }

    /// <summary>  单位信息</summary>
    public class TBillMessageInfo : HashStructure
    {
        public string errmsg = "";
        public string pusercode = "";
        public string pfullname = "";
        public string pstandard = "";
        public string ptype = "";
        public string kfullname = "";
        public string bfullname = "";
        public string psfullname = "";
        public string wfullname = "";
        public string ct1fullname = "";
        public string ct2fullname = "";
        public string ct3fullname = "";
        public string ct4fullname = "";
        public string blockno = "";
        public string prodate = "";
        public string serialno = "";
        public double stockqty = 0;
        public double changeqty = 0;
        public double qty = 0; //可用数量
    }

    /// <summary>  单位信息</summary>
    public class TBillPopInfoParam : HashStructure
    {
        public string PtypeId = "";
        public string KtypeId = "";
        public string BtypeId = "";
        public string WtypeId = "";
        public string Position = "";

        public string BlockNo = "";
        public string ProDate = "";

        // 自定义字段 for 批发1.0
        public string UserDefined01 = "";
        public string UserDefined02 = "";
        public string UserDefined03 = "";
        public string UserDefined04 = "";
    }

    /// <summary>
    /// Type and BillType are separate ints alongside Vchtype and Vchcode, all defaulting to 0.
    /// </summary>
    public class TBillNextVchParam : HashStructure
    {
        public int Type = 0;
        public int Vchtype = 0;
        public int Vchcode = 0;
        public int BillType = 0;
    }

    //单据指定取价格信息
    public class TBillPtypePriceParam : HashStructure
    {
        public int VchType = 0;
        /// <summary>
        /// ProcName holds a single name here, while the free-item parameter class carries
        /// ProcNames.
        /// </summary>
        public string ProcName = "";
        public string BillDate = "";
        public string BtypeId = "";
        public string KtypeId = "";
        public string PtypeId = "";
        public string Custom1 = "";
        public string Custom2 = "";
        public string Custom3 = "";
        public string Custom4 = "";
        public string BlockNo = "";
        public string ProDate = "";
        /// <summary>
        /// BillUnit starts at 1, while Discount, TaxRate and Qty start at 0.
        /// </summary>
        public int BillUnit = 1;
        public double Discount = 0;
        public double TaxRate = 0;
        public double Qty = 0;
    }

    //得到价格的返回信息
    public class TBillPtypePriceInfo : HashStructure
    {
        /// <summary>
        /// The result's Discount starts at 1, unlike the request's Discount, which starts at 0.
        /// </summary>
        public double Discount = 1;
        public double TaxRate = 0;
        public double Price = 0;
        /// <summary>
        /// Both flags start false, so an untouched result reports price 0, discount 1 and tax rate
        /// 0 with both flags off.
        /// </summary>
        public bool IsFromQtyOrBtype = false;
        public bool IsTaxPrice = false;
    }

    //自由项自定义的参数
    public class TBillFreeDomParam : HashStructure
    {
        public int VchType = 0;
        public string ProcNames = "";
        public string BillDate = "";
        public string BtypeId = "";
        public string KtypeId = "";
        public string PtypeId = "";
        public string Custom1 = "";
        public string Custom2 = "";
        public string Custom3 = "";
        public string Custom4 = "";
        public string BlockNo = "";
        public string ProDate = "";
        public int BillUnit = 1;
        /// <summary>
        /// FreeDom01 to FreeDom13 are strings and FreeDom14 to FreeDom16 are doubles, the same
        /// split as userdefined01 to userdefined16 in BillData.
        /// </summary>
        public string FreeDom01 = "";
        public string FreeDom02 = "";
        public string FreeDom03 = "";
        public string FreeDom04 = "";
        public string FreeDom05 = "";
        public string FreeDom06 = "";
        public string FreeDom07 = "";
        public string FreeDom08 = "";
        public string FreeDom09 = "";
        public string FreeDom10 = "";
        public string FreeDom11 = "";
        public string FreeDom12 = "";
        public string FreeDom13 = "";
        public double FreeDom14 = 0;
        public double FreeDom15 = 0;
        public double FreeDom16 = 0;
    }

    //自由项自定义信息
    public class TBillFreeDomInfo : HashStructure
    {
        /// <summary>
        /// The result repeats the request's FreeDom01 to FreeDom16 names and types.
        /// </summary>
        public string FreeDom01 = "";
        public string FreeDom02 = "";
        public string FreeDom03 = "";
        public string FreeDom04 = "";
        public string FreeDom05 = "";
        public string FreeDom06 = "";
        public string FreeDom07 = "";
        public string FreeDom08 = "";
        public string FreeDom09 = "";
        public string FreeDom10 = "";
        public string FreeDom11 = "";
        public string FreeDom12 = "";
        public string FreeDom13 = "";
        public double FreeDom14 = 0;
        public double FreeDom15 = 0;
        public double FreeDom16 = 0;
    }
}
