/*
 * Drives a bill-level detail report. It loads its gaml form, renames base-info captions, chooses
 * the default visible columns and supplies the query condition that its service proxy uses. From a
 * selected row it opens the underlying bill through BillInterFace. Other handlers open the help
 * topic and let the handler column expand.
 */
using System;
using System.Windows.Controls;
using CommonClient.Bills;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.CAManage.Report.Proxy;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.CAManage.Report
{
    public class ApAccountQueryAction:
        DetailReportParentAction<ApAccountQueryForm, ApAccountQueryServiceProxy>
    {
        public ApAccountQueryAction(ApAccountQueryForm form) : base(form)
        {
        }

        public ApAccountQueryAction()
        {
        }

        protected override ApAccountQueryForm CreateForm()
        {
            // The form layout is built from this gaml file and is not constructed in code.
            return GamlReader.LoadForm<ApAccountQueryForm>("CAManage/Report/ApAccountQuery.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Clearing first leaves only these three replacements, so the generic 职员 and 单位
            // captions read as handler, shipping unit and settlement unit for the named fields.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "发货单位");
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
        }

        protected override void InitDefaultShowCaptions()
        {
            // The CancelTotal column is shown only when PubVersion2 is above 2680. For example,
            // 2680 hides it and 2681 shows it.
            Form.grid.FindColumn("CancelTotal").IsVisible = VersionSystem.PubVersion2 > 2680;
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("单据金额");
            defaultShowCaptions.Add("合计结算金额");
            defaultShowCaptions.Add("未结算金额");
            // Besides the captions above, these base-info fields are shown by default.
            defaultShowBaseInfoFields.Add("bvtypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.BillApQueryCondition();
        }


        #region 菜单添加查看单据

        internal void DoViewBillClick(object sender, EventArgs e)
        {
            BtnViewClick(sender, e);
        }
        internal void BtnViewClick(object sender, EventArgs e)
        {
            IHashObject detailData = grid.SelectedRowData;

            // Rows without both keys, and rows whose vchcode is 0, are ignored silently. Negative
            // codes stop with an error below.
            if (detailData == null) return;
            if (!detailData.ContainsKey("vchcode") || !detailData.ContainsKey("vchtype")) return;
            int iVchcode = AppUtils.ToInt32(detailData.GetValue<int>("vchcode"));
            int iVchtype = AppUtils.ToInt32(detailData.GetValue<int>("vchtype"));
            if (iVchcode == 0) return;

            // A negative vchcode marks an opening-balance record. CheckError stops the handler
            // with the message, so no bill is opened.
            UIUtils.CheckError(iVchcode < 0, "你选择的期初记录，不能查看单据。");

            FunParams fp = new FunParams();
            fp.vchcode = iVchcode;
            fp.vchtype = iVchtype;
            BillInterFace bif = new BillInterFace();
            bif.AllLoadBill(fp);
        }

        #endregion
        
        /// <summary>
        /// 打开帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/按单结算查询",false);
        }


        internal void DoLoading(object sender, EventArgs e)
        {
            // Lets the user expand the handler column once the form is loading.
            Form.grid.FindColumn("etypeid").As<XWBaseInfoColumn>().AllowExpand=true;
        }
         
    }
}
