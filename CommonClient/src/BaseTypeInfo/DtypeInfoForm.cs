/*
 * Edits a department type record. DtypeInfoForm declares the controls, and DtypeInfoAction loads
 * the form from BaseTypeInfo/DtypeInfo.gaml, fills it from the service, and saves it through
 * Service.SaveDepartment. A save runs on OK: the name pinyin is set, then the input checks run,
 * then SaveOrUpdateType builds the argument array in GetParm and sends it. The service callback
 * either grants rights to the new record and raises OnUpdateListAfterAdd, then prepares the next
 * entry, or clears the cached department and closes the form. State shared with the base action
 * (operateMode, isAdd, isAddChild, parid, typeId, isEnabled) steers every branch.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Common;
using Galbenia.Windows;
using Carpa.Collections;
using Carpa.Net;
using ClientCommonLibrary.Common;
using CommonServer.BaseTypeInfo.Proxy;
using System;



namespace CommonClient.BaseTypeInfo
{
    public partial class DtypeInfoForm : Form
    {
        /// <summary>
        /// hidParid and hidTypeId are hidden fields that carry the parent and current type ids on
        /// the form.
        /// </summary>
        [Control]
        internal HiddenField hidParid;

        [Control]
        internal HiddenField hidTypeId;

        [Control]
        internal Grasp.IndustryTrade.Controls.CMControls.CMQRCodeImageButton btnQRCode;
    
        [Control]
        internal TextEdit edtUserCode;

        [Control]
        internal TextEdit edtNamePY;

        [Control]
        internal TextEdit edtFullName;

        [Control]
        internal XWSelectorEdit edtEmployee;

        [Control]
        internal MemoEdit edtComment;

        [Control]
        internal CheckBox ckbCopy;

        [Control]
        internal CheckBox ckbStop;

        [Control]
        internal Galbenia.Windows.Controls.Button btnOK;

        [Control]
        internal CancelButton btnCancel;

        [Control]
        internal CloseButton btnColse;
    }

    /// <summary>
    /// 部门类别代码类
    /// </summary>
    public class DtypeInfoAction : BaseSimpleInfoAction<DtypeInfoForm, DtypeInfoServiceProxy>
    {
        /// <summary>
        /// Holds the employee text captured when the employee selector gets focus; DoOLostFocus
        /// writes it back, and DoOChange empties it once the text is cleared.
        /// </summary>
        private string szOldOFullName;

        public DtypeInfoAction(DtypeInfoForm form)
            : base(form)
        { }

        public DtypeInfoAction()
        { }


        protected override DtypeInfoForm CreateForm()
        {
            return GamlReader.LoadForm<DtypeInfoForm>("BaseTypeInfo/DtypeInfo.gaml");
        }

          /// <summary>
        /// 新增类别后触发的事件
        /// </summary>
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAdd;

        /// <summary>
        /// 修改类别后触发的事件
        /// </summary>
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModify;


        /// <summary>
        /// 详细类别初始化
        /// </summary>
        public override void Initialize()
        {
            // These inherited fields are set to the form's controls before base.Initialize is
            // called, so they already point at this form when it runs.
            edtComment = Form.edtComment;
            edtFullName = Form.edtFullName;
            edtUserCode = Form.edtUserCode;
            edtNamePY = Form.edtNamePY;
            ckbCopy = Form.ckbCopy;
            ckbStop = Form.ckbStop;
            base.Initialize();

            //修改类别时不允许直接
            if (this.operateMode == OperationMode.ModifyType)
                Form.btnOK.IsVisible = false;
            // Copy mode starts from the "IsCopy" page parameter and is off when the parameter is
            // absent.
            Form.ckbCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);
            IniEmployeeData();
        }

        /// <summary>
        /// Doubled braces in the format string are literal braces, so the payload is a
        /// brace-wrapped string of the server unique code, the current database name, the fixed
        /// "dtype" function type and the given type id.
        /// </summary>
        protected override void LoadQRCode(string typeid)
        {
            Form.btnQRCode.IsEnabled = true;
            Form.btnQRCode.QrCode.Data = string.Format("{{\"serverid\":\"{0}\",\"dbname\":\"{1}\",\"functype\"=\"dtype\",\"typeid\"=\"{2}\"}}",
            Service.GetServerUniqueCode(),
            GlobalStaticParams.CurrPubDbName,
            typeid);
        }


        /// <summary>
        /// 部门类别数据加载
        /// </summary>
        /// <param name="typeId">部门ID</param>
        public override void LoadBaseData(string typeId)
        {
            // The record is fetched first, then assigned to the form through the dispatcher so
            // that the controls are updated on the UI thread.
            IHashObject result = Service.GetDtypeInfo(typeId);
            Form.Dispatcher.BeginInvoke(() =>
            {
                Form.DataSource = result;
            });
        }

        /// <summary>
        /// Input is turned off before saving. SaveOrUpdateType runs the full-name and
        /// special-character checks again, so those checks also cover saves that do not start here.
        /// </summary>
        internal void btnOKClick(object sender, EventArgs e)
        {
            isEnabled = false;
            //PY规则
            SetNamePyBeforeSave();
            Check("部门全名");
            BaseCheckSpecialChar(Form.edtUserCode.Text, Form.edtFullName.Text);//保存前内容检查
            SaveOrUpdateType(false);
        }

        /// <summary>
        /// 初始化经办人信息
        /// </summary>
        private void IniEmployeeData()
        { 
            // The employee is cleared only for a plain add. A copy (copyId other than the default
            // "00000") keeps the employee it was given.
            if (operateMode == OperationMode.AddType && PageParams.GetValue<string>("copyId", "00000") == "00000")
            {
                Form.Dispatcher.BeginInvoke(() =>
                {
                    Form.edtEmployee.Value = "";
                    Form.edtEmployee.Text = "";
                });
            }
        }

        /// <summary>
        /// 保存类型,为客户化提供一个接口
        /// </summary>
        /// <param name="isCancel"></param>
        protected override void SaveOrUpdateType(bool isCancel)
        {
            Check(Form.edtFullName.Label);
            BaseCheckSpecialChar(Form.edtUserCode.Text, Form.edtFullName.Text);//保存前内容检查
            // When adding a child, the current type becomes the parent of the new record.
            if (isAddChild)
                parid = typeId;
            object[] args = GetParm();
            Service.SaveDepartment(args, isAdd, result =>
            {
                if (isAdd)//新增
                {
                    // A result of zero or more counts as a successful insert. The new id comes
                    // back as "@NewTypeID" and gets base rights under the "D" key before the list
                    // is told.
                    if (result.GetValue<int>("result") >= 0)
                    {
                        SetRightGroupAction act = new SetRightGroupAction();
                        // isAddChild is captured now because the copy branch below resets it
                        // before the rights callback fires, and the event must report the value in
                        // force at save time.
                        bool tempAddChild = isAddChild;
                        act.SetBaseRight("D", result.GetValue<string>("@NewTypeID", ""), delegate
                        {
                            if (OnUpdateListAfterAdd != null)
                            {
                                OnUpdateListAfterAdd(tempAddChild, result.GetValue<string>("@NewTypeID", ""));
                            }
                        });
                        
                    }
                    else
                    {
                        // On a negative result no rights are set and the list event fires at once
                        // with the current isAddChild.
                        if (OnUpdateListAfterAdd != null)
                        {
                            OnUpdateListAfterAdd(isAddChild, result.GetValue<string>("@NewTypeID", ""));
                        }
                    }

                    if (Form.ckbCopy.IsChecked)
                    {
                        // Always yields false (true gives !true, false stays false), so any entry
                        // after a copy is added as a sibling under parid.
                        isAddChild = isAddChild ? !isAddChild : isAddChild;
                        CopyToNextDType(parid);
                        IsCopyInfo(Form.ckbCopy.IsChecked);
                    }
                    else
                    {
                        // Without copy mode the form is cleared first and then primed for the next
                        // record under the same parent.
                        InitBasicFormData();
                        CopyToNextDType(parid);
                    }

                    // btnOKClick passes false, so an OK save keeps the form open for the next
                    // entry; only callers passing true close it here.
                    if (isCancel)
                        Form.DoOk();
                }

                else//编辑状态
                {
                    //结构有更改，将缓存类型设置为无效
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("department", typeId);
                    
                    if (OnUpdateListAfterModify != null)
                    {
                        OnUpdateListAfterModify();
                    }
                    // After an edit the form always closes; the list event has no arguments
                    // because the list reloads from the invalidated cache.
                    Form.DoOk();

                }
            });
        }     

        /// <summary>
        /// get the common parm value 
        /// </summary>
        /// <returns>the parm array</returns>
        private object[] GetParm()
        {
            // An add sends 8 arguments, with p[0] as the parent id and an empty string in p[7]. An
            // edit sends 7, with p[0] as the record's own id. Slot 7 is written only for an add
            // because the 7-slot array has no index 7.
            object[] p = null;
            if (isAdd)
            {
                p = new object[8];
            }
            else
            {
                p = new object[7];
            }
            
            if (isAddChild)
            {
                parid = typeId;
            }
            if (isAdd)
            {
                p[0] = parid;
            }
            else
            {
                p[0] = typeId;
            }

            p[1] = Form.edtFullName.Value; //全名
            p[2] = Form.edtUserCode.Value; //编码
            p[3] = Form.edtComment.Value; //备注
            p[4] = Form.edtNamePY.Value;//拼音

            p[5] = Form.ckbStop.Value; //是否停用
            if (isAdd)
                p[7] = "";

            p[6] = Form.edtEmployee.Value; //经办人

            return p;
        }

        /// <summary>
        /// 取消按钮事件
        /// </summary>
        /// <param name="sender">调用源</param>
        /// <param name="e">附加数据</param>
        public override void DoCancel(object sender, EventArgs e)
        {
            // Input is re-enabled on cancel only when OK is visible, which is false in ModifyType
            // mode.
            isEnabled = Form.btnOK.IsVisible;
        }

        internal void DoOChange(object sender, EventArgs e)
        {
            // Clearing the text also clears the value and the remembered name, so the lost-focus
            // restore writes back empty instead of the old employee.
            if (string.IsNullOrEmpty(Form.edtEmployee.Text))
            {
                Form.edtEmployee.Value = string.Empty;
                szOldOFullName = string.Empty;

            }
        }

        internal void DoOGotFocus(object sender, EventArgs e)
        {
            szOldOFullName = Form.edtEmployee.Text;
        }

        internal void DoOLostFocus(object sender, EventArgs e)
        {
            Form.edtEmployee.Text = szOldOFullName;
        }

    }
}
