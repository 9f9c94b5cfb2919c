/*
 * Loads a stored bill into the in-memory FBillData for the buy-invoice manager. The constructor
 * sets up the XML builder and the service proxy, then calls DoLoad. Load(TBillLoadParams) sends
 * the load parameters to the service and continues only when the reply's openBill flag is true.
 * Load(IHashObject) then copies header fields from the first "ndxData" row into FBillData, and
 * turns each "details" row into a BillDetail added to FBillData.Details. Missing fields fall back
 * to an empty string or 0.
 */
using System.Collections.Generic;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using CommonServer.Bills.BillsManage.BuyManage.Proxy;

using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using System.Collections;
using System.Windows.Controls;
using System.Windows;
using CommonClient.Bills.BillsXml.BuyManage;
using CommonServer.Bills.BillsManage.BuyManage;
namespace CommonClient.Bills.BillsManage.BuyManage
{
	public class BillBuyInvoiceManage : BillBaseManage
	   {
		#region 开窗初始化	
		public BillBuyInvoiceManage(int AVchType, int AVchCode)
			: base(AVchType, AVchCode)
		{
			
			// The builder and the proxy are assigned before DoLoad; Load(TBillLoadParams) reads
			// through Service.
			FBillXml =  new BillBuyInvoiceXml(AVchType);
           
			
			Service = new BillBuyInvoiceManageServiceProxy();
			DoLoad();
			
		}
		
		protected override void Load(TBillLoadParams FBillLoadParams)
		{
			IHashObject BillData = Service.LoadBillData(FBillLoadParams.ToHash());
			// When openBill is false nothing is copied and FBillData keeps its current contents.
			if (BillData.GetValue<bool>("openBill"))
			{
				Load(BillData);
			}
		}
		
		protected override void Load(IHashObject data)
		{
			// Only the first row of "ndxData" is used as the bill header; any further rows are
			// ignored.
			HashObject ndxData = (HashObject)data.GetValue<IList>("ndxData")[0];
			FBillData.btypeid=ndxData.GetValue<string>("btypeid","");
			FBillData.btypeid2=ndxData.GetValue<string>("btypeid2","");
			FBillData.projectid=ndxData.GetValue<string>("projectid","");
			FBillData.projectid2=ndxData.GetValue<string>("projectid2","");
			FBillData.etypeid=ndxData.GetValue<string>("etypeid","");
			FBillData.etypeid2=ndxData.GetValue<string>("etypeid2","");
			FBillData.ktypeid=ndxData.GetValue<string>("ktypeid","");
			FBillData.ktypeid2=ndxData.GetValue<string>("ktypeid2","");
			// Unlike the other header fields, the date has no default and is parsed by
			// AppUtils.ToDateTime from the text value.
			FBillData.billdate=AppUtils.ToDateTime(ndxData.GetValue<string>("date"));
			FBillData.billnumber=ndxData.GetValue<string>("number","");
			FBillData.ndxsummary=ndxData.GetValue<string>("summary","");
			FBillData.inputno=ndxData.GetValue<string>("inputno","");
			FBillData.draft=ndxData.GetValue<int>("draft",0);
			FBillData.appoint=ndxData.GetValue<int>("appoint",0);
			FBillData.period=ndxData.GetValue<int>("period",0);
			FBillData.canceltype=ndxData.GetValue<int>("canceltype",0);
			FBillData.attach=ndxData.GetValue<int>("attach",0);
			// total and billtotal are read as separate values from the reply.
			FBillData.total=ndxData.GetValue<double>("total",0);
			FBillData.billtotal=ndxData.GetValue<double>("billtotal",0);
			FBillData.notecode=ndxData.GetValue<string>("notecode","");
			FBillData.sourcevchcode=ndxData.GetValue<int>("sourcevchcode",0);
			FBillData.sourcevchtype=ndxData.GetValue<int>("sourcevchtype",0);
			FBillData.userdefined01=ndxData.GetValue<string>("userdefined01","");
			FBillData.userdefined02=ndxData.GetValue<string>("userdefined02","");
			FBillData.userdefined03=ndxData.GetValue<string>("userdefined03","");
			FBillData.userdefined04=ndxData.GetValue<string>("userdefined04","");
			FBillData.userdefined05=ndxData.GetValue<string>("userdefined05","");
			FBillData.userdefined06=ndxData.GetValue<string>("userdefined06","");
			FBillData.userdefined07=ndxData.GetValue<string>("userdefined07","");
			FBillData.userdefined08=ndxData.GetValue<string>("userdefined08","");
			FBillData.userdefined09=ndxData.GetValue<string>("userdefined09","");
			FBillData.userdefined10=ndxData.GetValue<string>("userdefined10","");
			FBillData.userdefined11=ndxData.GetValue<string>("userdefined11","");
			FBillData.userdefined12=ndxData.GetValue<string>("userdefined12","");
			FBillData.userdefined13=ndxData.GetValue<string>("userdefined13","");
			// userdefined01 to 13 are text, while 14 to 16 are numbers that default to 0.
			FBillData.userdefined14=ndxData.GetValue<double>("userdefined14",0);
			FBillData.userdefined15=ndxData.GetValue<double>("userdefined15",0);
			FBillData.userdefined16=ndxData.GetValue<double>("userdefined16",0);
			 	
			IList detailDatas = data.GetValue<IList>("details");
			// Rows are appended in the order the service returned them; rowNo comes from each
			// row's "rowno" value, not from its position in the list.
			foreach (object detailData in detailDatas)
			{
				var dd = detailData as HashObject;
				var detail=new BillDetail();
				detail.rowNo=dd.GetValue<int>("rowno",0);
				detail.ktypeid=dd.GetValue<string>("ktypeid","");
				detail.ktypeid2=dd.GetValue<string>("ktypeid2","");
				detail.ptypeid=dd.GetValue<string>("ptypeid","");
				detail.blockno=dd.GetValue<string>("blockno","");
				detail.prodate=dd.GetValue<string>("prodate","");
				detail.ftypeid=dd.GetValue<string>("ftypeid","");
				detail.stypeid=dd.GetValue<string>("stypeid","");
				detail.innumber=dd.GetValue<string>("innumber","");
				detail.unit=dd.GetValue<int>("unit",0);
				detail.costmode=dd.GetValue<int>("costmode",0);
				detail.dlyorder=dd.GetValue<int>("dlyorder",0);
				detail.sourcevchcode=dd.GetValue<int>("sourcevchcode",0);
				detail.sourcevchtype=dd.GetValue<int>("sourcevchtype",0);
				detail.sourcedlyorder=dd.GetValue<int>("sourcedlyorder",0);
				// The in* fields are read from the reply alongside the source* ones, and each
				// defaults to 0 when absent.
				detail.invchcode=dd.GetValue<int>("invchcode",0);
				detail.invchtype=dd.GetValue<int>("invchtype",0);
				detail.indlyorder=dd.GetValue<int>("indlyorder",0);
				detail.qty=dd.GetValue<double>("qty",0);
				detail.qtyother=dd.GetValue<double>("qtyother",0);
				detail.price=dd.GetValue<double>("price",0);
				detail.discountprice=dd.GetValue<double>("discountprice",0);
				detail.taxprice=dd.GetValue<double>("taxprice",0);
				detail.total=dd.GetValue<double>("total",0);
				detail.discount=dd.GetValue<double>("discount",0);
				detail.discounttotal=dd.GetValue<double>("discounttotal",0);
				detail.tax=dd.GetValue<double>("tax",0);
				detail.taxtotal=dd.GetValue<double>("taxtotal",0);
				detail.tax_total=dd.GetValue<double>("tax_total",0);
				detail.comment=dd.GetValue<string>("comment","");
				detail.freedom01=dd.GetValue<string>("freedom01","");
				detail.freedom02=dd.GetValue<string>("freedom02","");
				detail.freedom03=dd.GetValue<string>("freedom03","");
				detail.freedom04=dd.GetValue<string>("freedom04","");
				detail.freedom05=dd.GetValue<string>("freedom05","");
				detail.freedom06=dd.GetValue<string>("freedom06","");
				detail.freedom07=dd.GetValue<string>("freedom07","");
				detail.freedom08=dd.GetValue<string>("freedom08","");
				detail.freedom09=dd.GetValue<string>("freedom09","");
				detail.freedom10=dd.GetValue<string>("freedom10","");
				detail.freedom11=dd.GetValue<string>("freedom11","");
				detail.freedom12=dd.GetValue<string>("freedom12","");
				detail.freedom13=dd.GetValue<string>("freedom13","");
				// freedom01 to 13 are text, while freedom14 to 16 are numbers; freedomdatedif is
				// an integer.
				detail.freedom14=dd.GetValue<double>("freedom14",0);
				detail.freedom15=dd.GetValue<double>("freedom15",0);
				detail.freedom16=dd.GetValue<double>("freedom16",0);
				detail.freedomdatedif=dd.GetValue<int>("freedomdatedif",0);
				// usedtype and pdetail are fixed at 1 and 0 for every loaded row instead of being
				// read from the reply.
				detail.usedtype=1;
				detail.pdetail=0;
				// Details are added to the existing list, which this method does not clear first.
				FBillData.Details.Add(detail);
			}		
			
		}
		#endregion
		
		
	}
}
