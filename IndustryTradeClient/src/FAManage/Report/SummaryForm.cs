/*
 * Wires the summary form's account-book tree and buttons to its SummaryAction. InitializeAction
 * looks up the tree, three named buttons, three buttons kept only as locals and eight check boxes
 * by their name strings, then attaches click handlers for inserting, saving and deleting account
 * books, selecting all and confirming. The tree and the check boxes are stored in fields but get
 * no handlers here. CS1591 warnings are suppressed for the file.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using System.Windows;
    using System.Windows.Controls;

    public class SummaryForm : Form
    {
        internal Galbenia.Windows.Controls.TreeView accountBook;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        /// <summary>
        /// The check boxes are declared and looked up in the order 1, 5, 2, 6, 3, 7, 4, 8; the
        /// order does not matter, since each is stored into its own field by name.
        /// </summary>
        internal Galbenia.Windows.Controls.CheckBox checkBox1;
        internal Galbenia.Windows.Controls.CheckBox checkBox5;
        internal Galbenia.Windows.Controls.CheckBox checkBox2;
        internal Galbenia.Windows.Controls.CheckBox checkBox6;
        internal Galbenia.Windows.Controls.CheckBox checkBox3;
        internal Galbenia.Windows.Controls.CheckBox checkBox7;
        internal Galbenia.Windows.Controls.CheckBox checkBox4;
        internal Galbenia.Windows.Controls.CheckBox checkBox8;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.accountBook = this.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            // __button1, __button2 and __button3 live only in locals; after this method returns,
            // the form keeps no reference to them, so their handlers can only be attached here.
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.checkBox1 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox1");
            this.checkBox5 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox5");
            this.checkBox2 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox2");
            this.checkBox6 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox6");
            this.checkBox3 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox3");
            this.checkBox7 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox7");
            this.checkBox4 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox4");
            this.checkBox8 = this.GetControl<Galbenia.Windows.Controls.CheckBox>("checkBox8");
            Galbenia.Windows.Controls.Button __button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            Galbenia.Windows.Controls.Button __button3 = this.GetControl<Galbenia.Windows.Controls.Button>("__button3");
            // Casting this.Action once means a wrong action type throws InvalidCastException
            // before any button is wired.
            SummaryAction action = ((SummaryAction)(this.Action));
            __button1.Click += new System.EventHandler(action.InsertAccountBook_Click);
            this.btnSave.Click += new System.EventHandler(action.SaveAccountBook_Click);
            this.btnDelete.Click += new System.EventHandler(action.DeleteAccountBook_Click);
            // __button2 triggers DoAllSelect and __button3 triggers OK_Click; neither handler is
            // reachable through a field of the form.
            __button2.Click += new System.EventHandler(action.DoAllSelect);
            __button3.Click += new System.EventHandler(action.OK_Click);

        }
    }
}

#pragma warning restore 1591
