/*
 * Builds a query-condition dialog at run time from the ConditionSet list held in the static
 * QueryParams, then turns what the user entered into page parameters. Initialize calls IniData,
 * which finds the begin and end date conditions, adds a shared date-range panel when both exist,
 * and then calls SetControls once per visible condition to append a matching editor to
 * Form.vControlParent. Selector editors get their display names through LoadBasicType, which
 * queries the service proxy and writes results back into the ConditionSet and the form's
 * DataController. When OK is pressed, DobtnOKClick walks the same panel and pairs each editor with
 * its ConditionSet by DataField. It fills PageParams with values, a readable summary string and a
 * QueryFields list, optionally stores dates in SysDef, and closes the form. ConditionSets are
 * changed in place throughout, so their typeid, text and useSaveDate differ after the dialog has
 * been built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Carpa;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonServer;
using CommonServer.CommonBox.Proxy;
using ClientCommonLibrary.Common;


namespace CommonClient.CommonBox
{
    /// <summary>
    /// 基础查询界面自动产生
    /// </summary>
    public class BaseQueryFormAction : PageAction<BaseQueryFormForm, BaseQueryFormServiceProxy>
    {
        /// <summary>
        /// Width given to each single editor and to the period dropdown; the two date editors
        /// inside the range panel are set to their own narrower width instead.
        /// </summary>
        protected const Int32 defaultControlWidth = 239;  // 默认构件宽度
        /// <summary>
        /// Static, so every instance and every subclass shares one Condition. The constructor that
        /// takes a Condition replaces it, and the other constructors leave whatever was assigned
        /// last. It starts as an empty Condition, not null.
        /// </summary>
        protected static Condition QueryParams = new Condition();
        #region 日期条件集合
        /// <summary>
        /// Set by IniData to the last condition whose queryType is BeginDateQuery; AddDateRages
        /// reads it, so it has to be assigned before that call.
        /// </summary>
        protected ConditionSet beginDateSet = null;
        /// <summary>
        /// Set by IniData to the last condition whose queryType is EndDateQuery; AddDateRages reads
        /// it together with beginDateSet.
        /// </summary>
        protected ConditionSet endDateSet = null;
        /// <summary>
        /// True only when both a begin and an end date condition exist. In that case both dates are
        /// placed in the shared range panel, and SetControls skips their ordinary date editors so
        /// they are not shown twice.
        /// </summary>
        protected bool needDateSpace = false;
        #endregion
        /// <summary>
        /// 基础查询界面自动产生构造函数。
        /// </summary>
        /// <param name="queryParam">查询参数集。</param>
        public BaseQueryFormAction(Condition queryParam)
        {
            // Assigns the shared static field, so the new parameters are also seen by any other
            // live instance of this class.
            QueryParams = queryParam;
        }
        /// <summary>
        /// 执行初始化代码。
        /// </summary>
        public BaseQueryFormAction(BaseQueryFormForm form) : base(form)
        {
        }

        /// <summary>
        /// 超类调用不带参数构造方法
        /// </summary>
        public BaseQueryFormAction()
            : base()
        {
        }

        /// <summary>
        /// 自动产生占位符
        /// </summary>
        protected override BaseQueryFormForm CreateForm()
        {
            // Loads the fixed layout from the gaml resource. The condition editors are added to
            // its vControlParent panel later, by IniData.
            return GamlReader.LoadForm<BaseQueryFormForm>("CommonBox/BaseQueryForm.gaml");
        }

        public override void Initialize()
        {
            // The base runs first, and IniData then reads Form and Service.
            base.Initialize();
            IniData();
        }

        /// <summary>
        /// 初始化界面数据。
        /// </summary>
        public void IniData()
        {
            (Form.TitlePanel as PanelBase).IsVisible = false;
            // Passes a limit of 20 and a "..." suffix to CommonFunc.SubString when setting the
            // window title from pageCaption.
            Form.Title = CommonFunc.SubString(QueryParams.pageCaption, 20, "...");
            // The visibility of this checkbox also decides whether AddDateRages and SetControls
            // pre-check it, because both test IsVisible before setting IsChecked.
            Form.chkSaveDate.IsVisible = QueryParams.canSaveDate; // 选择保存查询日期。

            // Every generated control goes into this vertical panel. dropdownEdit_Change and
            // DobtnOKClick later search its Items, including the HPanel named "DateSpacePanel", so
            // building and reading depend on the same panel and that name.
            VPanel parentPanel = Form.vControlParent;
            bool hasBeginDate = false;
            bool hasEndDate = false;
            // This first pass only looks for date conditions, and a later match overwrites an
            // earlier one. Example: conditions [BeginDateQuery, text, EndDateQuery] give
            // beginDateSet = item 0, endDateSet = item 2 and needDateSpace = true.
            for (int i = 0; i < QueryParams.conditionSetType.Count; i++)
            {
                if (QueryParams.conditionSetType[i].queryType == LabelQueryType.BeginDateQuery)
                {
                    beginDateSet = QueryParams.conditionSetType[i];
                    hasBeginDate = true;
                }
                if (QueryParams.conditionSetType[i].queryType == LabelQueryType.EndDateQuery)
                {
                    endDateSet = QueryParams.conditionSetType[i];
                    hasEndDate = true;
                }
            }
            needDateSpace = (hasBeginDate && hasEndDate);
            // The range controls are added before any other condition, so they sit at the top of
            // the panel wherever the date conditions appear in the list.
            if (needDateSpace) 
                AddDateRages(parentPanel);

            // The second pass adds editors in list order, and that order is also the order in
            // which DobtnOKClick later reads them and builds the summary string.
            for (int i = 0; i < QueryParams.conditionSetType.Count; i++)
            {
                // A condition of one of the four Custom types is skipped when the matching
                // ClientSettings flag is off. No editor is created for it, so DobtnOKClick writes
                // no PageParams entry or QueryFields item for it.
                if (!ClientSettings.Custom1Visible && QueryParams.conditionSetType[i].baseType == BasicType.Custom1Type)
                    continue;
                if (!ClientSettings.Custom2Visible && QueryParams.conditionSetType[i].baseType == BasicType.Custom2Type)
                    continue;
                if (!ClientSettings.Custom3Visible && QueryParams.conditionSetType[i].baseType == BasicType.Custom3Type)
                    continue;
                if (!ClientSettings.Custom4Visible && QueryParams.conditionSetType[i].baseType == BasicType.Custom4Type)
                    continue;

                // SetControls may itself return without adding anything, for date conditions that
                // are already shown in the range panel.
                SetControls(parentPanel, QueryParams.conditionSetType[i]);
            }
            // These are called only after every control is already in the panel.
            Form.ResetControls();
            parentPanel.Render();
        }

        #region 日期区间
        /// <summary>
        /// Adds three items in order: the period dropdown, an HPanel named "DateSpacePanel" holding
        /// a begin and an end CMDateEdit, and a spacer of height 2. It reads beginDateSet and
        /// endDateSet without null checks, and IniData calls it only when both are set.
        /// </summary>
        private void AddDateRages(VPanel parentPanel)
        {
            parentPanel.Items.Add(GetDateSpaceEdit());                           // 日期区间
            var dateSpacePanel = new HPanel();
            dateSpacePanel.Name = "DateSpacePanel";
            //开始日期
            var beginDate = new CMDateEdit();
            beginDate.ShowLabel = true;
            // Tag carries the condition's selectOptions list for the editor.
            beginDate.Tag = beginDateSet.selectOptions;
            beginDate.LabelAlignLength = beginDateSet.labelAlignLength;
            // DataField is the paramName text. dropdownEdit_Change compares it with JxcBeginDate
            // and JxcEndDate, and DobtnOKClick uses it to find the matching ConditionSet.
            beginDate.DataField = beginDateSet.paramName.ToString();
            // Bounds are applied only when given. Convert.ToDateTime throws if a given string is
            // not a date.
            if (!string.IsNullOrEmpty(beginDateSet.minDate))
                beginDate.MinValue = Convert.ToDateTime(beginDateSet.minDate);
            if (!string.IsNullOrEmpty(beginDateSet.maxDate))
                beginDate.MaxValue = Convert.ToDateTime(beginDateSet.maxDate);
            // The starting text is the condition's own text or, when that is empty, a default
            // chosen by dateType. It is then clamped: a value before minDate becomes the minDate
            // string itself, and one after maxDate becomes maxDate. Unlike single date editors in
            // SetControls, no saved SysDef date is applied on this path.
            string beginValue = string.IsNullOrEmpty(beginDateSet.text) ? GetDefaultDate(beginDateSet.dateType) : beginDateSet.text;
            beginValue = CheckMinDate(beginDateSet.minDate, beginValue);
            beginValue = CheckMaxDate(beginDateSet.maxDate, beginValue);
            beginDate.Text = beginValue;
            // DefaultValue keeps the clamped starting text, so DoDateEditLostFocus can put it back
            // when the user clears the field or types something that is not a date.
            beginDate.DefaultValue = beginDate.Text;
            beginDate.LostFocus += new EventHandler(DoDateEditLostFocus);
            beginDate.Width = 102.48;
            beginDate.IsTabStop = false;
            dateSpacePanel.Items.Add(beginDate);

            //结束日期
            var endDate = new CMDateEdit();
            endDate.ShowLabel = true;
            // Only the end editor gets a label text; the begin editor keeps whatever label the
            // control starts with.
            endDate.Label = "至 ";
            endDate.Tag = endDateSet.selectOptions;
            endDate.LabelAlignLength = endDateSet.labelAlignLength;
            endDate.DataField = endDateSet.paramName.ToString();
            if (!string.IsNullOrEmpty(endDateSet.minDate))
                endDate.MinValue = Convert.ToDateTime(endDateSet.minDate);
            if (!string.IsNullOrEmpty(endDateSet.maxDate))
                endDate.MaxValue = Convert.ToDateTime(endDateSet.maxDate);
            // The end date follows the same order as the begin date: own text or dateType default,
            // then the min clamp, then the max clamp.
            string endValue = string.IsNullOrEmpty(endDateSet.text) ? GetDefaultDate(endDateSet.dateType) : endDateSet.text;
            endValue = CheckMinDate(endDateSet.minDate, endValue);
            endValue = CheckMaxDate(endDateSet.maxDate, endValue);
            endDate.Text = endValue;
            endDate.DefaultValue = endDate.Text;
            endDate.LostFocus += new EventHandler(DoDateEditLostFocus);
            endDate.Width = 102.48;
            endDate.IsTabStop = false;

            dateSpacePanel.Items.Add(endDate);
            // The range panel goes in after the dropdown, so the dropdown sits directly above the
            // two date editors.
            parentPanel.Items.Add(dateSpacePanel);
            var vSpace = new VSpacer();
            vSpace.Height = 2;
            parentPanel.Items.Add(vSpace);
            // Reads the useSaveDate flags as they stand on the two conditions, because this path
            // does not call GetQuerySavedDate, which is what sets them for single date editors.
            if (Form.chkSaveDate.IsVisible && (beginDateSet.useSaveDate || endDateSet.useSaveDate)) //默认选中保存查询日期
                Form.chkSaveDate.IsChecked = true;
        }
        #endregion
        #region 引入基础档案等
        /// <summary>
        /// Dispatches on baseType to a loader that sets the selector's TypeName and fills its
        /// display text; any type not listed goes to LoadBasicOther. Both methods are virtual, so a
        /// subclass can change the mapping. SetControls calls it for each shown selector, and
        /// GetQueryFields calls it with a SelectorEdit that is never added to the form.
        /// </summary>
        protected virtual void LoadBasicType(SelectorEdit seEdit, ConditionSet condSet)
        {
            switch (condSet.baseType)
            {
                case BasicType.ATtype:
                    LoadAtype(seEdit, condSet);
                    break;
                case BasicType.BCtype:
                    LoadBCtype(seEdit, condSet);
                    break;
                case BasicType.BStype:
                    LoadBStype(seEdit, condSet);
                    break;
                case BasicType.BTtype:
                    LoadBtype(seEdit, condSet);
                    break;
                case BasicType.BWtype:
                    LoadWBtype(seEdit, condSet);
                    break;
                case BasicType.EMtype:
                    LoadEtype(seEdit, condSet);
                    break;
                case BasicType.Ktype:
                    LoadKtype(seEdit, condSet);
                    break;
                case BasicType.Ptype:
                    LoadPtype(seEdit, condSet);
                    break;
                case BasicType.Dtype:
                    LoadDtype(seEdit, condSet);
                    break;
                case BasicType.GZtype:
                    LoadGZtype(seEdit, condSet);
                    break;
                case BasicType.GXtype:
                    LoadGXtype(seEdit, condSet);
                    break;
                case BasicType.Position:
                    LoadPosition(seEdit, condSet);
                    break;
                case BasicType.Position2:
                    LoadPosition2(seEdit, condSet);
                    break;
                case BasicType.TItype:
                    LoadTiType(seEdit, condSet);
                    break;
                default:
                    LoadBasicOther(seEdit, condSet);
                    break;
            }
        }
        /// <summary>
        /// 引入存货分类
        /// </summary>
        private void LoadTiType(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Pattern shared by most loaders: the lookup runs unless the editor is required and
            // typeid is empty. The service result supplies fullname and typeid, which replace
            // condSet.typeid and the editor value. If the condition is required and the resolved
            // id is "00000", id, value and text are cleared so the user has to choose one. The
            // resulting text is then stored in condSet.text and sent to the DataController.
            string code = "";
            seEdit.TypeName = "titype";
            // In SetControls Required was copied from condSet.required beforehand. In
            // GetQueryFields the SelectorEdit is new and Required is never set on it, so this
            // check uses that editor's unset value.
            if (!seEdit.Required || condSet.typeid != "")
            {
                // typeid may be empty here when the editor is not required; whatever typeid the
                // service returns becomes the condition's id.
                IHashObject typeInfo = Service.GetTitypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                // This is checked after the lookup, so it also covers the case where the service
                // itself returns "00000" for the id that was sent.
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            // Writing the name back to condSet.text lets GetQueryFields, and any later build from
            // the same shared Condition, read the resolved name.
            condSet.text = code;
            // DisplayField is paramName written twice (set in SetControls), so the name text goes
            // to a data field separate from the id held in DataField.
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }
        //引入职位类别
        private void LoadPosition(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetPositionName and
            // TypeName "Position".
            string code = "";
            seEdit.TypeName = "Position";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetPositionName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }
        //引入职位
        private void LoadPosition2(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same body as LoadPosition, including TypeName "Position" and GetPositionName; only
            // the BasicType that leads here is different.
            string code = "";
            seEdit.TypeName = "Position";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetPositionName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入工序类别
        /// </summary>
        private void LoadGXtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetGXtypeName and
            // TypeName "gxtype".
            string code = "";
            seEdit.TypeName = "gxtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetGXtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        //引入工种类别
        private void LoadGZtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetGZtypeName and
            // TypeName "gztype".
            string code = "";
            seEdit.TypeName = "gztype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetGZtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }
        protected virtual void LoadBasicOther(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Second dispatch for the types LoadBasicType does not list. The three Userdefined
            // members share one loader, and so do the four frBillsType members. GridPrice,
            // AcceptId, OWorkLoginName, OGzType and any type not listed leave the editor and the
            // condition untouched, so condSet.text keeps its incoming value.
            switch (condSet.baseType)
            {
                case BasicType.VchtypeType:
                    LoadVchType(seEdit, condSet);
                    break;
                case BasicType.QType:
                    LoadBrand(seEdit, condSet);
                    break;
                case BasicType.Custom1Type:
                    LoadCustom1(seEdit, condSet);
                    break;
                case BasicType.Custom2Type:
                    LoadCustom2(seEdit, condSet);
                    break;
                case BasicType.Custom3Type:
                    LoadCustom3(seEdit, condSet);
                    break;
                case BasicType.Custom4Type:
                    LoadCustom4(seEdit, condSet);
                    break;
                case BasicType.Userdefined1:
                case BasicType.Userdefined2:
                case BasicType.Userdefined3:
                    LoadUserDefined(seEdit, condSet);
                    break;
                case BasicType.WBtype:
                    LoadWtype(seEdit, condSet);
                    break;
                case BasicType.frPeriod:
                    LoadMtype(seEdit, condSet);
                    break;
                case BasicType.frFeeType:
                    LoadOtype(seEdit, condSet);
                    break;
                case BasicType.frOpType:
                    LoadOPtype(seEdit, condSet);
                    break;
                case BasicType.frBillsType1:
                case BasicType.frBillsType2:
                case BasicType.frBillsType3:
                case BasicType.frBillsType4:
                    LoadBillNumber1(seEdit, condSet);
                    break;
                case BasicType.GridPrice:
                    break;
                case BasicType.AcceptId:
                    break;
                case BasicType.OWorkLoginName:
                    break;
                case BasicType.OGzType:
                    break;
            }
        }

        private void LoadOPtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Does no lookup. The editor accepts typed input, its display text is the condition's
            // stored text as given, and condSet.typeid and text are not changed.
            string code = "";
            seEdit.TypeName = "optype";
            seEdit.AllowHandInput = true;
            code = condSet.text;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入费用科目
        /// </summary>
        private void LoadOtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Keyed by the rec value instead of typeid. rec is converted to text for GetFeeName,
            // and the returned typeid is stored back into rec as an int. The editor Value is not
            // set from the lookup; SetControls already put rec in the editor's Tag, and
            // DobtnOKClick later sends that Tag as OTypeRec.
            string code = "";
            seEdit.TypeName = "otype";
            if (!seEdit.Required || condSet.rec.ToString() != "")
            {
                IHashObject otype = Service.GetFeeName(condSet.rec.ToString());
                code = otype.GetValue<string>("fullname");
                condSet.rec = otype.GetValue<int>("typeid");
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    // Clearing here also resets rec and the editor Tag to 0, so OTypeRec is 0 in
                    // DobtnOKClick whether it reads the Tag or falls back to 0 for empty text.
                    condSet.rec = 0;
                    seEdit.Value = "";
                    seEdit.Tag = 0;
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入期间
        /// </summary>
        private void LoadMtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetMTypeName and TypeName
            // "mtype".
            string code = "";
            seEdit.TypeName = "mtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetMTypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入单据类型--自适应单据类型
        /// </summary>
        private void LoadBillNumber1(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Free-text bill-type field with trimming turned off. It shows condSet.text unchanged
            // and makes no service call.
            string code = "";
            seEdit.TypeName = "BillNumber1";
            seEdit.AllowHandInput = true;
            seEdit.IsTrimmingText = false;
            code = condSet.text;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入重量单位选择器
        /// </summary>
        private void LoadWtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            string code = "";

            // Same lookup-and-clear pattern as LoadTiType, using Service.GetWTypeName and TypeName
            // "wtype".
            seEdit.TypeName = "wtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetWTypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        private void LoadUserDefined(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Userdefined1, 2 and 3 all get TypeName "ud1type". Input is typed by hand, kept
            // untrimmed and shown from condSet.text, with no lookup.
            string code = "";
            seEdit.TypeName = "ud1type";
            seEdit.AllowHandInput = true;
            seEdit.IsTrimmingText = false;
            code = condSet.text;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入自定义项1选择器
        /// </summary>
        private void LoadCustom1(SelectorEdit seEdit, ConditionSet condSet)
        {
            // An allowEmpty check comes before the usual lookup. When empty ids are allowed and
            // typeid is null or empty, the field stays blank and no service call is made; a null
            // typeid is turned into "". Otherwise the usual lookup-and-clear pattern runs with
            // GetCustom1Name.
            string code = "";
            seEdit.TypeName = "ct1type"; //对应客户端快速查询SearchDescriptor.Tags里的值；
            if (condSet.allowEmpty && string.IsNullOrEmpty(condSet.typeid))
            {
                condSet.typeid = "";
                seEdit.Value = "";
                code = "";
            }
            else if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetCustom1Name(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;

            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入自定义项2选择器
        /// </summary>
        private void LoadCustom2(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same as LoadCustom1, including the allowEmpty short cut, but with GetCustom2Name and
            // TypeName "ct2type".
            string code = "";
            seEdit.TypeName = "ct2type";  //对应客户端快速查询SearchDescriptor.Tags里的值；
            if (condSet.allowEmpty && string.IsNullOrEmpty(condSet.typeid))
            {
                condSet.typeid = "";
                seEdit.Value = "";
                code = "";
            }
            else if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetCustom2Name(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;

            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入自定义项3选择器
        /// </summary>
        private void LoadCustom3(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Hand-entered field: the condition's typeid is both the editor value and the display
            // text, with no lookup, so whatever id the condition holds is shown exactly as stored;
            // condSet.text is not updated.
            string code = "";
            seEdit.TypeName = "ct3type";  //对应客户端快速查询SearchDescriptor.Tags里的值；
            seEdit.AllowHandInput = true;
            seEdit.Value = condSet.typeid;
            code = condSet.typeid; //条码
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入自定义项4选择器
        /// </summary>
        private void LoadCustom4(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same as LoadCustom3, with TypeName "ct4type".
            string code = "";
            seEdit.TypeName = "ct4type";  //对应客户端快速查询SearchDescriptor.Tags里的值；
            seEdit.AllowHandInput = true;
            seEdit.Value = condSet.typeid;
            code = condSet.typeid; //条码
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        private void LoadBrand(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetQTypeName and TypeName
            // "brandtype".
            string code = "";
            seEdit.TypeName = "brandtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetQTypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入币种
        /// </summary>
        private void LoadDtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetDtypeName and TypeName
            // "dtype".
            string code = "";
            seEdit.TypeName = "dtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetDtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入单据类型
        /// </summary>
        private void LoadVchType(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetVchTypeName and
            // TypeName "vchtype".
            string code = "";
            seEdit.TypeName = "vchtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetVchTypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        private void LoadPtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, except that the "00000" id is also
            // cleared when selPageParams has IsRequired true, not only when condSet.required is
            // set.
            string code = "";
            seEdit.TypeName = "ptype";

            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetPtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                // selPageParams is read before condSet.required, so whenever the lookup branch
                // runs it has to be non-null on the condition. SetControls' fallback to the
                // editor's own params does not assign it back to condSet.
                if ((condSet.selPageParams.GetValue<bool>("IsRequired") || condSet.required) && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入仓库
        /// </summary>
        private void LoadKtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetKtypeName and TypeName
            // "ktype".
            string code = "";
            seEdit.TypeName = "ktype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetKtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入业务员
        /// </summary>
        private void LoadEtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same lookup-and-clear pattern as LoadTiType, using Service.GetEtypeName and TypeName
            // "etype".
            string code = "";
            seEdit.TypeName = "etype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetEtypeName(condSet.typeid);
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入往来单位
        /// </summary>
        private void LoadWBtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // The four btype loaders (BW, B, BS, BC) all call Service.GetBtypeName and differ only
            // in TypeName and the second argument passed to the service.
            string code = "";
            seEdit.TypeName = "bwtype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetBtypeName(condSet.typeid, "BW");
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入往来单位
        /// </summary>
        private void LoadBtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same as LoadWBtype, with TypeName "btype" and second argument "B".
            string code = "";
            seEdit.TypeName = "btype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetBtypeName(condSet.typeid, "B");
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入供应商
        /// </summary>
        private void LoadBStype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same as LoadWBtype, with TypeName "bstype" and second argument "BS".
            string code = "";
            seEdit.TypeName = "bstype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetBtypeName(condSet.typeid, "BS");
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 引入客户
        /// </summary>
        private void LoadBCtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // Same as LoadWBtype, with TypeName "bctype" and second argument "BC", plus the extra
            // IsRequired clearing rule.
            string code = "";
            seEdit.TypeName = "bctype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetBtypeName(condSet.typeid, "BC");
                code = typeInfo.GetValue<string>("fullname");
                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = condSet.typeid;
                // condSet.required is tested first here, so selPageParams is read only when
                // required is false and the id is then checked.
                if ((condSet.required || condSet.selPageParams.GetValue<bool>("IsRequired")) && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        private void LoadAtype(SelectorEdit seEdit, ConditionSet condSet)
        {
            // When selPageParams has IsBank, an empty or "00000" id shows the text "全部" instead of
            // the name that was looked up. The check uses the id as it was passed in, before the
            // service result replaces it. Example: IsBank true, typeid "00000", required false
            // gives text "全部" and the id returned by the service. If required is true and the
            // returned id is "00000", the text is cleared after all.
            string code = "";
            seEdit.TypeName = "atype";
            if (!seEdit.Required || condSet.typeid != "")
            {
                IHashObject typeInfo = Service.GetAtypeName(condSet.typeid);
                if (condSet.selPageParams.GetValue<bool>("IsBank"))
                {
                    if (condSet.typeid == "" || condSet.typeid == "00000")
                        code = "全部";
                    else
                        code = typeInfo.GetValue<string>("fullname");
                }
                else
                    code = typeInfo.GetValue<string>("fullname");

                condSet.typeid = typeInfo.GetValue<string>("typeid");
                seEdit.Value = typeInfo.GetValue<string>("typeid");
                if (condSet.required && condSet.typeid.Equals("00000"))
                {
                    condSet.typeid = "";
                    seEdit.Value = "";
                    code = "";
                }
            }
            condSet.text = code;
            Form.DataController.SetValue(seEdit.DisplayField, code);
        }

        /// <summary>
        /// 获取缺省日期类型的值。（DateType 为缺省日期类型，暂时写在Action,可以考虑从数据库取）
        /// </summary>
        private string GetDefaultDate(DefaultDateType dateType)
        {
            // Maps dateType to a date string. Most cases call ToString on the Value of a date
            // editor on the form; Sys and any type not listed use
            // GlobalStaticParams.CurrLogOnDate. The result is parsed again later by CheckMinDate
            // and CheckMaxDate.
            switch (dateType)
            {
                case DefaultDateType.FiscalStart:
                    return Form.JxcBeginDate.Value.ToString();
                case DefaultDateType.FiscalEnd:
                    return Form.JxcEndDate.Value.ToString();
                case DefaultDateType.BeginDate:
                    return Form.BeginDate.Value.ToString();
                case DefaultDateType.EndDate:
                    return Form.EndDate.Value.ToString();
                case DefaultDateType.Sys:
                    return GlobalStaticParams.CurrLogOnDate;
                case DefaultDateType.YearBeginDate:
                    return Form.YearBeginDate.Value.ToString();
                case DefaultDateType.YearEndDate:
                    return Form.YearEndDate.Value.ToString();
                default:
                    return GlobalStaticParams.CurrLogOnDate;
            }
        }

        /// <summary>
        /// Returns maxDate itself when value parses later than it, otherwise value unchanged. An
        /// empty bound or an empty value passes through untouched. Once both are non-empty,
        /// DateTime.Parse throws on text that is not a date.
        /// </summary>
        private string CheckMaxDate(string maxDate, string value)
        {
            if (string.IsNullOrEmpty(maxDate))
                return value;
            if (string.IsNullOrEmpty(value))
                return value;
            if (DateTime.Parse(value) > DateTime.Parse(maxDate))
                return maxDate;
            return value;
        }

        /// <summary>
        /// Lower-bound counterpart of CheckMaxDate. Callers apply the min check first and the max
        /// check second, so if minDate were after maxDate an early value would end up as maxDate.
        /// </summary>
        private string CheckMinDate(string minDate, string value)
        {
            if (string.IsNullOrEmpty(minDate))
                return value;
            if (string.IsNullOrEmpty(value))
                return value;
            if (DateTime.Parse(value) < DateTime.Parse(minDate))
                return minDate;
            return value;
        }

        #region 构造日期区间下拉菜单
        private DropDownEdit GetDateSpaceEdit()
        {
            // Builds the period dropdown with seven fixed items in list-only style. The Value
            // strings are the keys dropdownEdit_Change switches on, so renaming one means changing
            // both places.
            DropDownEdit dropdownEdit = new DropDownEdit();

            //创建日期区间
            dropdownEdit.Label = "日期区间";
            dropdownEdit.Width = defaultControlWidth;
            dropdownEdit.DropDownStyle = DropDownStyle.DropDownList;
            dropdownEdit.Items.Clear();
            ListItem lstItem = new ListItem();
            lstItem.Text = "本周";
            lstItem.Value = "week";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "上周";
            lstItem.Value = "lastweek";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "本月";
            lstItem.Value = "month";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "上月";
            lstItem.Value = "lastmonth";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "本季";
            lstItem.Value = "querter";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "上季";
            lstItem.Value = "lastquerter";
            dropdownEdit.Items.Add(lstItem);

            lstItem = new ListItem();
            lstItem.Text = "本年";
            lstItem.Value = "year";
            dropdownEdit.Items.Add(lstItem);

            // Index 2 is the third item, "month". It is set before the Change handler is attached,
            // so this first selection does not run dropdownEdit_Change, and the date editors keep
            // the starting values AddDateRages gave them.
            dropdownEdit.SelectedIndex = 2; //默认选中本月
            dropdownEdit.Change += new EventHandler(dropdownEdit_Change);
            return dropdownEdit;
        }

        /// <summary>
        /// Takes begin and end strings from DateCommon for the chosen key, finds the
        /// "DateSpacePanel" HPanel and writes them into its DateEdit children, clamped to each
        /// editor's MinValue and MaxValue. Editors are matched only by DataField against
        /// JxcBeginDate and JxcEndDate, so a range built from other param names is left alone. An
        /// unknown key leaves both strings empty, and then nothing changes.
        /// </summary>
        private void dropdownEdit_Change(object sender, EventArgs e)
        {
            DateEdit dateEdit;
            string beginValue = "";
            string endValue = "";
            // The Value here is the ListItem Value assigned in GetDateSpaceEdit.
            switch ((sender as DropDownEdit).Value.ToString())
            {
                case "week":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.Monday;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.Sunday;
                    break;
                case "lastweek":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastMonday;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastSunday;
                    break;
                case "month":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.MonthFirstDay;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.MonthEndDay;
                    break;
                case "lastmonth":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastMonthFirstDay;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastMonthEndDay;
                    break;
                case "querter":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.QuarterBeginDay;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.QuarterEndDay;
                    break;
                case "lastquerter":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastQuarterBeginDay;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.LastQuarterEndDay;
                    break;
                case "year":
                    beginValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.YearBeginDay;
                    endValue = Grasp.IndustryTrade.Controls.CMControls.DateCommon.YearEndDay;
                    break;
            }
            if (!string.IsNullOrEmpty(beginValue) && !string.IsNullOrEmpty(endValue))
            {
                for (int i = 0; i < Form.vControlParent.Items.Count; i++)
                {
                    if (Form.vControlParent.Items[i] is HPanel && (Form.vControlParent.Items[i] as HPanel).Name.Equals("DateSpacePanel"))
                    {
                        for (int j = 0; j < (Form.vControlParent.Items[i] as HPanel).Items.Count; j++)
                        {
                            if ((Form.vControlParent.Items[i] as HPanel).Items[j] is DateEdit)
                            {
                                dateEdit = (Form.vControlParent.Items[i] as HPanel).Items[j] as DateEdit;
                                if (dateEdit.DataField == ParamsName.JxcBeginDate.ToString())
                                {
                                    var tmpDate = AppUtils.ToDateTime(beginValue);
                                    // A clamped value is written as yyyy-MM-dd from the bound,
                                    // while an in-range value keeps the string DateCommon
                                    // returned.
                                    if (tmpDate < dateEdit.MinValue)
                                        dateEdit.Text = AppUtils.ToDateTime(dateEdit.MinValue).ToString("yyyy-MM-dd");
                                    else if (tmpDate > dateEdit.MaxValue)
                                        dateEdit.Text = AppUtils.ToDateTime(dateEdit.MaxValue).ToString("yyyy-MM-dd");
                                    else
                                        dateEdit.Text = beginValue;
                                }
                                else if (dateEdit.DataField == ParamsName.JxcEndDate.ToString())
                                {
                                    var tmpDate = AppUtils.ToDateTime(endValue);
                                    if (tmpDate < dateEdit.MinValue)
                                        dateEdit.Text = AppUtils.ToDateTime(dateEdit.MinValue).ToString("yyyy-MM-dd");
                                    else if (tmpDate > dateEdit.MaxValue)
                                        dateEdit.Text = AppUtils.ToDateTime(dateEdit.MaxValue).ToString("yyyy-MM-dd");
                                    else
                                        dateEdit.Text = endValue;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion 日期区间

        #endregion

        #region SetControls
        private void SetControls(VPanel parentPanel, ConditionSet condSet)
        {
            // Creates one editor per condition according to baseType and appends it to the panel.
            // Every editor gets DataField = paramName text, which DobtnOKClick uses to pair it
            // back with its ConditionSet. A baseType that is not listed gets a CMXWSelectorEdit,
            // whose display text is filled by LoadBasicType.
            switch (condSet.baseType)
            {
                case BasicType.Lable:
                    Label lblControl = new Label();
                    lblControl.Label = condSet.caption;
                    lblControl.DataField = condSet.paramName.ToString();
                    lblControl.Text = condSet.text;
                    lblControl.LabelAlignLength = condSet.labelAlignLength;
                    parentPanel.Items.Add(lblControl);
                    break;
                case BasicType.DataType:
                    // Dates already shown in the range panel are skipped. When only one of begin
                    // or end exists, needDateSpace is false and that date gets an ordinary editor
                    // here.
                    if (needDateSpace && (condSet.queryType == LabelQueryType.BeginDateQuery || condSet.queryType == LabelQueryType.EndDateQuery))
                        return;
                    CMDateEdit dateEdit = new CMDateEdit();
                    dateEdit.Width = defaultControlWidth;
                    dateEdit.Label = condSet.caption;
                    dateEdit.Tag = condSet.selectOptions;
                    // The editor's value is kept as a string, which matches the string dates fed
                    // to it from the condition, the SysDef saved values and GetDefaultDate.
                    dateEdit.ValueType = Galbenia.Windows.Controls.ValueType.String;
                    dateEdit.DataField = condSet.paramName.ToString();
                    dateEdit.IsReadOnly = condSet.readOnly;
                    dateEdit.IsEnabled = condSet.enabled;
                   
                    if (!string.IsNullOrEmpty(condSet.minDate))
                        dateEdit.MinValue = Convert.ToDateTime(condSet.minDate);
                    if (!string.IsNullOrEmpty(condSet.maxDate))
                        dateEdit.MaxValue = Convert.ToDateTime(condSet.maxDate);
                    // The starting text is chosen in this order: condition text if non-empty;
                    // otherwise empty text when allowEmpty is set; otherwise the dateType default.
                    // A saved SysDef date for this paramName then replaces it, and last of all the
                    // min and max clamp is applied.
                    string dateValue = !string.IsNullOrEmpty(condSet.text) || condSet.allowEmpty ?
                         condSet.text : GetDefaultDate(condSet.dateType);
                    // GetQuerySavedDate also sets condSet.useSaveDate, which the checkbox step
                    // below reads, so this call has to come before that step.
                    dateValue = GetQuerySavedDate(condSet, dateValue);
                    dateValue = CheckMinDate(condSet.minDate, dateValue);
                    dateValue = CheckMaxDate(condSet.maxDate, dateValue);
                    dateEdit.Text = dateValue;
                    // An allowEmpty editor gets no DefaultValue. DoDateEditLostFocus returns early
                    // for it anyway, because CanBlackText is set from the same flag.
                    if (!condSet.allowEmpty)
                        dateEdit.DefaultValue = dateEdit.Text;
                    dateEdit.LostFocus += new EventHandler(DoDateEditLostFocus);
                    dateEdit.CanBlackText = condSet.allowEmpty; //允许为空值，如果现在不允许输入空值 
                    parentPanel.Items.Add(dateEdit);
                    // For single date editors, useSaveDate is true here only if GetQuerySavedDate
                    // found a saved value or the paramName is not one it handles and the flag was
                    // already set.
                    if (Form.chkSaveDate.IsVisible && condSet.useSaveDate) //默认选中保存查询日期
                        Form.chkSaveDate.IsChecked = true;
                    break;
                case BasicType.QueryTextType:
                    TextEdit txtEdit = new TextEdit();
                    txtEdit.Width = defaultControlWidth;
                    txtEdit.Label = condSet.caption;
                    txtEdit.Tag = condSet.selectOptions;
                    txtEdit.LabelAlignLength = condSet.labelAlignLength;
                    txtEdit.DataField = condSet.paramName.ToString();
                    txtEdit.Text = condSet.text;
                    txtEdit.IsReadOnly = condSet.readOnly;
                    txtEdit.IsEnabled = condSet.enabled;
                    txtEdit.IsTrimmingText = condSet.isTrimmingText;
                    parentPanel.Items.Add(txtEdit);
                    break;
                case BasicType.QueryNumType:
                    // A drop-down list of value/text pairs taken from dropListData; the selected
                    // item's value becomes the editor Value that DobtnOKClick reads.
                    DropDownEdit numEdit = new DropDownEdit();
                    numEdit.Width = defaultControlWidth;
                    numEdit.Label = condSet.caption;
                    numEdit.Tag = condSet.selectOptions;
                    numEdit.LabelAlignLength = condSet.labelAlignLength;
                    numEdit.DataField = condSet.paramName.ToString();
                    numEdit.DropDownStyle = DropDownStyle.DropDownList;
                    numEdit.DataValueField = "value";
                    numEdit.DataTextField = "text";
                    numEdit.IsReadOnly = condSet.readOnly;
                    numEdit.IsEnabled = condSet.enabled;
                    // DealBillsInUse may replace dropListData first, and IniComBox then builds the
                    // items from it, so this call order matters.
                    DealBillsInUse(condSet, numEdit);
                    IniComBox(condSet, numEdit);
                    parentPanel.Items.Add(numEdit);
                    break;
                case BasicType.QueryBool:
                    // The caption is used as the checkbox's own text rather than as a side label.
                    CheckBox queryBool = new CheckBox();
                    queryBool.Text = condSet.caption;
                    queryBool.IsChecked = condSet.isChecked;
                    queryBool.DataField = condSet.paramName.ToString();
                    queryBool.IsEnabled = condSet.enabled;
                    parentPanel.Items.Add(queryBool);
                    break;
                case BasicType.QueryRadioButtonType:
                    RadioButtonList queryRadio = new RadioButtonList();
                    queryRadio.Width = defaultControlWidth;
                    queryRadio.Tag = condSet.selectOptions;
                    queryRadio.DataField = condSet.paramName.ToString();
                    queryRadio.DataValueField = "value";
                    queryRadio.DataTextField = "text";
                    queryRadio.IsEnabled = condSet.enabled;
                    // Items and the initial selection come from dropListData and condSet.typeid.
                    IniRadioButtonList(condSet, queryRadio);
                    parentPanel.Items.Add(queryRadio);
                    break;
                case BasicType.QueryDigitType:
                    NumberEdit dgNumEdit = new NumberEdit();
                    dgNumEdit.Width = defaultControlWidth;
                    dgNumEdit.Label = condSet.caption;
                    dgNumEdit.Tag = condSet.selectOptions;
                    dgNumEdit.LabelAlignLength = condSet.labelAlignLength;
                    dgNumEdit.DataField = condSet.paramName.ToString();
                    dgNumEdit.Text = condSet.text;
                    // The numeric range and the Required flag come from the condition; with
                    // Required set, DobtnOKClick rejects a value that converts to 0.
                    dgNumEdit.MaxValue = condSet.maxNumber;
                    dgNumEdit.MinValue = condSet.minNumber;
                    // DecimalScale takes digit and DecimalPrecision takes totaldigit, so digit
                    // should not exceed totaldigit.
                    dgNumEdit.DecimalScale = condSet.digit; //指定小数的部分的长度可能为
                    dgNumEdit.IsReadOnly = condSet.readOnly;
                    dgNumEdit.IsEnabled = condSet.enabled;
                    dgNumEdit.DecimalPrecision = condSet.totaldigit; //数值总长度
                    dgNumEdit.Required = condSet.required;
                    parentPanel.Items.Add(dgNumEdit);
                    break;
                default:
                    CMXWSelectorEdit xwEdit = new CMXWSelectorEdit();
                    xwEdit.Width = defaultControlWidth;
                    xwEdit.Label = condSet.caption;
                    xwEdit.LabelAlignLength = condSet.labelAlignLength;
                    // Falls back to the editor's own SelectorPageParams when the condition has
                    // none. The chosen object is then changed in place with SelectOption and
                    // Vchtype.
                    xwEdit.SelectorPageParams = condSet.selPageParams == null ? xwEdit.SelectorPageParams : condSet.selPageParams;
                    Carpa.Collections.IHashObject seletPaModel = xwEdit.SelectorPageParams;
                    // Creates or extends selectOptions so that it contains AllowQuickQuery. The
                    // same list object is stored on the condition and in the selector params, so
                    // the condition keeps the added option.
                    if (condSet.selectOptions == null)
                        condSet.selectOptions = new List<BaseSelectOption>() { BaseSelectOption.AllowQuickQuery };
                    if (!condSet.selectOptions.Contains(BaseSelectOption.AllowQuickQuery))
                        condSet.selectOptions.Add(BaseSelectOption.AllowQuickQuery);
                    seletPaModel["SelectOption"] = condSet.selectOptions;
                    seletPaModel["Vchtype"] = condSet.vchType;
                    xwEdit.DataField = condSet.paramName.ToString();
                    // DisplayField is paramName written twice, so a paramName "X" gives "XX". The
                    // loaders write the display name to this field through the DataController.
                    xwEdit.DisplayField = condSet.paramName.ToString() + condSet.paramName.ToString();
                    xwEdit.AutoFocusNext = false;
                    xwEdit.IsVisible = condSet.isVisible;
                    // A required condition never starts with the "00000" id: it is cleared before
                    // going into the editor, and the loaders repeat this check after their lookup.
                    if (condSet.required && condSet.typeid.Equals("00000"))
                        condSet.typeid = "";
                    xwEdit.Value = condSet.typeid;
                    xwEdit.IsSelectOnly = condSet.readOnly;
                    xwEdit.IsEnabled = condSet.enabled;
                    xwEdit.Required = condSet.required;
                    // Tag holds rec; LoadOtype may reset it, and DobtnOKClick sends it as OTypeRec
                    // for the fee-type selector.
                    xwEdit.Tag = condSet.rec;
                    if (condSet.required)
                        xwEdit.LabelTextColor = "Blue";
                    // Runs after Value, Required and Tag are set, because the loaders read
                    // Required and may overwrite Value and Tag.
                    LoadBasicType(xwEdit, condSet);
                    parentPanel.Items.Add(xwEdit);
                    break;
            }
        }

        /// <summary>
        /// 处理在用单据类型信息
        /// </summary>
        private bool DealBillsInUse(ConditionSet condSet, DropDownEdit ddEdit)
        {
            // Only for BillTypeGrid. All dropListData values and texts are joined into comma
            // lists, Service.GetBillsInUse returns the rows in use, and the list is replaced by
            // their vchtype/vchname pairs. Example: items (1, A) and (2, B) are sent as "1,2" and
            // "A,B". If the service returns no rows, the original list is kept and false is
            // returned; SetControls ignores the return value.
            if (condSet.paramName == ParamsName.BillTypeGrid)
            {
                string vchCode = "";
                string vchCaption = "";
                for (int i = 0; i < condSet.dropListData.Count; i++)
                {
                    if (string.IsNullOrEmpty(vchCode))
                    {
                        vchCode = condSet.dropListData[i].value;
                        vchCaption = condSet.dropListData[i].text;
                    }
                    else
                    {
                        vchCode = vchCode + "," + condSet.dropListData[i].value;
                        vchCaption = vchCaption + "," + condSet.dropListData[i].text;
                    }
                }
                IList dataSource = Service.GetBillsInUse(vchCode, vchCaption);
                if (dataSource.Count == 0)
                    return false;
                // The list is emptied only after a non-empty result, so IniComBox always receives
                // either the original items or the rows in use.
                condSet.dropListData.Clear();
                foreach (IHashObject row in dataSource)
                {
                    // CustomCode is matched with a semicolon on each side of the code. A code is
                    // left out only if CustomCode contains it written as ";code;", for example
                    // ";5;7;" excludes 5 and 7.
                    if (!string.IsNullOrEmpty(condSet.selPageParams.GetValue<string>("CustomCode", "")) && condSet.selPageParams.GetValue<string>("CustomCode").Contains(";" + row.GetValue<string>("vchtype", "") + ";"))
                        continue;
                    condSet.dropListData.Add(new DropDataList(row.GetValue<string>("vchtype", ""), row.GetValue<string>("vchname", "")));
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the SysDef date saved for the condition's paramName when one is stored,
        /// otherwise the given default, and records in condSet.useSaveDate whether a saved value
        /// was used. Begin1, End1, Begin2 and End2 all share SysDef.OtherDate. Any other paramName
        /// returns the default and leaves useSaveDate unchanged.
        /// </summary>
        private string GetQuerySavedDate(ConditionSet condSet, string ADefaultValue = "")
        {
            switch (condSet.paramName)
            {
                case ParamsName.JxcBeginDate:
                    condSet.useSaveDate = !string.IsNullOrEmpty(SysDef.BeginDate);
                    ADefaultValue = condSet.useSaveDate ? SysDef.BeginDate : ADefaultValue;
                    break;
                case ParamsName.JxcEndDate:
                    condSet.useSaveDate = !string.IsNullOrEmpty(SysDef.EndDate);
                    ADefaultValue = condSet.useSaveDate ? SysDef.EndDate : ADefaultValue;
                    break;
                case ParamsName.ScmEndDate:
                    condSet.useSaveDate = !string.IsNullOrEmpty(SysDef.ProDate);
                    ADefaultValue = condSet.useSaveDate ? SysDef.ProDate : ADefaultValue;
                    break;
                case ParamsName.Begin2:
                case ParamsName.End2:
                case ParamsName.Begin1:
                case ParamsName.End1:
                    condSet.useSaveDate = !string.IsNullOrEmpty(SysDef.OtherDate);
                    ADefaultValue = condSet.useSaveDate ? SysDef.OtherDate : ADefaultValue;
                    break;
            }
            return ADefaultValue;
        }

        private static void IniComBox(ConditionSet condSet, DropDownEdit ddEdit)
        {
            // The index is set to 0 before any items exist. Each item whose value equals
            // condSet.typeid then moves the selection to its index, so with duplicates the last
            // match wins, and with no match only that first assignment applies.
            ddEdit.SelectedIndex = 0;
            for (int i = 0; i < condSet.dropListData.Count; i++)
            {
                ListItem lstItem = new ListItem();
                lstItem.Value = condSet.dropListData[i].value;
                lstItem.Text = condSet.dropListData[i].text;
                ddEdit.Items.Add(lstItem);
                if (condSet.dropListData[i].value == condSet.typeid)
                    ddEdit.SelectedIndex = i;
            }
        }

        private static void IniRadioButtonList(ConditionSet condSet, RadioButtonList rbList)
        {
            // Unlike IniComBox, no index is set beforehand, so when typeid matches no item the
            // list keeps the selection it starts with; with duplicates the last match wins.
            for (int i = 0; i < condSet.dropListData.Count; i++)
            {
                ListItem lstItem = new ListItem();
                lstItem.Value = condSet.dropListData[i].value;
                lstItem.Text = condSet.dropListData[i].text;
                rbList.Items.Add(lstItem);
                if (condSet.dropListData[i].value == condSet.typeid)
                    rbList.SelectedIndex = i;
            }
        }

        /// <summary>
        /// 查询日期为空时用缺省值或当天日期代替，验证查询日期输入值是否有效
        /// </summary>
        internal void DoDateEditLostFocus(object sender, EventArgs e)
        {
            // Cleans up a date editor's text when it loses focus. Text that does not parse, or a
            // date before the cutoff passed to AppUtils.ToDateTime, is cleared, and an empty field
            // is then refilled with DefaultValue or, if that is empty, today's date as yyyy-MM-dd.
            // A CMDateEdit with CanBlackText set is skipped so it may stay empty.
            if (!(sender is DateEdit))
                return;
            if (sender is CMDateEdit)
            {
                if ((sender as CMDateEdit).CanBlackText)
                    return;
            }
            DateTime dateTime = new DateTime();
            if (DateTime.TryParse((sender as DateEdit).Text.Trim(), out dateTime))
            {
                if (dateTime < AppUtils.ToDateTime("1899-12-31"))
                    (sender as DateEdit).Text = "";
            }
            else
                (sender as DateEdit).Text = "";
            // This step also catches text the user left blank, since an empty string fails
            // TryParse and stays empty.
            if ((sender as DateEdit).Text.Trim() == "")
            {
                if ((sender as DateEdit).DefaultValue.ToString() != "")
                    (sender as DateEdit).Text = (sender as DateEdit).DefaultValue.ToString();
                else
                    (sender as DateEdit).Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
        }
        #endregion

        public List<QueryFields> GetQueryFields()
        {
            // Builds QueryFields from the conditions alone, without reading any editor. Text-like
            // conditions copy caption, typeid and text. Selector conditions run LoadBasicType
            // against a new SelectorEdit, which calls the service and rewrites condSet.typeid and
            // text before the text is copied. Returns an empty list when QueryParams is null.
            var arrFields = new List<QueryFields>();
            if (QueryParams == null)
                return arrFields;
            foreach (var condSet in  QueryParams.conditionSetType)
            {
                var  field = new QueryFields();
                field.label = condSet.caption;
                field.value = condSet.typeid;
                field.baseType = condSet.baseType;
                field.labelQueryType = condSet.queryType;
                // Relies on BasicType declaration order: Lable, and every member after
                // Userdefined3 up to and including RzLabelType, is treated as a text field,
                // trimmed only when isTrimmingText is set.
                if (condSet.baseType == BasicType.Lable || (condSet.baseType > BasicType.Userdefined3 && condSet.baseType <= BasicType.RzLabelType)) //TexteditControl
                    field.text = condSet.isTrimmingText?condSet.text.Trim():condSet.text;
                else
                {
                    var seEdit = new SelectorEdit();
                    seEdit.DataField = condSet.paramName.ToString();
                    seEdit.DisplayField = condSet.paramName.ToString() + condSet.paramName.ToString();
                    // Clears the required "00000" id before the lookup, as SetControls does, so
                    // the loader looks up an empty id instead.
                    if (condSet.required && condSet.typeid.Equals("00000"))
                        condSet.typeid = "";
                    LoadBasicType(seEdit, condSet);
                    field.text = condSet.text;
                }
                arrFields.Add(field);
            }          
            return arrFields;
        }
        internal void DobtnOKClick(object sender, EventArgs e)
        {
            // 处理日期控件
            string queryStr = "";
            string beginDate = "";
            string endDate = "";
            List<QueryFields> arrFields = new List<QueryFields>();
            for (int i = 0; i < Form.vControlParent.Items.Count; i++)
            {
                int j = 0;
                // Range panel: each DateEdit inside it is paired with its ConditionSet by
                // DataField. If none matches, j stays 0 and the first condition's caption and
                // types are used.
                if (Form.vControlParent.Items[i] is HPanel && (Form.vControlParent.Items[i] as HPanel).Name.Equals("DateSpacePanel"))
                {
                    for (int k = 0; k < (Form.vControlParent.Items[i] as HPanel).Items.Count; k++)
                    {
                        if ((Form.vControlParent.Items[i] as HPanel).Items[k] is DateEdit)
                        {
                            DateEdit dateEdit = (Form.vControlParent.Items[i] as HPanel).Items[k] as DateEdit;
                            j = 0;
                            QueryFields queryField = new QueryFields();
                            for (int t = 0; t < QueryParams.conditionSetType.Count; t++)
                            {
                                if (dateEdit.DataField.Equals(QueryParams.conditionSetType[t].paramName.ToString()))
                                {
                                    j = t;
                                    break;
                                }
                            }
                            queryField.label = QueryParams.conditionSetType[j].caption;
                            // value is normalised to yyyy-MM-dd through AppUtils.ToDateTime, while
                            // text keeps what the user typed; PageParams receives the normalised
                            // form.
                            queryField.value = AppUtils.ToDateTime(dateEdit.Value).ToString("yyyy-MM-dd");
                            queryField.text = dateEdit.Text;
                            queryField.baseType = QueryParams.conditionSetType[j].baseType;
                            queryField.labelQueryType = QueryParams.conditionSetType[j].queryType;
                            arrFields.Add(queryField);

                            PageParams[dateEdit.DataField] = AppUtils.ToDateTime(dateEdit.Value).ToString("yyyy-MM-dd");
                            GetQueryDisplay(dateEdit, QueryParams.conditionSetType[j].queryType, ref queryStr, ref beginDate, ref endDate);
                            // Saved dates use the trimmed text. ScmEndDate and the four shared
                            // OtherDate names are saved only when non-empty, while the JXC begin
                            // and end dates are always overwritten.
                            if (Form.chkSaveDate.IsChecked)
                            {
                                switch (QueryParams.conditionSetType[j].paramName)
                                {
                                    case ParamsName.JxcBeginDate:
                                        SysDef.BeginDate = dateEdit.Text.Trim();
                                        break;
                                    case ParamsName.JxcEndDate:
                                        SysDef.EndDate = dateEdit.Text.Trim();
                                        break;
                                    case ParamsName.ScmEndDate:
                                        if (!string.IsNullOrEmpty(dateEdit.Text.Trim()))
                                            SysDef.ProDate = dateEdit.Text.Trim();
                                        break;
                                    case ParamsName.Begin2:
                                    case ParamsName.End2:
                                    case ParamsName.Begin1:
                                    case ParamsName.End1:
                                        if (!string.IsNullOrEmpty(dateEdit.Text.Trim()))
                                            SysDef.OtherDate = dateEdit.Text.Trim();
                                        break;
                                }
                            }
                        }
                    }
                }
                else if (Form.vControlParent.Items[i] is EditBase && (Form.vControlParent.Items[i] as EditBase).DataField != null)
                {
                    // Any other editor with a DataField: label, value and text are read from the
                    // editor itself, and baseType and queryType from the matched condition (index
                    // 0 when none matches).
                    QueryFields queryField = new QueryFields();
                    j = 0;
                    for (int k = 0; k < QueryParams.conditionSetType.Count; k++)
                    {
                        if ((Form.vControlParent.Items[i] as EditBase).DataField.Equals(QueryParams.conditionSetType[k].paramName.ToString()))
                        {
                            j = k;
                            break;
                        }
                    }
                    queryField.label = (Form.vControlParent.Items[i] as EditBase).Label;
                    queryField.value = (Form.vControlParent.Items[i] as EditBase).Value;
                    queryField.text = (Form.vControlParent.Items[i] as EditBase).Text;
                    queryField.baseType = QueryParams.conditionSetType[j].baseType;
                    queryField.labelQueryType = QueryParams.conditionSetType[j].queryType;
                    arrFields.Add(queryField);

                    PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = (Form.vControlParent.Items[i] as EditBase).Value;
                    // For Userdefined3 and the BasicType member right after it, PageParams gets
                    // the editor's Text instead of its Value; queryField.value still holds the
                    // Value.
                    if (queryField.baseType == BasicType.Userdefined3 || queryField.baseType == BasicType.Userdefined3 + 1) //添加往来单位操作员
                        PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = (Form.vControlParent.Items[i] as EditBase).Text;
                    // A CMDateEdit whose value stored in PageParams is null is replaced with an
                    // empty string, both in PageParams and in the query field.
                    if (Form.vControlParent.Items[i] is CMDateEdit && PageParams[(Form.vControlParent.Items[i] as CMDateEdit).DataField] == null)
                    {
                        queryField.value = "";
                        PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = "";
                    }
                    // Hook for subclasses. It runs after the field is filled and before the
                    // required checks; the base does nothing.
                    DealQueryParams(Form.vControlParent.Items[i] as EditBase, queryField);
                    // Required text editors need a non-blank Value, required NumberEdits must not
                    // convert to 0, and selectors whose SelectorPageParams has IsRequired need a
                    // non-blank Value.
                    if (Form.vControlParent.Items[i] is TextEditBase && (Form.vControlParent.Items[i] as TextEditBase).Required)
                        UIUtils.CheckError((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim().Equals(""), string.Format("“{0}” 不能为空，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label));
                    if (Form.vControlParent.Items[i] is NumberEdit && (Form.vControlParent.Items[i] as NumberEdit).Required)
                        UIUtils.CheckError((Func.StringToInt((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim())) == 0, "“{0}” 不能为0，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label);
                    if (Form.vControlParent.Items[i] is XWSelectorEdit && (Form.vControlParent.Items[i] as XWSelectorEdit).SelectorPageParams.GetValue<bool>("IsRequired"))
                        UIUtils.CheckError((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim().Equals(""), string.Format(" “{0}” 不能为空，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label.Replace(" ", "")));
                    if (Form.vControlParent.Items[i] is XWSelectorEdit)
                    {
                        // Selectors are added to the summary only when their value is non-empty,
                        // not "00000", and, for VchtypeType, not "0". Other editors always go to
                        // GetQueryDisplay, which itself skips empty text.
                        if (!(Form.vControlParent.Items[i] as EditBase).Value.Equals(string.Empty) && !(Form.vControlParent.Items[i] as EditBase).Value.Equals("00000") && !((QueryParams.conditionSetType[j].baseType == BasicType.VchtypeType) && (Form.vControlParent.Items[i] as EditBase).Value.Equals("0")))
                            GetQueryDisplay(Form.vControlParent.Items[i] as EditBase, QueryParams.conditionSetType[j].queryType, ref queryStr, ref beginDate, ref endDate);
                    }
                    else
                        GetQueryDisplay(Form.vControlParent.Items[i] as EditBase, QueryParams.conditionSetType[j].queryType, ref queryStr, ref beginDate, ref endDate);

                    // For the fee-type selector, OTypeRec is the editor's Tag (the rec set in
                    // SetControls or LoadOtype), or 0 when the text is empty.
                    if (QueryParams.conditionSetType[j].baseType == BasicType.frFeeType)
                    {
                        if ((Form.vControlParent.Items[i] as EditBase).Text.Equals(string.Empty))
                            PageParams["OTypeRec"] = 0;
                        else
                            PageParams["OTypeRec"] = (Form.vControlParent.Items[i] as EditBase).Tag;
                    }
                    // The cast to DateEdit is reached only for the listed date param names, whose
                    // editors SetControls creates as CMDateEdit.
                    if (Form.chkSaveDate.IsChecked)
                    {
                        switch (QueryParams.conditionSetType[j].paramName)
                        {
                            case ParamsName.JxcBeginDate:
                                SysDef.BeginDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                                break;
                            case ParamsName.JxcEndDate:
                                SysDef.EndDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                                break;
                            case ParamsName.ScmEndDate:
                                if (!string.IsNullOrEmpty((Form.vControlParent.Items[i] as DateEdit).Text.Trim()))
                                    SysDef.ProDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                                break;
                            case ParamsName.Begin2:
                            case ParamsName.End2:
                            case ParamsName.Begin1:
                            case ParamsName.End1:
                                if (!string.IsNullOrEmpty((Form.vControlParent.Items[i] as DateEdit).Text.Trim()))
                                    SysDef.OtherDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                                break;
                        }
                    }

                }
            }
            // Selectors with empty text get Value "00000". This runs after the first loop, so the
            // values already copied into PageParams and the QueryFields list are not affected.
            for (int i = 0; i < Form.vControlParent.Items.Count; i++) //清空部门等字段
            {
                if (Form.vControlParent.Items[i] is XWSelectorEdit && (Form.vControlParent.Items[i] as EditBase).Text.Equals(string.Empty))
                        (Form.vControlParent.Items[i] as EditBase).Value = "00000";
            }
            // Both range ends need text for the "begin--end" prefix. Example: begin "A", end "B"
            // and rest "X：Y" give "A--B  X：Y".
            if (!string.IsNullOrEmpty(beginDate) && !string.IsNullOrEmpty(endDate))
                queryStr = beginDate + "--" + endDate + "  " + queryStr;
            PageParams["QueryParamStr"] = queryStr;
            PageParams["queryFields"] = arrFields;
            // Called last, once PageParams already holds QueryParamStr and queryFields.
            Form.DoOk();
        }

        /// <summary>
        /// Empty in this class; a subclass override receives each editor that has a DataField,
        /// together with its filled QueryFields entry.
        /// </summary>
        protected virtual void DealQueryParams(EditBase editor, QueryFields queryField)
        {
        }

        internal void DobtnCancelClick(object sender, EventArgs e)
        {
            // Closes through Form.DoCancel without writing anything to PageParams.
            Form.DoCancel();
        }

        private void GetQueryDisplay(EditBase controlEdit, LabelQueryType queryType, ref string queryStr, ref string beginDate, ref string endDate)
        {
            // Adds one editor to the summary according to queryType, and skips any editor with
            // empty Text. OtherQuery appends "label：text" after two spaces, TitleQuery puts the
            // text in front, the two date types only record beginDate or endDate for the caller,
            // YearPeriodQuery adds nothing, and SimplePeriodQuery appends the label with a caption
            // from CommonFunc.GetSimplePeriodCaption. Example: starting empty, OtherQuery "A：1"
            // then TitleQuery "T" gives "T  A：1".
            if (controlEdit.Text.Equals(string.Empty))
                return;
            switch (queryType)
            {
                case LabelQueryType.OtherQuery:
                    queryStr = queryStr == "" ? queryStr : queryStr + "  ";
                    queryStr += controlEdit.Label + "：" + controlEdit.Text;
                    break;
                case LabelQueryType.TitleQuery:
                    queryStr = controlEdit.Text + (queryStr == "" ? queryStr : "  " + queryStr);
                    break;
                case LabelQueryType.BeginDateQuery:
                    beginDate = controlEdit.Text;
                    break;
                case LabelQueryType.EndDateQuery:
                    endDate = controlEdit.Text;
                    break;
                case LabelQueryType.YearPeriodQuery:
                    break;
                case LabelQueryType.SimplePeriodQuery:
                    string periodString = "";
                    // For a DropDownEdit the caption is looked up from its Value, otherwise from
                    // its Text.
                    if (controlEdit is DropDownEdit)
                        periodString = CommonFunc.GetSimplePeriodCaption((controlEdit as DropDownEdit).Value.ToString());
                    else
                        periodString = CommonFunc.GetSimplePeriodCaption((controlEdit as EditBase).Text);
                    queryStr = queryStr == "" ? queryStr : queryStr + "  ";
                    queryStr += controlEdit.Label + "：" + periodString;
                    break;
            }
        }

    }
}
