/*
 * Drives this report: it picks the query condition and default columns, and limits cost-related
 * columns for users without the cost view right. It opens the underlying bill from either a row
 * double click or the view button. Both paths go through DoViewBillClick, which reads vchcode from
 * the selected grid row.
 */
using System;
using IndustryTradeServer.BuyManage.Report.Proxy;
using CommonClient.Report;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;

namespace IndustryTradeClient.BuyManage.Report
{
    public class GoodestimateLayAction : DetailReportParentAction<GoodestimateLayForm, GoodestimateLayServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
            // When the server context flag CheckViewCost is false, DynamicColumn limits the listed
            // amount, discount and return fields on the grid.
            if (!Convert.ToBoolean(ServerContext["CheckViewCost"]))
            {
                DynamicColumn dynamicColumn = new DynamicColumn(Form.grid, false);
                dynamicColumn.AddFieldLimit("total,discounttotal,redtotal,totalback,discount");
            }
        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("制单日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("估入数量");
            defaultShowCaptions.Add("金额");
            // Besides the captions, the bvtypeid and ptypeid base info fields are shown by
            // default.
            defaultShowBaseInfoFields.Add("bvtypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            
        }

        internal void OnRowDoubleClick(object sender, EventArgs e)
        {
            DoViewBillClick(sender, e);
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.GoodEstimateLayCondition();
        }

        internal void DoViewBillClick(object sender, EventArgs e)
        {
            // Returns without action when no row is selected, when the row lacks vchcode, or when
            // vchcode is zero or negative.
            Carpa.Collections.IHashObject row = grid.SelectedRowData as Carpa.Collections.IHashObject;
            if (row == null)
                return;
            if (!row.ContainsKey("vchcode"))
                return;
            int vchcode = AppUtils.ToInt32(row.GetValue<int>("vchcode"));
            if (vchcode <= 0)
                return;
            // The bill is opened as a non-draft of type 161 through the shared BillInterFace
            // loader.
            FunParams para1 = new FunParams();
            para1.vchcode = vchcode;
            para1.vchtype = 161;
            para1.lbDraft = false;
            //用统一的方法操作单据
            BillInterFace billInterFace = new BillInterFace();
            billInterFace.AllLoadBill(para1);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/估价入库余额表", false);
        }

        public GoodestimateLayAction(GoodestimateLayForm form)
            : base(form)
        {
        }
        public GoodestimateLayAction()
            : base()
        {
        }

        /// <summary>
        /// Builds the form from the GoodestimateLay.gaml layout.
        /// </summary>
        protected override GoodestimateLayForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<GoodestimateLayForm>("BuyManage/Report/GoodestimateLay.gaml");
        }

    }
}
