/*
 * Drives the edit form for one Rtype record on top of BaseSimpleInfoAction, whose inherited
 * members do the saving, cancelling and closing. Initialize copies the form's editors into the
 * inherited fields before calling the base. The OK handler fills an empty pinyin code from the
 * full name before it saves.
 */
using System;
using Carpa.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary;
using Galbenia.Windows;

namespace CommonClient.BaseTypeInfo
{
    public class RtypeInfoAction : BaseSimpleInfoAction<RtypeInfoForm, RtypeInfoServiceProxy>
    {
        public RtypeInfoAction(RtypeInfoForm form)
            : base(form)
        {
        }

        public RtypeInfoAction()
        {
        }

        protected override RtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<RtypeInfoForm>("BaseTypeInfo/RtypeInfo.gaml");
        }
        #region
        public override void Initialize()
        {

            // The editors are assigned before base.Initialize, so the fields are already set by
            // the time the base code runs.
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtNamePY = Form.edtNamePY;
            edtUserCode = Form.edtUserCode;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();
        }
        #endregion

        #region OnClick
        internal void btnOKClick(object sender, EventArgs e)
        {
            // isEnabled is cleared before the save starts, and the pinyin code is filled first so
            // that it is included in what is saved.
            isEnabled = false;
            SetNamePyBeforeSave();
            SaveOrUpdateType(false);

        }

        protected override void SetNamePyBeforeSave()
        {
            // Only an empty pinyin field is filled, so a code the user typed is kept. The full
            // name is trimmed before its pinyin code is taken.
            if (string.IsNullOrEmpty(edtNamePY.Text))
                edtNamePY.Text = edtFullName.Text.ToString().Trim().GetPinyinCode(false, 50);
        }
        #endregion

        internal override void DoFullNameLostFocus(object sender, EventArgs e)
        {
            // Unlike the save path, leaving the full-name field always overwrites the pinyin code,
            // even one the user typed.
            edtNamePY.Text = edtFullName.Text.ToString().Trim().GetPinyinCode(false, 50);
        }
    }
}
