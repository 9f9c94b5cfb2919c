/*
 * Drives the customer agreement price page: a tree of customers on the left, a paged grid of the
 * selected customer's prices on the right, and toolbar actions that open editors, delete, import
 * and export through the service proxy. Initialize reads the detail rights into powerDetail, and
 * every later action takes its button visibility and editor flags from it. Tree selection and unit
 * changes both end in RefreshGridData, which asks the grid pager for the selected ID and unit.
 * Anything that changes data reloads the tree through LoadAllBtype and then reselects a node with
 * SetTreeSelected, which in turn refreshes the grid.
 */
using System;
using Galbenia.Windows.Controls;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Common;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.CommonBox;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// Also acts as the print interceptor and print-right check for the grid's reports, through
    /// DoBeforePrint and HasPrintRight.
    /// </summary>
    public class CustomerAgreeMentPriceAction : PageAction<CustomerAgreeMentPriceForm, CustomerAgreeMentPriceServiceProxy>, IPrintReportInterceptor, IPrintReportCheckRight
    {
        /// <summary>
        /// Cached from Form.grid in Initialize; the filter and locate handlers check it for null
        /// before using mGridOperation.
        /// </summary>
        protected XWGrid grid;

        /// <summary>
        /// Replaced in SetRight by the rights parsed from the page's "powerdetail" parameter; the
        /// initial empty instance only covers reads before Initialize.
        /// </summary>
        protected PowerDetailRelations powerDetail = new PowerDetailRelations();

        // 定义一个定位和筛选的对象
        private CMGridOperation mGridOperation;
        private CMGridOperationTools gridOperationTools;

        public CustomerAgreeMentPriceAction()
            : base()
        {
        }

        public CustomerAgreeMentPriceAction(CustomerAgreeMentPriceForm form)
            : base(form)
        {
        }

        protected override CustomerAgreeMentPriceForm CreateForm()
        {
            return GamlReader.LoadForm<CustomerAgreeMentPriceForm>("BasicInfo/BusinessManage/CustomerAgreeMentPrice.gaml");
        }

        /// <summary>
        /// SetRight must run first so the buttons are shown or hidden before the grid helpers are
        /// wired.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            SetRight();
            grid = Form.grid;
            IniLocateAndFilter();
            InigridOperationTools();
        }

        private void SetRight()
        {
            // A missing "powerdetail" parameter is passed on as an empty string.
            powerDetail = CommonFunc.GetDetailLimit(PageParams.GetValue<string>("powerdetail", ""));
            bool CanPrint = powerDetail.Detail[FuncDetailPowers.DPrint];
            Form.btnPrint.IsVisible = CanPrint;
            Form.grid.AllowExport = CanPrint;
            Form.grid.AllowDistributingReport = CanPrint;

            // New and Copy share the insert right, because both create a record.
            Form.btnCopy.IsVisible = Form.btnNew.IsVisible = powerDetail.Detail[FuncDetailPowers.DInsert];
            Form.btnModify.IsVisible = powerDetail.Detail[FuncDetailPowers.DModify];
            Form.btnDelete.IsVisible = powerDetail.Detail[FuncDetailPowers.DDelete];
            Form.btnImport.IsVisible = powerDetail.Detail[FuncDetailPowers.DImport];
            Form.btnExport.IsVisible = powerDetail.Detail[FuncDetailPowers.DExport];

        }

        protected void IniLocateAndFilter()
        {
            // 初始话时，因该子系统中的表格是动态生成的
            // 如果窗体打开时，没有表格，则不用定位和筛选
            if (grid != null)
            {
                mGridOperation = new CMGridOperation(grid);
            }

        }

        /// <summary>
        /// The pager filter is hidden when the service reports DB-to-pager mode; without a
        /// "GridOperation" control nothing changes.
        /// </summary>
        private void InigridOperationTools()
        {
            gridOperationTools = (CMGridOperationTools)Form.FindControl("GridOperation");
            if (gridOperationTools != null)
                gridOperationTools.GridFilterVisible = !Service.IsDBToPager();

        }

        internal void DoAdd(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            // A new record opens the editor with an empty BtypeID and IsCopy false; HasRight
            // carries the insert right.
            var action = new CustomerAgreeMentPriceEditorAction();
            action.PageParams["BtypeID"] = "";
            action.PageParams["IsCopy"] = false;
            action.PageParams["HasRight"] = powerDetail.Detail[FuncDetailPowers.DInsert];
            action.PageParams["HasModifyRight"] = powerDetail.Detail[FuncDetailPowers.DModify];
            action.PageParams["CanPrint"] = powerDetail.Detail[FuncDetailPowers.DPrint];
            action.Form.ShowModal();

            // After a successful save the tree is reloaded and the node named by the editor's
            // "LastBtypeId" is reselected, or "00000" if the editor set none.
            action.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(action.Form.PageParams.GetValue<string>("LastBtypeId", "00000")));
        }

        internal void DoModify(object sender, System.EventArgs e)
        {
            Modify();
        }

        /// <summary>
        /// Shared by the Modify button and grid double-click; an empty selection, the ID "00000",
        /// or a customer with no stored prices ends it silently.
        /// </summary>
        void Modify()
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            var btypeId = GetSelectedNodeBtypeID();
            if (string.IsNullOrEmpty(btypeId) || btypeId.Equals("00000")) return;
            if (!Service.ExistsData(btypeId))
                return;

            var action = new CustomerAgreeMentPriceEditorAction();
            action.PageParams["BtypeID"] = btypeId;
            action.PageParams["IsCopy"] = false;
            // Unlike Add and Copy, HasRight here carries the modify right.
            action.PageParams["HasRight"] = powerDetail.Detail[FuncDetailPowers.DModify];
            action.PageParams["HasModifyRight"] = powerDetail.Detail[FuncDetailPowers.DModify];
            action.PageParams["CanPrint"] = powerDetail.Detail[FuncDetailPowers.DPrint];
            action.Form.ShowModal();
            action.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(btypeId));

        }
        internal void DoDelete(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var btypeId = GetSelectedNodeBtypeID();
            if (string.IsNullOrEmpty(btypeId) || btypeId.Equals("00000")) return;
            if (!Service.ExistsData(btypeId))
                return;
            // Button index 0 is the first label ("是"), so only that answer deletes; afterwards the
            // tree reloads and "00000" is reselected.
            MessageBox.Ask(string.Format("是否删除客户【{0}】的协议价信息？", GetSelectedNodeBtypeFullName()),
                new string[] { "     是     ", "     否     " }, (yes) =>
                {
                    if (yes == 0)
                        Service.DeleteAgreeMentPrice(btypeId, () => LoadAllBtype(() => SetTreeSelected("00000")));
                });
        }

        internal void DoCopy(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            var btypeId = GetSelectedNodeBtypeID();
            if (string.IsNullOrEmpty(btypeId) || btypeId.Equals("00000")) return;
            if (!Service.ExistsData(btypeId))
                return;
            // Copy passes the source customer's ID with IsCopy true, and the editor reports the
            // new target back through "LastBtypeId".
            var action = new CustomerAgreeMentPriceEditorAction();
            action.PageParams["BtypeID"] = GetSelectedNodeBtypeID();
            action.PageParams["IsCopy"] = true;
            action.PageParams["HasRight"] = powerDetail.Detail[FuncDetailPowers.DInsert];
            action.PageParams["HasModifyRight"] = powerDetail.Detail[FuncDetailPowers.DModify];
            action.PageParams["CanPrint"] = powerDetail.Detail[FuncDetailPowers.DPrint];
            action.Form.ShowModal();
            action.Form.Ok += (sender1, e1) => LoadAllBtype(() => SetTreeSelected(action.Form.PageParams.GetValue<string>("LastBtypeId", "00000")));
        }

        internal void DoImport(object sender, System.EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            CustomerAgreeMentPriceImportAction action = new CustomerAgreeMentPriceImportAction();
            action.Form.ShowModal();
            // ImportData runs when the import dialog returns its parsed rows.
            action.OnReturn += ImportData;
        }

        void ImportData(IHashObjectList ReturnList)
        {
            if (ReturnList == null) return;
            // The message compares this row count with the count the server reports as saved; a
            // null list returns before any server call.
            var allCount = ReturnList.Count;
            Service.SaveImportAgreeMentPrice(PackageImportDataXml(ReturnList), GlobalStaticParams.CurrOperatorName, (result) =>
            {
                MessageBox.Show(string.Format("当前选择文件共有{0}条记录，当前成功导入{1}条记录。", allCount, result));
                LoadAllBtype(() => SetTreeSelected(GetSelectedNodeBtypeID()));
            });
        }

        /// <summary>
        /// Builds one flat XML document, one self-closing Record element per non-null row, e.g.
        /// &lt;Root&gt;&lt;Record RowNo="1" BUserCode="C01" ... AgreeMentPrice="12.500000"
        /// IsTaxPrice="1" /&gt;&lt;/Root&gt;.
        /// </summary>
        string PackageImportDataXml(IHashObjectList importList)
        {
            System.Text.StringBuilder Xml = new System.Text.StringBuilder();
            Xml.Append("<Root>");
            // RowNo counts only written rows, so it starts at 1 and skips no numbers when null
            // entries are passed over.
            int mRow = 0;
            foreach (HashObject item in importList)
            {
                if (item == null) continue;
                Xml.Append("<Record ");
                Xml.Append(ReplaceSpecialChar("RowNo=\"{0}\"{1}", mRow = mRow + 1, " "));
                Xml.Append(ReplaceSpecialChar("BUserCode=\"{0}\"{1}", item.GetValue<string>("BUserCode"), " "));
                Xml.Append(ReplaceSpecialChar("BFullName=\"{0}\"{1}", item.GetValue<string>("BFullName"), " "));
                Xml.Append(ReplaceSpecialChar("PUserCode=\"{0}\"{1}", item.GetValue<string>("PUserCode"), " "));
                Xml.Append(ReplaceSpecialChar("PFullName=\"{0}\"{1}", item.GetValue<string>("PFullName"), " "));
                Xml.Append(ReplaceSpecialChar("nUnit=\"{0}\"{1}", item.GetValue<int>("UnitType"), " "));

                // Prices are written with six decimals, so 12.5 becomes "12.500000".
                Xml.Append(ReplaceSpecialChar("AgreeMentPrice=\"{0}\"{1}", item.GetValue<double>("AgreeMentPrice").ToString("F6"), " "));
                Xml.Append(ReplaceSpecialChar("IsTaxPrice=\"{0}\"{1}", item.GetValue<int>("IsTaxPrice"), " "));
                Xml.Append("/>");
            }
            Xml.Append("</Root>");
            return Xml.ToString();
        }

        /// <summary>
        /// Entity-escapes value and places it in AText's {0}, with spaceStr in {1}; e.g. "A&amp;B"
        /// with "BUserCode=\"{0}\"{1}" gives BUserCode="A&amp;amp;B" followed by a space.
        /// </summary>
        private string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            string TempStr = value.ToString();
            // Ampersands must be replaced first, or the "&" in the entities added by the later
            // replacements would be escaped again.
            TempStr = TempStr.Replace("&", "&amp;");
            TempStr = TempStr.Replace("<", "&lt;");
            TempStr = TempStr.Replace(">", "&gt;");
            TempStr = TempStr.Replace("''", "&apos;");
            TempStr = TempStr.Replace("\"", "&quot;");
            AText = string.Format(AText, TempStr, spaceStr);
            return AText;
        }

        internal void DoExport(object sender, System.EventArgs e)
        {
            ExportData(ExportType.Format);
        }

        /// <summary>
        /// Only the export entry points call this; None stops here, and the save step runs only
        /// when CheckExistsExportData passes.
        /// </summary>
        private void ExportData(ExportType exportType)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            if (exportType == ExportType.None) return;
            if (CheckExistsExportData(exportType, () => MessageBox.Show("没有有效数据可以导出。"))) SavaFileDialog(exportType);
        }

        /// <summary>
        /// All checks every customer by passing an empty ID; Current checks the selected customer;
        /// Format is a blank template and needs no data check; any other type counts as no data.
        /// </summary>
        bool CheckExistsExportData(ExportType exportType, System.Action OnNoDataExport)
        {
            string btypeId;
            if (exportType == ExportType.All) btypeId = "";
            else if (exportType == ExportType.Current) btypeId = GetSelectedNodeBtypeID();
            else if (exportType == ExportType.Format) return true;
            else
            {
                OnNoDataExport.Invoke();
                return false;
            }

            if (!Service.ExistsData(btypeId))
            {
                OnNoDataExport.Invoke();
                return false;
            }
            return true;
        }

        private void SavaFileDialog(ExportType exportType)
        {
            Service.ShowWaiting(null, "正在导出当前协议价...");
            // The server gets the export type as its integer value plus the selected ID; the
            // returned path is URL-encoded and opened through the download page after the message
            // is acknowledged.
            Service.ExportAgreeMentPrice((int)exportType, GetSelectedNodeBtypeID(),
                (result) => MessageBox.Show("模板生成成功，即将跳转到下载页面。", () => BrowserUtils.Navigate(string.Format("DownloadSerialNumber.gspx?url={0}", BrowserUtils.UrlEncode(result)))));
            Service.EnableShowWaiting = false;
        }

        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("系统初始化/客户协议价", false);
        }

        internal void DoClose(object sender, System.EventArgs e)
        {
            this.Form.Close();
        }
        internal void DoddeUnitChanged(object sender, System.EventArgs e)
        {
            // Changing the display unit reloads the same customer's grid in the new unit.
            RefreshGridData(GetSelectedNodeBtypeID(), Convert.ToInt32(Form.ddeUnit.Value));
        }

        internal void DoFilterClick(object sender, System.EventArgs e)
        {
            if (grid != null && grid.HasPager)
            {
                // Filtering is offered only when the grid has a pager.
                mGridOperation.ShowFilterForm((isFilter) =>
                {
                });
            }
        }

        internal void DoLocateClick(object sender, System.EventArgs e)
        {
            if (grid != null)
                mGridOperation.ShowLocateForm();
        }

        // 刷新
        internal virtual void DoGridRefresh(object sender, System.EventArgs e)
        {
            mGridOperation.RefreshTargetGrid();
        }

        /// <summary>
        /// During LoadAllBtype this handler is detached, so rebuilding the tree does not refresh
        /// the grid by itself.
        /// </summary>
        internal void DoTreeSelectionChanged(object sender, System.EventArgs e)
        {
            RefreshGridData(GetSelectedNodeBtypeID(), Convert.ToInt32(Form.ddeUnit.Value));
        }

        /// <summary>
        /// BtypeID and ShowUnit are the pager's query parameters; once the page loads, focus goes
        /// back to the tree so keyboard navigation continues there.
        /// </summary>
        void RefreshGridData(string btypeId, int showUnit)
        {
            var inputParams = new HashObject();
            inputParams["BtypeID"] = btypeId;
            inputParams["ShowUnit"] = showUnit;
            Form.grid.Pager.Refresh(inputParams, () => Form.BaseInfoTree.Focus(true));
        }

        /// <summary>
        /// Returns "" when nothing is selected, and also when the node data has no TypeID.
        /// </summary>
        string GetSelectedNodeBtypeID()
        {
            if (Form.BaseInfoTree.SelectedNode == null) return "";
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<string>("TypeID", "");
        }

        string GetSelectedNodeBtypeFullName()
        {
            if (Form.BaseInfoTree.SelectedNode == null) return "";
            return (Form.BaseInfoTree.SelectedNode.Data as IHashObject).GetValue<string>("FullName", "");
        }

        /// <summary>
        /// Applies the checkbox state to the whole subtree under the first top-level node; on
        /// collapse, that node is selected and the grid reloaded for it.
        /// </summary>
        internal void OnExpandAllClick(object sender, System.EventArgs e)
        {
            var isExpanded = Form.chkExpandAll.IsChecked;
            ExpendChildNode(Form.BaseInfoTree.ChildNodes[0], isExpanded);
            if (!isExpanded)
            {
                Form.BaseInfoTree.SelectedNode = Form.BaseInfoTree.ChildNodes[0];
                RefreshGridData(GetSelectedNodeBtypeID(), Convert.ToInt32(Form.ddeUnit.Value));
            }
        }

        /// <summary>
        /// Recurses depth-first, so every node below parentNode gets the same expanded state.
        /// </summary>
        private void ExpendChildNode(TreeNode parentNode, bool isExpanded)
        {
            parentNode.IsExpanded = isExpanded;
            if (parentNode.HasChildren)
            {
                foreach (var item in parentNode.ChildNodes)
                {
                    item.IsExpanded = isExpanded;
                    ExpendChildNode(item, isExpanded);
                }
            }
        }

        /// <summary>
        /// The first top-level node is opened, then selection is made by SetTreeSelected("00000").
        /// </summary>
        internal void OnFormLoaded(object sender, System.EventArgs e)
        {
            Form.BaseInfoTree.ChildNodes[0].IsExpanded = true;
            SetTreeSelected("00000");
        }

        /// <summary>
        /// The search is queued on the dispatcher so it runs after the tree has processed its new
        /// data source and focus.
        /// </summary>
        void SetTreeSelected(string btypeId)
        {
            Form.BaseInfoTree.Focus();
            Form.BaseInfoTree.Dispatcher.BeginInvoke(() =>
            {
                ExpendChildNode(Form.BaseInfoTree.ChildNodes[0], Form.chkExpandAll.IsChecked);
                Form.BaseInfoTree.ChildNodes[0].IsExpanded = true;
                var treenodes = Form.BaseInfoTree.ChildNodes.ToAllList();
                TreeNode node = null;
                foreach (var treenode in treenodes)
                {
                    var data = treenode.Data as IHashObject;
                    // While scanning, the first node with a non-empty TypeID is kept as a
                    // fallback. For nodes [root "", A "00001", B "00002"], asking for "00002"
                    // picks B, while asking for "00009" picks A.
                    if (node == null && !string.IsNullOrEmpty(data.GetValue<string>("TypeID", ""))) node = treenode;
                    if (data.GetValue<string>("TypeID", "") == btypeId)
                    {
                        node = treenode;
                        break;
                    }
                }
                // If no node has a TypeID, the first node in the list is used.
                if (node == null) node = treenodes[0];
                // Every ancestor is opened so the chosen node is visible before LocateNode selects
                // it.
                ExpendParentNode(node, true);
                var node_btypeId = (node.Data as IHashObject).GetValue<string>("TypeID");
                var unitType = Convert.ToInt32(Form.ddeUnit.Value);

                Form.BaseInfoTree.LocateNode("TypeID", node_btypeId);
                // The grid is refreshed directly because tree selection events may be detached
                // while this runs from LoadAllBtype.
                RefreshGridData(node_btypeId, unitType);
            });
        }

        /// <summary>
        /// Walks up one parent at a time and stops at a node with no parent.
        /// </summary>
        private void ExpendParentNode(TreeNode childNode, bool isExpended)
        {
            if (childNode.ParentNode != null)
            {
                childNode.ParentNode.IsExpanded = isExpended;
                ExpendParentNode(childNode.ParentNode, isExpended);
            }
        }

        /// <summary>
        /// Reloads the tree using the search text, expands the top-level nodes, then calls loaded;
        /// the selection handler is removed around this so the new data source does not trigger
        /// grid refreshes.
        /// </summary>
        private void LoadAllBtype(WebServiceSucceedEventHandler loaded)
        {
            Service.LoadTreeData(Form.edtFilter.Text, (treeData) =>
            {
                Form.BaseInfoTree.SelectionChanged -= DoTreeSelectionChanged;
                Form.BaseInfoTree.DataSource = treeData;
                foreach (var item in Form.BaseInfoTree.ChildNodes)
                {
                    item.IsExpanded = true;
                }
                loaded();
                // Re-attached only after loaded returns; SetTreeSelected's queued work may run
                // after this point.
                Form.BaseInfoTree.SelectionChanged += DoTreeSelectionChanged;
            });
        }

        /// <summary>
        /// Runs before each print: the page parameters become the "HeadDataSource" header data,
        /// master rows load, and detail rows load in the format of whichever report engine the
        /// sender uses.
        /// </summary>
        public void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            IndustryTradeServer.Helpers.ProcessMessage.SetMessage("HeadDataSource", base.Form.PageParams);
            PrintCommon.LoadPrintMasterData(ref e);
            if (e.Sender.IsUsingCarpaReport)
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            else
                PrintCommon.LoadOldPrintDetailData(ref e);
            // Continues the print that this interceptor held back.
            e.DoReport();
        }

        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        /// <summary>
        /// Print rights use the same insert-style lookup as the button visibility set in SetRight.
        /// </summary>
        public bool HasPrintRight()
        {
            return powerDetail.Detail[FuncDetailPowers.DPrint];
        }

        /// <summary>
        /// Uses the same guard as Modify, so double-clicking while no customer is selected, or
        /// while "00000" is selected, does nothing.
        /// </summary>
        internal void DoGridRowDblClick(object sender, System.EventArgs e)
        {
            var btypeId = GetSelectedNodeBtypeID();
            if (string.IsNullOrEmpty(btypeId) || btypeId.Equals("00000")) return;
            Modify();
        }

        internal void edtFilter_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter runs the search; the tree then reloads with the filter text and selects
            // "00000".
            if (e.Key != System.Windows.Input.Key.Enter) return;
            LoadAllBtype(() => SetTreeSelected("00000"));
        }

        internal void btnSearch_Click(object sender, System.EventArgs e)
        {
            LoadAllBtype(() => SetTreeSelected("00000"));
        }

        internal void DoExportCurreClick(object sender, System.EventArgs e)
        {
            ExportData(ExportType.Current);
        }

        internal void DoExportAllClick(object sender, System.EventArgs e)
        {
            ExportData(ExportType.All);
        }

        /// <summary>
        /// Refresh reloads the tree with the current filter and resets selection to "00000" instead
        /// of keeping the current customer.
        /// </summary>
        internal void DobtnRefreshClick(object sender, System.EventArgs e)
        {
            LoadAllBtype(() => SetTreeSelected("00000"));
        }
    }
}
