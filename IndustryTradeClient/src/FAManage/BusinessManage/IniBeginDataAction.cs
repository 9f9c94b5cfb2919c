/*
 * Drives the account opening-balance screen. Initialize adjusts buttons and builds the amount
 * columns from the Iniover and HasForegin server values, then binds the grid from the service. The
 * import buttons turn the button tag into an import mode, check the trial balance, may ask the
 * user, then pull the data through the service, report the returned code and reload the grid.
 * Modify opens one of two modal pages for a leaf account, chosen by its assistant settings, then
 * reloads and restores the selection. Calculate-balance sums leaf rows into totals and per-class
 * balances for a modal dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class IniBeginDataAction : FAManageAction<IniBeginDataForm, IniBeginDataServiceProxy>
    {
        // 这些列的值为负数时显示为红色
        private const string changeColorField = "wyeartotal,yeartotal,wdebit00,debit00,wlend00,lend00,wqctotal,qctotal,wdebitlend,debitlend,";

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The columns are added here, before the data is bound, and this is the only call that
            // builds them, so they are added once per form.
            SetFormContorlIsVisible();
            LoadGrid();
        }

        internal void grid_DoRowDblClick(object sender, EventArgs e)
        {
            // Double-click goes through the same checks as the modify button.
            OnBtnModifyClick(sender, e);
        }

        #region 覆盖

        protected override void SetReportTitle(CMReportAction action)
        {
            // The report name gets the foreign-currency suffix only when the server context
            // reports foreign currency in use.
            action.CMReportName = Convert.ToBoolean(ServerContext["HasForegin"]) 
                ? this.Form.Title + "(外币)"
                : this.Form.Title;
        }

        #endregion

        internal void OnBtnCalBalClick(object sender, EventArgs e)
        {
            // The message says a query-only account set cannot use this function.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // 修改所有科目的余额

            // 的到所有科目信息
            var list = Service.GetAtypeClass();
            // With no class records, no dialog is shown.
            if (list.Count == 0)
                return;
            double debitTotal = 0;
            double lendTotal = 0;
            // This reads the rows currently bound to the grid, so it reflects the last LoadGrid.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                // 非末级科目不参与汇总。
                var row = Form.grid.GetRowData(i) as HashObject;
                if(row.GetValue<int>("sonnum") != 0)
                    continue;
                
                // 计算借方合计，贷方合计
                string typeid = row.GetValue<string>("typeid");
                double cbBalance = row.GetValue<double>("debitttl00");
                double cbYeayBalance = row.GetValue<double>("lendttl00");
                double debit = row.GetValue<double>("debit00");
                double lend = row.GetValue<double>("lend00");
                // Both totals add debitlend: with debit 100, lend 40 and debitlend 10, debitTotal
                // grows by 110 and lendTotal by 50.
                debitTotal = debitTotal + debit + row.GetValue<double>("debitlend");
                lendTotal = lendTotal + lend + row.GetValue<double>("debitlend");
                // 得到所属类别
                int classIndex = GetClassSubjectByClass(typeid);
                if (classIndex == -1)
                    continue;
                var item = list[classIndex] as IHashObject;
                // Only classes whose balancec is nonzero accumulate balances. Others keep their
                // values from the service.
                if(item.GetValue<int>("balancec") != 0)
                {                     
                    item = list[classIndex] as IHashObject;
                    // With debitttl00 500, lendttl00 200, debit 100 and lend 40, cbbalance grows
                    // by 300 and cbyearbalance by 300 − 100 + 40 = 240. Missing keys start from 0.
                    item["cbbalance"] = item.GetValue<double>("cbbalance", 0) + cbBalance - cbYeayBalance;
                    item["cbyearbalance"] = item.GetValue<double>("cbyearbalance", 0) + cbBalance - cbYeayBalance - debit + lend;
                    list[classIndex] = item;
                }
            }
            var proxy = new IniBeginDataCalBalanceAction();
            // The dialog receives both totals and the whole class list, including classes that
            // were not updated.
            proxy.PageParams = new HashObject(new[] { "debitTotal", "lendTotal", "classBalance" }, new object[] { debitTotal, lendTotal, list });
            proxy.Form.ShowModal();
        }

        internal void btnImportClick(object sender, EventArgs e)
        {
            // Importing is refused once Iniover is "1", which is the same flag that hides the
            // import buttons.
            UIUtils.CheckError(Service.GetSysValue("Iniover")=="1", "期初已开账，不能再引入数据。");
            CheckBlance(GetImportMode(sender));
        }


        private int GetImportMode(object sender)
        {
            int importMode;
            // The sender must be a CMToolButton whose Tag holds the mode. Tag 1 becomes 3, tag 3
            // becomes 1, and any other value passes through unchanged, so 2 stays 2.
            int mode = AppUtils.ToInt32((sender as CMToolButton).Tag);
            if (mode == 1)
                importMode = 3;
            else if (mode == 3)
                importMode = 1;
            else
                importMode = mode;
            return importMode;
        }

        private void CheckBlance(int importMode)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // A false result means the import would unbalance the trial balance, so the user is
            // asked first.
            bool result = Service.CheckBalance(importMode);
            if (!result)
            {
                // Answer index 0 is the "yes" button, the only answer that goes on with the
                // import.
                MessageBox.Ask("取数后直接导致试算不平衡，需要在账务数据中进行调整，是否继续？", new[] { "  是  ", "  否  " }, flag =>
                {
                    if(flag == 0)
                    {
                        GetOtherIniData(importMode);
                    }
                });
                // Returning here leaves GetOtherIniData to the dialog callback, so the import runs
                // at most once.
                return;
            }
            GetOtherIniData(importMode);

        }

        private void GetOtherIniData(int importMode)
        {
            var hObj = Service.SaveOtherIniData(importMode);
            // A negative @prm_AppCode means failure, and the server's message is shown. Both
            // branches reload the grid after the message closes.
            if (hObj.GetValue<int>("@prm_AppCode") < 0)
            {
                string msg = hObj.GetValue<string>("@prm_ErrorMsg");
                MessageBox.Show(msg, () =>
                {
                    LoadGrid();
                });
            }
            else
            {
                string msg = "取数成功。";
                // Codes 26, 27 and 29 each mean success with some records skipped for missing
                // assistant-accounting data. Every other non-negative code shows the plain success
                // text.
                if(hObj.GetValue<int>("@prm_AppCode") == 26)
                    msg = "取数成功。部分期初未结算单或期初估价入库单由于缺少辅助核算的相关信息而无法自动取数，请检查。";
                else if (hObj.GetValue<int>("@prm_AppCode") == 27)
                    msg = "取数成功。部分固定资产由于缺少辅助核算的相关信息而无法自动取数，请检查。";
                else if (hObj.GetValue<int>("@prm_AppCode") == 29)
                    msg = "取数成功。部分期初委外费用单、期初未结算单或期初估价入库单由于缺少辅助核算的相关信息而无法自动取数，请检查。";
                

                MessageBox.Show(msg, () =>
                {
                    LoadGrid();
                });
            }
        }

        internal void OnGetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // Empty text, such as a zero hidden by DisplayEmptyForZero, is left as it is.
            if (String.IsNullOrEmpty(e.Text))
                return;
            // Negatives are shown without their sign, so −12.5 is formatted from 12.5. The sign is
            // shown instead by the red colour that grid_OnCellRendering applies to the fields in
            // changeColorField.
            if (Convert.ToDouble(e.Value) < 0)
                e.Text = NumberUtils.Format(Math.Abs(Convert.ToDouble(e.Value)), 2, 2, true, true);
            else
                e.Text = NumberUtils.Format(Convert.ToDouble(e.Value), 2, 2, true, true);
        }
        
        internal void grid_OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            HashObject row = e.RowData as HashObject;
            if (row == null) return;
            string column = e.Column.DataField;
            // This is a substring test against the comma list, so a field counts as listed if its
            // name appears anywhere in the text.
            if (changeColorField.IndexOf(column) >= 0 && row.GetValue<double>(column) < 0)
                e.TextColor = "Red";
            
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this screen.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("期初/214期初账务数据", false);
        }


        private void SetFormContorlIsVisible()
        {
            // Iniover equal to "1" marks the opening balances as closed. Modify then becomes
            // view-only, and the import buttons are hidden. The outsourcing and product buttons
            // also need IsGM.
            var iniover = Service.GetSysValue("Iniover");
            var show = iniover == "1";

            Form.lblShow.IsVisible = show;
            Form.btnModify.Text = show ? "查看数据" : "修改数据";
            Form.btnImpStock.IsVisible = !show;
            Form.btnImpRP.IsVisible = !show;
            Form.btnImpPA.IsVisible = !show;
            Form.btnWeiWai.IsVisible = !show && Convert.ToBoolean(ServerContext["IsGM"]);
            Form.btnProduct.IsVisible = !show && Convert.ToBoolean(ServerContext["IsGM"]);

            bool hasForegin = Convert.ToBoolean(ServerContext["HasForegin"]) ;
            SetColumn(hasForegin);
        }

        #region 

        /// <summary>
        /// In foreign-currency mode, four header groups are built, each holding foreign and local
        /// child columns. Otherwise there are three flat columns plus a debit/credit group. Every
        /// amount column uses OnGetDisplayText, and reordering is turned off.
        /// </summary>
        private void SetColumn(bool hasForegin)
        {
            Form.grid.AllowReorder = false;
            if (hasForegin)
            {
                var yearTotalCol = new Column();
                yearTotalCol.Caption = "年初余额";
                var wyeartotal = new XWNumberColumn { DataField = "wyeartotal", Caption = "外币", DecimalDigits = 2, ReportField = "年初余额外币", DisplayEmptyForZero = true};
                wyeartotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var yeartotal = new XWNumberColumn { DataField = "yeartotal", Caption = "本币", ReportField = "年初余额本币", DecimalDigits = 2, DisplayEmptyForZero = true};
                yeartotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                yearTotalCol.Children.Add(wyeartotal);
                yearTotalCol.Children.Add(yeartotal);
                Form.grid.Columns.Add(yearTotalCol);

                var debitCol = new Column();
                debitCol.Caption = "本年累计";
                var wdebit00 = new XWNumberColumn { DataField = "wdebit00", Caption = "借方外币", DecimalDigits = 2, ReportField = "本年累计借方外币", DisplayEmptyForZero = true};
                wdebit00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var debit00 = new XWNumberColumn { DataField = "debit00", Caption = "借方本币", DecimalDigits = 2, ReportField = "本年累计借方本币", DisplayEmptyForZero = true};
                debit00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var wlend00 = new XWNumberColumn { DataField = "wlend00", Caption = "贷方外币", DecimalDigits = 2, ReportField = "本年累计贷方外币", DisplayEmptyForZero = true};
                wlend00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var lend00 = new XWNumberColumn { DataField = "lend00", Caption = "贷方本币", DecimalDigits = 2, ReportField = "本年累计贷方本币", DisplayEmptyForZero = true};
                lend00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                debitCol.Children.Add(wdebit00);
                debitCol.Children.Add(debit00);
                debitCol.Children.Add(wlend00);
                debitCol.Children.Add(lend00);
                Form.grid.Columns.Add(debitCol);

                var qcCol = new Column();
                qcCol.Caption = "期初余额";
                var wqctotal = new XWNumberColumn { DataField = "wqctotal", Caption = "外币", ReportField = "期初余额外币", DecimalDigits = 2, DisplayEmptyForZero = true};
                wqctotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var qctotal = new XWNumberColumn { DataField = "qctotal", Caption = "本币", ReportField = "期初余额本币", DecimalDigits = 2, DisplayEmptyForZero = true};
                qctotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                qcCol.Children.Add(wqctotal);
                qcCol.Children.Add(qctotal);
                Form.grid.Columns.Add(qcCol);

                var debitlendCol = new Column();
                debitlendCol.Caption = "本年损益累计发生";
                var wdebitlend = new XWNumberColumn { DataField = "wdebitlend", Caption = "外币", DecimalDigits = 2, ReportField = "本年损益外币", DisplayEmptyForZero = true};
                wdebitlend.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var debitlend = new XWNumberColumn { DataField = "debitlend", Caption = "本币", ReportField = "本年损益本币", DecimalDigits = 2, DisplayEmptyForZero = true};
                debitlend.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                debitlendCol.Children.Add(wdebitlend);
                debitlendCol.Children.Add(debitlend);
                Form.grid.Columns.Add(debitlendCol);
            }
            else
            {
                var yeartotal = new XWNumberColumn { DataField = "yeartotal", Caption = "年初余额", ReportField = "年初余额", DecimalDigits = 2, DisplayEmptyForZero = true};
                yeartotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                Form.grid.Columns.Add(yeartotal);

                var debitCol = new Column();
                debitCol.Caption = "本年累计";
                var debit00 = new XWNumberColumn { DataField = "debit00", Caption = "借方", DecimalDigits = 2, ReportField = "本年累计借方", ReportVisible = true, DisplayEmptyForZero = true};
                debit00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                var lend00 = new XWNumberColumn { DataField = "lend00", Caption = "贷方", DecimalDigits = 2, ReportField = "本年累计贷方", ReportVisible = true, DisplayEmptyForZero = true};
                lend00.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                debitCol.Children.Add(debit00);
                debitCol.Children.Add(lend00);
                Form.grid.Columns.Add(debitCol);

                var qctotal = new XWNumberColumn { DataField = "qctotal", Caption = "期初余额", DecimalDigits = 2, ReportField = "期初余额", DisplayEmptyForZero = true};
                qctotal.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                Form.grid.Columns.Add(qctotal);

                var debitlend = new XWNumberColumn { DataField = "debitlend", Caption = "本年损益累计发生", DecimalDigits = 2, ReportField = "本年损益累计发生", DisplayEmptyForZero = true};
                debitlend.GetDisplayText += new EventHandler<ColumnGetDisplayTextEventArgs>(OnGetDisplayText);
                Form.grid.Columns.Add(debitlend);
            }
        }

        #endregion

        private void LoadGrid()
        {
            // The data source is replaced with a fresh service result. Import and both modify
            // pages call this to refresh the grid.
            Form.grid.DataSource = Service.GetGridData("R", "", 0, "");
        }

        internal void OnBtnModifyClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Nothing happens without a selected row. The index is kept so the selection can be
            // restored after the reload.
            if (Form.grid.SelectedRowData == null) return;

            int oldSelectedIndex = Form.grid.SelectedRowIndex;

            var aTypeid = Form.grid.SelectedRowData.GetValue<string>("typeid");
            // Only leaf accounts (sonnum 0) with a typeid can be edited.
            if (Form.grid.SelectedRowData.GetValue<int>("sonnum") > 0 || String.IsNullOrEmpty(aTypeid))
                return;
            var item = Service.GetAssistantInfo(aTypeid);
            var strAssistant = item.GetValue<string>("assistant");
            var iCheckWaiBi = item.GetValue<int>("checkwaibi");
            var iCheckWaiBiId = item.GetValue<int>("checkwaibiid");
            // The add page opens when the assistant string holds no '1' and the account either has
            // no foreign-currency check or has one with a currency id. For example, assistant
            // "000" with checkwaibi 1 and checkwaibiid 0 opens the list page.
            if (strAssistant.IndexOf('1') < 0 &&
                (iCheckWaiBi <= 0 || (iCheckWaiBi > 0 && iCheckWaiBiId > 0)))
            {
                var page = new IniAddAssistantAction();
                page.PageParams = new HashObject(new[] { "atypeId", "IsHasAssistant" }, new object[] { aTypeid, false });
                page.ExecuteModal();
                // This page reloads only on Ok, while the list page below reloads on Closed.
                // BeginInvoke defers reselecting the row until after the grid has taken the new
                // data.
                page.Form.Ok += (s1, e1) =>
                {
                    LoadGrid();
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.grid.SelectedRowIndex = oldSelectedIndex;
                    });
                };
            }
            else
            {
                var page = new IniAssistantListAction();
                page.PageParams = new HashObject(new[] { "atypeId" }, new object[] { aTypeid });
                page.ExecuteModal();
                page.Form.Closed += (s1, e1) =>
                {
                    LoadGrid();
                    Form.Dispatcher.BeginInvoke(() =>
                    {
                        Form.grid.SelectedRowIndex = oldSelectedIndex;
                    });
                };
            }
        }

        int GetClassSubjectByClass(string aTypeid)
        {
            IList source = ServerContext["AtypeClass"] as IList;
            // The class id is the first five characters of typeid, so typeid must be at least five
            // characters long or Substring throws.
            string clsIndex = aTypeid.Substring(0, 5);
            for (int i = 0; i < source.Count; i++)
            {
                var item = source[i] as IHashObject;
                if (item.GetValue<string>("typeid") == clsIndex)
                    return i;
            }
            // A -1 result makes the caller skip the row.
            return -1;
        }

        internal void DoBtnCloseClick(object sender, EventArgs e)
        {
            // Closes the form.
            this.Form.Close();
        }

        public IniBeginDataAction(IniBeginDataForm form) : base(form) { }

        public IniBeginDataAction() { }

        /// <summary>
        /// Loads the form from its GAML layout.
        /// </summary>
        protected override IniBeginDataForm CreateForm() { return GamlReader.LoadForm<IniBeginDataForm>("FAManage/BusinessManage/IniBeginData.gaml"); }
    }
}
