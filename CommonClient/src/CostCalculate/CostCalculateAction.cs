/*
 * Drives a paged inventory cost calculation wizard. Page 0 is an optional intro panel, page 1
 * picks all items or a list of items in grdPtype, and page 2 runs the calculation. On page 2 a
 * CommonCostCalcAction supplies the list of items, which is then calculated one at a time through
 * asynchronous callbacks. Each callback updates the progress bar and appends a line to the shared
 * msg log before starting the next item. After the last item a summary is written, and any failed
 * items can be corrected in a CostInputAction dialog and recalculated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Net;
using CommonClient.Selector;
using CommonServer.CostCalculate.Proxy;


namespace CommonClient.CostCalculate
{
    public class CostCalculateAction : PageAction<CostCalculateForm, CostCalculateServiceProxy>
    {
        /// <summary>
        /// Column width used by GetCalcHint to pad or cut item names in the progress log.
        /// </summary>
        const int MAXLENGTH = 50;
        const int MOVE=0;
        const int SINGLE = 3;
        const int MONTH = 4;
        /// <summary>
        /// Set by DoPtypeColumnButtonClick when the selector is opened on a row that already holds
        /// an item, and read by LoadPtype together with currPtypeid.
        /// </summary>
        protected bool isModifyRow = false;
        /// <summary>
        /// Wizard page: 0 intro panel, 1 item selection, 2 calculation.
        /// </summary>
        private int FPageIndex;
        private bool FMainVisible; //是否显示首页
        string currPtypeid = "";
        /// <summary>
        /// 是否去掉不计算成本的入库单
        /// </summary>
        private bool IsShowInput;
        /// <summary>
        /// 存货计算开始时间
        /// </summary>
        DateTime FStartTime;
        /// <summary>
        /// Created afresh each time page 2 is reached. DoClosing uses it to shut down work that is
        /// still running.
        /// </summary>
        CommonCostCalcAction calc;
        #region Construction
        /// <summary>
        /// 提供带表单参数的构造函数。</summary>
        public CostCalculateAction(CostCalculateForm form)
            : base(form)
        {
        }
        public CostCalculateAction()
        {
        }

        #endregion

        #region Override Method
        /// <summary>
        /// 建立を示すォームのアスタンス。用户可重ォ以提供自定义的密封类。</summary>
        /// <returns>一个Gaml密封类的对象。</returns>
        protected override CostCalculateForm CreateForm()
        {
            return GamlReader.LoadForm<CostCalculateForm>("CostCalculate/CostCalculate.gaml");
        }
        /// <summary>
        /// ォίを初久化する。</summary>
        public override void Initialize()
        {
            // Refuses to open the wizard until the opening-period close is done.
            UIUtils.CheckError(!Service.CheckIniOver(), "成本计算之前请先期初结账。");
            base.Initialize();
            SetGridPropMenu();
            Form.edtPtype.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowPtypeProColumn, BaseSelectOption.ShowPosEndColumn };
            FPageIndex = 0;
            //主界面是否显示
            string sysValue = Service.GetSysValue("CostCalc");
            // An unset or "0" "CostCalc" system value shows the intro panel.
            FMainVisible = sysValue == "" || sysValue == "0";
            IsShowInput = PageParams.GetValue<bool>("IsShowInput", true);            
            // A PTypeId passed in skips the intro panel. "00000" or empty means all items,
            // anything else is a comma-separated id list.
            Form.pnlMain.IsVisible = FMainVisible && (PageParams.GetValue<string>("PTypeId")== "");
            Form.pnlSelectPtype.IsVisible = !Form.pnlMain.IsVisible;
            if (PageParams.GetValue<string>("PTypeId") != "00000" && PageParams.GetValue<string>("PTypeId") != "")//计算当前存货
            {
                
                Form.rbSelectPtype.IsChecked = true;
                Form.rbAllPtype.IsChecked = false;
                Form.edtPtype.IsEnabled = true;
                Form.grdPtype.IsEnabled = true;
                Form.rbSelectPtype.Focus();
                LodaGrid();
            }                
            else//计算全部存货
                Form.grdPtype.AppendRowData(Form.grdPtype.CreateRowData(), false);
            Form.btnBack.IsEnabled = false;
            // With the intro hidden the wizard starts on page 1, so the first Next lands on page
            // 2.
            if (Form.pnlSelectPtype.IsVisible)
                FPageIndex = 1;
        }
        #endregion
        #region  基本事件

        internal void DochkDisplayClick(object sender, System.EventArgs e)
        {
            // Persists the checkbox state through AppUtils.ToInt32. The empty callback means
            // nothing runs after the save.
            Service.SetSysValue(Convert.ToString(AppUtils.ToInt32(Form.chkDisplay.IsChecked)), () => { });
        }

        internal void DobtnCloseClick(object sender, System.EventArgs e)
        {
            Form.DoOk();
        }

        internal void DorbSelectPtypeClick(object sender, System.EventArgs e)
        {
            if (sender == Form.rbAllPtype)
            {
                Form.edtPtype.Value = "";
                Form.edtPtype.Text = "";
                Form.edtPtype.IsEnabled = false;
                Form.grdPtype.IsEnabled = false;
            }
            else
            {
                Form.edtPtype.IsEnabled = true;
                Form.grdPtype.IsEnabled = true;
            }
        }

        internal void DobtnBackNextClick(object sender, System.EventArgs e)
        {
            // The condition is true only when moving forward from the selection page with
            // "selected items" chosen and no row holding a ptypeid.
            UIUtils.CheckError(sender == Form.btnNext && Form.pnlSelectPtype.IsVisible && Form.rbSelectPtype.IsChecked && (GridIsBlank()), "请至少选择一个存货。");
            if (sender == Form.btnBack)
                FPageIndex--;
            else
                FPageIndex++;
            // Trace from page 1 with the intro enabled: Back gives page 0 (Next on, Back off),
            // while Next gives page 2 (Next off, Back off).
            Form.pnlMain.IsVisible = FPageIndex == 0 && FMainVisible;
            Form.pnlSelectPtype.IsVisible = FPageIndex == 1;
            Form.pnlCalcCost.IsVisible = FPageIndex == 2;

            Form.btnNext.IsEnabled = FPageIndex != 2;
            Form.btnBack.IsEnabled = FPageIndex == 1 && FMainVisible;

            

            if (Form.pnlCalcCost.IsVisible)
            {
                // Close stays disabled until CompleteOrCalcNext re-enables it after the last item.
                Form.btnClose.IsEnabled = false;
                String ids = "";
                if (Form.rbAllPtype.IsChecked)
                    ids = "00000";
                else
                    ids = GetGridData();
                FStartTime = DateTime.Now;
                // DoGetOutPrice is handed in so the calculator can report fallback prices into
                // msg.
                calc = new CommonCostCalcAction(false, DoGetOutPrice);

                calc.GetPtypeForCalc(ids, (Ptypelist) =>
                {
                    CostCalculate(Ptypelist);
                    Form.btnClose.Text = "完成";
                });
            }
        }

        private void DoGetOutPrice(string costMode,double price)
        {
            // Logs which fallback cost mode was used and the price after Func.ToTaxPrice
            // formatting.
            msg.AppendLine(String.Format("成本异常，已通过【{0}】方式获取成本，成本单价为【{1}】",costMode,Func.ToTaxPrice(price)));
        }

        #endregion
        /// <summary>
        /// State for one calculation run. FPTypeList holds the items in order, PType is the current
        /// item, msg is the text shown in mmoPtype, and FTotalDly accumulates the isec counts.
        /// </summary>
        IList FPTypeList = new HashObjectList();
        IList FSuccPtypeList = new List<string>();
        IList FailPtypeList = new List<HashObject>();
        HashObject PType = new HashObject();
        StringBuilder msg = new StringBuilder();
        
        string FPtypeid = "", FPtypeName = "";
        int iCostMode = 0;
        /// <summary>
        /// Passed to CalculateCost for every item. It is 0 on the first run and switched to 1 for
        /// recalculation from the CostInputAction dialog.
        /// </summary>
        int FAppoint = 0;
        string szCalcHint = "";
        long FTotalDly=0;
        #region 计算成本
        private void CostCalcAgain()
        {
            // Failures in cost mode 4 are never added to FailPtypeList, so they do not reach this
            // dialog.
            if (FailPtypeList.Count > 0)
            {
                CostInputAction input = new CostInputAction();
                input.PageParams["ptypelist"] = FailPtypeList;
                input.Form.ShowModal();
                input.Form.btnReCalc.Click += new EventHandler((sen, ee) =>
                    {
                        FStartTime = DateTime.Now;
                        FTotalDly = 0;
                        // The dialog hands back the corrected items through its "ReturnData"
                        // hidden field. If that value is not a list, the handler returns and the
                        // dialog stays open.
                        HiddenField hf = (HiddenField)input.Form.FindControl("ReturnData");
                        IList list = hf.Value as IList;
                        if (list == null) return;
                        input.Form.Close();
                        // The list is copied before FailPtypeList is cleared, and the rerun then
                        // rebuilds the failure list from scratch.
                        IList Ptypelist = CommonFunc.CopyList(list);
                        FailPtypeList.Clear();
                        FAppoint = 1;
                        CostCalculate(Ptypelist);
                    });

            }
        }

        private void CostCalculate(IList Ptypelist)
        {
            FPTypeList.Clear();
            FPTypeList = Ptypelist;
            // Maximum is kept at 1 or more, so the percentage in ProgressBarStep never divides by
            // zero.
            Form.pbPtype.Maximum = Ptypelist.Count <= 0 ? 1 : Ptypelist.Count;
            Form.pbPtype.Minimum = 0;
            Form.pbPtype.Value = 0;
            Form.mmoPtype.Text = "";
            msg.Clear();
            // With no items, the bar is filled and CompleteOrCalcNext(0) goes straight to the
            // summary, because 0 is not below Count - 1 (which is -1).
            if (Ptypelist.Count <= 0)
            {
                Form.pbPtype.Value += 1;
                CompleteOrCalcNext(0);
                Form.lblPercent.Text = "100%";
            }
            else
                CalcEachPtype(0);
        }

        /// <summary>
        /// Each call starts exactly one asynchronous calculation. The chain continues only from the
        /// completion callback, so items run strictly in list order.
        /// </summary>
        private void CalcEachPtype(int index)
        {
            PType.Clear();
            PType = FPTypeList[index] as HashObject;
            FPtypeid = PType.GetValue<string>("ptypeid");

            IHashObject obig = XWClientBaseInfoCache.GetRecord("ptype", "pfullname", FPtypeid);
            // Fills "fullname" from the cached ptype record. That field is used for the log lines
            // here and in DoSomethingAfterCalc.
            PType["fullname"] = obig.GetValue<string>(FPtypeid);
            FPtypeName = PType.GetValue<string>("fullname");
            iCostMode = PType.GetValue<int>("costmode");

            //生成成本计算中的Label
            if (msg.ToString().Length > 10000)
            {
                msg.Clear();
            }
            
            szCalcHint = "正在计算：" + GetCalcHint(FPtypeName, "", 10).Trim();
            msg.AppendLine(szCalcHint);
            Form.mmoPtype.Text = msg.ToString();
            int isec;
            calc.CalculateCost(PType,FAppoint, out isec, (IsSucceed) =>
                {
                    ProgressBarStep();

                    ShowPtypeCalcResult(PType, IsSucceed);
                    CompleteOrCalcNext(index);
                });
            // isec is the out value set by CalculateCost. The running total is reported as the
            // detail count in the summary.
            FTotalDly += isec;
        }

        private void ShowPtypeCalcResult(HashObject PType, bool IsSucceed=false)
        {
            msg.AppendLine(DoSomethingAfterCalc(IsSucceed, PType));
            msg.AppendLine();
            Form.mmoPtype.Text = msg.ToString();
        }

        /// <summary>
        /// Advances to index + 1 while items remain. Otherwise it writes the summary and offers
        /// recalculation of the failed items.
        /// </summary>
        private void CompleteOrCalcNext(int index)
        {
            if (index < FPTypeList.Count - 1)
            {
                index++;
                CalcEachPtype(index);
            }
            else
            {
                msg.AppendLine();
                TimeSpan tsSpan = DateTime.Now - FStartTime;
                msg.AppendLine("成本计算完成");
                // The success count is derived, not counted. For example, 10 items with 2 entries
                // in FailPtypeList report 8 successes.
                msg.AppendLine(String.Format("共计算存货 {0} 个，其中 {1} 个存货成本计算成功，{2} 个存货成本计算异常。共计算明细{3}条。共耗时：{4}小时{5}分{6}秒。", FPTypeList.Count, FPTypeList.Count - FailPtypeList.Count, FailPtypeList.Count, FTotalDly, tsSpan.Hours, tsSpan.Minutes, tsSpan.Seconds));
                Form.mmoPtype.Text = msg.ToString();
                Form.btnClose.IsEnabled = true;
                CostCalcAgain();
            }
            // Moves the caret to the end of the log text.
            Form.mmoPtype.SelectionStart = Form.mmoPtype.Text.Length;
        }

        private void ProgressBarStep()
        {            
            // Steps the bar by one but never past Maximum.
            if ((Form.pbPtype.Value) < Form.pbPtype.Maximum)
                Form.pbPtype.Value += 1;
            else
                Form.pbPtype.Value = Form.pbPtype.Maximum;
            Form.lblPercent.Text = AppUtils.ToInt32(Form.pbPtype.Value / Form.pbPtype.Maximum * 100).ToString() + "%";
        }

        /// <summary>
        /// 获取成本计算过程提示语句
        /// </summary>
        /// <param name="PtypeName">存货名称（为空则返回空格数为Less的空格）</param>
        /// <param name="Flag">结果标志（如不为空则设置前缀）</param>
        private string GetCalcHint(string PtypeName, string Flag, int Less)
        {
            string hint = "";
            if (PtypeName.Length <= MAXLENGTH)
                hint = PtypeName.PadRight(MAXLENGTH - PtypeName.Length);
            else
                hint = PtypeName.Substring(0, MAXLENGTH - Less) + "...";
            if (Flag != "")
                hint = Flag + "  " + hint;
            return hint;
        }

        /// <summary>
        /// Builds the "√" or "×" result line. Successes go into FSuccPtypeList. Failures whose cost
        /// mode is not 4 (the value of MONTH) get their user code looked up and a clone added to
        /// FailPtypeList. The clone carries a null price, while the original's price is set to 0.
        /// </summary>
        private string DoSomethingAfterCalc(bool IsSucceed, HashObject Ptype)
        {
            string str = "";
            if (IsSucceed)
            {
                FSuccPtypeList.Add(Ptype.GetValue<string>("ptypeid"));
                str = "√ ";
            }
            else
            {
                str = "× ";
                if (Ptype.GetValue<int>("costmode") != 4)
                {
                    IHashObject obj = XWClientBaseInfoCache.GetRecord("ptype", "pusercode", Ptype.GetValue<string>("ptypeid"));
                    Ptype["usercode"] = obj.GetValue<string>(Ptype.GetValue<string>("ptypeid"));
                    Ptype["price"] = 0;
                    IHashObject failPtype = Ptype.Clone();
                    failPtype["price"] = null;
                    FailPtypeList.Add(failPtype);
                }
            }
            return GetCalcHint(Ptype.GetValue<string>("fullname"), str, 5);
        }

        
        #endregion

        #region 选择存货
        /// <summary>
        /// Splits PTypeId at commas. For example, "a,b,c" adds rows a and b in the loop and c after
        /// it, each with name and code from LocalBaseInfo. A trailing editable row is then
        /// appended.
        /// </summary>
        private void LodaGrid()
        {
            string ptypeid = PageParams.GetValue<string>("PTypeId");
            IList list = new List<HashObject>();
            HashObject obj = null;
            while (ptypeid.Contains(","))
            {
                obj = new HashObject();
                obj["ptypeid"] = ptypeid.Substring(0, ptypeid.IndexOf(","));
                obj["pfullname"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", obj.GetValue<string>("ptypeid"));
                obj["pusercode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pusercode", obj.GetValue<string>("ptypeid"));//编号
                list.Add(obj);
                ptypeid = ptypeid.Substring(ptypeid.IndexOf(",") + 1);
            }
            obj = new HashObject();
            obj["ptypeid"] = ptypeid;
            obj["pfullname"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pfullname", ptypeid);
            obj["pusercode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "pusercode", ptypeid);//编号
            list.Add(obj);
            Form.grdPtype.DefaultRowCount = list.Count;
            Form.grdPtype.DataSource = list;
            Form.grdPtype.AppendRowData(Form.grdPtype.CreateRowData(),true);
        }

        /// <summary>
        /// 为grdPtype添加右键菜单
        /// </summary>
        private void SetGridPropMenu()
        {
            // The grid may be absent from the loaded form, so the menu hook is attached only if it
            // exists.
            if (Form.grdPtype != null)
                Form.grdPtype.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
        }
        protected void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            // Replaces the grid's default menu with exactly three items: insert above, insert
            // below and delete.
            e.PopupMenu.Items.Clear();
            MenuItem mnuItem = new MenuItem();

            mnuItem = new MenuItem();
            mnuItem.Text = "前插一行";
            mnuItem.Tag = TBillPopupItem.InsertOneRowUp;
            mnuItem.Click += DoAddOneRowUp;
            e.PopupMenu.Items.Add(mnuItem);

            mnuItem = new MenuItem();
            mnuItem.Text = "后插一行";
            mnuItem.Tag = TBillPopupItem.InsertOneRowDown;
            mnuItem.Click += DoAddOneRowDown;
            e.PopupMenu.Items.Add(mnuItem);


            mnuItem = new MenuItem();
            mnuItem.Text = "删除一行";
            mnuItem.Tag = TBillPopupItem.DeleteOneRow;
            mnuItem.Click += DoDeleteOneRow;
            e.PopupMenu.Items.Add(mnuItem);
        }
        internal void DoAddOneRowUp(object sender, EventArgs e)
        {
            DataGrid grid = Form.GetControl<DataGrid>("grdPtype");
            // Both branches insert at the selected index, putting the new row above the selection.
            if (grid.SelectedRowIndex == 0)
            {
                grid.InsertRowData(0,grid.CreateRowData());
            }
            else grid.InsertRowData(grid.SelectedRowIndex, grid.CreateRowData());
        }

        internal void DoAddOneRowDown(object sender, EventArgs e)
        {
            DataGrid grid = Form.GetControl<DataGrid>("grdPtype");
            // On the last row it appends instead, since index + 1 would be past the end.
            if (grid.SelectedRowIndex == grid.RowCount - 1)
            {
                grid.AppendRowData(grid.CreateRowData(), true);
            }
            else grid.InsertRowData(grid.SelectedRowIndex + 1, grid.CreateRowData());

        }

        internal void DoDeleteOneRow(object sender, EventArgs e)
        {
            DataGrid grid = Form.GetControl<DataGrid>("grdPtype");
            grid.DeleteRow(grid.SelectedRowIndex);
            // Keeps at least one blank row so the grid stays editable after the last row is
            // deleted.
            if (grid.RecordCount == 0)
                grid.AppendRowData(grid.CreateRowData(), false);
        }

        /// <summary>
        /// Collects the non-blank ptypeids from the grid and joins them with commas. For example,
        /// rows a, blank, b give "a,b", which is the format LodaGrid parses.
        /// </summary>
        string GetGridData()
        {
            List<string> list = new List<string>();
            list.Clear();
            string str = "";
            IList recordSet = Form.grdPtype.SaveData();
            for (int i = 0; i < recordSet.Count; i++)
            {
                if (recordSet[i] == null || string.IsNullOrWhiteSpace((recordSet[i] as IHashObject).GetValue<string>("ptypeid")))
                {
                    continue;
                }
                list.Add((recordSet[i] as IHashObject).GetValue<string>("ptypeid"));
            }
            foreach (var item in list)
            {
                if (list.IndexOf(item) != list.Count - 1)
                    str = str + item + ",";
                else
                    str = str + item;
            }
            return str;
        }
        /// <summary>
        /// Returns true when no row holds a non-blank ptypeid, including when the grid is empty.
        /// </summary>
        private bool GridIsBlank()
        {
            bool b = true;
            IList recordSet = Form.grdPtype.SaveData();
            for (int i = 0; i < recordSet.Count; i++)
            {
                if (recordSet[i] == null || string.IsNullOrWhiteSpace((recordSet[i] as IHashObject).GetValue<string>("ptypeid")))
                {
                    continue;
                }
                else
                    b = false;
            }
            return b;
        }
        /// <summary>
        /// Selector callback. Each chosen item is matched against the existing rows by ptypeid, and
        /// if several match, the last match wins. The row being edited does not count as a match
        /// for its own id. Matched items just move the selection to that row. Among unmatched
        /// items, the first overwrites the selected row and appends a new one, while later ones are
        /// force-appended.
        /// </summary>
        protected void LoadPtype(List<BaseInfo> list)
        {
            int rowcount = Form.grdPtype.RowCount;
            IList datalist = Form.grdPtype.SaveData();
            int addrows = -1;
            for (int i = 0; i < list.Count; i++)
            {
                int insertrow = -1;
                IHashObject hs = new HashObject();
                string ptypeid = (list[i] as Ptype).TypeId;
                hs["ptypeid"] = ptypeid;
                hs["pfullname"] = (list[i] as Ptype).FullName;
                hs["pusercode"] = (list[i] as Ptype).UserCode;
                for (int j = 0; j < datalist.Count; j++)
                {
                    if (datalist[j] != null &&
                        ptypeid == (datalist[j] as IHashObject).GetValue<string>("ptypeid", "")
                        && (!isModifyRow || ptypeid != currPtypeid))
                            insertrow= j;
                }
                if (insertrow == -1)
                {
                    addrows++;
                    int sel = Form.grdPtype.SelectedRowIndex;
                    if (addrows == 0)
                        Form.grdPtype.ModifySelRowDataAndAppendRow(hs);
                    else
                        Form.grdPtype.AppendForceRowData(hs);
                }
                else Form.grdPtype.SelectedRowIndex = insertrow;
            }
        }

        internal void DoPtypeSelectorColumnInit(object sender, SelectorInitEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            SelectorIntf.SelectPtype(null, column.SelectorPageParams, new SelectorSelectedEventHandler(LoadPtype));
        }

        internal void DoPtypeColumnButtonClick(object sender, SelectorButtonClickEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            // Enterflag is true only right after DoSelectorEnterPress. Opening the selector by
            // button clears the filter flags, and the flag is always reset so the next opening
            // starts fresh.
            if (!column.SelectorPageParams.GetValue<bool>("Enterflag", false))
            {
                column.SelectorPageParams["isFilter"] = false;
                column.SelectorPageParams["isEnter"] = false;
            }
            column.SelectorPageParams["Enterflag"] = false;
            IHashObject obj = Form.grdPtype.SelectedRowData;
            if (column.DataField == "pusercode" || column.DataField == "pfullname")
            {
                // Records whether the selector is editing a filled row. LoadPtype relies on this
                // to avoid treating that row's own id as a duplicate.
                if (obj == null || string.IsNullOrEmpty(obj.GetValue<string>("ptypeid")))
                {
                    isModifyRow = false;
                    currPtypeid = "";
                }
                else
                {
                    isModifyRow = true;
                    currPtypeid = Form.grdPtype.SelectedRowData.GetValue<string>("ptypeid", "");
                }
                column.SelectorPageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.ShowPosEndColumn, BaseSelectOption.ShowPtypeProColumn };
            }
            // Only text the user actually typed is passed on as the filter.
            column.SelectorPageParams["filterStr"] = e.Edit.IsTextChanged ? e.Edit.Text : "";
        }
        internal void DoSelectorEnterPress(object sender, SelectorEnterPressEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            column.SelectorPageParams["isFilter"] = true;
            column.SelectorPageParams["isEnter"] = true;
            column.SelectorPageParams["Enterflag"] = true;
        }

        internal void OnPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            SelectorColumn column = sender as SelectorColumn;
            XWGrid gd = column.OwningGrid as XWGrid;
            // Clearing the code or name cell of a filled row empties the whole row. Every other
            // change, including on rows with no ptypeid, is cancelled.
            if (gd.SelectedRowData!=null && !string.IsNullOrEmpty(gd.SelectedRowData.GetValue<string>("ptypeid","")))
            {
                if(string.IsNullOrEmpty(gd.SelectedRowData.GetValue<string>(column.DataField, "")))
                    gd.ModifySelectedRowData(null);
                else
                    e.Cancel = true;
            }
            else
                e.Cancel = true;
        }
        #endregion

        #region 页面加载关闭事件
        internal void DoLoaded(object sender, EventArgs e)
        {
            // Puts focus on the radio button matching the PTypeId passed in, following the same
            // "00000" or empty rule as Initialize.
            if (PageParams.GetValue<string>("PTypeId") != "00000" && PageParams.GetValue<string>("PTypeId") != "")//计算当前存货
            {
                Form.ActiveControl = "rbSelectPtype";
            }
            else//计算全部存货
                Form.ActiveControl = "rbAllPtype";
        }

        internal void DoGotFocus(object sender, EventArgs e)
        {
            if (sender == Form.rbAllPtype)
            {
                Form.rbAllPtype.IsChecked = true;
            }
            else
                Form.rbSelectPtype.IsChecked = true;
            // Focusing a radio button checks it, and the enabled state is then applied through the
            // same logic as a click.
            DorbSelectPtypeClick(sender, null);
        }

        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // calc exists only once page 2 has been reached.
            if (calc != null)
                calc.DoClose();
        }
        #endregion
       
    }
}
