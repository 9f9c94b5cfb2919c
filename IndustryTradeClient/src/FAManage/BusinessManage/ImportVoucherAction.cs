/*
 * Drives a screen that lists bills from ImportVoucherServiceProxy, lets the user mark them with
 * group numbers, and imports each group into one accounting voucher. Loading runs Initialize, then
 * QueryCondLoadedDispose, then GetCurrentData, which fills MainGrid from ReadDlyData and re-marks
 * every row through AddSelectFlag; the query dialog, both filter checkboxes and refresh all rerun
 * GetCurrentData. A row's "selected" string is its group number, and its "status" is set to "1"
 * here once the row is imported. BtnInputClick needs CheckMerge to pass first, then calls
 * ExecMerge with mode 0 for a group's first row and mode 1 for the rest, passing tmpStrVCode from
 * call to call. PageParams is the shared state: the service reads it and the handlers rewrite it.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeClient.FAManage.Common;
using System.Windows;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;
using Carpa.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using CommonClient.Bills;
using CommonClient.CommonBox;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    /// <summary>
    /// Pairs ImportVoucherForm with ImportVoucherServiceProxy through FAManageAction; Form,
    /// Service, PageParams and ServerContext are inherited members used throughout.
    /// </summary>
    public class ImportVoucherAction : FAManageAction<ImportVoucherForm, ImportVoucherServiceProxy>
    {
        #region 变量

        /// <summary>
        /// Query-field snapshot rebuilt from PageParams by FromHash; GetVchTypeName and
        /// GetQueryParamStr read its queryFields to find the label of the chosen bill type.
        /// </summary>
        private TBasicParams basicParams = new TBasicParams();
        /// <summary>
        /// Selection commands passed to AddSelectFlag, each mapped to one SetSelectFlag call.
        /// </summary>
        private enum OperateType
        {
            AllSelect = 0,	//全选
            AllCancel = 1,	//全消
            Unite = 2,		//选中相同及累加合并引入
        }
        /// <summary>
        /// Last VchType that passed QueryCondLoadedDispose; when a later choice is refused,
        /// PageParams["VchType"] is set back to this value. It is still 0 during the first check in
        /// Initialize.
        /// </summary>
        private int originalVchtype = 0;
        
        #endregion

        #region 加载窗体时执行方法

        /// <summary>
        /// 初始化数据 
        /// </summary>
        public override void Initialize()
        {
            // Order matters: PageParams defaults and form labels must exist before
            // QueryCondLoadedDispose reads VchType and possibly loads rows.
            base.Initialize();
            InitPageParams();
            InitializationForm();

            this.Form.MainGrid.AllowRefreshGrid = true;

            // True only when the bill type may be imported, in which case the grid has already
            // been filled; the accepted type is then kept as the fallback for later refused
            // queries.
            if (QueryCondLoadedDispose(true))
            {
                originalVchtype = PageParams.GetValue<int>("VchType");
                this.basicParams.FromHash(PageParams);
                this.Form.lblCondition.Text = GetQueryParamStr();
            }
            else
            {                              
                // On refusal VchType has already been reset to originalVchtype (0 at this point),
                // so the label shows the current period from ServerContext instead of the query
                // dates.
                this.basicParams.FromHash(PageParams);                
                this.Form.lblCondition.Text = string.Format("期间：{0}--{1}",
                    DateTime.Parse(ServerContext["CurrPeriodToStartDate"].ToString()).ToString("yyyy.MM.dd"),
                    DateTime.Parse(ServerContext["CurrPeriodToEndDate"].ToString()).ToString("yyyy.MM.dd"));
            }
        }
        /// <summary>
        /// 初始化关键值
        /// </summary>
        private void InitPageParams()
        {
            // Fixed custom values read by the service. CMbtCustom02 is later driven by gcbBack and
            // CMbtCustom04 by chkFilterRed, so they start as if gcbBack were checked and
            // chkFilterRed unchecked.
            this.PageParams["CMbtCustom01"] = 'e';
            this.PageParams["CMbtCustom02"] = 1;
            this.PageParams["CMbtCustom03"] = "1";
            this.PageParams["CMbtCustom04"] = 0;

            // A missing, empty or blank VchType becomes 0. For 0 the condition label omits the
            // bill type and Unite numbers groups per vchtype run.
            if (string.IsNullOrEmpty((this.PageParams.GetValue<string>("VchType") ?? string.Empty).Trim()))
                this.PageParams["VchType"] = 0;
        }

        /// <summary>
        /// 加载报表打印数据
        /// </summary>
        /// <param name="e"></param>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            // Adds the bill type name and the query's begin and end dates as master fields of the
            // printed report.
            AddMasterField("单据类型", GetVchTypeName(), ref e);
            AddMasterField("开始日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("BeginDate")), ref e);
            AddMasterField("结束日期", DateUtils.DateToStr(PageParams.GetValue<DateTime>("EndDate")), ref e);
        }
        /// <summary>
        /// 获得单据名称
        /// </summary>
        /// <returns></returns>
        private string GetVchTypeName()
        {
            string vchTypeName = "全部单据";
            foreach (QueryFields fileds in basicParams.queryFields)
            {
                // The text of the last vchType field wins; with none, the default "all bills"
                // label stays.
                vchTypeName = fileds.baseType == BasicType.vchType ? fileds.text : vchTypeName;
            }

            return vchTypeName;
        }
        /// <summary>
        /// 获取查询条件的参数字符串
        /// </summary>
        /// <returns></returns>
        private string GetQueryParamStr()
        {
            string queryStr = string.Empty;
            foreach (QueryFields fileds in basicParams.queryFields)
            {
                // Adds a bill-type part only when a specific type is chosen; with several vchType
                // fields the last one wins.
                if (fileds.baseType == BasicType.vchType && AppUtils.ToInt32(PageParams["VchType"]) != 0)
                {
                    queryStr = string.Format("单据类型：{0}",
                        fileds.text);
                }
            }

            // The period comes from the query's BeginDate and EndDate, and the bill-type part,
            // possibly empty, is appended after three spaces.
            queryStr = string.Format("期间：{0}--{1}   {2}",
                    PageParams.GetValue<DateTime>("BeginDate").ToString("yyyy.MM.dd"),
                    PageParams.GetValue<DateTime>("EndDate").ToString("yyyy.MM.dd"),
                    queryStr);
            return queryStr;
        }

        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitializationForm()
        {
            // The label width follows the host content width less 100.
            this.Form.lblCondition.Width = Application.Current.Host.Content.ActualWidth - 100;
            this.Form.lblRecordCount.Text = "共0条";
            // The creation date defaults to the logon date from ServerContext.
            this.Form.lbdCreate.Value = ServerContext["LogOnDate"];
            this.Form.chkFilterRed.Text = "不显示红冲单据";
        }
        #endregion

        #region 引入凭证

        /// <summary>
        /// 凭证引入检查
        /// </summary>
        /// <returns></returns>
        private bool CheckMerge()
        {
            // Checks run in order and stop at the first failure with a message: date present, not
            // before inidate, inside PeriodToStartDate to PeriodToEndDate, and in a period not
            // below Service.GetPeriod().
            if (string.IsNullOrEmpty(this.Form.lbdCreate.Text.Trim()))
            {
                MessageBox.Show("请输入制单日期再进行引入操作。");
                return false;
            }

            DateTime vDatecreate = AppUtils.ToDateTime(this.Form.lbdCreate.Date);

            if (vDatecreate.Date < AppUtils.ToDateTime(ServerContext["inidate"]).Date)
            {
                MessageBox.Show(string.Format("制单日期：{0}在开账日期之前，不能引入。请重新设置。", vDatecreate.ToString("yyyy-MM-dd")));
                return false;
            }
            if (vDatecreate.Date < AppUtils.ToDateTime(ServerContext["PeriodToStartDate"]).Date ||
                vDatecreate.Date > AppUtils.ToDateTime(ServerContext["PeriodToEndDate"]).Date)
            {
                MessageBox.Show(string.Format("制单日期：{0}不在本会计年度内，不能引入。请重新设置。", vDatecreate.ToString("yyyy-MM-dd")));
                return false;
            }
            // Period number of the creation date, reused below when JxcAndCw is 0.
            int vPeriod = this.Service.DateToPeriod(vDatecreate.ToString("yyyy-MM-dd"));
            // A period lower than the one GetPeriod returns is reported as already closed.
            if (vPeriod < this.Service.GetPeriod())
            {
                MessageBox.Show(string.Format("制单日期：{0}所在的期间{1}已经结账，不能引入。请重新设置。",
                    vDatecreate.ToString("yyyy-MM-dd"), vPeriod));
                return false;
            }

            int vCount=0;
            // Each sentinel moves toward the bill dates from the far side, so after the loop
            // vMinDate holds the latest selected bill date and vMaxDate the earliest. Bills on the
            // 3rd and the 20th of a month leave vMinDate at the 20th and vMaxDate at the 3rd. Only
            // their periods are compared, so together they still span the selection.
            string vMinDate="1900-01-01";
            string vMaxDate="3800-12-31";
            for (int i = 0; i <= this.Form.MainGrid.RowCount - 1; i++)
            {
                if (this.Form.MainGrid.IsEmptyRow(i))
                    continue;

                IHashObject row = this.Form.MainGrid.GetRowData(i);
                string selected = row.GetValue<string>("selected").Trim();
                // Rows with a blank selected value are not part of the import.
                if (selected == string.Empty) continue;

                vCount++;

                DateTime vDateBill = AppUtils.ToDateTime(row.GetValue<string>("date").Trim());

                if (AppUtils.ToDateTime(vMinDate).Date < vDateBill.Date)
                    vMinDate = vDateBill.ToString("yyyy-MM-dd");

                if (AppUtils.ToDateTime(vMaxDate).Date > vDateBill.Date)
                    vMaxDate = vDateBill.ToString("yyyy-MM-dd");
            }

            // At least one marked row is required; the text for code 8039 comes from the service.
            if (vCount == 0)
            {
                MessageBox.Show(this.Service.GetMessage(8039));
                return false;
            }

            // All marked bills must fall in one period.
            if (this.Service.DateToPeriod(vMinDate) != this.Service.DateToPeriod(vMaxDate))
            {
                MessageBox.Show("所选择的单据不能跨期间引入，请检查单据。");
                return false;
            }

            // When JxcAndCw is 0, the bills' period must also equal the creation date's period;
            // otherwise only the checks above apply.
            if(int.Parse(ServerContext["JxcAndCw"].ToString())==0)
            {
                if(this.Service.DateToPeriod(vMinDate) != vPeriod ||
                  this.Service.DateToPeriod(vMaxDate) != vPeriod )
                {
                    MessageBox.Show("制单日期应与单据日期在同一期间。");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 转换错误信息
        /// </summary>
        /// <param name="resultNo"></param>
        /// <param name="rowIndex">发生错误的行索引,默认是第一行；如果错误是因为累计合并导致，应为发生错误的行索引+1</param>
        /// <returns></returns>
        private string ConvertErrorMessage(int resultNo, int rowIndex = 0)
        {
            // Codes may arrive negative from BtnInputClick, so the sign is dropped before
            // matching; for example, -8138 selects the already-imported text.
            resultNo = Math.Abs(resultNo);
            
            string msg = string.Empty;
            // The bill number shown in every message is read from the row at rowIndex, which
            // BtnInputClick passes as the failing row.
            string vNumber = ((DataGrid)this.Form.MainGrid).GetRowData(rowIndex).GetValue<string>("number").Trim();
            switch (resultNo)
            {
                case 1:
                    msg = string.Format("单据【{0}】引入凭证时发生错误，本张单据引入失败。",vNumber);
                    break;
                case 8098:
                    msg = string.Format("单据【{0}】在累加合并引入时，导致凭证无分录。\n请重新选择单据再合并引入。",vNumber);
                    break;
                case 8099:
                    msg = string.Format("单据【{0}】在合并引入时，导致凭证金额数据超过凭证所能显示的最大值。\n请重新设置引入条件。",vNumber);
                    break;
                case 8138:
                    msg = string.Format("单据【{0}】已经引入至凭证，不能再次引入。",vNumber);
                    break;
                // Codes without their own text fall back to the service's message for that code.
                default:
                    msg = string.Format("单据【{0}】引入凭证时发生错误：\n{1}", vNumber, this.Service.GetMessage(resultNo));
                    break;
            }

            return msg;
        }

        /// <summary>
        /// 设置当前记录的选中状态位
        /// </summary>
        /// <param name="rowIndex"></param>
        private void SetCurrentNoState(int rowIndex, string strState)
        {
            // A blank group key would match every unmarked row, so nothing is done.
            if (strState.Trim() == string.Empty)
                return;
            IHashObject row = null;
            // Walks backward from rowIndex down to index 1 and clears status on every row whose
            // selected value equals the group key.
            for (int i = rowIndex; i >= 1; i--)
            {
                row = this.Form.MainGrid.GetRowData(i);
                if (row.GetValue<string>("selected").Trim() == strState.Trim())
                {
                    row["status"] = string.Empty;
                    this.Form.MainGrid.ModifyRowData(i, row, true);
                }
            }
        }

        #endregion

        #region 取得预览数据方法

        /// <summary>
        /// 获取当前数据
        /// </summary> 
        private void GetCurrentData()
        {
            //清除grid数据
            Form.MainGrid.Clear();
            // The service receives the whole PageParams, including VchType and the CMbtCustom
            // values, and returns the rows under "dataTable" plus a "returnValue" code.
            IHashObject result = Service.ReadDlyData(PageParams);
            System.Collections.IList dataTable = (System.Collections.IList)result["dataTable"];
            // MaxRowCount is set to the returned row count before binding.
            Form.MainGrid.MaxRowCount = dataTable.Count;
            Form.MainGrid.DataSource = dataTable;

            //处理返回值
            int returnValue = AppUtils.ToInt32(result["returnValue"]);
            // Negative codes are shown with the service text for their absolute value, except
            // -2106, which is skipped; the returned rows stay bound either way.
            if (returnValue < 0 && returnValue != -2106)
                MessageBox.Show(string.Format("错误代码 ({0})：{1}。", returnValue, this.Service.GetMessage(Math.Abs(returnValue))));

            Form.lblRecordCount.Text = string.Format("共{0}条", dataTable.Count);

            // Each reload marks every row again with its own group number, so earlier manual or
            // merged marks are lost.
            this.AddSelectFlag(OperateType.AllSelect);
        }

        /// <summary>
        /// 设置选择标志位
        /// </summary>
        /// <param name="flagValue"></param>
        private void SetSelectFlag(string flagValue, bool IsAllSelect = false)
        {
            // vVchTypeTmp remembers the vchtype of the previous counted row and vStautsFlag the
            // current group number; both are used only in the Unite branch.
            int vVchTypeValue = 0, vVchTypeTmp = 0, vStautsFlag = 0;
            string vVchTypeValueStr;

            for (int i = 0; i <= this.Form.MainGrid.RowCount - 1; i++)
            {
                if (this.Form.MainGrid.IsEmptyRow(i))
                    continue;

                IHashObject row = this.Form.MainGrid.GetRowData(i);

                vVchTypeValueStr = row.GetValue<string>("vchtype").Trim();
                vVchTypeValue = AppUtils.ToInt32(vVchTypeValueStr);

                // Unite over all bill types: a row gets a new group number whenever its vchtype
                // differs from the previous counted row's, so neighbouring rows of one type share
                // a voucher. For example, vchtypes 11, 11, 34, 11 give selected values 1, 1, 2, 3.
                if (!string.IsNullOrEmpty(flagValue) && !IsAllSelect &&
                    AppUtils.ToInt32(PageParams["VchType"]) == 0)
                {
                    // Rows without a positive vchtype keep their existing mark and do not end a
                    // run.
                    if (vVchTypeValue <= 0)
                        continue;

                    if (vVchTypeValue != vVchTypeTmp)
                    {
                        vStautsFlag++;
                        vVchTypeTmp = vVchTypeValue;
                    }

                    row["selected"] = vStautsFlag.ToString();

                    this.Form.MainGrid.ModifyRowData(i, row, true);

                }
                else
                {
                    // The other modes touch only rows whose vchtype is neither "0" nor empty.
                    // AllSelect gives each row its own number (row index plus one), AllCancel
                    // writes the empty string, and Unite with one bill type writes "1" everywhere,
                    // putting every row in one group.
                    if (vVchTypeValueStr != "0" && vVchTypeValueStr != string.Empty)
                    {
                        if (IsAllSelect)
                            flagValue = Convert.ToString(i + 1);

                        row["selected"] = flagValue;

                        this.Form.MainGrid.ModifyRowData(i, row, true);
                    }
                }
            }
        }

        /// <summary>
        /// 添加选择标志位
        /// </summary>
        private void AddSelectFlag(OperateType operateType)
        {
            // The return-bill checkbox is offered only for VchType 34 and 11, with a label chosen
            // by type; this runs even when the grid is empty.
            switch (this.PageParams.GetValue<int>("VchType"))
            {
                case 34:
                    this.Form.gcbBack.Text = "包含采购退货单";   //采购入库单
                    this.Form.gcbBack.IsVisible = true;
                    break;
                case 11:
                    this.Form.gcbBack.Text = "包含销售退货单";   //销售出库单
                    this.Form.gcbBack.IsVisible = true;
                    break;
                default:
                    this.Form.gcbBack.IsVisible = false;
                    break;
            }

            // With no rows there is nothing to mark.
            if (this.Form.MainGrid.RowCount <= 0)
                return;

            // Focus moves to the date column and then to selected, each only if that column
            // exists.
            var column = this.Form.MainGrid.FindColumn("date");
            if (column != null)
                this.Form.MainGrid.FocusSelectedRowColumn("date");

            column = this.Form.MainGrid.FindColumn("selected");
            if (column != null)
                this.Form.MainGrid.FocusSelectedRowColumn("selected");
            
            switch (operateType)
            {
                case OperateType.AllSelect:		// 全选
                    SetSelectFlag(string.Empty, true);
                    break;
                case OperateType.AllCancel:		// 全消
                    SetSelectFlag(string.Empty, false);
                    break;
                case OperateType.Unite:		    // 合并引入
                    SetSelectFlag("1", false);
                    break;
            }
        }

        /// <summary>
        /// 引入
        /// </summary>
        internal void BtnInputClick(object sender, EventArgs e)

        {
            // Nothing happens on an empty grid.
            if (this.Form.MainGrid.RowCount <= 0)
                return;

            // Focus goes to the creation-date box before CheckMerge reads its value.
            this.Form.lbdCreate.Focus();

            if (!CheckMerge())
                return;

            // All importing happens inside the confirmation callback, and only when the user
            // answers yes.
            MessageBox.Confirm("您确定要将作了标记的单据引入至凭证吗？",
            delegate(bool Ok)
            {
                if (Ok)
                {
                    // FImportVoucherVchcode keeps the first positive voucher code for the view
                    // prompt at the end. tmpStrVCode starts at "0" and is passed into, then
                    // replaced after, every ExecMerge call.
                    int FImportVoucherVchcode = 0;
                    int returnVal;
                    string tmpStrVCode = "0";
                    string stmpCurr;

                    DateTime vCreateDate = AppUtils.ToDateTime(this.Form.lbdCreate.Date);
                    MessageBoxShowClosedHandler closed = null;
                    for (int i = 0; i <= this.Form.MainGrid.RowCount - 1; i++)
                    {
                        var rowTmp = ((DataGrid)this.Form.MainGrid).GetRowData(i);
                        stmpCurr = rowTmp.GetValue<string>("selected").Trim();
                        int vOldVchTypeValue = AppUtils.ToInt32(rowTmp["vchtype"]);
                        // A row starts a group only if it is marked and not yet imported; rows
                        // already merged into an earlier group carry status "1" and are skipped
                        // here.
                        if (stmpCurr != string.Empty && rowTmp.GetValue<string>("status").Trim() == string.Empty)
                        {
                            // Mode 0 is passed for a group's first bill and mode 1 for later bills
                            // merged into it.
                            IHashObject msg =
                                this.Service.ExecMerge(0,
                                                        rowTmp.GetValue<string>("modeno").Trim(),
                                                        rowTmp.GetValue<string>("vchcode").Trim(),
                                                        rowTmp.GetValue<string>("vchtype").Trim(),
                                                       vCreateDate.ToString("yyyy-MM-dd").Trim(),
                                                       tmpStrVCode
                                    );
                            returnVal = msg.GetValue<int>("returnValue");
                            tmpStrVCode = msg.GetValue<string>("tmpStrVCode");
                            //error
                            if (returnVal != 0)
                            {
                                // On failure the whole loop stops. The message names the failing
                                // row; when it is closed, that group's status is cleared and the
                                // data reloaded, while groups imported before it stay imported.
                                string msgTip = ConvertErrorMessage(returnVal, i);
                                closed += delegate { SetCurrentNoState(i, stmpCurr); GetCurrentData(); };
                                MessageBox.Show(msgTip, closed);
                                return;
                            }

                            // Marked as imported so the outer loop will not start a group with it
                            // again.
                            rowTmp["status"] = "1";
                            ((DataGrid)this.Form.MainGrid).ModifyRowData(i, rowTmp, true);

                            if (FImportVoucherVchcode <= 0)
                                FImportVoucherVchcode = AppUtils.ToInt32(tmpStrVCode);

                            MessageBoxShowClosedHandler cloeds = null;
                            // Scans forward for rows carrying the same group value and merges them
                            // into the voucher just started.
                            for (int iRow = i + 1; iRow <= this.Form.MainGrid.RowCount - 1; iRow++)
                            {
                                var iRowTmp = ((DataGrid)this.Form.MainGrid).GetRowData(iRow);
                                // With all bill types shown, Unite groups never cross a vchtype
                                // change, so the scan stops at the first row whose vchtype differs
                                // from the lead row's.
                                if (AppUtils.ToInt32(PageParams["VchType"]) == 0 &&
                                    vOldVchTypeValue != AppUtils.ToInt32(iRowTmp["vchtype"]))
                                    break;

                                if (iRowTmp.GetValue<string>("selected").Trim() == stmpCurr)
                                {
                                    msg = this.Service.ExecMerge(1,
                                                                 iRowTmp.GetValue<string>("modeno").Trim(),
                                                                 iRowTmp.GetValue<string>("vchcode").Trim(),
                                                                 iRowTmp.GetValue<string>("vchtype").Trim(),
                                                                 vCreateDate.ToString("yyyy-MM-dd").Trim(),
                                                                 tmpStrVCode
                                                                 );
                                    returnVal = msg.GetValue<int>("returnValue");
                                    tmpStrVCode = msg.GetValue<string>("tmpStrVCode");
                                    //error
                                    if (returnVal != 0)
                                    {
                                        // A failed merge undoes the lead row's status before
                                        // reporting; on close, the group's status is cleared
                                        // backward from the failing row and the grid reloaded
                                        // through RefreshGridData.
                                        rowTmp["status"] = string.Empty;
                                        ((DataGrid)this.Form.MainGrid).ModifyRowData(i, rowTmp, true);
                                        string msgTipTmp = ConvertErrorMessage(returnVal, iRow);
                                        cloeds += delegate { SetCurrentNoState(iRow, stmpCurr); this.RefreshGridData(); };
                                        MessageBox.Show(msgTipTmp, cloeds);
                                        return;
                                    }

                                    iRowTmp["status"] = "1";
                                    ((DataGrid)this.Form.MainGrid).ModifyRowData(iRow, iRowTmp, true);
                                }
                            }
                        }
                    }

                    // A positive code means a voucher was produced and the user may open it; in
                    // both branches the grid is reloaded afterward.
                    if (FImportVoucherVchcode > 0)
                    { 
                        string msgs = "凭证引入成功，是否查看？";
                        // LoadVoucher gets RefreshGridData as its callback, so the grid reloads
                        // after the voucher view closes.
                        MessageCommonBox.ConfirmYesNo(msgs, delegate(bool ret) { if (ret) { CommonFunc.LoadVoucher(FImportVoucherVchcode, true, false, true, (d, _) => RefreshGridData()); } else RefreshGridData(); });
                    }
                    else
                    {
                        string msg = "已标志的凭证引入成功。";
                        MessageBox.Show(msg,
                                        delegate { RefreshGridData(); }
                            );
                    }
                }
            }

            );
        }

        #region 工具栏按钮是否有效
        /// <summary>
        /// 设置工具栏按钮使用状态
        /// </summary>
        /// <param name="isEnable"></param>
        private void SetIsEnableOfToolButton(bool isEnable)
        {
            // The other four buttons copy gbtnAllSelect's state, so all five end up equal to
            // isEnable.
            this.Form.gbtnAllSelect.IsEnabled = isEnable;
            this.Form.gbtnAllCancel.IsEnabled = this.Form.gbtnAllSelect.IsEnabled;
            this.Form.gbtnUnite.IsEnabled = this.Form.gbtnAllSelect.IsEnabled;
            this.Form.gbtnInput.IsEnabled = this.Form.gbtnAllSelect.IsEnabled;
            this.Form.gbtnBill.IsEnabled = this.Form.gbtnAllSelect.IsEnabled;
        }

        /// <summary>
        /// 设置界面控件是否有效
        /// </summary>
        /// <param name="isEnable"></param>
        private void ControlButton(bool isEnable)
        {
            this.SetIsEnableOfToolButton(isEnable);
            // Also covers the red-reversal filter, which the tool-button helper leaves alone.
            this.Form.chkFilterRed.IsEnabled = isEnable;
        }

        #endregion

        /// <summary>
        /// 查询条件加载时的科目显示处理
        /// </summary>
        /// <param name="isFirst"></param>
        /// <returns></returns>
        private bool QueryCondLoadedDispose(bool isFirst)
        {
            // Only null or empty values are replaced here; unlike InitPageParams, whitespace is
            // not trimmed.
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("VchType")))
                PageParams["VchType"] = 0;

            int vVchType = AppUtils.ToInt32(PageParams["VchType"]);
            // Values above 10000 are reduced by integer division, so 110003 becomes 11; values up
            // to 10000 are used as they are.
            int vVchTypeNo = vVchType > 10000 ? vVchType / 10000 : vVchType; //去除收发模式值

            // Refused types show a message chosen by type. Controls are disabled only on the first
            // load, VchType reverts to originalVchtype and the grid is left unchanged.
            if (vVchTypeNo == 9 ||
                vVchTypeNo == 25 ||
                vVchTypeNo == 16 ||
                vVchTypeNo == 21 ||
                vVchTypeNo == 30 ||
                vVchTypeNo == 50 ||
                vVchTypeNo == 142 ||
                vVchTypeNo == 143 ||
                vVchTypeNo == 146 ||
                vVchTypeNo == 147)
            {
                if (vVchTypeNo == 50 ||
                    vVchTypeNo == 142 ||
                    vVchTypeNo == 146 ||
                    vVchTypeNo == 147 ||
                    vVchTypeNo == 143)
                    MessageBox.Show(string.Format("{0}不生成凭证，不能引入。", GlobalStaticParams.GetBillName(vVchType)));
                else if (vVchTypeNo == 21)
                    MessageBox.Show(string.Format("{0}不能引入凭证。", GlobalStaticParams.GetBillName(vVchType)));
                else
                    MessageBox.Show("该单据的凭证由月末处理时生成，不能在此引入。");
                    
                if (isFirst)
                    ControlButton(false);

                PageParams["VchType"] = originalVchtype;
                return false;
            }

            // A second refused list with the same handling; its last test passes the unreduced
            // vVchType to ExtendFuc.In rather than vVchTypeNo.
            if (vVchTypeNo == 151 ||
                vVchTypeNo == 150 ||
                vVchTypeNo == 48 ||
                vVchTypeNo == 46 ||
                vVchTypeNo == 47 ||
                vVchTypeNo == 201 ||
                vVchTypeNo == 202 ||
                vVchTypeNo == 203 ||
                vVchTypeNo == 204 ||
                ExtendFuc.In(vVchType, 2291))
            {
                if (vVchTypeNo == 151 ||
                    vVchTypeNo == 150)
                    MessageBox.Show("订单不生成凭证，不能引入。");
                else
                    MessageBox.Show(string.Format("{0}不生成凭证，不能引入。",
                                           GlobalStaticParams.GetBillName(vVchType)));

                if (isFirst)
                    ControlButton(false);

                PageParams["VchType"] = originalVchtype;
                return false;
            }

            // Accepted types re-enable controls and reload data, then keep the tool buttons
            // enabled only when rows came back.
            ControlButton(true);
            this.GetCurrentData();
            this.SetIsEnableOfToolButton(this.Form.MainGrid.RowCount > 0);
            return true;
        }

        /// <summary>
        /// Returns one more than the largest numeric selected value, skipping empty marks, so a new
        /// mark never joins an existing group. Marks 1, 3 and blank give 4; no marks give 1.
        /// </summary>
        private int GetMaxStatus()
        {
            int maxstatus = 0;
            string selected;
            IHashObject rowdata;
            for (int i = 0; i <= this.Form.MainGrid.RowCount - 1; i++)
            {
                rowdata = this.Form.MainGrid.GetRowData(i);
                selected = rowdata.GetValue<string>("selected");
                if (selected == string.Empty) continue;
                if (maxstatus < AppUtils.ToInt32(selected))
                    maxstatus = AppUtils.ToInt32(selected);
            }

            return (maxstatus + 1);
        }

        #region 组织数据预览
        //验证组织数据预览是否可以执行
        private void ViewBill(DataGrid dataGrid)
        {
            // Opens the source bill of the selected row. It returns without action when no row is
            // selected, either key is missing, or originvchcode or vchtype is not positive.
            IHashObject currentRowData = dataGrid.SelectedRowData;
            if (currentRowData == null)
                return;

            if (!currentRowData.ContainsKey("originvchcode") ||
                !currentRowData.ContainsKey("vchtype"))
                return;
            
            int iVchCode=AppUtils.ToInt32(currentRowData.GetValue<int>("originvchcode"));
            int iVchType=AppUtils.ToInt32(currentRowData.GetValue<int>("vchtype"));

            if (iVchCode <= 0 || iVchType <= 0)
                return;

            ClientCommonLibrary.Common.FunParams vParam = new FunParams();
            vParam.vchcode = iVchCode;
            vParam.vchtype = iVchType;

            BillInterFace billInterface = new BillInterFace();
            billInterface.AllLoadBill(vParam);
        }
        #endregion

        private Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Builds the dialog condition from the current basicParams.
            return queryCondition.ImportVoucherCondition();
        }

        /// <summary>
        /// 查询条件之前处理的方法
        /// </summary>
        /// <returns></returns>
        private bool BeforeQueryConditonClick()
        {
            bool rtnCkeck = true;

            if (PageParams != null)
            {
                // ETypeId or DTypeId equal to "99999" blocks opening the dialog, with the messages
                // shown for each case.
                if (PageParams.GetValue<string>("ETypeId") == "99999")
                {
                    MessageBox.Show("在查询条件为\"其他职员\"情况下，不能在查询条件界面中选择\"其他职员\"，请从菜单中进入该模块，再改变查询条件。");
                    rtnCkeck = false;
                }
                else if (PageParams.GetValue<string>("DTypeId") == "99999")
                {
                    MessageBox.Show("在查询条件为\"其他部门\"情况下，不能在查询条件界面中选择\"其他部门\"，请从菜单中进入该模块，再改变查询条件。");
                    rtnCkeck = false;
                }
            }

            return rtnCkeck;
        }

        /// <summary>
        /// 查询条件成功返回下一步要做的事件
        /// </summary>
        private void SetBasicParams()
        {
            // Defaults a blank VchType to 0, then rebuilds basicParams from a clone of PageParams.
            if (string.IsNullOrEmpty(PageParams.GetValue<string>("VchType").Trim()))
                PageParams["VchType"] = 0;

            var Hashtable = PageParams.Clone();

            this.basicParams.FromHash(Hashtable);
        }
        
        /// <summary>
        /// 查询条件返回prpm
        /// </summary>
        private void AfterQueryConditonClick()
        {
            //更新窗体上条件文本
            if (this.QueryCondLoadedDispose(false))
            {
                // Only an accepted type becomes the new fallback. After a refusal, VchType has
                // already been restored, so basicParams is rebuilt from it and the label stays as
                // it was.
                originalVchtype = this.PageParams.GetValue<int>("VchType");
                this.SetBasicParams();
                this.Form.lblCondition.Text = this.GetQueryParamStr();
            }
            else
                this.SetBasicParams();
                
        }
        #endregion

        #region Page中控件响应代码
        internal void BtnHelpClick(object sender, EventArgs e)
        {
            // Opens this module's help topic.
            AppUtils.ExecHelp("账务处理/凭证引入", false);
        }

        internal void BtnViewBillClick(object sender, EventArgs e)
        {
            ViewBill(this.Form.MainGrid);
        }

        internal void BtnQueryConditonClick(object sender, EventArgs e)
        {
            if (!BeforeQueryConditonClick())
                return;

            // The dialog starts from basicParams, so it reflects the last rebuilt parameters.
            var queryCondition = GetQueryCondition(new ReportQueryCondition(this.basicParams));

            var queryForm = new BaseQueryFormAction(queryCondition);
            queryForm.Form.ShowModal();

            queryForm.Form.Ok += delegate(object sender1, System.ComponentModel.CancelEventArgs e1)
            {
                // Every key the dialog returns overwrites this page's PageParams before the new
                // type is checked and data reloaded.
                foreach (var key in queryForm.Form.PageParams.Keys)
                {
                    PageParams[key] = queryForm.Form.PageParams[key];
                }

                AfterQueryConditonClick();
            };
        }

        internal void gcbBackClick(object sender, EventArgs e)
        {
            // The checkbox state goes into CMbtCustom02 and the list is fetched again, which also
            // marks every row afresh.
            this.PageParams["CMbtCustom02"] = this.Form.gcbBack.IsChecked ? 1 : 0;
            this.GetCurrentData();

            this.SetIsEnableOfToolButton(this.Form.MainGrid.RowCount > 0);
        }

        internal void BtnAllSelectClick(object sender, EventArgs e)
        {
            this.AddSelectFlag(OperateType.AllSelect);
        }

        internal void BtnCloseClick(object sender, EventArgs e)
        {
            this.Form.Close();
        }

        internal void BtnAllCancelClick(object sender, EventArgs e)
        {
            this.AddSelectFlag(OperateType.AllCancel);
        }

        internal void BtnUniteClick(object sender, EventArgs e)
        {
            this.AddSelectFlag(OperateType.Unite);
        }

        internal void MainGridDblClick(object sender, EventArgs e)
        {
            if (this.Form.MainGrid.RowCount <= 0)
                return;
            IHashObject rowdata = this.Form.MainGrid.SelectedRowData;
            if (rowdata == null) return;
            // Double-clicking an unmarked row gives it a fresh group number from GetMaxStatus;
            // rows that are already marked keep their value.
            if (rowdata.GetValue<string>("selected") == string.Empty)
            {
                rowdata["selected"] = Convert.ToString(this.GetMaxStatus());
                this.Form.MainGrid.ModifyRowData(this.Form.MainGrid.SelectedRowIndex, rowdata, true);
            }
        }

        internal void chkFilterRedClick(object sender, EventArgs e)
        {
            //设置保存
            this.PageParams["CMbtCustom04"] = this.Form.chkFilterRed.IsChecked ? 1 : 0;
            // Reloads with the new CMbtCustom04 filter; the tool buttons follow whether any rows
            // remain.
            this.GetCurrentData();

            this.SetIsEnableOfToolButton(this.Form.MainGrid.RowCount > 0);
        }

        internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Only the total column is coloured: red when the row's redword is "T" in either case.
            if (e.Column.DataField == "total")
            {
                HashObject rowValue = e.RowData as HashObject;
                if (rowValue == null)
                    return;

                if (rowValue.GetValue<string>("redword") == null)
                    return;

                if (rowValue.GetValue<string>("redword").ToUpper() == "T")
                    e.TextColor = "red";
            }
        }

        internal override void DoGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Columns with ReplaceText, empty cells and rows without redword keep the default
            // text.
            if (!string.IsNullOrEmpty(e.Column.ReplaceText))
                return;

            if (e.Text == string.Empty)
                return;

            HashObject rowValue = e.RowData as HashObject;
            if (rowValue == null)
                return;

            if (rowValue.GetValue<string>("redword") == null)
                return;

            // For number columns on rows whose redword is "T", the absolute value is formatted
            // instead, so the amount shows without its sign; OnCellRendering also colours the
            // total red.
            if (e.Column is XWNumberColumn)
            {
                XWNumberColumn column = e.Column as XWNumberColumn;
                if (rowValue.GetValue<string>("redword").ToUpper() == "T")
                {
                    e.Text = NumberUtils.Format(
                        Math.Abs(rowValue.GetValue<double>(e.Column.DataField, 0)).ToString(),
                        2, 2, true, true
                        );
                }
            }
        }
        internal void BtnRefresh(object sender, EventArgs e)
        {
            //刷新调入的数据
            RefreshGridData();
        }

        private void RefreshGridData()
        {
            int vVchTypeOld = AppUtils.ToInt32(PageParams["VchType"]);
            //设置保存
            this.PageParams["CMbtCustom04"] = this.Form.chkFilterRed.IsChecked ? 1 : 0;
            this.ControlButton(true);
            this.GetCurrentData();
            this.SetIsEnableOfToolButton(this.Form.MainGrid.RowCount > 0);
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Hands the given form to the base action.
        /// </summary>
        public ImportVoucherAction(ImportVoucherForm form) : base(form)
        {
        }

        public ImportVoucherAction()
        {
        }

        #endregion

        #region 创建Form方法

        protected override ImportVoucherForm CreateForm()
        {
            // Builds the form from the ImportVoucher.gaml layout.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<ImportVoucherForm>("FAManage/BusinessManage/ImportVoucher.gaml");
        }

        #endregion

    }
}
