/*
 * Drives a report form: builds its query condition from the page parameter "cMode", adjusts query
 * parameters after the condition is confirmed, and opens the bill behind the selected grid row on
 * a view request or a double-click. The form comes from a GAML layout, and its grid configuration
 * is set on loading.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.CAManage.IniData.Proxy;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Bills;

namespace IndustryTradeClient.CAManage.IniData
{
    public class IniArDetailAction : BaseReportAction<IniArDetailForm, IniArDetailServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.IniArApDetaiCondition(PageParams.GetValue<string>("cMode"));
        }

        protected override void AfterQueryConditonClick()
        {
            // BTypeId takes the CTypeId value, or an empty string when CTypeId is absent, before
            // the base step runs so that the base step sees the copied value.
            queryParams["BTypeId"] = queryParams.GetValue<string>("CTypeId", "");
            base.AfterQueryConditonClick();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("期初/期初应收明细表", false);
        }

        internal void DoViewBillClick(object sender, EventArgs e)
        {
            var row = Form.grid.SelectedRowData;
            if (row == null) return;
            // A row missing either key is skipped silently rather than read with a default.
            if (!row.ContainsKey("vchcode") || !row.ContainsKey("vchtype")) return;
            int vchcode = AppUtils.ToInt32(row.GetValue<int>("vchcode"));
            int vchtype = AppUtils.ToInt32(row.GetValue<int>("vchtype"));
            // A zero or negative code or type means there is no bill to open, so nothing is
            // loaded.
            if (vchcode <= 0 || vchtype <= 0) return;
            FunParams p = new FunParams();
            p.vchcode = vchcode;
            p.vchtype = vchtype;
            new BillInterFace().AllLoadBill(p);
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // A double-click takes the same checks and load path as the view action.
            DoViewBillClick(sender, e);
        }

        internal void DoLoading(object sender, EventArgs e)
        {
            Form.grid.ConfigID = 2139;
        }

        public IniArDetailAction(IniArDetailForm form)
            : base(form)
        {
        }

        public IniArDetailAction()
            : base()
        {
        }

        protected override IniArDetailForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<IniArDetailForm>(@"CAManage/IniData/IniArDetail.gaml");
        }
    }
}
