/*
 * Form whose InitializeAction looks up its image button and exit button by control name and wires
 * the exit button to its action.
 */
using System;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    public class ShowPtypeImageForm : Form
    {
        internal ImageButton btnImage;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            btnImage = this.GetControl<ImageButton>("btnImage");
            Button exitButton = this.GetControl<Button>("__button1");
            // The cast requires the form's Action to be a ShowPtypeImageAction, because the exit
            // click is routed to its DoExitClick.
            ShowPtypeImageAction action = (ShowPtypeImageAction)this.Action;
            exitButton.Click += new EventHandler(action.DoExitClick);
        }

        public ShowPtypeImageForm()
        {
        }
    }
}
