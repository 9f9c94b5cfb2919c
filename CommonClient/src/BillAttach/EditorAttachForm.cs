/*
 * Connects the controls of the attachment dialog, whose layout EditorAttachAction.CreateForm loads
 * from GAML, to that action's handlers. Controls are looked up by name first and the action is
 * cast and subscribed afterwards, so the fields are set before any handler can run.
 */
namespace CommonClient.BillAttach
{
	public class EditorAttachForm: Galbenia.Windows.Controls.Form
		{
			/// <summary><![CDATA[  Control named "lbeFileName"    ]]></summary>
			internal Galbenia.Windows.Controls.SelectorEdit lbeFileName;
			/// <summary><![CDATA[  Control named "lbeComment"    ]]></summary>
			internal Galbenia.Windows.Controls.MemoEdit lbeComment;
			/// <summary><![CDATA[  Control named "btnOK"    ]]></summary>
			internal Galbenia.Windows.Controls.Button btnOK;
			/// <summary><![CDATA[  Control named "btnCancel"    ]]></summary>
			internal Galbenia.Windows.Controls.CancelButton btnCancel;
		
			/// <summary>
			/// Initializes the action
			/// </summary>
		[System.Diagnostics.DebuggerNonUserCodeAttribute]
            protected override void InitializeAction() {
                this.lbeFileName = this.GetControl<Galbenia.Windows.Controls.SelectorEdit>("lbeFileName");
                this.lbeComment = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("lbeComment");
                this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
                this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
                CommonClient.BillAttach.EditorAttachAction action = ((CommonClient.BillAttach.EditorAttachAction)(this.Action));
                // Closing triggers DoClosing, which passes any uploaded file name to the service
                // for deletion. btnCancel gets no handler here.
                this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
                this.lbeFileName.ButtonClick += new System.EventHandler(action.DoOpenFileClick);
                // KeyDown lets the action swallow Enter in the file name selector, and that
                // selector's button opens the file chooser through DoOpenFileClick.
                this.lbeFileName.KeyDown += new System.EventHandler<System.Windows.Input.KeyEventArgs>(action.DoKeyDown);
                this.btnOK.Click += new System.EventHandler(action.btnOKClick);
            }
	}
	
}
