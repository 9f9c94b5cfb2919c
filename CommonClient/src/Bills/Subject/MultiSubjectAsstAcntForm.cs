/*
 * A window class that binds the named controls from its gaml layout into fields and wires their
 * events to the window's action. Closing, row rendering, row double-click and the OK button are
 * all handled by the action.
 */
using System;
using System.Windows;
using Galbenia.Windows.Gaml;
using CommonServer.Bills.Subject;
using CommonServer.Bills.Subject.Proxy;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.Subject
{
    public class MultiSubjectAsstAcntForm : Form
    {
        internal CMTitleLable LbTitle;
        internal Label lbVchType;
        internal Label lbBillNumber;
        internal XWGrid grid;
        internal Button btnOk;
        internal CloseButton btnCancel;

        protected override void InitializeAction()
        {
            LbTitle = GetControl<CMTitleLable>("LbTitle");
            lbVchType = GetControl<Label>("lbVchType");
            lbBillNumber = GetControl<Label>("lbBillNumber");
            grid = GetControl<XWGrid>("grid");
            btnOk = GetControl<Button>("btnOk");
            btnCancel = GetControl<CloseButton>("btnCancel");

            // Action must be a MultiSubjectAsstAcntAction, or this cast throws. The controls are
            // fetched first, so the fields exist before any handler is attached.
            MultiSubjectAsstAcntAction action = (MultiSubjectAsstAcntAction)(object)Action;
            Closing += action.DoFormClose;
            grid.RowRendering += action.DoRowRendering;
            grid.RowDoubleClick += action.OnRowDoubleClick;
            btnOk.Click += action.DobrnOkClick;
        }
    }
}
