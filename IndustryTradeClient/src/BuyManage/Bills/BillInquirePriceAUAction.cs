/*
 * Drives an editor for a supplier price quote in which the item grid holds quantity tiers: each
 * row has a lower bound (qtydown), an upper bound (qtyup), a price, a tax rate and a tax-inclusive
 * price. The rows form a chain: each row's qtydown equals the previous row's qtyup, row 0 starts
 * at 0, and a qtyup of 0 on the last row means the tier has no upper bound. DoQtyUpChange handles
 * edits to the qtyup, price, tax and taxprice columns. It runs CheckQty, UpdateQty and SetData to
 * keep that chain intact and to append a new open-ended row, and it derives price and taxprice
 * from each other through the rate in bRate. DoCellBeginEdit and the delete paths keep rows filled
 * in order and truncate the chain consistently. The dirty flag state and the formClose flag
 * connect the change handlers, the close prompts and the save callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Input;
using System.Windows.Threading;

using Carpa;
using Carpa.Net;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;

using CommonClient;
using CommonClient.Common;
using CommonClient.Selector;

using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Common;

using IndustryTradeServer.BuyManage.Bills.Proxy;


using MessageBox = Galbenia.Windows.Common.MessageBox;

namespace IndustryTradeClient.BuyManage.Bills
{
	/// <summary>
	/// BillInquirePriceAU 的Action实现类
	/// </summary>
	public class BillInquirePriceAUAction : Galbenia.Windows.Controls.PageAction<BillInquirePriceAUForm, BillInquirePriceAUServiceProxy>, IPrintReportCheckRight, IPrintReportInterceptor
	{
		/// <summary>
		/// Text shown instead of 0 in the qtyup cell of the last filled row, which marks the top
		/// tier as open-ended.
		/// </summary>
		private const string Positive_Infinity = "+∞";
		/// <summary>
		/// Dirty flag. The change, selection and focus handlers set it, DoDeleteOneRow clears it on
		/// its direct-delete path, and both closing handlers read it to decide whether to offer a
		/// save.
		/// </summary>
		public bool state = false;
		/// <summary>
		/// Set by both closing handlers so that a save started from the close prompt closes the
		/// form in its success callback instead of resetting it for another entry.
		/// </summary>
		private bool formClose = false;
		/// <summary>
		/// Default tax percentage applied to rows with a price but no tax. It is read from the
		/// brate field in Initialize, replaced by the product's rate in OnPTypeSelected, and reset
		/// to 0 when the product is cleared or after an add-mode save.
		/// </summary>
		private double bRate = 0.0f;
		/// <summary>
		/// 功能项权限类，当前项目的操作均从这个类中读取
		/// 这样便于维护和修改，而且为以后将操作权限保存到数据库中做好了准备
		/// </summary>
		private PowerDetailRelations powerDetail = new PowerDetailRelations();
		
		
		/// <summary>
		/// Index of the last row DoCellBeginEdit accepted as editable by the tier-order rules; -1
		/// until any such row is recorded. Later rows beyond it are refused.
		/// </summary>
		private int indexcount = -1;

		public BillInquirePriceAUAction(BillInquirePriceAUForm form) : base(form)
		{
		}

		public BillInquirePriceAUAction()
		{
		}

		/// <summary>
		/// Builds the form from its GAML layout.
		/// </summary>
		protected override BillInquirePriceAUForm CreateForm()
		{
			return GamlReader.LoadForm<BillInquirePriceAUForm>("BuyManage/Bills/BillInquirePriceAU.gaml");
		}
		
		/// <summary>
		/// Restricts the product selector to the buy option and hooks the grid popup menu. It
		/// bounds the three date editors, forbids a negative qtyup, applies the print/export
		/// permission from the powerdetail page parameter, and loads the default tax rate.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			//Ptype的过滤条件
            BaseSelectOption option;
            // The selector reads SelectOption as a list, so the single option is wrapped in one.
            List<BaseSelectOption> l = new List<BaseSelectOption>();
            option = BaseSelectOption.PTypeForBuy;
            l.Add(option);
            this.Form.edtPType.SelectorPageParams["SelectOption"] = l;

			//表格右键菜单
			this.Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(this.DoMainGridPopopMenuLoading);
			// Each time the menu is built, the Loading handler adds the delete-row item.
			this.Form.grid.PopopMenuLoaded += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoaded);
			//日期控件最大最小值设定
            this.Form.edtBeginDate.MinValue = new DateTime(1989,12,30);
            this.Form.edtBeginDate.MaxValue = new DateTime(9999, 12, 31);
			this.Form.edtEndDate.MinValue = new DateTime(1989,12,30);
            this.Form.edtEndDate.MaxValue = new DateTime(9999, 12, 31);
            this.Form.edtAskDate.MinValue = new DateTime(1989,12,30);
            this.Form.edtAskDate.MaxValue = new DateTime(9999, 12, 31);
			//数量上限不能为负
			((NumberColumn)this.Form.grid.FindColumn("qtyup")).MinValue = 0;
            //工具栏权限设置
			Carpa.Collections.IHashObject para = this.Form.PageParams.Clone();
			// powerDetail stays at its default instance when the page parameters are absent, so
			// HasPrintRight then depends on that default.
			if (para != null)
			{
                this.powerDetail = CommonFunc.GetDetailLimit(para.GetValue<string>("powerdetail", ""));
                if (this.Form.FindControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint") != null)
                {
                    // One flag controls the print button, grid export and report distribution
                    // together.
                    bool power = this.powerDetail.Detail[FuncDetailPowers.Print];
                    this.Form.FindControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint").IsVisible = power;
                    this.Form.grid.AllowExport = power;
                    this.Form.grid.AllowDistributingReport = power;
                }
			}
			// Rows carry the chained quantity ranges, so reordering them would break the rule that
			// each qtydown equals the previous qtyup.
			this.Form.grid.AllowReorder = false;
			//获取税率
			if (this.Form.brate.Value != null) this.bRate = Convert.ToDouble(this.Form.brate.Value);
		}

        protected void DoMainGridPopopMenuLoaded(object sender, XWGridPopopMenuEventArgs e)
        {
        }

		/// <summary>
		/// 删除一行
		/// </summary>
		/// <param name="sender">按钮</param>
		/// <param name="e">事件信息</param>
		internal virtual void DoDeleteOneRow(object sender, EventArgs e)
		{
			// An empty grid or an empty selected row has no tier chain to repair, so the row is
			// removed without confirmation and the dirty flag is cleared. Otherwise deletion goes
			// through DeleteRow with 0, which means "the selected row".
			if (this.Form.grid.SaveData().Count == 0 || this.Form.grid.FindRowData(this.Form.grid.SelectedRowIndex) == null)
			{
				this.Form.grid.DeleteRow(this.Form.grid.SelectedRowIndex);
				this.state = false;
			}
			else
			DeleteRow("删除该行后，将会删除该行后的所有记录，是否删除?",0);
		}

		/// <summary>
		/// After confirmation, truncates the tier chain at a row. The previous row is made
		/// open-ended and every row from the index to the end is removed. An index2 of 0 selects
		/// the current row, so a caller can't name row 0 explicitly. Example: with 4 rows and index
		/// 1, row 0 gets qtyup 0 (shown as +∞) and rows 1 to 3 are deleted.
		/// </summary>
		private void DeleteRow(string msg, int index2)
		{
            MessageBox.Confirm(msg, delegate(bool Ok)
            {
                if (Ok)
                {
                    DataGrid grid = this.Form.GetControl<DataGrid>("grid");
                    // Index 0 falls back to the selected row, which may itself be row 0.
                    int index = index2 == 0 ? grid.SelectedRowIndex : index2;
                    // The row before the cut becomes the new last tier, so its upper bound is set
                    // to 0 (unbounded) to keep the chain's rule for the final row.
                    if (index >= 1)
                    {
                        Carpa.Collections.IHashObject prevRow = this.Form.grid.FindRowData(index - 1);
                        if (prevRow != null)
                        {
                            prevRow["qtyup"] = 0;
                            this.Form.grid.ModifyRowData(index - 1, prevRow, true);
                        }
                    }
                    // The row count is captured once. The loop then deletes at the same index
                    // list.Count - index times, because each deletion shifts the following rows
                    // up.
                    IList list = this.Form.grid.SaveData();
                    if (index < list.Count)
                    {
                        for (int i = index; i < list.Count; i++)
                        {
                            grid.DeleteRow(index);
                        }
                        // Selects the new last row, or -1 if no rows remain.
                        grid.SelectedRowIndex = grid.SaveData().Count - 1;
                    }
                }
                else
                {
                }
            });

		}

		/// <summary>
		/// Adds a "delete row" item to every grid popup menu, wired to DoDeleteOneRow.
		/// </summary>
		protected void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
		{
			// 添加删除一行菜单
			Galbenia.Windows.Controls.MenuItem addDeleteRow = new MenuItem();
			addDeleteRow.Text = "删除一行";
			addDeleteRow.Click += new EventHandler(this.DoDeleteOneRow);
			e.PopupMenu.Items.Add(addDeleteRow);
		}

		/// <summary>
		/// Raised with true after a successful save so that listeners can refresh.
		/// </summary>
		public event CommonClient.BaseTypeInfo.DataUpdateEventHandler OnDataUpdate;

		/// <summary>
		/// 保存按钮事件
		/// </summary>
		/// <param name="sender">事件源</param>
		/// <param name="e">参数</param>
		internal void DobtnSaveClick(object sender, EventArgs e)
		{
            // Validation runs first. Form.SaveData then pushes the header editors into DataSource
            // before the payload is assembled from it and from the grid rows.
            this.CheckData();
			this.Form.SaveData();
            HashObject dObj = new HashObject();
			// cMode "A" marks a new quote. It decides the IsAdd flag sent to the service and
			// whether the form resets or closes after saving.
			bool add = this.PageParams.GetValue<string>("cMode") == "A";
            dObj["IsAdd"] = add;
            dObj["index"] = this.Form.DataSource;
			dObj["details"] = this.Form.grid.SaveData();
			// vchcode is sent only when the form already holds one.
			if ( this.Form.vchcode.Value != null ) dObj["vchcode"] = this.Form.vchcode.Value;
			// The save is asynchronous, and nothing happens when the result is false. On success
			// the message box callback notifies listeners and then closes or resets the form.
			this.Service.SaveData(dObj, delegate(bool result)
			{
				if(result)
				MessageBox.Show("保存成功！", delegate()
				{
                    this.OnDataUpdate(true);
                    // Edits, and saves triggered from a close prompt, close the form. A fresh add
                    // clears the product-specific fields for the next entry but keeps the
                    // supplier, dates and other header values.
                    if (!add || this.formClose)
						this.Form.Close();
					else
					{
						// bRate is reset together with the product because the default rate comes
						// from the product.
						this.Form.grid.Clear();
						this.Form.edtPType.Value = null;
						this.bRate = 0;
                        this.Form.edtstandard.Value = null;
                        this.Form.edttype.Value = null;
                        this.Form.edtunit.Value = null;
						this.Form.edtSummary.Value = null;
						this.Form.edtUserDefined01.Value = null;
						// The custom fields stay disabled until OnPTypeSelected re-enables them
						// from the next product's flags.
						this.Form.edtUserDefined01.IsEnabled = false;
						this.Form.edtUserDefined02.Value = null;
						this.Form.edtUserDefined02.IsEnabled = false;
						this.Form.edtCustom3.Value = null;
						this.Form.edtCustom3.Text = string.Empty;
						this.Form.edtCustom3.IsEnabled = false;
						this.Form.edtCustom4.Value = null;
						this.Form.edtCustom4.Text = string.Empty;
						this.Form.edtCustom4.IsEnabled = false;
                    }
				});
			});
		}

		/// <summary>
		/// Header checks: a supplier and a product must be chosen, the begin date may not be after
		/// the end date, and the summary may not contain either quote character. Grid checks
		/// follow.
		/// </summary>
		private void CheckData()
		{
            // Convert.ToString is used on both selectors, so an unset Value counts as empty.
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(this.Form.edtPType.Value)) || string.IsNullOrEmpty(Convert.ToString(this.Form.edtBType.Value)), "供应商全名，存货全名不能为空。");
            // The dates are compared only when both are filled, so either date may be left blank.
            if (!string.IsNullOrEmpty(this.Form.edtBeginDate.Text) && !string.IsNullOrEmpty(this.Form.edtEndDate.Text))
            {
                UIUtils.CheckError((Convert.ToDateTime(this.Form.edtBeginDate.Text) > Convert.ToDateTime(this.Form.edtEndDate.Text)), "生效日期必须小于或等于失效日期。");
            }
            UIUtils.CheckError(AppUtils.CheckExists2(this.Form.edtSummary.Text, "',\""), "摘要中不能包含单引号或者双引号。");
            this.CheckGrid();
		}


		/// <summary>
		/// Checks every tier row against the chain rules: there must be at least one row, and each
		/// row needs a price. A missing or 0 qtyup is allowed only on the last row. Price must lie
		/// in (0, 100000000], qtyup and taxprice in [0, 100000000], qtyup must exceed qtydown
		/// unless it is 0, and tax, when present, must lie in [0, 100).
		/// </summary>
		private void CheckGrid()
		{
            IList list = this.Form.grid.SaveData();
            UIUtils.CheckError(list.Count == 0, "请至少录入一行数据。");
			for (int i=0; i<list.Count; i++)
			{
				Carpa.Collections.IHashObject rowObj = (Carpa.Collections.IHashObject)list[i];
                // Row 0 gets a combined message. Its qtyup may be empty only when it is also the
                // last row, that is, a single unbounded tier.
                if (i == 0)
                    UIUtils.CheckError(string.IsNullOrEmpty(rowObj.GetValue<string>("qtyup")) && i != list.Count - 1 
                        || string.IsNullOrEmpty(rowObj.GetValue<string>("price")), "第{0}行必须录入数量上限和单价。", i+1);
                UIUtils.CheckError(string.IsNullOrEmpty(rowObj.GetValue<string>("price")), "第{0}行必须录入单价。", i+1);
                // Only the final row may be unbounded. For example, with 3 rows, a qtyup of 0 on
                // row 2 (index 1) fails, while on row 3 it passes.
                UIUtils.CheckError((rowObj.GetValue<double>("qtyup") == 0 || string.IsNullOrEmpty(rowObj.GetValue<string>("qtyup"))) 
                    && i + 1 != list.Count, "第{0}行数量上限不能为无穷大，会造成数据错误。", i + 1);

				UIUtils.CheckError(rowObj.GetValue<double>("price") <= 0 || rowObj.GetValue<double>("price") > 100000000, "第{0}行单价必须大于零,小于等于1亿。", i+1);
				UIUtils.CheckError(rowObj.GetValue<double>("qtyup") < 0 || rowObj.GetValue<double>("qtyup") > 100000000, "第{0}行数量上限必须大于零,小于等于1亿。", i+1);
				UIUtils.CheckError(rowObj.GetValue<double>("taxprice") < 0 || rowObj.GetValue<double>("taxprice") > 100000000, "第{0}行含税单价必须大于零,小于等于1亿。", i+1);
				
				// The comparison is skipped for qtyup 0, because 0 means unbounded rather than a
				// value below qtydown.
				UIUtils.CheckError(rowObj.GetValue<decimal>("qtyup") <= rowObj.GetValue<decimal>("qtydown") && rowObj.GetValue<double>("qtyup") != 0, "本行数量上限小于或者等于数量下限，请重新修改数量上限。");
				// With more than one row, a row whose bounds are both 0 can't fit the chain. A
				// single row 0 with 0 and 0 is allowed as the only, unbounded tier.
				UIUtils.CheckError(rowObj.GetValue<decimal>("qtyup") == 0 && rowObj.GetValue<double>("qtydown") == 0 && list.Count > 1, "第{0}行数量上限和数量下限都等于零，请重新修改数量上限。", i+1);
				// Tax is optional per row and is range-checked only when filled.
				if (!String.IsNullOrEmpty(rowObj.GetValue<string>("tax")))
				{
                    double tax1 = rowObj.GetValue<double>("tax");
					UIUtils.CheckError(tax1 < 0 || tax1 >= 100, "第{0}行税率必须大于0，小于100。", i+1);
				}
			}
		}

		/// <summary>
		/// Shared Change handler for the qtyup, price, tax and taxprice columns; UpdateQty detaches
		/// and reattaches it on exactly these four. It marks the form dirty, validates the new
		/// value, and then either derives price from taxprice, or updates the chain and derives tax
		/// and taxprice from price.
		/// </summary>
		internal void DoQtyUpChange(object sender, ColumnChangeEventArgs e)
		{
			state = true;
			// A cleared cell doesn't go through the chain logic. SetDefaultData only blanks or
			// copies the dependent price and tax fields.
			if (e.Value == null)
			{
				SetDefaultData(e);
				return;
			}
			if (e.RowIndex < 0)
				return;
            int rowIndex = e.RowIndex;
            Carpa.Collections.IHashObject currRow = this.Form.grid.FindRowData(rowIndex);
            Carpa.Collections.IHashObject prevRow = rowIndex == 0 ? new HashObject() : this.Form.grid.FindRowData(rowIndex - 1);
            Carpa.Collections.IHashObject nextRow = this.Form.grid.FindRowData(rowIndex + 1);
            // CheckQty may itself restore e.Value, clear the tax or start a delete prompt before
            // returning false.
            if (!CheckQty(rowIndex, prevRow, currRow, nextRow, e))
                return;
			// The first tier always starts at 0.
			if (rowIndex == 0) currRow["qtydown"] = 0;
			// Editing the tax-inclusive price back-computes the net price. Example: taxprice 113
			// with tax 13 gives price 113 / 1.13 = 100. With an empty or zero tax, the price
			// equals the taxprice.
			if (e.Column.ColumnName == "taxprice")
			{
				// A zero taxprice forces tax to 0, which then makes price 0 as well.
				if (AppUtils.ToDouble(currRow.GetValue<double>("taxprice")) == 0.0)
					currRow["tax"] = 0;
				if (string.IsNullOrEmpty(currRow.GetValue<string>("tax")) 
                    || AppUtils.ToDouble(currRow.GetValue<double>("tax")) == 0.0)
					currRow["price"] = currRow["taxprice"];
				else if (AppUtils.ToDouble(currRow.GetValue<double>("tax")) != 0.0)
					currRow["price"] = (currRow.GetValue<double>("taxprice") / (1.0 + AppUtils.ToDouble(currRow.GetValue<double>("tax", 0.0)) / 100.0)).ToTaxPrice();
				this.Form.grid.ModifyRowData(rowIndex, currRow, true);
			}
            else if (prevRow == null || prevRow != null && string.IsNullOrEmpty(prevRow.GetValue<string>("qtyup")) 
                && e.RowIndex != 0)
			{
				e.Value = null;
			}
			else
			{
				// appendRow is set by UpdateQty when it adds a new open-ended row after the last
				// one.
				bool appendRow = false;                
				if(!UpdateQty(rowIndex, ref prevRow, ref currRow, ref nextRow, ref appendRow, e))
					return;
				// Fills a missing tax from bRate when there is a positive price, then recomputes
				// taxprice.
				SetTaxAndPrice(ref currRow);
				// A price edit also replaces a zero tax with bRate, which SetTaxAndPrice leaves
				// alone. Example: price 100, tax 0, bRate 13 gives tax 13 and taxprice 113.
				if(e.Column.ColumnName == "price")
				{
					if(!string.IsNullOrEmpty(currRow.GetValue<string>("price")))
					{
						if(AppUtils.ToDouble(currRow.GetValue<double>("price", 0.0)) > 0.0 
                            && (string.IsNullOrEmpty(currRow.GetValue<string>("tax")) || AppUtils.ToDouble(currRow.GetValue<double>("tax", 0.0)) == 0.0))
							currRow["tax"] = this.bRate;
						SetTaxPrice(ref currRow);
					}
				}
				this.Form.grid.ModifyRowData(rowIndex, currRow, true);
				// After a row has been appended, the selection and price focus are queued on the
				// dispatcher, so they run after the grid finishes handling the current change. The
				// second-to-last row gets selected.
				if (appendRow)
				{
					Action Act = null;
					this.Form.grid.Dispatcher.BeginInvoke(Act = new Action(delegate()
					{
						this.Form.grid.SelectedRowIndex = this.Form.grid.RowCount - 2;
						this.Form.grid.FindColumn("price").Focus();
						this.Form.grid.ApplyGridState();
					}));
				}
			}
		}

        /// <summary>
        /// 对是数量上限列进行AO
        /// </summary>
        /// <param name="index">行号</param>
        /// <param name="prevRow">前一行数据</param>
        /// <param name="currRow">数量上限对应行数据</param>
        /// <param name="nextRow">后一行数据</param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool CheckQty(int index, Carpa.Collections.IHashObject prevRow, Carpa.Collections.IHashObject currRow, Carpa.Collections.IHashObject nextRow, ColumnChangeEventArgs e)
        {
            // Price and taxprice skip the range checks here. Their limits are enforced in
            // CheckGrid on save.
            if (ExtendFuc.In(e.Column.ColumnName, new string[]{"price","taxprice"}))
				return true;
			if (AppUtils.ToDouble((object) e.Value) <= 0.0 && e.Column.ColumnName != "tax" && e.Column.ColumnName != "qtyup")
			{
				e.Value = e.OldValue;
				return false;
			}
			// Values above 100000000 are rolled back for every column except tax.
			if (AppUtils.ToDouble((object) e.Value) > 100000000.0 && e.Column.ColumnName != "tax")
			{
				e.Value = e.OldValue;
				return false;
			}
			// A negative upper bound is rolled back to the previous value.
			if (AppUtils.ToDouble((object) e.Value) < 0.0 && e.Column.ColumnName == "qtyup")
			{
				e.Value = e.OldValue;
				return false;
			}
			// Row 0 can't be made unbounded by typing 0, because 0 there would also equal its
			// qtydown of 0.
			if (AppUtils.ToDouble((object) e.Value) == 0.0 && e.Column.ColumnName == "qtyup" && e.RowIndex == 0)
			{
				e.Value = e.OldValue;
				return false;
			}
            // When the row's stored qtyup reads empty or "0" and rows follow it, the rows below
            // would have no valid lower bound. The user is asked to delete them, and DeleteRow
            // with index + 1 also sets this row's qtyup to 0.
            if (e.Column.ColumnName == "qtyup")
            {
                if (string.IsNullOrEmpty(currRow.GetValue<string>("qtyup")) || currRow.GetValue<string>("qtyup") == "0")
                {
                    if (this.Form.grid.FindRowData(index + 1) != null)
                    {
                        DeleteRow("将本行数量上限清空后造成数据错误，是否删除下面的行？", index + 1);
                        return false;
                    }

                }
            }
            // A negative tax is replaced by 0. SetDefaultData then sets taxprice equal to price,
            // and the user is told the valid range.
            if (AppUtils.ToDouble((object)e.Value) < 0.0 && e.Column.ColumnName == "tax")
            {
                e.Value = 0;
                SetDefaultData(e);
                MessageBox.Show("第" + (index + 1) + "行税率必须大于等于0，小于100。");
                return false;
            }
			return true;
        }

		/// <summary>
		/// taxprice = price × (1 + tax / 100), rounded by ToTaxPrice. Example: price 100, tax 13
		/// gives 113. Nothing changes unless both price and tax are filled.
		/// </summary>
		private void SetTaxPrice(ref Carpa.Collections.IHashObject currRow)
		{
			if (!string.IsNullOrEmpty(currRow.GetValue<string>("tax")) 
                && !string.IsNullOrEmpty(currRow.GetValue<string>("price")))
			{
				currRow["taxprice"] = (AppUtils.ToDouble(currRow.GetValue<double>("price", 0.0)) * (1.0 + AppUtils.ToDouble(currRow.GetValue<double>("tax", 0.0)) / 100.0)).ToTaxPrice();
			}
		}

		/// <summary>
		/// Only an empty tax is replaced by bRate, and only for a positive price. A tax already set
		/// to 0 is kept. taxprice is recomputed in either case.
		/// </summary>
		private void SetTaxAndPrice(ref Carpa.Collections.IHashObject currRow)
		{
			if (!string.IsNullOrEmpty(currRow.GetValue<string>("price")))
			{
				if(AppUtils.ToDouble(currRow.GetValue<double>("price", 0.0)) > 0.0
                    && string.IsNullOrEmpty(currRow.GetValue<string>("tax")))
					currRow["tax"] = this.bRate;
			}
			SetTaxPrice(ref currRow);
		}
        /// <summary>
        /// 是数量上限产生修改时的相关操作
        /// </summary>
        /// <param name="index">行号</param>
        /// <param name="prevRow">前一行数据</param>
        /// <param name="currRow">数量上限列数据</param>
        /// <param name="nextRow">后一行数据</param>
        /// <param name="appendRow">处理后是否加行</param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool UpdateQty(int index, ref Carpa.Collections.IHashObject prevRow, ref Carpa.Collections.IHashObject currRow, ref Carpa.Collections.IHashObject nextRow, ref bool appendRow, ColumnChangeEventArgs e)
		{
			// When the previous tier is closed, this row's qtyup must exceed the previous qtyup.
			// Example: previous qtyup 50 with a new value of 40 is rejected. A qtyup of 0
			// (unbounded) is exempt.
			if(prevRow != null && !string.IsNullOrEmpty(prevRow.GetValue<string>("qtyup")) )
			{
				double temp = AppUtils.ToDouble(prevRow.GetValue<double>("qtyup"));
				if (currRow.GetValue<string>("qtyup") != null  
                    && temp >= AppUtils.ToDouble(currRow.GetValue<double>("qtyup"))  
                    && AppUtils.ToDouble(currRow.GetValue<double>("qtyup"))!=0 )
				{
					// The value to restore is the old cell value, or the next row's qtydown when a
					// next row exists, since that field holds this row's last accepted qtyup.
					double a = double.Parse(e.OldValue.ToString());
					if(nextRow != null)
						a = nextRow.GetValue<double>("qtydown");
					MessageBox.Show("本行数量上限小于或者等于数量下限，请重新修改数量上限。");
					(e.RowData as HashObject)[e.Column.DataField] = a;
				 	this.Form.grid.ModifyRowData(e.RowIndex, e.RowData, true);
					return false;
				}
				// Copies the previous upper bound into this row's lower bound, keeping qtydown
				// equal to the previous qtyup.
				if (temp != 0.0) currRow["qtydown"] = temp;
			}
			// A nonzero qtyup closes this tier, so the next row's lower bound must follow it, and
			// a next row is created when none exists.
			if (e.Column.ColumnName == "qtyup" && e.Value.ToString() != "0")
			{
				if (!SetData(index, ref prevRow, ref currRow, ref nextRow, e))
					return false;
				// Editing the last row appends the new open-ended row that SetData built.
				if (index >= this.Form.grid.RowCount - 1)//添加行
				{
					// The four Change handlers are detached around AppendRowData so the appended
					// row doesn't re-enter DoQtyUpChange, and then reattached.
					this.Form.grid.FindColumn("qtyup").Change -= new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("price").Change -= new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("tax").Change -= new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("taxprice").Change -= new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.AppendRowData(nextRow);
					appendRow = true;
					this.Form.grid.FindColumn("qtyup").Change += new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("price").Change += new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("tax").Change += new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
					this.Form.grid.FindColumn("taxprice").Change += new EventHandler<ColumnChangeEventArgs>(this.DoQtyUpChange);
				}
				else //修改行
					this.Form.grid.ModifyRowData(index + 1, nextRow, true);
			}
			return true;
		}

		/// <summary>
		/// Prepares the row that follows an edited qtyup. If there is none, it builds a new
		/// open-ended row (qtydown = new value, qtyup 0). If there is one, it sets that row's
		/// qtydown to the new value, unless that would meet or pass its own closed qtyup.
		/// </summary>
		private bool SetData(int index, ref Carpa.Collections.IHashObject prevRow, ref Carpa.Collections.IHashObject currRow, ref Carpa.Collections.IHashObject nextRow, ColumnChangeEventArgs e)
		{
			if (nextRow == null)
			{
				// A new tier can't follow a previous row that is still unbounded (qtyup 0). The
				// edit is dropped.
				if (e.RowIndex - 1 >= 0)
				{
					if(prevRow.GetValue<double>("qtyup").ToQty() == 0)
					{
						e.Value = null;
						return false;
					}
				}
                nextRow = new HashObject();
				nextRow["qtydown"] = e.Value;
				nextRow["qtyup"] = 0;
			}
			else
			{
				if (!string.IsNullOrEmpty(nextRow.GetValue<string>("qtyup")))
				{
					// Example: the next row spans 100 to 200. Raising this row's qtyup to 250
					// would give it qtydown 250 over qtyup 200, so the old value is restored.
					if (nextRow.GetValue<double>("qtyup").ToQty() != 0 
                        && nextRow.GetValue<double>("qtyup").ToQty() <= currRow.GetValue<double>("qtyup").ToQty())
					{
						MessageBox.Show("修改数量上限的值导致下一行的数量下限大于或等于数量上限，自动还原为修改前的值。");
						e.Value = e.OldValue;
						return false;
					}
					nextRow["qtydown"] = e.Value;
				}
				else
				{
					// A following row without an upper bound is made open-ended (qtyup 0) once it
					// receives its lower bound.
					nextRow["qtydown"] = e.Value;
					nextRow["qtyup"] = 0;
				}
			}
			// Repeats the rule that the first tier starts at 0.
			if (index == 0) currRow["qtydown"] = 0;
			return true;
		}

		/// <summary>
		/// Keeps the three price fields consistent when one of them is cleared. Changes are written
		/// to the grid's selected row, not through e.RowIndex.
		/// </summary>
		private void SetDefaultData(ColumnChangeEventArgs e)
		{
			Carpa.Collections.IHashObject obj = this.Form.grid.FindRowData(e.RowIndex);
			if (obj != null)
			{
				// Without tax, the tax-inclusive price equals the net price.
				if (e.Column.ColumnName == "tax")
				{
                    if (obj.GetValue<string>("taxprice") != null && obj.GetValue<string>("price") != null)
						obj["taxprice"] = obj["price"];
				}
				// Clearing price leaves no basis for taxprice, so taxprice is blanked.
				if (e.Column.ColumnName == "price")
				{
                    if (obj.GetValue<string>("taxprice") != null)
						obj["taxprice"] = "";
				}
				// Clearing taxprice blanks both price and tax.
				if (e.Column.ColumnName == "taxprice")
				{
					obj["price"] = "";
					obj["tax"] = "";
				}
				this.Form.grid.ModifySelectedRowData(obj);
			}
		}

		/// <summary>
		/// Marks the form dirty. When the product is cleared, its spec, model and unit texts are
		/// cleared and the default tax rate falls back to 0.
		/// </summary>
		internal void DoPtypeChange(object sender, EventArgs e)
		{
			this.state = true;
			if( this.Form.edtPType.Value == null || string.IsNullOrEmpty(this.Form.edtPType.Text) )
			{
				this.Form.edtstandard.Text = "";
				this.Form.edttype.Text = "";
				this.Form.edtunit.Text = "";
				this.bRate = 0;
			}
		}

		/// <summary>
		/// The close is always cancelled here and redone through Form.Close. Setting formClose
		/// first makes a save chosen at the prompt close the form instead of resetting it.
		/// </summary>
		internal void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
			this.formClose = true;
			if (this.state)
			{
                // Choice 0 is the first button ("yes"), which saves. Any other choice closes
                // without saving.
                MessageBox.Ask("数据发生改变，是否保存？", new string[] { "     是     ", "     否     " }, delegate(int ok)
                {
                    if (ok == 0)
                        this.DobtnSaveClick(sender, e);
                    else
                        this.Form.Close();
                });
			}
			else
				this.Form.Close();
		}

        internal void DoStateChange(object sender, EventArgs e)
        {
            this.state = true;
        }	

		/// <summary>
		/// Same prompt as Form_Closing, for a close event that can't be cancelled.
		/// </summary>
		internal void OnClosing(object sender, System.EventArgs e)
		{
			this.formClose = true;
			if (this.state)
			{
                MessageBox.Ask("数据发生改变，是否保存？", new string[] { "     是     ", "     否     " }, delegate(int ok)
                {
                    if (ok == 0)
                    {
                        this.DobtnSaveClick(sender, e);
                    }
                    else
                        this.Form.Close();
                });
			}
			else
				this.Form.Close();
		}

		/// <summary>
		/// Enforces that tiers are filled top-down. A row other than row 0 whose qtydown is still 0
		/// has not been opened by the row above, and editing it is refused.
		/// </summary>
		internal void DoCellBeginEdit(object sender, DataGridCellBeginEditEventArgs e)
		{
            int rowIndex = e.RowIndex;
            Carpa.Collections.IHashObject pre = rowIndex == 0 ? new HashObject() : this.Form.grid.FindRowData(rowIndex - 1);
            Carpa.Collections.IHashObject next = e.RowData == null ? new HashObject() : (Carpa.Collections.IHashObject)e.RowData;

			if (e.RowIndex != 0 && next.GetValue<double>("qtydown").ToQty() == 0)
				e.Cancel = true;
            // A row is accepted as the current editing frontier when the row above is closed or
            // when the row itself is still unbounded. indexcount records it.
            if (pre != null && !string.IsNullOrEmpty(pre.GetValue<string>("qtyup")) && pre.GetValue<string>("qtyup") != "0")
			{
                indexcount = rowIndex;
			}
			else if (pre == null && e.RowIndex == 0)
			{
                indexcount = rowIndex;
			}
			else if (next != null && (string.IsNullOrEmpty(next.GetValue<string>("qtyup")) || next.GetValue<string>("qtyup") == "0"))
			{
                indexcount = rowIndex;
			}
			else if (indexcount > -1 && rowIndex > indexcount)
			{
				// No rule accepted this row, and it lies beyond the recorded frontier, so editing
				// is cancelled.
				e.Cancel = true;
			}
		}

		/// <summary>
		/// When a product is chosen, its details are fetched asynchronously. The callback fills
		/// spec, model and unit, adopts the product's tax rate, and enables and resets each custom
		/// field according to the product's bcustom flags.
		/// </summary>
		internal void OnPTypeSelected(object sender, Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
		{
			state = true;
			double price = 0;
			if (this.Form.edtPType.Value == null || string.IsNullOrEmpty(this.Form.edtPType.Text))
			{
                this.Form.edtstandard.Text = "";
                this.Form.edttype.Text = "";
                this.Form.edtunit.Text = "";
                this.bRate = 0;
			}
			else
			{
				string strID = this.Form.edtPType.Value.ToString();
				this.Service.GetPTypeDetail(strID, delegate(Carpa.Collections.IHashObject obj)
				{
					this.Form.edtstandard.Text = obj.GetValue<string>("standard");
					this.Form.edttype.Text = obj.GetValue<string>("type");
					this.Form.edtunit.Text = obj.GetValue<string>("unit1");
					// The product's rate replaces the default tax for later price edits and for
					// the row refresh below.
					this.bRate = obj.GetValue<double>("brate");
					// A custom field is editable only when its flag equals 1, and each field is
					// reset to empty whenever the product changes.
					this.Form.edtUserDefined01.IsEnabled = obj.GetValue<int>("bcustom1") == 1;
					this.Form.edtUserDefined01.Value = ""; this.Form.edtUserDefined01.Text = "";
					this.Form.edtUserDefined02.IsEnabled = obj.GetValue<int>("bcustom2") == 1;
					this.Form.edtUserDefined02.Value = ""; this.Form.edtUserDefined02.Text = "";
					this.Form.edtCustom3.IsEnabled = obj.GetValue<int>("bcustom3") == 1;
					this.Form.edtCustom3.Value = ""; this.Form.edtCustom3.Text = "";
					this.Form.edtCustom4.IsEnabled = obj.GetValue<int>("bcustom4") == 1;
					this.Form.edtCustom4.Value = ""; this.Form.edtCustom4.Text = "";
                    //切换存货时，按存货的税率刷新报价里的税率和含税单价
					for (int i = 0; i < this.Form.grid.RecordCount; i++)
                    {
                        Carpa.Collections.IHashObject rowObj = this.Form.grid.GetRowData(i);
                        // Rows without a price, or with price "0", keep their tax and taxprice.
                        if (rowObj == null || string.IsNullOrEmpty(rowObj.GetValue<string>("price")) || rowObj.GetValue<string>("price") == "0")
                            continue;
						price = rowObj.GetValue<double>("price");
                        rowObj["tax"] = bRate;
                        // taxprice = price + bRate × price / 100, without ToTaxPrice rounding.
                        // Example: price 100 at bRate 13 gives 113.
                        rowObj["taxprice"] = price + (bRate * price/100);//税价
						this.Form.grid.ModifyRowData(i, rowObj, true);
                        
					}
				});
			}
		}

        /// <summary>
        /// Losing focus on the bound control counts as a change for the close prompt.
        /// </summary>
        internal void OnLostFocus(object sender, System.EventArgs e)
        {
            this.state = true;
        }

        internal void DoStateChange1(object sender, System.EventArgs e)
        {
            this.state = true;
        }

        /// <summary>
        /// Cancels every row-deletion request that reaches this handler.
        /// </summary>
        internal void DoRowDeletinng(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
        }


        #region IPrintReportCheckRight Members

        /// <summary>
        /// Uses the same permission flag that showed or hid the print button in Initialize.
        /// </summary>
        public bool HasPrintRight()
        {
            return this.powerDetail.Detail[FuncDetailPowers.Print];
        }

        #endregion

        #region IPrintReportInterceptor 成员

        /// <summary>
        /// Assembles report data before printing: shared master fields, the supplier block, then
        /// detail rows in the format that matches the report engine in use. The report is then
        /// started.
        /// </summary>
        public void DoBeforePrint(Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {
            PrintCommon.LoadPrintMasterData(ref e);
            PrintBtypeInfo(ref e);
            if (e.Sender.IsUsingCarpaReport)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
                PrintCommon.LoadOldPrintDetailData(ref e);

            e.DoReport();
        }

        public void DoAfterReport(Galbenia.Windows.Controls.BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Adds one master field per supplier attribute. Each name is the supplier label plus an
        /// attribute label, and it doubles as the data field key, so MasterFields and MasterData
        /// share keys. The service call here is synchronous, and no fields are added when it
        /// returns null.
        /// </summary>
        private void PrintBtypeInfo(ref Galbenia.Windows.Controls.BusinessReportInterceptorCheckReportEventArgs e)
        {

            MasterFieldData item = new MasterFieldData();

            // Reads edtBType.Value, which CheckData requires on save.
            Carpa.Collections.IHashObject obj = this.Service.GetBtypeInfo(this.Form.edtBType.Value.ToString());


            string n;
            if (obj != null)
            {
                n = "供应商";
                // isclient selects the extra fields: 0 adds the purchase-side preset price and
                // payment term; any other value adds settlement unit, preset sale price, area,
                // collection term and credit limit.
                int f = (int)obj.GetValue<int>("isclient");
                item = new MasterFieldData();
                item.name = n + "编号";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("usercode", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "简名";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("name", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "助记码";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("namepy", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "地址";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("telandaddress", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "电话";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("area", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "传真";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("fax", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "邮编";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("postcode", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "联系人";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("person", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "税号";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("taxnumber", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "开户银行";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("bankandacount", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "开户银行账号";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("bankacount", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "电子信箱";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("email", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备注";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "联系人证件号";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("attnid", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "税务登记号";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("taxregnum", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "手机";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("mobile", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);
                if (f == 0)
                {
                    item = new MasterFieldData();
                    item.name = n + "预设采购价";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("vpreprice", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);

                    item = new MasterFieldData();
                    item.name = n + "付款期限";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("rdate", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);
                }
                else
                {
                    item = new MasterFieldData();
                    item.name = n + "结算单位";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("settlename", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);

                    item = new MasterFieldData();
                    item.name = n + "预设售价";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("cpreprice", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);

                    item = new MasterFieldData();
                    item.name = n + "地区";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("areaname", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);

                    item = new MasterFieldData();
                    item.name = n + "收款期限";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("rdate", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);

                    item = new MasterFieldData();
                    item.name = n + "信用额度";
                    item.dataField = item.name;
                    item.value = obj.GetValue<string>("arlimit", "");
                    e.MasterFields.Add(item);
                    e.MasterData.Add(item.name, item.value);
                }

                // The eight spare fields are added for every supplier, whichever branch ran.
                item = new MasterFieldData();
                item.name = n + "备用1";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment1", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用2";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment2", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用3";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment3", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用4";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment4", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用5";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment5", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用6";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment6", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用7";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment7", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

                item = new MasterFieldData();
                item.name = n + "备用8";
                item.dataField = item.name;
                item.value = obj.GetValue<string>("comment8", "");
                e.MasterFields.Add(item);
                e.MasterData.Add(item.name, item.value);

            }
        }

        /// <summary>
        /// Shows +∞ for a qtyup of 0 on the last filled row, that is, a filled row followed by an
        /// empty one. A 0 anywhere else is displayed as stored.
        /// </summary>
        internal void DoQtyUpGetText(object sender, ColumnGetDisplayTextEventArgs e)
        {

            if (!this.Form.grid.IsEmptyRow(e.RowIndex)
                && this.Form.grid.IsEmptyRow(e.RowIndex + 1)
                && e.Value.StringToQty() == 0)
                e.Text = Positive_Infinity;
        }

        /// <summary>
        /// Passes the chosen product's id to a custom-field selector so its list can depend on the
        /// product. Nothing is passed when the product editor is hidden or its value is empty.
        /// </summary>
        internal void DoCustomSelectorInit(object sender, SelectorInitEventArgs e)
        {
            //添加存货参数
            if (!this.Form.edtPType.IsVisible || string.IsNullOrEmpty(this.Form.edtPType.Value.ToString()))
                return;
            e.Edit.SelectorPageParams["ptypeid"] = this.Form.edtPType.Value.ToString();
        }

        internal void DoSummaryKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter opens the summary picker only when system setting 153 is on, the sender is a
            // selector edit, and that edit already has text to filter by.
            if (e.Key == System.Windows.Input.Key.Enter && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(153))
            {
                if (!(sender is Galbenia.Windows.Controls.XWSelectorEdit)) return;
                if (string.IsNullOrEmpty((sender as Galbenia.Windows.Controls.XWSelectorEdit).Text)) return;
                // The picker opens in filtered mode with the typed text as its filter.
                CommonClient.Selector.SummaryListAction summarySelector = new CommonClient.Selector.SummaryListAction();
                Carpa.Collections.HashObject param=new Carpa.Collections.HashObject();
                param["isFilter"]=true;
                param["isEnter"]=true;
                param["BaseMode"] = "JTC";
                param["filterStr"] = (sender as Galbenia.Windows.Controls.XWSelectorEdit).Text;
                summarySelector.PageParams = param;
            
                summarySelector.Form.ShowModal();
                
                // On Ok, the FullName of the first returned record replaces the typed text, and
                // focus moves on whether or not a record came back.
                summarySelector.Form.Ok += delegate(Object se, System.ComponentModel.CancelEventArgs ee)
                {
                    Galbenia.Windows.Controls.HiddenField retRecords = (Galbenia.Windows.Controls.HiddenField)summarySelector.Form.FindControl("retRecords");
                    if (retRecords != null)
                    {
                        (sender as Galbenia.Windows.Controls.XWSelectorEdit).Text = (((List<ClientCommonLibrary.Common.BaseInfo>)retRecords.Value)[0] as  ClientCommonLibrary.Common.BaseInfo).FullName;
                    }
                    (sender as Galbenia.Windows.Controls.XWSelectorEdit).FocusNext();
                   
                };

                // Cancel leaves the typed text as it was and only moves focus on.
                summarySelector.Form.Cancel += delegate(Object se, System.ComponentModel.CancelEventArgs ee)
                {
                  
                    (sender as Galbenia.Windows.Controls.XWSelectorEdit).FocusNext();
                  
                };
            }
        }
	}
}
