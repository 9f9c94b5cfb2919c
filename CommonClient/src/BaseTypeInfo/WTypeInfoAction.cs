/*
 * Edit form logic for one kind of base record, built on the shared simple-info action base.
 * Initialize hands the form's own input controls to the base class. The OK handler then runs the
 * full-name handling and the save path that the base class provides.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 往来单位
    /// </summary>
    public class WTypeInfoAction : BaseSimpleInfoAction<WTypeInfoForm, WTypeInfoServiceProxy>
    {
        public override void Initialize()
        {
            // The controls are copied into the inherited fields before base.Initialize runs, so
            // the base setup already sees this form's controls.
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtNamePY = Form.edtNamePY;
            edtUserCode = Form.edtUserCode;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();
        }

        public WTypeInfoAction(WTypeInfoForm form)
            : base(form)
        {
        }
        public WTypeInfoAction()
        {
        }

        protected override WTypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<WTypeInfoForm>("BaseTypeInfo/WTypeInfo.gaml");
        }

        internal void btnOKClick(object sender, EventArgs e)
        {
            // Clears isEnabled first, then runs the same handler as leaving the full-name box, so
            // anything it derives is in place before SaveOrUpdateType(false) runs.
            isEnabled = false;
            DoFullNameLostFocus(sender, e);
            SaveOrUpdateType(false);
        }
    }
}
