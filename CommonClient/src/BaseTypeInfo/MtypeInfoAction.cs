/*
 * Drives the add, modify and view dialog for one record in a tree of types. Initialize reads the
 * page parameters and picks a mode. It then asks the service either for the next user code or for
 * the existing record, and binds or locks the controls. Saving goes through UpdateAdd, which
 * validates the name fields, fills a missing pinyin code and calls insert or update. On success it
 * raises one of two custom events so the calling list can refresh. The isEnabled flag, shared by
 * btnOkClick, DoCancel and DoClosing, decides whether closing first asks to save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo;
using CommonServer.BaseTypeInfo.Proxy;
using Carpa.Common;

namespace CommonClient.BaseTypeInfo
{
    public class MtypeInfoAction : PageAction<MtypeInfoForm, MtypeInfoServiceProxy>
    {
        #region 变量声明
        /// <summary>
        /// These are the backing delegates for the two public events. UpdateAdd invokes them
        /// directly after a successful insert or update.
        /// </summary>
        private UpdateListAfterAddEventHandler updateListAfterAdd;
        private UpdateListAfterModifyEventHandler updateListAfterModify;
        /// <summary>
        /// typeId is the selected record, or the parent when a child is being added. parId is the
        /// parent for a sibling add, and it is overwritten with typeId when a child is added.
        /// </summary>
        private string typeId;
        private string parId;
        private string copyId;
        private OperationMode operateMode;
        private bool isAddChild;
        private bool isCopy;
        /// <summary>
        /// True while leaving the dialog should first offer to save. DoCancel sets it, and it is
        /// cleared before every save and before every forced close.
        /// </summary>
        private bool isEnabled = false;
        private List<BaseSelectOption> selectOptions = new List<BaseSelectOption> { BaseSelectOption.BaseData };
        #endregion

        #region 构造函数
        public MtypeInfoAction(MtypeInfoForm form)
            : base(form)
        {
        }
        public MtypeInfoAction()
        {
        }
        #endregion

        #region 创建窗体
        protected override MtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<MtypeInfoForm>(@"BaseTypeInfo/MtypeInfo.gaml");
        }

        #endregion

        #region 定义自定义事件

        public event UpdateListAfterAddEventHandler OnUpdateListAfterAdd
        {
            add
            {
                // Subscribes without a lock. The delegate read from the field is combined with the
                // new handler, and CompareExchange stores the result only if the field still holds
                // that same delegate. Otherwise the loop retries with the newer value, so a
                // handler added at the same moment on another thread is not lost.
                UpdateListAfterAddEventHandler handler = updateListAfterAdd;
                UpdateListAfterAddEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    UpdateListAfterAddEventHandler f = (UpdateListAfterAddEventHandler)Delegate.Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateListAfterAdd, f, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }
            remove
            {
                UpdateListAfterAddEventHandler handler = updateListAfterAdd;
                UpdateListAfterAddEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    // Removal uses the same retry loop. Removing a handler that was never added
                    // leaves the delegate unchanged.
                    UpdateListAfterAddEventHandler f = (UpdateListAfterAddEventHandler)Delegate.Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateListAfterAdd, f, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }
        }
        /// <summary>
        /// Uses the same lock-free add and remove loops as OnUpdateListAfterAdd, applied to the
        /// modify delegate.
        /// </summary>
        public event UpdateListAfterModifyEventHandler OnUpdateListAfterModify
        {
            add
            {
                UpdateListAfterModifyEventHandler handler = updateListAfterModify;
                UpdateListAfterModifyEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    UpdateListAfterModifyEventHandler f = (UpdateListAfterModifyEventHandler)Delegate.Combine(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateListAfterModify, f, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }
            remove
            {
                UpdateListAfterModifyEventHandler handler = updateListAfterModify;
                UpdateListAfterModifyEventHandler newHandler;
                do
                {
                    newHandler = handler;
                    UpdateListAfterModifyEventHandler f = (UpdateListAfterModifyEventHandler)Delegate.Remove(newHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref updateListAfterModify, f, newHandler);
                }
                while ((object)handler != (object)newHandler);
            }
        }


        #endregion

        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            HashObject hashObejct = (HashObject)PageParams;
            typeId = hashObejct.GetValue<string>("typeId");
            parId = hashObejct.GetValue<string>("parId");
            // copyId falls back to "00000" when the parameter is absent, and any other value takes
            // the copy branch below.
            copyId = hashObejct.GetValue<string>("copyId", "00000");
            operateMode = hashObejct.GetValue<OperationMode>("cMode");
            isAddChild = hashObejct.GetValue<bool>("isAddChild");
            isCopy = PageParams.GetValue<bool>("IsCopy", false);
            if (operateMode == OperationMode.Add)
            {
                if (copyId != "00000")
                {
                    // When a child is added, the new code is requested under the selected node
                    // (typeId); otherwise it is requested under the parent (parId). In the copy
                    // branch the full name comes from the passed baseData, or is left empty when
                    // none was passed.
                    Service.GetNextUserCode(isAddChild ? typeId : parId, delegate(string usercode)
                    {
                        Form.txtUserCode.Text = usercode;
                        HashObject baseData = hashObejct.GetValue<HashObject>("baseData");
                        Form.txtFullName.Text = baseData!=null?baseData.GetValue<string>("fullname"):string.Empty;
                        // Unless BlankData is set, the remark of the source record is fetched and
                        // copied into the comment box. A null result leaves the box as it was.
                        if (!PageParams.GetValue<bool>("BlankData"))
                        {
                            Service.GetMtypeList(typeId, delegate(IHashObject result)
                            {
                                if(result!=null)
                                    Form.txtComment.Text = result.GetValue<string>("remark");
                            });
                        }
                    });

                }
                else
                {
                    Service.GetNextUserCode(isAddChild ? typeId : parId, delegate(string usercode)
                    {
                        Form.txtUserCode.Text = usercode;
                    });
                }
            }
            if (operateMode == OperationMode.Modify)
            {
                Service.GetMtypeList(typeId, delegate(IHashObject result)
                {
                    Form.DataSource = (HashObject)result;
                    // typeId must be non-empty here, because its first character is read. Records
                    // that match this company flag and first character are shown read-only even in
                    // modify mode, after the data has been bound.
                    if (GlobalStaticParams.CompanyFlag == 2 && typeId[0] == 'a')
                        SetViewControlState();
                });
            }
            if (operateMode == OperationMode.View)
            {
                // View mode reads the record with a call that returns the data directly rather
                // than through a callback. Binding and locking are queued with BeginInvoke, so
                // they run on the form's dispatcher after Initialize returns.
                IHashObject result = Service.GetMtypeInfo(typeId);
                Form.btnOk.IsVisible = false;
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.DataSource = result;
                    SetViewControlState();
                });
            }
            Form.Focus();
        }

        /// <summary>
        /// 将信息设成只读状态
        /// </summary>
        private void SetViewControlState()
        {
            // Controls are recognised by the text of ToString() rather than by a type test. Text,
            // number and memo editors become read-only, and drop-downs and check boxes are
            // disabled. Every other control is left as it is.
            foreach (IControl icontrol in Form.Controls)
            {
                if (icontrol.ToString().Contains("TextEdit"))
                {
                    ((TextEdit)icontrol).IsReadOnly = true;
                }
                else if (icontrol.ToString().Contains("NumberEdit"))
                {
                    ((NumberEdit)icontrol).IsReadOnly = true;
                }
                else if (icontrol.ToString().Contains("MemoEdit"))
                {
                    ((MemoEdit)icontrol).IsReadOnly = true;
                }
                else if (icontrol.ToString().Contains("DropDownEdit"))
                {
                    ((DropDownEdit)icontrol).IsEnabled = false;
                }
                else if (icontrol.ToString().Contains("CheckBox"))
                {
                    ((CheckBox)icontrol).IsEnabled = false;
                }
            }
        }

        #endregion

        #region 事件
        internal void btnOkClick(object sender, EventArgs e)
        {
            // The flag is cleared first, so a save started from the OK button never leads to the
            // save prompt in DoClosing.
            isEnabled = false;
            UpdateAdd(false);
        }

        #region 更新
        /// <summary>
        /// isCancel is true only when the save comes from the closing prompt, and in that case a
        /// successful insert also closes the dialog. A normal insert keeps the dialog open, showing
        /// the next code for another entry.
        /// </summary>
        private void UpdateAdd(bool isCancel)
        {
            //检查项目全名
            UIUtils.CheckError(Form.txtFullName.Text.Trim() == "", "项目全名不能为空。");
            // This comma-separated list of characters is passed to CommonFunc.CheckSpecialChar for
            // both the code and the full name. The same string is also shown to the user in the
            // error message.
            string specialStr = "(,%,),&,`,;,',\"";

            UIUtils.CheckError(CommonFunc.CheckSpecialChar(specialStr, Form.txtUserCode.Text) || CommonFunc.CheckSpecialChar(specialStr, Form.txtFullName.Text),
                                                        string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", specialStr));
            //检查拼音码
            if (Form.txtNamePY.Text.Trim() == "")
                GetNamePY();

            // The empty HashObject is replaced at once by the form's saved data.
            IHashObject source = new HashObject();
            source = Form.SaveData();            
            if (operateMode == OperationMode.Add)
            {
                // Adding a child moves the insert under the selected node. parId keeps that value,
                // so later inserts and code lookups in this dialog stay under that node.
                if (isAddChild) parId = typeId;
                Service.InsertMtypeInfo(source, parId, (IHashObject result) =>
                                                        {
                                                            // Listeners receive isAddChild as it was for this
                                                            // insert, together with the new id. The id is an
                                                            // empty string when the result carries none.
                                                            if (updateListAfterAdd != null)
                                                                updateListAfterAdd(isAddChild, result.GetValue<string>("NewTypeID", ""));
                                                            // This expression always ends as false, so the next
                                                            // save in the same dialog adds a sibling under
                                                            // parId.
                                                            isAddChild = isAddChild ? !isAddChild : isAddChild;
                                                            Service.GetNextUserCode(parId, (string usercode) =>
                                                            {
                                                                // A copy keeps the copied field values and blanks
                                                                // only the pinyin code. A plain add resets the form
                                                                // through InitBasicFormData before the fresh code is
                                                                // filled in.
                                                                if (isCopy == true)
                                                                {
                                                                    //设置拼音码为空
                                                                    Form.txtNamePY.Text = "";
                                                                }
                                                                else
                                                                {
                                                                    CommonFunc.InitBasicFormData(Form);
                                                                }
                                                                Form.txtUserCode.Text = usercode;
                                                            });
 
                                                            // DoOk is called right after the next-code request
                                                            // is sent, without waiting for that request's
                                                            // callback.
                                                            if (isCancel == true) Form.DoOk();
                                                        });
            }
            else
            {
                Service.UpdateMtypeInfo(source, typeId, (int result) =>
                                                        {
                                                            // The cached entry for this record is invalidated
                                                            // before the listeners are told to refresh.
                                                            XWClientBaseInfoCache.InvalidateBaseInfoCache("mtype", typeId);
                                                            if (updateListAfterModify != null)
                                                                updateListAfterModify();
                                                            Form.DoOk();
                                                        });
            }
        }
        #endregion
        #region 获取拼音码
        private void GetNUll()
        {
            Form.txtFullName.Text = "";
            Form.txtNamePY.Text = "";
            Form.txtComment.Text = "";
        }

        internal void OnFullNameLostFocus(object sender, EventArgs e)
        {
            GetNamePY();
        }
        /// <summary>
        /// 获取拼音码
        /// </summary>
        private void GetNamePY()
        {
            // The pinyin code is built from the trimmed full name. It is set when the name box
            // loses focus, and again at save time if the pinyin box is empty.
            Form.txtNamePY.Text = StringUtils.GetPinyinCode(Form.txtFullName.Text.Trim());
        }
        #endregion
        #endregion
        #region DoClosing
        internal void DoClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only a flagged dialog is held open. The close is cancelled first, and the outcome is
            // then decided in the confirm callback.
            if (isEnabled == true)
            {
                e.Cancel = true;
                string message = @"是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
                MessageBox.Confirm(message, (isOk) =>
                {
                    if (isOk)
                    {
                        // Saving with isCancel true makes a successful insert or update close the
                        // dialog.
                        isEnabled = false;
                        UpdateAdd(true);
                    }
                    else
                    {
                        // The flag is cleared before Form.Close. If closing runs this handler
                        // again, the close is then not cancelled a second time.
                        isEnabled = false;
                        Form.Close();
                    }
                });
            }
        }
        #endregion
        #region DoCancel
        internal void DoCancel(object sender, EventArgs e)
        {
            // In view mode the OK button is hidden, so the flag stays false and the dialog closes
            // without the save prompt. In add or modify mode the flag becomes true.
            isEnabled = Form.btnOk.IsVisible;
        }
        #endregion
    }
}
