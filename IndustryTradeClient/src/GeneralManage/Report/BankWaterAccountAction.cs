/*
 * Drives a cash or bank journal report page. It shows the account name and previous-day balance in
 * a label, sets edit-button visibility from permissions, and opens add, modify, delete, query and
 * voucher dialogs for the selected grid row. The query hash queryParams is shared state: its Type
 * value (0 or 1, with values above 10 reduced by 10 in the row handlers) picks the cash or bank id
 * column, and BanKOrNot picks report names and help topics. After a dialog finishes, the add,
 * modify and voucher handlers reload the grid with queryParams and reselect the row whose daily id
 * was captured beforehand. The balance text, fetched asynchronously, is kept in a field and reused
 * as print master data.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using IndustryTradeServer.GeneralManage.Report.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.GeneralManage.Report
{
    /// <summary>
    /// 流水账页面视图逻辑类，用于处理页面控件的操作。
    /// [使用说明：请勿修改类名和方法名。如果修改了本类方法名，请一起修改reportactions.config文件]
    /// </summary>
    public class BankWaterAccountAction : RPBasaReportAction<BankWaterAccountForm,BankWaterAccountServiceProxy>, IPrintSetReportName
    {
        /// <summary>
        /// Read from the IsInit query value in Initialize, false when absent, and passed on to the
        /// modify page.
        /// </summary>
        private bool isInit=false;
        /// <summary>
        /// 初始化视图控制类BankWaterAccountAction的新实例。
        /// </summary>
        /// <param name="form">页面视图对象。</param>
        public BankWaterAccountAction(BankWaterAccountForm form) : base(form) { }

        public BankWaterAccountAction() { }

        protected override BankWaterAccountForm CreateForm()
        {
            // Loads the page layout from the gaml resource at this relative path, typed as
            // BankWaterAccountForm.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<BankWaterAccountForm>("GeneralManage/Report/BankWaterAccount.gaml");
        }
        /// <summary>
        /// Holds the label text as it stands after the balance is appended; it is set only inside
        /// the balance callbacks.
        /// </summary>
        protected string lblCondText;
        /// <summary>
        /// Previous-day balance formatted with two decimals; it stays null until a GetRPBalance
        /// callback has run, so printing before that, or for a Type other than 0 or 1, puts no
        /// balance value in the master data.
        /// </summary>
        private string balance;
        public override void Initialize()
        {
            base.Initialize();
            // The label is set synchronously first; the balance part is appended later by the
            // service callback, so the visible text grows once the reply arrives.
            Form.lblCondition.Text = string.Format("科目名称：{0}", queryParams.GetValue<string>("afullname"));

            int type = queryParams.GetValue<int>("Type");
            isInit=queryParams.GetValue<bool>("IsInit",false);
            // This check uses the raw Type, so the balance request is made only when Type is
            // exactly 0 or 1.
            if ((type == 1) || (type == 0))
            {
                Service.GetRPBalance(queryParams, delegate(double result)
                {
                    Form.lblCondition.Text += String.Format("  上日余额：{0}", result.ToString("#0.00"));
                    // Example: a result of 1234.5 gives "1234.50"; the same string goes into the
                    // label and into the field used for printing.
                    balance = result.ToString("#0.00");
                    lblCondText =Form.lblCondition.Text ;
                });
            }
            // Button visibility follows the modify and delete detail powers; the click handlers
            // check the same powers again.
            Form.btnModify.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Modify];
            Form.btnDelete.IsVisible = this.powerDetail.Detail[FuncDetailPowers.Delete];
        }

        /// <summary>
        /// Four names come from two flags: IsUsingCarpaReport picks between the two naming sets,
        /// and BanKOrNot picks the bank or cash name within each.
        /// </summary>
        public void SetReportName(CMReportAction action)
        {
            if (action.IsUsingCarpaReport)
                action.CMReportName = queryParams.GetValue<bool>("BanKOrNot")?"银行存款流水账":"现金流水账";
            else
            {
                action.CMReportName = queryParams.GetValue<bool>("BanKOrNot") ? "出纳银行流水账" : "出纳现金流水账";
            }
        }

        /// <summary>
        /// Rebuilds the label from scratch instead of appending, so repeated refreshes after
        /// dialogs do not stack balances; it repeats Initialize's label logic and refetches the
        /// balance with the current queryParams.
        /// </summary>
        protected void RefreshLblCondition()
        {
            Form.lblCondition.Text = string.Format("科目名称：{0}", queryParams.GetValue<string>("afullname"));
            if ((queryParams.GetValue<int>("Type") == 0) || (queryParams.GetValue<int>("Type") == 1))
            {
                Service.GetRPBalance(queryParams, delegate(double result)
                {
                    Form.lblCondition.Text += String.Format("  上日余额：{0}", result.ToString("#0.00"));
                    balance = result.ToString("#0.00");
                    lblCondText =Form.lblCondition.Text ;
                });
            }
        }

        /// <summary>
        /// Adds account name and previous-day balance as print master fields, each both to
        /// MasterFields and to MasterData under the same name, then drops the end date field.
        /// </summary>
        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
            MasterFieldData mfd = new MasterFieldData();

            mfd.name = "科目名称";
            mfd.dataField = mfd.name;
            mfd.value = queryParams.GetValue<string>("afullname");
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            mfd = new MasterFieldData();
            mfd.name = "上日余额";
            mfd.dataField = mfd.name;
            mfd.value = balance;
            e.MasterFields.Add(mfd);
            e.MasterData.Add(mfd.name, mfd.value);

            // Only the first field named as the end date is removed, and the loop breaks at once
            // instead of continuing to enumerate a collection it has just changed.
            foreach (MasterFieldData md in e.MasterFields)
            {
                if (md.name == "结束日期")
                {
                    e.MasterFields.Remove(md);
                    break;
                }
            }
        }
        #region 事件处理

        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Each editing handler starts with this check, which reports the message when the
            // current account set is not a formal one.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            BankWaterAccountAddAction bankWaterAccountAdd = new BankWaterAccountAddAction();
            bankWaterAccountAdd.PageParams = queryParams.Clone();

            int type = queryParams.GetValue<int>("Type");
            // Values above 10 are reduced by 10, e.g. Type 11 becomes 1 and selects the bank id
            // column below.
            if (type > 10)//有借贷方发生额
                type -= 10;
            //标记哪行定位
            string keyField=string.Empty;
            string dailyId=string.Empty;
            // With no selected row, dailyId stays empty; any other type leaves keyField empty, so
            // LocateRow later returns -1 and no row is reselected.
            IHashObject rowData=this.Form.grid.SelectedRowData;
            if (type == 0)
            {
                keyField = "cashdailyacntid";
                dailyId = rowData==null?string.Empty:rowData.GetValue<string>(keyField);
            }
            else if (type == 1) {
                keyField = "bankdailyacntid";
                dailyId =rowData==null?string.Empty : rowData.GetValue<string>(keyField);
            }

            //检查能否新增出纳期初数
            Service.MonthCheck(result=> {
                // The add dialog is opened only from the MonthCheck callback; a result of "0"
                // triggers the message about setting the cashier start month.
                UIUtils.CheckError(result.Equals("0"), "请先设置出纳启用月份。");
                bankWaterAccountAdd.Form.ShowModal();
                // On close, the grid reloads with queryParams, the row whose id was captured
                // before the dialog opened is reselected once the page data arrives, and the label
                // and balance are rebuilt.
                bankWaterAccountAdd.Form.Closed += (sender1, e1) =>
                {
                    grid.Pager.Refresh(queryParams, () =>
                    {
                        int index = LocateRow(keyField, dailyId);
                        if (index >= 0)
                            Form.grid.SelectedRowIndex = index;
                    });

                    RefreshLblCondition();
                };
            });
           
        }

        /// <summary>
        /// Linear search over the loaded rows for the first whose field, read as a string, equals
        /// value. Returns -1 for an empty field name, an empty data source or no match; e.g.
        /// searching bankdailyacntid for "57" when the fourth row holds 57 returns 3.
        /// </summary>
        private int LocateRow(string fieldName, string value)
        {
            int index = -1;
            if (string.IsNullOrEmpty(fieldName))
                return index;

            if (grid.DataSource.Count == 0)
                return index;
            for (int i = 0; i < grid.RowCount; i++)
            {
                IHashObject rowData = grid.GetRowData(i);
                // Rows without data are skipped, and rows lacking the key are ignored instead of
                // compared.
                if (rowData == null)
                    continue;
                if (rowData.ContainsKey(fieldName) && rowData.GetValue<string>(fieldName) == value)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        internal void BtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;

            // A fresh hash carries only the fields the update check needs, so the grid's own row
            // data is not changed.
            IHashObject rowData = new HashObject();
            // Rows with no serial number are not editable, and the click does nothing for them.
            if (Form.grid.SelectedRowData.GetValue<string>("serialno") == null || Form.grid.SelectedRowData.GetValue<string>("serialno") == "")
                return;
            UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Modify], "你没有修改权限,不能进行修改操作。");
            int type = queryParams.GetValue<int>("Type");
            if (type > 10)//有借贷方发生额
                type -= 10;
            rowData["ischeck"] = Form.grid.SelectedRowData.GetValue<string>("ischeck");
            rowData["Type"] = type;
            rowData["keepacntdate"] = Form.grid.SelectedRowData.GetValue<string>("keepacntdate");

            //标记哪行定位
            string keyField = string.Empty;
            string dailyId = string.Empty;
            if (type == 0)
            {
                rowData["DailyAcntID"] = Form.grid.SelectedRowData.GetValue<string>("cashdailyacntid");
                // The id is stored twice: as a string under DailyAcntID and as an int under its
                // own column name.
                rowData["cashdailyacntid"] = Form.grid.SelectedRowData.GetValue<int>("cashdailyacntid");
                keyField = "cashdailyacntid";
                dailyId = Form.grid.SelectedRowData.GetValue<string>(keyField);
            }
            else if (type == 1)
            {
                rowData["DailyAcntID"] = Form.grid.SelectedRowData.GetValue<string>("bankdailyacntid");
                rowData["bankdailyacntid"] = Form.grid.SelectedRowData.GetValue<int>("bankdailyacntid");
                keyField = "bankdailyacntid";
                dailyId = Form.grid.SelectedRowData.GetValue<string>(keyField);
            }

            rowData["pubufts"] = Form.grid.SelectedRowData.GetValue<int>("pubufts");
           // The modify page opens with the hash returned by UpdateCheck as its parameters,
           // overlaid with the values set below.
           Service.UpdateCheck(rowData,result=> {
               BankWaterAccountModifyAction modifyAction = new BankWaterAccountModifyAction();
               modifyAction.PageParams = result;
               // A missing or zero vchcode becomes an empty string rather than "0".
               modifyAction.PageParams["vchcode"] = (result.GetValue<int>("vchcode", 0) == 0 ? "" : result.GetValue<string>("vchcode"));
               modifyAction.PageParams["IsInit"] = isInit;
               modifyAction.PageParams["Type"] = type;
               modifyAction.PageParams["DailyAcntID"] = rowData.GetValue<string>("DailyAcntID");
               modifyAction.PageParams["afullname"] = queryParams.GetValue<string>("afullname");
               modifyAction.PageParams["jfullname"] = Form.grid.SelectedRowData.GetValue<string>("jfullname");
               modifyAction.PageParams["pubufts"] = rowData.GetValue<string>("pubufts");

               modifyAction.Form.ShowModal();

               // Same reload-and-reselect sequence as in BtnAddClick, using the id captured before
               // the check.
               modifyAction.Form.Closed += (sender1, e1) =>
               {
                   grid.Pager.Refresh(queryParams, () =>
                   {
                       int index = LocateRow(keyField, dailyId);
                       if (index >= 0)
                           Form.grid.SelectedRowIndex = index;
                   });
                   RefreshLblCondition();
               };
           });
        }


        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null)
                return;
            // The selected row is cloned so the afullname and Type keys added below do not alter
            // the grid's row data.
            IHashObject rowData = Form.grid.SelectedRowData.Clone();
            if (rowData.GetValue<string>("serialno") == null || rowData.GetValue<string>("serialno") == "")
                return;
            UIUtils.CheckError(!this.powerDetail.Detail[FuncDetailPowers.Delete], "你没有删除权限，不能进行删除操作。");

            int type = queryParams.GetValue<int>("Type");
            if (type > 10)//有借贷方发生额
                type -= 10;
            rowData["afullname"] = queryParams.GetValue<string>("afullname");
            rowData["Type"] = type;
            // Order: DeleteCheck on the server, then a yes/no prompt, then DeleteRowData, then
            // grid reload and label rebuild; no row is reselected after deletion.
            Service.DeleteCheck(rowData,() => {
                MessageBox.Ask("删除的数据将不可恢复，是否确定删除该数据？", new string[] { " 是 ", " 否 " }, result => {
                    {
                        // Index 0 is the first button, the yes answer; any other result leaves the
                        // data untouched.
                        if (result == 0)
                            Service.DeleteRowData(rowData,() => {
                                grid.Pager.Refresh(queryParams);

                                RefreshLblCondition();
                            });
                    }
                });               
            });
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-click opens the modify flow only while the add button is enabled.
            if (!Form.btnAdd.IsEnabled)
                return;

            BtnModifyClick(sender, e);
        }

        /// <summary>
        /// Cancelling the event keeps Enter on a row from doing anything further.
        /// </summary>
        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //不再跳转到编辑页面
            e.Cancel = true;
        }

        internal void BtnQueryCondClick(object sender, EventArgs e)
        {
            //条件对话框列表显示所有的结算方式
            IHashObject pageParams = queryParams.Clone();
            // The dialog gets a clone, so these defaults reach only the dialog; an empty
            // settlement type and name are replaced with a default code and the label for all
            // settlement methods, and queryParams changes only when the dialog confirms.
            if (string.IsNullOrEmpty(pageParams.GetValue<string>("SettlementType")))
                pageParams["SettlementType"] = "00000";
            if(string.IsNullOrEmpty(pageParams.GetValue<string>("jfullname")))
                pageParams["jfullname"]="全部结算方式";

            // The raw Type picks the cash or bank condition dialog; any other value opens neither.
            if (pageParams.GetValue<int>("Type") == 0)
            {
                CashWaterAcntQueryCondAction queryCond = new CashWaterAcntQueryCondAction();
                queryCond.PageParams = pageParams;
                queryCond.Form.ShowModal();
                
                queryCond.Form.Ok += (sender1, e1) =>
                {
                    // The dialog's result replaces queryParams, then the label and balance are
                    // rebuilt and the grid reloads with the new conditions.
                    queryParams = queryCond.Form.queryParams.Value as IHashObject;
                    RefreshLblCondition();
                    this.grid.Pager.Refresh(queryParams);
                };
            }
            else if (pageParams.GetValue<int>("Type") == 1)
            {
                BankWaterAcntQueryCondAction queryCond = new BankWaterAcntQueryCondAction();
                queryCond.PageParams = pageParams;
                queryCond.Form.ShowModal();
               
                queryCond.Form.Ok += (sender1, e1) =>
                {
                    queryParams = queryCond.Form.queryParams.Value as IHashObject;
                    RefreshLblCondition();
                    this.grid.Pager.Refresh(queryParams);
                };
            }
        }

        //标记行颜色
        internal  void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            IHashObject row = (IHashObject)e.RowData;
            if (row == null)
                return;
            // Rows whose summary equals either of the two total labels get a pale yellow
            // background; other rows keep the default colour.
            if (row.GetValue<string>("summary") == "合计" || row.GetValue<string>("summary") == "本日合计")
                e.BackColor = "#FFFDD9";
        }
        //打开帮助
        internal void HClick(object sender, EventArgs e)
        {
            // The help topic follows BanKOrNot, matching the bank or cash choice in SetReportName.
            AppUtils.ExecHelp(queryParams.GetValue<bool>("BanKOrNot")? "出纳管理/日常业务/银行流水账":"出纳管理/日常业务/现金流水账",false);
        }

        internal virtual void DobtnViewVoucherClick(object sender, EventArgs e)
        {
            if (Form.grid.RecordCount == 0)
                return;
            if (Form.grid.SelectedRowData == null)
                return;
            // A vchcode of 0 or missing means the row has no voucher; existence is then confirmed
            // with a separate service call before the voucher loads.
            int voucherCode = Form.grid.SelectedRowData.GetValue<int>("vchcode", 0);
            UIUtils.CheckError(voucherCode == 0, "该行流水账没有设置对应的会计凭证。");
            UIUtils.CheckError(!Service.VoucherIsExists(voucherCode), "该行流水账没有对应的凭证信息。");

            //标记哪行定位
            IHashObject rowData = Form.grid.SelectedRowData;
            int bankWayType = queryParams.GetValue<int>("Type");
            if (bankWayType > 10)//有借贷方发生额
                bankWayType -= 10;
            string keyField = string.Empty;
            string dailyId = string.Empty;
            // Same id capture as the add handler; the reload and reselect run in the callback
            // given to LoadVoucher.
            if (bankWayType == 0)
            {
                keyField = "cashdailyacntid";
                dailyId = rowData==null?string.Empty:rowData.GetValue<string>(keyField);
            }
            else if (bankWayType == 1) {
                keyField = "bankdailyacntid";
                dailyId = rowData==null? string.Empty : rowData.GetValue<string>(keyField) ;
            }

            CommonFunc.LoadVoucher(voucherCode, false, false, true, (voucher,args)=>{
                Form.grid.Pager.Refresh(queryParams, () =>
                {
                    int index = LocateRow(keyField, dailyId);
                    if (index >= 0)
                        Form.grid.SelectedRowIndex = index;
                });
            });
           
        }
        #endregion
    }
}
