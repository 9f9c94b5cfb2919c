/*
 * Binds the controls of the promotion product picker by name and connects the grid double-click
 * and both buttons to SelectPriceSCAction.
 */
using System;
using System.Windows;

using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Gaml;

using Galbenia.Windows.Controls;
using Carpa.Net;

using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonClient.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// 促销-选择参与促销的商品
    /// </summary>
    public class SelectPriceSCForm : Form
    {
        /// <summary>
        /// Hidden fields hold the query parameters and the returned records; this form only looks
        /// them up.
        /// </summary>
        internal HiddenField queryParams;
        internal HiddenField retRecords;
        internal Label lblCondition;
        internal Label lblCondition1;
        internal CMXWGrid grid;
        internal Button btnSelectClick;
        internal Button btnCloseClick;

        /// <summary>
        /// Every field is filled here before handlers are attached, and the cast requires the
        /// Action to be a SelectPriceSCAction.
        /// </summary>
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            retRecords = GetControl<HiddenField>("retRecords");
            lblCondition = GetControl<Label>("lblCondition");
            lblCondition1 = GetControl<Label>("lblCondition1");
            grid = GetControl<CMXWGrid>("grid");
            btnSelectClick = GetControl<Button>("btnSelectClick");
            btnCloseClick = GetControl<Button>("btnCloseClick");

            SelectPriceSCAction action = (SelectPriceSCAction)Action;
            // Double-clicking a row and clicking the select button reach separate handlers.
            grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
            btnSelectClick.Click += new EventHandler(action.DobtnSelectClick);
            btnCloseClick.Click += new EventHandler(action.BtnCloseClick);
        }

        public SelectPriceSCForm()
        {
        }
    }
}
