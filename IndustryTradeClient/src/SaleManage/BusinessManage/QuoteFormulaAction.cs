/*
 * Edits the price formula for one ptypeid. Initialize reads the ptypeid, unit and tax rate from
 * page params. It enables the price buttons on two panels from the service's price-column list and
 * loads the saved formulas into the grid. Each price button inserts its text at the cursor of the
 * formula box, and saving sends the trimmed text with the price-column list. A shared modified
 * flag is set by button inserts and memo edits and cleared after a save or discard; closing the
 * form checks it before letting the form go.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Galbenia.Windows.Common;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SaleManage.BusinessManage
{
    public class QuoteFormulaAction : PageAction<QuoteFormulaForm, QuoteFormulaServiceProxy>
    {
        /// <summary>
        /// Read once in Initialize and passed unchanged to GetFormulaData on every reload; ptypeId
        /// also keys SaveFormula.
        /// </summary>
        private string ptypeId;
        private int nUnit;
        private double FTaxRate;
        /// <summary>
        /// DoFormClose prompts only when this flag is set and the formula text is nonblank after
        /// trimming.
        /// </summary>
        private bool modified = false;
        public ClientCommonLibrary.Common.BillSelectedEventHandler OnSelected;
        /// <summary>
        /// Stays null until the GetPtypePriceColumn callback assigns it; DoSave passes whatever it
        /// holds at that moment.
        /// </summary>
        private List<IHashObject> priceColumn;

        public override void Initialize()
        {
            base.Initialize();
            this.ptypeId = this.PageParams.GetValue<string>("ptypeid", "");
            this.nUnit = this.PageParams.GetValue<int>("unit", 1);
            this.FTaxRate = this.PageParams.GetValue<double>("tax", 0);

            // The box is set not to trim and gets an empty filter string, so the space padding
            // that DoMakeFormula adds around each token is left in the text.
            this.Form.formulaValue.IsTrimmingText = false;
            this.Form.formulaValue.FilterChars = "";
            this.Form.mainGrid.AllowExport = false;
            this.Form.mainGrid.AllowExpression = false;
            this.Form.mainGrid.AllowLocate = false;
            // Both calls return their results through callbacks, so the two panels and the grid
            // fill in whichever order the replies arrive.
            InitPriceButton();
            LoadData();
        }

        //初始化所有价格按钮
        private void InitPriceButton()
        {
            this.Service.GetPtypePriceColumn(delegate(System.Collections.IList result)
            {
                this.priceColumn = result.Cast<IHashObject>().ToList();
                SetPriceButton(this.Form.vpanel1, this.priceColumn);
                SetPriceButton(this.Form.vpanel2, this.priceColumn);

                //没权限查看核算价的高度修正
                if (!bool.Parse(this.ServerContext["ViewCost"].ToString()))
                {
                    this.Form.ButtonsPanel.Height = 175;
                    this.Form.mainGrid.Height = 180;
                }
            });
        }

        //设置指定面板上的代表价格的按钮
        private void SetPriceButton(VPanel vp, List<IHashObject> priceColumn)
        {
            // Each Button whose Text equals a column's fieldname is enabled according to that
            // column's visible flag. A button with no matching column keeps its state, and if
            // several columns match, the last one wins.
            foreach (var c in vp.Items)
                if (c is Button)
                    foreach (IHashObject i in priceColumn)
                        if (i.GetValue<string>("fieldname") == (c as Button).Text)
                            (c as Button).IsEnabled = i.GetValue<bool>("visible");
        }

        internal void DoMakeFormula(object sender, EventArgs e)
        {
            Button bu = sender as Button;
            // Example: the text is "a+b", the cursor is at 1 and the button reads "price", so the
            // padded token is " price " (7 chars). The text becomes "a price +b" and the cursor
            // moves to 8, just before "+".
            int pos = this.Form.formulaValue.SelectionStart;
            string temp = this.Form.formulaValue.Text;
            string b = string.Format(" {0} ", bu.Text.Trim());
            this.Form.formulaValue.Text = temp.Substring(0, pos) + b + temp.Substring(pos, temp.Length - pos);
            this.Form.formulaValue.SelectionStart = pos + b.Length;
            this.Form.formulaValue.Focus();
            modified = true;
        }

        internal void DoSaveFormulaClick(object sender, EventArgs e)
        {
            DoSave(false);
        }

        private void DoSave(bool closeForm)
        {
            // On success the flag is cleared and a message is shown. Its callback either closes
            // through DoOk or reloads the grid and empties the box for the next formula.
            this.Service.SaveFormula(this.ptypeId, this.Form.formulaValue.Text.Trim(), this.priceColumn, delegate()
            {
                modified = false;
                Galbenia.Windows.Common.MessageBox.Show("公式保存成功。", delegate()
                {
                    if (closeForm)
                        this.Form.DoOk();
                    else
                    {
                        LoadData();
                        this.Form.formulaValue.Text = "";
                    }
                });
            });
        }

        internal void DoDelFormulaClick(object sender, EventArgs e)
        {
            // Nothing happens without a selected row; after confirmation the row is sent for
            // deletion and the grid is reloaded.
            if (this.Form.mainGrid.SelectedRowData == null) return;
            Galbenia.Windows.Common.MessageBox.ConfirmOk("是否删除当前公式？删除后无法还原。", delegate()
            {
                this.Service.DelFormula(this.Form.mainGrid.SelectedRowData as HashObject, delegate() { LoadData(); });
            });
        }

        //加载报价单数据
        private void LoadData()
        {
            this.Service.GetFormulaData(this.ptypeId, this.nUnit, this.FTaxRate, delegate(System.Collections.IList fData)
            {
                this.Form.mainGrid.Refresh(fData);
            });
        }

        internal void DoHistoryQueryClick(object sender, EventArgs e)
        {
            IHashObject pageParams = this.PageParams.Clone();
            // A blank btypeid is replaced with a fixed code. If the hook returns false, the
            // built-in history query opens modally with these params.
            if (pageParams.GetValue<string>("btypeid", string.Empty) == string.Empty) pageParams["btypeid"] = "00000";

            if (!ClientCommonLibrary.Common.HookObject.HookBillHistoryQuoteQuery(143, pageParams))
                (new HistoryQuoteQueryAction { PageParams = pageParams }).Form.ShowModal();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            if (this.Form.mainGrid.SelectedRowData != null)
            {
                // The form is closed before OnSelected fires, so subscribers get the row that was
                // selected at close time.
                this.Form.DoOk();
                if (OnSelected != null) OnSelected(this.Form.mainGrid.SelectedRowData as HashObject);
            }
        }

        internal void DoFormClose(object sender, CancelEventArgs e)
        {
            // The close is cancelled first and then decided by the answer. The first button saves
            // and closes after success through DoSave(true). The other answer clears the flag
            // before DoCancel, so a repeat run of this handler lets the close through.
            if (modified && !string.IsNullOrEmpty(this.Form.formulaValue.Text.Trim()))
            {
                e.Cancel = true;
                Galbenia.Windows.Common.MessageBox.Ask("数据已改变，是否保存？", new string[] { "是", "否" }, delegate(int isOk)
                {
                    if (isOk == 0) DoSave(true);
                    else
                    {
                        modified = false;
                        this.Form.DoCancel();
                    }
                });
            }
        }

        internal void DoMemoEditChange(object sender, EventArgs e)
        {
            modified = true;
        }

        public QuoteFormulaAction(QuoteFormulaForm form)
            : base(form)
        {
        }

        public QuoteFormulaAction()
        {
        }

        protected override QuoteFormulaForm CreateForm()
        {
            return GamlReader.LoadForm<QuoteFormulaForm>("SaleManage/BusinessManage/QuoteFormula.gaml");
        }
    }
}
