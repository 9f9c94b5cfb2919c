/*
 * Shows the opening balances of one account broken down by its assistant dimensions, such as
 * department, vendor, employee, customer and item, and lets the user add, edit and delete those
 * rows. On start-up, BindData reads the account's settings from ServerContext["IniLabel"], builds
 * grid columns to match them, and loads rows through GetGridData. Every data change ends with a
 * reload or a local row removal followed by ChangeFooter, which recomputes column totals. The
 * checkForeign field, set once in BindData, tells ChangeFooter whether the foreign-currency
 * columns exist and so whether their footers can be written.
 */
using System;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeClient.FAManage.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;
using Galbenia.Windows.Common;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Controls;
using Carpa.Common;

namespace IndustryTradeClient.FAManage.BusinessManage {
    /// <summary>
    /// Page action for the assistant balance list; its form and service proxy types come from the
    /// generic base arguments.
    /// </summary>
    public class IniAssistantListAction : FAManageAction<IniAssistantListForm, IniAssistantListServiceProxy> {
        /// <summary>
        /// Runs the base setup first, then configures and fills the grid exactly once for this
        /// page.
        /// </summary>
        public override void Initialize() {
            base.Initialize();
            BindData();
        }
        /// <summary>
        /// 表格行双击
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e) {
            // Double-clicking a row reuses the modify handler, so a double-click with no selected
            // row does nothing.
            this.OnBtnModifyClick(sender, e);
        }

        /// <summary>
        /// 添加
        /// </summary>
        internal void OnBtnAddClick(object sender, EventArgs e) {
            // With no selected row the new entry starts with hstypeid 0; otherwise it is seeded
            // from the selected row, falling back to 0 if that row lacks the key.
            int hstypeId = Form.grid.SelectedRowData == null ? 0 : Form.grid.SelectedRowData.GetValue<int>("hstypeid", 0);
            IniAddAssistantAction action = new IniAddAssistantAction();
            action.PageParams = new HashObject(new[] { "atypeId", "state", "hstypeid", "IsHasAssistant" },
                new object[] {PageParams["atypeId"].ToString(), "I", hstypeId, true});
            // Opens the add dialog with state "I" for the current account; the Ok handler below
            // reloads the grid so the new row and fresh totals appear.
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) => {
                GetGridData();
            };
        }

        /// <summary>
        /// 修改
        /// </summary>
        internal void OnBtnModifyClick(object sender, EventArgs e) {
            var rowData = Form.grid.SelectedRowData;
            // Editing needs a selected row; without one the handler returns silently.
            if (rowData == null)
                return;
            // The selected index is kept before the dialog opens because GetGridData replaces the
            // data source, and the index is used to reselect the same position afterwards.
            int rowIndex = Form.grid.SelectedRowIndex;
            IniAddAssistantAction action = new IniAddAssistantAction();
            action.PageParams = new HashObject(new[] { "atypeId", "state", "hstypeid", "IsHasAssistant" },
              new object[]{ PageParams["atypeId"].ToString(), "u", rowData.GetValue<string>("hstypeid"), true });
            action.ExecuteModal();
            action.Form.Ok += (s1, e1) => {
                GetGridData();
                Form.grid.SelectedRowIndex = rowIndex;
                // Footers are recalculated from the reloaded DataSource, covering the reselected
                // grid state as well.
                ChangeFooter(Form.grid.DataSource);
            };
        }
        /// <summary>
        /// 删除
        /// </summary>
        internal void OnBtnDeleteClick(object sender, EventArgs e) {
            var rowData = Form.grid.SelectedRowData;
            // Deletion also requires a selected row.
            if (rowData == null) return;
            // The delete runs only after the user confirms the warning that deleted data cannot be
            // restored.
            MessageBox.ConfirmOk("数据删除后不能恢复，请确认删除。", () => {
                // The server delete is keyed by the row's hstypeid together with the page's
                // atypeId.
                Service.DeleteData(new HashObject(new[] { "hstypeid", "atypeid" }, 
                    new object[] { rowData.GetValue<string>("hstypeid"), PageParams["atypeId"].ToString() }));
                // The row is removed from the grid locally rather than reloaded from the server,
                // and the footers are then summed again over the rows that remain.
                Form.grid.DeleteSelectedRow();
                ChangeFooter(Form.grid.DataSource);
            });
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for this page; the second argument is passed as false.
            AppUtils.ExecHelp("期初/214期初账务数据", false);
        }

        private void BindData()
        {
            // The account's label data holds its full name, foreign currency info and the has*
            // flags that decide which grid columns exist.
            IHashObject rowData = ServerContext["IniLabel"] as IHashObject;
            Form.fullname.Text = rowData.GetValue<string>("fullname");

            Form.lblForegin.Text = "外币币种: " + rowData.GetValue<string>("foreignsign") + "|" + rowData.GetValue<string>("foreignname");
            bool atypeHasForeign = rowData.GetValue<bool>("ishasforeign");
            // Stored before IniGrid and GetGridData run, because ChangeFooter reads it to decide
            // whether to write foreign-currency footers.
            checkForeign = atypeHasForeign;
            // When isAccount is true, the add, modify and delete buttons are disabled, so the list
            // becomes read-only; handlers wired elsewhere, such as the row double-click, are not
            // blocked by this.
            var isAccount = Convert.ToBoolean(ServerContext["isAccount"]);
            ((System.Windows.Controls.Control)this.Form.btnAdd).IsEnabled = (!isAccount);
            ((System.Windows.Controls.Control)this.Form.btnModify).IsEnabled = (!isAccount);
            ((System.Windows.Controls.Control)this.Form.btnDelete).IsEnabled = (!isAccount);
            // The foreign currency label is filled above but hidden here, so its text is never
            // shown.
            this.Form.lblForegin.IsVisible = false;
            // Columns must exist before data is loaded because ChangeFooter looks columns up by
            // data field.
            IniGrid(atypeHasForeign, rowData);            
            GetGridData();

        }

        /// <summary>
        /// Column order here is display order: hidden id, optional dimension columns, optional
        /// quantity, then the amount columns.
        /// </summary>
        private void IniGrid(bool atypeHasForeign, IHashObject rowData)
        {
            // A hidden hstypeid column keeps the row key in the grid data that the modify and
            // delete handlers read.
            this.Form.grid.Columns.Add(new NumberColumn()
            {
                DataField = "hstypeid",
                IsVisible = false
            });
            // Each dimension column is added only when the matching has* flag in the label data is
            // true; a missing flag is read through GetValue<bool>.
            if (rowData.GetValue<bool>("hasdepartment")) this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "部门名称",
                DataField = "dtypename"
            });
            if (rowData.GetValue<bool>("hasvender")) this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "供应商名称",
                DataField = "btypename"
            });
            if (rowData.GetValue<bool>("hasemployee")) this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "职员名称",
                DataField = "etypename"
            });
            if (rowData.GetValue<bool>("hascustomer")) this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "客户名称",
                DataField = "clientname"
            });
            if (rowData.GetValue<bool>("hasitem")) this.Form.grid.Columns.Add(new TextColumn()
            {
                Caption = "项目名称",
                DataField = "mtypename"
            });
            // The quantity column appears only when hasqty is set; ChangeFooter checks for it with
            // FindColumn before writing its footer.
            if (rowData.GetValue<bool>("hasqty")) this.Form.grid.Columns.Add(new XWNumberColumn()
            {
                Caption = "期初数量",
                DataField = "qty",
            });
            // With foreign currency, each amount becomes a grouped header with a local-currency
            // child and a foreign-currency child, using the same data fields as the single columns
            // plus w-prefixed foreign fields.
            if (atypeHasForeign)
            {
                Column column;
                this.Form.grid.Columns.Add(new TextColumn()
                {
                    Caption = "外币名称",
                    DataField = "foreignname"
                });
                column = new Column() { Caption = "年初余额" };
                // ReportCaption joins the group and child captions so each child column still has
                // a full name on its own.
                column.Children.Add(new XWNumberColumn() { DataField = "yeartotal", Caption = "本币", ReportCaption = "年初余额本币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                column.Children.Add(new XWNumberColumn() { DataField = "wyeartotal", Caption = "外币", ReportCaption = "年初余额外币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                this.Form.grid.Columns.Add(column);
                column = new Column() { Caption = "期初余额" };
                column.Children.Add(new XWNumberColumn() { DataField = "qctotal", Caption = "本币", ReportCaption = "期初余额本币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                column.Children.Add(new XWNumberColumn() { DataField = "wqctotal", Caption = "外币", ReportCaption = "期初余额外币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                this.Form.grid.Columns.Add(column);
                column = new Column() { Caption = "本年借方累计发生额" };
                column.Children.Add(new XWNumberColumn() { DataField = "debit00", Caption = "本币", ReportCaption = "本年借方累计发生额本币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                column.Children.Add(new XWNumberColumn() { DataField = "wdebit00", Caption = "外币", ReportCaption = "本年借方累计发生额外币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                this.Form.grid.Columns.Add(column);
                column = new Column() { Caption = "本年贷方累计发生额" };
                column.Children.Add(new XWNumberColumn() { DataField = "lend00", Caption = "本币", ReportCaption = "本年贷方累计发生额本币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                column.Children.Add(new XWNumberColumn() { DataField = "wlend00", Caption = "外币", ReportCaption = "本年贷方累计发生额外币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                this.Form.grid.Columns.Add(column);
                column = new Column() { Caption = "本年损益累计发生额" };
                column.Children.Add(new XWNumberColumn() { DataField = "debitlend", Caption = "本币", ReportCaption = "本年损益累计发生额本币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                column.Children.Add(new XWNumberColumn() { DataField = "wdebitlend", Caption = "外币", ReportCaption = "本年损益累计发生额外币", DisplayEmptyForZero = true,  DisplayThousandSeperator = true,  DecimalPrecision = 2, DecimalDigits = 2 });
                this.Form.grid.Columns.Add(column);
            }
            else
            {
                // Without foreign currency, only the five local-currency amount fields get
                // columns, with the same two-decimal formatting as the grouped children.
                this.Form.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "yeartotal",
                    Caption = "年初余额",
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2
                });
                this.Form.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "qctotal",
                    Caption = "期初余额",
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2
                });
                this.Form.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "debit00",
                    Caption = "本年借方累计发生额",
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2
                });
                this.Form.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "lend00",
                    Caption = "本年贷方累计发生额",
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2
                });
                this.Form.grid.Columns.Add(new XWNumberColumn()
                {
                    DataField = "debitlend",
                    Caption = "本年损益累计发生额",
                    DisplayEmptyForZero = true,
                    DisplayThousandSeperator = true,
                    DecimalPrecision = 2,
                    DecimalDigits = 2
                });
            }
        }
        /// <summary>
        /// 获取表格数据源
        /// </summary>
        private void GetGridData() {
            // Fetches rows for the page's atypeId and the current operator; the other arguments
            // are passed through as fixed values.
            IList list = new IniBeginDataServiceProxy().GetGridData("p", PageParams.GetValue<string>("atypeId"), 0, GlobalStaticParams.CurrOperatorId);
            // Replacing the data source drops the previous rows and any selection made on them.
            Form.grid.DataSource = list;
            // An empty result skips the footer pass, so footer text set earlier is not cleared.
            if (list.Count <= 0) return;
            ChangeFooter(list);
           

        }

        /// <summary>
        /// Mirrors the account's ishasforeign flag; the foreign footer columns exist only when
        /// IniGrid added them for that same flag.
        /// </summary>
        private bool checkForeign = false;

        /// <summary>
        /// Sums every amount field across all rows and writes each total into the footer of the
        /// column bound to that field.
        /// </summary>
        private void ChangeFooter(IList list)
        {
            double yeartotal = 0;
            double wyeartotal = 0;
            double qctotal = 0;
            double wqctotal = 0;
            double debit00 = 0;
            double wdebit00 = 0;
            double lend00 = 0;
            double wlend00 = 0;
            double debitlend = 0;
            double wdebitlend = 0;
            double qty = 0;

            for (int i = 0; i < list.Count; i++)
            {
                // Rows are read as IHashObject, and a missing field adds 0; for example, two rows
                // with qctotal 100.5 and 200 and a third without qctotal give a footer built from
                // 300.5.
                IHashObject rowData = list[i] as IHashObject;
                yeartotal += rowData.GetValue<double>("yeartotal", 0);
                wyeartotal += rowData.GetValue<double>("wyeartotal", 0);
                qctotal += rowData.GetValue<double>("qctotal", 0);
                wqctotal += rowData.GetValue<double>("wqctotal", 0);
                wdebit00 += rowData.GetValue<double>("wdebit00", 0);
                debit00 += rowData.GetValue<double>("debit00", 0);
                lend00 += rowData.GetValue<double>("lend00", 0);
                wlend00 += rowData.GetValue<double>("wlend00", 0);
                debitlend += rowData.GetValue<double>("debitlend", 0);
                wdebitlend += rowData.GetValue<double>("wdebitlend", 0);
                qty += rowData.GetValue<double>("qty", 0);
            }
            // The five local-currency columns always exist, in either layout, so their footers are
            // written without checking.
            Form.grid.Columns["yeartotal"].Footer = NumberUtils.Format(yeartotal, 2, 2, true, true);
            Form.grid.Columns["qctotal"].Footer = NumberUtils.Format(qctotal, 2, 2, true, true);
            Form.grid.Columns["debit00"].Footer = NumberUtils.Format(debit00, 2, 2, true, true);
            Form.grid.Columns["lend00"].Footer = NumberUtils.Format(lend00, 2, 2, true, true);
            Form.grid.Columns["debitlend"].Footer = NumberUtils.Format(debitlend, 2, 2, true, true);
            // The quantity footer needs both the column to exist and system option 110 to be on,
            // and it is formatted through FloatToStringBit with 4 instead of NumberUtils.
            if (Form.grid.FindColumn("qty") != null && GlobalStaticParams.CheckSysCon(110))
                Form.grid.Columns["qty"].Footer = ClientCommonLibrary.Common.BasicFun.FloatToStringBit(qty, 4);
            // Foreign totals are computed in every case but written only when the w-prefixed
            // columns were created.
            if (checkForeign)
            {
                Form.grid.Columns["wyeartotal"].Footer = NumberUtils.Format(wyeartotal, 2, 2, true, true);
                Form.grid.Columns["wqctotal"].Footer = NumberUtils.Format(wqctotal, 2, 2, true, true);
                Form.grid.Columns["wdebit00"].Footer = NumberUtils.Format(wdebit00, 2, 2, true, true);
                Form.grid.Columns["wlend00"].Footer = NumberUtils.Format(wlend00, 2, 2, true, true);
                Form.grid.Columns["wdebitlend"].Footer = NumberUtils.Format(wdebitlend, 2, 2, true, true);
            }
        }

        /// <summary>
        /// Wraps a form that already exists instead of loading a new one.
        /// </summary>
        public IniAssistantListAction(IniAssistantListForm form) : base(form) { }

        /// <summary>
        /// With no form given, the base class is expected to obtain one through CreateForm.
        /// </summary>
        public IniAssistantListAction() { }

        protected override IniAssistantListForm CreateForm()
        {
            // Loads the page layout from its GAML file; controls such as grid, fullname and the
            // buttons used above are declared there.
            return GamlReader.LoadForm<IniAssistantListForm>("FAManage/BusinessManage/IniAssistantList.gaml");
        }
    }
}
