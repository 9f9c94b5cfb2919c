/*
 * Looks up the find dialog's text box, two buttons and option controls by name from the loaded
 * layout. It then binds the form's load event and both button clicks to the GridLocateAction held
 * in the form's Action, where the search work is done.
 */
using Galbenia.Windows.Controls;

namespace CommonClient.CommonBox
{
    public class GridLocateForm : Galbenia.Windows.Controls.Form
    {
        internal TextEdit tedFindContent;
        internal CheckBox chkMatch;
        internal DropDownEdit dpFindRange;
        internal CheckBox chkCase;
        internal CheckBox chkUpFind;

        protected override void InitializeAction()
        {
            tedFindContent = this.GetControl<TextEdit>("tedFindContent");
            Button button1 = this.GetControl<Button>("__button1");
            Button button2 = this.GetControl<Button>("__button2");
            chkMatch = this.GetControl<CheckBox>("chkMatch");
            dpFindRange = this.GetControl<DropDownEdit>("dpFindRange");
            chkCase = this.GetControl<CheckBox>("chkCase");
            chkUpFind = this.GetControl<CheckBox>("chkUpFind");
            // Action must already be a GridLocateAction when this runs, otherwise the cast throws.
            GridLocateAction action = (GridLocateAction)this.Action;
            this.Loaded += new System.EventHandler(action.DoLoaded);
            button1.Click += new System.EventHandler(action.DoLocateClick);
            button2.Click += new System.EventHandler(action.DoClose);
        }
    }
}
