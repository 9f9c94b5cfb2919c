using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonServer.BillAttach.Proxy;
using System.ServiceModel;
using Carpa.Net;

namespace CommonClient.BillAttach
{
    public partial class EditorBasicTypeAttachForm : Form
    {
        #region M_Declare控件定义

        internal SelectorEdit lbeFileName;
		internal MemoEdit lbeComment;
		internal Galbenia.Windows.Controls.Button btnOK;
		internal CancelButton btnCancel;

        #endregion

        #region M_Initial_InitializeComponent
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            lbeFileName = base.GetControl<SelectorEdit>("lbeFileName");
            lbeComment = base.GetControl<MemoEdit>("lbeComment");
            btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = base.GetControl<CancelButton>("btnCancel");


            EditorBasicTypeAttachAction action = (EditorBasicTypeAttachAction)base.Action;
			this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
			this.lbeFileName.ButtonClick += new EventHandler(action.DoOpenFileClick);
            this.lbeFileName.KeyDown += new EventHandler<System.Windows.Input.KeyEventArgs>(action.DoKeyDown);
            this.btnOK.Click += new EventHandler(action.btnOKClick);
        }
        #endregion
    }
}
