/*
 * Loads an existing buy expense allot bill from the server into FBillData. The constructor sets up
 * the XML builder and the service proxy before calling DoLoad. Load(TBillLoadParams) asks the
 * service for the bill. Only when the reply's openBill flag is true does it pass the reply to
 * Load(IHashObject). That method maps one header row onto FBillData fields and turns each detail
 * row into a new BillDetail appended to FBillData.Details.
 */
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using System.Collections;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonServer.Bills.BillsManage.BuyManage.Proxy;
namespace CommonClient.Bills.BillsManage.BuyManage
{
	public class BillBuyExpenseAllotManage : BillBaseManage
	{
		
		public BillBuyExpenseAllotManage(int AVchType, int AVchCode) : base(AVchType, AVchCode)
		{
		    FBillXml = new BillBuyExpenseAllotXml(AVchType);
			// Service has to be assigned before DoLoad, because Load calls Service.LoadBillData.
			Service = new BillBuyExpenseAllotManageServiceProxy();
            DoLoad();
		}
		
		protected override void Load(TBillLoadParams FBillLoadParams)
		{
			// The parameters are sent as a hash; the reply is read for the openBill, ndxData and
			// details keys.
			IHashObject ndxData =Service.LoadBillData(FBillLoadParams.ToHash());
			// When openBill is false, nothing is copied and FBillData keeps whatever it already
			// held.
			if (ndxData.GetValue<bool>("openBill"))
			{
				Load(ndxData);
			}			
		}

		protected override void Load(IHashObject data)
		{
			// Only the first ndxData entry is read as the header, so the list must hold at least
			// one row; any further rows are ignored.
			HashObject ndxRow = (HashObject)data.GetValue<IList>("ndxData")[0];
			// The second argument to GetValue is the fallback for that field: an empty string for
			// text and 0 for numbers.
			FBillData.btypeid = ndxRow.GetValue<string>("btypeid", "");
			FBillData.btypeid2 = ndxRow.GetValue<string>("btypeid2", "");
			FBillData.projectid = ndxRow.GetValue<string>("projectid", "");
			FBillData.projectid2 = ndxRow.GetValue<string>("projectid2", "");
			FBillData.etypeid = ndxRow.GetValue<string>("etypeid", "");
			FBillData.etypeid2 = ndxRow.GetValue<string>("etypeid2", "");
			FBillData.ktypeid = ndxRow.GetValue<string>("ktypeid", "");
			FBillData.ktypeid2 = ndxRow.GetValue<string>("ktypeid2", "");
			// The date is the one header field read with no fallback; it is parsed from text by
			// AppUtils.ToDateTime.
			FBillData.billdate = AppUtils.ToDateTime(ndxRow.GetValue<string>("date"));
			FBillData.billnumber = ndxRow.GetValue<string>("number", "");
			FBillData.ndxsummary = ndxRow.GetValue<string>("summary", "");
			FBillData.inputno = ndxRow.GetValue<string>("inputno", "");
			FBillData.draft = ndxRow.GetValue<int>("draft", 0);
			FBillData.appoint = ndxRow.GetValue<int>("appoint", 0);
			FBillData.period = ndxRow.GetValue<int>("period", 0);
			FBillData.canceltype = ndxRow.GetValue<int>("canceltype", 0);
			FBillData.attach = ndxRow.GetValue<int>("attach", 0);
			FBillData.total = ndxRow.GetValue<double>("total", 0);
			FBillData.billtotal = ndxRow.GetValue<double>("billtotal", 0);
			FBillData.notecode = ndxRow.GetValue<string>("notecode", "");
			FBillData.sourcevchcode = ndxRow.GetValue<int>("sourcevchcode", 0);
			FBillData.sourcevchtype = ndxRow.GetValue<int>("sourcevchtype", 0);
			FBillData.userdefined01 = ndxRow.GetValue<string>("userdefined01", "");
			FBillData.userdefined02 = ndxRow.GetValue<string>("userdefined02", "");
			FBillData.userdefined03 = ndxRow.GetValue<string>("userdefined03", "");
			FBillData.userdefined04 = ndxRow.GetValue<string>("userdefined04", "");
			FBillData.userdefined05 = ndxRow.GetValue<string>("userdefined05", "");
			FBillData.userdefined06 = ndxRow.GetValue<string>("userdefined06", "");
			FBillData.userdefined07 = ndxRow.GetValue<string>("userdefined07", "");
			FBillData.userdefined08 = ndxRow.GetValue<string>("userdefined08", "");
			FBillData.userdefined09 = ndxRow.GetValue<string>("userdefined09", "");
			FBillData.userdefined10 = ndxRow.GetValue<string>("userdefined10", "");
			FBillData.userdefined11 = ndxRow.GetValue<string>("userdefined11", "");
			FBillData.userdefined12 = ndxRow.GetValue<string>("userdefined12", "");
			FBillData.userdefined13 = ndxRow.GetValue<string>("userdefined13", "");
			// userdefined14 to 16 are read as doubles, unlike 01 to 13, which are strings.
			FBillData.userdefined14 = ndxRow.GetValue<double>("userdefined14", 0);
			FBillData.userdefined15 = ndxRow.GetValue<double>("userdefined15", 0);
			FBillData.userdefined16 = ndxRow.GetValue<double>("userdefined16", 0);
			
			IList details = (IList)data.GetValue<IList>("details");
			// The foreach casts every entry of details to HashObject, so each entry must be of
			// that type.
			foreach(HashObject item in details)
			{
				// A new BillDetail is built for each row and appended in the server's order;
				// earlier entries in Details are not cleared here.
				var detail = new BillDetail();
				detail.rowNo = item.GetValue<int>("rowno", 0);
				detail.ktypeid = item.GetValue<string>("ktypeid", "");
				detail.ktypeid2 = item.GetValue<string>("ktypeid2", "");
				detail.ptypeid = item.GetValue<string>("ptypeid", "");
				detail.blockno = item.GetValue<string>("blockno", "");
				detail.prodate = item.GetValue<string>("prodate", "");
				detail.ftypeid = item.GetValue<string>("ftypeid", "");
				detail.stypeid = item.GetValue<string>("stypeid", "");
				detail.innumber = item.GetValue<string>("innumber", "");
				detail.unit = item.GetValue<int>("unit", 0);
				detail.costmode = item.GetValue<int>("costmode", 0);
				detail.dlyorder = item.GetValue<int>("dlyorder", 0);
				detail.sourcevchcode = item.GetValue<int>("sourcevchcode", 0);
				detail.sourcevchtype = item.GetValue<int>("sourcevchtype", 0);
				detail.sourcedlyorder = item.GetValue<int>("sourcedlyorder", 0);
				detail.invchcode = item.GetValue<int>("invchcode", 0);
				detail.invchtype = item.GetValue<int>("invchtype", 0);
				detail.indlyorder = item.GetValue<int>("indlyorder", 0);
				detail.qty = item.GetValue<double>("qty", 0);
				detail.qtyother = item.GetValue<double>("qtyother", 0);
				detail.price = item.GetValue<double>("price", 0);
				detail.discountprice = item.GetValue<double>("discountprice", 0);
				detail.taxprice = item.GetValue<double>("taxprice", 0);
				// The row total comes from the toptotalcurrentallot key, not a key named total, so
				// the allotted amount becomes the detail total.
				detail.total = item.GetValue<double>("toptotalcurrentallot", 0);
				detail.discount = item.GetValue<double>("discount", 0);
				detail.discounttotal = item.GetValue<double>("discounttotal", 0);
				detail.tax = item.GetValue<double>("tax", 0);
				detail.taxtotal = item.GetValue<double>("taxtotal", 0);
				detail.tax_total = item.GetValue<double>("tax_total", 0);
				detail.comment = item.GetValue<string>("comment", "");
				detail.freedom01 = item.GetValue<string>("freedom01", "");
				detail.freedom02 = item.GetValue<string>("freedom02", "");
				detail.freedom03 = item.GetValue<string>("freedom03", "");
				detail.freedom04 = item.GetValue<string>("freedom04", "");
				detail.freedom05 = item.GetValue<string>("freedom05", "");
				detail.freedom06 = item.GetValue<string>("freedom06", "");
				detail.freedom07 = item.GetValue<string>("freedom07", "");
				detail.freedom08 = item.GetValue<string>("freedom08", "");
				detail.freedom09 = item.GetValue<string>("freedom09", "");
				detail.freedom10 = item.GetValue<string>("freedom10", "");
                // usedtype and pdetail are set to 1 and 0 for every row rather than read from the
                // reply.
                detail.usedtype = 1;
                detail.pdetail = 0;
				FBillData.Details.Add(detail);
			}
		}

	}
}
