/*
 * Drives the work-plan entry page: it loads the page layout, prepares the number and field states
 * from the operation mode in the page parameters, and submits the header fields with the process
 * rows of the grid to WorkPlanInfoServiceProxy. The change handlers only set isEdited. That flag
 * decides whether closing or quitting first asks to save through DataModified. Saving snapshots
 * the grid into list, validates the header, then walks the process chain through the gxtypeid2
 * links and numbers each row's orderno. Only after that does it call the service once for a new
 * plan or twice in sequence for a modified one. Selector handlers keep each id, code and name
 * triple in a row consistent, and LoadWorkProcess adds the chosen processes while rejecting any
 * that are already in the grid.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.BaseTypeInfo;
using CommonClient.Selector;
using CommonClient;
using System.ComponentModel;
using CommonServer.BaseTypeInfo.Proxy;
using System;
using System.Collections;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 定义计划单操作行为相关类
    /// </summary>
    public class WorkPlanInfoAction : PageAction<WorkPlanInfoForm, WorkPlanInfoServiceProxy>
    {
        #region 构造函数

        /// <summary>
        /// Binds the action to an existing form instance through the base constructor.
        /// </summary>
        public WorkPlanInfoAction(WorkPlanInfoForm form)
            : base(form)
        { 
        }

        public WorkPlanInfoAction()
        {
        }
        #endregion
        /// <summary>
        /// 操作模式
        /// </summary>
        private OperationMode operateMode;

        /// <summary>
        /// Grid rows captured by btnOKClick. DoAddOrUpdate sends them, and GetNextWorkProcess uses
        /// their Count as the number of steps the chain must cover, so this must be set before
        /// validation runs.
        /// </summary>
        public IList list;

        /// <summary>
        /// Set by DoWorkProcessColumnButtonClick when a responsible-person column is opened on a
        /// row that already has an etypeid. While true, LoadWorkProcess skips its duplicate check
        /// for a selected process whose id equals currEtypeid.
        /// </summary>
        protected bool isModifyRow = false;

        /// <summary>
        /// The etypeid of the selected row at the last responsible-person button click. It is empty
        /// when that row had none.
        /// </summary>
        private string currEtypeid = "";

        /// <summary>
        /// Raised by every change handler and by number regeneration. It is cleared only when the
        /// user answers No in DataModified, and it decides whether closing prompts to save.
        /// </summary>
        public bool isEdited = false;
        #region 覆盖基类方法
        /// <summary>
        /// The layout comes from the gaml resource at this relative path.
        /// </summary>
        protected override WorkPlanInfoForm CreateForm()
        {
            return GamlReader.LoadForm<WorkPlanInfoForm>("BaseTypeInfo/WorkPlanInfo.gaml");
        }

        /// <summary>
        /// 初始化当前窗口实例
        /// </summary>
        public override void Initialize()
        {
            // The mode read here also picks the branch in DoAddOrUpdate, so Add and Copy both take
            // the new-plan path.
            operateMode = PageParams.GetValue<OperationMode>("operateMode");
            if (operateMode == OperationMode.Add || operateMode == OperationMode.Copy)
            {
                // New and copied plans get a fresh number from the service, based on the input
                // date. The explicit DateTime cast fails if the date control holds no value.
                Form.txtNumber.Text = Service.GetFirstTaskNo((DateTime)Form.InputDate.Date); //设置生产计划的编码
            }
            else if (operateMode == OperationMode.Modify)
            {
                // When modifying, the product field stays editable only while the service reports
                // that the plan's vchcode is not used in bills. This requires a baseData entry
                // with a vchcode in the page parameters.
                Form.edtPtype.IsEnabled = !Service.IsUsedInBills(PageParams.GetValue<HashObject>("baseData").GetValue<int>("vchcode"));
            }

            // Mode-specific setup runs first, then the base initialization.
            base.Initialize();
        }
        #endregion

        #region 控件事件处理

        private IHashObject row = new HashObject();

        /// <summary>
        /// 编辑栏控件值改变事件处理
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void OnChange(object sender, System.EventArgs e)
        {
            // Every header change fetches a new number for the current input date, which
            // overwrites whatever is in the number box. The callee ignores its arguments.
            DoedtBillNumberClick(e, e); //不改变单据，但每次窗口添加时，先重新获取单号
            isEdited = true;
        }

        /// <summary>
        /// 工序信息对应的新增,修改按钮
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void btnOKClick(object sender, System.EventArgs e)
        {
            // The snapshot is taken before validation because CheckGXtypeOrder's recursion
            // compares against list.Count and DoAddOrUpdate submits this same list.
            list = Form.grid.SaveData();

            // No return value is checked here, so the submit below is held back only if a failed
            // check interrupts this method.
            CheckbeforeAdd();

            DoAddOrUpdate();
        }

        /// <summary>
        /// 新增or修改
        /// </summary>
        private void DoAddOrUpdate()
        {
            // The form is read again here, and the number the page was opened with travels with it
            // under oldnumber, next to the number now in the form.
            IHashObject hash = Form.SaveData();
            hash["oldnumber"] = PageParams.GetValue<string>("number");
            if (operateMode == OperationMode.Add || operateMode == OperationMode.Copy)
            {
                // Adding or copying is a single call with mode "A" and an empty fourth argument.
                // The page is closed through DoCancel only in the callback, after the service
                // answers.
                this.Service.AddWorkPlan(hash, list, "A", "",
                    result =>
                    {
                        Form.DoCancel();
                    }
                );
            }
            else
            {
                // Modifying makes two "M" calls, with "Ndx" and then "Dly". The second starts only
                // inside the first one's callback, so their order is fixed, and the page closes
                // after the second answers.
                this.Service.AddWorkPlan(hash, list, "M", "Ndx",
                    result =>
                    {
                        this.Service.AddWorkPlan(hash, list, "M", "Dly",
                            result2 =>
                            {
                                Form.DoCancel();
                            }
                        );
                    }
                );
            }
        }

        /// <summary>
        /// 检查提交数据正确性
        /// </summary>
        private void CheckbeforeAdd()
        {
            IHashObject hash = Form.SaveData();
            // The number and the product id must both be non-empty.
            UIUtils.CheckError(string.IsNullOrEmpty(hash.GetValue<string>("number")), "计划单号不能为空，请检查。");
            UIUtils.CheckError(string.IsNullOrEmpty(hash.GetValue<string>("ptypeid")), "存货不能为空，请检查。");
            // The grid is read again here, and it needs at least one process row.
            UIUtils.CheckError(Form.grid.SaveData().Count == 0, "请至少录入一条工序信息。");
            // The same character list is passed to the check and shown in the message, so both
            // literals must change together.
            UIUtils.CheckError(CommonFunc.CheckSpecialChar("',~,`,!,@,#,$,%,^,&,*,\",<", hash.GetValue<string>("number")),
                                        string.Format("单据编号不能包含以下特殊字符：\n{0}", "',~,`,!,@,#,$,%,^,&,*,\",<"));

            // The chain check runs last, so its row numbering happens only after the simpler field
            // checks have passed.
            CheckGXtypeOrder();
        }

        /// <summary>
        /// 设置字段时间顺序
        /// </summary>
        /// <param name="rowindex"></param>
        /// <param name="order"></param>
        private void SetProcessOrder(int rowindex, int order)
        {
            // Writes the computed sequence number into the row's orderno and stores the row back
            // into the grid.
            IHashObject filtedRowData = Form.grid.GetRowData(rowindex);
            filtedRowData["orderno"] = order;
            Form.grid.ModifyRowData(rowindex, filtedRowData, true);
        }

        /// <summary>
        /// 检测时间顺序
        /// </summary>
        private void CheckGXtypeOrder()
        {
            // Counts the rows with an empty gxtypeid2, which are start processes, and gives each
            // of them orderno 1. Exactly one is allowed. For example, with rows A (gxtypeid2
            // empty), B (gxtypeid2 A) and C (gxtypeid2 B), startCount is 1 and processtype becomes
            // A.
            int startCount = 0;
            string processtype = "";
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject filtedRowData = Form.grid.GetRowData(i);
                if (filtedRowData == null)
                    continue;
                if (filtedRowData.GetValue<string>("gxtypeid2", "") == "") //起始工序
                {
                    startCount++;
                    processtype = filtedRowData.GetValue<string>("gxtypeid");
                    SetProcessOrder(i, 1);
                }
            }
            UIUtils.CheckError(startCount != 1, "表格中下一工序设置不符合规定，请检查。");
            // The walk starts with times 0 and orderno 1, so the first successor receives orderno
            // 2.
            GetNextWorkProcess(processtype, 0, 1);
        }

        /// <summary>
        /// 获取下一个工序
        /// </summary>
        private void GetNextWorkProcess(string nextprocess, int times, int orderno)
        {
            // Each call advances orderno and times, then numbers every row whose gxtypeid2 equals
            // the current process. Rows are numbered before the count is checked, so a failing
            // chain can leave partial numbering in the grid.
            int successorCount = 0;
            orderno++;
            times++;
            string nextprocesstype = "";
            string Msg = "表格中下一工序设置不符合规定，请检查。";
            for (int i = 0; i < Form.grid.RecordCount; i++)
            {
                IHashObject filtedRowData = Form.grid.GetRowData(i);
                if (filtedRowData == null)
                    continue;
                if (filtedRowData.GetValue<string>("gxtypeid2") == nextprocess)
                {
                    successorCount++;
                    nextprocesstype = filtedRowData.GetValue<string>("gxtypeid");
                    SetProcessOrder(i, orderno);
                }
            }

            // For three rows A, B and C, the calls go (A,0,1), then (B,1,2), then (C,2,3). In the
            // first two, times 1 and 2 are below 3, and exactly one successor is required each
            // time, with B getting orderno 2 and C getting 3. In the last call times reaches 3,
            // and C must have no successor. Recursion depth equals the row count.
            if (times < list.Count)
            {
                UIUtils.CheckError(successorCount != 1, Msg);
                GetNextWorkProcess(nextprocesstype, times, orderno);
            }
            else
            {
                UIUtils.CheckError(successorCount != 0, Msg);
            }
        }

        /// <summary>
        /// 计划单据号选择
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void DoedtBillNumberClick(object sender, System.EventArgs e)
        {
            // Replaces the number box with the service's number for the current input date,
            // discarding any typed value.
            Form.txtNumber.Text = Service.GetFirstTaskNo((DateTime)Form.InputDate.Date);
            isEdited = true;
        }

        /// <summary>
        /// 存货选择完毕
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void OnPTypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Selecting a product only marks the page as edited.
            isEdited = true;
        }

        /// <summary>
        ///负责人选择完毕 
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void OnETypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // Selecting a responsible person only marks the page as edited.
            isEdited = true;
        }
        /// <summary>
        /// 施工单或者订单号改变
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void OnWorkDataChange(object sender, EventArgs e)
        {
            // Changing the construction order or order number only marks the page as edited.
            isEdited = true;
        }
        #endregion

        /// <summary>
        /// 初始化公共的选择面板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnOtherSelectorInit(object sender, SelectorInitEventArgs e)
        {
            // Stops the shared selector from opening when no grid row is selected.
            if (Form.grid.SelectedRowData == null)
                e.Cancel = true;
        }

        /// <summary>
        /// 工序数量改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnAmoutChange(object sender, ColumnChangeEventArgs e)
        {
            // Cancels a quantity edit when no row is selected or the selected row has no process
            // id yet, so quantities can only be entered on rows that already carry a process.
            if (Form.grid.SelectedRowData == null)
                e.Cancel = true;
            else
            {
                if (Form.grid.SelectedRowData.GetValue<string>("gxtypeid","").ToString().Equals(""))
                    e.Cancel = true;
            }

        }

        /// <summary>
        /// 数据发生改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnGridChange(object sender, System.EventArgs e)
        {
            // Any grid change counts as an edit for the close prompt.
            isEdited = true;
        }

        /// <summary>
        /// 判断数据是否被改变
        /// </summary>
        private void DataModified()
        {
            // The callback below maps the answer by the index into this array: 0 is Save, 1 is No
            // and 2 is Cancel.
            string[] buttons = new string[] { "保存", "否", "取消" };
            if (!isEdited)
            {
                // An untouched page closes without asking.
                Form.Close();
            }
            else
            {
                string message = string.Format("“{0}”数据已经发生改变，是否存盘？按[取消]键将不做任何处理返回到录入窗口。", Form.Title);
                MessageBox.Ask(message, buttons,
                    result =>
                    {
                        switch (result)
                        {
                            case 0:
                                // Save runs the same validate-and-submit path as the OK button,
                                // and DoCancel is called as soon as that call returns.
                                btnOKClick(null, null);
                                Form.DoCancel();
                                break;
                            case 1:
                                // The flag is cleared before Close so that OnFormClosing returns
                                // early and does not ask a second time.
                                isEdited = false;
                                Form.Close();
                                break;
                            // Cancel leaves the page open with its data intact.
                            case 2:
                                break;
                        }
                    }
                );
            }
        }

        /// <summary>
        /// 退出按钮
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void btnQiutClick(object sender, System.EventArgs e)
        {
            // Quitting goes through the same prompt as closing the window.
            DataModified();
        }

        /// <summary>
        /// 询问是否修改
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void OnFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unedited pages close normally.
            if (!isEdited)
                return;
            DataModified();
            // When data was edited the close is cancelled here. DataModified then closes the form itself, or
            // leaves it open when the user picks Cancel.
            e.Cancel = true;
        }

        /// <summary>
        /// When true, the next OnSelectionChange call is skipped and the flag is cleared.
        /// </summary>
        private bool isSelector = false;

        /// <summary>
        /// 表格中选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnSelectionChange(object sender, ColumnChangeEventArgs e)
        {
            if (isSelector)
            {
                isSelector = false;
                return;
            }
            // The sender must be a SelectorColumn owned by an XWGrid, because the as-casts yield
            // null otherwise and the next lines dereference them.
            SelectorColumn selColumn = sender as SelectorColumn;
            XWGrid grid = selColumn.OwningGrid as XWGrid;
            // For each code and name column pair, clearing the visible text of a row that still
            // has an id also clears that pair's id, code and name together. This keeps a row from
            // keeping an id without its display values.
            switch (selColumn.DataField)
            {
                case "gxusercode":
                case "gxfullname":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("gxtypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            // The process pair passes null to ModifySelectedRowData instead of a
                            // row with blanked fields.
                            grid.ModifySelectedRowData(null);
                        }
                    }
                    #endregion
                    break;
                case "wusercode":
                case "wfullname":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("wtypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            IHashObject hashrow = grid.SelectedRowData;
                            hashrow["wtypeid"] = "";
                            hashrow["wusercode"] = "";
                            hashrow["wfullname"] = "";
                            grid.ModifySelectedRowData(hashrow);
                        }
                    }
                    #endregion
                    break;
                case "gzusercode":
                case "gzfullname":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("gztypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            IHashObject hashrow = grid.SelectedRowData;
                            hashrow["gztypeid"] = "";
                            hashrow["gzusercode"] = "";
                            hashrow["gzfullname"] = "";
                            grid.ModifySelectedRowData(hashrow);
                        }
                    }
                    #endregion
                    break;
                case "fusercode":
                case "ffullname":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("fixtypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            IHashObject hashrow = grid.SelectedRowData;
                            hashrow["fixtypeid"] = "";
                            hashrow["fusercode"] = "";
                            hashrow["ffullname"] = "";
                            grid.ModifySelectedRowData(hashrow);
                        }
                    }
                    #endregion
                    break;

                case "gxusercode2":
                case "gxfullname2":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("gxtypeid2")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            IHashObject hashrow = grid.SelectedRowData;
                            hashrow["gxtypeid2"] = "";
                            hashrow["gxusercode2"] = "";
                            hashrow["gxfullname2"] = "";
                            grid.ModifySelectedRowData(hashrow);
                        }
                    }
                    #endregion 
                    break;

                case "eusercode":
                case "efullname":
                    #region
                    if (!string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("etypeid")))
                    {
                        if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(selColumn.DataField)))
                        {
                            IHashObject hashrow = grid.SelectedRowData;
                            hashrow["etypeid"] = "";
                            hashrow["eusercode"] = "";
                            hashrow["efullname"] = "";
                            grid.ModifySelectedRowData(hashrow);
                        }
                    }
                    #endregion
                    break;
            }

        }

        #region  表格工序信息操作
        /// <summary>
        /// 表格工序栏目控件初始化 外接面板
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void DoWorkProcessSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            // Hands the column's selector parameters to SelectorIntf.SelectGXtype, with
            // LoadWorkProcess as the handler for the processes that get chosen.
            SelectorColumn Column = sender as SelectorColumn;
            SelectorIntf.SelectGXtype(null, Column.SelectorPageParams, new SelectorSelectedEventHandler(LoadWorkProcess));
        }

        /// <summary>
        /// 工序栏目按钮单击
        /// </summary>
        /// <param name="sender">事件参数</param>
        /// <param name="e"></param>
        internal void DoWorkProcessColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn Column = sender as SelectorColumn;
            // Enterflag is set by DoSelectorEnterPress. A button click that follows no Enter press
            // clears the filter and enter flags, and Enterflag is reset on every click so it only
            // covers one click.
            if (!Column.SelectorPageParams.GetValue<bool>("Enterflag", false))
            {
                Column.SelectorPageParams["isFilter"] = false;
                Column.SelectorPageParams["isEnter"] = false;
            }
            Column.SelectorPageParams["Enterflag"] = false;
            IHashObject row = Form.grid.SelectedRowData;

            // On a responsible-person column, a row without an etypeid gets the Root and Filter
            // options and clears the modify state. A row that has one gets Filter only and records
            // its etypeid for LoadWorkProcess.
            if (Column.DataField == "eusercode" || Column.DataField == "efullname")
            {
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("etypeid")))
                {
                    isModifyRow = false;
                    currEtypeid = "";
                    Column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() 
                    {BaseSelectOption.Root, BaseSelectOption.Filter};
                }
                else
                {
                    isModifyRow = true;
                    currEtypeid = Form.grid.SelectedRowData.GetValue<string>("etypeid", "");
                    Column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.Filter };
                }
            }
            // The typed text is used as a filter only when the user actually changed it.
            Column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }

        HashObject affixparam = new HashObject();

        /// <summary>
        /// 回车事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            // These flags are read and partly reset by the next DoWorkProcessColumnButtonClick.
            SelectorColumn selColumn = sender as SelectorColumn;
            #region FilterStr  增加需求代码
            selColumn.SelectorPageParams["isFilter"] = true;
            selColumn.SelectorPageParams["isEnter"] = true;
            #endregion
            selColumn.SelectorPageParams["Enterflag"] = true;
        }

        /// <summary>
        /// 加载工序
        /// </summary>
        /// <param name="list">加载工序</param>
        protected void LoadWorkProcess(List<BaseInfo> list)
        {
            // Duplicates are judged against this snapshot of the grid, taken before any of the
            // selected processes are appended.
            IList oldlist = Form.grid.SaveData();
            string msg = "";
            int inx = -1;
            for (int i = 0; i < list.Count; i++)
            {
                string gxnname = "";
                IHashObject row = new HashObject();
                string typeid = list[i].TypeId;
                row["gxtypeid"] = typeid;
                row["gxusercode"] = list[i].UserCode;
                row["gxfullname"] = list[i].FullName;
                // Each selected item is cast to GXtype to read its linked values, so a selection
                // of any other BaseInfo type throws InvalidCastException.
                row["gztypeid"] = ((GXtype)list[i]).GZTypeID;
                row["gzusercode"] = ((GXtype)list[i]).GZUserCode;
                row["gzfullname"] = ((GXtype)list[i]).GZFullName;
                row["ftypeid"] = ((GXtype)list[i]).FTypeID;
                row["fusercode"] = ((GXtype)list[i]).FUserCode;
                row["ffullname"] = ((GXtype)list[i]).FFullName;
                row["wtypeid"] = ((GXtype)list[i]).WTypeID;
                row["wusercode"] = ((GXtype)list[i]).WUserCode;
                row["wfullname"] = ((GXtype)list[i]).WFullName;
                // gxnname takes the full name of an existing row with the same process id, which
                // marks the selection as a duplicate. The exception is while isModifyRow is set
                // and the id equals currEtypeid.
                for (int j = 0; j < oldlist.Count; j++)
                {
                    if (oldlist[j] != null)
                        if (typeid == ((IHashObject)oldlist[j]).GetValue<string>("gxtypeid", ""))
                            if (!(isModifyRow && typeid == currEtypeid)) //进行修改负责人时，当前编辑行的工序不判定，其他行可以
                                gxnname = ((IHashObject)oldlist[j]).GetValue<string>("gxfullname", "");
                }
                // inx counts the accepted processes. The first one fills the selected row and
                // appends a new row, and later ones are appended. For example, if A and B are
                // chosen and B is already present, only A is written and B is reported.
                if (gxnname == "")
                {
                    inx++;
                    if (inx == 0)
                        Form.grid.ModifySelRowDataAndAppendRow(row);
                    else
                        Form.grid.AppendForceRowData(row);
                }
                else
                    msg += "，\"" + gxnname + "\"";
            }
            if (msg != string.Empty)
            {
                // Each duplicate adds a full-width comma and a quoted name, and removing the first
                // character drops the leading comma. So two duplicates X and Y produce "X"，"Y".
                msg = msg.Remove(0, 1);
                MessageBox.Show(string.Format("表格中已有工序{0}存在，不能重复添加。", msg));
            }
        }
        #endregion

        /// <summary>
        /// 在编辑表格中选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void OnWorkProcessChange(object sender, ColumnChangeEventArgs e)
        {
            // An edit is accepted only on a process code or name column, on a row that has a
            // process id, and only when the edited text became empty; in that case the row is
            // reset through ModifySelectedRowData(null). Every other change is cancelled, so
            // process cells can only be cleared here, never retyped.
            SelectorColumn Column = sender as SelectorColumn;
            XWGrid grid = Column.OwningGrid as XWGrid;

            if (Column.DataField == "gxusercode" || Column.DataField == "gxfullname")
            {
                if (grid.SelectedRowData != null && !string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>("gxtypeid", "")))
                {
                    if (string.IsNullOrEmpty(grid.SelectedRowData.GetValue<string>(Column.DataField, "")))
                        grid.ModifySelectedRowData(null);
                    else
                        e.Cancel = true;
                }
                else e.Cancel = true;
            }
            else e.Cancel = true;
        }
    }
}
