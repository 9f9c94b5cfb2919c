/*
 * Runs the employee add, edit and review dialog. Initialize binds the form's controls and sets
 * defaults, LoadBaseData fills the form from the server, and both BtnOKClick and the save prompt
 * in DoClosing lead into SaveOrUpdateType. SaveOrUpdateType checks the input, packs the fields
 * with GetParm and sends them through Service.EType. After an add, its callback resets the form
 * for the next entry. After an edit, it invalidates the cached employee entry and closes. The
 * isEnabled flag is shared by these handlers and decides whether closing the window first asks to
 * save.
 */
using System;
using System.ComponentModel;

using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using Galbenia.Windows.Gaml;
using Carpa.Net;

using ClientCommonLibrary.Common;

using CommonServer.BaseTypeInfo.Proxy;

using CommonClient.Bills.BillSelector;

namespace CommonClient.BaseTypeInfo
{
  public class EmployeeInfoAction : BaseSimpleInfoAction<EmployeeInfoForm, EmployeeInfoServiceProxy>
  {
    #region 事件
    // 添加后更新列表界面事件
    public event UpdateSimpleListAfterAddEventHandler OnUpdateListAfterAddk;
    // 修改后更新列表界面事件
    public event UpdateSimpleListAfterModifyEventHandler OnUpdateListAfterModifyK;
    #endregion
    #region Initialize
    public override void Initialize()
    {
      #region 从界面中获取不同的操作类型控件
      // These inherited fields are assigned from the form before base.Initialize is called.
      edtComment = Form.edtComment;
      edtFullName = Form.edtFullName;
      edtUserCode = Form.edtUserCode;
      edtNamePY = Form.edtnamepy;
      ckbCopy = Form.ckbCopy;
      ckbStop = Form.ckbStop;
      #endregion
      
      // 调用基类的Init
      base.Initialize();
      // 添加时
      if (operateMode == OperationMode.Add && !PageParams.GetValue<bool>("IsCopy", false))
      {
        // 初始化一些控件值
		InitialUI();
      }
      // 查看时
      if (operateMode == OperationMode.Review)
      {
		Form.btnOK.IsVisible = false;
      }
      // The same IsCopy page parameter (default false) also decides above whether the add-mode
      // defaults from InitialUI are skipped.
      Form.ckbCopy.IsChecked = PageParams.GetValue<bool>("IsCopy", false);
      // The edtDType selector is offered only the BaseSelectOption.User option.
      SetXWSelectorSelectOptions(Form.edtDType, new System.Collections.Generic.List<BaseSelectOption> {BaseSelectOption.User});
    }
    
    private void InitialUI()
    {
		// Birthday and edtDate take the server context's LogDate as both text and default, rather
		// than the client clock; sex defaults to 男 at index 0.
		string today = ServerContext["LogDate"].ToString();
		Form.edtBirthday.Text = today;
		Form.edtBirthday.DefaultValue = today;
		Form.edtDate.DefaultValue = today;
		Form.edtDate.Text = today;
		Form.ddeSex.Value = "男";
		Form.ddeSex.SelectedIndex = 0;
    }
    #endregion

    #region 事件定义
    #region 从数据库中加载此类型其他信息
    public override void LoadBaseData(string typeId)
    {
        // The result arrives in the callback, and the form's fields fill only when it is assigned
        // as DataSource.
        Service.GetEmployeeByID(typeId, delegate(IHashObject result)
        {
          Form.DataSource = result;
        });
    }
    #endregion

    #region 单击保存、修改按钮时事件--UpdateType()
    internal void BtnOKClick(object sender, EventArgs e)
    {
        // Cleared first, so that a later close does not trigger the save prompt in DoClosing.
        isEnabled = false;
        SetNamePyBeforeSave();
        SaveOrUpdateType(false);
    }
    
    #region SaveOrUpdateType
    protected override void SaveOrUpdateType(bool isCancel)
    {
      Check("职员全名");
		BaseCheckSpecialChar(edtUserCode.Text, edtFullName.Text);
		  // Parameters are packed only after the full-name check and the special-character check
		  // on code and full name have run.
		  object[] parms = GetParm();
        //调用服务端的修改职员基本资料方法
        Service.EType(parms,isAdd, resultAdd =>
            {
                // isAdd chooses the path: an add resets the form for another entry, and an edit
                // invalidates the cache and closes.
                if (isAdd)
                {
                    //添加后的事件
                    if (OnUpdateListAfterAddk != null) OnUpdateListAfterAddk(isAddChild, resultAdd.GetValue<string>("NewTypeID", ""));
                    //初始化窗体中的信息
                    if (ckbCopy.IsChecked)
                    {
                        // isAddChild always ends false here: true becomes !true and false stays
                        // false, so the copy targets parid.
                        isAddChild = isAddChild ? !isAddChild : isAddChild;
                        CopyToNextDType(parid);
                        Form.edtnamepy.Text = "";
                    }
                    else
                    {
                        // Without copy, the form is reset with the same defaults as InitialUI,
                        // plus a blank full name and phone; after a child add, CopyToNextDType
                        // gets typeId instead of parid.
                        InitBasicFormData();
                        if (isAddChild == false)
                            CopyToNextDType(parid);
                        else
                            CopyToNextDType(typeId);
                        edtNamePY.Text = "";
                        string today = ServerContext["LogDate"].ToString();
                        Form.edtBirthday.Text = today;
                        Form.edtBirthday.DefaultValue = today;
                        Form.edtDate.DefaultValue = today;
                        Form.edtDate.Text = today;
                        Form.ddeSex.Value = "男";
                        Form.ddeSex.SelectedIndex = 0;
                        edtFullName.Text = "";
                        Form.edtTel.Text = "";
                    }
                    // isCancel is true only when the save came from the DoClosing prompt, so that
                    // add closes the dialog instead of leaving it open.
                    if (isCancel)
                        Form.DoOk();
                }
                else
                {
                    // Invalidates the cached employee entry for typeId before modify listeners are
                    // notified.
                    XWClientBaseInfoCache.InvalidateBaseInfoCache("employee",typeId);//flush
                    if (OnUpdateListAfterModifyK != null)
                        OnUpdateListAfterModifyK();

                    Form.DoOk();
                }
            }
            );  
    }

    #region DoClosing
    public override void DoClosing(object sender, CancelEventArgs e)
    {
        // isEnabled is false after OK, after this prompt has been answered, and after DoCancel in
        // review mode; in those cases the close goes ahead without a prompt.
        if (isEnabled)
        {
            e.Cancel = true;
            string tip = "是否保存才编辑的基础资料？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
            MessageBox.Confirm(tip, isOk =>
            {
                // Cleared inside the callback, so that Form.Close below and the close after saving
                // pass through this method without asking again.
                isEnabled = false;
                if (isOk)
                {
                    // The operator check runs only when the stop box is checked, and CheckError
                    // gets the service result together with the message.
                    if (Form.ckbStop.IsChecked)
                        UIUtils.CheckError(Service.CheckOP(typeId), "该职员已被设置为操作员,不能做离职操作。");
                    SaveOrUpdateType(true);
                }
                else
                    Form.Close();
            });
        }
    }
    #endregion
    
    private object[] GetParm()
    {
        // For a child add, the current typeId becomes the parent; this overwrites parid, which the
        // save callback later reuses for CopyToNextDType.
        if (isAddChild)
            parid = typeId;

        object[] parms;
        // The two arrays differ only in the first element: the parent ID on add and the record's
        // own ID on edit. The other 19 positions are identical.
        if (this.isAdd)
        {
            parms = new object[] { parid, "Employee", Form.edtFullName.Value, Form.edtUserCode.Value, Form.edtDType.Value, Form.edtTel.Value, Form.edthome.Value, Form.edtComment.Value, Form.edtnamepy.Value, Form.edtBirthday.Value, 0, false, Form.ckbStop.Value, Form.edtDate.Value, Form.edtbank.Value, Form.ddeSex.Value, Form.edtID.Value, Form.edtEducation.Value, Form.edtBirthPlace.Value,"" };
        }
        else
        {
            parms = new object[] { typeId, "Employee", Form.edtFullName.Value, Form.edtUserCode.Value, Form.edtDType.Value, Form.edtTel.Value, Form.edthome.Value, Form.edtComment.Value, Form.edtnamepy.Value, Form.edtBirthday.Value, 0, false, Form.ckbStop.Value, Form.edtDate.Value, Form.edtbank.Value, Form.ddeSex.Value, Form.edtID.Value, Form.edtEducation.Value, Form.edtBirthPlace.Value,"" };
        }
        return parms;
    }
    #endregion
    #endregion
   
   #region 单击显示职员所对应的类型窗口-
    #region DoDataChange
    internal void DoDataChange(object sender, EventArgs e)
    {
        
    }
    #endregion
	
	internal void DoDtypeSelectorEditClick(object sender, EventArgs e)
    {
        SelectorEditSelect See = new SelectorEditSelect(sender as SelectorEdit);
        See.DoDtypeEditSelected();
    }
        
    #region DoStopClick
    internal void DoStopClick(object sender, EventArgs e)
    {
        // Acts only when the box is checked in edit mode. Unchecking it, or checking it while
        // adding, does nothing here.
        if (Form.ckbStop.IsChecked && operateMode == OperationMode.Edit)
        {
			//职员离职时调用此方法
        	Service.CheckXunJia(typeId, ok => 
        	{
	        	// When the check returns false, the box stays checked without a question.
	        	if (ok)
		        {
					string tip = string.Format("职员[{0}]在询价单中有记录，是否离职？",Form.edtFullName.Text);
        			string[] buttons = new string[] { " 是 ", " 否 " };
        			MessageBox.Ask(tip, buttons, result =>
        		    {
					    // Button index 0 is " 是 ", so the first button keeps the box checked and
					    // any other answer unchecks it.
					    Form.ckbStop.IsChecked = result == 0;
        		    }
        		);
		        }
	        });
        }
            
    }
    #endregion 
    #endregion

    #region DoCancel
    public override void DoCancel(object sender, EventArgs e)
    {
        // Review mode hides btnOK in Initialize, so there isEnabled becomes false and closing
        // skips the save prompt; otherwise it becomes true.
        isEnabled = Form.btnOK.IsVisible;
    }
    #endregion
    #endregion

    #region 构造函数
    /// <summary>
    /// 添加时的构造函数
    /// </summary>
    /// <param name="form"></param>
    public EmployeeInfoAction(EmployeeInfoForm form):base(form){}
    
    /// <summary>
    /// 修改时的构造函数
    /// </summary>
    public EmployeeInfoAction(){}
    #endregion

    #region 方法
    #region CreateForm
    protected override EmployeeInfoForm CreateForm()
    {
      // The form layout is loaded from the gaml file by its relative path.
      return GamlReader.LoadForm<EmployeeInfoForm>("BaseTypeInfo/EmployeeInfo.gaml");
    }
    #endregion
    #endregion
  }		
}
