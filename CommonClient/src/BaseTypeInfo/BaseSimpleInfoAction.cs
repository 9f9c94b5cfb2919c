/*
 * Provides the shared add, view and modify behaviour for pages that edit simple hierarchical base
 * records: user code, full name, pinyin short code, comment and a stop flag. Initialize reads the
 * type, parent and copy ids, the mode and the add-child flag from the page parameters; when
 * adding, it asks the service for the next user code, and in view mode it loads the record and
 * locks the controls. SaveOrUpdateType validates the input and sends the fields to the service's
 * SimpleBase. Its callback raises the add or modify event, invalidates the client cache after a
 * modify, and resets or closes the form. Subclasses must assign the edit and checkbox fields
 * before base Initialize runs, because it dereferences edtNamePY and ckbCopy.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Common;
using ClientCommonLibrary;
using Carpa.Common;
using CommonServer.BaseTypeInfo.Proxy;
using CommonServer.Common;
using Carpa.Net;
using Galbenia.Windows;
using System.ComponentModel;
using Grasp.IndustryTrade.Controls;
using System.Resources;

namespace CommonClient.BaseTypeInfo
{
    /// <summary>
    /// 简单基础信息的行为定义
    /// </summary>
    public abstract class BaseSimpleInfoAction<TForm, TService> : PageAction<TForm, TService>
        where TForm : Form
        where TService : BaseSimpleTypeInfoServiceProxy
    {
        /// <summary>
        /// Defaults to "00000" when the page passes no id; in add-child mode it is the selected
        /// record, which becomes the parent of the new one.
        /// </summary>
        protected string typeId;
        protected string parid;
        protected string copyId;
        protected OperationMode operateMode;
        protected bool isAdd;
        protected bool isAddChild;       //是否添加子类标记
        protected TextEdit edtUserCode;
        protected TextEdit edtNamePY;
        protected TextEdit edtFullName;
        protected MemoEdit edtComment;
        protected CheckBox ckbCopy;
        protected CheckBox ckbStop;
        /// <summary>
        /// Raw "BaseMode" page parameter; GetBaseInfoName maps it to the cache name invalidated
        /// after a modify.
        /// </summary>
        private string baseMode;

        /// <summary>
        /// An empty HashObject for a fresh add with no copy source; otherwise the "baseData" page
        /// parameter, or an empty HashObject if that is missing.
        /// </summary>
        public IHashObject initialData;
        public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAdd;
        public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModify;

        /// <summary>
        /// Set by DoCancel and read by DoClosing; while true, closing the form is intercepted with
        /// a save prompt.
        /// </summary>
        protected bool isEnabled = false;
        public BaseSimpleInfoAction() : base() { }
        public BaseSimpleInfoAction(TForm form) : base(form) { }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            baseMode = PageParams.GetValue<string>("BaseMode");
            HashObject pageParamHash = (HashObject)PageParams;
            typeId = pageParamHash.GetValue<string>("typeId", "00000");
            parid = pageParamHash.GetValue<string>("parId", "00000");
            // copyId falls back to typeId, so an add with no copyId and the default typeId counts
            // as a fresh add with empty initial data.
            copyId = pageParamHash.GetValue<string>("copyId", typeId);
            operateMode = pageParamHash.GetValue<OperationMode>("cMode");
            isAdd = operateMode == OperationMode.Add;
            isAddChild = pageParamHash.GetValue<bool>("isAddChild");
            if ((operateMode == OperationMode.Add) && copyId == "00000")
                initialData = new HashObject();
            else
                initialData = PageParams.GetValue<HashObject>("baseData") == null ? new HashObject() : PageParams.GetValue<HashObject>("baseData");
            // A sibling takes its next code under parid; a child takes it under typeId, because
            // the selected record is the new record's parent.
            if (isAdd)
            {
                this.edtNamePY.Text = "";
                if (!isAddChild)
                    this.CopyToNextDType(parid);
                else
                    this.CopyToNextDType(typeId);
                IsCopyInfo(ckbCopy.IsChecked);
            }
            else
            {
                ckbCopy.IsEnabled = false;
            }
            // This assignment runs after the add branch, so the IsCopyInfo call above sees the
            // checkbox state from before the "IsCopy" parameter is applied.
            this.ckbCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);

            // IniData runs after all parameters are parsed. The modify check after it calls
            // SetViewControlState(false), which makes text edits read-only but leaves checkboxes
            // usable.
            IniData();
            //特定企业的智能版作为内部管理机器，只做查看，不允许做修改、保存等类型的操作，修改时屏蔽掉控件
            if (operateMode == OperationMode.Modify && ClientCommonLibrary.Common.GlobalStaticParams.CompanyFlag == 2 && typeId[0] == 'a')
                SetViewControlState(false);
        }

        /// <summary>
        /// 初始化界面的数据
        /// </summary>
        private void IniData()
        {
            // Only View loads the record here; View and Modify both load the QR code, and Add
            // loads neither.
            if (operateMode == OperationMode.View)
            {
                LoadBaseData(typeId);
                SetViewControlState(true);
            }

            if (operateMode == OperationMode.View || operateMode == OperationMode.Modify)
                LoadQRCode(typeId);
        }


        /// <summary>
        /// Hook that does nothing here; subclasses override it to show a QR code for the given id.
        /// </summary>
        protected virtual void LoadQRCode(string typeid)
        {

        }



        /// <summary>
        /// 加载相应的类型数据
        /// </summary>
        public virtual void LoadBaseData(string typeId)
        {

        }

        /// <summary>
        /// 当对象是查看时禁用控件
        /// </summary>
        private void SetViewControlState(bool setCheckBox)
        {
            // Only text edits and checkboxes are touched; checkboxes are disabled only when
            // setCheckBox is true, and other control types stay as they are.
            foreach (IControl c in Form.Controls)
            {
                if (c is TextEditBase)
                {
                    ((TextEditBase)c).IsReadOnly = true;
                }
                else if (c is CheckBox && setCheckBox)
                {
                    ((CheckBox)c).IsEnabled = false;
                }
            }
        }
        /// <summary>
        /// Does nothing when istcAdd is false; otherwise it clears text and memo edits and empties
        /// both the text and the value of selector edits.
        /// </summary>
        private void SetAllControlNull(bool istcAdd)
        {
            if (istcAdd)
            {
                for (int i = 0; i < Form.Controls.Count; i++)
                {
                    if (Form.Controls[i] is TextEdit)
                    {
                        ((TextEdit)Form.Controls[i]).Text = null;
                    }
                    if (Form.Controls[i] is MemoEdit)
                    {
                        ((MemoEdit)Form.Controls[i]).Text = null;
                    }
                    if (Form.Controls[i] is XWSelectorEdit)
                    {
                        ((XWSelectorEdit)Form.Controls[i]).Text = "";
                        ((XWSelectorEdit)Form.Controls[i]).Value = null;
                    }
                }
            }
        }

        //自动获得类别编码
        public void CopyToNextDType(string partypeid)
        {
            // Skipped when the page has no user-code edit. The code arrives in the service
            // callback, so edtUserCode is filled after this method returns.
            if (edtUserCode != null)
                Service.GetNextUserCode(partypeid, delegate(string usercode)
                {
                    edtUserCode.Value = usercode;
                });
        }
        //生成拼音简码
        public void IsCopyInfo(bool iscopy)
        {
            // Clears the pinyin code whatever the argument is, so it is rebuilt from the full name
            // on blur or before saving.
            this.edtNamePY.Text = "";
        }

        //数据校验
        protected virtual void Check(string name)
        {
            // 验证全称
            UIUtils.CheckError(string.IsNullOrEmpty(edtFullName.Text.ToString()), name.Replace("：", "") + "不能为空。");
        }

        /// <summary>
        /// 输入名称
        /// </summary>
        internal virtual void DoFullNameLostFocus(object sender, EventArgs e)
        {
            // Recomputes the code every time the full name loses focus, which overwrites any
            // pinyin the user typed.
            edtNamePY.Text = edtFullName.Text.ToString().Trim().GetPinyinCode(false);
        }

        /// <summary>
        /// 更新列表，值传递不能用ref/out的Primitive Type来代替
        /// </summary>
        /// <param name="isAdd"></param>
        /// <param name="newTypeID"></param>
        protected void CellOnUpdateListAfterAdd(bool isAdd, string newTypeID)
        {
            // Forwards the isAddChild field to the handlers, not the isAdd parameter, along with
            // the new record id.
            if (OnUpdateListAfterAdd != null)
            {
                OnUpdateListAfterAdd(isAddChild, newTypeID);
            }
        }

        protected void CellOnUpdateListAfterModify()
        {
            if (OnUpdateListAfterModify != null)
            {
                OnUpdateListAfterModify();
            }
        }
        /// <summary>
        /// Fills the pinyin only when it is empty, so a code the user entered is kept.
        /// </summary>
        protected virtual void SetNamePyBeforeSave()
        {
            if (string.IsNullOrEmpty(edtNamePY.Text))
            {
                edtNamePY.Text = edtFullName.Text.ToString().Trim().GetPinyinCode(false);
            }
        }
        /// <summary>
        /// The limit is MaxByteLength, or MaxLength when the byte limit is 0. Example:
        /// MaxByteLength 0, MaxLength 10 and a 12-letter code gives its first 10 letters; the
        /// comparison uses character count.
        /// </summary>
        private void CheckNamePy()
        {
            int length = edtNamePY.MaxByteLength;

            if (length == 0)
                length = edtNamePY.MaxLength;

            string pycode = edtFullName.Text.ToString().Trim().GetPinyinCode();

            if (pycode != "" && pycode.Length > length)
                pycode = pycode.Substring(0, length);
            edtNamePY.Text = pycode;
        }
        /// <summary>
        /// Maps a base-mode code to its cache name, e.g. "CT2" gives "custom2"; an unknown code
        /// gives an empty string.
        /// </summary>
        private string GetBaseInfoName(string basemode)
        {
            string infoname;
            switch (basemode)
            {
                case "D":
                    infoname = "department";
                    break;
                case "K":
                    infoname = "stock";
                    break;
                case "W":
                    infoname = "workshop";
                    break;
                case "Q":
                    infoname = "brandtype";
                    break;
                case "R":
                    infoname = "areatype";
                    break;
                case "E":
                    infoname = "employee";
                    break;
                case "CT1":
                    infoname = "custom1";
                    break;
                case "CT2":
                    infoname = "custom2";
                    break;
                case "CT3":
                    infoname = "custom3";
                    break;
                case "CT4":
                    infoname = "custom4";
                    break;
                case "PS":
                    infoname = "position";
                    break;
                case "TI":
                    infoname = "titype";
                    break;
                default:
                    infoname = string.Empty;
                    break;
            }
            return infoname;
        }

        /// <summary>
        /// Validates the full name first, then special characters. In add-child mode it then moves
        /// typeId into parid, so the new record is saved under the selected one.
        /// </summary>
        protected virtual void SaveOrUpdateType(bool isCancel)
        {
            Check(edtFullName.Label);

            //新增的时候进行数据校验
            BaseCheckSpecialChar(edtUserCode.Text, edtFullName.Text);

            if (isAddChild)
                parid = typeId;

            Service.SimpleBase(this.typeId, parid, edtUserCode.Value.ToString(), edtFullName.Value.ToString(), edtNamePY.Value.ToString(), edtComment.Value.ToString(), ckbStop.IsChecked, isAdd, delegate(IHashObject result)
            {
                if (isAdd)
                {
                    if (OnUpdateListAfterAdd != null)
                    {
                        // The new id comes from "NewTypeID" in the result, or an empty string if
                        // it is absent.
                        OnUpdateListAfterAdd(isAddChild, result.GetValue<string>("NewTypeID", ""));
                    }
                    // With copy checked, the entered values stay for the next record and only a
                    // new code is fetched; without it, the form is reset first.
                    if (ckbCopy.IsChecked)
                    {
                        // Inside this branch the toggle always yields false, which ends child
                        // mode. parid already holds the earlier typeId, so later adds become
                        // siblings of the child just saved.
                        if (isAddChild)
                            isAddChild = isAddChild ? false : true;
                        this.CopyToNextDType(parid);
                        IsCopyInfo(ckbCopy.IsChecked);
                    }
                    else
                    {
                        InitBasicFormData();
                        this.CopyToNextDType(parid);
                        IsCopyInfo(false);
                    }
                    // isCancel is true when the save comes from DoClosing's prompt, and then DoOk
                    // is not called here.
                    if (!isCancel)
                        Form.DoOk();
                }
                else
                {
                    // A modify drops this record's entry from the client cache for its base kind
                    // before notifying listeners and closing.
                    XWClientBaseInfoCache.InvalidateBaseInfoCache(GetBaseInfoName(baseMode), typeId);

                    if (OnUpdateListAfterModify != null)
                    {
                        OnUpdateListAfterModify();
                    }
                    Form.DoOk();
                }
            });

        }

        /// <summary>
        /// 判断输入的里面是否包含了非法字符
        /// </summary>
        public void BaseCheckSpecialChar(string usercode, string fullname)
        {
            string s_special_chars = "(,%,),&,`,;,',\"";

            // Both the code and the full name are checked against the same list, and that list is
            // shown verbatim in the error message.
            UIUtils.CheckError((CommonFunc.CheckSpecialChar(s_special_chars, usercode) || CommonFunc.CheckSpecialChar(s_special_chars, fullname)),
                 string.Format("编号和全名均不能包含以下特殊字符:\n{0}。 ", s_special_chars));
        }


        private void GetNamePY()
        {
            // Only an empty pinyin is filled; this uses the default GetPinyinCode overload, unlike
            // the blur handler.
            if (string.IsNullOrEmpty(this.edtNamePY.Text))
            {
                this.edtNamePY.Text = edtFullName.Text.Trim().GetPinyinCode();
            }
        }

        /// <summary>
        /// 设置单选框的过滤参数
        /// </summary>
        /// <param name="seEdit"></param>
        /// <param name="selectOptions"></param>
        protected void SetXWSelectorSelectOptions(XWSelectorEdit seEdit, List<BaseSelectOption> selectOptions)
        {
            // Replaces any earlier "SelectOption" entry in the selector's page parameters.
            seEdit.SelectorPageParams["SelectOption"] = selectOptions;
        }


        /// <summary>
        /// 关闭前提示用户是否已经保存修改了的信息
        /// </summary>
        public virtual void DoClosing(object sender, CancelEventArgs e)
        {
            // When the flag is false the close goes ahead. The flag is cleared before saving or
            // closing, so the close that follows is not intercepted a second time.
            if (isEnabled == true)
            {
                e.Cancel = true;
                MessageBox.Confirm("是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；" +
                    "如果不是请按[取消]按钮退出本模块。",
                delegate(bool isOk)
                {
                    if (isOk == true)
                    {
                        isEnabled = false;
                        // Passes isCancel true, so the save callback does not call DoOk.
                        this.SaveOrUpdateType(true);

                    }
                    else
                    {
                        isEnabled = false;
                        Form.Close();
                    }
                });
            }
        }

        /// <summary>
        /// 刷新前关闭提示
        /// </summary>
        public virtual void DoCancel(object sender, EventArgs e)
        {
            // Arms the save prompt for the next close attempt.
            isEnabled = true;
        }


        protected void InitBasicFormData()
        {
            CommonFunc.InitBasicFormData(this.Form);
        }
    }
}
