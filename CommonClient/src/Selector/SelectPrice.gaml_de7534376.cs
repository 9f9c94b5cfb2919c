/*
 * Shows a price list for one item and returns the chosen row's values through PageParams.
 * SelectPriceForm binds named controls from Selector/SelectPrice.gaml and routes loading, data
 * binding, double-click and three button clicks to SelectPriceAction. A cMode value, read from the
 * page parameters on loading and from the param hidden field on selection, picks both the grid
 * configuration and what selection writes back. The IsViewCost flag in param decides whether the
 * price and total columns are masked after binding. The history button opens HistoryPriceAction
 * and attaches an Ok handler that copies price and discount back.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public class SelectPriceForm : Form
    {
        internal HiddenField param;
        internal HiddenField data;
        internal Label lblpfullname;
        internal Label lblEndDate;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            param = base.GetControl<HiddenField>("param");
            data = base.GetControl<HiddenField>("data");
            lblpfullname = base.GetControl<Label>("lblpfullname");
            lblEndDate = base.GetControl<Label>("lblEndDate");
            grid = base.GetControl<CMXWGrid>("grid");
            // The buttons have only generated names. In this order they get the history, select
            // and cancel handlers.
            Button __button1 = base.GetControl<Button>("__button1");
            Button __button2 = base.GetControl<Button>("__button2");
            Button __button3 = base.GetControl<Button>("__button3");
            SelectPriceAction _actionProp = (SelectPriceAction)base.Action;
            base.Loading += new EventHandler(_actionProp.OnLoading);
            grid.AfterDataBind += new EventHandler(_actionProp.OnAfterDataBind);
            grid.RowDoubleClick += new EventHandler(_actionProp.DoRowDblClick);
            __button1.Click += new EventHandler(_actionProp.DoHistoryClick);
            __button2.Click += new EventHandler(_actionProp.DoOnSelectClick);
            __button3.Click += new EventHandler(_actionProp.CancelClick);
        }
    }

    public class SelectPriceAction :
        PageAction<SelectPriceForm, CommonServer.Selector.Proxy.SelectPriceServiceProxy>
    {
        /// <summary>
        /// Columns masked with "***" when IsViewCost is false. Initialize sets the list to price
        /// and total.
        /// </summary>
        protected List<string> needStartCol = new List<string>();
        /// <summary>
        /// Only set by the TBills constructor, otherwise null. It is passed to
        /// HookBillHistoryPriceQueryParams.
        /// </summary>
        private ClientCommonLibrary.Bills.Common.TBills bills;

        public SelectPriceAction(SelectPriceForm form)
            : base(form)
        {
        }

        public SelectPriceAction()
        {
        }

        protected override SelectPriceForm CreateForm()
        {
            return GamlReader.LoadForm<SelectPriceForm>("Selector/SelectPrice.gaml");
        }

        /// <summary>
        /// Used when the selector is opened from a bill, so that the bill can reach the history
        /// hook.
        /// </summary>
        public SelectPriceAction(ClientCommonLibrary.Bills.Common.TBills bills)
        {
            this.bills = bills;
        }

        public override void Initialize()
        {
            base.Initialize();
            needStartCol = new List<string> { "price", "total" };
            // The end-date label is shown only when the server context defines EndDate.
            if (ServerContext.VariableExists("EndDate"))
            {
                Form.lblEndDate.IsVisible = true;
                Form.lblEndDate.Text = ServerContext["EndDate"].ToString();
            }
        }

        #region 事件实现

        internal void DoOnSelectClick(object sender, EventArgs e)
        {
            IHashObject paramHash = (IHashObject)Form.param.Value;
            string cMode = paramHash.GetValue<string>("cMode");
            // In mode G the button writes nothing and the form stays open.
            if (cMode == "G")//数量进位模式
                return;
            else if (cMode == "P")//价格进位
                PageParams["price"] = Form.grid.SelectedRowData == null ? 0 : ClientCommonLibrary.Common.Func.ToPrice(Form.grid.SelectedRowData.GetValue<double>("price"));
            else
            {
                // When no row is selected, every result key is written as zero, empty or false,
                // and the form closes at once.
                if (Form.grid.SelectedRowData == null)
                {
                    PageParams["Price"] = 0 ;
                    PageParams["BlockNo"] = "";
                    PageParams["ProDate"] = "";
                    PageParams["Custom01"] = 0;
                    PageParams["Qty"] = 0;
                    PageParams["Total"] = 0;
                    PageParams["isfromhistory"] = false;
                    Form.DoOk();
                    return;
                }
                //受托加工单从价格中返回价格、批号、生产日期和货号到公共参数
                IHashObject selectedRow = Form.grid.SelectedRowData;
                // Values are copied as strings, unlike the numeric zeros of the no-row case.
                PageParams["Price"] = selectedRow.GetValue<string>("price");
                PageParams["BlockNo"] = selectedRow.GetValue<string>("jobnumber");
                PageParams["ProDate"] = selectedRow.GetValue<string>("outfactorydate");
                PageParams["Custom01"] = selectedRow.GetValue<string>("goodsorder");

                PageParams["Qty"] = selectedRow.GetValue<string>("qty");
                PageParams["Total"] = selectedRow.GetValue<string>("total");

            }
            // Reached in P mode and in the selected-row case. It marks the result as not coming
            // from history and closes with OK.
            PageParams["isfromhistory"] = false;
            Form.DoOk();
        }

        internal void CancelClick(object sender, EventArgs e)
        {
            Form.Close();
        }

        internal void DoRowDblClick(object sender, EventArgs e)
        {
            // Double-clicking a row behaves exactly like the select button.
            DoOnSelectClick(sender, e);
        }

        /// <summary>
        /// Builds the history query from this page's own parameters. VchType and Vchcode go through
        /// AppUtils.ToInt32, BtypeId and PTypeId default to empty, Unit defaults to 1, and the
        /// shown item name is added.
        /// </summary>
        internal void DoHistoryClick(object sender, EventArgs e)
        {
            HistoryPriceAction action = new HistoryPriceAction();
            //取得相关参数
            //历史进价/售价，传入票类型、票号、往来单位、商品
            action.PageParams["VchType"] = ClientCommonLibrary.Common.AppUtils.ToInt32(PageParams["Vchtype"]);
            action.PageParams["Vchcode"] = ClientCommonLibrary.Common.AppUtils.ToInt32(PageParams["Vchcode"]);
            action.PageParams["BTypeId"] = PageParams.GetValue<string>("BtypeId", "");
            action.PageParams["PTypeId"] = PageParams.GetValue<string>("PTypeId", "");
            action.PageParams["pfullname"] = Form.lblpfullname.Text;
            action.PageParams["nUnit"] = PageParams.GetValue<int>("Unit", 1);
            action.PageParams["CanModify"] = true;
            // Runs after all the parameters above are set, with the bill passed to the constructor
            // or null.
            ClientCommonLibrary.Common.HookObject.HookBillHistoryPriceQueryParams(bills, action.PageParams);

            action.ExecuteModal();
            // The handler writes the lowercase price key, as P mode does, together with the
            // discount, and closes this selector with isfromhistory true.
            action.Form.Ok += delegate(object Ok, System.ComponentModel.CancelEventArgs namesOk)
            {
                PageParams["price"] = action.PageParams.GetValue<double>("price");
                PageParams["discount"] = action.PageParams.GetValue<double>("discount");
                PageParams["isfromhistory"] = true;
                Form.DoOk();
            };
        }
        #endregion

        #region  表格显示 
        /// <summary>
        /// Masking only applies when param's IsViewCost is false. It is done inside the row loop,
        /// so a grid with no rows gets no column masked.
        /// </summary>
        internal void OnAfterDataBind(object sender, EventArgs e)
        {
            XWGrid grid = Form.FindControl<XWGrid>("grid");
            IHashObject param = (IHashObject)Form.param.Value;
            for (int i = 0; i < grid.RowCount; i++)
            {
                HashObject row = (HashObject)grid.DataSource[i];
                if (!param.GetValue<bool>("IsViewCost"))
                {
                    for (int j = 0; j < needStartCol.Count; j++)
                    {
                        if (needStartCol.Contains(needStartCol[j]))
                        {
                            // The result is cast to XWNumberColumn, so each listed name must be a
                            // number column. A name with no column is skipped.
                            XWNumberColumn column = (XWNumberColumn)grid.FindColumn(needStartCol[j]);
                            if (column != null)
                                column.ReplaceText = "***";
                        }
                    }
                }
            }
        }
        //加载事件
        internal void OnLoading(object sender, EventArgs e)
        {
            // Mode G gets one configuration. Any other cMode, or none, gets the other.
            string cMode = Form.PageParams.GetValue<string>("cMode");
            if (cMode == "G") Form.grid.ConfigID = 89256401;
            else Form.grid.ConfigID = 89256402;
        }
        #endregion
    }

}
