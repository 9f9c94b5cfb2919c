/*
 * Binds the controls of an input assistant form, defined by name in its markup, to typed fields,
 * then connects their events to an InputAssistantItemsAction. InitializeAction does the whole job:
 * it looks up each control by name and then subscribes the action's handlers. The quantity, price
 * and total edits each report both losing focus and key presses. The employee and foreign
 * selectors and the two buttons also report to the action.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.CommonBox
{
    public class InputAssistantItemsForm : Form
    {
        internal HPanel cbpEmployee;
        internal CMXWSelectorEdit edtEmployee;
        internal VPanel cbpDepartment;
        internal CMXWSelectorEdit edtDepartment;
        internal VPanel cbpCustomer;
        internal CMXWSelectorEdit edtCustomer;
        internal VPanel cbpSupplier;
        internal CMXWSelectorEdit edtSupplier;
        internal VPanel cbpMType;
        internal CMXWSelectorEdit edtMType;
        internal VPanel cbpForeign;
        internal CMXWSelectorEdit edtForeign;
        internal HPanel cbpQty;
        internal TextEdit edtQty;
        internal Label lblUnit;
        internal TextEdit edtPrice;
        internal TextEdit edtTotal;
        internal RadioButtonList rdbDebit;
        internal HPanel cbpJType;
        internal CMXWSelectorEdit edtJType;
        internal TextEdit edtBillNo;
        internal DateEdit dtpJDate;

        public InputAssistantItemsForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // Each name must match a control name in the form's markup, and the generic type must
            // match that control's kind.
            cbpEmployee = GetControl<HPanel>("cbpEmployee");
            edtEmployee = GetControl<CMXWSelectorEdit>("edtEmployee");
            cbpDepartment = GetControl<VPanel>("cbpDepartment");
            edtDepartment = GetControl<CMXWSelectorEdit>("edtDepartment");
            cbpCustomer = GetControl<VPanel>("cbpCustomer");
            edtCustomer = GetControl<CMXWSelectorEdit>("edtCustomer");
            cbpSupplier = GetControl<VPanel>("cbpSupplier");
            edtSupplier = GetControl<CMXWSelectorEdit>("edtSupplier");
            cbpMType = GetControl<VPanel>("cbpMType");
            edtMType = GetControl<CMXWSelectorEdit>("edtMType");
            cbpForeign = GetControl<VPanel>("cbpForeign");
            edtForeign = GetControl<CMXWSelectorEdit>("edtForeign");
            cbpQty = GetControl<HPanel>("cbpQty");
            edtQty = GetControl<TextEdit>("edtQty");
            lblUnit = GetControl<Label>("lblUnit");
            edtPrice = GetControl<TextEdit>("edtPrice");
            edtTotal = GetControl<TextEdit>("edtTotal");
            rdbDebit = GetControl<RadioButtonList>("rdbDebit");
            cbpJType = GetControl<HPanel>("cbpJType");
            edtJType = GetControl<CMXWSelectorEdit>("edtJType");
            edtBillNo = GetControl<TextEdit>("edtBillNo");
            dtpJDate = GetControl<DateEdit>("dtpJDate");
            // The two buttons are not kept as fields; they are found by their generated names and
            // used only for wiring.
            Button btnOk = GetControl<Button>("__button1");
            Button btnCancel = GetControl<Button>("__button2");
            // The form's Action must be an InputAssistantItemsAction, or this cast throws.
            InputAssistantItemsAction action = (InputAssistantItemsAction)Action;
            edtEmployee.SelectorSelected += new EventHandler<SelectorSelectedEventArgs>(action.DoEtypeSelected);
            edtForeign.Change += new EventHandler(action.DoWbSelectoChange);
            // Quantity, price and total each get a lost-focus handler and a key-down handler, so a
            // value is handled whether the user tabs away or presses a key.
            edtQty.LostFocus += new EventHandler(action.edtQty_Change);
            edtQty.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.edtQty_KeyDown);
            edtPrice.LostFocus += new EventHandler(action.edtPrice_Change);
            edtPrice.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.edtPrice_KeyDown);
            edtTotal.LostFocus += new EventHandler(action.edtTotal_Change);
            edtTotal.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.edtTotal_KeyDown);
            btnOk.Click += new EventHandler(action.FormOk_Click);
            btnCancel.Click += new EventHandler(action.DoCancelClick);
        }
    }
}
