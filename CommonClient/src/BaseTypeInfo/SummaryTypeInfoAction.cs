/*
 * Drives the summary-category entry form: it loads the form from its gaml file and points the base
 * class's editor fields at the form's controls. On OK it sends the category id, parent id, name,
 * pinyin code and mode to the service's STType call. In the reply callback it raises the add or
 * modify event so a listening list can refresh. After an add it either readies the form for
 * another entry, when the copy box is ticked, or closes it. Initialize must run before saving,
 * because it reads the mode that STType receives.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Net;
using ClientCommonLibrary.Common;
using Carpa.Common;

namespace CommonClient.BaseTypeInfo
{
    public class SummaryTypeInfoAction : BaseSimpleInfoAction<SummaryTypeInfoForm, CommonServer.BaseTypeInfo.Proxy.SummaryTypeInfoServiceProxy>
    {
        #region 属性/字段
        /// <summary>
        /// Backing delegate for the add event below; the save callback invokes it directly after an
        /// add.
        /// </summary>
        private UpdateSimpleListAfterAddEventHandler mOnUpdateListAfterAdd;
        /// <summary>
        /// Backing delegate for the modify event below; the save callback invokes it directly after
        /// an edit.
        /// </summary>
        private UpdateSimpleListAfterModifyEventHandler mOnUpdateListAfterModify;
        #endregion

        public SummaryTypeInfoAction(SummaryTypeInfoForm form)
            : base(form)
        {
        }

        public SummaryTypeInfoAction()
        {
        }

        protected override SummaryTypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<SummaryTypeInfoForm>("BaseTypeInfo/SummaryTypeInfo.gaml");
        }

        #region UI控件事件
        /// <summary>
        /// Subscribing and unsubscribing use a compare-and-swap loop rather than a lock, so
        /// concurrent changes to the handler list are not lost.
        /// </summary>
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk
        {
            add
            {
                UpdateSimpleListAfterAddEventHandler handler2;
                UpdateSimpleListAfterAddEventHandler mOnUpdateListAfterAdd = this.mOnUpdateListAfterAdd;
                do
                {
                    handler2 = mOnUpdateListAfterAdd;
                    // Builds the combined list from the snapshot only; the field is changed solely
                    // by the CompareExchange that follows.
                    UpdateSimpleListAfterAddEventHandler handler3 = (UpdateSimpleListAfterAddEventHandler)Delegate.Combine(handler2, value);
                    // CompareExchange stores the new list only if the field still equals the
                    // snapshot, and returns what was there. If another thread changed it in
                    // between, the loop retries against that newer value.
                    mOnUpdateListAfterAdd = System.Threading.Interlocked.CompareExchange<UpdateSimpleListAfterAddEventHandler>(ref this.mOnUpdateListAfterAdd, handler3, handler2);
                }
                while (mOnUpdateListAfterAdd != handler2);
            }
            remove
            {
                UpdateSimpleListAfterAddEventHandler handler2;
                UpdateSimpleListAfterAddEventHandler mOnUpdateListAfterAdd = this.mOnUpdateListAfterAdd;
                do
                {
                    handler2 = mOnUpdateListAfterAdd;
                    // Delegate.Remove yields the list without this handler; if the handler was
                    // never added, the list comes back unchanged.
                    UpdateSimpleListAfterAddEventHandler handler3 = (UpdateSimpleListAfterAddEventHandler)Delegate.Remove(handler2, value);
                    mOnUpdateListAfterAdd = System.Threading.Interlocked.CompareExchange<UpdateSimpleListAfterAddEventHandler>(ref this.mOnUpdateListAfterAdd, handler3, handler2);
                }
                while (mOnUpdateListAfterAdd != handler2);
            }
        }
        /// <summary>
        /// 关联消息
        /// </summary>
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK
        {
            add
            {
                UpdateSimpleListAfterModifyEventHandler handler2;
                UpdateSimpleListAfterModifyEventHandler mOnUpdateListAfterModify = this.mOnUpdateListAfterModify;
                do
                {
                    handler2 = mOnUpdateListAfterModify;
                    UpdateSimpleListAfterModifyEventHandler handler3 = (UpdateSimpleListAfterModifyEventHandler)Delegate.Combine(handler2, value);
                    // Same compare-and-swap retry as the add event: the loop ends once the field
                    // held the snapshot when the exchange ran.
                    mOnUpdateListAfterModify = System.Threading.Interlocked.CompareExchange<UpdateSimpleListAfterModifyEventHandler>(ref this.mOnUpdateListAfterModify, handler3, handler2);
                }
                while (mOnUpdateListAfterModify != handler2);
            }
            remove
            {
                UpdateSimpleListAfterModifyEventHandler handler2;
                UpdateSimpleListAfterModifyEventHandler mOnUpdateListAfterModify = this.mOnUpdateListAfterModify;
                do
                {
                    handler2 = mOnUpdateListAfterModify;
                    UpdateSimpleListAfterModifyEventHandler handler3 = (UpdateSimpleListAfterModifyEventHandler)Delegate.Remove(handler2, value);
                    mOnUpdateListAfterModify = System.Threading.Interlocked.CompareExchange<UpdateSimpleListAfterModifyEventHandler>(ref this.mOnUpdateListAfterModify, handler3, handler2);
                }
                while (mOnUpdateListAfterModify != handler2);
            }
        }
        /// <summary>
        /// Mode string read from the "cMode" page parameter in Initialize and passed unchanged as
        /// the last text argument of STType.
        /// </summary>
        public string cmode;
        public override void Initialize()
        {
            // The editor fields are filled before base.Initialize runs. The comment editor is a
            // fresh MemoEdit rather than a control taken from the form.
            edtFullName = this.Form.edtsummary;
            edtNamePY = this.Form.edtNamePY;
            edtUserCode = this.Form.edtUserCode;
            ckbCopy = this.Form.ckbCopy;
            ckbStop = this.Form.ckbStop;
            edtComment = new MemoEdit();
            base.Initialize();
            // The copy box starts from the "IsCopy" page parameter and defaults to unticked when
            // that parameter is absent.
            this.Form.ckbCopy.IsChecked = this.PageParams.GetValue<bool>("IsCopy", false);
            cmode = PageParams["cMode"].ToString();

        }
        internal void btnOKClick(object sender, EventArgs e)
        {
            // isEnabled is cleared before the save starts.
            isEnabled = false;
            this.SaveOrUpdateType(false);
        }
        protected override void SaveOrUpdateType(bool isCancel)
        {
            // Checks that the summary editor holds a non-null, non-empty value and reports the
            // message otherwise.
            UIUtils.CheckError(string.IsNullOrEmpty(Convert.ToString(this.Form.edtsummary.Value)), "请输入摘要类别。");

            // The callback branches on isAdd, which is set outside this method, so the same call
            // serves both adding and editing.
            Service.STType(typeId, parid, this.edtFullName.Value.ToString(), this.edtNamePY.Value.ToString(), "", cmode,
                                              delegate(bool resultAdd)
                                              {
                                                  if (isAdd)
                                                  {
                                                      mOnUpdateListAfterAdd(this.isAddChild, "");
                                                      if (this.Form.ckbCopy.IsChecked)
                                                      {
                                                          // Whatever its previous value, isAddChild ends up
                                                          // false: true becomes !true, false stays false. The
                                                          // next copied entry is therefore added at the same
                                                          // level.
                                                          isAddChild = isAddChild ? !isAddChild : isAddChild;
                                                          // With copy ticked the form stays open and starts a
                                                          // new entry based on the current typeId, instead of
                                                          // closing.
                                                          this.CopyToNextDType(this.typeId);
                                                      }
                                                      else
                                                      {
                                                          this.Form.DoOk();
                                                      }
                                                  }
                                                  else
                                                  {
                                                      mOnUpdateListAfterModify();
                                                      this.Form.DoOk();
                                                  }
                                              });
        }
        internal void DoAbstractLostFocus(object sender, EventArgs e)
        {
            // Fills the pinyin code only when it is empty and a name exists, so a code typed by
            // the user is never overwritten.
            if ((this.edtNamePY.Value == null || this.edtNamePY.Value.ToString() == string.Empty) && this.edtFullName.Value != null)
            {
                // Names longer than 30 characters use the overload that also takes false and 30.
                // For example, a 40-character name takes this branch and a 10-character name takes
                // the default overload.
                if (this.edtFullName.Value.ToString().Length > 30)
                    this.edtNamePY.Value = StringUtils.GetPinyinCode(this.edtFullName.Value.ToString().Trim(), false, 30);
                else
                    this.edtNamePY.Value = StringUtils.GetPinyinCode(this.edtFullName.Value.ToString().Trim());
            }

        }
        internal void DoCancel(object sender, EventArgs e)
        {
            // Cancelling hands straight to the form's own DoCancel without saving.
            this.Form.DoCancel();
        }
        #endregion
    }
}
