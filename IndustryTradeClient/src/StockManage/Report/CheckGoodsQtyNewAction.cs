/*
 * Drives a stock-count editing screen in which goods rows are picked into a grid, a counted
 * quantity (qty4) is entered or imported, and the book quantity, differences and assistant-unit
 * figures are derived for each row by CalcQty. Rows reach the grid from the goods selector, from a
 * server list of goods, or from a count-machine text file that is sent to the server as XML, and
 * book stock can be pulled in separately. Most handlers copy the grid through GetGridDataSource,
 * edit those row objects, assign the list back as DataSource and then tidy placeholder rows.
 * Saving validates the grid and posts it through Service.AddUpdate. Draft building merges rows and
 * splits the differences into a loss bill (vchtype 9) and a gain bill (vchtype 14). The isChange
 * flag is shared by nearly all handlers; it is cleared after a successful save and decides whether
 * closing asks to save.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
using Carpa.Collections;
using System.Text;
using IndustryTradeServer.StockManage.Report.Proxy;
using Galbenia.Windows.Gaml;
using System.Windows.Controls;
using CommonClient.Selector;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using CommonClient.Bills.BillsDraft;
using CommonClient.Bills;
using Carpa.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Collections;
using System.IO;
using CommonClient.Message;
using CommonClient.CommonBox;
using CommonClient.Report;
namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// Grid rows are hash objects keyed by field names. Fields the logic depends on: ptypeid marks
    /// a row as holding goods, qty4 is the counted quantity in the row unit nunit, baseqty is the
    /// book quantity in the base unit, and baseqtyfact is the counted quantity in the base unit.
    /// Unit 1 is the base unit, and units 2 and 3 relate to it through unitrate1 and unitrate2.
    /// </summary>
    public class CheckGoodsQtyNewAction : BaseReportAction<CheckGoodsQtyNewForm, CheckGoodsQtyNewServiceProxy>
    {
        /// <summary>
        /// Callback shape that accepts a follow-up action; PromoteClose matches it, so draft
        /// creation can run the close prompt first and only then load the new drafts.
        /// </summary>
        private delegate void AfterCreateDraft(Action doAfter = null);
        //当前表格是否更改
        private bool isChange = false;
        /// <summary>
        /// True while the goods selector rebuilds the grid; DoSelectionColumnChange returns early
        /// while it is set, so rows being replaced are not wiped. FocusNextEditColumn resets it
        /// after focus moves.
        /// </summary>
        private bool isSelector = false;
        /// <summary>
        /// Read from the IsAdd query parameter during Initialize and passed to Service.AddUpdate on
        /// every save.
        /// </summary>
        public bool isadd;
        //判断存货是否启用辅助数量
        private bool AssistantQty;
        public bool ispandianjiImport = false;

        public CheckGoodsQtyNewAction(CheckGoodsQtyNewForm form)
            : base(form)
        { }

        public CheckGoodsQtyNewAction()
            : base()
        { }

        /// <summary>
        /// The form layout is read from the gaml resource at the given path; the typed form
        /// returned is what every handler reaches through Form.
        /// </summary>
        protected override CheckGoodsQtyNewForm CreateForm()
        {
            return GamlReader.LoadForm<CheckGoodsQtyNewForm>("StockManage/Report/CheckGoodsQtyNew.gaml");
        }

        public override void Initialize()
        {
            // Read before base.Initialize, so the flag already holds the service value once the
            // base initialisation has run.
            AssistantQty = Service.IsShowAssistantQtyTotal();
            base.Initialize();
            lblCondition.Width = 900;
            // An empty date falls back to the server login date. DefaultValue then keeps this
            // value so DoDateOnChange can put it back if the user clears the field.
            Form.date.Text = string.IsNullOrEmpty(Form.date.Text) ? ServerContext["LogInDate"].ToString() : Form.date.Text;
            Form.date.DefaultValue = Form.date.Text;
            Form.kfullname.Value = PageParams.GetValue<string>("kfullname");
            // Decides add versus update for the later save; it comes from the query parameters,
            // not from the page parameters used for the warehouse name above.
            isadd = queryParams.GetValue<bool>("IsAdd");
            // The loading handler adds the custom items and the loaded handler shows or hides
            // them, so both must stay attached for the menu to work.
            Form.grid.PopopMenuLoading += DoMainGridPopopMenuLoading;
            Form.grid.PopopMenuLoaded += DoMainGridPopopMenuLoaded;
            // Both selectors are limited to lookup by name.
            SetXWSelectorSelectOptions(Form.edteType1, new List<BaseSelectOption>() { BaseSelectOption.InputName });
            SetXWSelectorSelectOptions(Form.edteType2, new List<BaseSelectOption>() { BaseSelectOption.InputName });
            // Sets the grid's default visible columns by display caption, with the book, counted
            // and difference quantities among them.
            CommonFunc.SetGridDefaultColumns(Form.grid, "存货全名,单位,存货条码,实盘数,账面数,差异数,盘点备注", "", false);
        }

        /// <summary>
        /// 弹出菜单加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Five items are added. The first two are matched later by their Text in
            // DoMainGridPopopMenuLoaded, so renaming either caption here also requires changing
            // that method, or the item will always show.
            MenuItem clearColumnItem = new MenuItem();
            clearColumnItem.Text = "整列清空";
            clearColumnItem.Click += DoClearColumn;
            e.PopupMenu.Items.Add(clearColumnItem);
            MenuItem inQtyItem = new MenuItem();
            inQtyItem.Text = "引入账面数";
            inQtyItem.Click += DoInQtyColumn;
            e.PopupMenu.Items.Add(inQtyItem);
            MenuItem menuItem = new MenuItem();
            menuItem.Text = "删除一行";
            // Starts a new group so the row operations are set apart from the two column
            // operations above.
            menuItem.BeginGroup = true;
            menuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "前插一行";
            // Tags the insert items with the shared bill popup item values so code that reads
            // TBillPopupItem can identify them.
            menuItem.Tag = TBillPopupItem.InsertUp;
            menuItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Text = "后插一行";
            menuItem.Tag = TBillPopupItem.InsertDown;
            menuItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(menuItem);
        }
        /// <summary>
        /// Inserts a blank row above the selected one through the CM grid and marks the screen as
        /// changed.
        /// </summary>
        internal virtual void DoAddOneRowUp(object sender, EventArgs e)
        {
            CMXWGrid grid = Form.GetControl <CMXWGrid>("grid");
            grid.CMAddOneRowUp();
            this.isChange = true;
        }
        /// <summary>
        /// Same as DoAddOneRowUp, but the blank row goes below the selection.
        /// </summary>
        internal virtual void DoAddOneRowDown(object sender, EventArgs e)
        {
            CMXWGrid grid = Form.GetControl <CMXWGrid>("grid");
            grid.CMAddOneRowDown();
            this.isChange = true;
        }
        protected override void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
            // The base menu handling runs first, then the two custom items are adjusted.
            base.DoMainGridPopopMenuLoaded(sender, e);

            foreach (MenuItem item in e.PopupMenu.Items)
            {
                // Both column items start disabled and hidden and are shown only when at least one
                // row holds goods and the focused column is qty4; any other column, or an empty
                // grid, keeps them hidden.
                if (item.Text == "整列清空")
                {
                    item.IsEnabled = false;
                    item.IsVisible = false;
                    // Continue skips to the next menu item, leaving this one hidden when the grid
                    // holds no goods.
                    if (!CheckHasData()) continue;
                    if (Form.grid.FocusedColumn != null)
                        if (Form.grid.FocusedColumn.DataField == "qty4")
                        {
                            item.IsEnabled = true;
                            item.IsVisible = true;
                        }
                }
                else if (item.Text == "引入账面数")
                {
                    item.IsEnabled = false;
                    item.IsVisible = false;
                    if (!CheckHasData()) continue;
                    if (Form.grid.FocusedColumn != null)
                        if (Form.grid.FocusedColumn.DataField == "qty4")
                        {
                            item.IsEnabled = true;
                            item.IsVisible = true;
                        }
                }
            }
        }
        /// <summary>
        /// Returns true at the first row whose ptypeid is non-empty; an empty grid or one with only
        /// blank rows gives false.
        /// </summary>
        private bool CheckHasData()
        {
            bool hasData = false;
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                if (Form.grid.CMGetRowData(i) != null && !string.IsNullOrEmpty(Form.grid.CMGetRowData(i).GetValue<string>("ptypeid")))
                {
                    hasData = true;
                    break;
                }

            }
            return hasData;
        }
        /// <summary>
        /// 整列清空
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoClearColumn(object sender, EventArgs e)
        {
            // Only rows whose qty4 is non-zero are touched, so isChange stays unchanged when there
            // is nothing to clear.
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject  rowData = Form.grid.GetRowData(i);

                if (rowData == null) continue;

                if (rowData.GetValue<double>("qty4") != 0)
                {
                    rowData["qty4"] = 0;
                    // Resetting isintfimport to 0 means the next count-machine import replaces
                    // qty4 for this row instead of adding to it (see ImportRecord).
                    rowData["isintfimport"] = 0;
                    // Passing the row index makes CalcQty push the recomputed row back into the
                    // grid straight away.
                    CalcQty(rowData, i);
                    isChange = true;
                }
            }
        }

        /// <summary>
        /// 引入账面数量的记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoInQtyColumn(object sender, EventArgs e)
        {
            // Service.CheckLimit runs before any row is changed.
            Service.CheckLimit();
            if (Form.grid.RecordCount < 1) return;
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject rowData = Form.grid.GetRowData(i);
                if (rowData == null) continue;
                // Copies the book quantity, already expressed in the row unit, into the counted
                // quantity. For example, qty3 = 12 gives qty4 = 12, CalcQty then finds a zero
                // difference and sets baseqtyfact equal to baseqty.
                rowData["qty4"] = rowData.GetValue<string>("qty3");
                rowData["isintfimport"] = 0;
                CalcQty(rowData, i);
            }
            // Set once after the loop, even when every row was null.
            isChange = true;
        }

        /// <summary>
        /// 设置XWSelector下拉选项
        /// </summary>
        /// <returns></returns>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // The option list is stored in the selector's page parameters under SelectOption,
            // where the selector reads it when it opens.
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }


        /// <summary>
        /// 删除选中行
        /// </summary>
        internal override void DoDeleteOneRow(object sender, EventArgs e)
        {
            // Removes the selected row through the CM grid helper and marks the screen as changed.
            CMXWGrid grid = Form.GetControl<CMXWGrid>("grid");
            grid.CMDeleteSelectRow();
            this.isChange = true;
        }


        /// <summary>
        /// 检查只读方法
        /// </summary>
        /// <param name="isadd"></param>
        private void CheckReadOnly(bool isadd)
        {
            // The two selector edits can be changed only when the screen is adding a new count.
            Form.edteType1.IsReadOnly = !isadd;
            Form.edteType2.IsReadOnly = !isadd;
        }

        /// <summary>
        /// 查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // The query form for this screen uses the stock-count list condition built from the
            // current report parameters.
            return queryCondition.CheckStockListAddCondition();
        }
        /// <summary>
        /// 检查表格是否有重复存货，确认后保存
        /// </summary>
        /// <param name="onSuccess"></param>
        private void CheckRepeatPtypeAndSave(Action onSuccess)
        {
            // Builds one key per goods row from ptypeid, trimmed lower-case blockno, prodate,
            // ftypeid, stypeid, c3typeid and c4typeid joined with "&". The first row with a key is
            // remembered; each later row with the same key adds a message giving both 1-based row
            // numbers. For example, matching rows at indexes 1 and 4 produce "第5行…与第2行…重复". With
            // no duplicates the data is saved at once; otherwise the user confirms and saving
            // happens only on Yes.
            MessageComm msg = new MessageComm();
            Dictionary<string, int> kvPtype = new Dictionary<string, int>();
            for (int i = 0; i < Form.grid.RecordCount - 1; i++)
            {
                IHashObject rowData = Form.grid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                {
                    continue;
                }
                // The blockno is compared case-insensitively and the other parts exactly after
                // trimming, so "A1" and "a1 " count as the same batch.
                string str = (rowData.GetValue<string>("ptypeid").Trim() + "&" + rowData.GetValue<string>("blockno").Trim().ToLower() + "&" + rowData.GetValue<string>("prodate") + "&" + rowData.GetValue<string>("ftypeid").Trim()
                    + "&" + rowData.GetValue<string>("stypeid").Trim() + "&" + rowData.GetValue<string>("c3typeid").Trim() + "&" + rowData.GetValue<string>("c4typeid").Trim());
                if (!kvPtype.ContainsKey(str)) kvPtype.Add(str, i);
                else
                {
                    msg.AddMsg(string.Format("第{0}行存货【{2}】与第{1}行存货【{2}】重复，", i + 1, kvPtype[str] + 1, rowData.GetValue<string>("pfullname")));
                }
            }
            if (!msg.HasMsg())
            {
                SaveData(onSuccess);
            }
            else
            {
                msg.AddMsg("是否继续？");
                msg.ConfirmYesNo();
                // The handler is attached after ConfirmYesNo is called and runs once the dialog
                // settles; any answer other than Yes leaves the data unsaved.
                msg.OnSettled += (result) =>
                {
                    if (result == TMessageResult.mrYes) SaveData(onSuccess);
                };
            }

        }
        /// <summary>
        /// Packs the grid rows under List. Form data is extended with the warehouse name, the text
        /// of both selectors and the query Date as jiezhidate, and the query KTypeId is added
        /// alongside. All of it is sent in one Service.AddUpdate call.
        /// </summary>
        private void SaveData(Action onSuccess)
        {
            var gridData = new HashObject();
            gridData["List"] = Form.grid.SaveData();
            IHashObject FormData = Form.SaveData();
            FormData["kfullname"] = Form.kfullname.Value;
            FormData["efullname1"] = Form.edteType1.Text;
            FormData["efullname2"] = Form.edteType2.Text;
            FormData["jiezhidate"] = queryParams.GetValue<string>("Date");
            gridData["FormData"] = FormData;
            gridData["KTypeId"] = queryParams.GetValue<string>("KTypeId");
            Service.AddUpdate(isadd, gridData, result =>
            {
                // The failure message is raised through UIUtils.CheckError before isChange is
                // reset and before onSuccess runs.
                UIUtils.CheckError(!result, "表格中的存货已经被删除或分类，保存失败。");
                isChange = false;
                if (onSuccess != null) onSuccess();
            });
        }
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnSaveClick(object sender, EventArgs e)
        {
            // A successful save completes the form through DoOk.
            CheckAndSave(() => Form.DoOk());
        }

        /// <summary>
        /// Runs its checks in a fixed order: blank rows are cleared, then at least one goods row,
        /// the counting person and the count date are required, then no blockno may contain a
        /// double quote. The duplicate check runs last and performs the actual save.
        /// </summary>
        private void CheckAndSave(Action onSuccess)
        {
            //检查数据后保存
            ClearEmptyRow();
            // Starts as true and becomes false at the first row with a ptypeid, so an all-blank
            // grid fails the check below.
            bool retEmpty = true;
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                var rowData = Form.grid.GetRowData(i);
                if (rowData != null && !string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                {
                    retEmpty = false;
                    break;
                }
            }
            UIUtils.CheckError(retEmpty, "请至少录入一行数据。");
            // edteType1 holds the counting person, named in the message; its Value, not its Text,
            // must be non-empty.
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(Form.edteType1.Value)), "请选择盘点人！");
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(Form.date.Value)), "请选择盘点时间！");
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject rowData = Form.grid.GetRowData(i);
                if (rowData != null)
                {
                    string blockno = rowData.GetValue<string>("blockno");
                    //存在批号，需要检查是否有未允许的字符
                    if (!string.IsNullOrEmpty(blockno))
                    {
                        // The row number in the message is 1-based.
                        UIUtils.CheckError(blockno.IndexOf("\"") >= 0, string.Format("第{0}行[批号]不允许有特殊字符“\"”。", i + 1));
                    }
                }

            }
            CheckRepeatPtypeAndSave(onSuccess);
        }

        /// <summary>
        /// 删除表格中的空行
        /// </summary>
        private void ClearEmptyRow()
        {
            // Clears the contents of row objects that have no ptypeid instead of removing rows, so
            // the grid row count and the indexes used by later loops do not change.
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                var rowData = Form.grid.GetRowData(i);
                if (rowData != null)
                {
                    if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) Form.grid.GetRowData(i).Clear();
                }
            }
        }
        /// <summary>
        /// 查询条件后处理事件
        /// </summary>
        protected override void AfterQueryConditonClick()
        {
            // Looks up the warehouse name in the local base-info cache by the new KTypeId; an
            // empty result leaves the current name unchanged.
            string kfullname = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", queryParams.GetValue<string>("KTypeId"));
            if (kfullname != "") Form.kfullname.Value = kfullname;
            lblCondition.Text = basicParams.QueryParamStr;
            // A new query condition can mean a different warehouse or date, so all counted and
            // book figures are wiped, as DoBtnQueryConditonClick warns beforehand.
            ClearPandianData();
        }

        /// <summary>
        /// Zeroes the counted, book and base quantities and the import flag on a copy of every row,
        /// then recomputes the derived fields with needCalcBase false so baseqtyfact stays 0. The
        /// copy is then assigned back, placeholders are emptied, a trailing blank row is kept and
        /// the first row is selected. An empty grid returns at once.
        /// </summary>
        private void ClearPandianData()
        {
            if (Form.grid.RecordCount == 0) return;

            var data = GetGridDataSource();

            for (int i = 0; i <= data.Count - 1; i++)
            {
                var rowData = data[i] as HashObject;
                if (rowData != null)
                {
                    rowData["qty4"] = 0; rowData["qty3"] = 0; rowData["baseqtyfact"] = 0;
                    rowData["baseqty"] = 0; rowData["isintfimport"] = 0;
                    CalcQty(rowData, -1, false);
                }
            }
            Form.grid.DataSource = data;
            ClearEmptyRowData();
            CustomAppendGridRow();
            Form.grid.SelectedRowIndex = 0;
        }


        /// <summary>
        /// 生成草稿
        /// </summary>
        /// <param name="needLoadDraft"></param>
        private void CreateDraftBill(bool needLoadDraft, AfterCreateDraft afterCreateDraft = null)
        {
            // Checks the row differences first, then builds a loss header (vchtype 9) and a gain
            // header (vchtype 14) as drafts dated on the login date. FormatBillData splits the
            // merged rows between them, and each non-empty list gets a bill number and is
            // processed as a draft. A positive return code increments the voucher number and
            // records the type and code of the new draft. A message then reports the counts, and
            // its callback passes control to afterCreateDraft or loads the drafts directly.
            string logindate = ServerContext["LogInDate"].ToString();

            if (!CheckQty()) return;

            //报溢单，报损单
            string ktypeId;
            string eTypeId;
            string projectId;
            IHashObjectList buildBills = new HashObjectList();
            IHashObject billData;
            int gaincount = 0;
            int losecount = 0;
            BillData billdataBs;
            BillData billdataBy;
            ktypeId = queryParams.GetValue<string>("KTypeId");

            // With an empty warehouse id the loss and gain drafts carry no warehouse.
            if (ktypeId == null || ktypeId == "00000" || !Service.CheckKtypeIdIsSon(ktypeId)) ktypeId = ""; //若是非末级仓库，则按“不区分仓库”生成报损和报溢单
            
            eTypeId = "";
            projectId = "";
            // The top record for vchtype 9 supplies the difatype (from rec) and atypeid of the
            // loss draft; the same is done for vchtype 14 below.
            IHashObject top = Service.GetTopOtype(9);
            //buildbills报损单
            billdataBs = new BillData();
            billdataBs.billdate = Convert.ToDateTime(logindate);
            billdataBs.vchtype = 9;
            billdataBs.ktypeid = ktypeId;
            billdataBs.draft = 1;
            // Both drafts are ordinary, not red-word, bills, marked with draft = 1.
            billdataBs.redword = "F";
            billdataBs.ndxsummary = "库存盘点生成的报损单";
            billdataBs.etypeid = eTypeId;
            billdataBs.projectid = projectId;
            billdataBs.inputno = GlobalStaticParams.CurrOperatorName;
            billdataBs.difatype = top.GetValue<int>("rec");
            billdataBs.atypeid = top.GetValue<string>("atypeid");
            //buildbills报溢单
            IHashObject top2 = Service.GetTopOtype(14);
            billdataBy = new BillData();
            billdataBy.billdate = Convert.ToDateTime(logindate);
            billdataBy.vchtype = 14;
            billdataBy.ktypeid = ktypeId;
            billdataBy.draft = 1;
            billdataBy.redword = "F";
            billdataBy.ndxsummary = "库存盘点生成的报溢单";
            billdataBy.etypeid = eTypeId;
            billdataBy.projectid = projectId;
            billdataBy.inputno = GlobalStaticParams.CurrOperatorName;
            billdataBy.difatype = top2.GetValue<int>("rec");
            billdataBy.atypeid = top2.GetValue<string>("atypeid");
            // Uses the grid's saved rows, so the drafts reflect what is shown, including edits not
            // yet saved.
            IList list = Form.grid.SaveData();
            IList<BillDetail> listBS = new List<BillDetail>();//报损单商品列表
            IList<BillDetail> listBY = new List<BillDetail>();//报溢单商品列表
            FormatBillData(list, listBS, listBY);
            if (listBS != null && listBS.Count != 0)
            {
                BillData billdata = billdataBs;
                billdata.Details = listBS;
                // The number is taken for the login date; IncVchNumber is called only after the
                // draft reports a positive code.
                billdata.billnumber = Service.GetNumber(9, logindate);
                BillDraft bd = new BillDraft(9, billdata);
                bd.Process(result =>
                {
                    if (result.retCode > 0)
                    {
                        Service.IncVchNumber(billdataBs.vchtype, logindate);
                        billData = new HashObject();
                        billData["VchType"] = billdataBs.vchtype;
                        billData["Vchcode"] = result.retCode;
                        // A clone is stored because billData is reused for the gain draft below.
                        buildBills.Add(billData.Clone());
                        losecount++;
                    }
                });
            }
            if (listBY != null && listBY.Count != 0)
            {
                BillData billdata2 = billdataBy;
                billdata2.Details = listBY;
                billdata2.billnumber = Service.GetNumber(14, logindate);
                //计算合计
                billdata2.total = billdata2.billtotal = SumTotal(listBY);
                BillDraft bd2 = new BillDraft(14, billdata2);
                bd2.Process(result2 =>
                {
                    if (result2.retCode > 0)
                    {
                        Service.IncVchNumber(billdataBy.vchtype, logindate);
                        billData = new HashObject();
                        billData["VchType"] = billdataBy.vchtype;
                        billData["Vchcode"] = result2.retCode;
                        buildBills.Add(billData.Clone());
                        gaincount++;
                    }
                });
            }

            // The four branches differ only in the message text. In the first three,
            // afterCreateDraft receives a follow-up that loads the drafts when needLoadDraft is
            // set; without a callback the drafts load directly. When nothing was produced,
            // afterCreateDraft receives null, so for example PromoteClose still runs with no draft
            // to open.
            if (gaincount != 0 && losecount != 0) MessageBox.Show(string.Format("成功生成{0}张报损单草稿和{1}张报溢单草稿。",losecount,gaincount), () => {
                if (afterCreateDraft != null) afterCreateDraft(() => {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                });
                else
                {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                }
            });
            else if (gaincount != 0 && losecount == 0) MessageBox.Show(string.Format("成功生成{0}张报溢单草稿。", gaincount), () => {
                if (afterCreateDraft != null) afterCreateDraft(() => {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                });
                else
                {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                }
            });
            else if (gaincount == 0 && losecount != 0) MessageBox.Show(string.Format("成功生成{0}张报损单草稿。", losecount), () => {
                if (afterCreateDraft != null) afterCreateDraft(() => {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                });
                else
                {
                    if (needLoadDraft)
                    {
                        LoadDraftBill(buildBills);
                    }
                }
            });
            else if (gaincount == 0 && losecount == 0) MessageBox.Show("无差异数量，不需要生成草稿。", () => {
                if (afterCreateDraft != null) afterCreateDraft(null);
            });
        }

        /// <summary>
        /// Opens each recorded draft through BillInterFace.AllLoadBill in draft mode; entries whose
        /// Vchcode is not positive are skipped.
        /// </summary>
        private void LoadDraftBill(IHashObjectList buildBills)
        {
            BillInterFace billinterFace = new BillInterFace();
            for (int i = 0; i <= buildBills.Count - 1; i++)
            {
                if (!(buildBills[i].GetValue<int>("Vchcode", 0) > 0)) continue; //没有生成草稿单据

                FunParams funParams = new FunParams();
                funParams.vchtype = buildBills[i].GetValue<int>("VchType", 0);
                funParams.vchcode = buildBills[i].GetValue<int>("Vchcode", 0);
                funParams.lbDraft = true;
                billinterFace.AllLoadBill(funParams);
            }
        }

        /// <summary>
        /// Adds up the line totals of the gain list; an empty list gives 0.
        /// </summary>
        private double SumTotal(IList<BillDetail> listBY)
        {
            double total = 0;
            foreach (var columns in listBY)
            {
                total += columns.total;
            }
            return total;
        }

        /// <summary>
        /// 组织报损报溢单单据数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="listBS"></param>
        /// <param name="listBY"></param>
        private void FormatBillData(IList list, IList<BillDetail> listBS, IList<BillDetail> listBY)
        {
            // Merges grid rows into one detail per goods, batch, production date, custom fields
            // and equal book quantity, then turns each merged difference into a loss or gain line.
            // Merged rows add their counted base quantities while the book quantity is counted
            // once. For example, two rows of one batch with book 10 and counts 4 and 5 give qty 9
            // and qtyother 10, so difNum is -1 and a loss line for 1 is produced.
            IList<BillDetail> temp = new List<BillDetail>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null) continue;
                // Each row is cloned before it is read, so the grid's saved list is not changed by
                // the merge.
                var rowData = (list[i] as IHashObject).Clone();
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) continue;
                int index = -1; //查询是否有存货条码对应的存货，没有则返回-1
                for (int j = 0; j < temp.Count; j++)
                {
                    // The batch number is compared case-insensitively and c3typeid and c4typeid
                    // after trimming; the last condition requires the boxed book quantities to be
                    // equal, so rows of one batch with different book figures stay separate.
                    if (temp[j].ptypeid.Equals(rowData.GetValue<string>("ptypeid"))
                        && temp[j].prodate.Equals(rowData.GetValue<string>("prodate"))
                        && temp[j].blockno.Equals(rowData.GetValue<string>("blockno"), StringComparison.CurrentCultureIgnoreCase)
                        && temp[j].ftypeid.Equals(rowData.GetValue<string>("ftypeid"))
                        && temp[j].stypeid.Equals(rowData.GetValue<string>("stypeid"))
                        && temp[j].c3typeid.Trim().Equals(rowData.GetValue<string>("c3typeid").Trim())
                        && temp[j].c4typeid.Trim().Equals(rowData.GetValue<string>("c4typeid").Trim())
                        && object.Equals(temp[j].qtyother, rowData.GetValue<double>("baseqty", 0))  //基本单位账面数
                        )
                    {
                        index = j;
                        break;
                    }
                }
                if (index != -1) //修改某商品
                {
                    // A merged line takes the unit from defpandianunit, while a new line below
                    // takes nunit.
                    temp[index].unit = rowData.GetValue<int>("defpandianunit");
                    temp[index].qty = temp[index].qty + Func.ToQty(rowData.GetValue<double>("baseqtyfact")); //基本单位实盘数
                    // The larger base book quantity is kept, so it is not added again when a
                    // second row merges.
                    if (Func.ToQty(rowData.GetValue<double>("baseqty")) > temp[index].qtyother) temp[index].qtyother = Func.ToQty(rowData.GetValue<double>("baseqty")); //基本单位账面数
                }
                else //新增某商品
                {
                    BillDetail model = new BillDetail();
                    model.ptypeid = rowData.GetValue<string>("ptypeid");
                    model.qty = Func.ToQty(rowData.GetValue<double>("baseqtyfact"));  //基本单位实盘数
                    model.qtyother = Func.ToQty(rowData.GetValue<double>("baseqty"));   //基本单位账面数
                    // Lines start with no tax, a discount factor of 1 and usedtype 1.
                    model.tax = 0;
                    model.discount = 1;
                    model.usedtype = 1;
                    model.unit = rowData.GetValue<int>("nunit");
                    model.unitrate1 = rowData.GetValue<double>("unitrate1");
                    model.unitrate2 = rowData.GetValue<double>("unitrate2");
                    model.prodate = rowData.GetValue<string>("prodate");
                    model.blockno = rowData.GetValue<string>("blockno");
                    model.ftypeid = rowData.GetValue<string>("ftypeid");
                    model.stypeid = rowData.GetValue<string>("stypeid");
                    model.c3typeid = rowData.GetValue<string>("c3typeid").Trim();
                    model.c4typeid = rowData.GetValue<string>("c4typeid").Trim();
                    temp.Add(model);
                }
            }
            for (int i = 0; i < temp.Count; i++)
            {
                BillDetail columns = temp[i];
                // Lines whose counted and book quantities are equal fall through both branches and
                // go into neither list.
                double difNum = columns.qty - columns.qtyother; //基本单位差异数合计
                // Errors name the goods by its full name from the local cache. The difference is
                // also converted into both assistant units and each result is checked against the
                // same cap of 100000000.
                UIUtils.CheckError(Func.ToQty(Math.Abs(difNum)) > 100000000, string.Format("存货[{0}]基本单位差异数合计过大，不能生成草稿。", LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", columns.ptypeid)));
                UIUtils.CheckError(Func.ToQty(Math.Abs(ConvertQtyByUnit(1, difNum, columns.unitrate1, columns.unitrate2, 2))) > 100000000, string.Format("存货[{0}]差异辅助数量1合计过大，不能生成草稿。", LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", columns.ptypeid)));
                UIUtils.CheckError(Func.ToQty(Math.Abs(ConvertQtyByUnit(1, difNum, columns.unitrate1, columns.unitrate2, 3))) > 100000000, string.Format("存货[{0}]差异辅助数量2合计过大，不能生成草稿。", LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", columns.ptypeid)));
                if (difNum < 0) //报损
                {
                    columns.vchcode2 = 0;
                    columns.vchtype2 = 9;
                    // The line quantity becomes the size of the shortfall and qtyother is cleared,
                    // so the line no longer carries the book figure.
                    columns.qty = Func.ToQty(Math.Abs(difNum));
                    columns.qtyother = 0;
                    listBS.Add(columns);
                }
                else if (difNum > 0) //报溢
                {
                    // Gain lines are priced with the goods price from the service. For example,
                    // counted 12 against book 10 with a price of 3.5 gives qty 2 and total 7,
                    // which must also stay within the cap.
                    double price = Service.GetPtypePrice(columns.ptypeid);
                    columns.vchcode2 = 0;
                    columns.vchtype2 = 14;
                    columns.qty = Func.ToQty(Math.Abs(difNum));
                    columns.qtyother = 0;
                    columns.price = price;
                    columns.total = Func.ToTotal(columns.qty * price);
                    UIUtils.CheckError(Func.ToQty(Math.Abs(columns.total)) > 100000000, string.Format("存货[{0}]金额合计过大，不能生成草稿。", LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", columns.ptypeid)));
                    listBY.Add(columns);
                }
            }
        }

        /// <summary>
        /// 生成草稿前先检查差异数量
        /// </summary>
        /// <returns></returns>
        private bool CheckQty()
        {
            // Looks at every goods row, treating an empty difference field as 0, and collects a
            // 1-based row message for any base or assistant difference above 100000000 in size. If
            // anything was collected, a warning is shown and false stops draft creation; a double
            // quote in a batch number raises an error at once instead.
            MessageComm msg = new MessageComm();
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                var rowData = Form.grid.GetRowData(i);
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                {
                    continue;
                }
                String blockno = rowData.GetValue<String>("blockno");
                // 存在批号，需要检查是否有未允许的字符
                if (!string.IsNullOrEmpty(blockno))
                {
                    UIUtils.CheckError(blockno.IndexOf("\"") >= 0, string.Format("第{0}行[批号]不允许有特殊字符“\"”。", i + 1));
                }
                double baseqtydiff = string.IsNullOrEmpty(rowData.GetValue<string>("baseqtydiff")) ? 0 : rowData.GetValue<double>("baseqtydiff");
                double fzqtydiff = string.IsNullOrEmpty(rowData.GetValue<string>("fzqtydiff")) ? 0 : rowData.GetValue<double>("fzqtydiff");
                double fzqtydiff2 = string.IsNullOrEmpty(rowData.GetValue<string>("fzqtydiff2")) ? 0 : rowData.GetValue<double>("fzqtydiff2");
                if (Math.Abs(baseqtydiff) > 100000000) msg.AddMsg(string.Format("第{0}行基本单位差异数过大，不能生成草稿。", i + 1));
                if (Math.Abs(fzqtydiff) > 100000000) msg.AddMsg(string.Format("第{0}行差异辅助数量1过大，不能生成草稿。", i + 1));
                if (Math.Abs(fzqtydiff2) > 100000000) msg.AddMsg(string.Format("第{0}行差异辅助数量2过大，不能生成草稿。", i + 1));
            }
            if (msg.HasMsg())
            {
                msg.ShowWarningMsg();
                return false;
            }
            return true;
        }

        internal void BtnCheckMachineClick(object sender, EventArgs e)
        {
            // Only a single .txt file can be chosen.
            OpenFileDialog openFile = new OpenFileDialog
            {
                Filter = "Text Files(*.txt)|*.txt",
                FilterIndex = 1,
                Multiselect = false
            };
            int pandiancout = 0;
            string fileName = "盘点";
            HashObjectList openedDataSource = new HashObjectList();
            // Nothing is read until the user confirms; the file dialog opens inside the
            // confirmation callback.
            MessageBox.ConfirmOk("该操作会将盘点机的数据导入实盘数，是否继续？" + Environment.NewLine + "（数据格式请参考帮助文档）", () =>
            {
                // Cancelling the dialog ends the import without a message.
                if (openFile.ShowDialog() == false) return;

                StreamReader sreader = openFile.File.OpenText();
                try
                {
                    // The extension is compared with an exact Equals, so only a lower-case ".txt"
                    // passes.
                    UIUtils.CheckError(!Path.GetExtension(openFile.File.Name).Equals(".txt"), "只支持txt文件，请重新使用盘点机接口功能。");
                    fileName = Path.GetFileNameWithoutExtension(openFile.File.Name);
                    UIUtils.CheckError(sreader.EndOfStream, "文件中无有效内容，请重新选择。");
                    int i = 0;
                    while (!sreader.EndOfStream)
                    {
                        // Each trimmed line is split on "~"; a line such as "K01~B123~3.5" gives
                        // three fields and becomes one record, and any other shape goes to
                        // CheckTxtFormat.
                        string[] fileds = sreader.ReadLine().Trim().Split(new char[] { '~' });
                        i++;
                        if (fileds.Length == 3)
                            openedDataSource.Add(CreateRowData(fileds));
                        else
                            CheckTxtFormat(i, fileds);
                    }
                    // The count is taken before the empty check, and the reader is closed in the
                    // finally block whether or not a check fails.
                    pandiancout = openedDataSource.Count;
                    UIUtils.CheckError(openedDataSource.Count == 0, "文件中无有效内容，请重新选择。");
                }
                finally
                {
                    sreader.Close();
                }
                // Runs only after the reader is closed and at least one record was read.
                ImportPanDianData(openedDataSource, fileName);
            });
        }
        /// <summary>
        /// A blank line splits into a single empty field and is skipped; any other wrong field
        /// count raises an error naming the 1-based line and the expected layout.
        /// </summary>
        private void CheckTxtFormat(int i, string[] fileds)
        {
            if (fileds.Length == 1 && fileds[0] == "")
                return;
            UIUtils.CheckError(true, string.Format("盘点机导入文件第[{0}]行错误，软件支持的数据格式为:仓库编号~存货条码~盘点数量", i));
        }
        /// <summary>
        /// Applies rows returned by the server to a copy of the grid. A row flagged isexistgrid = 1
        /// is matched through rowindex to the RowNo that GetGridDataSource set. Other rows fill the
        /// next empty slot or are appended. The grid is then rebound and placeholders emptied.
        /// </summary>
        private void ImportRecord(IList list)
        {
            IList data = GetGridDataSource();
            int importRow = 0;
            for (int i = 0; i < list.Count; i++)
            {
                IHashObject rowData = (IHashObject)list[i];
                int unit = rowData.GetValue<int>("defpandianunit");
                double unitrate1 = rowData.GetValue<double>("unitrate1");
                double unitrate2 = rowData.GetValue<double>("unitrate2");
                // baseqtyunit is converted from the base unit into the target unit below; for
                // example, 24 with unitrate1 12 and target unit 2 gives 2.
                double unitqty = rowData.GetValue<double>("baseqtyunit");
                if (rowData.GetValue<int>("isexistgrid") == 1)
                {
                    IHashObject gridrowdata = FindPtypeRowData(data, rowData.GetValue<int>("rowindex"));
                    if (gridrowdata == null || string.IsNullOrEmpty(gridrowdata.GetValue<string>("ptypeid"))) continue;
                    // The first machine import into a row whose flag is 0 replaces the manual
                    // qty4; the flag is then 1, so later imports into that row add to it.
                    if (gridrowdata.GetValue<int>("isintfimport", 0) == 0) gridrowdata["qty4"] = 0;
                    gridrowdata["isintfimport"] = 1;
                    // The base quantity is converted into the row's own nunit and rounded to 4
                    // places before being added to qty4.
                    double inputQty = Func.Round(ConvertQtyByUnit(1, unitqty, unitrate1, unitrate2, gridrowdata.GetValue<int>("nunit", 1)), 4);
                    gridrowdata["defpandianunit"] = unit;
                    gridrowdata["qty4"] = gridrowdata.GetValue<double>("qty4", 0) + inputQty;
                    // An existing comment on the row is kept; only an empty one is filled with the
                    // import marker.
                    if (string.IsNullOrEmpty(gridrowdata.GetValue<string>("pandiancomment"))) gridrowdata["pandiancomment"] = "盘点机导入";
                    CalcQty(gridrowdata);
                }
                else
                {
                    // importRow carries over between records, so each new row searches onward from
                    // the slot used by the previous one.
                    importRow = GetNextEmptyDataSetRow(data, importRow);
                    // For a new row, qty4 is expressed in defpandianunit, not nunit.
                    rowData["qty4"] = Func.Round(ConvertQtyByUnit(1, unitqty, unitrate1, unitrate2, unit), 4);
                    rowData["isintfimport"] = 1;
                    rowData["pandiancomment"] = "盘点机导入";
                    CalcQty(rowData);
                    if (importRow > data.Count - 1)
                    {
                        data.Add(rowData);
                    }
                    else data[importRow] = rowData;
                }
            }
            // Rebinding is needed because the edits were made on the copied list, not on the grid
            // rows.
            Form.grid.DataSource = data;
            ClearEmptyRowData();
        }

        /// <summary>
        /// Returns the first row whose RowNo equals rowNo, or null when none does; rows without
        /// RowNo read as -1.
        /// </summary>
        private IHashObject FindPtypeRowData(IList gridData, int rowNo)
        {
            foreach (HashObject columns in gridData)
            {
                if (columns.GetValue<int>("RowNo", -1) == rowNo) return columns;
            }
            return null;
        }

        /// <summary>
        /// Writes one Record element per imported line with warehouse code, barcode, quantity and
        /// an ErrorMsg attribute. An empty quantity is treated as "0" for validation only; the Qty
        /// attribute keeps the original text. A quantity such as "abc" gets the not-a-number
        /// message, while a parsable one goes through the range check in CheckImportQty.
        /// </summary>
        private string GetPandianXML(HashObjectList pandiandata)
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<Root>");
            for (int i = 0; i < pandiandata.Count; i++)
            {
                IHashObject item = pandiandata[i];
                string errorMsg = "";
                string qty = item.GetValue<string>("qty");
                if (string.IsNullOrEmpty(qty)) qty = "0";
                double n;
                if (!double.TryParse(qty, out n)) errorMsg = "(盘点数量不是有效的数字)";
                else errorMsg = CheckImportQty(qty);
                strXML.Append("<Record ");
                strXML.Append(ReplaceSpecialChar("KUserCode=\"{0}\"{1}", item.GetValue<string>("kusercode"), " "));
                strXML.Append(ReplaceSpecialChar("PBarCode=\"{0}\"{1}", item.GetValue<string>("pbarcode"), " "));
                strXML.Append(ReplaceSpecialChar("Qty=\"{0}\"{1}", item.GetValue<string>("qty"), " "));
                strXML.Append(ReplaceSpecialChar("ErrorMsg=\"{0}\"{1}", errorMsg, " "));
                strXML.Append("/>");
            }
            strXML.Append("</Root>");
            return strXML.ToString();
        }
        /// <summary>
        /// Tries decimal first and rejects values whose 4-place rounding exceeds 100000000 or that
        /// fall below -100000000. Text that decimal cannot parse is tried as a double, which also
        /// accepts exponent forms; for example, "1e9" fails as a decimal, parses as 1000000000 and
        /// is reported as too large. Text that neither accepts, or any exception, gives the generic
        /// error.
        /// </summary>
        private string CheckImportQty(string count)
        {
            string errorMsg = "";
            decimal value = 0;
            try
            {
                if (decimal.TryParse(count, out value))
                {
                    if (Func.Round(Convert.ToDouble(value), 4) > 100000000)
                        errorMsg = "(盘点数量过大)";
                    else if (value < -100000000)
                        errorMsg = "(盘点数量过小)";
                }
                else
                {
                    double countNum = 0;
                    if (double.TryParse(count, out countNum))
                    {
                        if (countNum > 100000000)
                            errorMsg = "(盘点数量过大)";
                        else if (countNum < -100000000)
                            errorMsg = "(盘点数量过小)";
                    }
                    else
                        errorMsg = "(盘点数量错误)";
                }
            }
            catch
            {
                errorMsg = "(盘点数量错误)";
            }
            return errorMsg;
        }

        /// <summary>
        /// Lists each goods row with its ptypeid and grid position. ImportRecord later matches a
        /// returned rowindex against RowNo, which GetGridDataSource also sets to the grid position,
        /// so these indexes must refer to the same rows.
        /// </summary>
        private string GetGridXML()
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<Root>");
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject rowData = Form.grid.CMGetRowData(i);
                if (rowData == null) continue;
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) continue;
                strXML.Append("<Record ");
                strXML.Append(ReplaceSpecialChar("PTypeID=\"{0}\"{1}", rowData.GetValue<string>("ptypeid"), " "));
                strXML.Append(ReplaceSpecialChar("RowIndex=\"{0}\"{1}", i, " "));
                strXML.Append("/>");
            }

            strXML.Append("</Root>");
            return strXML.ToString();
        }
        /// <summary>
        /// 导入盘点数据
        /// </summary>
        /// <param name="pandiandata"></param>
        /// <param name="fileName"></param>
        private void ImportPanDianData(HashObjectList pandiandata, string fileName)
        {
            // Both XML documents are sent with the warehouse id in two argument positions and the
            // query date.
            string PandianXML = GetPandianXML(pandiandata);
            string GridXML = GetGridXML();
            Service.GetPanDianData(PandianXML, GridXML,
                queryParams.GetValue<string>("KTypeId"),
                queryParams.GetValue<string>("KTypeId"),
                queryParams.GetValue<string>("Date"),
                result =>
                {
                    // The returned rows are applied before the error flag is checked, so the lines
                    // that succeeded land in the grid even when some failed.
                    IList list = (IList)result["List"];
                    IList errorList = (IList)result["errorList"];
                    ImportRecord(list);
                    if (result.GetValue<bool>("IsError"))
                    {
                        string msgtitle = "";
                        if (list.Count > 0)
                        {
                            isChange = true;
                            // The success count is the file line count minus the error list size;
                            // for example, 10 lines with 3 errors reports 10 lines and 7 imported.
                            msgtitle = string.Format("盘点机文件共{0}条数据，成功导入{1}条，是否要将错误消息下载？", pandiandata.Count, pandiandata.Count - errorList.Count);
                        }
                        else
                            msgtitle = "盘点错误，是否要将错误消息下载？";
                        MessageBox.ConfirmOk(msgtitle, () =>
                        {
                            string name = result.GetValue<string>("Name");
                            // The error file is fetched by the server-supplied name, with the
                            // imported file's name URL-encoded for the download.
                            BrowserUtils.Navigate(string.Format("ExportError.gspx?name={0}&file={1}", name, BrowserUtils.UrlEncode(fileName)));
                        });
                    }
                    else
                    {
                        isChange = true;
                        MessageBox.Show(string.Format("成功导入{0}条盘点记录。", pandiandata.Count));
                    }
                });
        }

        /// <summary>
        /// 特殊字符处理
        /// </summary>
        /// <param name="AText"></param>
        /// <param name="value"></param>
        /// <param name="spaceStr"></param>
        /// <returns></returns>
        protected string ReplaceSpecialChar(string AText, object value, string spaceStr)
        {
            // The value and the trailing space are formatted in before escaping. "&" is replaced
            // before "<", so the "&lt;" produced by the second replacement is not turned into
            // "&amp;lt;".
            AText = string.Format(AText, value, spaceStr);
            AText = AText.Replace("&", "&amp;");
            AText = AText.Replace("<", "&lt;");
            AText = AText.Replace("''", "&apos;");
            return AText;
        }
        /// <summary>
        /// 对数字进行四舍五入
        /// </summary>
        /// <param name="value"></param>
        /// <param name="dig"></param>
        /// <returns></returns>
        private double GetRoundDouble(double value, int dig)
        {
            string str = ((decimal)value).ToString();
            //如果是整数，则直接返回
            if (str.IndexOf('.') == -1 || str.Substring(str.IndexOf('.')).Length <= dig) return value;
            //取小数点位置
            int dot = 0;
            if (value < 0) dot = str.IndexOf('.') - 1;
            else dot = str.IndexOf('.') > 0 ? str.IndexOf('.') - 1 : 0;
            //截取对于数据前的数据
            double tempvalue = Convert.ToDouble(str.Substring(0, dot + dig + 1));
            //构造进位单位
            double danwei = 1;
            for (int i = 0; i <= dig; i++)
            {
                danwei *= 0.1;
            }
            if (str[dot + dig + 1] == '5')
            {
                value = value + danwei;
            }
            return Func.Round(value, dig);
        }
        /// <summary>
        /// 创建表格行数据
        /// </summary>
        /// <param name="fileds"></param>
        /// <returns></returns>
        private HashObject CreateRowData(string[] fileds)
        {
            // The warehouse code and barcode are trimmed and checked for single quotes before they
            // are stored.
            HashObject rowSource = new HashObject();
            rowSource["kusercode"] = CheckSpecialCharacter(fileds[0].Trim());
            rowSource["pbarcode"] = CheckSpecialCharacter(fileds[1].Trim());
            // When a line has more than three fields, everything from the third field on is joined
            // back with "~"; for example, fields "K1", "B", "1", "5" give the quantity "1~5".
            if (fileds.Length >= 4) //如果数值中带有~的处理
            {
                string qty = "";
                for (int i = 2; i < fileds.Length; i++)
                {
                    qty = string.Format("{0}~{1}", qty, fileds[i]);
                }
                rowSource["qty"] = qty != "" ? qty.Substring(1) : qty;//去掉第一个~
            }
            else
                rowSource["qty"] = fileds[2];
            return rowSource;
        }
        private string CheckSpecialCharacter(string field)
        {
            // Any single quote stops the whole import with an error; otherwise the field is
            // returned as it was.
            UIUtils.CheckError(field.IndexOf("'") >= 0, "盘点机文件中含有特殊字符，无法导入，请检查。");
            return field;
        }
        /// <summary>
        /// Builds one list entry per grid row, including empty rows, so list indexes match grid
        /// indexes. Empty rows and rows without ptypeid become fresh row objects, goods rows are
        /// clones, and each entry gets RowNo set to its grid index. Callers edit this list and then
        /// assign it back to DataSource.
        /// </summary>
        private IList GetGridDataSource()
        {
            IList data = new List<IHashObject>();
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i))
                {
                    IHashObject irow = Form.grid.CreateRowData();
                    irow["RowNo"] = i;
                    data.Add(irow);
                }
                else
                {

                    IHashObject row = Form.grid.GetRowData(i);
                    if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid")))
                    {
                        IHashObject irow = Form.grid.CreateRowData();
                        irow["RowNo"] = i;
                        data.Add(irow);
                    }
                    else
                    {
                        IHashObject musecolumns = row.Clone();
                        musecolumns["RowNo"] = i;
                        data.Add(musecolumns);
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// 引入账面库存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnImportStockQtyClick(object sender, EventArgs e)
        {
            // Service.CheckLimit runs first, then a grid with no saved rows is rejected.
            Service.CheckLimit();
            UIUtils.CheckError(Form.grid.RecordCount == 0 || Form.grid.SaveData().Count == 0, "没有选择存货，不能引入账面库存。");
            IHashObject condition = new HashObject();
            // A missing warehouse id is sent as "00000" and a missing date as an empty string.
            condition["KTypeId"] = queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId");
            condition["Date"] = queryParams.GetValue<string>("Date", string.Empty);
            Service.ImportStockQty(condition, returnlist =>
            {
                // An empty result leaves the grid and isChange untouched.
                if (returnlist.Count == 0) return;
                var datasource = GetGridDataSource();
                for (int i = 0; i < datasource.Count; i++)
                {
                    IHashObject gridrowdata = (IHashObject)datasource[i];
                    if (gridrowdata == null || string.IsNullOrEmpty(gridrowdata.GetValue<string>("ptypeid"))) continue;
                    // Book figures are zeroed before matching, so a goods row with no matching
                    // stock line ends with a book quantity of 0.
                    gridrowdata["qty3"] = 0; gridrowdata["baseqty"] = 0;
                    for (int j = 0; j < returnlist.Count; j++)
                    {
                        IHashObject row = (IHashObject)returnlist[j];
                        // Matches on ptypeid, case-insensitive blockno, prodate with an empty grid
                        // value read as "", ftypeid, stypeid and the trimmed custom fields; if
                        // several lines match, the last one wins.
                        if (((IHashObject)returnlist[j]).GetValue<string>("ptypeid") == gridrowdata.GetValue<string>("ptypeid") && ((IHashObject)returnlist[j]).GetValue<string>("blockno").ToLower() == gridrowdata.GetValue<string>("blockno").ToLower())
                            if (((IHashObject)returnlist[j]).GetValue<string>("prodate") == (string.IsNullOrEmpty(gridrowdata.GetValue<string>("prodate")) ? "" : gridrowdata.GetValue<string>("prodate")) && ((IHashObject)returnlist[j]).GetValue<string>("ftypeid") == gridrowdata.GetValue<string>("ftypeid")
                                && ((IHashObject)returnlist[j]).GetValue<string>("stypeid") == gridrowdata.GetValue<string>("stypeid") && ((IHashObject)returnlist[j]).GetValue<string>("c3typeid").Trim() == gridrowdata.GetValue<string>("c3typeid").Trim() && ((IHashObject)returnlist[j]).GetValue<string>("c4typeid").Trim() == gridrowdata.GetValue<string>("c4typeid").Trim())
                            {
                                // The row takes the batch spelling returned by the server and the
                                // returned quantity as its base book quantity.
                                gridrowdata["blockno"] = row.GetValue<string>("blockno");
                                gridrowdata["baseqty"] = row.GetValue<double>("qty");
                                if (string.IsNullOrEmpty(gridrowdata.GetValue<string>("isintfimport", ""))) gridrowdata["isintfimport"] = 0;
                            }
                    }
                    // needCalcBase is false, so the counted base quantity is kept unless the new
                    // book figure makes the row difference zero.
                    CalcQty(gridrowdata, -1, false);

                }
                Form.grid.DataSource = datasource;
                ClearEmptyRowData();
                isChange = true;
            });
        }

        /// <summary>
        /// 绑定查询条件修改前事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoBtnQueryConditonClick(object sender, EventArgs e)
        {
            // The real query runs only after the user accepts that counted and book figures will
            // be cleared.
            MessageBox.ConfirmOk("重新查询将清除列表中的实盘数和账面数，是否继续？", () =>
            {
                BtnQueryConditonClick(sender, e);
            });
        }

        /// <summary>
        /// Opens the query form modally and clears String01 in the query parameters. When the form
        /// confirms, every page parameter is copied into the query parameters, the basic parameters
        /// are rebuilt, and AfterQueryConditonClick refreshes the warehouse name and wipes the
        /// count data.
        /// </summary>
        internal override void BtnQueryConditonClick(object sender, EventArgs e)
        {
            // Stops here when the base pre-check refuses the query.
            if (!BeforeQueryConditonClick()) return;
            var condition = GetQueryCondition(new ReportQueryCondition(basicParams));
            BaseQueryFormAction queryForm = new BaseQueryFormAction(condition);
            queryForm.Form.ShowModal();
            queryParams["String01"] = "";

            queryForm.Form.Ok += (sender1, e1) =>
            {
                BeforeQueryFormOk();
                foreach (string key in queryForm.Form.PageParams.Keys)
                {
                    queryParams[key] = queryForm.Form.PageParams[key];
                }
                SetBasicParams();
                AfterQueryConditonClick();
                isChange = true;
            };
        }
        /// <summary>
        /// 计算报表上的数量
        /// </summary>
        /// <param name="rowData">行对象</param>
        /// <param name="rowIndex">行索引，不刷新表格行时为-1</param>
        /// <param name="needCalcBase">是否重新计算基本单位实盘数</param>
        private void CalcQty(IHashObject rowData, int rowIndex = -1, bool needCalcBase = true)
        {
            double inputQty = 0;
            // An empty qty4 counts as 0.
            if(!string.IsNullOrEmpty(rowData.GetValue<string>("qty4"))) inputQty = rowData.GetValue<double>("qty4");
            string punit1 = rowData.GetValue<string>("punit1");
            string punit2 = rowData.GetValue<string>("punit2");
            string punit3 = rowData.GetValue<string>("punit3");
            // A zero rate is replaced with 1, so the conversions below never divide by zero.
            double unitrate1 = rowData.GetValue<double>("unitrate1") == 0 ? 1 : rowData.GetValue<double>("unitrate1");
            double unitrate2 = rowData.GetValue<double>("unitrate2") == 0 ? 1 : rowData.GetValue<double>("unitrate2");
            int unit = rowData.GetValue<int>("nunit");
            double baseqty = rowData.GetValue<double>("baseqty", 0);
            // qty3 is always recomputed from baseqty, so any qty3 written earlier by a caller is
            // replaced.
            rowData["qty3"] = Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, unit), 4);
            double inputDiff = ClientCommonLibrary.Common.AppUtils.ToDouble(inputQty - rowData.GetValue<double>("qty3"));
            rowData["qtydiff"] = inputDiff;
            // Within the zero tolerance, baseqtyfact is copied from baseqty instead of converted
            // back, which avoids rounding drift. For example, nunit 2 with rate 3 and baseqty 10
            // shows qty3 3.3333; leaving qty4 at 3.3333 keeps baseqtyfact at 10, not 9.9999. When
            // needCalcBase is false and the difference is non-zero, baseqtyfact keeps its stored
            // value.
            if (CMIsZero(inputDiff))
                rowData["baseqtyfact"] = baseqty; //保存一次单据，只要单位数量没有变化,则基本单位的实盘数量不会被重新计算
            else if(needCalcBase)
                rowData["baseqtyfact"] = Func.Round(ConvertQtyByUnit(unit, inputQty, unitrate1, unitrate2, 1), 4);
            double baseqtyfact = rowData.GetValue<double>("baseqtyfact", 0);
            rowData["baseqtydiff"] = baseqtyfact - baseqty;
            //辅助单位1
            rowData["fzqtyfact"] = (unitrate1 == 1 && !AssistantQty) ? 0 : Func.Round(ConvertQtyByUnit(1, baseqtyfact, unitrate1, unitrate2, 2), 4);
            rowData["fzqtyfact2"] = (unitrate2 == 1 && !AssistantQty) ? 0 : Func.Round(ConvertQtyByUnit(1, baseqtyfact, unitrate1, unitrate2, 3), 4);
            rowData["fzqty"] = (unitrate1 == 1 && !AssistantQty) ? 0 : Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, 2), 4);
            rowData["fzqty2"] = (unitrate2 == 1 && !AssistantQty) ? 0 : Func.Round(ConvertQtyByUnit(1, baseqty, unitrate1, unitrate2, 3), 4);
            rowData["fzqtydiff"] = (unitrate1 == 1 && !AssistantQty) ? 0 : rowData.GetValue<double>("fzqtyfact", 0) - rowData.GetValue<double>("fzqty", 0);
            rowData["fzqtydiff2"] = (unitrate2 == 1 && !AssistantQty) ? 0 : rowData.GetValue<double>("fzqtyfact2", 0) - rowData.GetValue<double>("fzqty2", 0);
            // The three text columns are built by CommonFunc.ComputeFz2 from the unit names, the
            // rates and the counted, book and difference base quantities.
            rowData["fzqtyfact3"] = ClientCommonLibrary.Common.CommonFunc.ComputeFz2(punit1, punit2, punit3, rowData.GetValue<double>("baseqtyfact", 0), unitrate1, unitrate2);
            rowData["fzqty3"] = ClientCommonLibrary.Common.CommonFunc.ComputeFz2(punit1, punit2, punit3, rowData.GetValue<double>("baseqty", 0), unitrate1, unitrate2);
            rowData["fzqtydiff3"] = ClientCommonLibrary.Common.CommonFunc.ComputeFz2(punit1, punit2, punit3, rowData.GetValue<double>("baseqtydiff", 0), unitrate1, unitrate2);
            // Only a real row index refreshes the grid and sets orderno; -1 is used for rows in a
            // copied list that will be rebound later.
            if (rowIndex >= 0)
            {
                rowData["orderno"] = rowIndex;
                Form.grid.ModifyRowData(rowIndex, rowData);
            }
        }



        /// <summary>
        /// 盘点数量单元格修改的事件
        /// </summary>
        internal void DoQtyOnChange(object sender, ColumnChangeEventArgs e)
        {
            // An edit on a row with no goods is undone by restoring the old value.
            if (Form.grid.SelectedRowData == null || string.IsNullOrEmpty(Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
            {
                e.Value = e.OldValue;
            }
            else
            {
                // isChange is set before validation, so rejected numeric input still marks the
                // screen as changed.
                isChange = true;
                double musecolumns = 0;
                // A null value is accepted and recalculated, and CalcQty then reads the empty qty4
                // as 0.
                if (e.Value == null)
                {
                    CalcQty(Form.grid.SelectedRowData, Form.grid.SelectedRowIndex);
                }
                else if (double.TryParse(e.Value.ToString(), out musecolumns))
                {
                    // Values beyond 100000000 in either direction are refused by restoring the
                    // previous value.
                    if (Math.Abs(musecolumns) > 100000000)
                    {
                        e.Value = e.OldValue;
                    }
                    else
                        CalcQty(Form.grid.SelectedRowData, Form.grid.SelectedRowIndex);
                }
                else //不是有效数字，不允许修改
                {
                    e.Value = e.OldValue;
                }
            }
        }

        internal void DoDateOnChange(object sender, EventArgs e)
        {
            // An emptied date is reset to the default stored during Initialize.
            if (Form.date.Text == "") Form.date.Text = Form.date.DefaultValue.ToString();
            isChange = true;
        }

        protected override void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
        {
            base.LoadPrintMasterData(ref e);
        }

        internal void HClick(object sender, EventArgs e)
        {
            // Opens the help topic for stock-count bill handling.
            ClientCommonLibrary.Common.AppUtils.ExecHelp("单据处理/库存盘点", false);
        }
        /// <summary>
        /// 表格开始编辑的状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Keep these rules in step with ColumnCanModify and OnCellRendering. Batch and
            // production date need bblockno = 1, each custom column needs its bcustom flag, and
            // comments need a goods row; a missing row cancels all of these.
            var rowData = Form.grid.SelectedRowData;
            if (e.Column.IsReadOnly) e.Cancel = true;
            if ((e.Column.DataField == "blockno" || e.Column.DataField == "prodate") && (rowData == null || rowData.GetValue<int>("bblockno") != 1)) e.Cancel = true;
            if ((e.Column.DataField.In("ct1fullname", "ct1usercode") && (rowData == null || rowData.GetValue<int>("bcustom1") != 1))) e.Cancel = true;
            if ((e.Column.DataField.In("ct2fullname", "ct2usercode") && (rowData == null || rowData.GetValue<int>("bcustom2") != 1))) e.Cancel = true;
            if ((e.Column.DataField.In("c3typeid") && (rowData == null || rowData.GetValue<int>("bcustom3") != 1))) e.Cancel = true;
            if ((e.Column.DataField.In("c4typeid") && (rowData == null || rowData.GetValue<int>("bcustom4") != 1))) e.Cancel = true;
            if (e.Column.DataField == "pandiancomment" && (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))) e.Cancel = true;
        }

        /// <summary>
        /// 关闭按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            PromoteClose();
        }
        /// <summary>
        /// When there are unsaved changes, Yes saves, runs afterClose and completes with DoOk,
        /// while No runs afterClose and closes without saving. With nothing changed, afterClose
        /// runs and the form closes. Only results 0 and 1 act, so any other answer leaves the form
        /// open.
        /// </summary>
        private void PromoteClose(Action afterClose = null)
        {
            if (isChange)
            {
                MessageBox.Ask("库存盘点已修改，是否保存？", new string[] { "  是  ", "  否  " }, true, (result) =>
                {
                    switch (result)
                    {
                        case 0:
                            // afterClose runs only after a successful save, so a follow-up such as
                            // loading drafts waits for the save.
                            CheckAndSave(()=> {
                                if (afterClose != null) afterClose();
                                Form.DoOk();
                            });
                            break;
                        case 1:
                            if (afterClose != null) afterClose();
                            Form.Close();
                            break;
                    }
                });
            }
            else
            {
                if (afterClose != null) afterClose();
                Form.Close();
            }
        }

        /// <summary>
        /// 表格内容发生改变时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnGridChange(object sender, ColumnChangeEventArgs e)
        {
            isChange = true;
            // Clearing either the code or the name of custom field 1 clears ftypeid and both
            // display fields; custom field 2 is handled the same way with stypeid. Filled values
            // are left unchanged.
            if (e.Column.DataField.In("ct1fullname", "ct1usercode"))
            {
                if (string.IsNullOrEmpty(Convert.ToString(e.Value)))
                {
                    IHashObject rowData = e.RowData as HashObject;
                    rowData["ftypeid"] = "";
                    rowData["ct1fullname"] = "";
                    rowData["ct1usercode"] = "";
                    Form.grid.ModifyRowData(e.RowIndex, rowData);
                }
            }
            else if (e.Column.DataField.In("ct2fullname", "ct2usercode"))
            {
                if (string.IsNullOrEmpty(Convert.ToString(e.Value)))
                {
                    IHashObject rowData = e.RowData as HashObject;
                    rowData["stypeid"] = "";
                    rowData["ct2fullname"] = "";
                    rowData["ct2usercode"] = "";
                    Form.grid.ModifyRowData(e.RowIndex, rowData);
                }
            }
        }

        internal void DoSelectorInit(object sender, SelectorInitEventArgs e)
        {
            var rowData = Form.grid.SelectedRowData;
            // The InputAll option is offered only when the row lacks a goods name or code.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("pfullname")) || string.IsNullOrEmpty(rowData.GetValue<string>("pusercode")))
            {
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.EnterEffictive, BaseSelectOption.InputCode, BaseSelectOption.InputAll, BaseSelectOption.InputName };
            }
            else
            {
                e.Edit.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.EnterEffictive, BaseSelectOption.InputCode, BaseSelectOption.InputName };
            }
        }

        internal void DoEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn edit = sender as SelectorColumn;
            // Marks on the selector column that Enter was used to confirm the choice.
            edit.SelectorPageParams["EnterEffct"] = true;
        }

        /// <summary>
        /// 选择存货
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal virtual void DoPtypeColumnClick(object sender, SelectorButtonClickEventArgs e)
        {
            // The row and index are captured before the selector opens; its callback uses these
            // values even if the selection changes in between.
            var rowData = Form.grid.SelectedRowData;
            int rowno = Form.grid.SelectedRowIndex;
            int selectedrowdindex = rowno;
            var selectOption = new List<BaseSelectOption>();
            selectOption.Add(BaseSelectOption.EnterEffictive);
            selectOption.Add(BaseSelectOption.InputCode);
            // An empty row gets the barcode, category, all and mnemonic-code options on top of the
            // code and Enter options.
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
            {
                selectOption.Add(BaseSelectOption.InputBarCode);
                selectOption.Add(BaseSelectOption.GoodsCategory);
                selectOption.Add(BaseSelectOption.InputAll);
                selectOption.Add(BaseSelectOption.InputMnemonicCode);
            }
            IHashObject pageParams = new HashObject();
            // The typed text is used as a filter only when the user actually changed it.
            pageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
            pageParams["isFilter"] = true;
            pageParams["isEnter"] = true;
            pageParams["SelectOption"] = selectOption;
            pageParams["ktypeid"] = queryParams.GetValue<string>("KTypeId", "00000");
            SelectorIntf.SelectPtype(null, pageParams, result =>
            {
                // An empty choice leaves the grid unchanged.
                if (result.Count == 0) return;
                int rowcount = Form.grid.RowCount;//保存原来的行数
                isSelector = true;//设置选中状态，防止表格变化事件的发生
                int modifycount = 0;
                var datasource = GetGridDataSource();//获取表格数据
                //选择第一个的时候代替当前行
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                {
                    // An empty current row is filled by ImportPtype starting from that row.
                    ImportPtype(datasource, result, rowno, ClearEmptyRowData);
                }
                else
                {
                    string xml = PackagePtypeXml(result);
                    Service.GetPtypeListNew(xml, queryParams.GetValue<string>("KTypeId"), queryParams.GetValue<string>("Date"), false, (data) =>
                    {
                        for (int i = 0; i < data.Count; i++)
                        {
                            // The first returned goods replaces the row being edited, counted by
                            // modifycount; later ones go into the next empty slots or are
                            // appended.
                            IHashObject musecolumns = FormatRowData((IHashObject)data[i]);
                            //如果是编辑状态下的第一个存货替换当前编辑行
                            if (!string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")) && modifycount == 0)
                            {
                                datasource[selectedrowdindex] = musecolumns;
                            }
                            else
                            {
                                rowno = GetNextEmptyDataSetRow(datasource, rowno);
                                if (rowno > datasource.Count - 1) datasource.Add(musecolumns);
                                else datasource[rowno] = musecolumns;
                            }
                            modifycount++;
                        }
                        Form.grid.DataSource = datasource;
                        ClearEmptyRowData();
                        CustomAppendGridRow();
                        // Selection and focus are deferred through the dispatcher until the grid
                        // has rebound; FocusNextEditColumn also resets isSelector.
                        Form.grid.Dispatcher.BeginInvoke(() =>
                        {
                            Form.grid.SelectedRowIndex = selectedrowdindex;
                            //调整单元格到下一个单元格
                            FocusNextEditColumn();
                        });
                        isChange = data.Count > 0;
                    });
                }
            });
        }

        /// <summary>
        /// 生成盘点数据行，同时向表格中填充数据行
        /// </summary>
        /// <param name="datasource"></param>
        /// <param name="ptypeList"></param>
        /// <param name="rowno"></param>
        /// <param name="afterimportptype"></param>
        /// <param name="onlyInStock"></param>
        private void ImportPtype(IList datasource, List<BaseInfo> ptypeList, int rowno, Action afterimportptype, bool onlyInStock = false)
        {
            int selectrowindex = rowno;
            string ptypexml = PackagePtypeXml(ptypeList);
            if ((ptypeList.Count == 1 && ((Ptype)ptypeList[0]).SonNum > 0) || (ptypeList.Count == 1 && ((Ptype)ptypeList[0]).TypeId == "00000"))
            {
                //含有下级，需要在后台查出来
                Service.GetPtypeListNew(ptypexml, queryParams.GetValue<string>("KTypeId"), queryParams.GetValue<string>("Date"), onlyInStock, (data) =>
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        IHashObject musecolumns = FormatRowData((IHashObject)data[i]);
                        // rowno moves forward with each placed row, so consecutive goods fill
                        // consecutive empty slots.
                        rowno = GetNextEmptyDataSetRow(datasource, rowno);
                        if (rowno > datasource.Count - 1)
                        {
                            datasource.Add(musecolumns);
                        }
                        else
                        {
                            datasource[rowno] = musecolumns;
                        }
                    }
                    Form.grid.DataSource = datasource;
                    ClearEmptyRowData();
                    CustomAppendGridRow();
                    Form.grid.Dispatcher.BeginInvoke(() =>
                    {
                        // The originally chosen row is reselected, not the last row filled.
                        Form.grid.SelectedRowIndex = selectrowindex;
                        //调整单元格到下一个单元格
                        FocusNextEditColumn();
                    });
                    isChange = data.Count > 0;
                    if (afterimportptype != null) afterimportptype();
                });
            }
            else
            {
                Service.GetPtypeListNew(ptypexml, queryParams.GetValue<string>("KTypeId"), queryParams.GetValue<string>("Date"), onlyInStock, (data) =>
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        IHashObject musecolumns = FormatRowData((IHashObject)data[i]);
                        rowno = GetNextEmptyDataSetRow(datasource, rowno);
                        if (rowno > datasource.Count - 1)
                        {
                            datasource.Add(musecolumns);
                        }
                        else
                        {
                            datasource[rowno] = musecolumns;
                        }
                    }
                    Form.grid.DataSource = datasource;
                    ClearEmptyRowData();
                    CustomAppendGridRow();
                    Form.grid.Dispatcher.BeginInvoke(() =>
                    {
                        Form.grid.SelectedRowIndex = selectrowindex;
                        //调整单元格到下一个单元格
                        FocusNextEditColumn();
                    });
                    isChange = data.Count > 0;
                    if (afterimportptype != null) afterimportptype();
                });
            }
        }

        /// <summary>
        /// 清除表格空数据
        /// </summary>
        private void ClearEmptyRowData()
        {
            // Sets to null any non-empty grid row that has no ptypeid, turning the placeholder
            // objects from GetGridDataSource back into true empty rows. ClearEmptyRow, by
            // contrast, empties the row object in place.
            for (int i = 0; i <= Form.grid.RowCount - 1; i++)
            {
                if (Form.grid.IsEmptyRow(i) || Form.grid.GetRowData(i) == null) continue;
                IHashObject rowData = Form.grid.GetRowData(i);
                if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid")))
                    Form.grid.ModifyRowData(i, null);
            }
        }

        /// <summary>
        /// Writes one Record per goods id, with OrderNo set to the position in the input list.
        /// Blank ids are skipped and "00000" is written as an empty PtypeId. For example, ids "P1",
        /// "", "00000" give PtypeId "P1" with OrderNo 0 and an empty PtypeId with OrderNo 2.
        /// </summary>
        private string PackagePtypeXml(List<BaseInfo> ptypeList)
        {
            StringBuilder strXML = new StringBuilder();
            strXML.Append("<Root>");
            for (int i = 0; i < ptypeList.Count; i++)
            {
                string ptypeid = ptypeList[i].TypeId;
                if (string.IsNullOrEmpty(ptypeid)) continue;
                strXML.Append("<Record ");
                if (string.IsNullOrEmpty(ptypeid) || ptypeid.Equals("00000")) ptypeid = "";
                strXML.Append(String.Format("PtypeId=\"{0}\"{1}", ptypeid, " "));
                strXML.Append(String.Format("OrderNo=\"{0}\"{1}", i, " "));
                strXML.Append("/>");
            }
            strXML.Append("</Root>");
            return strXML.ToString();
        }

        /// <summary>
        /// Copies the goods attributes the grid needs and defaults missing text to "" and nunit and
        /// defpandianunit to 1. Each unit name and rate is also stored under a ptypeid_ key. All
        /// quantities start at 0 and the three text quantity columns at "", and CalcQty then fills
        /// the derived fields without recomputing the base count.
        /// </summary>
        private IHashObject FormatRowData(IHashObject rowSource)
        {
            IHashObject rowRow = new HashObject();
            rowRow["ptypeid"] = rowSource.GetValue<string>("ptypeid");
            rowRow["pusercode"] = rowSource.GetValue<string>("pusercode");
            rowRow["pfullname"] = rowSource.GetValue<string>("pfullname");
            rowRow["type"] = rowSource.GetValue<string>("type");
            rowRow["standard"] = rowSource.GetValue<string>("standard");
            rowRow["barcode"] = rowSource.GetValue<string>("barcode");
            rowRow["blockno"] = rowSource.GetValue<string>("blockno", "");
            rowRow["bblockno"] = rowSource.GetValue<int>("bblockno");
            rowRow["bcustom1"] = rowSource.GetValue<int>("bcustom1");
            rowRow["bcustom2"] = rowSource.GetValue<int>("bcustom2");
            rowRow["bcustom3"] = rowSource.GetValue<int>("bcustom3");
            rowRow["bcustom4"] = rowSource.GetValue<int>("bcustom4");
            rowRow["prodate"] = rowSource.GetValue<string>("prodate", "");
            rowRow["ftypeid"] = rowSource.GetValue<string>("ftypeid", "");
            rowRow["stypeid"] = rowSource.GetValue<string>("stypeid", "");
            rowRow["c3typeid"] = rowSource.GetValue<string>("c3typeid", "").Trim();
            rowRow["c4typeid"] = rowSource.GetValue<string>("c4typeid", "").Trim();
            rowRow["ct1usercode"] = rowSource.GetValue<string>("ct1usercode", "");
            rowRow["ct2usercode"] = rowSource.GetValue<string>("ct2usercode", "");
            rowRow["ct1fullname"] = rowSource.GetValue<string>("ct1fullname", "");
            rowRow["ct2fullname"] = rowSource.GetValue<string>("ct2fullname", "");
            rowRow["punit1"] = rowSource.GetValue<string>("punit1", "");
            rowRow["ptypeid_unit1"] = rowSource.GetValue<string>("punit1", "");
            rowRow["punit2"] = rowSource.GetValue<string>("punit2", "");
            rowRow["ptypeid_unit2"] = rowSource.GetValue<string>("punit2", "");
            rowRow["punit3"] = rowSource.GetValue<string>("punit3", "");
            rowRow["ptypeid_unit3"] = rowSource.GetValue<string>("punit3", "");
            // Rates are stored as strings; CalcQty reads them as doubles and treats 0 as 1.
            rowRow["unitrate1"] = rowSource.GetValue<string>("unitrate1", "");
            rowRow["ptypeid_unitrate1"] = rowSource.GetValue<string>("unitrate1", "");
            rowRow["unitrate2"] = rowSource.GetValue<string>("unitrate2", "");
            rowRow["ptypeid_unitrate2"] = rowSource.GetValue<string>("unitrate2", "");
            rowRow["nunit"] = rowSource.GetValue<int>("nunit", 1);
            rowRow["unitname"] = rowSource.GetValue<string>("unitname", "");
            rowRow["defpandianunit"] = rowSource.GetValue<int>("defpandianunit", 1);
            rowRow["ptypeid_area"] = rowSource.GetValue<string>("ptypeid_area", "");
            rowRow["ptypeid_flpunitother"] = rowSource.GetValue<string>("ptypeid_flpunitother", "");
            rowRow["ptypeid_unitfz"] = rowSource.GetValue<string>("ptypeid_unitfz", "");
            rowRow["ptypeid_safedaycount"] = rowSource.GetValue<int>("ptypeid_safedaycount", 0);
            rowRow["ptypeid_pname"] = rowSource.GetValue<string>("ptypeid_pname", "");
            rowRow["ptypeid_pnamepy"] = rowSource.GetValue<string>("ptypeid_pnamepy", "");
            rowRow["ptypeid_pbrfullname"] = rowSource.GetValue<string>("ptypeid_pbrfullname", "");
            rowRow["ptypeid_pcostmodename"] = rowSource.GetValue<string>("ptypeid_pcostmodename", "");
            rowRow["ptypeid_pcomment"] = rowSource.GetValue<string>("ptypeid_pcomment", "");
            rowRow["ptypeid_pcomment1"] = rowSource.GetValue<string>("ptypeid_pcomment1", "");
            rowRow["ptypeid_pcomment2"] = rowSource.GetValue<string>("ptypeid_pcomment2", "");
            rowRow["ptypeid_pcomment3"] = rowSource.GetValue<string>("ptypeid_pcomment3", "");
            rowRow["ptypeid_pcomment4"] = rowSource.GetValue<string>("ptypeid_pcomment4", "");
            rowRow["ptypeid_pcomment5"] = rowSource.GetValue<string>("ptypeid_pcomment5", "");
            rowRow["ptypeid_pcomment6"] = rowSource.GetValue<string>("ptypeid_pcomment6", "");
            rowRow["ptypeid_pcomment7"] = rowSource.GetValue<string>("ptypeid_pcomment7", "");
            rowRow["ptypeid_pcomment8"] = rowSource.GetValue<string>("ptypeid_pcomment8", "");
            rowRow["qty4"] = 0;
            rowRow["qty3"] = 0;
            rowRow["qtydiff"] = 0;
            rowRow["baseqtyfact"] = 0;
            rowRow["baseqty"] = 0;
            rowRow["baseqtydiff"] = 0;
            rowRow["fzqtyfact"] = 0;
            rowRow["fzqty"] = 0;
            rowRow["fzqtydiff"] = 0;
            rowRow["fzqtyfact2"] = 0;
            rowRow["fzqty2"] = 0;
            rowRow["fzqtydiff2"] = 0;
            rowRow["fzqtyfact3"] = "";
            rowRow["fzqty3"] = "";
            rowRow["fzqtydiff3"] = "";
            rowRow["isintfimport"] = 0;
            CalcQty(rowRow, -1, false);
            return rowRow;
        }

        /// <summary>
        /// Returns the first index at or after rowIndex whose row has no ptypeid, or rowIndex + 1
        /// when rowIndex is -1, is past the end, or no empty row follows. For example, -1 gives 0,
        /// and rows [A, empty, B] searched from 0 give 1. Callers append when the result is beyond
        /// the last index.
        /// </summary>
        private int GetNextEmptyDataSetRow(IList dataSource, int rowIndex)
        {
            int main_i = rowIndex;
            if (rowIndex == -1 || rowIndex >= dataSource.Count) return main_i + 1;
            while (rowIndex < dataSource.Count)
            {
                if (string.IsNullOrEmpty((dataSource[rowIndex] as HashObject).GetValue<string>("ptypeid"))) return rowIndex;
                rowIndex = rowIndex + 1;
            }
            return main_i + 1;
        }

        private void CustomAppendGridRow()
        {
            // Appends a blank row only when the last row holds goods, so there is always one empty
            // row at the bottom for entry.
            if (!Form.grid.IsEmptyRow(Form.grid.RowCount - 1) && Form.grid.GetRowData(Form.grid.RowCount - 1) != null && !string.IsNullOrEmpty(Form.grid.GetRowData(Form.grid.RowCount - 1).GetValue<string>("ptypeid")))
                Form.grid.AppendRowData(Form.grid.CreateRowData());
        }

        internal void OnCellRendering(object sender, DataGridCellRenderingEventArgs e)
        {
            // Empty rows and rows without goods keep their normal colour.
            var rowData = Form.grid.FindRowData(e.RowIndex);
            if (rowData == null) return;
            if (string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            // Cells the user cannot edit get a grey background, following the same rules that
            // OnCellBeginEdit uses to cancel editing.
            if (e.Column.IsReadOnly) e.BackColor = "#e6e6e6";
            if ((e.Column.DataField == "blockno" || e.Column.DataField == "prodate") && rowData.GetValue<int>("bblockno") != 1) e.BackColor = "#e6e6e6";
            if ((e.Column.DataField.In("ct1fullname", "ct1usercode") && (rowData == null || rowData.GetValue<int>("bcustom1") != 1))) e.BackColor = "#e6e6e6";
            if ((e.Column.DataField.In("ct2fullname", "ct2usercode") && (rowData == null || rowData.GetValue<int>("bcustom2") != 1))) e.BackColor = "#e6e6e6";
            if ((e.Column.DataField.In("c3typeid") && (rowData == null || rowData.GetValue<int>("bcustom3") != 1))) e.BackColor = "#e6e6e6";
            if ((e.Column.DataField.In("c4typeid") && (rowData == null || rowData.GetValue<int>("bcustom4") != 1))) e.BackColor = "#e6e6e6";
        }
        private void FocusNextEditColumn()
        {
            // The grid is focused before a column is, so the column focus lands inside the grid.
            Form.grid.Focus();
            var rowData = Form.grid.SelectedRowData;
            Column column = FindNextEditColumn(grid, "pfullname", rowData);
            if (column != null)
            {
                column.Focus();
            }
            // Resetting here ends the selection phase that DoPtypeColumnClick started.
            isSelector = false;
        }
        /// <summary>
        /// Walks the columns in display order, or in declared order when there is none, and
        /// remembers the column bound to dataField. The first later column that is writable,
        /// enabled, visible, allowed for this row by ColumnCanModify and not in the same
        /// code-and-name pair is returned; otherwise null. For example, with pusercode, pfullname,
        /// a read-only unitname and qty4, starting at pfullname returns qty4.
        /// </summary>
        private Column FindNextEditColumn(XWGrid grid, string dataField, IHashObject rowData)
        {
            Column nextcol = null;
            Column col = null;
            bool findcol = false;
            if (grid.ColumnsDisplayOrder.Count > 0)
            {
                for (int i = 0; i < grid.ColumnsDisplayOrder.Count; i++)
                {
                    nextcol = grid.FindColumn(grid.ColumnsDisplayOrder[i]);
                    //判断当前列是否是需要聚焦的列
                    if (!findcol && nextcol.DataField.Equals(dataField))
                    {
                        col = nextcol;
                        continue;
                    }
                    //判断找到的当前列是否符合聚焦条件 只读  不可用  不显示  过滤存货
                    if (nextcol.IsReadOnly || !nextcol.IsEnabled || !nextcol.IsVisible || !ColumnCanModify(nextcol, rowData)) continue;
                    // Columns before the start column are passed over because col is still null.
                    if (col != null && !IsPtypeColumns(nextcol, col))
                    {
                        findcol = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    nextcol = grid.Columns[i];
                    //判断当前列是否是需要聚焦的列
                    if (!findcol && nextcol.DataField.Equals(dataField))
                    {
                        col = nextcol;
                        continue;
                    }
                    //判断找到的当前列是否符合聚焦条件 只读  不可用  不显示  过滤存货
                    if (nextcol.IsReadOnly || !nextcol.IsEnabled || !nextcol.IsVisible || !ColumnCanModify(nextcol, rowData)) continue;
                    if (col != null && !IsPtypeColumns(nextcol, col))
                    {
                        findcol = true;
                        break;
                    }
                }
            }
            if (findcol) return nextcol;
            return null;
        }
        /// <summary>
        /// Two columns count as the same goods field when they share a data field or are both among
        /// pusercode and pfullname.
        /// </summary>
        private bool IsPtypeColumns(Column column1, Column column2)
        {
            if (column1.DataField.Equals(column2.DataField)) return true;
            if (column1.DataField.In("pusercode", "pfullname") && column2.DataField.In("pusercode", "pfullname")) return true;
            return false;
        }
        /// <summary>
        /// Refuses the batch, production date and custom columns unless the row enables them; a
        /// null row refuses them all.
        /// </summary>
        private bool ColumnCanModify(Column column, IHashObject rowData)
        {
            if ((column.DataField == "blockno" || column.DataField == "prodate") && (rowData == null || rowData.GetValue<int>("bblockno") != 1)) return false;
            if ((column.DataField.In("ct1fullname", "ct1usercode") && (rowData == null || rowData.GetValue<int>("bcustom1") != 1))) return false;
            if ((column.DataField.In("ct2fullname", "ct2usercode") && (rowData == null || rowData.GetValue<int>("bcustom2") != 1))) return false;
            if ((column.DataField.In("c3typeid") && (rowData == null || rowData.GetValue<int>("bcustom3") != 1))) return false;
            if ((column.DataField.In("c4typeid") && (rowData == null || rowData.GetValue<int>("bcustom4") != 1))) return false;
            return true;
        }

        internal void BtnPtypeOtherClick(object sender, EventArgs e)
        {
            // Everything after the confirmation replaces the whole grid, so it runs only on the
            // first button.
            MessageBox.Ask("当前操作将清空表格数据重新引入，是否继续?", new string[] { "  是  ", "  否  " }, true, result =>
            {
                if (result == 0)
                {
                    TBasicParams basicParams = new TBasicParams();
                    IHashObject detailParams = new HashObject();
                    detailParams["KTypeId2"] = queryParams.GetValue<string>("KTypeId");
                    detailParams["Date"] = queryParams.GetValue<string>("Date");
                    // The in-stock-only option starts from the client setting saved by the
                    // previous run of this import.
                    detailParams["Custom2"] = Service.GetClientConfig("OnlyInStock", "0", "CheckGoods") == "1";
                    basicParams.SetDetailData(detailParams);
                    ReportQueryCondition queryCondition = new ReportQueryCondition(basicParams);
                    BaseQueryFormAction queryForm = new BaseQueryFormAction(queryCondition.CheckStockListImportPtypeOtherCondition());
                    queryForm.Form.ShowModal();
                    var detail = queryForm.Form.PageParams;
                    queryForm.Form.Ok += (sender1, e1) =>
                    {
                        //记录是否只引入有库存的存货
                        Service.SetClientConfig("OnlyInStock", queryForm.PageParams.GetValue<bool>("Custom2", false) ? "1" : "0", "CheckGoods");
                        // The grid is cleared before the fetch, so ImportPtype receives the
                        // cleared grid's saved rows and fills from row 0.
                        Form.grid.Clear();
                        isChange = true;
                        Service.GetPtypeOtherData(queryForm.PageParams.GetValue<string>("KTypeId2"), queryForm.PageParams.GetValue<string>("Date"), queryParams.GetValue<int>("rec"), (result2) =>
                        {
                            List<BaseInfo> list = new List<BaseInfo>();
                            foreach (HashObject columns in result2)
                            {
                                // Each returned id becomes a Ptype with SonNum 0.
                                Ptype model = new Ptype();
                                model.TypeId = columns.GetValue<string>("typeid");
                                model.SonNum = 0;
                                list.Add(model);
                            }
                            ImportPtype(Form.grid.SaveData(), list, 0, ClearEmptyRowData, queryForm.PageParams.GetValue<bool>("Custom2", false));
                        });
                    };
                }
            });
            
        }
        internal void DoSelectionColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Ignored while the goods selector is rebuilding rows.
            if (isSelector) return;
            var rowData = Form.grid.SelectedRowData;
            if (rowData == null) return;
            if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("ptypeid")))
            {
                // Blanking the code or name of a goods row removes the whole row.
                if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("pusercode")) || string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("pfullname")))
                {
                    grid.ModifySelectedRowData(null);
                    isChange = true;
                }
            }
        }
        /// <summary>
        /// 单据发生修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoEditChange(object sender, EventArgs e)
        {
            isChange = true;
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
            // Rows loaded with the form get their derived fields recomputed without changing the
            // stored base count; an empty isintfimport becomes 0 so imports treat the row as
            // manually counted.
            if (Form.grid.RecordCount == 0) return;
            var data = GetGridDataSource();
            for (int i = 0; i <= data.Count - 1; i++)
            {
                IHashObject gridrowdata = data[i] as HashObject;
                if (gridrowdata != null)
                {
                    if (string.IsNullOrEmpty(gridrowdata.GetValue<string>("isintfimport", ""))) gridrowdata["isintfimport"] = 0;
                    CalcQty(gridrowdata, -1, false);
                }
            }
            Form.grid.DataSource = data;
            ClearEmptyRowData();
            CustomAppendGridRow();
            // After rebinding and keeping a trailing blank row, the first row is selected.
            Form.grid.SelectedRowIndex = 0;
        }
        internal void DoUnitDoubleClick(object sender, EventArgs e)
        {
            var rowData = Form.grid.SelectedRowData;
            // The snapshot is taken before the guard below, so a null row gives null.
            IHashObject beforeData = rowData == null ? null : rowData.Clone();
            if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
            IHashObject pageparams = new HashObject();
            pageparams["ptypeid"] = rowData.GetValue<string>("ptypeid", "");
            // Goods with no units from the service get no unit dialog.
            if (Service.GetPtypeUnitCount(rowData.GetValue<string>("ptypeid", "")) == 0) return;
            var action = new CommonClient.Selector.SelectUnitAction();
            action.PageParams = pageparams;
            action.Form.ShowModal();
            action.OnSelected += result =>
            {
                int nunit = rowData.GetValue<int>("nunit");
                int newunit = result.GetValue<int>("unit", 1); //默认基本单位
                // Choosing the unit already in use changes nothing but still marks the screen as
                // changed.
                if (nunit != newunit)
                {
                    rowData["nunit"] = newunit;//修改实盘数量的单位
                    //重新设置单位名称和条码
                    IHashObject unitPrice = Service.GetPtypeUnitPrice(rowData.GetValue<string>("ptypeid", ""), newunit);
                    // The unit name and barcode for the new unit come from the service lookup.
                    rowData["unitname"] = unitPrice.GetValue<string>("UnitName");
                    rowData["pbarcode"] = unitPrice.GetValue<string>("BarCode");

                    Form.grid.ModifySelectedRowData(rowData);
                    DoAfterSelectUnit(Form.grid.SelectedRowIndex); //重新计算数量
                }
                isChange = true;
            };
        }

        /// <summary>
        /// Refreshes the barcode for the new unit and recalculates the row. qty4 is kept as entered
        /// and is now read in the new unit; for example, going from unit 1 to unit 2 with rate 12,
        /// baseqty 24 and qty4 24 gives qty3 2 and baseqtyfact 288.
        /// </summary>
        private void DoAfterSelectUnit(int row)
        {
            var rowData = Form.grid.CMGetRowData(row);
            int nunit = rowData.GetValue<int>("nunit");
            // CalcQty below recomputes qty3 from baseqty in the new unit.
            rowData["qty3"] = GetRowQtyByUnit(rowData, nunit);//修改账面数量
            string barcode = Service.GetBarcodeByPtypeUnit(rowData.GetValue<string>("ptypeid", ""), rowData.GetValue<int>("nunit", 1));
            rowData["barcode"] = barcode;
            CalcQty(rowData, row);
        }
        /// <summary>
        /// 按单位获取账面数量
        /// </summary>
        /// <returns></returns>
        private double GetRowQtyByUnit(IHashObject rowData, int unit)
        {
            // Unit 1 returns baseqty, 2 returns fzqty, 3 returns fzqty2, and any other unit 0.
            double baseqty = 0;
            if (unit == 1)
                baseqty = rowData.GetValue<double>("baseqty");
            else if (unit == 2)
                baseqty = rowData.GetValue<double>("fzqty");
            else if (unit == 3)
                baseqty = rowData.GetValue<double>("fzqty2");
            return baseqty;

        }

        /// <summary>
        /// Assumes base = aux1 × unitRate1 = aux2 × unitRate2. A quantity in the same unit is
        /// returned unchanged, conversion to an assistant unit divides by its rate, and conversion
        /// to the base unit multiplies. For example, 36 base with rate1 12 gives 3 in unit 2, and 3
        /// in unit 2 with rates 12 and 6 gives 6 in unit 3. A near-zero divisor, or an unknown unit
        /// pair, gives 0.
        /// </summary>
        private double ConvertQtyByUnit(int unit, double unitQty, double unitRate1, double unitRate2, int calUnit)
        {
            if (unit == calUnit)
                return unitQty;
            if (unit == 1) //基本单位转辅助单位
            {
                if (calUnit == 2) //基本单位转辅助单位1
                {
                    if (CMIsZero(unitRate1)) return 0;
                    return unitQty / unitRate1;
                }
                else if (calUnit == 3) //基本单位转辅助单位2
                {
                    if (CMIsZero(unitRate2)) return 0;
                    return unitQty / unitRate2;
                }
            }
            else if (unit == 2) //辅助单位1转辅助单位
            {
                if (calUnit == 1) //辅助单位1转基本单位
                {
                    return unitQty * unitRate1;
                }
                else if (calUnit == 3)//辅助单位1转辅助单位2
                {
                    if (CMIsZero(unitRate2)) return 0;
                    return (unitQty * unitRate1) / unitRate2;
                }
            }
            else if (unit == 3) //辅助单位2转辅助单位
            {
                if (calUnit == 1) //辅助单位2转基本单位
                {
                    return unitQty * unitRate2;
                }
                else if (calUnit == 2)//辅助单位2转辅助单位1
                {
                    if (CMIsZero(unitRate1)) return 0;
                    return (unitQty * unitRate2) / unitRate1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Values within 0.00001 of zero, inclusive, count as zero.
        /// </summary>
        private bool CMIsZero(double value)
        {
            return Math.Abs(value) <= 0.00001;
        }


        internal void DoCustom3Select(object sender, SelectorButtonClickEventArgs e)
        {
            // A button click opens the custom field 3 selector directly.
            Custom3Selector(e.Edit, false);
        }

        internal void DoCustom3Enter(object sender, SelectorEnterPressEventArgs e)
        {
            // On Enter, the default focus move and the event are cancelled, and the selector moves
            // focus itself.
            e.FocusNext = false;
            Custom3Selector(e.Edit, true);
            e.Cancel = true;
        }

        private void Custom3Selector(SelectorEdit e, bool isFilter)
        {
            // Does nothing without a selected row; otherwise the selector is scoped to the row's
            // goods.
            if (Form.grid.SelectedRowIndex < 0 || Form.grid.SelectedRowData == null) return;
            e.SelectorPageParams["ptypeid"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            SelectorIntf.SelectCT3(e, new List<BaseSelectOption>() { BaseSelectOption.EnterEffictive }, result =>
            {
                isChange = true;
                IHashObject rowData = Form.grid.SelectedRowData;
                // The chosen item's FullName is what the row stores in c3typeid.
                rowData["c3typeid"] = result[0].FullName;
                Form.grid.ModifySelectedRowData(rowData);
                //调整下一个column的焦点
                Column column = FindNextEditColumn(grid, "c3typeid", rowData);
                if (column != null)
                {
                    column.Focus();
                }
            });
        }

        internal void DoCustom4Select(object sender, SelectorButtonClickEventArgs e)
        {
            // Same as the custom field 3 handlers, for custom field 4.
            Custom4Selector(e.Edit, false);
        }

        internal void DoCustom4Enter(object sender, SelectorEnterPressEventArgs e)
        {
            e.FocusNext = false;
            Custom4Selector(e.Edit, true);
            e.Cancel = true;
        }
        private void Custom4Selector(SelectorEdit e, bool isFilter)
        {
            if (Form.grid.SelectedRowIndex < 0 || Form.grid.SelectedRowData == null) return;
            e.SelectorPageParams["ptypeid"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
            SelectorIntf.SelectCT4(e, new List<BaseSelectOption>() { BaseSelectOption.EnterEffictive }, result =>
            {
                isChange = true;
                IHashObject rowData = Form.grid.SelectedRowData;
                // As with custom field 3, the chosen item's FullName is stored in c4typeid.
                rowData["c4typeid"] = result[0].FullName;
                Form.grid.ModifySelectedRowData(rowData);
                //调整下一个column的焦点

                Column column = FindNextEditColumn(grid, "c4typeid", rowData);
                if (column != null)
                {
                    column.Focus();
                }
            });
        }

        internal void DoCT1SelectorInit(object sender, SelectorInitEventArgs e)
        {
            if (Form.grid.SelectedRowIndex < 0 || Form.grid.SelectedRowData == null) return;
            // Scopes the custom field 1 selector to the selected row's goods; with no selection it
            // is left unscoped.
            e.Edit.SelectorPageParams["ptypeid"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
        }

        internal void DoCT2SelectorInit(object sender, SelectorInitEventArgs e)
        {
            if (Form.grid.SelectedRowIndex < 0 || Form.grid.SelectedRowData == null) return;
            e.Edit.SelectorPageParams["ptypeid"] = Form.grid.SelectedRowData.GetValue<string>("ptypeid");
        }

        internal void DobtnBuildDraftAndLoadClick(object sender, EventArgs e)
        {
            // Refused for query-only accounts, as the message states.
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // PromoteClose is the follow-up, so after the result message the close prompt runs and
            // the drafts load only once the form is closing or has closed.
            CreateDraftBill(true,new AfterCreateDraft(PromoteClose));
        }

        internal void DobtnBuildDraftClick(object sender, EventArgs e)
        {
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");
            // Builds drafts without loading them and without closing the form.
            CreateDraftBill(false,null);
        }
    }
}
