/*
 * Drives a bill detail report that also breaks rows down by product (ptypeid). It loads its gaml
 * form, renames base-info captions, sets the default columns and supplies its proxy's condition
 * through BillReQueryPtypeCondition. Users can open a selected row's bill, choose whether fully
 * settled bills are shown, and open the help topic. The handler column can be expanded.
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
    public class ReAccountQueryPtypeAction:
        DetailReportParentAction<CAManage.Report.ReAccountQueryPtypeForm, ReAccountQueryPtypeServiceProxy>
    {
        public ReAccountQueryPtypeAction(ReAccountQueryPtypeForm form) : base(form)
        {
        }

        public ReAccountQueryPtypeAction()
        {
        }

        protected override ReAccountQueryPtypeForm CreateForm()
        {
            // The layout is read from this gaml file, relative to the client's form root.
            return GamlReader.LoadForm<ReAccountQueryPtypeForm>("CAManage/Report/ReAccountQueryPtype.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            // Only these three replacements remain after clearing: handler, receiving unit and
            // settlement unit replace the generic captions.
            Form.grid.ClearReplaceBaseInfoCaption();
            Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "收货单位");
            Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "结算单位");
        }

        protected override void InitDefaultShowCaptions()
        {
            // These captions are visible by default, and the three base-info fields below are
            // added to them.
            defaultShowCaptions.Add("日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("单据类型");
            defaultShowCaptions.Add("金额");
            defaultShowCaptions.Add("已结算金额");
            defaultShowCaptions.Add("未结算金额");
            defaultShowBaseInfoFields.Add("bctypeid");
            defaultShowBaseInfoFields.Add("ptypeid");
            defaultShowBaseInfoFields.Add("btypeid");
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The report's filter comes from this condition method of ReportQueryCondition.
            return queryCondition.BillReQueryPtypeCondition();
        }


        #region 菜单添加查看单据

        internal void DoViewBillClick(object sender, EventArgs e)
        {
            BtnViewClick(sender, e);
        }

        /// <summary>
        /// 查看单据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnViewClick(object sender, EventArgs e)
        {
            IHashObject detailData = grid.SelectedRowData;
            
            // A missing row, a row without both keys, or a vchcode of 0 ends the handler without a
            // message.
            if (detailData == null) return;
            if (!detailData.ContainsKey("vchcode") || !detailData.ContainsKey("vchtype")) return;
            int iVchcode = AppUtils.ToInt32(detailData.GetValue<int>("vchcode"));
            int iVchtype = AppUtils.ToInt32(detailData.GetValue<int>("vchtype"));
            if (iVchcode == 0) return;

            // A negative vchcode marks an opening-balance record. CheckError stops here with the
            // message instead of loading a bill.
            UIUtils.CheckError(iVchcode < 0, "你选择的期初记录，不能查看单据。");

            // Only the voucher code and type are passed, and AllLoadBill opens the matching bill
            // from them.
            FunParams fp = new FunParams();
            fp.vchcode = iVchcode;
            fp.vchtype = iVchtype;
            BillInterFace bif = new BillInterFace();
            bif.AllLoadBill(fp);
        }

        #endregion

        /// <summary>
        /// 是否显示单据已结清业务
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnShowOver(object sender, EventArgs e)
        {
            // The checkbox state is stored in queryParams, so later pager refreshes keep the same
            // choice.
            queryParams["ShowOver"] = Form.cbShowOver.IsChecked;
            Form.grid.Pager.Refresh(queryParams);
        }

        /// <summary>
        /// 打开帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void Hclick(object sender, EventArgs e)
        {
            // Opens the help topic for this report. The second argument is passed as false.
            AppUtils.ExecHelp("业务查询/应收按存货结算查询",false);
        }


        internal void DoLoading(object sender, EventArgs e)
        {
            // Allows the handler column to expand once the form is loading.
            Form.grid.FindColumn("etypeid").As<XWBaseInfoColumn>().AllowExpand = true;
        }
         
    }
}
