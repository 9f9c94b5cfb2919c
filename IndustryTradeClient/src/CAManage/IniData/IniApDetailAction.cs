/*
 * Runs the opening payables detail report. It loads its form from a gaml file and builds the query
 * condition from the page's cMode parameter. It copies the chosen STypeId into BTypeId before the
 * base query handling runs. Double-clicking a row or pressing the view button opens the source
 * bill of the selected row through BillInterFace.
 */
using Carpa.Collections;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient;
using CommonClient.Bills;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.CAManage.IniData.Proxy;
using System;


namespace IndustryTradeClient.CAManage.IniData
{
    /// <summary>
    /// 期初应付明细表行为
    /// </summary>
    public class IniApDetailAction : BaseReportAction<IniApDetailForm, IniApDetailServiceProxy>
    {
        public IniApDetailAction(IniApDetailForm form)
            : base(form)
        { }

        public IniApDetailAction()
        { }

        protected override IniApDetailForm CreateForm()
        {
            return GamlReader.LoadForm<IniApDetailForm>("CAManage/IniData/IniApDetail.gaml");
        }

        /// <summary>
        /// 初始化消息
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The report condition is produced by IniArApDetaiCondition from the cMode page
            // parameter.
            return queryCondition.IniArApDetaiCondition(PageParams.GetValue<string>("cMode"));
        }

        protected override void AfterQueryConditonClick()
        {
            // BTypeId takes the STypeId value, or an empty string when that key is absent, and
            // must be set before the base method runs.
            queryParams["BTypeId"] = queryParams.GetValue<string>("STypeId", "");
            base.AfterQueryConditonClick();
        }

        /// <summary>
        /// F1帮助
        /// </summary>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/期初应付明细表", false);
        }
        /// <summary>
        /// 双击表格
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            DoViewBillClick(sender, e);
        }
        /// <summary>
        /// 单击查看单据按钮
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件参数</param>
        internal void DoViewBillClick(object sender, EventArgs e)
        {
           IHashObject rowData = Form.grid.SelectedRowData;
            if (rowData == null)
            {
                return;
            }
            // Both vchcode and vchtype keys must exist before the bill can be located.
            if (!rowData.ContainsKey("vchcode") || !rowData.ContainsKey("vchtype"))
            {
                return;
            }

            int vchCode = AppUtils.ToInt32(rowData.GetValue<int>("vchcode")),vchType=AppUtils.ToInt32(rowData.GetValue<int>("vchtype"));
            // A zero or negative code or type means the row has no bill behind it, so nothing
            // opens.
            if (!(vchCode > 0 && vchType > 0))
                return;
            FunParams param = new FunParams();
            param.vchcode = vchCode;
            param.vchtype = vchType;
            BillInterFace bill = new BillInterFace();
            // The bill is loaded from the code and type carried in FunParams.
            bill.AllLoadBill(param);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            Form.grid.ConfigID = 2140;
        }
    }
}
