/*
 * Drives the voucher-pick form. It lists business vouchers from the server for the chosen business
 * type and date range, shows the entries of the focused voucher in a detail grid, and on
 * confirmation stores the chosen voucher in PageParams and completes the form. PageParams brings
 * in Custom1, BeginDate and EndDate from the query form. IniForm turns Custom1 into selectModeNo,
 * which every server call here uses, so it must run before LoadData. Reopening the query form
 * replaces PageParams and repeats the same initialization sequence.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// 获取凭证
    /// </summary>
    public class GetFinanceVoucherAction : PageAction<GetFinanceVoucherForm, GetFinanceVoucherServiceProxy>
    {
        /// <summary>
        /// Display mode given by the caller; it stays 0 when either of the other constructors is
        /// used.
        /// </summary>
        int modeNo;
        /// <summary>
        /// Business type sent to the server, derived from Custom1 and recomputed by IniForm
        /// whenever PageParams is replaced.
        /// </summary>
        int selectModeNo;

        public GetFinanceVoucherAction(int oldModeNo)
        {
            this.modeNo = oldModeNo;
        }

        public GetFinanceVoucherAction(GetFinanceVoucherForm form) : base(form)
        {
        }

        public GetFinanceVoucherAction()
        {
        }

        protected override GetFinanceVoucherForm CreateForm()
        {
            return GamlReader.LoadForm<GetFinanceVoucherForm>("FAManage/BusinessManage/GetFinanceVoucher.gaml");
        }

        //初始化
        public override void Initialize()
        {
            base.Initialize();
            // IniForm must come before LoadData because it sets selectModeNo, which the list query
            // uses.
            IniForm();
            SetBasicParams();

            LoadData();
        }

        /// <summary>
        /// 设置查询条件
        /// </summary>
        protected void SetBasicParams()
        {
            // A Custom1 of 0 is shown as 固定资产 and any other value as 工资; the dates are shown
            // exactly as the strings stored in PageParams.
            Form.lblCondition.Text = string.Format("业务类型 ：{0}  开始日期 ：{1} 结束日期 ：{2}",
                                                   PageParams.GetValue<int>("Custom1") == 0 ? "固定资产" : "工资",
                                                   PageParams.GetValue<string>("BeginDate"),
                                                   PageParams.GetValue<string>("EndDate"));
        }

        /// <summary>
        /// 根据单据界面修改窗体内容
        /// </summary>
        private void IniForm()
        {
            // modeNo 5 hides the detail grid, and only modeNo 1 shows bfullname; for example, the
            // default modeNo 0 shows the grid without that column.
            Form.detailGrid.IsVisible = modeNo != 5;
            Form.detailGrid.FindColumn("bfullname").IsVisible = modeNo == 1;
            // For example, Custom1 0 gives selectModeNo 2 and Custom1 1 gives 3.
            selectModeNo = PageParams.GetValue<int>("Custom1") + 2;
        }

        /// <summary>
        /// 单据列表焦点移动时
        /// </summary>
        internal void DoSelectChange(object sender, EventArgs e)
        {
            // Without a focused row the handler returns early and the detail grid keeps its
            // previous contents.
            if (Form.ndxGrid.SelectedRowData == null) return;
            RefreshDetailByDic();
        }

        
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // The final argument 0 asks for the voucher list; RefreshDetailByDic makes the same
            // call with the focused row's vchcode to get that voucher's entries.
            Form.ndxGrid.Refresh(Service.P_CW_GetVoucherList(selectModeNo, PageParams.GetValue<string>(@"BeginDate"), PageParams.GetValue<string>(@"EndDate"), Form.selected.SelectedIndex, 0));
            // Refreshes the details at once so they match the row focused in the reloaded list, or
            // clears them if there is none.
            RefreshDetailByDic();
        }

        /// <summary>
        /// 按分录刷新
        /// </summary>
        private void RefreshDetailByDic()
        {
            // Passing null empties the detail grid when the list has no focused row.
            if (Form.ndxGrid.SelectedRowData == null)
            {
                Form.detailGrid.Refresh(null);
            }
            else
                Form.detailGrid.Refresh(
                    Service.P_CW_GetVoucherList(selectModeNo, PageParams.GetValue<string>(@"BeginDate"),
                                                PageParams.GetValue<string>(@"EndDate"), Form.selected.SelectedIndex,
                                                         Form.ndxGrid.SelectedRowData.GetValue<int>("vchcode")));
        }

        /// <summary>
        /// 选择按钮
        /// </summary>
        internal void DoBtnSeleceClassClick(object sender, EventArgs e)
        {
            // Uses the double-click path, so the same checks and the same confirmation apply.
            DoRowDoubleClick(sender, e);
        }

        /// <summary>
        /// 查询方案加载
        /// </summary>
        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // Seeds the query form with the current dates so the user edits the existing range.
            var tBasicParams = new TBasicParams { BeginDate = PageParams.GetValue<string>("BeginDate"), EndDate = PageParams.GetValue<string>("EndDate") };
            var reportConditon = new CommonClient.Common.ReportQueryCondition(tBasicParams);
            var queryform = new BaseQueryFormAction(reportConditon.GetFinanceVoucher());
            queryform.Form.Ok += (a, c) =>
            {
                // Replacing PageParams discards any keys added earlier; IniForm then recomputes
                // selectModeNo from the new Custom1 before the reload.
                PageParams = queryform.Form.PageParams;
                IniForm();
                SetBasicParams();
                LoadData();
            };
            queryform.Form.ShowModal();
        }

        internal void select_Change(object sender, EventArgs e)
        {
            // Changing the filter reloads the list with the new selected index.
            LoadData();
        }

        /// <summary>
        /// 刷新
        /// </summary>
        internal void DoBthRefresh(object sender, EventArgs e)
        {
            // Re-reads PageParams for the label and queries the server again; selectModeNo is not
            // recomputed here.
            SetBasicParams();
            LoadData();
        }

        /// <summary>
        /// 行双击
        /// </summary>
        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            var dicData = Form.ndxGrid.SelectedRowData;
            // Returns without a message when no row is focused or the row has no vchcode.
            if (dicData == null || string.IsNullOrEmpty(dicData.GetValue<string>("vchcode", string.Empty)))
                return;

            // Any filter index above 0 is treated as a list of already imported vouchers and is
            // rejected before confirmation.
            UIUtils.CheckError(Form.selected.SelectedIndex > 0, @"已经引入的凭证不能再次被引入。");
            MessageBox.ConfirmOk("您确定要将选择的业务凭证转成财务凭证吗？", () =>
                                                                              {
                                                                                  // Asks the server whether this voucher was already
                                                                                  // imported for selectModeNo and rejects it with the
                                                                                  // same message.
                                                                                  UIUtils.CheckError(Service.CheckVoucherIsSelected(selectModeNo, Form.ndxGrid.SelectedRowData.GetValue<int>("vchcode")), @"已经引入的凭证不能再次被引入。");
                                                                                  // These three keys are added to the query values;
                                                                                  // the Ok handler attached in ShowGetFinanceVoucher
                                                                                  // hands this PageParams to the caller's success
                                                                                  // delegate.
                                                                                  PageParams["vchcode"] = Form.ndxGrid.SelectedRowData.GetValue<int>("vchcode");
                                                                                  PageParams["vchtype"] = Form.ndxGrid.SelectedRowData.GetValue<int>("vchtype");
                                                                                  PageParams["modeNo"] = selectModeNo;
                                                                                  Form.DoOk();
                                                                              });
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for voucher import.
            AppUtils.ExecHelp("账务处理/凭证引入", false);
        }

        internal void DoBtnCloseClick(object sender, System.EventArgs e)
        {
            Form.Close();
        }
    }
}
