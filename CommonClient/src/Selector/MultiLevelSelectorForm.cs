/*
 * Binds the controls of a multi-level selector layout by name and routes the form's load, grid and
 * button events to its MultiLevelSelectorAction.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Browser;

using System.Xml.Serialization;

using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
namespace CommonClient.Selector
{
    public class MultiLevelSelectorForm : Form
    {
        internal CMTitleLable txtTitle;
        internal CMXWGrid grid;
        internal Button btnSure;
        internal Button btnClose;

        /// <summary>
        /// Controls are looked up before any handler is attached, since the subscriptions below use
        /// them. The cast requires the form's Action to be a MultiLevelSelectorAction.
        /// </summary>
        protected override void InitializeAction()
        {
            txtTitle = GetControl<CMTitleLable>("txtTitle");
            grid = GetControl<CMXWGrid>("grid");
            btnSure = GetControl<Button>("btnSure");
            btnClose = GetControl<Button>("btnClose");

            MultiLevelSelectorAction action = (MultiLevelSelectorAction)Action;
            Loaded += new EventHandler(action.DoLoaded);
            // Double-clicking a row and pressing Enter on a row go to separate handlers; the Enter
            // handler receives CancelEventArgs.
            grid.RowDoubleClick += new EventHandler(action.DoRowDoubleClick);
            grid.RowEnterPress += new EventHandler<CancelEventArgs>(action.DoRowEnterPress);
            btnSure.Click += new EventHandler(action.btnSureClick);
            btnClose.Click += new EventHandler(action.OnCloseClick);
        }

        public MultiLevelSelectorForm()
        {
        }
    }
}
