/*
 * Serves order-detail reports for both purchases (cMode I) and sales. Initialize reads ChoiceType
 * and cMode from pageParams to build the caption, pick the function number and set the
 * delivery-column labels, then adds user-defined and free columns for voucher type 151. Both data
 * sources take base.PageParams and run OperationReportProc.QueryVchOrderStatBillDetail; the plain
 * one also keeps a second result table as doSumTable.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
	public class VchOrderStatBillDetailService:DetailReportParentService
	{

		public override void Initialize() {
			int choiceType = pageParams.GetValue<int>("ChoiceType");
			string cMode = pageParams.GetValue<string>("cMode");
			string FormTitle;
			switch (choiceType) {
				case 0:
					FormTitle = "存货";
					break;
				case 1:
					FormTitle = (cMode == "I") ? "供应商" : "客户";
					break;
				default:
					FormTitle = "职员";
					break;
			}
			string BillType = cMode == "I" ? "采购" :  "销售";

            functionno = cMode == "I" ? 1675 : 1683;      
			base.Initialize();
			context["FormCaption"] = string.Format("{0}{1}订单明细表", FormTitle, BillType);
			context["GroupByModeOne"] = cMode == "I" ? "收货" : "发货";
			context["GroupByModeTwo"] = cMode == "I" ? "未收货" : "未发货";
			context["queryParams"] = this.queryParams;
			context["IsShowStockQty"] = cMode == "S"; 
			// 自定义项、辅助属性显示及标题进行设置
            base.AddUserDefineColumnByVchtype(151, 1, 3);
            base.AddFreedomColumnByVchtype(151, 0);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new VchOrderStatBillDetailSource(AppUtils.ConnectionString, base.PageParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new VchOrderStatBillDetailSourceOther(AppUtils.ConnectionString, base.PageParams);
        }		
	}

    [Serializable]
    public class VchOrderStatBillDetailSource : BaseReportPagerSource {

        public VchOrderStatBillDetailSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] result = OperationReportProc.QueryVchOrderStatBillDetail(dbHelper, this.queryParams);
            if (result.Length > 1)
                this.doSumTable = result[1];
            return result[0];
        }
    }

    [Serializable]
    public class VchOrderStatBillDetailSourceOther : BaseReportPagerSourceOther {

        public VchOrderStatBillDetailSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] result = OperationReportProc.QueryVchOrderStatBillDetail(dbHelper, queryParams);
            return result[0];
        }
    }    
}
