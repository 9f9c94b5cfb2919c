/*
 * Drives a report window that lists vouchers in a master grid and shows the selected voucher's
 * audit detail in a second grid. The begin and end periods kept in PageParams under UserDefined02
 * and UserDefined03 feed the condition label, the printed header and the query dialog. Changing
 * the selection, locking or unlocking, opening a voucher, requerying and allotting cash flow all
 * end the same way: the master grid is refilled from Service.LoadGridData, and then ReadOtherData
 * reloads the detail grid for whatever row is selected. Cash flow allotment callbacks pass through
 * two static events whose backing delegates are shared by every instance.
 */
#region

using System;
using System.Collections;
using System.Windows;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using CommonClient;
using CommonClient.Common;
using CommonClient.CommonBox;
using IndustryTradeClient.FAManage.BusinessManage;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.Report.Proxy;
using ClientCommonLibrary.Common;

#endregion

namespace IndustryTradeClient.FAManage.Report
{
    public class MoneyStreamReadyAction : FAManageAction<MoneyStreamReadyForm, MoneyStreamReadyServiceProxy>
    {
        /// <summary>
        /// 待审核凭证颜色
        /// </summary>
        private const string UnConductVoucher = "#F1F7F8";

        /// <summary>
        /// 已审核凭证颜色
        /// </summary>
        private const string ConductVoucher = "#817EC3";

        #region 数据初始化/UI初始化

        /// <summary>
        /// 当页面布局初始化完成后执行初始操作。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Sorting is turned on for both grids so users can reorder the master list and its
            // detail rows by column.
            Form.grid.AllowSort = true ;
            Form.DetailGrid.AllowSort = true;
            // The two legend labels are sized to 10 by 10 and filled with the same colors the cell
            // renderers use, so they act as a key for the row colors.
            Form.lblUnConductVoucherColor.BackColor = UnConductVoucher;
            Form.lblUnConductVoucherColor.Width = 10;
            Form.lblUnConductVoucherColor.Height = 10;

            Form.lblConductVoucherColor.BackColor = ConductVoucher;
            Form.lblConductVoucherColor.Width = 10;
            Form.lblConductVoucherColor.Height = 10;

            // The periods are stored as strings and turned into integers by ToInt32 before
            // formatting, so the label shows the period form rather than the raw stored value.
            string strBeginDate = PageParams.GetValue<string>("UserDefined02");
            string strEndDate = PageParams.GetValue<string>("UserDefined03");

            Form.lblCondition.Text = "开始期间：" + CommonFunc.FormatSimplePeriod(strBeginDate.ToInt32()) + "  结束期间：" + CommonFunc.FormatSimplePeriod(strEndDate.ToInt32());
        }
        #endregion

        #region 托盘业务
        #endregion

        #region 事件处理
        /// <summary>
        /// Every change of master selection refreshes the detail grid, so detail rows never stay
        /// from a row that is no longer selected.
        /// </summary>
        internal void OnGridSelectionChanged(object sender, EventArgs e)
        {
            this.ReadOtherData();
        }
        #endregion

        #region 输出属性
        #endregion

        #region 外部方法
        #endregion

        #region 报表设计


        /// <summary>
        /// 提供主表数据,主表数据为固定格式,以减少打印步骤
        /// 如果已提供用户设计报表,则不需要重写此方法
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            // The base master fields are loaded first, and the two period fields are then added
            // from the same PageParams keys the on-screen label uses.
            base.LoadPrintMasterData(ref e);

            string strBeginDate = PageParams.GetValue<string>("UserDefined02");
            string strEndDate = PageParams.GetValue<string>("UserDefined03");

            AddMasterField("开始期间", CommonFunc.FormatSimplePeriod(strBeginDate.ToInt32()), ref e);
            AddMasterField("结束期间", CommonFunc.FormatSimplePeriod(strEndDate.ToInt32()), ref e);
        }
        #endregion

        #region 内部业务方法
        private void ReadOtherData()
        {
            // A missing selection or a row without "vchcode" gives an empty code, which clears the
            // detail grid instead of calling the service.
            IHashObject ccpcRowData = Form.grid.SelectedRowData;
            string vchcode = ccpcRowData != null && ccpcRowData.ContainsKey("vchcode") ? ccpcRowData["vchcode"].ToString() : string.Empty;
            IHashObject ccpcPagePara = new HashObject();
            ccpcPagePara["nVchcode"] = vchcode;
            if (vchcode == string.Empty)
            {
                Form.DetailGrid.DataSource = null;
            }
            else
            {
                if (vchcode == "")
                    return;
                // A code that does not convert to a positive number leaves the detail grid
                // unchanged; only codes above zero reach GetAuditDetail.
                if (!(vchcode.ToInt32() > 0))
                    return;

                IList ccpcResult = Service.GetAuditDetail(vchcode.ToInt32());
                Form.DetailGrid.DataSource = ccpcResult;
            }
        }

        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // The dialog is seeded with the current periods and Checked flag, and it is also given
            // a clone of the form's parameters, so edits made in the dialog do not touch this form
            // until Ok copies them back.
            var query = new BaseQueryFormAction(new ReportQueryCondition(new TBasicParams()
            {
                UserDefined02 = PageParams.GetValue<string>("UserDefined02"),
                UserDefined03 = PageParams.GetValue<string>("UserDefined03"),
                Checked = PageParams.GetValue<int>("Checked")
            }).MoneyStreamReadyCondition());
            query.Form.PageParams = Form.PageParams.Clone();
            query.Form.ShowModal();
            query.Form.Ok += (s1, e1) =>
                {
                    // A clone of the dialog's parameters replaces this form's parameters. The
                    // label is then rebuilt and the master grid is reloaded asynchronously with
                    // the new condition.
                    Form.PageParams = query.Form.PageParams.Clone();
                    string Comment = this.PageParams.GetValue<string>("Comment");
                    string strBeginDate = this.PageParams.GetValue<string>("UserDefined02");
                    string strEndDate = this.PageParams.GetValue<string>("UserDefined03");
                    this.Form.lblCondition.Text = "开始期间：" + CommonFunc.FormatSimplePeriod(strBeginDate.ToInt32()) + "  结束期间：" + CommonFunc.FormatSimplePeriod(strEndDate.ToInt32());
                    this.Service.LoadGridData(this.PageParams, result => { this.Form.grid.DataSource = (IList)result; });
                };
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void BtnViewBillClick(object sender, EventArgs e)
        {
            // No voucher is opened unless a row is selected with a nonzero "vchcode", which
            // defaults to 0 when absent.
            if (Form.grid.SelectedRowData == null)
                return;
            int iVhcode = Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            if (iVhcode == 0)
                return;
            if (!Form.btnView.IsEnabled)
                return;
            // The View button stays disabled until the callback given to LoadVoucher runs, so
            // clicks in the meantime are ignored by the IsEnabled check above.
            this.Form.btnView.IsEnabled = false;
            CommonFunc.LoadVoucher(iVhcode, false, false, true, (voucherForm, closedArgs) =>
            {
                // The row index is saved before reloading and is restored only if the new list is
                // still long enough. For example, index 5 is restored when 6 or more rows come
                // back but not when only 3 do.
                int iSelectRow = this.Form.grid.SelectedRowIndex;
                IList ilstGridData = this.Service.LoadGridData(PageParams);
                this.Form.grid.DataSource = ilstGridData;
                if (Form.grid.RecordCount > iSelectRow)
                    Form.grid.SelectedRowIndex = iSelectRow;
                ReadOtherData();
                this.Form.btnView.IsEnabled = true;
            });

        }
        #region 托盘业务按钮系列事件

        /// <summary>
        /// 现金流量锁定||解锁
        /// </summary>   
        internal void BtnLockBillClick(object sender, EventArgs e)
        {
            try
            {
                // The finally block re-enables the Lock button on every exit path, including the
                // early returns and a failing service call.
                this.Form.btnLock.IsEnabled = false;
                int iflag;
                int iresult;

                IHashObject masterData = this.Form.grid.SelectedRowData;
                var vchCode = masterData != null && masterData.ContainsKey("vchcode") ? masterData["vchcode"].ToString() : string.Empty;
                if (vchCode == "")
                    return;
                if (!(int.Parse(vchCode) > 0))
                    return;

                // The row's "cashflowlock" value is flipped: 0 becomes 1 and 1 becomes 0. Any
                // other value is sent to P_CW_CashFluxLock unchanged.
                iflag = int.Parse(masterData["cashflowlock"].ToString());
                if (iflag == 0)
                {
                    iflag = 1;
                }
                else if (iflag == 1)
                {
                    iflag = 0;
                }

                iresult = Service.P_CW_CashFluxLock(int.Parse(vchCode), iflag);
                // A negative result from the lock procedure ends the handler without reloading, so
                // the grids keep their previous contents.
                if (iresult < 0)
                    return;

                int iSelectRow = this.Form.grid.SelectedRowIndex;
                IList ilstGridData = this.Service.LoadGridData(PageParams);
                this.Form.grid.DataSource = ilstGridData;
                if (Form.grid.RecordCount > iSelectRow)
                    Form.grid.SelectedRowIndex = iSelectRow;
                ReadOtherData();
                // Saved grid state is reapplied to both grids after the data source has been
                // replaced.
                this.Form.grid.ApplyGridState();
                this.Form.DetailGrid.ApplyGridState();
            }
            finally
            {
                this.Form.btnLock.IsEnabled = true;
            }

        }

        /// <summary>
        /// 分配现金流量
        /// </summary>        
        internal void btnMoneyStreamClick(object sender, EventArgs e)
        {
            #region 成功后回调

            // The success and failure callbacks do the same work: they reload the master grid
            // asynchronously, restore the saved index if it still fits and refresh the detail
            // grid.
            MoneyStreamAllot.OnMoneyStreamAllotSuccess ccf =
                () =>
                {
                    var index = this.Form.grid.SelectedRowIndex;
                    this.Service.LoadGridData(this.PageParams, result =>
                    {
                        this.Form.grid.DataSource = (IList)result;
                        if (this.Form.grid.RecordCount > index) this.Form.grid.SelectedRowIndex = index;
                    });
                    this.ReadOtherData();
                };
            #endregion

            #region 失败后回调

            MoneyStreamAllot.OnMoneyStreamAllotFaield cfs = () =>
                {
                    var index = this.Form.grid.SelectedRowIndex;
                    this.Service.LoadGridData(this.PageParams, result =>
                    {
                        this.Form.grid.DataSource = (IList)result;
                        if (this.Form.grid.RecordCount > index) this.Form.grid.SelectedRowIndex = index;
                    });
                    this.ReadOtherData();
                };
            #endregion

            IHashObject selectedData = this.Form.grid.SelectedRowData;
            int nvchcode = selectedData != null && selectedData.ContainsKey("vchcode") ? selectedData.GetValue<int>("vchcode") : 0;
            if (nvchcode <= 0)
                return;
            // Before the allotment dialog opens, the lock state of the selected voucher is checked
            // with a message saying the row must be unlocked first.
            UIUtils.CheckError(Service.CashFlowIsLocked(nvchcode), "本行记录被锁定，请先解锁，才可以进行现金流量分配。");

            // Subscribing stores the callbacks in the static fields ccp and ccq. Delegates are
            // immutable, so ShowMoneyStreamAllot keeps the combined chain it was given even after
            // the two lines below unsubscribe them.
            MoneyStreamReadyAction.MoneyStreamAllotSuccess += ccf;
            MoneyStreamReadyAction.MoneyStreamAllotFaield += cfs;
            // ccp and ccq hold the delegates added for this call through the two static events;
            // they are detached again once passed on.
            MoneyStreamAllot.ShowMoneyStreamAllot(nvchcode, ccp, ccq);
            MoneyStreamReadyAction.MoneyStreamAllotSuccess -= ccf;
            MoneyStreamReadyAction.MoneyStreamAllotFaield -= cfs;

        }
        #endregion

        #region 网格里的Design

        /// <summary>
        /// Each master row is colored by its own "cashover" value: "1" uses the audited color, and
        /// any other value, including a missing one, uses the pending color.
        /// </summary>
        internal void Grid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            IHashObject item = e.RowData as HashObject;
            if (item == null)
                return;
            if (item.GetValue<string>("cashover") == "1")
                e.BackColor = ConductVoucher;
            else
                e.BackColor = UnConductVoucher;
        }

        /// <summary>
        /// Detail cells are colored from the master grid's selected row and not from their own row
        /// data, so every detail row shares one color.
        /// </summary>
        internal void DetailGrid_CellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            IHashObject item = this.Form.grid.SelectedRowData;
            if (item == null)
                return;
            if (item.GetValue<string>("cashover") == "1")
                e.BackColor = ConductVoucher;
            else
                e.BackColor = UnConductVoucher;
        }

        #endregion

        #endregion

        #region Form MenuHandler
        public MoneyStreamReadyAction(MoneyStreamReadyForm form):base(form){ }
        public MoneyStreamReadyAction() { }

        /// <summary>
        /// The form layout is loaded from the gaml resource at this path instead of being built in
        /// code.
        /// </summary>
        protected override MoneyStreamReadyForm CreateForm()
        {
            return GamlReader.LoadForm<MoneyStreamReadyForm>("FAManage/Report/MoneyStreamReady.gaml");
        }

        #region 操作变量

        //托盘业务现金流量分配回调
        private static MoneyStreamAllot.OnMoneyStreamAllotSuccess ccp;

        /// <summary>
        /// Custom add and remove accessors combine handlers into the static field ccp, so a
        /// subscription made through any instance is seen by all of them until it is removed.
        /// </summary>
        public static event MoneyStreamAllot.OnMoneyStreamAllotSuccess MoneyStreamAllotSuccess
        {
            add { ccp = (MoneyStreamAllot.OnMoneyStreamAllotSuccess)Delegate.Combine(ccp, value); }
            remove { ccp = (MoneyStreamAllot.OnMoneyStreamAllotSuccess)Delegate.Remove(ccp, value); }
        }

        //托盘业务现金流量分配回调
        private static MoneyStreamAllot.OnMoneyStreamAllotFaield ccq;

        /// <summary>
        /// Works like MoneyStreamAllotSuccess, but for the failure callback, stored in ccq.
        /// </summary>
        public static event MoneyStreamAllot.OnMoneyStreamAllotFaield MoneyStreamAllotFaield
        {
            add { ccq = (MoneyStreamAllot.OnMoneyStreamAllotFaield)Delegate.Combine(ccq, value); }
            remove { ccq = (MoneyStreamAllot.OnMoneyStreamAllotFaield)Delegate.Remove(ccq, value); }
        }
        #endregion
        #endregion
    }
}
