/*
 * Binds an attachment grid form to BillAttachsAction. InitializeAction looks up controls by name
 * and keeps the five toolbar buttons and one plain button as locals rather than fields. It then
 * sends form loading, toolbar clicks, grid row double-clicks and the extra button's click to the
 * action. Afterwards only the grid, the labels, the panels and the hidden retRecords field remain
 * reachable as fields.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BillAttach
{
    /// <summary>
    /// 附件管理
    /// </summary>
    public class BillAttachsForm : Form
    {
        #region Design

        #region 组件

        /// <summary>
        /// retRecords is the only hidden field, and no code in this class reads or writes it.
        /// </summary>
        internal HiddenField retRecords;
        internal Label lblCondition;
        internal XWGrid MainGrid;
        internal HPanel hPanel1;
        internal Label lblStatus;
        internal VPanel vPanel1;

        protected override void InitializeAction()
        {
            // The toolbar buttons are held in locals, so once this method returns they stay
            // reachable only through the Click handlers subscribed below.
            var cMToolButton = GetControl<CMToolButton>("__cMToolButton1");
            var cMToolButton2 = GetControl<CMToolButton>("__cMToolButton2");
            var cMToolButton3 = GetControl<CMToolButton>("__cMToolButton3");
            var cMToolButton4 = GetControl<CMToolButton>("__cMToolButton4");
            var cMToolButton5 = GetControl<CMToolButton>("__cMToolButton5");
            retRecords = GetControl<HiddenField>("retRecords");
            lblCondition = GetControl<Label>("lblCondition");
            MainGrid = GetControl<XWGrid>("MainGrid");
            hPanel1 = GetControl<HPanel>("hPanel1");
            var button = GetControl<Button>("__button1");
            lblStatus = GetControl<Label>("lblStatus");
            vPanel1 = GetControl<VPanel>("vPanel1");

            var _BaseAction = (BillAttachsAction)Action;
            // Loading is the form's own event, so it must be subscribed here before the form
            // loads; a handler added after the event fires would not run for that load.
            Loading += _BaseAction.DoLoading;
            cMToolButton.Click += _BaseAction.DoAddAttachClick;
            cMToolButton2.Click += _BaseAction.DoDelAttachClick;
            cMToolButton3.Click += _BaseAction.DoModifyClick;
            cMToolButton4.Click += _BaseAction.DoDownClick;
            cMToolButton5.Click += _BaseAction.DoCloseClick;
            // Double-clicking a grid row and pressing the extra button go to separate handlers,
            // DoRowDoubleClick and DoOpenAttachClick.
            MainGrid.RowDoubleClick += _BaseAction.DoRowDoubleClick;
            button.Click += _BaseAction.DoOpenAttachClick;
        }

        #endregion

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public BillAttachsForm()
        {
        }
    }
}
