/*
 * Lets the user set a lower and an upper stock-warning limit (warndown, warnup) for each item in a
 * grid. Items are picked through a selector into grid rows, and duplicates are not added twice.
 * The limits are checked as they are edited. For saving or for importing safe quantities, the rows
 * are packed into an XML string and sent to the service. The shared FIsChange flag records unsaved
 * edits and decides whether save, close and the window's Closing event ask before leaving.
 * FIsChecking blocks the close button while a limit-validation message is open. Saving runs in
 * this order: CheckData, then SaveData, then Form.DoOk.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.IO.IsolatedStorage;
using System.Collections.Generic;
using IndustryTradeServer.StockManage.Report.Proxy;
using Newtonsoft.Json;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;

using CommonClient.Selector;
using CommonClient.Message;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  总仓报警设置
    /// </summary>
    public class SetStocksWarnAction : PageAction<SetStocksWarnForm, SetStocksWarnServiceProxy>
    {
        //变更标志
        private bool FIsChange = false;
        //编辑标志
        private bool FIsChecking = false;
        /// <summary>
        /// 初始化窗口
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //【界面事件初始化】
            Form.btnPrint.IsVisible = PageParams.GetValue<bool>("IsPrint");
            // Export follows the same "IsPrint" page parameter as the print button, so a page that
            // cannot print also cannot export the grid.
            Form.grid.AllowExport = Form.btnPrint.IsVisible;
            // The context menu is rebuilt by the handler each time the grid's popup loads, not
            // once here.
            Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(grid_PopopMenuLoading);
            // The item-detail columns are appended in code after the columns loaded from the gaml
            // layout.
            AddPtypeColumns(Form.grid);
        }

        /// <summary>
        /// Adds four entries to the popup: insert above, insert below, delete row, and import safe
        /// stock. Only delete and import set FIsChange; inserting a blank row is not treated as a
        /// change.
        /// </summary>
        void grid_PopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem item = new MenuItem();

            item = new MenuItem();
            item.Text = "前插一行";
            item.Tag = TBillPopupItem.AddOneRowUp;
            item.BeginGroup = true;
            item.Click += (s1, e1) =>
            {
                Form.grid.CMAddOneRowUp();
            };
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "后插一行";
            item.Tag = TBillPopupItem.AddOneRowDown;
            item.Click += (s1, e1) =>
            {
                Form.grid.CMAddOneRowDown();
            };
            e.PopupMenu.Items.Add(item);

            item = new MenuItem();
            item.Text = "删除一行";
            item.Tag = TBillPopupItem.DeleteOneRow;
            item.Click += (s1, e1) =>
            {
                Form.grid.CMDeleteSelectRow();
                // A deleted row counts as an unsaved change, so closing will ask whether to save.
                FIsChange = true;
            };
            e.PopupMenu.Items.Add(item);

            //菜单项——导入安全库存
            item = new MenuItem();
            item.Text = "导入安全库存";
            item.Tag = TBillPopupItem.Import_SafeQty;
            // The import entry is wired to acImportQtyExecute instead of an inline lambda.
            item.Click += acImportQtyExecute;
            e.PopupMenu.Items.Add(item);
        }

        /// <summary>
        /// Sends every item row to ImportSafeQty, including rows whose limits are both zero,
        /// because PackageData(true) does not filter them. The callback gets a full replacement
        /// data source.
        /// </summary>
        void acImportQtyExecute(object sender, EventArgs e)
        {
            //执行获取安全库存操作

            Service.ImportSafeQty(PackageData(true), (dataSource) =>
            {
                CommonClient.Message.MessageComm msg = new CommonClient.Message.MessageComm();
                // Rows that come back with a non-empty "errormsg" are gathered into one warning.
                // The grid is still refreshed with the whole returned set, those rows included.
                foreach (var s in dataSource.Cast<IHashObject>().Where(s => !string.IsNullOrEmpty(s.GetValue<string>("errormsg"))).ToList())
                {
                    msg.AddMsg(s.GetValue<string>("errormsg"));
                }
                if (msg.HasMsg()) msg.ShowWarningMsg();

                Form.grid.Refresh(dataSource);
                // The imported values have not been saved yet, so the page is marked changed.
                FIsChange = true;
            });
        }

        public SetStocksWarnAction(SetStocksWarnForm form)
            : base(form)
        {
        }

        public SetStocksWarnAction()
            : base()
        {
        }

        protected override SetStocksWarnForm CreateForm()
        {
            // The form layout comes from this gaml path. The hidden item columns from
            // AddPtypeColumns are added to it during Initialize.
            return GamlReader.LoadForm<SetStocksWarnForm>("StockManage/Report/SetStocksWarn.gaml");
        }

        /// <summary>
        ///  帮助
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存报警", false);
        }

        /// <summary>
        /// 存盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSave(object sender, EventArgs e)
        {
            // The callbacks nest so each step starts only when the previous one finishes.
            // CheckData may stop at a question and call nothing if the user answers no. SaveData
            // calls back only when the service reports no errors, and only then does Form.DoOk
            // run.
            CheckData(() =>
            {
                SaveData(() =>
                {
                    Form.DoOk();
                });
            });
        }

        //内部公共方法|根据筛选条件筛选Grid中重复记录
        private bool FindSameRow(string ptypeid,bool FLocation)
        {            
            // Returns false when some row already holds this ptypeid and true when none does, so
            // "true" means "not found". When FLocation is set, the first matching row is also
            // selected. Example: with rows holding "A", "B" and an empty row, FindSameRow("B",
            // true) selects index 1 and returns false.
            int index = 0;
            while (index < Form.grid.RowCount)
            {
                // Every row up to RowCount is checked, and rows with no data are skipped, so a
                // blank trailing row never matches.
                IHashObject row = Form.grid.CMGetRowData(index);
                if (row != null && row.GetValue<string>("ptypeid") == ptypeid)
                {
                    if (FLocation)
                        Form.grid.SelectedRowIndex = index;
                    return false;
                }
                index++;
            }

            return true;
        }

        //设置列-存货编码
        private void SetPtypeColumn(List<BaseInfo> records)
        {

            // For the first record, the selected row's data object is reused. If that row already
            // holds an item, its fields are overwritten, which replaces the item in place.
            IHashObject row = Form.grid.SelectedRowData;
            string nextRealUnitID = string.Empty;
            int rowIndex = Form.grid.SelectedRowIndex;

            // Once a duplicate has been found, later duplicates pass FLocation false, so the first
            // duplicate stays selected and the final selection move at the end is skipped.
            bool bFindSameRow = false;//重复行是否选中

            for (int i = 0; i < records.Count; i++)
            {
                #region 有重复记录不增行

                // Example: records [A, B], with A already in row 3. At i=0, A is found, row 3 is
                // selected and A is skipped. At i=1, B is written to the next empty row after row
                // 3, and the selection stays on row 3.
                if (!FindSameRow(records[i].TypeId, !bFindSameRow))
                {
                    bFindSameRow = true;
                    continue;
                }
                #endregion


                #region 没有重复记录追加行

                //当前选中行不足当前选中数量追加一行
                if (i > 0)
                {
                    // Later records go to the next row after the current selection whose "ptypeid"
                    // is empty, so several picked items fill the blank rows one after another.
                    rowIndex = Form.grid.GetNextEmptyRow(Form.grid.SelectedRowIndex,"ptypeid");

                    row = Form.grid.CMGetRowData(rowIndex);
                }
                else
                {
                    rowIndex = Form.grid.SelectedRowIndex;
                }
                // A null row or a row without an item gets a fresh object, so no old values are
                // carried into the new item's row.
                if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid", "")))
                    row = new HashObject();
                Ptype data = (Ptype)records[i];
                row["ptypeid"] = data.TypeId;
                row["pfullname"] = data.FullName;
                row["pusercode"] = data.UserCode;
                // A newly placed item starts with both limits at zero. CheckData will then ask
                // before saving, and PackageData(false) leaves it out.
                row["warndown"] = 0;
                row["warnup"] = 0;

                row["pname"] = data.Name;
                row["pnamepy"] = data.NamePy;
                row["parea"] = data.Area;
                row["psafedaycount"] = data.Safedaycount;
                row["ptype"] = data.Type;
                row["pstandard"] = data.Standard;
                row["unit1"] = data.Unit;
                row["unit2"] = data.Unit2;
                row["unit3"] = data.Unit3;
                row["unitfz"] = data.UnitFz;
                row["unitrate1"] = data.UnitRate1;
                row["unitrate2"] = data.UnitRate2;
                row["tax"] = data.TaxRate;
                row["pcomment"] = data.Comment;
                row["punitother"] = data.UnitOther;
                row["pbrandtypename"] = data.BrandName;
                row["comment1"] = data.Comment1;
                row["comment2"] = data.Comment2;
                row["comment3"] = data.Comment3;
                row["comment4"] = data.Comment4;
                row["comment5"] = data.Comment5;
                row["comment6"] = data.Comment6;
                row["comment7"] = data.Comment7;
                row["comment8"] = data.Comment8;

                row["pcostmode"] = data.pCostModeName;
                row["isscan"] = data.isScan;
                // The barcode and the default unit are copied only for scanned items. Other items
                // get unit 0 and an empty unit name.
                if (data.isScan)
                {
                    row["pbarcode"] = data.Barcode;
                    row["nunit"] = row["defaultunitid"] = data.DefaultUnitId;
                    row["unitname"] = row["defaultunit"] = data.DefaultUnit;
                }
                else
                {
                    row["nunit"] = 0;
                    row["unitname"] = string.Empty;
                }
                // The first record is written through the selected row and the later ones at
                // rowIndex, which matches how rowIndex was chosen above.
                if (i == 0)
                    Form.grid.ModifySelRowDataAndAppendRow(row);
                else
                    Form.grid.ModifyRowDataAndAppendRow(rowIndex, row);
                //扫码商品定位到下一个空行
                if (data.isScan && GlobalStaticParams.CheckSysCon(129))
                {
                    rowIndex = Form.grid.GetNextEmptyRow();
                }

                // Set only when a record is actually written. A batch made entirely of duplicates
                // leaves the change flag as it was.
                FIsChange = true;
                #endregion
            }
            // The selection moves only when no duplicate was met; otherwise the duplicate row
            // chosen by FindSameRow stays selected.
            if (!bFindSameRow)
                Form.grid.SelectedRowIndex = rowIndex;
        }

        //选择商品名
        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
           // A button click opens the selector without filtering by the typed text.
           SelectPtype(e.Edit, false);
        }    

        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            // Enter keeps focus on the cell and opens the selector filtered by what was typed.
            // e.Cancel is set after the selector call.
            e.FocusNext = false;
            SelectPtype(e.Edit, true);
            e.Cancel = true;
        }

        private void SelectPtype(SelectorEdit e, bool isFilter)
        {
            List<BaseSelectOption> options;
            IHashObject row = Form.grid.SelectedRowData;
            // An empty selected row allows picking several items, which SetPtypeColumn spreads
            // over empty rows. A row that already holds an item allows a single pick, which
            // replaces it.
            if (row == null || string.IsNullOrEmpty(row.GetValue<string>("ptypeid", "")))
                options =
                    new List<BaseSelectOption>{ BaseSelectOption.MultiEnabledSelect ,BaseSelectOption.MustSelectLeaf,BaseSelectOption.UseLikeMatch,
                    BaseSelectOption.OpenPtypeHistory};
            else
                options = new List<BaseSelectOption> { BaseSelectOption.MustSelectLeaf,
                    BaseSelectOption.OpenPtypeHistory };

            HashObject condition = new HashObject();
            condition["SelectOption"] = options;
            condition["vchtype"] = -2;//直接传入单据类型
            // The filter applies only on Enter, and only when the editor text differs from its
            // stored value, meaning the user typed something new.
            if (e.Value.ToString() != e.Text && isFilter)
            {
                condition["filterStr"] = e.Text;
                condition["isFilter"] = true;
                condition["isEnter"] = true;
            }
            // The chosen records are passed to SetPtypeColumn, which fills the grid rows.
            SelectorIntf.SelectPtype(null, condition, SetPtypeColumn);
        }
        private void AddPtypeColumns(CMXWGrid grid)
        {
            // Every column built here is read-only and hidden by default, but available in design
            // mode and in reports. Each is also listed in AllDefaultHideColumn. The DataField
            // names match the keys that SetPtypeColumn writes.
            TextColumn idc;
            idc = new TextColumn();
            idc.DataField = "pname";
            idc.Caption = "存货简名";
            idc.ReportField = "存货简名";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible=true;

            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "pnamepy";
            idc.Caption = "存货助记码";
            idc.ReportField = "存货助记码";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
            
            idc = new TextColumn();
            // "pbarcode" is filled only for scanned items, so this column stays empty for items
            // picked from the list.
            idc.DataField = "pbarcode";
            idc.Caption = "存货条码";
            idc.ReportField = "存货条码";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
  
            idc = new TextColumn();
            idc.DataField = "pstandard";
            idc.Caption = "存货规格";
            idc.ReportField = "存货规格";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
            
            idc = new TextColumn();
            idc.DataField = "ptype";
            idc.Caption = "存货型号";
            idc.ReportField = "存货型号";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);            
            
            idc = new TextColumn();
            idc.DataField = "parea";
            idc.Caption = "存货产地";
            idc.ReportField = "存货产地";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
                        
            idc = new TextColumn();
            idc.DataField = "unit1";
            idc.Caption = "基本单位";
            idc.ReportField = "基本单位";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "unit2";
            idc.Caption = "辅助单位1";
            idc.ReportField = "辅助单位1";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "unit3";
            idc.Caption = "辅助单位2";
            idc.ReportField = "辅助单位2";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "unitfz";
            idc.Caption = "辅助单位";
            idc.ReportField = "辅助单位";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "unitrate1";
            idc.Caption = "单位关系1";
            idc.ReportField = "单位关系1";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "unitrate2";
            idc.Caption = "单位关系2";
            idc.ReportField = "单位关系2";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "pcomment";
            idc.Caption = "存货备注";
            idc.ReportField = "存货备注";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            // Shows the item's safe-stock day count copied from the selector record, not a value
            // calculated on this page.
            idc.DataField = "psafedaycount";
            idc.Caption = "安全库存天数";
            idc.ReportField = "安全库存天数";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);


            idc = new TextColumn();
            idc.DataField = "punitother";
            idc.Caption = "副单位";
            idc.ReportField = "副单位";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            // Holds the cost-mode name (pCostModeName) from the selected item as display text.
            idc.DataField = "pcostmode";
            idc.Caption = "存货成本计价";
            idc.ReportField = "存货成本计价";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
            idc = new TextColumn();
            // Brand name comes from the item's BrandName, written by SetPtypeColumn.
            idc.DataField = "pbrandtypename";
            idc.Caption = "品牌";
            idc.ReportField = "品牌";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            // Columns comment1 through comment8 mirror the eight Comment fields of the selected
            // item.
            idc.DataField = "comment1";
            idc.Caption = "存货备用1";
            idc.ReportField = "存货备用1";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment2";
            idc.Caption = "存货备用2";
            idc.ReportField = "存货备用2";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment3";
            idc.Caption = "存货备用3";
            idc.ReportField = "存货备用3";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment4";
            idc.Caption = "存货备用4";
            idc.ReportField = "存货备用4";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment5";
            idc.Caption = "存货备用5";
            idc.ReportField = "存货备用5";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment6";
            idc.Caption = "存货备用6";
            idc.ReportField = "存货备用6";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment7";
            idc.Caption = "存货备用7";
            idc.ReportField = "存货备用7";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);

            idc = new TextColumn();
            idc.DataField = "comment8";
            idc.Caption = "存货备用8";
            idc.ReportField = "存货备用8";
            idc.ReportVisible = true;
            idc.IsReadOnly = true;
            idc.IsVisible = false;
            idc.DesignVisible = true;
            idc.SaveInitConfig = true;
            idc.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(idc.DataField);
            grid.Columns.Add(idc);
        }

        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            //更改标记
            FIsChange = true;
            //当被修改的行的商品编号为空时将该行清空
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString().Trim()))
            {
                // When the item code is cleared, the whole row is replaced by an empty one, so its
                // limits and detail fields go too. The change flag is set first, so clearing an
                // item also counts as a change.
                Form.grid.ModifyRowData(e.RowIndex, Form.grid.CreateRowData(), true);
                return;
            }
        }

        internal void CellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
        {
            // Editing is refused by default. The code and name cells are always editable so an
            // item can be entered. Any other cell, such as the limits, is editable only once the
            // row holds a ptypeid.
            e.Cancel = true;
            if (e.Column.DataField.In(new string[] { "pusercode", "pfullname" })) e.Cancel = false;
            else
                if (e.RowData != null && (e.RowData as IHashObject).GetValue<string>("ptypeid", "") != "") e.Cancel = false;
        }

        //数据绑定时在表格后追加空白行
        internal void AfterDataBind(object sender, EventArgs e)
        {
            // A blank row is added after binding so there is always a place to enter another item.
            Form.grid.AppendRowData(new HashObject());
        }

        internal void GetDisplayText(object sender, ColumnGetDisplayTextEventArgs e)
        {
            // A cell that has a value but no display text shows "+∞". DoWarnChange accepts that
            // text in warnup as "no upper limit".
            if (e.Value != null && e.Text == "")
                e.Text = "+∞";
        }

        /// <summary>
        /// 报警上下限改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoWarnChange(object sender, ColumnChangeEventArgs e)
        {
            if (e.RowData != null)
            {
                FIsChange = true;
                IHashObject row = e.RowData as IHashObject;
                // The upper limit is read as a string so that empty text, "+∞" and zero can all be
                // treated as unset. In those cases the comparison below is skipped.
                string NewData = row.GetValue<string>("warnup");
                if (string.IsNullOrEmpty(NewData) || NewData == "+∞" || Double.Parse(NewData) == 0)
                    return;

                // Example: warndown 10 and the user enters warnup 5. Since 10 >= 5, warnup is
                // reset to its old value. Editing warndown to 20 against a warnup of 10 likewise
                // reverts warndown, because e.Column.DataField is whichever column changed.
                if (row.GetValue<double>("warndown") >= row.GetValue<double>("warnup"))
                {
                    // FIsChecking stays true until the user closes the message, so BtnCloseClick
                    // does nothing in the meantime.
                    FIsChecking = true;
                    row[e.Column.DataField] = e.OldValue;
                    Form.grid.ModifyRowData(e.RowIndex, row, true);
                    e.Cancel = true;
                    MessageBox.Show("报警上限必须大于报警下限，上限和下限都不能为负数。", () =>
                    {
                        FIsChecking = false;
                    });
                }
            }
        }
        /// <summary>
        /// 数据校验
        /// </summary>
        private void CheckData(Action onOk)
        {
            // Only rows with an item are checked. At the first row with both limits zero, the user
            // is asked once and the method returns. onOk then runs only if the user picks the
            // first button ("是"), otherwise nothing happens.
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                var hash = Form.grid.CMGetRowData(i);
                if (hash == null || string.IsNullOrEmpty(hash.GetValue<string>("ptypeid")))
                    continue;

                double warndown = hash.GetValue<double>("warndown");
                double warnup = hash.GetValue<double>("warnup");

                if (warndown == 0 && warnup == 0)
                {
                    MessageBox.Ask("有存货上下限均未设置，保存时不会保存未设置的数据，是否继续？", new string[] { " 是 ", " 否 " }, (res) =>
                    {
                        if (res == 0)
                        {
                            onOk();//  调用存储过程之前的操作
                        }
                    });
                    return;
                }
            }
            // Reached only when no item row has both limits at zero, so onOk runs exactly once on
            // either path.
            onOk();//  调用存储过程之前的操作
        }

        /// <summary>
        /// 打包数据
        /// </summary>
        private string PackageData(bool isLoadAll)
        {
            // Builds a <Root> element with one self-closing <Record> per item row, holding
            // PTypeID, PFullName, WarnDown, WarnUp and RowNo. Null rows and rows without a ptypeid
            // are skipped.
            StringBuilder sbXml = new StringBuilder();
            sbXml.Append("<Root>");
            for (int i = 0; i < Form.grid.RowCount; i++)
            {
                IHashObject rd = Form.grid.CMGetRowData(i);

                //增加空行数据判断
                if (rd == null)
                    continue;
                if (string.IsNullOrEmpty(rd.GetValue<string>("ptypeid")))
                    continue;               

                //非全部加载时不添加上下限均未设置的数据
                double lowerlimit = rd.GetValue<double>("warndown");
                double upperlimit = rd.GetValue<double>("warnup");
                // With isLoadAll false, which is what saving uses, rows with both limits zero are
                // dropped, as the CheckData prompt warns. Import passes true and keeps them.
                if (!isLoadAll && lowerlimit == 0 && upperlimit == 0)
                    continue;
                // A zero upper limit means no limit and is sent as 999999999. Example: warndown 5
                // and warnup 0 give WarnDown="5" WarnUp="999999999".
                upperlimit = upperlimit == 0 ? 999999999 : upperlimit;

                sbXml.Append("<Record ");

                // Each attribute is built by CommonFunc.ReplaceSpecialChar from a format template,
                // the value, and a trailing space that separates it from the next attribute.
                sbXml.Append(CommonFunc.ReplaceSpecialChar("PTypeID=\"{0}\"{1}", rd.GetValue<string>("ptypeid"), " "));
                sbXml.Append(CommonFunc.ReplaceSpecialChar("PFullName=\"{0}\"{1}", rd.GetValue<string>("pfullname"), " "));
                sbXml.Append(CommonFunc.ReplaceSpecialChar("WarnDown=\"{0}\"{1}", lowerlimit, " "));
                sbXml.Append(CommonFunc.ReplaceSpecialChar("WarnUp=\"{0}\"{1}", upperlimit, " "));
                // RowNo is the 1-based grid position counted over all rows, skipped ones included,
                // so numbers can have gaps. A blank row at index 1 makes the next record RowNo 3.
                sbXml.Append(CommonFunc.ReplaceSpecialChar("RowNo=\"{0}\"{1}", i + 1, " "));

                sbXml.Append("/>");
            }
            sbXml.Append("</Root>");
            return sbXml.ToString();
        }

        /// <summary>
        /// 存盘数据
        /// </summary>
        private void SaveData(Action onSaveOk)
        {
            // Sends only the rows that have limits set. Each returned row's "msg" is shown as an
            // error. If there are any errors, FIsChange stays set, so closing will still ask to
            // save.
            this.Service.SaveData(PackageData(false), (Error) =>
          {
              //  保存时的报错信息
              var msg = new CommonClient.Message.MessageComm();
              foreach (IHashObject row in Error)
              {
                  msg.AddMsg(row.GetValue<string>("msg"));
              }
              if (msg.HasMsg()) msg.ShowErrorMsg();
              else
              {
                  // Cleared before the success message, and onSaveOk runs only after the user
                  // closes that message.
                  FIsChange = false;
                  MessageBox.Show("总仓报警设置保存成功。", () =>
                  {
                      onSaveOk();//  调用存储过程之后的处理
                  });
              }
          });
        }
        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e) 
        {
            if (FIsChange)
            {
                // The close is cancelled first and then decided in the dialog callback. Button 0
                // saves and closes, button 1 discards and closes, and button 2 ("取消") leaves the
                // window open.
                e.Cancel = true;
                MessageBox.Ask("报警设置已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。", new string[] { " 是 ", " 否 ", "取消" }, (int isOk) =>
                {
                    if (isOk == 0)
                    {
                        CheckData(() =>
                        {
                            SaveData(() =>
                            {
                                // Clearing FIsChange before Form.DoOk means that if DoOk raises
                                // Closing again, this handler lets it through instead of asking
                                // again.
                                FIsChange = false;
                                Form.DoOk();
                            });
                        });
                    }
                    if (isOk == 1)
                    {
                        FIsChange = false;
                        Form.DoOk();
                    }
                });
            }

        }
        //退出时判定是否存盘
        internal void BtnCloseClick(object sender, EventArgs e)
        {
            // Ignored while the limit-validation message from DoWarnChange is open.
            if (FIsChecking) return;

            // Uses the same three-button prompt as DoClosing. With no unsaved change, the form
            // closes directly through Form.Close.
            if (FIsChange)
            {
                MessageBox.Ask("报警设置已经发生改变，是否存盘？按[取消]键将不做任何处理返回录入窗口。", new string[] { " 是 ", " 否 ", "取消" }, (int isOk) =>
                {
                    if (isOk == 0)
                    {
                        CheckData(() =>
                        {
                            SaveData(() =>
                            {
                                FIsChange = false;
                                Form.DoOk();
                            });
                        });
                    }
                    if (isOk == 1)
                    {
                        FIsChange = false;
                        Form.DoOk();
                    }
                });
            }
            else
                Form.Close();
        }
    }
}
