/*
 * Drives a message dialog that shows bill-check messages sorted into up to eight tabbed grids,
 * then reports the user's choice back to the caller. Initialize reads the eight message lists and
 * the display options from the page parameters. It hides each tab whose list is empty and selects
 * the first populated tab. It then configures the grids, fills them through SetMsg, and sets the
 * icon, title and buttons by message mode. The Ok and Close handlers close the dialog and raise
 * OnSettled with a result. The Close result depends on the ZB148 system setting, which the
 * checkbox handler saves through the service proxy and then mirrors locally.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Common;
using CommonServer.Common;
using Galbenia.Windows.Gaml;
using CommonServer.Message.Proxy;

namespace CommonClient.Message
{
    public class BillBatchMessageAction : PageAction<BillBatchMessageForm, BillBatchMessageServiceProxy>
    {
        /// <summary>
        /// Raised after the dialog is settled, by Ok with YES or by Close with NO or OK; nothing is
        /// raised when no handler is attached.
        /// </summary>
        public BatchMessageHandler OnSettled;

        
        public BillBatchMessageAction(BillBatchMessageForm form)
            : base(form)
        {
        }

        public BillBatchMessageAction()
        { }


        protected override BillBatchMessageForm CreateForm()
        {
            // Loads the layout from the GAML resource; the named grids, tabs and buttons used
            // below are looked up on this form.
            return GamlReader.LoadForm<BillBatchMessageForm>("Message/BillBatchMessage.gaml");
        }

        /// <summary>
        /// Starts as empty lists; Initialize replaces each one with the list passed in the page
        /// parameters under its matching key.
        /// </summary>
        IList<TBillMessageInfo> msg = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgStock = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgCommission = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgFactStock = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgSerialNo = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgFactSerialNo = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgProduceStock = new List<TBillMessageInfo>();
        IList<TBillMessageInfo> msgConsignStock = new List<TBillMessageInfo>();

        public override void Initialize()
        {
            base.Initialize();
            Form.ShowCloseButton = false;
            // i counts the non-empty lists, and tabPageInitialized keeps the first non-empty tab
            // in the order checked below, so the general message tab wins over stock, commission
            // and the rest.
            int i = 0;
            TabPage tabPageInitialized =null;
            msg = PageParams.GetValue<IList<TBillMessageInfo>>("msgList");
            msgStock = PageParams.GetValue<IList<TBillMessageInfo>>("msgStock");
            msgCommission = PageParams.GetValue<IList<TBillMessageInfo>>("msgCommission");
            msgFactStock = PageParams.GetValue<IList<TBillMessageInfo>>("msgFactStock");
            msgSerialNo = PageParams.GetValue<IList<TBillMessageInfo>>("msgSerialNo");
            msgFactSerialNo = PageParams.GetValue<IList<TBillMessageInfo>>("msgFactSerialNo");
            msgProduceStock = PageParams.GetValue<IList<TBillMessageInfo>>("msgProduceStock");
            msgConsignStock = PageParams.GetValue<IList<TBillMessageInfo>>("msgConsignStock");

            // Each block below follows the same rule: a populated list adds to the count and may
            // claim the initial tab, while an empty one hides its tab.
            if (msg.Count > 0)
            {
                i++;
                tabPageInitialized = Form.TabMsg;
            }
            else
                Form.TabMsg.IsVisible = false;

            if (msgStock.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabStockMsg;
            }
            else
                Form.TabStockMsg.IsVisible = false;


            if (msgCommission.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabCommissionMsg;
            }
            else
                Form.TabCommissionMsg.IsVisible = false;


            if (msgFactStock.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabFactStockMsg;
            }
            else
                Form.TabFactStockMsg.IsVisible = false;

            if (msgProduceStock.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabProduceStockMsg;
            }
            else
                Form.TabProduceStockMsg.IsVisible = false;
            if (msgConsignStock.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabConsignStockMsg;
            }
            else
                Form.TabConsignStockMsg.IsVisible = false;

            if (msgSerialNo.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabSerialNoMsg;
            }
            else
                Form.TabSerialNoMsg.IsVisible = false;

            if (msgFactSerialNo.Count > 0)
            {
                i++;
                if (tabPageInitialized == null)
                    tabPageInitialized = Form.TabFactSerialNoMsg;
            }
            else
                Form.TabFactSerialNoMsg.IsVisible = false;

            // Opens the dialog on the first populated tab found above.
            Form.MsgPageControl.SelectedTabIndex = tabPageInitialized.TabIndex;

            // The tab header is hidden only when the general message list is the sole populated
            // list. For example, msg with 2 entries and msgStock with 1 gives i = 2, so the header
            // stays and the user can switch tabs.
            if (i <= 1&& msg.Count>0)
                Form.MsgPageControl.ShowTabHeader = false;


            IniGrid();
            SetMsg();


            MessageMode messageMode = PageParams.GetValue<MessageMode>("messageMode");
            // The mode picks the icon, title and button labels. Only the two question modes show
            // the Ok button, with Yes/No or OK/Cancel text, and any other mode falls through to
            // the information style.
            if (messageMode == MessageMode.Warning)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Warning.png", ClientAppConfig.ClientCommonLibrarySkinPath);
                Form.Title = "警告";
            }
            else if (messageMode == MessageMode.Error)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Error.png", ClientAppConfig.ClientCommonLibrarySkinPath);
                Form.Title = "错误";
            }
            else if (messageMode == MessageMode.QuestionYesNo)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Confirm.png", ClientAppConfig.ClientCommonLibrarySkinPath);
                Form.Title = "请确认";
                Form.btnOk.Text = "是";
                Form.btnClose.Text = "否";
                Form.btnOk.IsVisible = true;
            }
            else if (messageMode == MessageMode.Question)
            {
                Form.imgIcon.Url = string.Format("{0}Images/Confirm.png", ClientAppConfig.ClientCommonLibrarySkinPath);
                Form.Title = "请确认";
                Form.btnOk.Text = "确定";
                Form.btnClose.Text = "取消";
                Form.btnOk.IsVisible = true;
            }
            else
            {
                Form.imgIcon.Url = string.Format("{0}Images/Infomation.png", ClientAppConfig.ClientCommonLibrarySkinPath);
                Form.Title = "提示";
            }
            // The option checkbox is shown only when the caller asks for it through the
            // showModalessCheckBox parameter.
            Form.cbShowModaless.IsVisible = PageParams.GetValue<bool>("showModalessCheckBox").ToBoolean();
        }
        /// <summary>
        /// Turns off expression input and row locating on the listed grids, and column hiding on
        /// the main message grid.
        /// </summary>
        private void IniGrid()
        {
            Form.MsgGrid.AllowExpression = false;
            Form.StockQtyGrid.AllowExpression = false;
            Form.CommissionQtyGrid.AllowExpression = false;
            Form.FactStockQtyGrid.AllowExpression = false;
            Form.SerialNoGrid.AllowExpression = false;
            Form.FactSerialNoGrid.AllowExpression = false;
            Form.ProduceStockQtyGrid.AllowExpression = false;
            Form.ConsignStockQtyGrid.AllowExpression = false;

            Form.MsgGrid.AllowLocate = false;
            Form.StockQtyGrid.AllowLocate = false;
            Form.CommissionQtyGrid.AllowLocate = false;
            Form.FactStockQtyGrid.AllowLocate = false;
            Form.SerialNoGrid.AllowLocate = false;
            Form.FactSerialNoGrid.AllowLocate = false;
            Form.FactSerialNoGrid.AllowExpression = false;
            Form.FactSerialNoGrid.AllowExpression = false;
            Form.MsgGrid.AllowHideColumn = false;
        }

        private void SetMsg()
        {
            // When the form is shown modeless, the trailing "continue?" question in each general
            // message is replaced by a full stop. The four Replace calls cover every mix of
            // full-width and ASCII commas and question marks. The change is written back into the
            // message objects themselves before each one is appended as a row.
            bool showModalessForm = PageParams.GetValue<bool>("formModaless").ToBoolean();
            foreach (TBillMessageInfo tm in msg)
            {
                if (showModalessForm)
                {
                    tm.errmsg = tm.errmsg.Replace("，是否继续？", "。");
                    tm.errmsg = tm.errmsg.Replace("，是否继续?", "。");
                    tm.errmsg = tm.errmsg.Replace(",是否继续？", "。");
                    tm.errmsg = tm.errmsg.Replace(",是否继续?", "。");
                }
                Form.MsgGrid.AppendRowData(tm.ToHash());
            }

            // The other lists are appended unchanged, each to its own grid, in list order.
            foreach (TBillMessageInfo tm in msgStock)
            {
                Form.StockQtyGrid.AppendRowData(tm.ToHash());
            }
            foreach (TBillMessageInfo tm in msgCommission)
            {
                Form.CommissionQtyGrid.AppendRowData(tm.ToHash());
            }
            foreach (TBillMessageInfo tm in msgFactStock)
            {
                Form.FactStockQtyGrid.AppendRowData(tm.ToHash());
            }

            foreach (TBillMessageInfo tm in msgProduceStock)
            {
                Form.ProduceStockQtyGrid.AppendRowData(tm.ToHash());
            }

            foreach (TBillMessageInfo tm in msgConsignStock)
            {
                Form.ConsignStockQtyGrid.AppendRowData(tm.ToHash());
            }

            foreach (TBillMessageInfo tm in msgSerialNo)
            {
                Form.SerialNoGrid.AppendRowData(tm.ToHash());
            }
            foreach (TBillMessageInfo tm in msgFactSerialNo)
            {
                Form.FactSerialNoGrid.AppendRowData(tm.ToHash());
            }
        }
        internal void DobtnOkClick(object sender, EventArgs e)
        {
            // DoOk runs before the callback, so the form has finished its Ok handling when the
            // caller receives YES.
            Form.DoOk();
            if (OnSettled != null)
                OnSettled(TMessageResult.YES);
        }

        internal void DobtnCloseClick(object sender, EventArgs e)
        {
            // The form is closed first, and only then is the caller told the result.
            Form.Close();
            if (OnSettled != null)
            {
                // Closing reports NO when the ZB148 setting checks true and OK otherwise, so that
                // setting decides whether a close counts as a refusal or a plain acknowledgement.
                if (GlobalStaticParams.CheckSysCon(SYSCON.ZB148))
                    OnSettled(TMessageResult.NO);
                else
                    OnSettled(TMessageResult.OK);
            }

        }

        internal void DocbShowModalessClick(object sender, EventArgs e)
        {
            // A checked box is stored as 0 and an unchecked box as 1.
            int nStats = Form.cbShowModaless.IsChecked ? 0 : 1;
            // The local cache is set only inside the callback passed to SaveOneCon. Until that
            // callback runs, the Close handler still reads the old ZB148 value.
            Service.SaveOneCon(SYSCON.ZB148, nStats,
                delegate
                {
                    GlobalStaticParams.SetOneSysCon(SYSCON.ZB148, nStats);
                });
        }

    }
}
