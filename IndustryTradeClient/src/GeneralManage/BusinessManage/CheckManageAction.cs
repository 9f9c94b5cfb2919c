/*
 * Runs the cheque management report page. After the base report setup, it patches the condition
 * label to show all banks when no bank account is chosen. It also adds bank name and query scope
 * fields to the print header. Toolbar handlers open modal dialogs to buy or use a cheque, and
 * delete a cheque after confirmation; each reloads the grid pager with queryParams afterwards. All
 * three handlers first refuse to run in a query-only account set. A row double-click acts like the
 * use button, and Enter on a row is cancelled.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient;
using Carpa.Collections;
using Galbenia.Windows;
using IndustryTradeClient.GeneralManage.Report;
using IndustryTradeServer.GeneralManage.BusinessManage.Proxy;
using Carpa.Net;

namespace IndustryTradeClient.GeneralManage.BusinessManage
{
    public class CheckManageAction : RPBasaReportAction<CheckManageForm, CheckManageServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();

            ReSetConditionText();
        }

        private void ReSetConditionText()
        {
            // Both "00000" and an empty ATypeId mean no bank account was chosen.
            string atypeId = queryParams.GetValue<string>("ATypeId");

            if (atypeId == "00000" || atypeId=="")
            {
                string conditionStr = queryParams.GetValue<string>("QueryParamStr", "");
                // The bank note is inserted after the first 22 characters; for example, a
                // 30-character string becomes its first 22 characters, then the note, then the
                // remaining 8.
                conditionStr = conditionStr.Substring(0, 22) + "  银行名称：全部" + conditionStr.Substring(22, conditionStr.Length - 22);

                Form.lblCondition.Text = conditionStr;
            }
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            IHashObject param = new HashObject();
            // The report condition is built in bank mode, overriding the base report's condition.
            param["Mode"] = TCMSubjectType.Bank;
            return queryCondition.CheckManageCondition(param);
        }

        internal void BtnCheckBuyClick(object sender, EventArgs e)
        {
            // Only a formal account set may buy cheques; for a query-only set CheckError shows the
            // message.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            CheckBuyAction checkBuyAction = new CheckBuyAction();
            checkBuyAction.PageParams = queryParams.Clone();

            checkBuyAction.Form.ShowModal();
            // When the dialog closes, the grid is reloaded with the current queryParams.
            checkBuyAction.Form.Closed += (sender1, e1) =>
            {
                grid.Pager.Refresh(queryParams);
            };
        }

        internal void BtnCheckUseClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // With no row selected the handler returns without doing anything.
            if (Form.grid.SelectedRowData == null) return;
            int checkId = Form.grid.SelectedRowData.GetValue<int>("id");
            // The index is kept so the same row position can be reselected after the reload.
            int rowIndex = Form.grid.SelectedRowIndex;
            // ChequeExist's result becomes the use dialog's page parameters, with the selected
            // row's id added under "id".
            Service.ChequeExist(checkId, result =>
            {
                CheckUseAction checkUseAction = new CheckUseAction();
                checkUseAction.PageParams = result;
                checkUseAction.PageParams["id"] = Form.grid.SelectedRowData.GetValue<int>("id");

                checkUseAction.Form.ShowModal();
                checkUseAction.Form.Closed += (sender1, e1) =>
                {
                    grid.Pager.Refresh(queryParams, () =>
                    {
                        // Reselects only while still in range; with rowIndex 5 and five records
                        // after the reload, no row is reselected.
                        if (Form.grid.RecordCount > rowIndex)
                            Form.grid.SelectedRowIndex = rowIndex;
                    });
                };
            });
        }

        internal void BtnDeleteClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            if (Form.grid.SelectedRowData == null) return;
            IHashObject record = Form.grid.SelectedRowData.Clone();
            int checkId = record.GetValue<int>("id");
            // A cheque the service reports as used cannot be deleted, and this check comes before
            // the confirmation prompt.
            UIUtils.CheckError(Service.CheckBillIsUsed(checkId), "该支票已经使用，不能删除。");
            MessageBox.ConfirmOk(string.Format("请确认是否删除支票号为【{0}】的支票？删除后无法恢复。", record.GetValue<string>("checknum")), () =>
            {
                // Deletion runs only after the user confirms, and the grid is reloaded once it
                // completes.
                Service.DeleteCheque(checkId, () =>
                  {
                      grid.Pager.Refresh(queryParams);

                  });
            });
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Reuses the use handler, including its account-set check and its selection handling.
            BtnCheckUseClick(sender, e);
        }

        protected override void AfterQueryConditonClick()
        {
            base.AfterQueryConditonClick();

            // Applies the all-banks note again to the condition text of the new query.
            ReSetConditionText();
        }

        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("出纳管理/日常业务/支票管理", false);
        }

        private string GetModeName()
        {
            string mode = queryParams.GetValue<string>("LMode", "0");
            // LMode maps 0 to 全部, 1 to 未使用, 2 to 领用 and 3 to 核销; any other value, such as "4",
            // reads as 作废, and a missing LMode defaults to "0".
            return mode == "0" ? "全部" : mode == "1" ? "未使用" : mode == "2" ? "领用" : mode == "3" ? "核销" : "作废";
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            string conditionStr = queryParams.GetValue<string>("QueryParamStr", "");
            string[] conditionArry = queryParams.ToString().Split();

            // Base master data is loaded first; the two fields below are each appended as a field
            // definition and as a value keyed by its name.
            base.LoadPrintMasterData(ref e);

            MasterFieldData bankForReport = new MasterFieldData();//银行名称
            bankForReport.name = "银行名称";
            bankForReport.dataField = bankForReport.name;
            string atypeId = queryParams.GetValue<string>("ATypeId", "00000");
            // An empty or "00000" bank id prints as 全部; otherwise the account's full name is
            // fetched from the service.
            bankForReport.value = string.IsNullOrEmpty(atypeId) || atypeId == "00000" ? "全部" : Service.GetAtypeFullName(atypeId);
            e.MasterFields.Add(bankForReport);
            e.MasterData.Add(bankForReport.name, bankForReport.value);

            MasterFieldData mtParamForReport = new MasterFieldData();//查询范围
            mtParamForReport.name = "查询范围";
            mtParamForReport.dataField = mtParamForReport.name;
                mtParamForReport.value = GetModeName();
            e.MasterFields.Add(mtParamForReport);
            e.MasterData.Add(mtParamForReport.name, mtParamForReport.value);
        }

        internal void DoRowEnterPress(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the event stops the grid's default Enter handling on a row.
            e.Cancel = true;
        }

        public CheckManageAction(CheckManageForm form)
        : base(form)
        {
        }

        public CheckManageAction()
        {
        }

        protected override CheckManageForm CreateForm()
        {
            return GamlReader.LoadForm<CheckManageForm>("GeneralManage/BusinessManage/CheckManage.gaml");
        }
    }
}
