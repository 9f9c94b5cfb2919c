/*
 * Backs the template editor form. It builds the form from its layout file and appends hidden
 * inventory columns to the detail grid. It validates the header fields and grid rows, then saves
 * through two chained asynchronous service calls: first the header, then the detail rows under the
 * header id the server returns. Initialize reads Code from the page parameters and snapshots the
 * three header text boxes. Grid edits set ExitWithAsk, and DoClosing blocks closing with a save
 * prompt while that flag is set or any header text differs from its snapshot. A successful save
 * refreshes Code and the snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Galbenia.Windows.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Selector;

namespace CommonClient.Report.Template
{
    /// <summary>
    /// 增加、修改模板
    /// </summary>
    public class CallTemplateAddAndEditAction : PageAction<CallTemplateAddAndEditForm, CommonServer.Report.Template.Proxy.CallTemplateAddAndEditServiceProxy>
        ,IPrintReportInterceptor
    {
        /// <summary>
        /// Static, so every instance of this action shares it. DoSave and DoClosing reread it from
        /// the page parameters before each save and pass it to both SaveData and SaveDataDetail.
        /// </summary>
        public static int VchType = 0;
        /// <summary>
        /// Static and shared like VchType. A value of 0 makes validation use NdxId 0 and makes
        /// saving use mode "A". Any other value gives NdxId 1 and mode "W", unless the user chose
        /// save-as. After a successful normal save it takes the header id the server returned.
        /// </summary>
        public static int Code = 0;
        /// <summary>
        /// Sent as the vchtype option to the inventory selector in SelectPtype. It is separate from
        /// the VchType page parameter, which is used only for saving.
        /// </summary>
        private const int TemplateVchType = -2;
        /// <summary>
        /// Dirty flag for grid content. Row inserts, deletes, clears, edits on filled rows and
        /// selector fills set it. A normal save, or choosing not to save in the close prompt,
        /// clears it. DoClosing combines it with CheckTitleChange.
        /// </summary>
        bool ExitWithAsk = false;
        /// <summary>
        /// 老数据
        /// </summary>
        string FOldUserCode;
        /// <summary>
        /// Together with FOldUserCode and FOldComment, these hold the header texts as of Initialize
        /// or the last successful normal save. CheckTitleChange compares the current text boxes
        /// against them.
        /// </summary>
        string FOldName;
        string FOldComment;

        /// <summary>
        /// Wraps an already created form. The parameterless overload below leaves the form to the
        /// base class.
        /// </summary>
        public CallTemplateAddAndEditAction(CallTemplateAddAndEditForm form) : base(form) { }
        public CallTemplateAddAndEditAction() { }

        protected override CallTemplateAddAndEditForm CreateForm()
        {
            // Builds the form from the layout file at this path relative to the client.
            return GamlReader.LoadForm<CallTemplateAddAndEditForm>("Report/Template/CallTemplateAddAndEdit.gaml");
        }

        /// <summary>
        /// Raised after a successful save, a save-as, or a save from the close prompt. Each raise
        /// checks for null first, so having no subscriber is allowed.
        /// </summary>
        public event AfterAddEventHandler OnUpdateListAfterAdd;

        public override void Initialize()
        {
            // Base initialization runs first, because the lines below read PageParams and the
            // form's controls.
            base.Initialize();

            // The Code read here decides whether later saves run as "A" or "W" and which id the
            // uniqueness checks exclude.
            Code = PageParams.GetValue<int>("Code");
            // The handler appends three row commands to the grid's context menu each time that
            // menu loads.
            Form.grid.PopopMenuLoading += new EventHandler<XWGridPopopMenuEventArgs>(DoMainGridPopopMenuLoading);
            AddPtypeColumns(this.Form.grid);

            // The snapshot below holds whatever the header boxes contain at this point. Any later
            // difference from it counts as an unsaved change.
            ExitWithAsk = false;
            FOldUserCode = Form.userCode.Text;
            FOldName = Form.fullName.Text;
            FOldComment = Form.comment.Text;
        }

        /// <summary>
        /// Compares two strings but treats null and "" as equal. For example, a null snapshot and
        /// an empty text box give true, so they do not count as a change.
        /// </summary>
        private bool softEqualString(string a, string b) 
        {
            if (a == null)
                a = "";
            if (b == null)
                b = "";
            return a==b;
        }

        /// <summary>
        /// 在首页登记表格添加存货列
        /// </summary>
        /// <param name="grid"></param>
        private void AddPtypeColumns(CMXWGrid grid)
        {
            // Every block follows the same pattern. The DataField matches a key that
            // SetPtypeColumn writes. Caption and ReportField share one label. The column is
            // read-only and hidden in the grid, yet it stays available in design and in reports,
            // and its initial config and visibility are saved. To add another inventory attribute,
            // add a block here and write the same key in SetPtypeColumn.
            TextColumn textColumn = new TextColumn();
            textColumn.DataField = "pname";
            textColumn.Caption = "存货简名";
            textColumn.ReportField = "存货简名";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            // Also listing the field as a default-hidden column keeps it consistent with IsVisible
            // = false when the grid resets its layout.
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "pnamepy";
            textColumn.Caption = "存货助记码";
            textColumn.ReportField = "存货助记码";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "pbarcode";
            textColumn.Caption = "存货条码";
            textColumn.ReportField = "存货条码";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "pstandard";
            textColumn.Caption = "存货规格";
            textColumn.ReportField = "存货规格";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "ptype";
            textColumn.Caption = "存货型号";
            textColumn.ReportField = "存货型号";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "parea";
            textColumn.Caption = "存货产地";
            textColumn.ReportField = "存货产地";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            // The three unit columns are filled from Unit, Unit2 and Unit3 of the selected
            // inventory record.
            textColumn.DataField = "unit1";
            textColumn.Caption = "基本单位";
            textColumn.ReportField = "基本单位";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "unit2";
            textColumn.Caption = "辅助单位1";
            textColumn.ReportField = "辅助单位1";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "unit3";
            textColumn.Caption = "辅助单位2";
            textColumn.ReportField = "辅助单位2";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "unitfz";
            textColumn.Caption = "辅助单位";
            textColumn.ReportField = "辅助单位";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            // The two rate columns receive UnitRate1 and UnitRate2 as they are, with no
            // conversion.
            textColumn.DataField = "unitrate1";
            textColumn.Caption = "单位关系1";
            textColumn.ReportField = "单位关系1";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "unitrate2";
            textColumn.Caption = "单位关系2";
            textColumn.ReportField = "单位关系2";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "pcomment";
            textColumn.Caption = "存货备注";
            textColumn.ReportField = "存货备注";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "psafedaycount";
            textColumn.Caption = "安全库存天数";
            textColumn.ReportField = "安全库存天数";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "punitother";
            textColumn.Caption = "副单位";
            textColumn.ReportField = "副单位";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "pcostmode";
            textColumn.Caption = "存货成本计价";
            textColumn.ReportField = "存货成本计价";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            // Filled from the record's BrandName.
            textColumn.DataField = "pbrandtypename";
            textColumn.Caption = "品牌";
            textColumn.ReportField = "品牌";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            // comment1 through comment8 are filled one to one from Comment1 through Comment8 in
            // SetPtypeColumn.
            textColumn.DataField = "comment1";
            textColumn.Caption = "存货备用1";
            textColumn.ReportField = "存货备用1";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment2";
            textColumn.Caption = "存货备用2";
            textColumn.ReportField = "存货备用2";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment3";
            textColumn.Caption = "存货备用3";
            textColumn.ReportField = "存货备用3";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment4";
            textColumn.Caption = "存货备用4";
            textColumn.ReportField = "存货备用4";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment5";
            textColumn.Caption = "存货备用5";
            textColumn.ReportField = "存货备用5";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment6";
            textColumn.Caption = "存货备用6";
            textColumn.ReportField = "存货备用6";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment7";
            textColumn.Caption = "存货备用7";
            textColumn.ReportField = "存货备用7";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
            textColumn = new TextColumn();
            textColumn.DataField = "comment8";
            textColumn.Caption = "存货备用8";
            textColumn.ReportField = "存货备用8";
            textColumn.ReportVisible = true;
            textColumn.IsReadOnly = true;
            textColumn.IsVisible = false;
            textColumn.DesignVisible = true;
            textColumn.SaveInitConfig = true;
            textColumn.SaveInitVisible = true;
            grid.AllDefaultHideColumn.Add(textColumn.DataField);
            grid.Columns.Add(textColumn);
        }
        /// <summary>
        /// 明细合法性，模板id
        /// </summary>
        bool BeforeSaveCheck(string lModeChange)
        {
            
            // The checks run in order and stop at the first failure, which shows a message. NdxId
            // is 0 when Code is 0 or for save-as, and 1 otherwise. It is passed, along with Code,
            // to the uniqueness checks. For example, with Code 15 a "save" gives NdxId 1 and mode
            // "W", while a "saveAs" gives NdxId 0 and mode "A".
            int NdxId = 0;
            if (Code == 0 || lModeChange == "saveAs")
            {
                NdxId = 0;
            }
            else
            {
                NdxId = 1;
            }
            // The server-side existence check runs before any field is looked at, so a missing
            // template is reported even when the fields are also empty.
            if (!IsExistNdxIdJudge(lModeChange, Code))
            {
                MessageBox.Show("该模板已被删除，请检查。");
                return false;
            }
            // Only an exact empty string is rejected here. A code made of spaces passes and goes
            // on to the duplicate check.
            if (this.Form.userCode.Text == "")
            {
                MessageBox.Show("请输入模板编号。");
                return false;
            }
            // A true result from CheckUsercode means another template already uses this code.
            if (this.Service.CheckUsercode(NdxId, this.Form.userCode.Text, Code))
            {
                MessageBox.Show("模板编号有重复，请重新录入。");
                return false;
            }
            if (this.Form.fullName.Text == "")
            {
                MessageBox.Show("请输入模板名称。");
                return false;
            }
            // A duplicate name is reported through CommonFunc.ThrowErrorMsg, unlike the other
            // checks, which use MessageBox. The return false takes effect only if that call
            // returns.
            if (this.Service.CheckFullName(NdxId, this.Form.fullName.Text, Code))
            {
                CommonFunc.ThrowErrorMsg("模板名称有重复，请重新录入。");
                return false;
            }

            // The grid rows arrive as HashObjects. The same row set is read again in DoSave, so
            // checks done here and the data saved there both come from the grid at that moment.
            IList ilist = this.Form.grid.SaveData();

            // hasStockRow records whether at least one row has a non-empty ptypeid. A template with no
            // stock rows is rejected after the loop.
            bool hasStockRow = false;
            // For each row whose ptypeid is not null, the service is asked whether that inventory
            // item was deleted or was turned into a category. An empty-string ptypeid is not null,
            // so it still reaches these checks but does not count toward hasStockRow.
            for (int i = 0; i < ilist.Count; i++)
            {
                HashObject ho = ilist[i] as HashObject;
                string ptypeid = ho.GetValue<string>("ptypeid");
                if (!String.IsNullOrEmpty(ptypeid))
                    hasStockRow = true;
                if (ptypeid != null && Service.CheckDelete(ptypeid))
                {
                    // The message names the item by pfullname, which falls back to "" when the row
                    // has none.
                    MessageBox.Show(string.Format("存货\"{0}\"已被删除，请重新选择。", ho.GetValue<string>("pfullname", "")));
                    return false;
                }
                if (ptypeid != null && Service.CheckLeveled(ptypeid))
                {
                    MessageBox.Show(string.Format("存货\"{0}\"已被分类，请重新选择。", ho.GetValue<string>("pfullname", "")));
                    return false;
                }
            }
            if (!hasStockRow)
            {
                MessageBox.Show("请选择模板的存货。");
                return false;
            }
            return true;
        }



        /// <summary>
        /// The normal save path. Whether it runs as "A" or "W" depends only on whether Code is
        /// already non-zero.
        /// </summary>
        internal void SaveOnClick(object sender, EventArgs e) 
        {
            string lModeChange = "save";
            if (BeforeSaveCheck(lModeChange))
            {
                this.DoSave(lModeChange);
            }
        }

        /// <summary>
        /// Save-as always runs in mode "A". On success DoSave leaves Code, the snapshots and
        /// ExitWithAsk unchanged, so the form stays bound to the template it was editing.
        /// </summary>
        internal void SaveAsOnClick(object sender, EventArgs e)
        {
            string lModeChange = "saveAs";
            if (BeforeSaveCheck(lModeChange))
            {
                this.DoSave(lModeChange);
            }
        }
      
        /// <summary>
        /// Uses the same mode rule as DoSave, so the existence check runs under the mode the save
        /// will use. The Code parameter hides the static field, but callers pass that field.
        /// </summary>
        private bool IsExistNdxIdJudge(string lModeChange, int Code)
        {
            string lModeName;
            if (Code == 0 || lModeChange == "saveAs")
            {
                lModeName = "A";
            }
            else
            {
                lModeName = "W";
            }
            return this.Service.IsExistNdxId(lModeName, Code);
        }

        /// <summary>
        /// The sequence is: choose the mode, read VchType and the header texts, drop the unnamed
        /// rows, then call SaveData. SaveDataDetail is started only inside SaveData's callback,
        /// because it needs the header id the server returns.
        /// </summary>
        private void DoSave(string lModeChange) 
        {
            int NdxId = 0;
            string lMode = "";
            if (Code == 0 || lModeChange == "saveAs")
            {
                lMode = "A";
            }
            else
            {
                lMode = "W";
            }

            

            // Read again on every save rather than once in Initialize.
            VchType = PageParams.GetValue<int>("VchType");

            string usercode = this.Form.userCode.Text;
            string name = this.Form.fullName.Text;
            string comment = this.Form.comment.Text;

            IList ilist = this.Form.grid.SaveData();

            // Rows with an empty pfullname are removed before saving. Decrementing i after a
            // removal re-reads the slot that the next row moved into. For example, with [A, blank,
            // B] at i=1, the blank is removed, i goes back to 0 and then up to 1, so B is still
            // visited.
            for (int i = 0; i < ilist.Count; i++)
            {
                HashObject ho = ilist[i] as HashObject;
                string ptypeid = ho.GetValue<string>("ptypeid");
                if (ho.GetValue<string>("pfullname", "") == "")
                {
                    ho["qty"] = "0";
                    ilist.Remove(ho);
                    i--;
                }
            }


            this.Service.SaveData(lMode, VchType, Code, usercode, name, comment,
                delegate(IHashObject result)
                {
                    // A missing ReturnCode defaults to 0 and passes. Only a negative value raises
                    // the error.
                    UIUtils.CheckError(result.GetValue<int>("ReturnCode", 0) < 0, "保存模板时出现错误，请稍后重试。");
                    // If the result has no id, NdxId stays 0. The detail save then goes out with
                    // id 0, and a normal save leaves the save-as button unchanged.
                    NdxId = result.GetValue<int>("id", 0);
                    this.Service.SaveDataDetail(lMode, VchType, NdxId, ilist,
                        delegate(int result1)
                        {
                            UIUtils.CheckError(result1 < 0, "保存模板时出现错误，请稍后重试。");
                            // After a save-as, only a message and the list notification follow.
                            // ExitWithAsk and the snapshots are kept, so closing afterwards can
                            // still prompt.
                            if (lModeChange == "saveAs")
                            {
                                MessageBox.Show("模板另存成功。");
                                if (OnUpdateListAfterAdd != null)
                                    OnUpdateListAfterAdd();    
                            }
                            else
                            {
                                MessageBox.Show("模板保存成功。");
                                // Adopting the new id makes the next normal save run in mode "W"
                                // against this template.
                                Code = NdxId;
                                if (NdxId > 0)
                                    Form.saveAs.IsEnabled = true;
                                if (OnUpdateListAfterAdd != null)
                                    OnUpdateListAfterAdd();
                                ExitWithAsk = false;

                                // The snapshots are refreshed from the current text boxes, so
                                // CheckTitleChange reports false until the user edits again.
                                FOldUserCode = Form.userCode.Text;
                                FOldName = Form.fullName.Text;
                                FOldComment = Form.comment.Text;
                            }
                        });
                });
        }

        /// <summary>
        /// 比较标题是否发生更改
        /// </summary>
        /// <returns></returns>
        private bool CheckTitleChange()
        {
            // A change in any one of the three header fields is enough to return true. Null and
            // empty values are treated as equal.
            if (!softEqualString(FOldName, this.Form.fullName.Text) || !softEqualString(FOldUserCode, this.Form.userCode.Text) || !softEqualString(FOldComment, this.Form.comment.Text))
            {
                return true;
            }
            return false;
        }

        internal void DoClose(object sender, EventArgs e)
        {
            // Closing is handed to the form's DoOk.
            this.Form.DoOk();
        }

        /// <summary>
        /// 前插一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoAddOneRowUp(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>("grid");
            // Inserting a row counts as a grid change, so closing afterwards triggers the save
            // prompt.
            grid.CMAddOneRowUp();
            ExitWithAsk = true;
        }

        /// <summary>
        /// 后插一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        internal void DoAddOneRowDown(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>("grid");
            grid.CMAddOneRowDown();
            ExitWithAsk = true;
        }
        /// <summary>
        /// 删除一行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoDeleteOneRow(object sender, EventArgs e)
        {
            var grid = this.Form.GetControl<CMXWGrid>("grid");
            grid.CMDeleteSelectRow();
            ExitWithAsk = true;
        }

        /// <summary>
        /// The handler runs each time the menu loads and appends three items. BeginGroup on the
        /// first item separates them from the items already in the menu.
        /// </summary>
        internal void DoMainGridPopopMenuLoading(object sender, XWGridPopopMenuEventArgs e)
        {
            MenuItem popMenu = new MenuItem();

            popMenu = new MenuItem();
            popMenu.Text = "前插一行";
            popMenu.BeginGroup = true;
            popMenu.Click += new EventHandler(DoAddOneRowUp);
            e.PopupMenu.Items.Add(popMenu);

            popMenu = new MenuItem();
            popMenu.Text = "后插一行";
            popMenu.Click += new EventHandler(DoAddOneRowDown);
            e.PopupMenu.Items.Add(popMenu);

            popMenu = new MenuItem();
            popMenu.Text = "删除一行";
            popMenu.Click += new EventHandler(DoDeleteOneRow);
            e.PopupMenu.Items.Add(popMenu);
        }

        /// <summary>
        /// When the selected row has no inventory name, its qty is forced to 0. The qty is also
        /// floored at -100000000. For example, -250000000 becomes -100000000, and values above the
        /// floor are left alone. Each change is written back to the grid row.
        /// </summary>
        internal void OnLostFocus(object sender, EventArgs e)
        {
            var row = this.Form.grid.SelectedRowData;
            if (row != null)
            {
                if (row.GetValue<string>("pfullname", "") == "")
                {
                    row["qty"] = 0;
                    Form.grid.ModifyRowData(Form.grid.SelectedRowIndex, row);
                }

                if (row.GetValue<double>("qty", 0) <= (-100000000))
                {
                    row["qty"] = -100000000;
                    Form.grid.ModifyRowData(Form.grid.SelectedRowIndex, row);
                }
            }
        }

        #region 存货匹配
        internal void DoPtypeSelect(object sender, SelectorButtonClickEventArgs e)
        {
            // The selector button opens the inventory picker without a filter.
            this.SelectPtype(e.Edit, false);
        }
        internal void DoPtypeEnter(object sender, SelectorEnterPressEventArgs e)
        {
            // Focus stays on the cell and default Enter handling is cancelled. The typed text can
            // then act as a filter for the picker.
            e.FocusNext = false;
            this.SelectPtype(e.Edit, true);
            e.Cancel = true;
        }

        internal void DoPtypeChange(object sender, ColumnChangeEventArgs e)
        {
            // When the inventory cell is cleared, or left with only spaces, the whole row is
            // replaced by a fresh empty row from CreateRowData, so no stale inventory fields
            // remain.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString().Trim()))
            {
                this.Form.grid.ModifyRowData(e.RowIndex, this.Form.grid.CreateRowData());
                ExitWithAsk = true;
            }
        }

        private void SelectPtype(SelectorEdit e, bool isFilter)
        {
            List<BaseSelectOption> lst;
            IHashObject hoRow = this.Form.grid.SelectedRowData;
            // "Add new" is offered only when the selected row has no inventory yet. A filled row
            // allows only single selection and barcode.
            if (hoRow == null || string.IsNullOrEmpty(hoRow.GetValue<string>("ptypeid", "")))
                lst = new List<BaseSelectOption>() { BaseSelectOption.SingleSel, BaseSelectOption.AddNew, BaseSelectOption.Barcode };
            else
                lst = new List<BaseSelectOption>() { BaseSelectOption.SingleSel, BaseSelectOption.Barcode };
            HashObject go = new HashObject();
            go["SelectOption"] = lst;
            go["vchtype"] = TemplateVchType;
            // A filter is sent only on the Enter path, and only when the edit's text differs from
            // its bound value. For example, with value "P1" and typed text "ab", the picker opens
            // filtered by "ab".
            if ((e.Value.ToString() != e.Text) && isFilter)
            {
                go["filterStr"] = e.Text;
                go["isFilter"] = true;
                go["isEnter"] = true;
            }

            // The selector returns its chosen records asynchronously to SetPtypeColumn.
            SelectorIntf.SelectPtype(null, go, SetPtypeColumn);
        }

        /// <summary>
        /// The first record goes into the selected row. Each further record goes into the next row
        /// after the selected index whose ptypeid is empty. A target row that already has a ptypeid
        /// is overwritten in place, which keeps any keys not set below. An empty target row is
        /// replaced by a new HashObject. The grid then appends a row after each write.
        /// </summary>
        private void SetPtypeColumn(List<BaseInfo> records)
        {
            var hoRow = this.Form.grid.SelectedRowData;
            int RowIndex = 0;
            for (int i = 0; i < records.Count; i++)
            {
                if (i > 0)
                {
                    RowIndex = this.Form.grid.GetNextEmptyRow(this.Form.grid.SelectedRowIndex, "ptypeid");
                    hoRow = this.Form.grid.CMGetRowData(RowIndex);
                }
                else
                {
                    RowIndex = this.Form.grid.SelectedRowIndex;
                }

                if (hoRow == null || string.IsNullOrEmpty(hoRow.GetValue<string>("ptypeid", "")))
                    hoRow = new HashObject();

                #region 存货处理设置
                // Each record is expected to be a Ptype. The fields below read from it directly.
                Ptype p = records[i] as Ptype;
                hoRow["ptypeid"] = p.TypeId;
                hoRow["pfullname"] = p.FullName;
                hoRow["pusercode"] = p.UserCode;
                hoRow["pname"] = p.Name;
                hoRow["pnamepy"] = p.NamePy;
                hoRow["parea"] = p.Area;
                hoRow["psafedaycount"] = p.Safedaycount;
                hoRow["ptype"] = p.Type;
                hoRow["pstandard"] = p.Standard;
                hoRow["unit1"] = p.Unit;
                hoRow["unit2"] = p.Unit2;
                hoRow["unit3"] = p.Unit3;
                hoRow["unitfz"] = p.UnitFz;
                hoRow["unitrate1"] = p.UnitRate1;
                hoRow["unitrate2"] = p.UnitRate2;
                hoRow["tax"] = p.TaxRate;
                hoRow["pcomment"] = p.Comment;
                hoRow["punitother"] = p.UnitOther;
                hoRow["pbrandtypename"] = p.BrandName;
                hoRow["comment1"] = p.Comment1;
                hoRow["comment2"] = p.Comment2;
                hoRow["comment3"] = p.Comment3;
                hoRow["comment4"] = p.Comment4;
                hoRow["comment5"] = p.Comment5;
                hoRow["comment6"] = p.Comment6;
                hoRow["comment7"] = p.Comment7;
                hoRow["comment8"] = p.Comment8;
                hoRow["pcostmode"] = p.pCostModeName;
                hoRow["isscan"] = p.isScan;
                // The barcode comes from a separate service call for each selected record.
                hoRow["pbarcode"] = Service.GetBarCode(p.TypeId);
                // The chained assignment stores the same default unit id under both keys, and the
                // next line does the same for the unit name.
                hoRow["nunit"] = hoRow["defaultunitid"] = p.DefaultUnitId;
                hoRow["unitname"] = hoRow["defaultunit"] = p.DefaultUnit;

                if (i == 0)
                    this.Form.grid.ModifySelRowDataAndAppendRow(hoRow);
                else
                    this.Form.grid.ModifyRowDataAndAppendRow(RowIndex, hoRow);
                #endregion
            }
            // The selection moves to the last row written, and focus goes to its qty cell. With no
            // records, RowIndex stays 0.
            this.Form.grid.SelectedRowIndex = RowIndex;
            this.Form.grid.FocusSelectedRowColumn("qty");
            ExitWithAsk = true;
        }
        #endregion

        
        internal void DoAfterDataBind(object sender, EventArgs e)
        {
            // Nothing happens while the bound rows are fewer than DefaultRowCount. For example,
            // with a default of 10, 12 bound rows get one extra blank row and 5 rows get none.
            if (this.Form.grid.DataSource.Count < this.Form.grid.DefaultRowCount)
                return;
            // The append is queued through the dispatcher, so it runs after the current
            // data-binding pass has finished.
            this.Form.grid.Dispatcher.BeginInvoke(
                ()=>
                {
                    this.Form.grid.AppendRowData(null);
                });
        }

        #region IPrintReportInterceptor 成员

        /// <summary>
        /// Print hook. It loads the master data, loads the detail data with one of two loaders
        /// chosen by the sender's IsUsingCarpaReport flag, and then runs the report. The loaders
        /// receive e by ref.
        /// </summary>
        public void DoBeforePrint(BusinessReportInterceptorCheckReportEventArgs e)
        {
            //查询主表数据
            PrintCommon.LoadPrintMasterData(ref e);

            //从Carpa的打印服务器取明细数据
            if (e.Sender.IsUsingCarpaReport)
            {
                PrintCommon.LoadCarpaPrintDetailData(ref e);
            }
            else
                PrintCommon.LoadOldPrintDetailData(ref e);
            e.DoReport();
        }

        /// <summary>
        /// Nothing needs to happen after the report, so this handler is empty.
        /// </summary>
        public void DoAfterReport(BusinessReportInterceptorAfterReportEventArgs e)
        {
        }

        #endregion

        internal void DoChange(object sender, ColumnChangeEventArgs e)
        {
            // Only edits on rows that already hold an inventory item mark the form dirty. Typing
            // in an empty row does not.
            if (!String.IsNullOrEmpty(this.Form.grid.SelectedRowData.GetValue<string>("ptypeid")))
                ExitWithAsk = true;
        }

        /// <summary>
        /// Closing is cancelled whenever there are changes, and a three-button prompt is shown.
        /// Button 0 validates and saves, then closes after both server calls succeed. Button 1
        /// discards the changes and closes. Any other choice leaves the form open. If validation
        /// fails, the form also stays open.
        /// </summary>
        internal void DoClosing(object sender, CancelEventArgs e)
        {
            if (ExitWithAsk || CheckTitleChange())
            {
                e.Cancel = true;
                string msg = "数据已经发生改变，是否保存？按【取消】键将不做任何处理。";
                string[] bt = new string[] { "     是     ", "     否     ", "取     消" };
                var headLightaskHandler = new MessageBoxAskClosedHandler(delegate(Int32 ok)
                {
                    if (ok == 0)
                    {
                        string lModeChange = "save";
                        if (BeforeSaveCheck(lModeChange))
                        {
                            int NdxId = 0;
                            string lMode = "";
                            // This path always saves normally, so only Code decides between mode
                            // "A" and mode "W".
                            if (Code == 0 )
                            {
                                lMode = "A";
                            }
                            else
                            {
                                lMode = "W";
                            }



                            VchType = PageParams.GetValue<int>("VchType");

                            string usercode = this.Form.userCode.Text;
                            string name = this.Form.fullName.Text;
                            string comment = this.Form.comment.Text;

                            IList ilist = this.Form.grid.SaveData();

                            // Same removal of unnamed rows as in DoSave, including the index step
                            // back after each removal.
                            for (int i = 0; i < ilist.Count; i++)
                            {
                                HashObject ho = ilist[i] as HashObject;
                                string ptypeid = ho.GetValue<string>("ptypeid");
                                if (ho.GetValue<string>("pfullname", "") == "")
                                {
                                    ho["qty"] = "0";
                                    ilist.Remove(ho);
                                    i--;
                                }
                            }


                            this.Service.SaveData(lMode, VchType, Code, usercode, name, comment,
                                delegate(IHashObject result)
                                {
                                    UIUtils.CheckError(result.GetValue<int>("ReturnCode", 0) < 0, "保存模板时出现错误，请稍后重试。");
                                    NdxId = result.GetValue<int>("id", 0);
                                    this.Service.SaveDataDetail(lMode, VchType, NdxId, ilist,
                                        delegate(int result1)
                                        {
                                            UIUtils.CheckError(result1 < 0, "保存模板时出现错误，请稍后重试。");
                                            MessageBox.Show("模板保存成功。");
                                            Code = NdxId;
                                            if (NdxId > 0)
                                                Form.saveAs.IsEnabled = true;
                                            if (OnUpdateListAfterAdd != null)
                                                OnUpdateListAfterAdd();
                                            // Clearing the flag and refreshing the snapshots
                                            // before Form.Close means a second pass through
                                            // DoClosing finds nothing changed.
                                            ExitWithAsk = false;
                                            FOldUserCode = Form.userCode.Text;
                                            FOldName = Form.fullName.Text;
                                            FOldComment = Form.comment.Text;
                                            Form.Close();
                                        });
                                });
                        }
                    }
                    else if (ok == 1)
                    {
                        // Discarding resets the change tracking, so the Close below is not
                        // cancelled by this handler again.
                        ExitWithAsk = false;
                        FOldUserCode = Form.userCode.Text;
                        FOldName = Form.fullName.Text;
                        FOldComment = Form.comment.Text;
                        Form.Close();
                    }
                });
                // The callback receives the index of the pressed button in bt's order: 0, 1 or 2.
                MessageBox.Ask(msg, bt, headLightaskHandler);
            }
        }
    }
}
