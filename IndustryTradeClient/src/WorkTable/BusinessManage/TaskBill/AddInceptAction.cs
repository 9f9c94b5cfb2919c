/*
 * Runs the task bill form (vchtype 501) in one of three modes, picked by the userFunction value
 * "A", "E" or "R" in queryParams. Initialize merges the stored record into queryParams, sets up
 * the controls for the mode and keeps the record's update stamp, which DoBeforeSave checks again
 * before every save. Responsible persons sit in grid1 and participants in grid2, and a responsible
 * person entered in grid1 is also appended to grid2. Attachments are uploaded as soon as they are
 * picked and listed in AddAffix, so closing deletes them unless a save has cleared the list. A
 * save validates the fields, calls SaveTaskBill and then SaveCallDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using ArrayList = Carpa.Collections.ArrayList;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;

using CommonClient.Report;
using ClientCommonLibrary.Common;
using CommonClient.Selector;

using IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy;

namespace IndustryTradeClient.WorkTable.BusinessManage.TaskBill
{
    /// <summary>
    /// Form, Service and queryParams are not declared here and come from the base class; every
    /// handler below reads or writes them.
    /// </summary>
    public class AddInceptAction : BaseReportAction<AddInceptForm, AddInceptServiceProxy>
    {
        /// <summary>
        /// Stamp read from the server for the current vchcode. DoBeforeSave compares it as a plain
        /// string with a fresh read, so any change on the server since loading, or since the last
        /// RefreshButton, blocks the save.
        /// </summary>
        private string UpdateTime = "";
        /// <summary>
        /// Set by the button that starts the save: true from DoSave2 (reset the form and keep
        /// adding), false from DoSave (close after saving). Only DoAddTask's callback reads it.
        /// </summary>
        private bool ret = false;
        /// <summary>
        /// Each entry is the row of an attachment uploaded in this session and already stored
        /// through UpdateAffix. DoDeleteAffix() removes every listed row from the server when the
        /// form closes, so a successful save must clear this list to keep them.
        /// </summary>
        private IList AddAffix = new ArrayList();   //附件缓存路径
        /// <summary>
        /// Rows removed from the attachment grid. They leave the server only when a draft edit
        /// passes this list to SaveTaskBill; the add path and the non-draft edit path never send
        /// it.
        /// </summary>
        private IList DeleteAffix = new ArrayList();    //删除附件表
        public AddInceptAction() { }
        public AddInceptAction(AddInceptForm form) : base(form) { }

        /// <summary>
        /// The form layout comes from the gaml file; the handlers below rely on the controls it
        /// declares, such as grid, grid1, grid2 and number.
        /// </summary>
        protected override AddInceptForm CreateForm()
        {
            return GamlReader.LoadForm<AddInceptForm>("WorkTable/BusinessManage/TaskBill/AddIncept.gaml");
        }

        #region AfterAdd事件
        /// <summary>
        /// AfterAdd事件
        /// </summary>
        public event AfterAddEventHandler OnAfterAdd;
        #endregion

        /// <summary>
        /// The order matters: AddQueryParam must fill queryParams before SetButton reads number,
        /// subject, dates and estate from it, and GetFirstUpdateTime keeps the stamp the later save
        /// is checked against.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Save stays false until an add finishes and closes the form; only the non-continuing
            // branch of DoAddTask sets it to true.
            queryParams["Save"] = false;
            // The incoming etypeid is copied before AddQueryParam runs, because that call may
            // overwrite the key with the stored record's value.
            queryParams["oldetypeid"] = queryParams.GetValue <string>("etypeid");
            AddQueryParam();
            SetButton();
            GetFirstUpdateTime(); 
        }
        //将单据带过来的参数，加入queryParam。
        private void AddQueryParam()
        {
            // Only the first returned row is used, and each of its columns overwrites the
            // same-named key in queryParams. A null or empty result leaves queryParams as it was
            // passed in.
            IList Param = Service.GetReadSource(queryParams.GetValue<int>("vchcode"));
            if (Param != null && Param.Count > 0)
            {
                IHashObject data = (IHashObject)Param[0];
                foreach (KeyValuePair<string, object> item in data)
                {
                    queryParams[item.Key] = item.Value;
                }
            }
        }
        //获取该条记录的更新时间，以此来判定是否有人修改了该条数据，并提示。
        public void GetFirstUpdateTime()
        {
            // The stamp is kept as a string, so the later check is an exact text match.
            UpdateTime = Service.GetUpdateTime(queryParams.GetValue<int>("vchcode"));
        }
        #region 当前紧急程度类型
        //必须选择紧急类型，否则父对象传不了数据，确定后返回的参数会为空。
        public void SetExigenceType()
        {
            // The filter fields ZMode "R", TMode "E" and an empty FullName are sent to
            // GetExigenceType. For each returned row, its id and fullname are read into a new
            // ListItem.
            IHashObject ExigenceParam = new HashObject();
            ExigenceParam["ZMode"] = "R";
            ExigenceParam["TMode"] = "E";
            ExigenceParam["FullName"] = "";
            IList ExigenceNameArray = Service.GetExigenceType(ExigenceParam);
            for (int i = 0; i < ExigenceNameArray.Count; i++)
            {
                IHashObject element = (IHashObject)ExigenceNameArray[i];
                ListItem presetTimeTypeItem = new ListItem();
                presetTimeTypeItem.Value = element.GetValue<int>("id");
                presetTimeTypeItem.Text = element.GetValue<string>("fullname");
            }
        }
        #endregion
        #region 选择参与人
        /// <summary>
        /// 选择参与人
        /// </summary>
        internal void AddJoiner(object sender, EventArgs e)
        {
            // The selector is limited to department members and organizations. Its Ok handler
            // hands the chosen records to AddPerson as participants, which is role type 2.
            OSelectorAction queryForm = new OSelectorAction();
            queryForm.Form.PageParams["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.BoAllDepMember, BaseSelectOption.BoOrganization };
            queryForm.Form.ShowModal();
            queryForm.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                List<BaseInfo> List1 = (List<BaseInfo>)queryForm.Form.retRecords.Value;
                string Message = "";
                // AddPerson returns false when at least one chosen person already appeared in
                // grid2. Those persons are skipped, the others are still added, and the notice is
                // shown once.
                if (AddPerson(2, List1) == false)
                {
                    Message = "参与人中已存在的人员将不再被添加。";
                }
                if (Message != "")
                {
                    MessageBox.Show(Message);
                }
            };

        }
        /// <summary>
        /// 添加人员
        /// </summary>
        /// <param name="PartakerType">角色类型：1负责人；2参与人</param>
        /// <param name="List1">要添加的人员列表</param>
        /// <returns></returns>
        private bool AddPerson(int PartakerType, List<BaseInfo> List1)
        {
            // Existing rows are matched by their etypeid column, which holds full names
            // (DoEtypeSelected copies efullname into it). That is why each chosen employee's
            // FullName goes into both lists. Every element of List1 must be an Employee, or the
            // foreach cast throws InvalidCastException.
            IList InsertNo = new ArrayList();
            IList InsertName = new ArrayList();
            IList NameArray = new ArrayList();   //当前存在人员队列
            if (PartakerType == 1)
            {
                // Placeholder rows have an empty etypeid, so they land in NameArray as empty
                // strings and never match a real name.
                if (Form.grid1.SaveData().Count != 0)
                    for (int j = 0; j < Form.grid1.SaveData().Count; j++)
                    {
                        NameArray.Add(((IHashObject)Form.grid1.SaveData()[j]).GetValue<string>("etypeid"));
                    }
            }
            else
            {
                if (Form.grid2.SaveData().Count != 0)
                    for (int j = 0; j < Form.grid2.SaveData().Count; j++)
                    {
                        NameArray.Add(((IHashObject)Form.grid2.SaveData()[j]).GetValue<string>("etypeid"));
                    }
            }

            // First stays true only while no duplicate has been met, and it is the return value.
            // Example: grid2 holds "A" and "B" and the selection is "A" and "C"; only "C" is
            // inserted and the method returns false. Duplicates inside the selection itself are
            // not checked against each other.
            bool First = true;
            foreach (Employee emp in List1)
            {
                if (NameArray.Count == 0)
                {
                    InsertNo.Add(emp.FullName);
                    InsertName.Add(emp.FullName);
                }
                else
                {
                    bool Add = true;
                    foreach (string nm in NameArray)
                    {
                        if (nm == emp.FullName)
                        {
                            if (First)
                            {
                                First = false;
                            }
                            Add = false;
                            break;
                        }
                    }

                    if (Add)
                    {
                        InsertNo.Add(emp.FullName);
                        InsertName.Add(emp.FullName);
                    }
                }
            }
            //将控件队列加入表格
            AddGridData(InsertNo, InsertName, PartakerType);
            // The grid is updated before returning, so the caller's duplicate notice appears after
            // the new rows are already in place.
            return First;

        }
        /// <summary>
        /// 增加数据至Grid中
        /// </summary>
        /// <param name="Insert"></param>
        /// <param name="PartakerType"></param>
        private void AddGridData(IList Insert, IList InsertName, int PartakerType)
        {
            // Both branches build the same row shape. leveal is the index within this batch, so it
            // restarts at 0 on every call. grid1 rows are written at the slot GetRowNo picks,
            // while grid2 rows go through AppendForceRowData, which keeps a blank row at the end.
            if (PartakerType == 1)
            {
                for (int i = 0; i < Insert.Count; i++)
                {
                    IHashObject NullData = new HashObject();
                    NullData["vchcode"] = queryParams.GetValue<int>("vchcode");
                    NullData["vchtype"] = 501;
                    NullData["etypeid"] = Insert[i];
                    NullData["efullname"] = InsertName[i];
                    NullData["comment"] = "";
                    NullData["overcomment"] = "";
                    NullData["partakertype"] = PartakerType;
                    NullData["leveal"] = i;
                    NullData["active"] = "";
                    NullData["date"] = "";
                    Form.grid1.ModifyRowData(GetRowNo(PartakerType), NullData, true);
                }
            }
            else
            {
                for (int i = 0; i < Insert.Count; i++)
                {
                    IHashObject NullData = new HashObject();
                    NullData["vchcode"] = queryParams.GetValue<int>("vchcode");
                    NullData["vchtype"] = 501;
                    NullData["etypeid"] = Insert[i];             
                    NullData["efullname"] = InsertName[i];                    
                    NullData["comment"] = "";
                    NullData["overcomment"] = "";
                    NullData["partakertype"] = PartakerType;
                    NullData["leveal"] = i;
                    NullData["active"] = "";
                    NullData["date"] = "";
                    AppendForceRowData(Form.grid2, NullData);                    
                }
            }
        }
        /// <summary>
        /// 为新的单据获取空基类数据
        /// </summary>
        /// <returns></returns>
        private HashObject GetNullRow(int PartakerType)
        {
            // Builds a blank row of the same shape as AddGridData's rows. Its empty etypeid is
            // what GetRowNo and the after-bind handlers treat as an unused slot.
            HashObject NullData = new HashObject();
            NullData["vchcode"] = queryParams.GetValue<int>("vchcode");
            NullData["vchtype"] = 501;
            NullData["etypeid"] = "";
            NullData["efullname"] = "";
            NullData["comment"] = "";
            NullData["overcomment"] = "";
            NullData["partakertype"] = PartakerType;
            NullData["leveal"] = 0;
            NullData["active"] = "";
            NullData["date"] = "";
            return NullData;
        }
        /// <summary>
        /// 获取行数
        /// </summary>
        /// <returns></returns>
        private int GetRowNo(int PartakerType)
        {
            // Returns the index of the first row whose etypeid is empty or null, so blank slots
            // are reused first. If no row is blank, it returns Count. With four or more records it
            // first appends a blank row so that index Count exists; for example, four filled rows
            // give a blank at index 4 and a return value of 4. With fewer than four filled rows
            // and no blank, it returns Count without appending.
            if (PartakerType == 1)
            {
                int Count = Form.grid1.RecordCount;
                if (Count == 0)
                    return 0;
                else
                {
                    for (int i = 0; i < Form.grid1.SaveData().Count; i++)
                    {
                        if (((HashObject)Form.grid1.SaveData()[i]).GetValue<string>("etypeid") == "" || ((HashObject)Form.grid1.SaveData()[i]).GetValue<string>("etypeid") == null)
                        {
                            return i;
                        }
                    }
                    if (Count >= 4)
                    {
                        Form.grid1.AppendRowData(GetNullRow(PartakerType));
                    }
                    return Count;
                }
            }
            else
            {
                int Count = Form.grid2.RecordCount;
                if (Count == 0)
                    return 0;
                else
                {
                    for (int i = 0; i < Form.grid2.SaveData().Count; i++)
                    {
                        if (((HashObject)Form.grid2.SaveData()[i]).GetValue<string>("etypeid") == "" || ((HashObject)Form.grid2.SaveData()[i]).GetValue<string>("etypeid") == null)
                        {
                            return i;
                        }
                    }
                    if (Count >= 4)
                    {                        
                        Form.grid2.AppendRowData(GetNullRow(PartakerType));
                    }
                    return Count;
                }
            }

        }

        /// <summary>
        /// 删除参与人
        /// </summary>
        internal void DelJoiner(object sender, EventArgs e)
        {
            // Does nothing silently when grid2 is empty, when no row is selected, or when the
            // selected row is blank.
            if(Form.grid2.RecordCount==0 || Form.grid2.SelectedRowIndex<0 || string.IsNullOrEmpty(Form.grid2.SelectedRowData.GetValue<string>("etypeid")))
                return;
            //负责人默认为参与人，不能删除参与人
            for (int i = 0; i < Form.grid1.RecordCount; i++)
            {
                // Each responsible person in grid1 is compared with the selected participant. A
                // match stops the deletion, because responsible persons have to stay in the
                // participant list.
                if (Form.grid1.CMGetRowData(i).GetValue<string>("etypeid") == Form.grid2.SelectedRowData.GetValue<string>("etypeid"))
                {
                    MessageBox.Show("负责人默认为参与人，不能删除。");
                    return;
                }
            }
            //将要删除的参与人更新为空表。
            Form.grid2.ModifyRowData(Form.grid2.SelectedRowIndex, new HashObject(), true);
        }
        //负责人的Grid加载数据后的操作
        internal void DoPriAfterDataBind(object sender, EventArgs e)
        {
            // Turns stored values into display values for every filled row; blank rows are
            // skipped. An active value of "0" or "False" becomes empty, "2" becomes 否 (no), and
            // any other value becomes 是 (yes). A date whose year is before 1901, such as
            // DateTime.MinValue with year 1, is blanked.
            for (int i = 0; i < Form.grid1.RowCount; i++)
            {

                IHashObject NullData = (IHashObject)Form.grid1.DataSource[i];
                if (NullData.GetValue<string>("etypeid") == "" || NullData.GetValue<string>("etypeid") == null)
                {
                    continue;
                }
                else
                {
                    if (NullData.GetValue<string>("active") == "0" || NullData.GetValue<string>("active") == "False")
                    {
                        NullData["active"] = "";
                    }
                    else
                        if (NullData.GetValue<string>("active") == "2")
                        {
                            NullData["active"] = "否";
                        }
                    else
                    {
                        NullData["active"] = "是";
                    }
                    if (NullData.GetValue<DateTime>("date").Year < 1901)
                    {
                        NullData["date"]="";
                    }
                    Form.grid1.ModifyRowData(i, NullData, true);
                }
            }
        }
        //参与人的Grid加载数据后的操作
        internal void DoJoinAfterDataBind(object sender, EventArgs e)
        {
            // Applies the same active and date display conversion as DoPriAfterDataBind, but to
            // the participant grid.
            for (int i = 0; i < Form.grid2.RowCount; i++)
            {
                IHashObject NullData = (IHashObject)Form.grid2.DataSource[i];
                if (NullData.GetValue<string>("etypeid") == "" || NullData.GetValue<string>("etypeid") == null)
                {
                    continue;
                }
                else
                {
                    if (NullData.GetValue<string>("active") == "0" || NullData.GetValue<string>("active") == "False")
                    {
                        NullData["active"] = "";
                    }
                    else
                        if (NullData.GetValue<string>("active") == "2")
                        {
                            NullData["active"] = "否";
                        }
                    else
                    {
                        NullData["active"] = "是";
                    }
                    if (NullData.GetValue<DateTime>("date").Year < 1901)
                    {
                        NullData["date"] = "";
                    }
                    Form.grid2.ModifyRowData(i, NullData, true);
                }
            }
        }
        #endregion
        #region 保存
        /// <summary>
        /// 保存方法
        /// </summary>
        internal void DoSave(object sender, EventArgs e)
        {
            // Clearing ret makes a successful add close the form instead of resetting it for
            // another entry.
            ret = false;
            DoBeforeSave();          
        }
        //保存前的一些验证以及该单据的更新时间
        private void DoBeforeSave()
        {
            (Service.GetUpdateTime(queryParams.GetValue<int>("vchcode")) != UpdateTime).CheckError("该单据已被其他职员修改，请重新进入。");
            // This point is reached only after the stamp check, so a record changed elsewhere
            // since loading never gets to validation or SaveTaskBill.
            DoSave();
        }
        /// <summary>
        /// Counts rows that are non-null and have a non-empty etypeid, so blank placeholder rows do
        /// not count. DoSave requires a result of at least 1.
        /// </summary>
        private int GetGrid1Count()
        {
            if (Form.grid1.RecordCount == 0)
                return 0;
            else
            {
                int l = 0;
                for (int i = 0; i < Form.grid1.RecordCount; i++)
                {
                    IHashObject data = Form.grid1.CMGetRowData(i);
                    if(data!=null && !string.IsNullOrEmpty(data.GetValue<string>("etypeid")))
                        l++;
                }
                return l;
            }
        }
        private void DoSave()
        {
            // Cloning keeps every field AddQueryParam merged into queryParams, and only the keys
            // set below are replaced. Draft bills (estate 0) also get the date, order, number and
            // length checks. The制单 date and the end date are compared as yyyy-MM-dd strings, which
            // sort the same way as the dates they stand for, provided overDate.Text uses that
            // format.
            IHashObject param = queryParams.Clone();        //获取接收过来的参数
            //判断任务单日期，开始日期，结束日期是否为空
            if (queryParams.GetValue<int>("estate") == 0)
            {
                (string.IsNullOrEmpty(Form.InputDate.Date.ToString())).CheckError("任务单日期不能为空。");
                (string.IsNullOrEmpty(Form.beginDate.Date.ToString())).CheckError("开始日期不能为空。");
                (string.IsNullOrEmpty(Form.overDate.Date.ToString())).CheckError("结束日期不能为空。");
                (Form.beginDate.Date > Form.overDate.Date).CheckError("开始日期不能大于结束日期。");
                (((DateTime)Form.InputDate.Value).ToString("yyyy-MM-dd").CompareTo(Form.overDate.Text) > 0).CheckError("制单日期不能大于结束日期。");

                (string.IsNullOrEmpty(Form.number.Text.ToString())).CheckError("任务编号不能为空。");
                // CheckNo rejects a number containing any of the listed special characters, and
                // this runs before the byte-length limits of 60, 60 and 500 are checked.
                CheckNo();
                (Carpa.Common.StringUtils.GetByteLength(Form.number.Text) > 60).CheckError("任务编号长度超过60个字符。");
                (Carpa.Common.StringUtils.GetByteLength(Form.subject.Text) > 60).CheckError("任务主题长度超过60个字符。");
                (Carpa.Common.StringUtils.GetByteLength(Form.summary.Text) > 500).CheckError("任务内容长度超过500个字符。");
            }
            (string.IsNullOrEmpty(Form.subject.Text.ToString())).CheckError("任务主题不能为空。");      
            (GetGrid1Count() == 0).CheckError("请选择任务负责人。");
            // These fields are taken from the controls rather than from queryParams, so anything
            // edited on the form replaces the stored values.
            param["date"] = Form.InputDate.Date.ToString();
            // Start and end times are fixed: begindatetime gets "08:30" after the begin date text,
            // and enddatetime gets "17:30" after the end date text.
            param["begindatetime"] = string.Format("{0} {1}:{2}",Form.beginDate.Text,"08","30");
            param["enddatetime"] = string.Format("{0} {1}:{2}", Form.overDate.Text, "17", "30");
            param["OverDate"] = Form.overDate.Date.ToString();
            param["Vchtype"] = 501;
            param["Number"] = Form.number.Text;     //编号
            param["TaskType"] = 0;  //任务类型
            param["IsEarly"] = Form.isEarly.IsChecked.ToInt();   //是否早会任务
            param["IsCall"] = 1;    //是否周期性任务
            param["ExigenceGrade"] = -1;    //紧急程度
            // Only row 0 of grid1 is sent as the bill's etypeid. All rows of grid1 and grid2 go to
            // SaveTaskBill separately.
            param["etypeid"] = Form.grid1.CMGetRowData(0).GetValue<string>("etypeid");  //任务负责人
            param["Subject"] = Form.subject.Text;   //任务主题
            param["Summary"] = Form.summary.Text;     //任务内容
            param["InputNo"] = GlobalStaticParams.CurrOperatorName;  //作业员
            param["PresetTimeType"] = AppUtils.ToInt32(Form.presetTimeType.Value);    //时间类型
            param["IsOverTask"] = 0;    //是否检查任务
            param["EState"] = 0;    //单据类型
            // "A" adds and "E" edits. Any other value, such as "R", runs the checks but saves
            // nothing.
            if (queryParams.GetValue<string>("userFunction") == "A")
                DoAddTask(param);
            else if(queryParams.GetValue<string>("userFunction")=="E")
                DoEditTask(param);
        }

        /// <summary>
        /// 判定新增单据的基编是否合理,需要转int类型,所以后5位需为数字
        /// </summary>
        private void Judge()
        {
            //因为是要转int类型,所以后5位需为数字
            string Str = this.Form.number.Text;
            // Substring throws ArgumentOutOfRangeException when the number has fewer than five
            // characters, and the try block does not cover that line. Only a failing integer
            // conversion reaches the catch, which passes the exception message to CheckError.
            Str = Str.Substring(Str.Length - 5, 5);
            try
            {
                AppUtils.ToInt32(Str);
            }
            catch (Exception ex)
            {
                (ex.Message!=null).CheckError(ex.Message);
            }
          
        }

        //新增
        private void DoAddTask(IHashObject param)
        {
            // When the number is already taken, the save is dropped. After the message is closed,
            // the field gets a new server-issued number, and the user has to press save again.
            if (Service.IsReNumber(Form.number.Text.ToString().Trim()))        //检查编号是否重复
            {
                string message = "此记录的编号与其它记录相同,请重新输入。";
                MessageBox.Show(message, () =>
                {
                    Form.number.Text = Service.GetNewTaskNo();      //生成新编号
                });
                return;
            }

                param["KMode"] = "I";       //行级提交方式
                // An empty list goes in the argument position where the draft edit path passes
                // DeleteAffix. The current attachment rows go in the next position.
                IList AddAffixParam = new ArrayList();   
                //保存单据，同时将附件记录插入附件表中
                Service.SaveTaskBill(param,Form.grid1.SaveData(),Form.grid2.SaveData(),AddAffixParam,Form.grid.SaveData(), vchcode =>
                {
                    // The callback gets the bill's vchcode, and DoSaveCall records the call date
                    // under it before any message appears.
                    DoSaveCall(vchcode);        //提交早会日期表
                    // When continuing, the form is cleared for a new bill after the message;
                    // RefreshButton also empties AddAffix. When finishing, AddAffix is cleared
                    // before DoOk so that closing does not delete the attachments just saved.
                    // OnAfterAdd is invoked without a null check, so a handler must be attached
                    // before an add completes.
                    if (ret)
                    {     
                        string message = string.Format("[任务单][{0}]新增成功，请确定。", Form.number.Text.ToString().Trim());
                        MessageBox.Show(message, () =>      //继续新增
                        {
                            OnAfterAdd();
                            RefreshButton();                    //刷新按钮
                            ret = false;
                        });
                    }
                    else
                    {
                        string message = string.Format("[任务单][{0}]新增成功，请确定。", Form.number.Text.ToString().Trim());
                        MessageBox.Show(message, () =>      //结束新增
                        {
                            OnAfterAdd();
                            queryParams["Save"] = true;
                            AddAffix.Clear();
                            Form.DoOk();
                        });
                    }
                   
                });
        
        }
        //编辑
        private void DoEditTask(IHashObject param)
        {
            //判断任务编号是否重复
            if (Form.number.Text.Trim() != queryParams.GetValue<string>("number"))
            {
                // A number is checked for duplicates only when it differs from the loaded one, so
                // an edited bill keeping its own number passes.
                if (Service.IsReNumber(Form.number.Text.ToString().Trim()))
                {
                    string message = "此记录的编号与其它记录相同,请重新输入。";
                    MessageBox.Show(message, () =>
                    {
                        Form.number.Text = Service.GetNewTaskNo();      //生成新编号
                    });
                    return;
                }
            }
            param["KMode"] = "E";
            // The whole current attachment grid is sent, including rows that were loaded with the
            // bill.
            IList AddAffixParam = Form.grid.SaveData();      //新增的附件记录
            // Only drafts are saved again, and that save also removes the rows in DeleteAffix.
            if (queryParams.GetValue<int>("estate") == 0)   //起草状态
            {
                //同时清理掉已删除的附件记录
                Service.SaveTaskBill(param,Form.grid1.SaveData(),Form.grid2.SaveData(),DeleteAffix,AddAffixParam,vchcode=>{
                    DoSaveCall(vchcode);
                    OnAfterAdd();
                    AddAffix.Clear();
                    Form.DoOk();
                });
            }
            else
            {
                // A bill that is not a draft is not resaved; only its call-date row is written,
                // under the original vchcode.
                DoSaveCall(param.GetValue<int>("vchcode"));
                Form.DoOk();
            }
        }
        /// <summary>
        /// 更新早会通用日期表
        /// </summary>
        /// <param name="vchcode">任务活动的vchcode</param>
        private void DoSaveCall(int vchcode)
        {
            // CallDate is built with "{0} {1}:{2}:00" from an integer hour. Selection indexes 0 to
            // 4 use the begin date, giving "<date> 8:30:00" with no zero padding; higher indexes
            // use the end date, giving "<date> 17:30:00".
            IHashObject CallParam = new HashObject();
            CallParam["vchcode"] = vchcode;
            CallParam["Summary"] = Form.summary.Text;    //任务内容
            if (Form.presetTimeType.SelectedIndex <= 4)
                CallParam["CallDate"] = string.Format("{0} {1}:{2}:00",
                    Form.beginDate.Date.Value.ToString("yyyy-MM-dd"),
                    8,
                    30);   //开始时间
            else
                CallParam["CallDate"] = string.Format("{0} {1}:{2}:00",
                  Form.overDate.Date.Value.ToString("yyyy-MM-dd"),
                  17,
                  30);   //结束时间

            //任务时间类型
            if (Form.presetTimeType.SelectedIndex.In(0, 5))
                CallParam["PresetTimeType"] = 1;
            // Each check tests the selected index with In against a pair of indexes five apart. A
            // later match overwrites an earlier PresetTimeType, and when nothing matches the key
            // is never set.
            if (Form.presetTimeType.SelectedIndex.In(1, 6))
                CallParam["PresetTimeType"] = 5;
            if (Form.presetTimeType.SelectedIndex.In(2, 7))
                CallParam["PresetTimeType"] = 6;
            if (Form.presetTimeType.SelectedIndex.In(3, 8))
                CallParam["PresetTimeType"] = 7;
            if (Form.presetTimeType.SelectedIndex.In(4, 9))
                CallParam["PresetTimeType"] = 8;
            // The raw selected value is also kept separately as NdxTimeType, next to the mapped
            // PresetTimeType.
            CallParam["NdxTimeType"] = AppUtils.ToInt32(Form.presetTimeType.Value);    //时间类型
            CallParam["etypeid"] = Form.grid1.CMGetRowData(0).GetValue<string>("etypeid");  //任务负责人
            CallParam["endcalldate"] = "";  //截止时间 
            CallParam["FrequencyType"] = 0;
            Service.SaveCallDate(CallParam);
        }

        //确认位数
        private string DoTwo(string text)
        {
            // Pads a one-character value with a leading zero, so "7" becomes "07". Longer and
            // empty strings come back unchanged, and a null value throws NullReferenceException
            // when Length is read.
            if (text.Length == 1)
            {
                return string.Format("0{0}", text);
            }
            else
                return text;
        }
        #endregion
        #region 清空页面
        /// <summary>
        /// 刷新按钮，用于清空页面
        /// </summary>
        private void RefreshButton()
        {
            // Resets the form for another new bill. All three dates go back to queryParams
            // inputdate, the number is newly issued, and both person grids and the attachment grid
            // are emptied.
            Form.DataSource = null;
            //基编
            Form.number.Text = Service.GetNewTaskNo();
            //任务日期清空
            Form.beginDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
            Form.overDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
            Form.InputDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
            Form.subject.Text = "";       //任务主题
            Form.summary.Text = "";     //任务内容
            Form.grid.Clear();     //附件
            // Emptying AddAffix here keeps the attachments saved with the previous bill from being
            // deleted when the form closes.
            AddAffix.Clear();     //附件

            Form.grid1.Clear();     //负责人
            Form.grid2.Clear();    //参与人

            // vchcode must be 0 before GetFirstUpdateTime runs. The stamp is then read for the
            // new, unsaved bill, and new attachment rows and grid rows are not tied to the bill
            // just saved.
            queryParams["vchcode"] = 0;         //当这个新增单据下附件表还存在历史数据，为了方便将其一并重置

            GetFirstUpdateTime();           //获取第一次更新的时间
            #region 选项框
            Form.isEarly.IsChecked = false;
            Form.presetTimeType.SelectedIndex = 0;
            
            #endregion

            Form.pageControl.SelectedTabIndex = 0;       //切换回第一页
        }
        #endregion
        #region 编辑单据
        //设置按钮的状态
        public void SetButton()
        {
            // DoAfterDataBind runs first so the download button matches the attachment grid before
            // the mode settings below are applied.
            DoAfterDataBind();
            //若是检查的单据，则多显示出是否完成
            if (queryParams.GetValue<int>("IsOverTask") == 1)
            {
                Form.isOver.Text = "完成";
                Form.isOver1.IsVisible = true;
            }
            else
                if (queryParams.GetValue<int>("IsOverTask") == 2)
                {
                    Form.isOver.Text = "未完成";
                    Form.isOver1.IsVisible = true;
                }
                else
                {
                    Form.isOver1.IsVisible = false;
                }
            // "A" fills defaults. "E" binds queryParams and reads the begindatetime and
            // enddatetime keys. "R" binds queryParams, reads the begindate and overdate keys, and
            // locks every control.
            if (queryParams.GetValue<string>("userFunction") == "A")
            {          
                Form.isEarly.IsChecked = false;
                Form.presetTimeType.SelectedIndex = 0;
                Form.beginDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
                Form.overDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
                Form.InputDate.Text = queryParams.GetValue<DateTime>("inputdate").ToString("yyyy-MM-dd");
                Form.number.Text = Service.GetNewTaskNo();
            }
            else
                if (queryParams.GetValue<string>("userFunction") == "E")
                {
                    // Binding queryParams as the form's data source shows the fields merged by
                    // AddQueryParam.
                    Form.DataSource = queryParams;
                    //基编
                    Form.number.Text = queryParams.GetValue<string>("number");
                    //任务日期赋值                
                    Form.beginDate.Value = queryParams.GetValue<string>("begindatetime");
                    Form.overDate.Value = queryParams.GetValue<string>("enddatetime");
                    Form.InputDate.Value = queryParams.GetValue<string>("date");
                    Form.isEarly.IsChecked = queryParams.GetValue<bool>("isearly");
                    Form.subject.Text = queryParams.GetValue<string>("subject");       //任务主题
                    Form.summary.Text = queryParams.GetValue<string>("summary");     //任务内容

                    Form.presetTimeType.Value = queryParams.GetValue<int>("presettimetype");     //时间类型
                    Form.OkPostil2.IsVisible = false;       //如果是编辑，则暂不保存按钮不出现  

                    //审批通过时
                    if (queryParams.GetValue<int>("estate") != 0)
                    {
                        //屏蔽所有组件,附件表跟文字摘要表除外

                        Form.number.IsEnabled = Form.beginDate.IsEnabled = Form.overDate.IsEnabled =
                            Form.InputDate.IsEnabled = Form.isEarly.IsEnabled =Form.subject.IsEnabled = false;
                        Form.summary.IsReadOnly = true;         // 任务内容

                        Form.SelectAll.IsVisible = false;
                        Form.CancelAll.IsVisible = false;

                        Form.InPar.IsVisible = false;
                        Form.DePar.IsVisible = false;
                        Form.DeAff.IsVisible = false;
                        Form.InAff.IsVisible = false;
                        Form.grid1.IsReadOnly = true;                                       //负责人

                    }

                    //如果是审批中的则需要给审批意见框赋值，只读，然后保存按钮不可按
                    if (queryParams.GetValue<int>("estate") == 2)        //需修改单
                    {
                        Form.label.IsVisible = true;
                        Form.OkPostil.IsVisible = false;
                        Form.presetTimeType.IsEnabled = false;
                    }
                }
                else
                    if (queryParams.GetValue<string>("userFunction") == "R")
                    {

                        // Read mode shows the same data as edit mode but disables or hides every
                        // input, including the person buttons and the time type.
                        Form.DataSource = queryParams;
                        //基编
                        Form.number.Text = queryParams.GetValue<string>("number");
                        //任务日期赋值                 
                        Form.beginDate.Value = queryParams.GetValue<string>("begindate");
                        Form.overDate.Value = queryParams.GetValue<string>("overdate");
                        Form.InputDate.Value = queryParams.GetValue<string>("date");
             
                        Form.isEarly.IsChecked = queryParams.GetValue<bool>("isearly");
                        Form.subject.Text = queryParams.GetValue<string>("subject");       //任务主题
                        Form.summary.Text = queryParams.GetValue<string>("summary");     //任务内容
                        //按钮，以及表格
                        Form.OkPostil.IsVisible = false;
                        Form.OkPostil2.IsVisible = false;
                        Form.grid1.IsReadOnly = true;
                        //屏蔽所有组件,附件表跟文字摘要表除外
                        Form.number.IsEnabled = Form.beginDate.IsEnabled = Form.overDate.IsEnabled =
                            Form.InputDate.IsEnabled =Form.isEarly.IsEnabled =  Form.subject.IsEnabled = false;   
                        Form.summary.IsReadOnly = true;         // 任务内容

                        Form.InPar.IsEnabled = Form.DePar.IsEnabled = false;
                        Form.DeAff.IsVisible = false;
                        Form.InAff.IsVisible = false;                      
                        Form.presetTimeType.Value = queryParams.GetValue<int>("presettimetype");     //时间类型
                        Form.presetTimeType.IsEnabled = false;
                    }
        }
        #endregion

        #region 附件功能
        internal void DoAddAffix(object sender, EventArgs e)
        {
            // A null FileInfo means the picker was cancelled, so nothing happens. Empty files are
            // rejected, and CheckFileSize is given a limit of 10240 together with the 10M message.
            IHashObject param = new HashObject();
            FileInfo fileInfo = FileUtils.SelectFile("Text Files(*.txt)|*.txt|All Files|*.*");
            if (fileInfo == null)
                return;   
            IList<FileInfo> files = new List<FileInfo>();
            files.Add(fileInfo);
            (fileInfo.Length == 0).CheckError("上传文件不能小于等于0KB。");
            (CommonFunc.CheckFileSize(fileInfo.Length, 10240, false)).CheckError("上传文件不能大于10M。");
            AffixNoAction affixNo = new AffixNoAction();
            affixNo.Form.PageParams["Vchtype"] = 501;
            // The Ok handler collects the attachment number and comment from the dialog's
            // PageParams. It then checks again that the file still exists before uploading.
            affixNo.Form.ShowModal();

            affixNo.Form.Ok += delegate(object sender1, CancelEventArgs e1)
            {
                param["affixno"] = affixNo.Form.PageParams.GetValue<string>("AffixNo");
                param["comment"] = affixNo.Form.PageParams.GetValue<string>("Comment");

                MultiFileUploader uploader = new MultiFileUploader();
                (!File.Exists(files[0].FullName)).CheckError("该文件不存在或已经被删除，请重新选择。");

                try
                {
                    uploader.Upload(files, delegate
                    {
                        // After the upload, GetUpload is called with the file name, and its result
                        // becomes the row's url.
                        Service.GetUpload(fileInfo.Name, hs =>
                        {
                            param["vchcode"] = queryParams.GetValue<int>("vchcode");
                            param["vchtype"] = 501;

                            param["affixname"] = fileInfo.Name;                 //附件名称
                            // The size is stored in KB rounded to two places, and that number is
                            // what UpdateAffix receives. Only afterwards is it replaced by display
                            // text. For example, 1536 bytes become 1.5, shown as "1.5 KB"; 3145728
                            // bytes become 3072 KB, and 3072/1024 is 3, shown as "3 MB".
                            double d = fileInfo.Length / 1024.0;                     //附件大小
                            double s1 = Func.Round(d, 2);
                            param["affixsize"] = s1;
                            param["url"] = hs;
                            param["efullname"] = GlobalStaticParams.CurrOperatorName;       //当前操作员名
                            // UpdateAffix's return value becomes the row id. DoAfterDataBind
                            // enables download only for rows with an id above 0.
                            param["id"] = Service.UpdateAffix(param);
                            if (s1 < 1024)
                                param["affixsize"] = s1.ToString() + " KB";
                            else
                            {
                                param["affixsize"] = Func.Round(s1/1024, 2).ToString() + " MB";
                            }
                            // The row is listed in AddAffix so that closing without a save deletes
                            // it from the server.
                            AddAffix.Add(param);        //加入添加队列中
                            Form.grid.AppendRowData(param);      //显示附件
                            DoAfterDataBind();
                        }
                            );
                    });
                }
                catch (Exception)
                {
                    MessageBox.Show("文件不存在。请重新选择。");
                }
            };
        }
        internal void DoDeleteAffix(object sender, EventArgs e)
        {
            (Form.grid.SelectedItems.Count == 0).CheckError("请至少选择一条有效数据。");
            // Rows whose __selected flag is set move to DeleteAffix and leave the grid.
            IList AffixParam = Form.grid.SaveData();     //取得全部值
            for (int i = 0; i < AffixParam.Count; i++)  //遍历
            {
                if (!((HashObject)AffixParam[i]).GetValue<bool>("__selected"))
                {
                    continue;
                }


                DeleteAffix.Add((HashObject)AffixParam[i]);  //加入删除队列
                Form.grid.DeleteRow(i);

                // The list is read again and i is stepped back after each deletion, so the row
                // that moved into index i is checked next. For example, with rows 0 and 1
                // selected, row 0 is deleted, i returns to 0, and the former row 1 is deleted
                // there.
                AffixParam = Form.grid.SaveData();
                i = i - 1;
            }
            DoAfterDataBind();
        }
        //取消
        internal void DoCloseClick(object sender, EventArgs e)
        {
            DoClosed();
        }

        private void DoClosed()
        {
            // Attachments uploaded in this session are removed from the server before the form
            // closes. If this runs again, AddAffix is already empty and the service is not called.
            DoDeleteAffix();
            Form.Close();
        }

        private void DoDeleteAffix()
        {
            // Each row in AddAffix is passed to the service's DeleteAffix, and the list is cleared
            // afterwards, so a second call does nothing.
            if (AddAffix.Count == 0)
                return;
            for (int i = 0; i < AddAffix.Count; i++)
            {
                Service.DeleteAffix((HashObject)AddAffix[i]);
            }
            AddAffix.Clear();
        }
        internal void OnClosing(object sender, EventArgs e)
        {
            DoClosed();
        }
        internal void DoSave2(object sender, EventArgs e)
        {
            // ret is set before the shared save path, so a successful add resets the form instead
            // of closing it.
            ret = true;
            DoBeforeSave();
        }
        internal void DoedtBillNumberClick(object sender, EventArgs e)
        {
            // Replaces the number with a new server-issued one; nothing else on the form changes.
            Form.number.Text = Service.GetNewTaskNo();
        }
        //下载附件
        internal void DoDownAffix(object sender, EventArgs e)
        {
            // Without a selected row there is nothing to download. Otherwise the selected row's id
            // is passed to the download page.
            IHashObject row = Form.grid.SelectedRowData;
            if (row == null)
                return;
            Carpa.Common.BrowserUtils.Navigate(string.Format("DownloadAffix.gspx?id={0}", row.GetValue<int>("id")));
        }
        //检测附件表内是否存在数据
        private void DoAfterDataBind()
        {
            // Download is allowed only when a row is selected and its id is above 0, which holds
            // only for rows stored through UpdateAffix or loaded with the bill.
            if (this.Form.grid.SelectedRowData == null)
            {
                Form.DownAff.IsEnabled = false;
            }
            else
                Form.DownAff.IsEnabled = this.Form.grid.SelectedRowData.GetValue<int>("id") > 0;
        }       
        internal void DoSelectAll(object sender, EventArgs e)
        {
            this.Form.grid.SelectAll();
        }
        internal void DoCancelAll(object sender, EventArgs e)
        {
            this.Form.grid.DeselectAll();
        }
        #endregion

        #region 按钮失效时间事件选择（早会用）

        internal void DoEarly(object sender, EventArgs e)
        {
        }

        //检查任务单号的特殊字符
        private void CheckNo()
        {
            // The set of forbidden characters is passed to CheckSpecialChar as one comma-separated
            // string and checked against the trimmed number. The message shows the same set with a
            // space after each comma.
            string str = "";
            str = "',~,`,!,@,#,$,%,^,&,*,\",<".Replace("&&", "&");
            str = str.Replace(",", ", ");
            (ClientCommonLibrary.Common.CommonFunc.CheckSpecialChar("',~,`,!,@,#,$,%,^,&,*,\",<", this.Form.number.Text.Trim())).CheckError
            (
                String.Format("任务编号不能包含以下特殊字符：{0}", str)
                );
        }

        #endregion

        //IE文件下载出错的提示
        internal void DoIEDownloadErrorPrompt(object sender, EventArgs e)
        {
            // Shows the shared prompt for failed browser downloads.
            ClientCommonLibrary.Common.CommonFunc.ShowIEDownloadErrorPrompt();
        }

        #region 窗体API接口
        /// <summary>
        /// Fills the first free row and keeps one blank row at the end of the grid. A row is free
        /// when it lies beyond RecordCount or has no keys. If the filled row was the last one, a
        /// blank row is appended and the filled row, at RowCount-2, is selected. For example, with
        /// rows A, B and a blank, the blank at index 2 is filled, a new blank becomes index 3, and
        /// index 2 is selected.
        /// </summary>
        public void AppendForceRowData(CMXWGrid grid, object rowData)
        {
            bool add = false;
            for (int i = 0; i <= grid.RowCount - 1; i++)
            {
                IHashObject row = i > grid.RecordCount - 1 ? null : grid.GetRowData(i);
                if (row == null || row.Count == 0)
                {
                    grid.ModifyRowData(i, rowData, true);
                    add = true;

                    if (i == grid.RowCount - 1)
                    {
                        grid.AppendRowData(new HashObject(), true);
                        grid.SelectedRowIndex = grid.RowCount - 2;
                    }

                    break;
                }
            }

            // When no row was free, the data and a blank row are both appended, and the data row
            // is selected.
            if (!add)
            {
                grid.AppendRowData(rowData, true);
                grid.AppendRowData(new HashObject(), true);
                grid.SelectedRowIndex = grid.RowCount - 2;
            }
        }
        internal void DoEtypeChange(object sender, Galbenia.Windows.Controls.ColumnChangeEventArgs e)
        {
            // A non-empty value adds the row's person to grid2 unless grid2 already holds the same
            // etypeid. An empty value blanks the whole grid1 row, making it a free slot.
            if (!string.IsNullOrEmpty(e.Value.ToString()))
            {
                var etypeid = (e.RowData as IHashObject).GetValue<string>("etypeid");
                IList datas = Form.grid2.SaveData();

                bool bHad = false;
                foreach (IHashObject data in datas)
                    if (data.GetValue<string>("etypeid") == etypeid)
                    {
                        bHad = true;
                        break;
                    }

                if (!bHad)
                {
                    IHashObject param = new HashObject();
                    param["etypeid"] = etypeid;
                    param["efullname"] = (e.RowData as IHashObject).GetValue<string>("efullname");
                    // Only etypeid and efullname are set here. AppendForceRowData places the row
                    // in the first free slot of grid2.
                    AppendForceRowData(Form.grid2, param);
                }
            }
            else
            {
                var param = new HashObject();
                Form.grid1.ModifyRowData(e.RowIndex, param, true);
            }
        }
        #endregion

        /// <summary>
        /// Keeps the download button in step with the attachment row now selected.
        /// </summary>
        internal void OnGridSelectionChanged(object sender, EventArgs e)
        {
            DoAfterDataBind();
        }

        internal void DoEtypeSelected(object sender, SelectorSelectedEventArgs e)
        {
            // efullname is copied into etypeid, so this column holds full names. AddPerson,
            // DelJoiner and DoEtypeChange all compare the column by that value.
            var data = Form.grid1.SelectedRowData;
            if (data == null)
                return;

            data["etypeid"] = data.GetValue<string>("efullname");
            Form.grid1.ModifySelectedRowData(data);
        }

    }
}
