/*
 * The class wires a messaging page to BaseMessagePageAction. An operator search box and query
 * button fill a list, and double-clicking a list entry runs ListDblClick. Separate buttons run a
 * message query, an online query, a multi-send and a contact action. InitializeAction fetches each
 * control by name before casting Action and subscribing, because each subscription needs the field
 * filled.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class BaseMessagePageForm : Form
    {
        internal TextEdit inputOper;
        internal Button operQuery;
        internal ListBox operatorList;
        internal Button btnMsgQuery;
        internal Button btnOnlineQuery;
        internal Button btnMultiSend;
        internal Button btnContact;
        /// <summary>
        /// msgPage is a Run, fetched by name like the rest but given no handler in this class.
        /// </summary>
        internal Run msgPage;

        #region - InitializeAction -----------------------------------------------------------
        protected override void InitializeAction()
        {
            this.inputOper = this.GetControl<TextEdit>("inputOper");
            this.operQuery = this.GetControl<Button>("operQuery");
            this.operatorList = this.GetControl<ListBox>("operatorList");
            this.btnMsgQuery = this.GetControl<Button>("btnMsgQuery");
            this.btnOnlineQuery = this.GetControl<Button>("btnOnlineQuery");
            this.btnMultiSend = this.GetControl<Button>("btnMultiSend");
            this.btnContact = this.GetControl<Button>("btnContact");
            this.msgPage = this.GetControl<Run>("msgPage");
            BaseMessagePageAction action = (BaseMessagePageAction)this.Action;
            this.operQuery.Click += new System.EventHandler(action.OperQueryClick);
            // The list responds to DoubleClick rather than Click, so a single selection alone does
            // not call ListDblClick.
            this.operatorList.DoubleClick += new System.EventHandler(action.ListDblClick);
            this.btnMsgQuery.Click += new System.EventHandler(action.BtnMsgQueryClick);
            this.btnOnlineQuery.Click+=new EventHandler(action.btnOnlineQueryClick);
            this.btnMultiSend.Click += new EventHandler(action.btnMultiSendClick);
            this.btnContact.Click+=new EventHandler(action.btnContactClick);
        }
        #endregion - InitializeAction -

    }
}
