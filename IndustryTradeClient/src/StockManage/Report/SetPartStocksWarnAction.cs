/*
 * Drives a form for editing per-node stock warning limits (warndown, warnup) for items, with a
 * tree of nodes beside an editable grid. The server's rows are loaded once into FPtypeCollection,
 * and the grid shows only the rows whose ktypeid matches the selected tree node. Before the
 * selection moves, GetPtypeByGrid writes the grid back into that list under FOldSelectNode's id,
 * so edits on several nodes build up in memory. Saving runs CheckData and then SaveData, which
 * sends every row as one XML-like string built by PackageData. FIsChange records unsaved edits and
 * makes both close paths ask whether to save.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Message;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.StockManage.Report.Proxy;

#endregion


namespace IndustryTradeClient.StockManage.Report
{
  /// <summary>
  /// 自动生成，请添加代码
  /// </summary>
  public class SetPartStocksWarnAction : PageAction<SetPartStocksWarnForm, SetPartStocksWarnServiceProxy>, IPrintReportInterceptor
  {
    /// <summary>
    /// Set by row deletes, imports, item picks and cell edits. Cleared only after a save reports no
    /// errors, or when the user answers "否" at a close prompt. DoClosing and BtnCloseClick prompt
    /// only while it is true.
    /// </summary>
    private bool              FIsChange = false;
    /// <summary>
    /// True only while the message box from DoWarnChange is open. BtnCloseClick returns at once
    /// while it is set, so the window cannot close in the middle of that check.
    /// </summary>
    private bool              FIsChecking = false;
    /// <summary>
    /// The node whose rows the grid is showing. GetPtypeByGrid reads its ktypeid to know which rows
    /// to replace, so it must be updated only after the grid has been reloaded. It stays null until
    /// the first GetGridData callback, and until then GetPtypeByGrid does nothing.
    /// </summary>
    private TreeNode          FOldSelectNode;
    /// <summary>
    /// Rows for every node at once, told apart by their "ktypeid" value. The grid holds a filtered
    /// view of this list, and saving serializes the whole list.
    /// </summary>
    private List<IHashObject> FPtypeCollection = new List<IHashObject>();

    /// <summary>
    /// 实例化表单
    /// </summary>
    /// <param name="form"></param>
    public SetPartStocksWarnAction(SetPartStocksWarnForm form) : base(form)
    {
    }

    /// <summary>
    /// 构造函数
    /// </summary>
    public SetPartStocksWarnAction()
    {
    }

    /// <summary>
    /// 创建表单
    /// </summary>
    /// <returns></returns>
    protected override SetPartStocksWarnForm CreateForm()
    {
      // The form layout comes from the gaml file. Controls such as grid, tvTree and btnPrint are
      // expected to be defined there.
      return GamlReader.LoadForm<SetPartStocksWarnForm>("StockManage/Report/SetPartStocksWarn.gaml");
    }

    /// <summary>
    /// 初始化动作
    /// 可以用本方法对明细表的窗体进行定制
    /// 例如: Form.dgDetail.Columns["FNumber"].Visible = true;
    /// </summary>
    public override void Initialize()
    {
      // The base initialization runs first so that Form and PageParams are ready for the lines
      // below.
      base.Initialize();
      // The "IsPrint" page parameter decides whether the print button appears. Grid export is tied
      // to the same flag.
      Form.btnPrint.IsVisible = PageParams.GetValue<bool>("IsPrint");
      Form.grid.AllowExport = Form.btnPrint.IsVisible;
      // Loading adds the custom menu items, and Loaded then adjusts them, so both handlers are
      // needed.
      Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(grid_PopopMenuLoading);
      Form.grid.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(grid_PopopMenuLoaded);
      // Adds the hidden item-detail columns once, when the action is set up.
      AddPtypeColumns(Form.grid);
    }

    /// <summary>
    /// Runs after the popup menu has been filled, including the items added in
    /// grid_PopopMenuLoading. The items are matched by their TBillPopupItem tags.
    /// </summary>
    private void grid_PopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
    {
      foreach (MenuItem mi in e.PopupMenu.Items)
      {
        if (mi.Tag is TBillPopupItem)
        {
          switch ((TBillPopupItem)mi.Tag)
          {
            case TBillPopupItem.AddOneRowDown:
            case TBillPopupItem.AddOneRowUp:
            case TBillPopupItem.DelOneRow:
            case TBillPopupItem.IPSafeQty:
              // GetNodeKtypeId returns "00000" when no node is selected. In that case the insert,
              // delete and import items are hidden and disabled, the same rule CellBeginEdit uses
              // to block editing.
              mi.IsEnabled = GetNodeKtypeId(Form.tvTree.SelectedNode) != "00000";
              mi.IsVisible = GetNodeKtypeId(Form.tvTree.SelectedNode) != "00000";
              break;
          }
        }
      }
    }

    /// <summary>
    /// Adds four menu items: insert above, insert below, delete and import safety stock. Each
    /// carries a TBillPopupItem tag so that grid_PopopMenuLoaded can find it.
    /// </summary>
    private void grid_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
    {
      var mi = new MenuItem();
      mi         = new MenuItem();
      mi.Text    = "前插一行";
      mi.Tag     = TBillPopupItem.AddOneRowUp;
      // BeginGroup puts a separator before the first custom item.
      mi.BeginGroup = true;
      // Inserting a blank row does not set FIsChange, because rows without a ptypeid are skipped
      // when rows are collected and packaged.
      mi.Click   += (s1, e1) =>
                    {
                      Form.grid.CMAddOneRowUp();
                    };
      e.PopupMenu.Items.Add(mi);
      mi         = new MenuItem();
      mi.Text    = "后插一行";
      mi.Tag     = TBillPopupItem.AddOneRowDown;
      mi.Click   += (s1, e1) =>
                    {
                      Form.grid.CMAddOneRowDown();
                    };
      e.PopupMenu.Items.Add(mi);
      mi         = new MenuItem();
      mi.Text    = "删除一行";
      mi.Tag     = TBillPopupItem.DelOneRow;
      mi.Click   += (s1, e1) =>
                    {
                      Form.grid.CMDeleteSelectRow();
                      // Deleting a row counts as a change, because the row will be missing from
                      // FPtypeCollection at the next flush.
                      FIsChange = true;
                    };
      e.PopupMenu.Items.Add(mi);
      mi = new MenuItem()
           {
             Text = "导入安全库存"
           };
      mi.Tag   =  TBillPopupItem.IPSafeQty;
      // The import handler is a named method rather than a lambda, because it does a server call
      // and handles its result.
      mi.Click += acImportQtyExecute;
      e.PopupMenu.Items.Add(mi);
    }

    /// <summary>
    /// Flushes the grid into FPtypeCollection first, so the packaged rows for the current node
    /// include unsaved edits. Only that node's rows are sent.
    /// </summary>
    private void acImportQtyExecute(object sender, EventArgs e)
    {
      GetPtypeByGrid();
      // The result holds the rows returned by the server. It is shown in the grid as a whole, and
      // it reaches FPtypeCollection only at the next GetPtypeByGrid flush.
      Service.ImportSafeQty(PackageData(GetNodeKtypeId(Form.tvTree.SelectedNode)), result =>
      {
        var ps  = new MessageComm();
        // Returned rows that carry a non-empty "errormsg" are gathered into a single warning
        // instead of stopping the refresh.
        var err = result.Cast<IHashObject>().Where(s => !string.IsNullOrEmpty(s.GetValue<string>("errormsg")))
                        .ToList();
        foreach (var r in err)
        {
          ps.AddMsg(r.GetValue("errormsg", ""));
        }

        if (ps.HasMsg()) ps.ShowWarningMsg();

        Form.grid.Refresh(result);
        FIsChange = true;
      });
    }

    /// <summary>
    /// Form表单点击帮助按钮触发的事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void HClick(object sender, EventArgs e)
    {
      // Opens the help topic for this page by its path.
      AppUtils.ExecHelp("业务查询/库存报警", false);
    }

    /// <summary>
    /// Raises an error unless warnup is positive, warnup is greater than warndown, and warndown is
    /// not negative. For example, warnup 10 with warndown 0 passes, warnup 5 with warndown 5 fails,
    /// and warnup 0 with warndown 0 fails.
    /// </summary>
    private void CheckDataIsRight(string ktypeid, string ptypeid, double warnup, double warndown)
    {
      UIUtils.CheckError(!(warnup > warndown && warnup > 0) || warndown < 0,
        "库存上限不能为零，库存上限必须大于库存下限，库存上限和库存下限都不能为负数。");
    }

    #region IPrintReportInterceptor 成员

    /// <summary>
    /// 报表主表数据
    /// </summary>
    /// <param name="e"></param>
    public static void LoadPrintMasterData(ref BusinessReportInterceptorCheckReportEventArgs e)
    {
      ((List<MasterFieldData>) e.MasterFields).Clear();
      // The master fields are cleared just above, and the master data is replaced here, leaving a
      // single "表名" entry taken from the form title. MasterFields is cast to
      // List<MasterFieldData>, so any other collection type throws InvalidCastException.
      e.MasterData = new HashObject();
      var md = new MasterFieldData();
      md.name            = md.dataField = "表名";
      md.value           = e.Sender.Form.Title;

      ((List<MasterFieldData>) e.MasterFields).Add(md);
      // Each field is added to the descriptor list and to MasterData under the same key, so the
      // report can match the name to the value.
      e.MasterData.Add(md.name, md.value);

    }

    /// <summary>
    /// 报表生成之后的处理方法
    /// </summary>
    /// <param name="e"></param>
    public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
    {

    }

    /// <summary>
    /// 报表准备之前的处理方法
    /// </summary>
    /// <param name="e"></param>
    public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
    {
      ((List<MasterFieldData>) e.MasterFields).Clear();
      // Adds the title plus the selected node's "usercode" and "fullname" as master fields.
      // SelectedNode is read without a null check, so printing with no node selected throws a
      // NullReferenceException.
      e.MasterData = new HashObject();
      var md = new MasterFieldData();
      md.name            = md.dataField = "表名";
      md.value           = e.Sender.Form.Title;

      ((List<MasterFieldData>) e.MasterFields).Add(md);
      e.MasterData.Add(md.name, md.value);
      md                 = new MasterFieldData();
      md.name            = md.dataField = "仓库编号";
      md.value           = ((IHashObject) Form.tvTree.SelectedNode.Data).GetValue<string>("usercode");

      ((List<MasterFieldData>) e.MasterFields).Add(md);
      e.MasterData.Add(md.name, md.value);
      md                 = new MasterFieldData();
      md.name            = md.dataField = "仓库全名";
      md.value           = ((IHashObject) Form.tvTree.SelectedNode.Data).GetValue<string>("fullname");

      ((List<MasterFieldData>) e.MasterFields).Add(md);
      e.MasterData.Add(md.name, md.value);
      // The report is generated only after all three master fields are filled in. Moving this call
      // up would print with some fields missing.
      e.DoReport();
    }

    #endregion

    /// <summary>
    /// 保存按钮点击事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal void DoSave(object sender, EventArgs e)
    {
      // Runs in order: CheckData may ask for confirmation, then SaveData sends the rows, then
      // Form.DoOk runs after the success message is closed. Answering "否" at the check, or any
      // server error, leaves the form open.
      CheckData(() =>
                {
                  SaveData(() =>
                           {
                             Form.DoOk();
                           });
                });
    }

    /// <summary>
    /// Opens the item selector for the current grid row, with options chosen by the state of that
    /// row.
    /// </summary>
    private void SelectPtype(SelectorEdit e, bool isFilter)
    {
      List<BaseSelectOption> op;
      var                    record = Form.grid.SelectedRowData;
      // An empty row also allows stopped items and the IsSpecify option. A filled row gets only
      // multiple selection and multi-unit.
      if (record == null || string.IsNullOrEmpty(record.GetValue("ptypeid", "")))
        op = new List<BaseSelectOption>
             {
               BaseSelectOption.CanSelectStop, BaseSelectOption.IsMultiple,BaseSelectOption.IsSpecify, BaseSelectOption.IsMultUnit
             };
      else
        op = new List<BaseSelectOption> {BaseSelectOption.IsMultiple, BaseSelectOption.IsMultUnit};

      var para = new HashObject();
      para["SelectOption"] = op;
      // A vchtype of -2 is passed to the selector unchanged.
      para["vchtype"]      = -2;

      // Filtering applies only on the Enter path, and only when the typed text differs from the
      // editor's stored value. A plain button click opens the selector without a filter.
      if (((EditControl) e).Value.ToString() != e.Text && isFilter)
      {
        para["filterStr"]    = e.Text;
        para["isFilter"]     = true;
        para["isEnter"]      = true;
      }

      // The selected items are passed to SetPtypeColumn, which writes them into the grid.
      SelectorIntf.SelectPtype(null, para, SetPtypeColumn);
    }

    /// <summary>
    /// Returns false when some grid row already has this ptypeid, and moves the grid selection to
    /// that row. Returns true when no row has it. Null rows are skipped.
    /// </summary>
    private bool FindSameRow(string ptypeid, bool FLocation)
    {
      for (var rowIndex = 0; rowIndex < Form.grid.RowCount; rowIndex++)
      {
        var rec = Form.grid.CMGetRowData(rowIndex);

        if (rec == null)
          continue;
        if (rec.GetValue<string>("ptypeid") == ptypeid)
        {
          Form.grid.SelectedRowIndex = rowIndex;
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Writes each selected item into the grid. Items that already have a row are not added again.
    /// The first new item goes into the selected row, and each later item goes into the next empty
    /// row after the current selection.
    /// </summary>
    private void SetPtypeColumn(List<BaseInfo> records)
    {
      var record     = Form.grid.SelectedRowData;
      var rowIndex = Form.grid.SelectedRowIndex;
      // The ktypeid and node name come from the selected tree node, so the new rows belong to the
      // node being shown. A null SelectedNode would throw here.
      var ktypeid  = ((IHashObject) Form.tvTree.SelectedNode.Data).GetValue<string>("typeid");
      var kfullname = ((IHashObject) Form.tvTree.SelectedNode.Data).GetValue<string>("fullname");
      var startinsert = false;
      for (var i = 0; i < records.Count; i++)
      {
        // A duplicate moves the selection to its existing row. That changes the start point that
        // GetNextEmptyRow uses for the items after it.
        if (!FindSameRow(records[i].TypeId, !startinsert))
        {
          startinsert = true;
          continue;
        }

        // For i == 0, the record captured from the selected row before the loop is used.
        if (i > 0)
        {
          rowIndex   = Form.grid.GetNextEmptyRow(Form.grid.SelectedRowIndex, "ptypeid");
          record     = Form.grid.CMGetRowData(rowIndex);
        }
        else
          rowIndex = Form.grid.SelectedRowIndex;
        // An empty row gets a fresh record. A row that already holds an item has its record
        // overwritten, which replaces the item on that row.
        if (record == null || string.IsNullOrEmpty(record.GetValue("ptypeid", "")))
          record = new HashObject();

        var pType = (Ptype) records[i];
        record["ptypeid"]        = pType.TypeId;
        record["pfullname"]      = pType.FullName;
        record["pusercode"]      = pType.UserCode;
        record["ktypeid"]        = ktypeid;
        record["kfullname"]      = kfullname;
        // A newly picked item starts with both limits at 0. CheckData later reports such rows as
        // unset.
        record["warndown"]       = 0;
        record["warnup"]         = 0;
        record["pname"]          = pType.Name;
        record["pnamepy"]        = pType.NamePy;
        record["parea"]          = pType.Area;
        record["psafedaycount"]  = pType.Safedaycount;
        record["ptype"]          = pType.Type;
        record["pstandard"]      = pType.Standard;
        record["unit1"]          = pType.Unit;
        record["unit2"]          = pType.Unit2;
        record["unit3"]          = pType.Unit3;
        record["unitfz"]         = pType.UnitFz;
        record["unitrate1"]      = pType.UnitRate1;
        record["unitrate2"]      = pType.UnitRate2;
        record["tax"]            = pType.TaxRate;
        record["pcomment"]       = pType.Comment;
        record["punitother"]     = pType.UnitOther;
        record["pbrandtypename"] = pType.BrandName;
        record["comment1"]       = pType.Comment1;
        record["comment2"]       = pType.Comment2;
        record["comment3"]       = pType.Comment3;
        record["comment4"]       = pType.Comment4;
        record["comment5"]       = pType.Comment5;
        record["comment6"]       = pType.Comment6;
        record["comment7"]       = pType.Comment7;
        record["comment8"]       = pType.Comment8;
        record["pcostmode"]      = pType.pCostModeName;
        record["isscan"]         = pType.isScan;
        // Scanned items also carry their barcode and default unit. Other items get unit 0 and an
        // empty unit name.
        if (pType.isScan)
        {
          record["pbarcode"]       = pType.Barcode;
          record["defaultunitid"] = record["nunit"] = pType.DefaultUnitId;
          record["defaultunit"] = record["unitname"] = pType.DefaultUnit;
        }
        else
        {
          record["nunit"]    = 0;
          record["unitname"] = string.Empty;
        }

        // The first item updates the selected row. Later items update the row found by
        // GetNextEmptyRow.
        if (i == 0)
          Form.grid.ModifySelRowDataAndAppendRow(record);
        else
          Form.grid.ModifyRowDataAndAppendRow(rowIndex, record);
        // For scanned items, when system setting 129 is on, rowIndex moves to the next empty row.
        // That affects the final selection set below.
        if (pType.isScan && GlobalStaticParams.CheckSysCon(129))
          rowIndex = Form.grid.GetNextEmptyRow();
        FIsChange = true;
      }

      // Moves the selection to the last written row only when no duplicate was found. Otherwise
      // the selection stays on the duplicate's row.
      if (!startinsert)
        Form.grid.SelectedRowIndex = rowIndex;
    }

    internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
    {
      SelectPtype(e.Edit, false);
    }

    /// <summary>
    /// FocusNext = false and Cancel = true keep focus in the cell while the filtered selector
    /// opens.
    /// </summary>
    internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
    {
      e.FocusNext = false;
      SelectPtype(e.Edit, true);
      e.Cancel = true;
    }

    /// <summary>
    /// Any change marks the form dirty. If the item text is cleared, the whole row is replaced with
    /// a blank one, which drops its limits too.
    /// </summary>
    internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
    {
      FIsChange = true;
      if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString().Trim()))
      {
        Form.grid.ModifyRowData(e.RowIndex, Form.grid.CreateRowData(), true);
      }
    }

    internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
    {
      // A value whose display text comes out empty is shown as "+∞". DoWarnChange treats "+∞",
      // like 0 or empty, as no upper limit.
      if (e.Value != null && e.Text == "") e.Text = "+∞";
    }

    internal void DoFormLoaded(object sender, EventArgs e)
    {
      // Deferred through the dispatcher so that it runs after the form and tree have finished
      // loading.
      Form.Dispatcher.BeginInvoke(() =>
                                  {
                                    Form.tvTree.SelectedNode = null;
                                    var treeView = Form.tvTree;
                                    if (treeView.ChildNodes[0] != null)
                                      treeView.ChildNodes[0].IsExpanded = true;
                                    // DoSelectChanged is detached while the first node is chosen.
                                    // Otherwise it would flush and read before FPtypeCollection is
                                    // loaded.
                                    treeView.SelectionChanged -= DoSelectChanged;
                                    // Picks the first child of the first root when the root has
                                    // children, and otherwise the root itself.
                                    if (treeView.ChildNodes[0].HasChildren)
                                      treeView.SelectedNode = treeView.ChildNodes[0].ChildNodes[0];
                                    else
                                      treeView.SelectedNode = treeView.ChildNodes[0];
                                    // Once the rows arrive, the handler is attached again and
                                    // FOldSelectNode is set, both before the grid is filled. This
                                    // keeps the first flush tied to the node shown.
                                    Service.GetGridData(result =>
                                                        {
                                                          FPtypeCollection = result.Cast<IHashObject>().ToList();
                                                          treeView.SelectionChanged += DoSelectChanged;
                                                          FOldSelectNode = treeView.SelectedNode;
                                                          RefTreeNodeIcon(Form.tvTree.ChildNodes);
                                                          ReadData(GetNodeKtypeId(FOldSelectNode));
                                                        });
                                  });
    }

    /// <summary>
    /// Checks a limit edit against its row. When warnup is empty, "+∞" or 0, the row counts as
    /// having no upper limit and is not checked.
    /// </summary>
    internal void DoWarnChange(object sender, ColumnChangeEventArgs e)
    {
      MessageBoxShowClosedHandler onSelect = null;
      if (e.RowData != null)
      {
        FIsChange = true;
        var record = e.RowData as IHashObject;
        var ewstr  = record.GetValue<string>("warnup");
        if (string.IsNullOrEmpty(ewstr) || ewstr == "+∞" || double.Parse(ewstr) == 0) return;
        // Rejects a lower limit at or above the upper one. For example, warnup 10 with warndown 12
        // restores the edited cell's old value and cancels the change.
        if (record.GetValue<double>("warndown") >= record.GetValue<double>("warnup"))
        {
          FIsChecking                                 = true;
          record[e.Column.DataField]                  = e.OldValue;
          Form.grid.ModifyRowData(e.RowIndex, record, true);
          // The handler is detached so that putting the selection back to FOldSelectNode does not
          // flush or reload the grid.
          Form.tvTree.SelectionChanged -= DoSelectChanged;
          Form.tvTree.SelectedNode     = FOldSelectNode;
          e.Cancel                     = true;
          Form.grid.SelectedRowIndex   = e.RowIndex;
          var s = "报警上限必须大于报警下限，上限和下限都不能为负数。";
          // The handler attached to the message box reattaches DoSelectChanged and clears
          // FIsChecking only after the user closes the message.
          if (onSelect == null)
            onSelect = () =>
                       {
                         Form.tvTree.SelectionChanged += DoSelectChanged;
                         FIsChecking                  = false;
                       };
          MessageBox.Show(s, onSelect);
        }
      }
    }

    /// <summary>
    /// Gives "00000" for a null node. Other methods compare against this value to treat "no node
    /// selected" as read-only.
    /// </summary>
    private string GetNodeKtypeId(TreeNode tn)
    {
      if (tn != null)
        return (tn.Data as IHashObject).GetValue<string>("typeid");
      return "00000";
    }

    /// <summary>
    /// The order matters. The old node's rows are flushed before ReadData replaces the grid.
    /// FOldSelectNode is updated afterwards, so the flush used the old id. Icons are refreshed last
    /// because they depend on SelectedNode.
    /// </summary>
    internal void DoSelectChanged(object sender, EventArgs e)
    {
      GetPtypeByGrid();
      var ktypeid = GetNodeKtypeId(Form.tvTree.SelectedNode);
      ReadData(ktypeid);
      FOldSelectNode = Form.tvTree.SelectedNode;
      RefTreeNodeIcon(Form.tvTree.ChildNodes);
    }

    /// <summary>
    /// Filters the in-memory list by ktypeid. No server call is made on a node change.
    /// </summary>
    private void ReadData(string ktypeid)
    {
      var result = FPtypeCollection.Where(s => s.GetValue<string>("ktypeid") == ktypeid).ToList();
      Form.grid.Refresh(result);
    }

    /// <summary>
    /// Replaces every row of FOldSelectNode's ktypeid in FPtypeCollection with the grid's current
    /// rows. Rows with no ptypeid, such as the blank entry row, are dropped.
    /// </summary>
    private void GetPtypeByGrid()
    {
      if (FOldSelectNode != null)
      {
        var ktypeid = GetNodeKtypeId(FOldSelectNode);
        FPtypeCollection.RemoveAll(s => s.GetValue<string>("ktypeid") == ktypeid);

        for (int i = 0; i < Form.grid.RowCount; i++)
        {
          var r = Form.grid.CMGetRowData(i);
          if (r == null || string.IsNullOrEmpty(r.GetValue<string>("ptypeid")))
            continue;
          // Each stored row is added through Clone rather than as the grid's own row object.
          FPtypeCollection.Add(r.Clone());
        }
      }
    }

    /// <summary>
    /// Flushes the grid, then looks for any row with both limits at 0. The first one found brings
    /// up a single question, and onOk runs only if the user answers "是" (index 0).
    /// </summary>
    private void CheckData(Action onOk)
    {
      GetPtypeByGrid();
      for (int i = 0; i < FPtypeCollection.Count; i++)
      {
        var r = FPtypeCollection[i];
        if (r == null || string.IsNullOrEmpty(r.GetValue<string>("ptypeid")))
          continue;
        var warndown = r.GetValue<double>("warndown");
        var warnup   = r.GetValue<double>("warnup");
        // For example, rows A (0, 0) and B (5, 10) lead to the question. Rows with no unset limits
        // lead straight to onOk.
        if (warndown == 0 && warnup == 0.0)
        {
          var s = "有存货上下限均未设置，保存时不会保存未设置的数据，是否继续？";
          MessageBox.Ask(s, new[] {" 是 ", " 否 "}, (res) =>
                                                    {
                                                      if (res == 0)
                                                      {
                                                        onOk.Invoke();
                                                      }
                                                    });
          // Returning here keeps onOk from also running through the call below the loop.
          return;
        }
      }

      onOk.Invoke();
    }

    /// <summary>
    /// Builds a &lt;Root&gt; string of &lt;Record .../&gt; elements. An empty ktypeid takes every
    /// row, and otherwise only the rows matching that ktypeid are taken. Rows without a ptypeid are
    /// skipped.
    /// </summary>
    private string PackageData(string ktypeid)
    {
      var xwData = FPtypeCollection;
      if (!string.IsNullOrEmpty(ktypeid)) xwData = FPtypeCollection.Where(s => s.GetValue<string>("ktypeid") == ktypeid)
                                                    .ToList();
      var sbpara = new StringBuilder();

      sbpara.Append("<Root>");
      for (int i = 0; i < xwData.Count; i++)
      {
        var r = xwData[i];
        if (r == null || string.IsNullOrEmpty(r.GetValue<string>("ptypeid"))) continue;
        var warndown = r.GetValue<double>("warndown");
        var warnup   = r.GetValue<double>("warnup");
        // An upper limit of 0 is sent as 999999999. For example, warndown 0 with warnup 0 becomes
        // WarnDown="0" WarnUp="999999999".
        warnup = warnup == 0 ? 999999999 : warnup;
        sbpara.Append("<Record ");
        // Each attribute is formatted with its value as {0} and a trailing space as {1}, and is
        // passed through CommonFunc.ReplaceSpecialChar.
        sbpara.Append(CommonFunc.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", r.GetValue<string>("ptypeid"), " "));
        sbpara.Append(CommonFunc.ReplaceSpecialChar("PFullName=\"{0}\"{1}", r.GetValue<string>("pfullname"), " "));
        sbpara.Append(CommonFunc.ReplaceSpecialChar("KTypeID=\"{0}\"{1}", r.GetValue<string>("ktypeid"), " "));
        sbpara.Append(CommonFunc.ReplaceSpecialChar("KFullName=\"{0}\"{1}", r.GetValue<string>("kfullname"), " "));
        sbpara.Append(CommonFunc.ReplaceSpecialChar("WarnDown=\"{0}\"{1}", warndown, " "));
        sbpara.Append(CommonFunc.ReplaceSpecialChar("WarnUp=\"{0}\"{1}", warnup, " "));
        // RowNo is the index in xwData plus one. Skipped rows still use up a number.
        sbpara.Append(CommonFunc.ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));
        sbpara.Append("/>");
      }

      sbpara.Append("</Root>");
      return sbpara.ToString();
    }

    /// <summary>
    /// Saves the rows of all nodes. Each returned record's "msg" is collected, and any message is
    /// shown as an error with FIsChange left set. An empty result clears FIsChange and shows the
    /// success message, and onSaveOk runs only after that message is closed.
    /// </summary>
    private void SaveData(Action onSaveOk)
    {
      Service.SaveData(PackageData(""), Error =>
                                        {
                                          var ps = new MessageComm();
                                          foreach (IHashObject record in Error)
                                          {
                                            ps.AddMsg(record.GetValue<string>("msg"));
                                          }

                                          if (ps.HasMsg()) ps.ShowErrorMsg();
                                          else
                                          {
                                            FIsChange = false;
                                            MessageBox.Show("所有仓库报警设置保存成功。", () =>
                                                                                          {
                                                                                            onSaveOk.Invoke();
                                                                                          });
                                          }
                                        });
    }

    /// <summary>
    /// Editing is cancelled by default. With no node selected ("00000") nothing is editable. The
    /// code and name columns are always editable so that items can be entered. Other columns open
    /// only on rows that already have a ptypeid.
    /// </summary>
    internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
    {
      e.Cancel = true;
      if (GetNodeKtypeId(Form.tvTree.SelectedNode) == "00000")
        return;
      if (e.Column.DataField.In(new[] {"pusercode","pfullname"}))
        e.Cancel = false;
      else if(e.RowData != null && (e.RowData as IHashObject).GetValue<string>("ptypeid","")!="")
        e.Cancel = false;
    }

    internal void AfterDataBind(object sender, EventArgs e)
    {
      // A blank row is added after each data bind so that the grid always has an empty row for
      // entering a new item.
      Form.grid.AppendRowData(new HashObject());
    }

    /// <summary>
    /// Stops the close while there are unsaved changes. "是" runs CheckData, then SaveData, then
    /// DoOk. "否" clears FIsChange and then calls DoOk. "取消" does nothing, so the form stays open.
    /// </summary>
    internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      MessageBoxAskClosedHandler onSelect = null;
      if (FIsChange)
      {
        e.Cancel = true;
        var s = "报警设置已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。";
        if (onSelect == null)
          onSelect = (isOk) =>
                     {
                       Action onOk = null;
                       if (isOk == 0)
                       {
                         if (onOk == null)
                           onOk = () =>
                                  {
                                    SaveData(() =>
                                             {
                                               // FIsChange is cleared before DoOk, so if this
                                               // handler runs again during that close it lets the
                                               // close through without asking.
                                               FIsChange = false;
                                               Form.DoOk();
                                             });
                                  };
                         CheckData(onOk);
                       }

                       if (isOk == 1)
                       {
                         FIsChange = false;
                         Form.DoOk();
                       }
                     };

        MessageBox.Ask(s, new[] {" 是 ", " 否 ", "取消"}, onSelect);
      }
    }

    /// <summary>
    /// Does nothing while a limit check message is open. With unsaved changes it asks the same save
    /// question as DoClosing. With none it closes the form directly.
    /// </summary>
    internal void BtnCloseClick(object sender, EventArgs e)
    {
      MessageBoxAskClosedHandler onSelect = null;
      if (FIsChecking) return;
      if (FIsChange)
      {
        var s = "报警设置已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。";
        if (onSelect == null)
          onSelect = (isOk) =>
                     {
                       Action onOk = null;
                       if (isOk == 0)
                       {
                         if (onOk == null)
                           onOk = () =>
                                  {
                                    SaveData(() =>
                                             {
                                               FIsChange = false;
                                               Form.DoOk();
                                             });
                                  };
                         // CheckData may add its own question about unset rows before SaveData
                         // runs.
                         CheckData(onOk);
                       }

                       if (isOk == 1)
                       {
                         FIsChange = false;
                         Form.DoOk();
                       }
                     };

        MessageBox.Ask(s, new[] {" 是 ", " 否 ", "取消"}, onSelect);
      }
      else
        Form.Close();
    }

    #region 批量重构2

    /// <summary>
    /// Adds read-only text columns for the item fields that SetPtypeColumn writes, one per record
    /// key. They are hidden by default but can be turned on in design mode, and their report names
    /// match their captions so they can appear in print.
    /// </summary>
    private void AddPtypeColumns(CMXWGrid grid)
    {
      var column = new TextColumn();
      column.DataField             = "pname";
      column.Caption               = "存货简名";
      column.ReportField           = "存货简名";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      // Each field is also listed in AllDefaultHideColumn, which gives its default hidden state.
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pnamepy";
      column.Caption               = "存货助记码";
      column.ReportField           = "存货助记码";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pbarcode";
      column.Caption               = "存货条码";
      column.ReportField           = "存货条码";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pstandard";
      column.Caption               = "存货规格";
      column.ReportField           = "存货规格";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "ptype";
      column.Caption               = "存货型号";
      column.ReportField           = "存货型号";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "parea";
      column.Caption               = "存货产地";
      column.ReportField           = "存货产地";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unit1";
      column.Caption               = "基本单位";
      column.ReportField           = "基本单位";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unit2";
      column.Caption               = "辅助单位1";
      column.ReportField           = "辅助单位1";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unit3";
      column.Caption               = "辅助单位2";
      column.ReportField           = "辅助单位2";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unitfz";
      column.Caption               = "辅助单位";
      column.ReportField           = "辅助单位";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unitrate1";
      column.Caption               = "单位关系1";
      column.ReportField           = "单位关系1";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "unitrate2";
      column.Caption               = "单位关系2";
      column.ReportField           = "单位关系2";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pcomment";
      column.Caption               = "存货备注";
      column.ReportField           = "存货备注";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "psafedaycount";
      column.Caption               = "安全库存天数";
      column.ReportField           = "安全库存天数";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "punitother";
      column.Caption               = "副单位";
      column.ReportField           = "副单位";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pcostmode";
      column.Caption               = "存货成本计价";
      column.ReportField           = "存货成本计价";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "pbrandtypename";
      column.Caption               = "品牌";
      column.ReportField           = "品牌";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment1";
      column.Caption               = "存货备用1";
      column.ReportField           = "存货备用1";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment2";
      column.Caption               = "存货备用2";
      column.ReportField           = "存货备用2";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment3";
      column.Caption               = "存货备用3";
      column.ReportField           = "存货备用3";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment4";
      column.Caption               = "存货备用4";
      column.ReportField           = "存货备用4";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment5";
      column.Caption               = "存货备用5";
      column.ReportField           = "存货备用5";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment6";
      column.Caption               = "存货备用6";
      column.ReportField           = "存货备用6";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment7";
      column.Caption               = "存货备用7";
      column.ReportField           = "存货备用7";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
      column = new TextColumn();
      column.DataField             = "comment8";
      column.Caption               = "存货备用8";
      column.ReportField           = "存货备用8";
      column.ReportVisible         = true;
      column.IsReadOnly            = true;
      column.IsVisible             = false;
      column.DesignVisible         = true;
      column.SaveInitConfig        = true;
      column.SaveInitVisible       = true;
      grid.AllDefaultHideColumn.Add(column.DataField);
      grid.Columns.Add(column);
    }

    #endregion

    internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e)
    {
      // Each node's icon is set as it renders, based on whether it is selected.
      RenderNode(e.Node);
    }

    private void RenderNode(TreeNode tn)
    {
      // The selected node gets the "图标2" image, and every other node gets "图标1".
      if (tn == Form.tvTree.SelectedNode)
        tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
      else
        tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
    }

    /// <summary>
    /// Walks the tree depth first and sets every node's icon again. Callers run it after the
    /// selection changes, because RenderNode depends on SelectedNode.
    /// </summary>
    protected void RefTreeNodeIcon(TreeNodeCollection tns)
    {
      foreach (TreeNode tn in tns)
      {
        RenderNode(tn);
        if (tn.ChildNodes.Count > 0)
          RefTreeNodeIcon(tn.ChildNodes);
      }
    }
  }
}
