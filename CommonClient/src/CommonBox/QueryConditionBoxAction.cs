/*
 * Runs a query-filter dialog. It loads a module's filter parameter definitions and saved condition
 * groups from the server, builds one input control for each shown parameter, and writes the chosen
 * values into PageParams for the caller. Initialize loads the parameter list and the group tree,
 * and the tree's Loaded handler picks a group and calls RefreshData, which fills FCurShowParam
 * through RefreshParam and rebuilds the controls in ReSetCondition. On OK, DobtnOKClick turns the
 * controls into PageParams values, a QueryFields list and a summary string, then raises OnSettled;
 * on a first query DoFormLoaded can produce the same outputs through DoInstantQuery without
 * waiting for the user. Groups are saved, renamed and deleted through the service with XML from
 * PackageXml, and FModified and FPreId together let a selection change offer to save edits to the
 * group being left.
 */
using System;
using System.Text;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using CommonServer.CommonBox.Proxy;
using System.Collections;
using System.Collections.Generic;
using Galbenia.Windows.Gaml;
using Carpa.Collections;
using Galbenia.Windows.Common;

namespace CommonClient.CommonBox {
    /// <summary>
    /// 过滤窗口
    /// </summary>
	public partial class QueryConditionBoxAction {
        // 输入控件宽度
        const int defaultControlWidth = 239;
        // 窗体默认行数
        const int DefaultMinHeight = 125;
        // 过滤项默认行数
        const int DefaultShowNum = 3;
        // 选择完成后的回调
        public QueryConditionSelectedHandler OnSettled;
        // 上次选择节点
        int FPreId = -1;
        // 调用查询过滤窗体的模块名
        string FModuleName = "";
        // 是否第一次查询
        bool FFirstQuery = false;
        // 是否修改数据
        bool FModified = false;
        // 是否存在日期区间类型的参数
        bool FHasDateInterval = false;
        // 是否模块独立启动子系统加载
        bool FPlugInLoad = false;
        // 是否可存储过滤条件
        bool FCanSaveQuery = false;
        // 即刻查询
        bool FInstantQuery = false;
        // 是否必须弹出参数配置框
        bool FMustShowCondition = false;
        // 所有的过滤参数集合
        List<QueryParams> FControlParamList = new List<QueryParams>();
        // 默认显示的过滤项集合
        Dictionary<int, string> FCurShowParam = new Dictionary<int, string>();
	
		/// <summary>
		/// 创建实例
		/// </summary>
		public QueryConditionBoxAction(QueryConditionBoxForm form) : base(form) {
		}
	
		/// <summary>
		/// 创建实例
		/// </summary>
		public QueryConditionBoxAction() : base() {
		}

        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initialize() {
            // CanSaveQuery is unboxed straight from the server context, so the key must be present
            // and hold a bool; a missing or null entry throws here before anything else runs.
            FCanSaveQuery = (System.Boolean)this.ServerContext["CanSaveQuery"];
            // ModuleName is read with no default and is passed to every service call that loads or
            // saves groups and parameters, so saved groups stay tied to the calling module.
            FModuleName = PageParams.GetValue<string>("ModuleName");
            // FirstQuery changes two things: DoFormLoaded may run an instant query only when it is
            // true, and ReSetCondition takes the caller's current PageParams values only when it
            // is false.
            FFirstQuery = PageParams.GetValue<bool>("FirstQuery", false);
            // PlugInLoad is only forwarded to the service calls; no branch in this class tests it.
            FPlugInLoad = PageParams.GetValue<bool>("PlugInLoad", false);
            // MustShowCondition hides the instant-query checkbox below. DoFormLoaded tests that
            // checkbox's visibility, so the same flag also blocks the instant path.
            FMustShowCondition = PageParams.GetValue<bool>("MustShowCondition", false);

            // Without saving rights the group tree is collapsed to zero size rather than hidden,
            // so code that reads or selects tree nodes keeps working; later branches still test
            // FCanSaveQuery on their own.
            if (!FCanSaveQuery) {
                Form.blkTree.Width = 0;
                Form.blkTree.Height = 0;
            }
            // The parameter list has to be loaded before the tree, because selecting a node leads
            // to RefreshData, which builds controls from FControlParamList.
            LoadQueryParam();
            // With the default id -1 no node matches, so when the tree already has nodes the first
            // group is selected; with an empty tree LocateTreeNode returns without selecting
            // anything.
            LoadTreeData();
            // base.Initialize runs after the data is loaded and before the instant-query checkbox
            // and tree handlers are set, so those statements see the form after base setup.
            base.Initialize();
            // The checkbox stays visible only when the caller lets the dialog be skipped.
            // DoFormLoaded reads this visibility instead of the page parameter.
            Form.chkInstantQuery.IsVisible = !FMustShowCondition;
            // The initial group is chosen only once the tree has loaded, since LocateTreeNode
            // needs ChildNodes filled. With no node selected, -1 is passed, which
            // RefreshParam reads as "use the system default items".
            Form.tvParamGroup.Loaded += delegate {
                // GroupId is the id DoInstantQuery or DobtnOKClick stored on an earlier run. When
                // it is absent, -1 is used, which still selects the first group whenever one
                // exists.
                int gid = PageParams.GetValue<int>("GroupId", -1);
                LocateTreeNode(gid);
                // The group actually selected in the tree is refreshed, so the tree selection and
                // the shown parameters always refer to the same group.
                RefreshData(Form.tvParamGroup.SelectedNode == null ? -1 : (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id"));
            };        
            // The save, save-as, delete and rename icons are set up only when groups can be saved;
            // otherwise they keep whatever the form gave them.
            if (FCanSaveQuery) {
                Form.imgSave.Image = CommonFunc.GetSYSImageName("querysave.png", true);
                Form.imgSaveAs.Image = CommonFunc.GetSYSImageName("querysaveas.png", true);
                Form.imgDelete.Image = CommonFunc.GetSYSImageName("querydelete.png", true);
                Form.imgReName.Image = CommonFunc.GetSYSImageName("queryrename.png", true);

                // Each hover image is the same image as the normal state, so the icons do not
                // change under the pointer.
                Form.imgSave.HoverImage = Form.imgSave.Image;
                Form.imgSaveAs.HoverImage = Form.imgSaveAs.Image;
                Form.imgDelete.HoverImage = Form.imgDelete.Image;
                Form.imgReName.HoverImage = Form.imgReName.Image;

                Form.imgSave.Hint = "保存";
                Form.imgSaveAs.Hint = "另存为";
                Form.imgDelete.Hint = "删除";
                Form.imgReName.Hint = "重命名";
                // The before-selection hook records the node being left, so DoTreeSelectChanged
                // can offer to save unsaved edits to that group. It is attached only when groups
                // can be saved.
                Form.tvParamGroup.BeforeSelectionChange += new EventHandler<SelectionBeforeChangeEventArgs>(DoBeforeSelectionChange);
                Form.hLeftImg.Margin = new Thickness(0, 0, 0, -2);
                Form.hLeftImg.BackColor = Galbenia.Windows.Common.ColorUtils.CreateSolidColorBrush("#f3f3f3");
            }
        }

        /// <summary>
        /// The sender and event arguments are not used. Nothing happens unless the caller marked
        /// this as the first query, so reopening the dialog always shows it.
        /// </summary>
        internal void DoFormLoaded(object sender, EventArgs e) {
            // Only on the first query can a saved group run at once, without the user confirming
            // the dialog.
            if (FFirstQuery) {
                // The service returns a single group record for this module; only its instantquery
                // flag and its id are read, with false and -1 as the defaults.
                IHashObject retVal = Service.GetReportGroupSet(FCanSaveQuery, FPlugInLoad, FModuleName);
                FInstantQuery = retVal.GetValue<bool>("instantquery", false);
                // Instant query is honoured only when the checkbox is visible, that is when
                // MustShowCondition is false; otherwise the dialog stays open even if the server
                // marked the group for instant query.
                if (FInstantQuery && Form.chkInstantQuery.IsVisible) {
                    // An id of -1 makes RefreshParam use the system default parameters and values,
                    // so an instant query can run even with no saved group.
                    DoInstantQuery(retVal.GetValue<int>("id", -1));
                    // The values are written into PageParams by DoInstantQuery, the caller is told
                    // through OnSettled, and then the form closes as if OK had been pressed.
                    if (OnSettled != null) OnSettled();
                    // OnSettled runs first so the caller sees the filled PageParams before the
                    // form finishes with DoOk, the same order DobtnOKClick uses.
                    Form.DoOk();
                }
            }
        }

        /// <summary>
        /// Builds the same results as DobtnOKClick, PageParams values, the QueryFields list and the
        /// summary string, but from saved or default values rather than from controls, because no
        /// controls have been built yet.
        /// </summary>
        private void DoInstantQuery(int groupId) {
            // curQueryValue is also the out target of TryGetValue, so it is overwritten for every
            // parameter before it is used.
            string displayStr = "", beginQueryDate = "", endQueryDate = "", curQueryValue = "";
            List<QueryFields> retList = new List<QueryFields>();
            // RefreshParam fills FCurShowParam for the group and, when a tree node is selected,
            // also resets FInstantQuery and the checkbox from that node.
            RefreshParam(groupId);
            // The loop covers every loaded parameter, not only the ones shown in the group:
            // FCurShowParam only supplies the saved value, and all others fall back to their
            // defaults.
            foreach (QueryParams fm in FControlParamList) {
                // A saved value is used only when saving is allowed and the group holds a
                // non-empty value for this parameter; in every other case the parameter's default
                // is used.
                if (!FCanSaveQuery || !FCurShowParam.TryGetValue(fm.Id, out curQueryValue) || string.IsNullOrEmpty(curQueryValue)) curQueryValue = fm.DefaultValue;
                // A date-range parameter produces two QueryFields entries and sets the fixed
                // BeginDate and EndDate keys rather than its own parameter name.
                if (fm.IsDateInterval) {
                    // A date interval value has the form "begin;end". Dates remembered in SysDef
                    // come before it, and a value with no ';' throws on index [1].
                    PageParams[ParamsName.BeginDate.ToString()] = string.IsNullOrEmpty(SysDef.BeginDate) ? curQueryValue.Split(';')[0] : SysDef.BeginDate;
                    // Each end is chosen separately, so a remembered begin date can sit beside an
                    // end date taken from curQueryValue.
                    PageParams[ParamsName.EndDate.ToString()] = string.IsNullOrEmpty(SysDef.EndDate) ? curQueryValue.Split(';')[1] : SysDef.EndDate;
                    // The range entries have empty labels, a value normalised to yyyy-MM-dd, and a
                    // text that keeps the string as it was stored.
                    QueryFields maxQuery = new QueryFields();
                    maxQuery.label = "";
                    maxQuery.value = AppUtils.ToDateTime(PageParams[ParamsName.BeginDate.ToString()]).ToString("yyyy-MM-dd");
                    // beginQueryDate is set here directly and again by the GetQueryDisplay call
                    // below through the MaxQuery tag; both give the same text.
                    maxQuery.text = beginQueryDate = PageParams[ParamsName.BeginDate.ToString()].ToString();
                    maxQuery.baseType = BasicType.DateType;
                    // The begin date is tagged MaxQuery and the end date MinQuery. GetQueryDisplay
                    // takes these tags to mean begin and end date, not to mean upper and lower
                    // bounds.
                    maxQuery.labelQueryType = LabelQueryType.MaxQuery;
                    retList.Add(maxQuery);
                    // With the MaxQuery tag, GetQueryDisplay only stores the text as the begin
                    // date; nothing is appended to displayStr here.
                    GetQueryDisplay(maxQuery.label, maxQuery.text, maxQuery.labelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                    QueryFields minQuery = new QueryFields();
                    minQuery.label = "";
                    minQuery.value = AppUtils.ToDateTime(PageParams[ParamsName.EndDate.ToString()]).ToString("yyyy-MM-dd");
                    minQuery.text = endQueryDate = PageParams[ParamsName.EndDate.ToString()].ToString();
                    minQuery.baseType = BasicType.DateType;
                    minQuery.labelQueryType = LabelQueryType.MinQuery;
                    retList.Add(minQuery);
                    GetQueryDisplay(minQuery.label, minQuery.text, minQuery.labelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                }
                else {
				    // Fee parameters are split before the switch below, so their PageParams entry
				    // holds only the id part.
				    if (fm.basicType == BasicType.OType) {
					    // An OType value is "id,rec". The first part goes to the parameter and the
					    // second to OTypeRec. For example "00012,7" gives the parameter "00012"
					    // and OTypeRec 7; with no comma, OTypeRec stays 0.
					    PageParams[fm.paramName.ToString()] = curQueryValue.Split(',')[0];
					    // PageParams has a single OTypeRec key, and each OType parameter writes it
					    // in list order.
					    PageParams["OTypeRec"] = 0;
					    if (curQueryValue.Contains(",")) PageParams["OTypeRec"] = AppUtils.ToInt32(curQueryValue.Split(',')[1] ?? "0");
				    } else {
					    // Non-range values go through the remembered SysDef dates first, so a date
					    // the user chose to keep replaces both the saved and the default value.
					    switch (fm.paramName) {
					    // ProDate is handled here directly; it has the same result as the ProDate
					    // case in GetQuerySavedDate.
					    case ParamsName.ProDate: PageParams[fm.paramName.ToString()] = string.IsNullOrEmpty(SysDef.ProDate) ? curQueryValue : SysDef.ProDate; break;
					    case ParamsName.KDate1:
					    case ParamsName.KDate2:
					    case ParamsName.KDate3:
					    // All four KDate parameters share the single remembered SysDef.OtherDate.
					    case ParamsName.KDate4: PageParams[fm.paramName.ToString()] = string.IsNullOrEmpty(SysDef.OtherDate) ? curQueryValue : SysDef.OtherDate; break;
					    // GetQuerySavedDate returns curQueryValue unchanged for any parameter that
					    // is not a remembered date.
					    default: PageParams[fm.paramName.ToString()] = GetQuerySavedDate(fm.paramName, curQueryValue); break;
					    }
				    }
                    // Each non-range parameter adds exactly one QueryFields entry, whether or not
                    // it ends up in the summary string.
                    QueryFields queryField = new QueryFields();
                    // CustomCaption is always filled by LoadQueryParam, so the ParamCaption
                    // fallback here is reached only for an empty caption.
                    queryField.label = string.IsNullOrEmpty(fm.CustomCaption) ? fm.ParamCaption : fm.CustomCaption;
                    // For a fee parameter this is the id alone; the rec part is held in OTypeRec.
                    queryField.value = PageParams[fm.paramName.ToString()];
                    // For lookup types this fetches the display name from the server for each
                    // parameter, one call per parameter, during instant query.
                    queryField.text = GetQueryParamsText(fm, PageParams.GetValue<string>(fm.paramName.ToString()));
                    queryField.baseType = fm.basicType;
                    queryField.labelQueryType = fm.LabelQueryType;
                    retList.Add(queryField);
                    // These control types always contribute to the summary. Selector types below
                    // are left out when empty, "00000", or, for VchType only, "0".
                    if (fm.basicType == BasicType.DateType || fm.basicType == BasicType.HideDateTime || fm.basicType == BasicType.DictionaryList || fm.basicType == BasicType.InstanceofCaption || fm.basicType == BasicType.BasicDecimal || fm.basicType == BasicType.InstanceofName) {
                        // GetQueryDisplay skips empty text, and a checkbox's text is its caption,
                        // so an InstanceofName parameter with a NoneDisplay label adds its caption
                        // even when its value is false.
                        GetQueryDisplay(queryField.label, queryField.text, fm.LabelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                    }

                    else {
					    // "00000" is the value the selectors use for "nothing chosen";
					    // DobtnOKClick writes it back into empty selectors.
					    if (!(queryField.value.ToString()).Equals(string.Empty) && !(queryField.value.ToString()).Equals("00000") && !(fm.basicType == BasicType.VchType && (queryField.value.ToString()).Equals("0"))) {
						    // The test is made on the stored value, the id, while the summary
						    // itself uses the looked-up name in text.
						    GetQueryDisplay(queryField.label, queryField.text, fm.LabelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
					    }
                    }
                }
            }
            // The date range goes to the front of the summary, and only when both ends are known;
            // for example "2024-01-01--2024-01-31  客户：A".
            if (!string.IsNullOrEmpty(beginQueryDate) && !string.IsNullOrEmpty(endQueryDate)) displayStr = beginQueryDate + "--" + endQueryDate + "  " + displayStr;
            // QueryParamStr, queryFields and GroupId are the results the caller reads;
            // DobtnOKClick writes the same three keys.
            PageParams["QueryParamStr"] = displayStr;
            PageParams["queryFields"] = retList;
            // GroupId is returned so the caller can reopen the dialog on the same group later;
            // Initialize reads it from PageParams.
            PageParams["GroupId"] = groupId;
        }

        // 获取控件过滤文本
		private string GetQueryParamsText(QueryParams AQueryParam, string ADefaultValue) {
			// Turns a stored value into the text shown in the instant-query summary: dates are
			// clamped, lists are mapped, and selector ids become names through the service.
			switch (AQueryParam.basicType) {
			case BasicType.DateType:
            case BasicType.HideDateTime:
                // Dates are clamped with the same MinValue and MaxValue checks the editors use, so
                // the summary matches what an editor would have shown.
                string dateVal = ADefaultValue;
                dateVal = this.CheckMinDate(AQueryParam.MinValue, dateVal);
                dateVal = this.CheckMaxDate(AQueryParam.MaxValue, dateVal);
                return dateVal;

			case BasicType.DictionaryList:
				// A list value is mapped to its item text by matching on the item value.
				return GetComBoxText(AQueryParam, ADefaultValue);
            case BasicType.InstanceofName:
                // A checkbox parameter reports its caption as the text, whatever its checked
                // state.
                return AQueryParam.CustomCaption;
			// Each selector case below looks its id up through the same service call its Load
			// method uses, so the summary and the editor show the same name.
			case BasicType.AType:
				return GetAtypeText(AQueryParam, ADefaultValue);
			case BasicType.BType:
			case BasicType.BSType:
			case BasicType.BCType:
				// BType, BSType and BCType all resolve through the "BC" kind in GetBtypeText, even
				// though the Load methods pass "B", "BS" and "BC".
				return GetBtypeText(AQueryParam, ADefaultValue);
			case BasicType.BWType:
				return GetWBtypeText(AQueryParam, ADefaultValue);
			case BasicType.EType:
				return GetEtypeText(AQueryParam, ADefaultValue);
			case BasicType.KType:
				return GetKtypeText(AQueryParam, ADefaultValue);
			case BasicType.PType:
				return GetPtypeText(AQueryParam, ADefaultValue);
			case BasicType.DType:
				return GetDtypeText(AQueryParam, ADefaultValue);
            case BasicType.GZType:
		        return GetGZtypeText(AQueryParam, ADefaultValue);
            case BasicType.GXType:
                return GetGXtypeText(AQueryParam, ADefaultValue);
            case BasicType.PositionType:
            case BasicType.PositionType2:
                return GetPositionText(AQueryParam, ADefaultValue);
            case BasicType.TiType:
                return GetTiTypeText(AQueryParam, ADefaultValue);
			case BasicType.VchType:
				return GetVchTypeText(AQueryParam, ADefaultValue);
			case BasicType.BasicBrand:
				return GetBrandText(AQueryParam, ADefaultValue);
			case BasicType.Custom1Type:
				return GetCustom1Text(AQueryParam, ADefaultValue);
			case BasicType.Custom2Type:
				return GetCustom2Text(AQueryParam, ADefaultValue);
			case BasicType.MTypeType:
				return GetWtypeText(AQueryParam, ADefaultValue);
			case BasicType.XType:
				return GetMtypeText(AQueryParam, ADefaultValue);
			case BasicType.OType:
				return GetOtypeText(AQueryParam, ADefaultValue);
			case BasicType.OPType:
				return GetOPtypeText(AQueryParam, ADefaultValue);
			case BasicType.RType:
				return GetRtypeText(AQueryParam, ADefaultValue);
			}
			// Types with no case here, such as InstanceofCaption, BasicDecimal, Custom3Type,
			// Custom4Type, the UD types and the bill numbers, use the raw value as their text.
			return ADefaultValue;
		}

        // 获得DropDownList中的Text
        private string GetComBoxText(QueryParams AQueryParam, string ADefaultValue) {
            // An empty list gives empty text. A value not found in the list falls back to the
            // first item's text, the same item IniComBox selects by default.
            if (AQueryParam.dropListData.Count <= 0) return "";
            // The match is on value, with text as the result. For example, items with value "1"
            // and text "Yes" and value "0" and text "No" give "No" for "0", and "Yes" for an
            // unknown "9".
            for (int j = 0; j < AQueryParam.dropListData.Count; j++) {
                if (AQueryParam.dropListData[j].value == ADefaultValue) return AQueryParam.dropListData[j].text;
            }
            return AQueryParam.dropListData[0].text;
        }

		// 加载过滤分组
		private void LoadTreeData(int AId = -1) {
		    // Replacing DataSource rebuilds the nodes, so the selection is restored afterwards
		    // through LocateTreeNode.
		    Form.tvParamGroup.DataSource = Service.LoadTreeData(FCanSaveQuery, FPlugInLoad, FModuleName);
            // The id passed in is the group to reselect; -1 selects the first group when one
            // exists.
            LocateTreeNode(AId);
        }

		// 定位过滤分组节点
		private void LocateTreeNode(int AId) {
            // With an empty tree the selection is left as it is and no icon is drawn.
            if (Form.tvParamGroup.ChildNodes.Count == 0) return;
            bool findNode = false;
            // Only the top-level ChildNodes are searched, so the groups are handled as a flat
            // list.
            for (int i = 0; i < Form.tvParamGroup.ChildNodes.Count; i++) {
				// Node Data is assumed to be a HashObject with an "Id"; any other data type gives
				// a null reference here.
				if (AId == (Form.tvParamGroup.ChildNodes[i].Data as HashObject).GetValue<int>("Id")) {
                    findNode = true;
                    Form.tvParamGroup.SelectedNode = Form.tvParamGroup.ChildNodes[i];
                    // Only the newly selected node is redrawn here; the other nodes get their
                    // icons through DoTreeNodeRendering or RefTreeNodeIcon.
                    RenderNode(Form.tvParamGroup.ChildNodes[i]);
					break;
				}
			}
            if (!findNode) {
                // An id that no node carries, including -1, falls back to the first group.
                Form.tvParamGroup.SelectedNode = Form.tvParamGroup.ChildNodes[0];
                RenderNode(Form.tvParamGroup.ChildNodes[0]);
            }
		}

		// 加载过滤参数
		private void LoadQueryParam() {
			// Reset before the loop, so the flag reflects only the list being loaded;
			// ReSetCondition uses it to make room for the extra date-range row.
			FHasDateInterval = false;
			FControlParamList.Clear();
            // The service returns one row per parameter definition, in the order the controls are
            // later built and laid out.
            IList paramsList = Service.LoadQueryParam(FPlugInLoad, FModuleName);
			
            // The four custom-field visibility flags are read once, before the loop, and apply to
            // the whole list.
            bool custom1 = Galbenia.Windows.Common.ClientSettings.Custom1Visible;
			bool custom2 = Galbenia.Windows.Common.ClientSettings.Custom2Visible;
			bool custom3 = Galbenia.Windows.Common.ClientSettings.Custom3Visible;
			bool custom4 = Galbenia.Windows.Common.ClientSettings.Custom4Visible;
            string customName = string.Empty;
            for (int i = 0; i < paramsList.Count; i++) {
				// Every row must be a HashObject; with any other data the as-cast gives null and
				// the next read throws.
				HashObject node = paramsList[i] as HashObject;
				customName = node.GetValue<string>("customcaption");
				// This switch only acts on the four custom types: it either drops the row or
				// replaces the server's caption with the client's caption for that field. All
				// other types keep customcaption.
				switch (node.GetValue<BasicType>("basictype")) {
                case BasicType.Custom1Type:
                    // continue skips the rest of this iteration, so a hidden custom field never
                    // reaches FControlParamList.
                    if (!custom1) continue;
                    customName = Galbenia.Windows.Common.ClientSettings.Custom1Caption;
                    break;
                case BasicType.Custom2Type:
                    if (!custom2) continue;
                    customName = Galbenia.Windows.Common.ClientSettings.Custom2Caption;
                    break;
                case BasicType.Custom3Type:
                    if (!custom3) continue;
                    customName = Galbenia.Windows.Common.ClientSettings.Custom3Caption;
                    break;
                case BasicType.Custom4Type:
                    if (!custom4) continue;
                    customName = Galbenia.Windows.Common.ClientSettings.Custom4Caption;
                    break;
				}

				QueryParams qp = new QueryParams();
				// id links this definition to FCurShowParam keys, to the ParamsId of each control
				// and to the Record Id that PackageXml writes.
				qp.Id = node.GetValue<int>("id");
				// For a date range, Name holds two names separated by ';', which AddDateRages
				// splits for the begin and end editors.
				qp.Name = node.GetValue<string>("paramname");
				qp.ParamCaption = node.GetValue<string>("paramcaption");
                qp.CustomCaption = customName;
                // CustomCaption is always filled, with ParamCaption as the fallback, so later code
                // can use it as the label without a null check.
                if (string.IsNullOrEmpty(qp.CustomCaption)) qp.CustomCaption = qp.ParamCaption;
				// queryparam is read as a ParamsName; its ToString() is the PageParams key and the
				// editor DataField for this parameter.
				qp.paramName = node.GetValue<ParamsName>("queryparam");
				qp.basicType = node.GetValue<BasicType>("basictype");
				// Only an exact 1 counts as true for this flag and the other integer flags below;
				// 0, 2 or -1 all give false.
				qp.IsDateInterval = node.GetValue<int>("isdateinterval") == 1;
				qp.MinValue = node.GetValue<string>("minvalue");
				qp.MaxValue = node.GetValue<string>("maxvalue");
				qp.Required = node.GetValue<int>("required") == 1;
				qp.CanModifyLabel = node.GetValue<int>("canmodifylabel") == 1;
				qp.Fixed = node.GetValue<int>("fixed") == 1;
                qp.SysDefaultShow = node.GetValue<int>("sysdefaultshow") == 1;
				qp.Digit = node.GetValue<int>("digit");
				qp.MaxLength = node.GetValue<int>("maxlength");
				// Vchtype is handed to the selector as its Vchtype page parameter in
				// ReSetCondition.
				qp.Vchtype = node.GetValue<string>("vchtype");
				qp.LabelQueryType = node.GetValue<LabelQueryType>("labelquerytype");
                // "notapplicable" holds versions wrapped in semicolons, such as ";2;5;"; the
                // parameter is marked not applicable when the current version appears between two
                // semicolons. A null value throws here.
                qp.NotApplicable = node.GetValue<string>("notapplicable").Contains(";" + VersionSystem.PubVersion2.ToString() + ";");
                // Tag defaults to 0 and is later passed to the fee selector as its vchtype page
                // parameter in LoadOtype.
                qp.Tag = node.GetValue<int>("tag", 0);
				// Trim throws if the server sends no "selectoptions" value, so the field must at
				// least be an empty string.
				string selectOptions = node.GetValue<string>("selectoptions").Trim();
				if (!string.IsNullOrEmpty(selectOptions)) {
					if (qp.selectOptions == null) qp.selectOptions = new List<BaseSelectOption>();
                    qp.selectOptions.Clear();
					// The options are a comma list of integers, each cast to BaseSelectOption; for
					// example "1,4" gives two options.
					string[] strArr = selectOptions.Split(',');
					foreach (string s in strArr) 
                        qp.selectOptions.Add((BaseSelectOption)AppUtils.ToInt32(s));
				}

				// Both branches below give DefaultValue the "begin;end" form that AddDateRages,
				// DoInstantQuery and SetParamsDefaultValue split on ';'.
				if (qp.IsDateInterval) {
					FHasDateInterval = true;
                    DefaultDateType defaultDateBegin = (DefaultDateType)node.GetValue<int>("defaultdatetype");
                    // The end reads its own type from deenddatetype, while the begin reuses
                    // defaultdatetype, the key a single date also uses.
                    DefaultDateType defaultDateEnd = (DefaultDateType)node.GetValue<int>("deenddatetype");
                    // deneedotherdate is read as a bool, unlike the integer 0/1 flags above.
                    bool deNeedOtherDate = node.GetValue<bool>("deneedotherdate");
                    if (deNeedOtherDate) {
                        DefaultDateType defaultDateOther = (DefaultDateType)node.GetValue<int>("deotherdatetype");
                        // When a third "other" date is needed, the range is widened to include it.
                        // For example begin 03-01, end 03-31 and other 04-05 give "03-01;04-05". A
                        // date that fails to parse falls back to now.
                        DateTime beginDate = DateTime.TryParse(GetDefaultDate(defaultDateBegin), out beginDate) ? beginDate : DateTime.Now;
                        DateTime endDate = DateTime.TryParse(GetDefaultDate(defaultDateEnd), out endDate) ? endDate : DateTime.Now;
                        DateTime otherDate = DateTime.TryParse(GetDefaultDate(defaultDateOther), out otherDate) ? otherDate : DateTime.Now;
                        if (beginDate > otherDate) beginDate = otherDate;
                        if (endDate < otherDate) endDate = otherDate;
                        // This branch always writes yyyy-MM-dd, because both ends have been parsed
                        // into DateTime values.
                        qp.DefaultValue = beginDate.ToString("yyyy-MM-dd") + ";" + endDate.ToString("yyyy-MM-dd");
                    }
                    else {
                        // Without the other date, the two default strings are joined unparsed, so
                        // whatever format GetDefaultDate returns goes into the "begin;end" value.
                        qp.DefaultValue = GetDefaultDate(defaultDateBegin) + ";" + GetDefaultDate(defaultDateEnd);
                    }
				}
                else if (qp.basicType == BasicType.DateType) {
                    DefaultDateType defaultDateType = (DefaultDateType)node.GetValue<int>("defaultdatetype");
                    // A single date takes its default straight from GetDefaultDate, in whatever
                    // format that returns.
                    qp.DefaultValue = GetDefaultDate(defaultDateType);
                }
                else qp.DefaultValue = node.GetValue<string>("defaultvalue");

				if (qp.basicType == BasicType.DictionaryList) {
					qp.dropListData.Clear();
					string dropList = node.GetValue<string>("dropdownlist").Trim();
                    string versionStr = "", tempDropName = "";
					// Items are separated by ';'. Each item is "value,text" or just "text", and an
					// optional ":versions" suffix limits it to certain versions.
					string[] dropListArr = dropList.Split(';');
                    // Each item may end in ":versions". For example "1,Yes:.2.3." splits into
                    // "1,Yes" and ".2.3.", while "No" has no version limit.
                    foreach (string s in dropListArr) {
                        if (s.Contains(":")) {
                            tempDropName = s.Split(':')[0];
                            versionStr = s.Split(':')[1];
                        }
                        else {
                            versionStr = "";
                            tempDropName = s;
                        }
                        // 去掉不适用的版本
                        if (!string.IsNullOrEmpty(versionStr) && !versionStr.Contains("."+ VersionSystem.PubVersion2.ToString() +".")) continue;  
						// The version list uses '.' as its delimiter, unlike notapplicable:
						// ".2.3." keeps the item only when PubVersion2 is 2 or 3.
						DropDataList dll;
						// In "value,text" the part before the comma is the value, for example
						// "1,是" gives value "1" and text "是". The DropDataList constructor takes
						// (text, value).
						if (tempDropName.Contains(",")) dll = new DropDataList(tempDropName.Split(',')[1], tempDropName.Split(',')[0]);
						else dll = new DropDataList(tempDropName, tempDropName);
						qp.dropListData.Add(dll);
                    }
				}
				// Every definition that survives the custom-field filter is added, including those
				// marked NotApplicable; only the default branch of RefreshParam tests that flag.
				FControlParamList.Add(qp);
			}
		}
	
		// 刷新过滤参数
		private void RefreshParam(int AId = -1) {
			// 默认的
			FCurShowParam.Clear();
			// FCurShowParam is rebuilt from scratch on every call, so its key set is exactly the
			// set of controls ReSetCondition builds next.
			if (AId < 0) {
				for (int i = 0; i < FControlParamList.Count; i++) {
                    // Without a group, only parameters marked to show by default and applicable to
                    // this version are shown, each with its default value.
                    if (FControlParamList[i].SysDefaultShow && !FControlParamList[i].NotApplicable) FCurShowParam.Add(FControlParamList[i].Id, FControlParamList[i].DefaultValue);
				}
			} else {
				// For a saved group the service returns the stored rows, each a parameter id and
				// the saved value string; only these parameters get controls.
				IList paramsList = Service.LoadCurrParam(FPlugInLoad, AId);
				for (int i = 0; i < paramsList.Count; i++) {
					HashObject node = paramsList[i] as HashObject;
					// A group that stores the same parameter id twice makes Dictionary.Add throw.
					FCurShowParam.Add(node.GetValue<int>("paramsid"), node.GetValue<string>("paramsvalue"));
				}
			}
            // The instant-query checkbox follows the selected node's flag, not the group id passed
            // in, so it is left unchanged when no node is selected.
            if (Form.tvParamGroup.SelectedNode != null) {
                // The flag is read from the selected node's data, false when absent, and it
                // overwrites any value DoFormLoaded set earlier.
                FInstantQuery = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<bool>("InstantQuery", false);
                Form.chkInstantQuery.IsChecked = FInstantQuery;
            }
		}

		// 增加日期区间控件
		private void AddDateRages(VPanel parentPanel, QueryParams AQueryParam, string ADefaultValue) {
			// The preset dropdown is a separate item placed directly in the parent panel, above
			// the range editors; it sets no DataField of its own.
			parentPanel.Items.Add(GetDateSpaceEdit(AQueryParam));
			
			HPanel hp = new HPanel();
            // dropdownEdit_Change, DobtnOKClick and PackageXml all search for this exact name;
            // renaming it breaks them.
            hp.Name = "DateSpacePanel";
            CMDateEdit beginEdit = new CMDateEdit();
            beginEdit.ShowLabel = true;
            // selectOptions travels in Tag, as it does for the other editors built in
            // ReSetCondition.
            beginEdit.Tag = AQueryParam.selectOptions;
            beginEdit.LabelAlignLength = AQueryParam.labelAlignLength;
            // Range editors always use the fixed BeginDate and EndDate fields, not the parameter's
            // own name, so PageParams holds only one range.
            beginEdit.DataField = ParamsName.BeginDate.ToString();
            // Convert.ToDateTime throws when MinValue or MaxValue is not a date, so these strings
            // must be empty or valid dates.
            if (!string.IsNullOrEmpty(AQueryParam.MinValue)) beginEdit.MinValue = Convert.ToDateTime(AQueryParam.MinValue);
            if (!string.IsNullOrEmpty(AQueryParam.MaxValue)) beginEdit.MaxValue = Convert.ToDateTime(AQueryParam.MaxValue);
            
            // Name holds the two parameter names as "begin;end"; a name without ';' throws at
            // strArr[1].
            string[] strArr = AQueryParam.Name.Split(';');
            string tmpValue;
            // A date the user asked to remember (SysDef) takes priority over the value passed in,
            // and the result is then clamped to MinValue/MaxValue.
            tmpValue = string.IsNullOrEmpty(SysDef.BeginDate) ? ADefaultValue.Split(';')[0] : SysDef.BeginDate;
            tmpValue = this.CheckMinDate(AQueryParam.MinValue, tmpValue);
            tmpValue = this.CheckMaxDate(AQueryParam.MaxValue, tmpValue);
            beginEdit.Text = tmpValue;
            // DefaultValue is what DoDateEditLostFocus restores when the text is cleared or
            // invalid.
            beginEdit.DefaultValue = beginEdit.Text;
            beginEdit.LostFocus += new EventHandler(DoDateEditLostFocus);
            beginEdit.Width = 102.48;
            beginEdit.IsTabStop = false;
            // ParamsId, ParamName and DateInterval are what PackageXml writes; DateInterval tells
            // it which half of the "begin;end" pair this editor supplies.
            beginEdit.ParamsId = AQueryParam.Id;
            beginEdit.ParamName = strArr[0];
            beginEdit.DateInterval = DateIntervalType.Begin;
            beginEdit.Change += new EventHandler(DoDataChange);
            hp.Items.Add(beginEdit);

            CMDateEdit endEdit = new CMDateEdit();
            endEdit.ShowLabel = true;
            endEdit.Label = "至 ";
            endEdit.Tag = AQueryParam.selectOptions;
            endEdit.LabelAlignLength = AQueryParam.labelAlignLength;
            endEdit.DataField = ParamsName.EndDate.ToString();
            if (!string.IsNullOrEmpty(AQueryParam.MinValue)) endEdit.MinValue = Convert.ToDateTime(AQueryParam.MinValue);
            if (!string.IsNullOrEmpty(AQueryParam.MaxValue)) endEdit.MaxValue = Convert.ToDateTime(AQueryParam.MaxValue);
            // The end comes from the second part of the string; for "2024-03-01;2024-03-31" it is
            // 2024-03-31 unless SysDef.EndDate is set.
            tmpValue = string.IsNullOrEmpty(SysDef.EndDate) ? ADefaultValue.Split(';')[1] : SysDef.EndDate;
            tmpValue = this.CheckMinDate(AQueryParam.MinValue, tmpValue);
            tmpValue = this.CheckMaxDate(AQueryParam.MaxValue, tmpValue);
            endEdit.Text = tmpValue;
            endEdit.DefaultValue = endEdit.Text;
            endEdit.LostFocus += new EventHandler(DoDateEditLostFocus);
            endEdit.Width = 102.48;
            endEdit.IsTabStop = false;
            endEdit.ParamsId = AQueryParam.Id;
            endEdit.ParamName = strArr[1];
            endEdit.DateInterval = DateIntervalType.End;
            endEdit.Change += new EventHandler(DoDataChange);
            hp.Items.Add(endEdit);
			// The panel follows the dropdown, so the preset list and the two editors sit one above
			// the other in vControlParent.
			parentPanel.Items.Add(hp);
            // When a remembered date is in use, the "save date" box starts checked, so confirming
            // keeps remembering it.
            if (Form.chkSaveDate.IsVisible && (!string.IsNullOrEmpty(SysDef.BeginDate) || !string.IsNullOrEmpty(SysDef.EndDate))) Form.chkSaveDate.IsChecked = true;

		}

		// 获取日期
		private string GetDefaultDate(DefaultDateType dateType) {
			// Converts a default-date kind into a date string. Form date values are turned into
			// text with ToString(), so their format follows the value's type and the current
			// culture. LoadQueryParam either parses these strings or joins them as they are.
			switch (dateType) {
			case DefaultDateType.JxcBeginDate:
				return Form.JxcBeginDate.Value.ToString();
			case DefaultDateType.JxcEndDate:
				return Form.JxcEndDate.Value.ToString();
			case DefaultDateType.BeginDate:
				return Form.BeginDate.Value.ToString();
			case DefaultDateType.EndDate:
				return Form.EndDate.Value.ToString();
			case DefaultDateType.LoginDate:
				// The log-on date is already a string and is returned unchanged; any kind with no
				// case also uses it.
				return GlobalStaticParams.CurrLogOnDate;
			case DefaultDateType.YearBeginDate:
				return Form.YearBeginDate.Value.ToString();
			case DefaultDateType.YearEndDate:
				return Form.YearEndDate.Value.ToString();
			case DefaultDateType.IniStartDate:
				return Form.IniStartDate.Value.ToString();
			case DefaultDateType.IniEndDate:
				return Form.IniEndDate.Value.ToString();
            case DefaultDateType.LogOnPeriodBeginDate:
                return Form.LogOnPeriodBeginDate.Value.ToString();
			default:
				return GlobalStaticParams.CurrLogOnDate;
			}
		}

        // 校验最大日期
        private string CheckMaxDate(string maxDate, string value) {
            // Returns the value or the bound itself, never a reformatted date. An empty bound or
            // an empty value passes through; otherwise both are parsed with DateTime.Parse, which
            // throws on non-dates. For example, max 2024-06-30 and value 2024-07-15 give
            // "2024-06-30".
            if (string.IsNullOrEmpty(maxDate)) return value;
            else if (string.IsNullOrEmpty(value)) return value;
            else if (DateTime.Parse(value) > DateTime.Parse(maxDate)) return maxDate;
            else return value;
         }

        // 校验最小日期
        private string CheckMinDate(string minDate, string value) {
            // Works like CheckMaxDate on the lower side. For example, min 2024-01-01 and value
            // 2023-12-20 give "2024-01-01", and a value equal to the bound is kept.
            if (string.IsNullOrEmpty(minDate)) return value;
            else if (string.IsNullOrEmpty(value)) return value;
            else if (DateTime.Parse(value) < DateTime.Parse(minDate)) return minDate;
            else return value;
        }

		// 获取日期区间选项按钮
        private DropDownEdit GetDateSpaceEdit(QueryParams AQueryParam) {
			// Builds the preset list for a range: seven items, each with a fixed value string that
			// dropdownEdit_Change maps to a pair of DateCommon begin and end days.
			DropDownEdit ddEdit = new DropDownEdit();
            // The parameter's caption labels the dropdown, so the range shows its caption once
            // above both editors.
            ddEdit.Label = AQueryParam.CustomCaption;
            ddEdit.Width = defaultControlWidth;
            ddEdit.DropDownStyle = DropDownStyle.DropDownList;
            ddEdit.Items.Clear();
            ListItem item = new ListItem();
            item.Text = "本周";
            item.Value = "week";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "上周";
            item.Value = "lastweek";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "本月";
            item.Value = "month";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "上月";
            item.Value = "lastmonth";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "本季";
            // "querter" and "lastquerter" must match the case labels in dropdownEdit_Change
            // exactly.
            item.Value = "querter";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "上季";
            item.Value = "lastquerter";
            ddEdit.Items.Add(item);
            item = new ListItem();
            item.Text = "本年";
            item.Value = "year";
            ddEdit.Items.Add(item);
            // Index 2 is the "month" item. Change is attached on the next line, after this
            // assignment, so setting the first selection does not reach dropdownEdit_Change.
            ddEdit.SelectedIndex = 2;
            ddEdit.Change += new EventHandler(dropdownEdit_Change);
			return ddEdit;
		}

		// 区间选项事件
		void dropdownEdit_Change(object sender, EventArgs e) {
            // The cases come in begin and end pairs, so either both strings are set or both stay
            // empty.
            string beginDayStr = "", endDayStr = "";
            // The selected item's Value, not its displayed text, chooses the range.
            switch ((sender as DropDownEdit).Value.ToString()) {
            case "week":
                beginDayStr = DateCommon.Monday;
                endDayStr = DateCommon.Sunday;
				break;
            case "lastweek":
                beginDayStr = DateCommon.LastMonday;
                endDayStr = DateCommon.LastSunday;
				break;
            case "month":
                beginDayStr = DateCommon.MonthFirstDay;
                endDayStr = DateCommon.MonthEndDay;
				break;
            case "lastmonth":
                beginDayStr = DateCommon.LastMonthFirstDay;
                endDayStr = DateCommon.LastMonthEndDay;
				break;
            case "querter":
                beginDayStr = DateCommon.QuarterBeginDay;
                endDayStr = DateCommon.QuarterEndDay;
				break;
            case "lastquerter":
                beginDayStr = DateCommon.LastQuarterBeginDay;
                endDayStr = DateCommon.LastQuarterEndDay;
				break;
            case "year":
                beginDayStr = DateCommon.YearBeginDay;
                endDayStr = DateCommon.YearEndDay;
				break;
			}
            // An unknown value leaves both strings empty, so no editor changes, yet the dialog is
            // still marked as modified.
            if (!string.IsNullOrEmpty(beginDayStr) && !string.IsNullOrEmpty(endDayStr)) {
                // Every DateSpacePanel in vControlParent is updated, and inside each panel only
                // DateEdit items are touched, matched by their DataField.
                for (int i = 0; i < Form.vControlParent.Items.Count; i++) {
                    if (Form.vControlParent.Items[i] is HPanel && (Form.vControlParent.Items[i] as HPanel).Name.Equals("DateSpacePanel")) {
                        for (int j = 0; j < (Form.vControlParent.Items[i] as HPanel).Items.Count; j++) {
                            if ((Form.vControlParent.Items[i] as HPanel).Items[j] is DateEdit) {
                                DateEdit bEdit = (Form.vControlParent.Items[i] as HPanel).Items[j] as DateEdit;
                                if (bEdit.DataField == ParamsName.BeginDate.ToString()) {
                                    DateTime beginDay = AppUtils.ToDateTime(beginDayStr);
                                    // Presets are clamped to the editor's own bounds. For example,
                                    // with MinValue 2024-01-15, "month" giving 2024-01-01 makes
                                    // the begin editor show 2024-01-15.
                                    if (bEdit.MinValue.HasValue && beginDay < bEdit.MinValue.Value) bEdit.Text = AppUtils.ToDateTime(bEdit.MinValue).ToString("yyyy-MM-dd");
                                    else if (bEdit.MaxValue.HasValue && beginDay > bEdit.MaxValue.Value) bEdit.Text = AppUtils.ToDateTime(bEdit.MaxValue).ToString("yyyy-MM-dd");
                                    else bEdit.Text = beginDayStr;
                                }
                                else if (bEdit.DataField == ParamsName.EndDate.ToString()) {
                                    DateTime endDay = AppUtils.ToDateTime(endDayStr);
                                    if (bEdit.MinValue.HasValue && endDay < bEdit.MinValue.Value) bEdit.Text = AppUtils.ToDateTime(bEdit.MinValue).ToString("yyyy-MM-dd");
                                    else if (bEdit.MaxValue.HasValue && endDay > bEdit.MaxValue.Value) bEdit.Text = AppUtils.ToDateTime(bEdit.MaxValue).ToString("yyyy-MM-dd");
                                    else bEdit.Text = endDayStr;
                                }
                            }
                        }
                    }
                }
            }
			// Any preset choice counts as an edit, which lets DoBeforeSelectionChange record the
			// group for the save prompt.
			if (!FModified) FModified = true;
        }

		// 获取日期的默认值
        internal void DoDateEditLostFocus(object sender, EventArgs e) {
			if (!(sender is DateEdit)) return;
            // An editor that allows blank text, such as a hidden date, is left exactly as typed.
            if (sender is CMDateEdit) { if ((sender as CMDateEdit).CanBlackText) return; }
            DateTime rs = new DateTime();
            // Text that does not parse is blanked first, so the same fallback below handles both
            // bad and empty input.
            if (DateTime.TryParse((sender as DateEdit).Text.Trim(), out rs)) {
                // Dates before 1899-12-31 are treated as empty.
                if (rs < AppUtils.ToDateTime("1899-12-31")) (sender as DateEdit).Text = "";
            } else (sender as DateEdit).Text = "";
            if ((sender as DateEdit).Text.Trim() == "") {
                // For example, typing "abc" blanks the text, which is then restored to the
                // editor's DefaultValue, or to today's date when that default is empty.
                if ((sender as DateEdit).DefaultValue.ToString() != "") (sender as DateEdit).Text = (sender as DateEdit).DefaultValue.ToString();
                else (sender as DateEdit).Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
		}

		// 初始化下拉框
        private void IniComBox(QueryParams AQueryParam, DropDownEdit ddEdit, string ADefaultValue) {
            // index stays -1 when nothing matches, which the selection step after the loop treats
            // as "use the first item".
            int index = -1;
            for (int j = 0; j < AQueryParam.dropListData.Count; j++) {
                ListItem item = new ListItem();
                item.Value = AQueryParam.dropListData[j].value;
                item.Text = AQueryParam.dropListData[j].text;
                ddEdit.Items.Add(item);
                // The loop does not stop at a match, so when a value appears more than once the
                // last matching item is selected.
                if (AQueryParam.dropListData[j].value == ADefaultValue) index = j;
            }
            // A value not in the list selects the first item, matching GetComBoxText's fallback.
            if (index >= 0) ddEdit.SelectedIndex = index;
            else ddEdit.SelectedIndex = 0;
        }

        // 获取日期参数的默认值（取系统保存的值）
        private string GetQuerySavedDate(ParamsName paramsName, string ADefaultValue = "") {
            // Called with no default, as ReSetCondition does, an empty result means no date is
            // remembered for this parameter.
            switch (paramsName) {
            case ParamsName.BeginDate: 
                ADefaultValue = string.IsNullOrEmpty(SysDef.BeginDate) ? ADefaultValue : SysDef.BeginDate; break;
            case ParamsName.EndDate: 
                ADefaultValue = string.IsNullOrEmpty(SysDef.EndDate) ? ADefaultValue : SysDef.EndDate; break;
            case ParamsName.ProDate:
                ADefaultValue = string.IsNullOrEmpty(SysDef.ProDate) ? ADefaultValue : SysDef.ProDate; break;
            case ParamsName.KDate1:
            case ParamsName.KDate2:
            case ParamsName.KDate3:
            case ParamsName.KDate4: 
                ADefaultValue = string.IsNullOrEmpty(SysDef.OtherDate) ? ADefaultValue : SysDef.OtherDate; break;
            }
            // Parameters that are not remembered dates fall through the switch and get
            // ADefaultValue back unchanged.
            return ADefaultValue;
        }

		// 清空过滤窗体控件重置
		private void ReSetCondition() {
			// The old controls are removed before any new ones are added, so DobtnOKClick and
			// PackageXml only ever see the current set.
			DestoryControl();
			// 设置控件高度和布局控件所需的行数
            double controlHeight;
			// Room is kept for at least 3 rows, plus one row for the button and one more for a
			// date range, at 25 px each; for example 5 items with a range give (5+2)*25 = 175 px.
			// The panel is never shorter than 125.
			int rowNum = FCurShowParam.Count <= DefaultShowNum ? DefaultShowNum : FCurShowParam.Count;
            if (FHasDateInterval) controlHeight = (rowNum + 2) * 25;
            else controlHeight = (rowNum + 1) * 25;
            Form.vControlParent.Height = controlHeight < DefaultMinHeight ? DefaultMinHeight : controlHeight;
            // The tree is 10 px taller than the panel minus 38, which lines it up beside the
            // controls.
            if (FCanSaveQuery) Form.tvParamGroup.Height = controlHeight + 10 - 38;
            // The rebuilt controls start unmodified; callers that count the rebuild as an edit,
            // such as the more-conditions Ok handler, set FModified again afterwards.
            FModified = false;
			VPanel panel = Form.vControlParent;
            // Controls appear in FControlParamList order, the order the server returned, not in
            // the order of FCurShowParam.
            for (int i = 0; i < FControlParamList.Count; i++) {
				string curValue = "";
				QueryParams fm = FControlParamList[i];
                // Parameters not in FCurShowParam get no control.
                if (!FCurShowParam.TryGetValue(fm.Id, out curValue)) continue;
                // Without saving rights, stored group values are ignored and the default is used
                // below, unless PageParams supplies one.
                if (!FCanSaveQuery) curValue = string.Empty;
				// After the first query, the values the caller last used (in PageParams) replace
				// stored ones, so reopening the dialog shows the current filter.
				if (!FFirstQuery) {
					// A range only takes the caller's dates when both BeginDate and EndDate are
					// non-empty; otherwise the stored or default value stays.
					if (fm.basicType == BasicType.DateType && fm.IsDateInterval) {
                        if (!string.IsNullOrEmpty(PageParams.GetValue<string>(ParamsName.BeginDate.ToString(), "")) && !string.IsNullOrEmpty(PageParams.GetValue<string>(ParamsName.EndDate.ToString(),""))) 
                            curValue = string.Format("{0};{1}", PageParams.GetValue<string>(ParamsName.BeginDate.ToString(), ""), PageParams.GetValue<string>(ParamsName.EndDate.ToString(), ""));
					} else if (fm.basicType == BasicType.OType) {
						// For a fee parameter, the id from its own key and the rec from OTypeRec
						// are joined again. For example, id "00012" and rec 7 give "00012,7".
						if (PageParams.ContainsKey(fm.paramName.ToString())) curValue = PageParams.GetValue<string>(fm.paramName.ToString(), "");
						// OTypeRec is appended to rebuild the "id,rec" form that LoadOtype splits.
						if (PageParams.ContainsKey("OTypeRec")) curValue += string.Format(",{0}", PageParams.GetValue<string>("OTypeRec", "0"));
					} else {
                        // The caller's value is used only when its key exists in PageParams; an
                        // existing but empty value still falls back to the default below.
                        if (PageParams.ContainsKey(fm.paramName.ToString())) curValue = PageParams.GetValue<string>(fm.paramName.ToString(), "");
					}
				}
				// Any value that is still empty takes the definition's DefaultValue, so a blank
				// control needs a blank default too.
				if (string.IsNullOrEmpty(curValue)) curValue = fm.DefaultValue;
				switch (fm.basicType) {
                case BasicType.DateType:
                    // A range replaces the single editor with the preset list plus a begin and end
                    // editor.
                    if (fm.IsDateInterval)
                        AddDateRages(panel, fm, curValue);
                    else {
                        CMDateEdit dateEdit = new CMDateEdit();
                        dateEdit.Width = defaultControlWidth;
                        dateEdit.Label = fm.CustomCaption;
                        dateEdit.Tag = fm.selectOptions;
                        dateEdit.ValueType = Galbenia.Windows.Controls.ValueType.String;
                        dateEdit.DataField = fm.paramName.ToString();
                        if (!string.IsNullOrEmpty(fm.MinValue)) dateEdit.MinValue = Convert.ToDateTime(fm.MinValue);
                        if (!string.IsNullOrEmpty(fm.MaxValue)) dateEdit.MaxValue = Convert.ToDateTime(fm.MaxValue);
                        // A remembered date beats curValue; hasSavedDate records that so the save-date box
                        // can be checked.
                        string tmpValue = GetQuerySavedDate(fm.paramName);
                        // Only a remembered date sets the save-date checkbox; a value from the
                        // group or from PageParams does not.
                        bool hasSavedDate = !string.IsNullOrEmpty(tmpValue);
                        tmpValue = hasSavedDate ? tmpValue : curValue;
                        tmpValue = this.CheckMinDate(fm.MinValue, tmpValue);
                        tmpValue = this.CheckMaxDate(fm.MaxValue, tmpValue);
                        dateEdit.Text = tmpValue;
                        dateEdit.DefaultValue = dateEdit.Text;
                        dateEdit.LostFocus += new EventHandler(DoDateEditLostFocus);
                        dateEdit.ParamsId = fm.Id;
                        // A single date keeps the whole Name as its ParamName, unlike a range,
                        // which splits it.
                        dateEdit.ParamName = fm.Name;
                        dateEdit.Change += new EventHandler(DoDataChange);
                        panel.Items.Add(dateEdit);
                        if (Form.chkSaveDate.IsVisible && hasSavedDate) Form.chkSaveDate.IsChecked = true;
                    }
                    break;
                // A hidden date is built like a single date but starts with an empty DefaultValue
                // and allows blank text.
                case BasicType.HideDateTime:
                    CMDateEdit hideDateEdit = new CMDateEdit();
                    hideDateEdit.Width = defaultControlWidth;
                    hideDateEdit.Label = fm.CustomCaption;
                    hideDateEdit.Tag = fm.selectOptions;
                    hideDateEdit.ValueType = Galbenia.Windows.Controls.ValueType.String;
                    hideDateEdit.DataField = fm.paramName.ToString();
                    if (!string.IsNullOrEmpty(fm.MinValue)) hideDateEdit.MinValue = Convert.ToDateTime(fm.MinValue);
                    if (!string.IsNullOrEmpty(fm.MaxValue)) hideDateEdit.MaxValue = Convert.ToDateTime(fm.MaxValue);
                    string hidedateValue = GetQuerySavedDate(fm.paramName);
                    bool hdflag = !string.IsNullOrEmpty(hidedateValue);
                    hidedateValue = hdflag ? hidedateValue : curValue;
                    hidedateValue = this.CheckMinDate(fm.MinValue, hidedateValue);
                    hidedateValue = this.CheckMaxDate(fm.MaxValue, hidedateValue);
                    hideDateEdit.Text = hidedateValue;
                    // A hidden date has no fallback default and allows blank text, so
                    // DoDateEditLostFocus leaves it empty.
                    hideDateEdit.DefaultValue = "";
                    hideDateEdit.LostFocus += new EventHandler(DoDateEditLostFocus);
                    hideDateEdit.CanBlackText = true;
                    hideDateEdit.ParamsId = fm.Id;
                    hideDateEdit.ParamName = fm.Name;
                    hideDateEdit.Change += new EventHandler(DoDataChange);
                    panel.Items.Add(hideDateEdit);
                    if (Form.chkSaveDate.IsVisible && hdflag) Form.chkSaveDate.IsChecked = true;
                    break;
                // A plain text parameter shows the value exactly as stored, with no lookup.
                case BasicType.InstanceofCaption:
                    CMTextEdit textEdit = new CMTextEdit();
                    textEdit.Width = defaultControlWidth;
                    textEdit.Label = fm.CustomCaption;
                    textEdit.Tag = fm.selectOptions;
                    textEdit.LabelAlignLength = fm.labelAlignLength;
                    textEdit.DataField = fm.paramName.ToString();
                    textEdit.Text = curValue;
                    textEdit.ParamsId = fm.Id;
                    textEdit.ParamName = fm.Name;
                    textEdit.Change += new EventHandler(DoDataChange);
                    textEdit.IsTrimmingText = false;
                    panel.Items.Add(textEdit);
                    break;
                // The list items come from dropListData, which was filtered by version in
                // LoadQueryParam.
                case BasicType.DictionaryList:
                    CMDropDownEdit dropdownEdit = new CMDropDownEdit();
                    dropdownEdit.Width = defaultControlWidth;
                    dropdownEdit.Label = fm.CustomCaption;
                    dropdownEdit.Tag = fm.selectOptions;
                    dropdownEdit.LabelAlignLength = fm.labelAlignLength;
                    dropdownEdit.DataField = fm.paramName.ToString();
                    dropdownEdit.DropDownStyle = DropDownStyle.DropDownList;
                    // The items bind their value to "value" and their display to "text", the two
                    // properties IniComBox fills.
                    dropdownEdit.DataValueField = "value";
                    dropdownEdit.DataTextField = "text";
                    dropdownEdit.ParamsId = fm.Id;
                    dropdownEdit.ParamName = fm.Name;
                    dropdownEdit.Change += new EventHandler(DoDataChange);
                    // IniComBox selects the item matching curValue, or the first item when nothing
                    // matches.
                    IniComBox(fm, dropdownEdit, curValue);
                    panel.Items.Add(dropdownEdit);
                    break;
                // The checkbox carries its caption as its own text and has no Tag or selector
                // options.
                case BasicType.InstanceofName:
                    CMCheckBox checkBox = new CMCheckBox();
                    checkBox.Text = fm.CustomCaption;
                    bool boolValue = false;
                    // TryParse leaves false for "1" or "", which is why the next line handles "1"
                    // on its own; "0", "" and "false" all leave the box unchecked.
                    bool.TryParse(curValue, out boolValue);
                    // Both "1" and "true" check the box.
                    checkBox.IsChecked = AppUtils.ToInt32(curValue) == 1 ? true : boolValue;
                    checkBox.DataField = fm.paramName.ToString();
                    checkBox.ParamsId = fm.Id;
                    checkBox.ParamName = fm.Name;
                    checkBox.Change += new EventHandler(DoDataChange);
                    panel.Items.Add(checkBox);
                    break;
                // Number parameters take their bounds, scale and required flag from the
                // definition.
                case BasicType.BasicDecimal:
                    CMNumberEdit numberEdit = new CMNumberEdit();
                    numberEdit.Width = defaultControlWidth;
                    numberEdit.Label = fm.CustomCaption;
                    numberEdit.Tag = fm.selectOptions;
                    numberEdit.LabelAlignLength = fm.labelAlignLength;
                    numberEdit.DataField = fm.paramName.ToString();
                    numberEdit.Text = curValue;
                    // Both bounds are converted through double to decimal from the definition
                    // strings.
                    numberEdit.MaxValue = (decimal)AppUtils.ToDouble(fm.MaxValue);
                    numberEdit.MinValue = (decimal)AppUtils.ToDouble(fm.MinValue);
                    // Digit sets the number of decimal places, while the total precision is fixed
                    // at 14.
                    numberEdit.DecimalScale = fm.Digit;
                    numberEdit.DecimalPrecision = 14;
                    numberEdit.Required = fm.Required;
                    numberEdit.ParamsId = fm.Id;
                    numberEdit.ParamName = fm.Name;
                    numberEdit.Change += new EventHandler(DoDataChange);
                    panel.Items.Add(numberEdit);
                    break;
                // Every other type, including all the selector types, gets a selector whose lookup
                // is set up by LoadBasicType.
                default:
                    CMXWSelectorEdit xwSeEdit = new CMXWSelectorEdit();
                    xwSeEdit.Width = defaultControlWidth;
                    xwSeEdit.Label = fm.CustomCaption;
                    xwSeEdit.LabelAlignLength = fm.labelAlignLength;
                    // SelectorPageParams are the settings the selector receives when it opens its
                    // lookup.
                    IHashObject parms = xwSeEdit.SelectorPageParams;
                    // Format is always added to the selector options, and this changes the shared
                    // QueryParams object, so the option stays for later rebuilds.
                    if (fm.selectOptions == null) fm.selectOptions = new List<BaseSelectOption>() { BaseSelectOption.Format };
                    if (!fm.selectOptions.Contains(BaseSelectOption.Format)) fm.selectOptions.Add(BaseSelectOption.Format);
                    // The list passed here is the shared definition's list, including the Format
                    // option added above.
                    parms["SelectOption"] = fm.selectOptions;
                    parms["Vchtype"] = fm.Vchtype;
                    xwSeEdit.DataField = fm.paramName.ToString();
                    // DisplayField is the parameter name written twice; the Load methods put the
                    // resolved name into DataController under this key.
                    xwSeEdit.DisplayField = fm.paramName.ToString() + "" + fm.paramName.ToString();
                    // The focus stays on this selector after a choice instead of moving on.
                    xwSeEdit.AutoFocusNext = false;
                    // A required selector shows empty rather than the "nothing chosen" marker, so
                    // the required check in DobtnOKClick catches it.
                    if (fm.Required && curValue.Equals("00000")) curValue = "";
                    // Value is set before LoadBasicType, which may replace it with the id the
                    // server returns.
                    xwSeEdit.Value = curValue;
                    xwSeEdit.Required = fm.Required;
                    xwSeEdit.ParamsId = fm.Id;
                    xwSeEdit.ParamName = fm.Name;
                    xwSeEdit.Change += new EventHandler(DoDataChange);
                    // Required selectors are marked with a blue label.
                    if (fm.Required) xwSeEdit.LabelTextColor = "Blue";
                    // The type loaders write the display name into DataController under
                    // DisplayField and may replace Value with the server's typeid.
                    LoadBasicType(xwSeEdit, fm, curValue);
                    panel.Items.Add(xwSeEdit);
                    break;
				}
			}
			// The last row holds the button that opens the more-conditions dialog.
			HPanel hPanel = new HPanel();
            HSpacer hSpacer = new HSpacer();
            hSpacer.Width = 172;
            Button btnOK = new Button();
			btnOK.Text = "更多条件";
			btnOK.Click += new EventHandler(DobtnAllConditionClick);
			btnOK.Margin = new Thickness(100, 0, 0, 0);
			hPanel.Items.Add(hSpacer);
			hPanel.Items.Add(btnOK);
			panel.Items.Add(hPanel);
			// The form resets its controls before the panel renders its new items.
			Form.ResetControls();
			panel.Render();
		}

        // 更多过滤参数
        internal void DobtnAllConditionClick(object sender, EventArgs e) {
			// The config dialog receives this action's parameter list and its shown-parameter map,
			// and the rebuild after Ok reads FCurShowParam as the dialog left it.
			QueryConditionConfigAction qccAction = new QueryConditionConfigAction();
			qccAction.FControlParamList = FControlParamList;
			qccAction.FCurShowParam = FCurShowParam;
			qccAction.FPlugInLoad = FPlugInLoad;
			qccAction.Form.ShowModal();
			// The Ok handler is attached after ShowModal returns, so it only works if ShowModal
			// does not block until the dialog closes.
			qccAction.Form.Ok += delegate(object s, System.ComponentModel.CancelEventArgs ee) {
                // ReSetCondition rebuilds from FCurShowParam; FModified is then set again, because
                // the rebuild cleared it.
                ReSetCondition();
                if (!FModified) FModified = true;
                // Without saving rights, the visible set is still stored quietly in one unnamed
                // group, so the layout persists. This is queued on the dispatcher to run after the
                // rebuild.
                if (!FCanSaveQuery) {
                    System.Windows.Threading.Dispatcher control = Form.vControlParent.Dispatcher;
                    Action action = () => {
                        int gId = 0;
                        // With no group yet, an unnamed group is created with the current controls
                        // and the tree reloads on it, so later saves go to that group.
                        if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) {
                            gId = Service.SaveGroupAndDetail(FPlugInLoad, FModuleName, string.Empty, FCanSaveQuery, Form.chkInstantQuery.IsChecked, PackageXml(true));
                            LoadTreeData(gId);
                        }
                        else {
                            // With a group selected, only its detail rows are replaced; the
                            // instant-query flag is not written on this path.
                            gId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
                            Service.SaveDetail(FPlugInLoad, gId, PackageXml(true));
                        }
                    };
                    control.BeginInvoke(action);
                }
			};
        }

        // 加载基础过滤参数控件
		private void LoadBasicType(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Types listed here get their own loaders; every other type goes to the overridable
			// LoadBasicOther.
			switch (AQueryParam.basicType) {
			case BasicType.AType:
				LoadAtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.BCType:
				LoadBCtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.BSType:
				LoadBStype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.BType:
				LoadBtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.BWType:
				LoadWBtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.EType:
				LoadEtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.KType:
				LoadKtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.PType:
				LoadPtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.DType:
				LoadDtype(seEdit, AQueryParam, ADefaultValue);
				break;
            case BasicType.GZType:
                LoadGZtype(seEdit, AQueryParam, ADefaultValue);
                break;
            case BasicType.GXType:
                LoadGXtype(seEdit, AQueryParam, ADefaultValue);
                break;
            case BasicType.PositionType:
                LoadPosition(seEdit, AQueryParam, ADefaultValue);
                break;
            case BasicType.PositionType2:
                LoadPosition2(seEdit, AQueryParam, ADefaultValue);
                break;
            case BasicType.TiType:
                LoadTiType(seEdit, AQueryParam, ADefaultValue);
                break;
			default:
				LoadBasicOther(seEdit, AQueryParam, ADefaultValue);
				break;
			}
		}

        //体检类型
        private void LoadTiType(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
            // Resolves a selector value into an id and a display name. A non-required selector is
            // always processed: an empty value clears it, and a value such as "00012" is looked
            // up. A required selector with an empty value is left alone and its display is
            // cleared. Most of the loaders below follow these same steps with a different TypeName
            // and service call.
            string typeName = "";
            seEdit.TypeName = "titype";
            // A required selector with an empty value is left untouched. Otherwise the id is
            // resolved, and the server's typeid replaces the passed value.
            if (!seEdit.Required || ADefaultValue != "") {
                // The null-or-empty test also catches null, so a missing value clears the editor
                // instead of going to the service.
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
                else {
                    // The service returns a record with fullname and typeid; typeid, not the value
                    // passed in, becomes the editor's value.
                    var retVal = Service.GetTitypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
                }
                // The "00000" test runs on the typeid from the server, so a required selector
                // whose stored value resolves to "00000" is cleared.
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
            }
            // This assignment only changes the local parameter, which is not ref, so it has no
            // effect outside the method.
            ADefaultValue = typeName;
            // DisplayField, the parameter name written twice, is the DataController key for the
            // shown name; an empty string clears it.
            Form.DataController.SetValue(seEdit.DisplayField, typeName);
        }

        /// <summary>
        /// Uses the same lookup as LoadTiType but has no editor to update, and returns the full
        /// name for the instant-query summary. An empty value skips the service call and gives "",
        /// whether or not the parameter is required.
        /// </summary>
        private string GetTiTypeText(QueryParams AQueryParam, string ADefaultValue) {
            string typeName = "";
            // string.IsNullOrEmpty inside this branch can only be true for null, because "" is
            // excluded by the outer test.
            if (ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetTitypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    typeName = "";
                }
            }
            return typeName;
        }
        //部门职位
        private void LoadPosition(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
            // Uses the same steps as LoadTiType, with TypeName "Position" and GetPositionName;
            // PositionType is routed here by LoadBasicType.
            string typeName = "";
            seEdit.TypeName = "Position";
            if (!seEdit.Required || ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetPositionName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
            }
            ADefaultValue = typeName;
            Form.DataController.SetValue(seEdit.DisplayField, typeName);
        }

        /// <summary>
        /// Gives the summary text for both PositionType and PositionType2, using the same
        /// GetPositionName lookup.
        /// </summary>
        private string GetPositionText(QueryParams AQueryParam, string ADefaultValue) {
            string typeName = "";
            if (ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetPositionName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    typeName = "";
                }
            }
            return typeName;
        }

        //员工类型
        private void LoadPosition2(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
            // Reached only for PositionType2 from LoadBasicType; apart from that route, it matches
            // LoadPosition step for step.
            string typeName = "";
            // Uses the same "Position" lookup and service call as LoadPosition.
            seEdit.TypeName = "Position";
            if (!seEdit.Required || ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetPositionName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
            }
            ADefaultValue = typeName;
            Form.DataController.SetValue(seEdit.DisplayField, typeName);
        }

        //考核关系
        private void LoadGXtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
            // GXType selector: TypeName "gxtype", names from GetGXtypeName, then the shared
            // required and "00000" handling.
            string typeName = "";
            seEdit.TypeName = "gxtype";
            if (!seEdit.Required || ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetGXtypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
            }
            ADefaultValue = typeName;
            Form.DataController.SetValue(seEdit.DisplayField, typeName);
        }

        /// <summary>
        /// Summary text for GXType; an empty value gives "" without a service call.
        /// </summary>
        private string GetGXtypeText(QueryParams AQueryParam, string ADefaultValue) {
            string typeName = "";
            if (ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetGXtypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    typeName = "";
                }
            }
            return typeName;
        }

        //工种类型
        private void LoadGZtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
            // GZType selector: TypeName "gztype", names from GetGZtypeName, otherwise the same
            // steps as LoadTiType.
            string typeName = "";
            seEdit.TypeName = "gztype";
            if (!seEdit.Required || ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetGZtypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    seEdit.Value = "";
                    typeName = "";
                }
            }
            ADefaultValue = typeName;
            Form.DataController.SetValue(seEdit.DisplayField, typeName);
        }

        /// <summary>
        /// Summary text for GZType through GetGZtypeName.
        /// </summary>
        private string GetGZtypeText(QueryParams AQueryParam, string ADefaultValue) {
            string typeName = "";
            if (ADefaultValue != "") {
                if (string.IsNullOrEmpty(ADefaultValue)) {
                    ADefaultValue = "";
                    typeName = "";
                }
                else {
                    var retVal = Service.GetGZtypeName(ADefaultValue);
                    typeName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                }
                if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
                    ADefaultValue = "";
                    typeName = "";
                }
            }
            return typeName;
        }
        

		// 加载其它基础类型控件
		protected virtual void LoadBasicOther(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Handles the selector types that LoadBasicType does not; a type with no case here
			// gets no TypeName and no display value. Being virtual, it can be overridden to handle
			// more types.
			switch (AQueryParam.basicType) {
			case BasicType.VchType:
				LoadVchType(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.BasicBrand:
				LoadBrand(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.Custom1Type:
				LoadCustom1(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.Custom2Type:
				LoadCustom2(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.Custom3Type:
				LoadCustom3(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.Custom4Type:
				LoadCustom4(seEdit, AQueryParam, ADefaultValue);
				break;
			// The three user-defined types share one loader and therefore the single TypeName
			// "ud1type".
			case BasicType.UD1Type:
			case BasicType.UD2Type:
			case BasicType.UD3Type:
				LoadUserDefined(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.MTypeType:
				LoadWtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.XType:
				LoadMtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.OType:
				LoadOtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.OPType:
				LoadOPtype(seEdit, AQueryParam, ADefaultValue);
				break;
			case BasicType.RType:
				LoadRtype(seEdit, AQueryParam, ADefaultValue);
				break;
			// The four bill-number types share one loader and therefore the single TypeName
			// "BillNumber1".
			case BasicType.BillNumber1:
			case BasicType.BillNumber2:
			case BasicType.BillNumber3:
			case BasicType.BillNumber4:
				LoadBillNumber1(seEdit, AQueryParam, ADefaultValue);
				break;
			}
		}
		
		// 加载部门基础类型控件
		private void LoadRtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// RType selector, reached through LoadBasicOther: TypeName "rtype" and names from
			// GetRtypeName.
			string outName = "";
			seEdit.TypeName = "rtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetRtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取部门的文本
		private string GetRtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for RType through GetRtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetRtypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载操作员类型控件
		private void LoadOPtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Operators accept typed input, so no lookup is made: the raw value itself becomes the
			// display text, and DobtnOKClick later sends that text.
			seEdit.TypeName = "optype";
			seEdit.AllowHandInput = true;
			Form.DataController.SetValue(seEdit.DisplayField, ADefaultValue);
		}

		// 获取操作员的文本
		private string GetOPtypeText(QueryParams AQueryParam, string ADefaultValue) {
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					// A non-required operator's text is the value itself, with no service call.
					outName = ADefaultValue;
				}
				// A required operator always gives empty text, whatever the value.
				if (AQueryParam.Required) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载费用类型
		private void LoadOtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Handles the fee selector, whose value is "id,rec" instead of a plain id; outValue is
			// only used for the required "00000" test.
			string outName = "", outValue = "";
			int rec = 0;
			seEdit.TypeName = "otype";
			
			// The value is "id,rec". The display name is looked up by rec (stored in Tag), not by
			// id, and a rec of 0 or less means nothing is chosen.
			outValue = ADefaultValue.Split(',')[0];
			rec = 0;
			// For example "00012,7" gives rec 7, while "00012" with no comma gives rec 0, which
			// clears a non-required editor below.
			if (ADefaultValue.Contains(",")) rec = AppUtils.ToInt32(ADefaultValue.Split(',')[1] ?? "0");
			// The rec is kept in the editor's Tag, where DobtnOKClick reads it for OTypeRec and
			// PackageXml writes it after the comma.
			seEdit.Tag = rec;
			// The definition's Tag is passed to the fee lookup as its vchtype setting.
			seEdit.SelectorPageParams["vchtype"] = AQueryParam.Tag;
			// A required OType selector gets neither a name nor a reset, so its Tag keeps the rec
			// parsed above.
			if (!seEdit.Required) {
				if (rec <= 0) {
					ADefaultValue = "";
					seEdit.Value = "";
					seEdit.Tag = 0;
					outName = "";
				}
				else {
                    // Only the name is taken from the fee lookup; the editor's value and Tag stay
                    // as they were parsed.
                    IHashObject retVal = Service.GetFeeName(rec.ToString());
                    outName = retVal.GetValue<string>("fullname");
				}
				if (AQueryParam.Required && outValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					seEdit.Tag = 0;
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取费用类型的文本
		private string GetOtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Mirrors LoadOtype for the summary text: the name comes from the rec after the comma,
			// and a value with no comma or a rec of 0 gives "".
			string outName = "";
			string outValue;
			int rec;
			outValue = ADefaultValue.Split(',')[0];
			rec = 0;
			if (ADefaultValue.Contains(",")) rec = AppUtils.ToInt32(ADefaultValue.Split(',')[1]);
			if (rec <= 0) {
				ADefaultValue = "";
				outName = "";
			} else {
				IHashObject retVal = Service.GetFeeName(rec.ToString());
				outName = retVal.GetValue<string>("fullname");
			}
            if (AQueryParam.Required && outValue.Equals("00000")) {
				ADefaultValue = "";
				outName = "";
			}
			return outName;
		}

		// 加载供货商
		private void LoadMtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Called for XType: TypeName "mtype", names from GetMTypeName, then the shared steps.
			string outName = "";
			seEdit.TypeName = "mtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetMTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
					seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取供货商的文本
		private string GetMtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for XType through GetMTypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetMTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		//加载普通字符过滤参数
		private void LoadBillNumber1(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Bill numbers take typed text; the value is shown as it is, with no lookup and no
			// required handling.
			string curValue = "";
			seEdit.TypeName = "BillNumber1";
			seEdit.AllowHandInput = true;
			seEdit.IsTrimmingText = false;
			curValue = ADefaultValue;
			Form.DataController.SetValue(seEdit.DisplayField, curValue);
		}

		// 加载业务类型
		private void LoadWtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Called for MTypeType: TypeName "wtype", names from GetWTypeName.
			string outName = "";
			seEdit.TypeName = "wtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetWTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
					seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取经手人的文本
		private string GetWtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for MTypeType through GetWTypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetWTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载自定义1控件
		private void LoadUserDefined(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// User-defined fields take typed text, so the value is shown as it is with no lookup.
			string curValue = "";
			seEdit.TypeName = "ud1type";
			seEdit.AllowHandInput = true;
			seEdit.IsTrimmingText = false;
			curValue = ADefaultValue;
			Form.DataController.SetValue(seEdit.DisplayField, curValue);
		}

		// 加载扩展1控件
		private void LoadCustom1(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Custom1Type selector: TypeName "ct1type", names from GetCustom1Name.
			string outName = "";
			seEdit.TypeName = "ct1type";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetCustom1Name(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
					seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取扩展1的文本
		private string GetCustom1Text(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for Custom1Type through GetCustom1Name.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetCustom1Name(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载扩展2控件
		private void LoadCustom2(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Custom2Type selector: TypeName "ct2type", names from GetCustom2Name.
			string outName = "";
			seEdit.TypeName = "ct2type";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetCustom2Name(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
					seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			// Unlike the other loaders, this does not overwrite the local default with the name;
			// the outcome is the same, because the parameter is not ref.
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取扩展2的文本
		private string GetCustom2Text(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for Custom2Type through GetCustom2Name.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetCustom2Name(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载扩展3
		private void LoadCustom3(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Custom3 and Custom4 take typed text; GetQueryParamsText has no case for them, so
			// their summary text is the raw value.
			string curValue = "";
			seEdit.TypeName = "ct3type";
			seEdit.AllowHandInput = true;
			seEdit.IsTrimmingText = false;
			curValue = ADefaultValue;
			Form.DataController.SetValue(seEdit.DisplayField, curValue);
		}
		
		// 加载扩展4
		private void LoadCustom4(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// Uses the same typed-text steps as LoadCustom3, under TypeName "ct4type".
			string curValue = "";
			seEdit.TypeName = "ct4type";
			seEdit.AllowHandInput = true;
			seEdit.IsTrimmingText = false;
			curValue = ADefaultValue;
			Form.DataController.SetValue(seEdit.DisplayField, curValue);
		}

		// 加载品牌类型
		private void LoadBrand(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// BasicBrand selector: TypeName "brandtype", names from GetQTypeName.
			string outName = "";
			seEdit.TypeName = "brandtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetQTypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取品牌的文本
		private string GetBrandText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for BasicBrand through the same GetQTypeName lookup.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetQTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载部门类型
		private void LoadDtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// DType selector: TypeName "dtype", names from GetDtypeName.
			string outName = "";
			seEdit.TypeName = "dtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetDtypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
					seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取部门的文本
		private string GetDtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for DType through GetDtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
                    var retVal = Service.GetDtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载单据状态
		private void LoadVchType(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// This loader only treats "00000" specially; the extra "0" exclusion for VchType is
			// applied in the summary and OK code, not here.
			string outName = "";
			seEdit.TypeName = "vchtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetVchTypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取单据状态的文本
		private string GetVchTypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for VchType through GetVchTypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetVchTypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载商品类型
		private void LoadPtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// PType selector: TypeName "ptype", names from GetPtypeName.
			string outName = "";
			seEdit.TypeName = "ptype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetPtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if ((AQueryParam.Required || AQueryParam.Required) &&
					ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取商品类型的文本
		private string GetPtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for PType through GetPtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetPtypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
                if ((AQueryParam.Required || AQueryParam.Required) &&
					ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载商品分类
		private void LoadKtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// KType selector: TypeName "ktype", names from GetKtypeName.
			string outName = "";
			seEdit.TypeName = "ktype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetKtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取商品分类的文本
		private string GetKtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for KType through GetKtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
                    var retVal = Service.GetKtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载仓库类型
		private void LoadEtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// EType selector: TypeName "etype", names from GetEtypeName.
			string outName = "";
			seEdit.TypeName = "etype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
                    var retVal = Service.GetEtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取仓库类型的文本
		private string GetEtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for EType through GetEtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
                } else {
                    var retVal = Service.GetEtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载往来单位类型
		private void LoadWBtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// BWType selector: GetBtypeName is called with the kind "BW".
			string outName = "";
			seEdit.TypeName = "bwtype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue,"BW");
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取往来单位类型的文本
		private string GetWBtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for BWType, using the same "BW" kind as its loader.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue, "BW");
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载往来单位
		private void LoadBtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// BType selector: GetBtypeName is called with the kind "B".
			string outName = "";
			seEdit.TypeName = "btype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue, "B");
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 加载客户类型
		private void LoadBStype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// BSType selector: GetBtypeName is called with the kind "BS".
			string outName = "";
			seEdit.TypeName = "bstype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue, "BS");
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 加载往来单位分类
		private void LoadBCtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// BCType selector: GetBtypeName is called with the kind "BC".
			string outName = "";
			seEdit.TypeName = "bctype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue, "BC");
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    seEdit.Value = ADefaultValue;
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取往来单位的文本
		private string GetBtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Gives the summary text for BType, BSType and BCType alike.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetBtypeName(ADefaultValue, "BC"); 
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid"); 
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 加载客户类型
		private void LoadAtype(SelectorEdit seEdit, QueryParams AQueryParam, string ADefaultValue) {
			// AType selector: TypeName "atype", names from GetAtypeName.
			string outName = "";
			seEdit.TypeName = "atype";
			if (!seEdit.Required || ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				} else {
					var retVal = Service.GetAtypeName(ADefaultValue);
                    outName = retVal.GetValue<string>("fullname");
                    ADefaultValue = retVal.GetValue<string>("typeid");
                    // The editor takes the typeid straight from the service record, the same value
                    // just stored in ADefaultValue.
                    seEdit.Value = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					seEdit.Value = "";
					outName = "";
				}
			}
			ADefaultValue = outName;
			Form.DataController.SetValue(seEdit.DisplayField, outName);
		}

		// 获取客户的文本
		private string GetAtypeText(QueryParams AQueryParam, string ADefaultValue) {
			// Summary text for AType through GetAtypeName.
			string outName = "";
			if (ADefaultValue != "") {
				if (string.IsNullOrEmpty(ADefaultValue)) {
					ADefaultValue = "";
					outName = "";
				} else {
					var retVal = Service.GetAtypeName(ADefaultValue);
					outName = retVal.GetValue<string>("fullname");
					ADefaultValue = retVal.GetValue<string>("typeid");
				}
				if (AQueryParam.Required && ADefaultValue.Equals("00000")) {
					ADefaultValue = "";
					outName = "";
				}
			}
			return outName;
		}

		// 销毁控件
		private void DestoryControl() {
			// Clearing vControlParent removes every parameter control, the range panels and the
			// button row in one step.
			Form.vControlParent.Items.Clear();
		}

		// 设置初始参数值
		private void SetParamsDefaultValue() {
			// Every parameter, shown or not, gets its default in PageParams, so a parameter
			// without a control does not keep a value from an earlier run.
			for (int i = 0; i < FControlParamList.Count; i++) {
				QueryParams fm = FControlParamList[i];
				if (fm.IsDateInterval) {
                    // For example, "2024-01-01;2024-01-31" sets BeginDate to 2024-01-01 and
                    // EndDate to 2024-01-31.
                    PageParams[ParamsName.BeginDate.ToString()] = fm.DefaultValue.Split(';')[0];
                    PageParams[ParamsName.EndDate.ToString()] = fm.DefaultValue.Split(';')[1];
				}
                else if (fm.basicType == BasicType.OType) {
					// Fee defaults are split like the stored values: the id goes to the parameter
					// and the rec, or 0, to OTypeRec.
					PageParams[fm.paramName.ToString()] = fm.DefaultValue.Split(',')[0];
					PageParams["OTypeRec"] = 0;
					if (fm.DefaultValue.Contains(",")) PageParams["OTypeRec"] = AppUtils.ToInt32(fm.DefaultValue.Split(',')[1] ?? "0");
				} else {
					PageParams[fm.paramName.ToString()] = fm.DefaultValue;
				}
			}
		}
	
		// 选择并执行
		internal void DobtnOKClick(object sender, EventArgs e) {
            // The summary is built from the controls in display order, and the date range is put
            // at the front at the end.
            string displayStr = "", beginQueryDate = "", endQueryDate = "";
            List<QueryFields> retList = new List<QueryFields>();
			// This must run before the control loop, otherwise the defaults would overwrite what
			// the user entered.
			SetParamsDefaultValue();
            // Walks the controls in display order and overwrites the defaults with what each
            // control holds.
            for (int i = 0; i < Form.vControlParent.Items.Count; i++) {
                int index = 0;
                // Range panels are handled by their begin and end editors; their entries carry no
                // label and are tagged MaxQuery or MinQuery.
                if (Form.vControlParent.Items[i] is HPanel && (Form.vControlParent.Items[i] as HPanel).Name.Equals("DateSpacePanel")) {
                    for (int j = 0; j < (Form.vControlParent.Items[i] as HPanel).Items.Count; j++) {
                        if ((Form.vControlParent.Items[i] as HPanel).Items[j] is DateEdit) {
                            DateEdit attachWindow = (Form.vControlParent.Items[i] as HPanel).Items[j] as DateEdit;
                            index = 0;
                            QueryFields queryField = new QueryFields();
                            queryField.label = "";
                            // Begin is tagged MaxQuery and end MinQuery, the same pairing
                            // DoInstantQuery uses for the summary.
                            queryField.value = AppUtils.ToDateTime(attachWindow.Value).ToString("yyyy-MM-dd");
                            // text keeps what the user typed, while value and PageParams get the
                            // date normalised to yyyy-MM-dd.
                            queryField.text = attachWindow.Text;
                            if (attachWindow.DataField.Equals(ParamsName.BeginDate.ToString())) {
                                queryField.baseType = BasicType.DateType;
                                queryField.labelQueryType = LabelQueryType.MaxQuery;
                            }
                            else {
                                queryField.baseType = BasicType.DateType;
                                queryField.labelQueryType = LabelQueryType.MinQuery;
                            }
                            retList.Add(queryField);
                            PageParams[attachWindow.DataField] = AppUtils.ToDateTime(attachWindow.Value).ToString("yyyy-MM-dd");
                            GetQueryDisplay(attachWindow, queryField.labelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                            // With the save-date box checked, the dates are remembered in SysDef;
                            // ProDate and the KDate fields are remembered only when not empty.
                            if (Form.chkSaveDate.IsChecked) {
                                if (attachWindow.DataField.Equals(ParamsName.BeginDate.ToString()))
                                    SysDef.BeginDate = attachWindow.Text.Trim();
                                else if (attachWindow.DataField.Equals(ParamsName.EndDate.ToString()))
                                    SysDef.EndDate = attachWindow.Text.Trim();
                                else if (attachWindow.DataField.Equals(ParamsName.ProDate.ToString()) && !string.IsNullOrEmpty(attachWindow.Text.Trim()))
                                    SysDef.ProDate = attachWindow.Text.Trim();
                                else if ((attachWindow.DataField.Equals(ParamsName.KDate1.ToString()) || attachWindow.DataField.Equals(ParamsName.KDate2.ToString()) ||
                                    attachWindow.DataField.Equals(ParamsName.KDate3.ToString()) || attachWindow.DataField.Equals(ParamsName.KDate4.ToString())) &&
                                    !string.IsNullOrEmpty(attachWindow.Text.Trim()))
                                    SysDef.OtherDate = attachWindow.Text.Trim();
                            }
                        }
                    }
                }
                else if (Form.vControlParent.Items[i] is EditBase && (Form.vControlParent.Items[i] as EditBase).DataField != null) {
                    // A plain editor is matched back to its definition by comparing its DataField
                    // with each parameter's name.
                    QueryFields queryField = new QueryFields();
                    index = 0;
                    // If no parameter matches the DataField, index stays 0 and the first
                    // parameter's type and label style are used.
                    for (int j = 0; j < FControlParamList.Count; j++) {
                        if ((Form.vControlParent.Items[i] as EditBase).DataField.Equals(FControlParamList[j].paramName.ToString())) {
                            index = j;
                            break;
                        }
                    }
                    queryField.label = (Form.vControlParent.Items[i] as EditBase).Label;
                    // value is the editor's Value object, which for a selector is the id and for a
                    // checkbox its checked state.
                    queryField.value = (Form.vControlParent.Items[i] as EditBase).Value;
                    queryField.text = (Form.vControlParent.Items[i] as EditBase).Text;
                    queryField.baseType = FControlParamList[index].basicType;
                    queryField.labelQueryType = FControlParamList[index].LabelQueryType;
                    retList.Add(queryField);
                    PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = (Form.vControlParent.Items[i] as EditBase).Value;
                    // An empty date editor yields null; it is sent as "" so the report receives a
                    // string.
                    if (Form.vControlParent.Items[i] is CMDateEdit && PageParams[(Form.vControlParent.Items[i] as CMDateEdit).DataField] == null) {
                        queryField.value = "";
                        PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = "";
                    }
                    // The overridable DealQueryParams hook runs for each editor before the
                    // required checks.
                    DealQueryParams(Form.vControlParent.Items[i] as EditBase, queryField); 
                    // Required text and selector editors must not be empty, and a required number
                    // must not be 0; each check calls UIUtils.CheckError with the label in its
                    // message.
                    if (Form.vControlParent.Items[i] is TextEditBase && (Form.vControlParent.Items[i] as TextEditBase).Required) {
                        // CheckError is assumed to stop processing when its condition holds, so
                        // the dialog is not closed with a required field empty.
                        UIUtils.CheckError((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim().Equals(""), string.Format("“{0}” 不能为空，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label));
                    }
                    if (Form.vControlParent.Items[i] is NumberEdit && (Form.vControlParent.Items[i] as NumberEdit).Required) {
                        UIUtils.CheckError(Func.StringToInt((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim()) == 0, "“{0}” 不能为0，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label);
                    }
                    // A selector's required flag is read from its SelectorPageParams as
                    // "IsRequired", not from its Required property.
                    if (Form.vControlParent.Items[i] is XWSelectorEdit && (Form.vControlParent.Items[i] as SelectorEdit).SelectorPageParams.GetValue<bool>("IsRequired")) {
                        UIUtils.CheckError((Form.vControlParent.Items[i] as EditBase).Value.ToString().Trim().Equals(""), string.Format(" “{0}” 不能为空，请重新输入。", (Form.vControlParent.Items[i] as TextEditBase).Label.Replace(" ", "")));
                    }
                    // Selectors join the summary only with a real choice; every other editor
                    // always goes to GetQueryDisplay, which drops empty text.
                    if (Form.vControlParent.Items[i] is XWSelectorEdit) {
                        if (!(Form.vControlParent.Items[i] as EditBase).Value.Equals(string.Empty) && !(Form.vControlParent.Items[i] as EditBase).Value.Equals("00000") && !(FControlParamList[index].basicType == BasicType.VchType && (Form.vControlParent.Items[i] as EditBase).Value.Equals("0"))) {
                            GetQueryDisplay(Form.vControlParent.Items[i] as EditBase, FControlParamList[index].LabelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                        }
                    }
                    else GetQueryDisplay(Form.vControlParent.Items[i] as EditBase, FControlParamList[index].LabelQueryType, ref displayStr, ref beginQueryDate, ref endQueryDate);
                    // For OType the rec in the editor's Tag is sent as OTypeRec, and 0 when the
                    // text is empty.
                    if (FControlParamList[index].basicType == BasicType.OType) {
                        // OTypeRec comes from the editor's Tag, which LoadOtype set or a later
                        // choice changed.
                        if ((Form.vControlParent.Items[i] as EditBase).Text.Equals(string.Empty)) PageParams["OTypeRec"] = 0;
                        else PageParams["OTypeRec"] = (Form.vControlParent.Items[i] as EditBase).Tag;
                    }
                    // Operators are sent by their displayed text, since the field allows typed
                    // input.
                    if (FControlParamList[index].basicType == BasicType.OPType) {
                        if ((Form.vControlParent.Items[i] as EditBase).Text.Equals(string.Empty)) PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = string.Empty;
                        else PageParams[(Form.vControlParent.Items[i] as EditBase).DataField] = (Form.vControlParent.Items[i] as EditBase).Text;
                    }
                    // The remembered date is taken from the editor whose definition carries a date
                    // parameter name; only those cases cast to DateEdit.
                    if (Form.chkSaveDate.IsChecked) {
                        switch (FControlParamList[index].paramName) {
                        case ParamsName.BeginDate:
                            SysDef.BeginDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                            break;
                        case ParamsName.EndDate:
                            SysDef.EndDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                            break;
                        case ParamsName.ProDate:
                            if (!string.IsNullOrEmpty((Form.vControlParent.Items[i] as DateEdit).Text.Trim()))
                                SysDef.ProDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                            break;
                        case ParamsName.KDate1:
                        case ParamsName.KDate2:
                        case ParamsName.KDate3:
                        case ParamsName.KDate4:
                            if (!string.IsNullOrEmpty((Form.vControlParent.Items[i] as DateEdit).Text.Trim()))
                                SysDef.OtherDate = (Form.vControlParent.Items[i] as DateEdit).Text.Trim();
                            break;
                        }
                    }
                }
            }
            // Empty selectors are set to "00000", the "nothing chosen" marker, after PageParams
            // and the summary have been built, so it affects only the controls and not what this
            // pass sent.
            for (int i = 0; i < Form.vControlParent.Items.Count; i++) {
                // This runs over all controls after the main loop, so a selector that was empty
                // during the loop was recorded with its empty value.
                if (Form.vControlParent.Items[i] is XWSelectorEdit && (Form.vControlParent.Items[i] as EditBase).Text.Equals(string.Empty))
                    ((Form.vControlParent.Items[i] as EditBase) as XWSelectorEdit).Value = "00000";
            }
            // For example begin "2024-01-01", end "2024-01-31" and summary "A：1" give
            // "2024-01-01--2024-01-31  A：1".
            if (!string.IsNullOrEmpty(beginQueryDate) && !string.IsNullOrEmpty(endQueryDate)) displayStr = beginQueryDate + "--" + endQueryDate + "  " + displayStr;
            PageParams["QueryParamStr"] = displayStr;
            PageParams["queryFields"] = retList;
            // GroupId is the selected group, or -1 with none; Initialize later reads it to reopen
            // on the same group.
            PageParams["GroupId"] = Form.tvParamGroup.SelectedNode == null ? -1 : (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
            // The caller is notified before the auto-save and before the form closes, so it reads
            // PageParams as filled in here.
            if (OnSettled != null) OnSettled();
            // Without saving rights the current values are still saved to the single unnamed
            // group, along with the instant-query flag, so the next first query can reuse them.
            if (!FCanSaveQuery) {
                // The auto-save runs later through the dispatcher, so it reads the controls after
                // this handler has returned.
                System.Windows.Threading.Dispatcher control = Form.vControlParent.Dispatcher;
                Action action = () => {
                    int gId = 0;
                    // With no group yet, an unnamed group is created; otherwise only the selected
                    // group's detail rows are replaced.
                    if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) {
                        gId = Service.SaveGroupAndDetail(FPlugInLoad, FModuleName, string.Empty, FCanSaveQuery, Form.chkInstantQuery.IsChecked, PackageXml(true));
                    }
                    else {
                        gId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
                        Service.SaveDetail(FPlugInLoad, gId, PackageXml(true));
                    }
                    // The instant-query flag is stored on whichever group was used, so the next
                    // first query knows whether to skip the dialog.
                    Service.UpdateInstantQueryStatus(gId, Form.chkInstantQuery.IsChecked, FPlugInLoad);
                };
                control.BeginInvoke(action);
            }
            // DoOk comes after the auto-save has been queued, so the queued save still has the
            // form's controls to read.
            Form.DoOk();
		}

		// 添加自定义过滤条件
		protected virtual void DealQueryParams(EditBase editor,QueryFields queryField) { 
		}

		// 取消并退出
		internal void DobtnCancelClick(object sender, EventArgs e) {
			// Cancel writes nothing to PageParams and does not raise OnSettled.
			Form.DoCancel();
		}

        // 根据Label显示方式和控件组合成窗口标题
        private void GetQueryDisplay(EditBase controlEdit, LabelQueryType queryType, ref string queryStr, ref string beginDate, ref string endDate) {
            // Uses the editor's label and displayed text, so the summary shows names rather than
            // ids.
            GetQueryDisplay(controlEdit.Label, controlEdit.Text, queryType, ref queryStr, ref beginDate, ref endDate);
        }

        // 根据label和value值拼接文本
        private void GetQueryDisplay(string label, string text, LabelQueryType queryType, ref string queryStr, ref string beginDate, ref string endDate) {
            // Empty text adds nothing. NoneDisplay appends "label：text", BackOnly puts the text in
            // front, and the Max/Min tags capture the begin and end dates.
            if (string.IsNullOrEmpty(text)) return;
            // For example, with queryStr "A：1", a NoneDisplay label "B" with text "2" gives "A：1
            // B：2", while a BackOnly text "X" gives "X  A：1".
            switch (queryType) {
            case LabelQueryType.NoneDisplay:
                queryStr = (queryStr != "" ? queryStr + "  " : queryStr) + label + "：" + text;
				break;
            case LabelQueryType.BackOnly:
                queryStr = text + (queryStr != "" ? "  " + queryStr : queryStr);
				break;
            case LabelQueryType.MaxQuery:
                beginDate = text;
				break;
            case LabelQueryType.MinQuery:
                endDate = text;
				break;
            // A None tag, or any value with no case, adds nothing.
            case LabelQueryType.None:
                break;
			}
		}

		// 替换特殊字符
		private string ReplaceSpecialChar(string AText) {
			// '&' has to be escaped first, or the entities added after it would be escaped again.
			AText = AText.Replace("&", "&amp;");
			AText = AText.Replace("<", "&lt;");
			AText = AText.Replace("''", "&apos;");
			AText = AText.Replace("\"", "&quot;");
			// The result is written between double quotes as a Record attribute in PackageXml.
			return AText;
		}

        // 打包XML数据
		private string PackageXml(bool forSaveDetail) {
			// Writes one Record element for each saved value in the current controls: Id is the
			// control's ParamsId, ParamName its ParamName, and ParamValue the string that
			// RefreshParam and ReSetCondition later restore. Every call in this class passes true
			// for forSaveDetail.
			StringBuilder sb = new StringBuilder();
			string tmpCondValue = "", tmpCondValue2 = "";
			// The Records sit under a single Root element in display order.
			sb.Append("<Root>");
            for (int i = 0; i < Form.vControlParent.Items.Count; i++) {
                if (Form.vControlParent.Items[i] is HPanel && (Form.vControlParent.Items[i] as HPanel).Name.Equals("DateSpacePanel")) {
                    for (int j = 0; j < (Form.vControlParent.Items[i] as HPanel).Items.Count; j++) {
                        if ((Form.vControlParent.Items[i] as HPanel).Items[j] is CMDateEdit) {
							// In save-detail mode a range is stored as one "begin;end" Record,
							// written once both halves have been read.
							if (forSaveDetail) {
                                if (((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).DateInterval == DateIntervalType.Begin)
                                    tmpCondValue = AppUtils.ToDateTime(((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).Value.ToString()).ToString("yyyy-MM-dd");
                                else if (((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).DateInterval == DateIntervalType.End)
                                    tmpCondValue2 = AppUtils.ToDateTime(((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).Value.ToString()).ToString("yyyy-MM-dd");
								// tmpCondValue and tmpCondValue2 carry over between controls and
								// are never cleared, so with two ranges, the second's begin is
								// paired with the first range's end before its own end is read.
								if (!string.IsNullOrEmpty(tmpCondValue) && !string.IsNullOrEmpty(tmpCondValue2))
                                    sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", ((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).ParamsId, ((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).ParamName, tmpCondValue + ";" + tmpCondValue2));
                            } else {
                                // Outside save-detail mode, each range editor becomes its own
                                // Record holding only its date, or "" when empty.
                                string tmpValue = (((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).Value ?? string.Empty).ToString();
                                tmpValue = string.IsNullOrEmpty(tmpValue) ? string.Empty : AppUtils.ToDateTime(tmpValue).ToString("yyyy-MM-dd");
                                sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", ((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).ParamsId, ((Form.vControlParent.Items[i] as HPanel).Items[j] as CMDateEdit).ParamName, tmpValue)); 
							}
                        }
                    }
                }
                else if (Form.vControlParent.Items[i] is CMDateEdit) {
                    // Standalone CMDateEdit items with a DateInterval are paired like range
                    // editors; items with None are stored one by one.
                    if (forSaveDetail && (Form.vControlParent.Items[i] as CMDateEdit).DateInterval != DateIntervalType.None) {
                        if ((Form.vControlParent.Items[i] as CMDateEdit).DateInterval == DateIntervalType.Begin)
                            tmpCondValue = AppUtils.ToDateTime((Form.vControlParent.Items[i] as CMDateEdit).Value.ToString()).ToString("yyyy-MM-dd");
                        else if ((Form.vControlParent.Items[i] as CMDateEdit).DateInterval == DateIntervalType.End)
                            tmpCondValue2 = AppUtils.ToDateTime((Form.vControlParent.Items[i] as CMDateEdit).Value.ToString()).ToString("yyyy-MM-dd");
                        if (!string.IsNullOrEmpty(tmpCondValue) && !string.IsNullOrEmpty(tmpCondValue2)) 
                            sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMDateEdit).ParamsId, (Form.vControlParent.Items[i] as CMDateEdit).ParamName, tmpCondValue + ";" + tmpCondValue2));
                    }
                    else {
                        // An empty single date is stored as "", which ReSetCondition replaces with
                        // the default when it reloads the group.
                        string tmpValue = ((Form.vControlParent.Items[i] as CMDateEdit).Value ?? string.Empty).ToString();
                        tmpValue = string.IsNullOrEmpty(tmpValue) ? string.Empty : AppUtils.ToDateTime(tmpValue).ToString("yyyy-MM-dd");
                        sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMDateEdit).ParamsId, (Form.vControlParent.Items[i] as CMDateEdit).ParamName, tmpValue));
                    }
                }
                else if (Form.vControlParent.Items[i] is CMTextEdit) {
                    // Text values go through ReplaceSpecialChar because they are user-typed and
                    // end up inside an XML attribute.
                    sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMTextEdit).ParamsId, (Form.vControlParent.Items[i] as CMTextEdit).ParamName, ReplaceSpecialChar((Form.vControlParent.Items[i] as CMTextEdit).Text)));
                }
                else if (Form.vControlParent.Items[i] is CMDropDownEdit) {
                    // A dropdown is stored by its displayed Text rather than its Value.
                    sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMDropDownEdit).ParamsId, (Form.vControlParent.Items[i] as CMDropDownEdit).ParamName, ReplaceSpecialChar((Form.vControlParent.Items[i] as CMDropDownEdit).Text)));
                }
                else if (Form.vControlParent.Items[i] is CMNumberEdit) {
                    // A number's Text is written as it is, without escaping.
                    sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMNumberEdit).ParamsId, (Form.vControlParent.Items[i] as CMNumberEdit).ParamName, (Form.vControlParent.Items[i] as CMNumberEdit).Text));
                }
                else if (Form.vControlParent.Items[i] is CMXWSelectorEdit) {
                    // An empty selector is stored as an empty value, except a fee selector, which
                    // needs the ",0" form.
                    if (string.IsNullOrEmpty((Form.vControlParent.Items[i] as CMXWSelectorEdit).Text)) {
                        if ((Form.vControlParent.Items[i] as CMXWSelectorEdit).TypeName.Equals("otype")) {
                            // An empty fee selector is stored as ",0", so LoadOtype later reads
                            // rec 0, meaning nothing chosen.
                            sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\",0\" />", (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamsId, (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamName)); 
					    }
                        else {
                            sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"\" />", (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamsId, (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamName));  
					    }
					} else {
                        if ((Form.vControlParent.Items[i] as CMXWSelectorEdit).TypeName.Equals("otype")) {
                            // A fee value is saved as "id,rec", with rec taken from Tag, the form
                            // LoadOtype and DoInstantQuery split.
                            sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2},{3}\" />", (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamsId, (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamName, (Form.vControlParent.Items[i] as CMXWSelectorEdit).Value.ToString(), (Form.vControlParent.Items[i] as CMXWSelectorEdit).Tag.ToString())); 
					    }
                        else {
                            // Other selectors store their Value, the id, escaped for XML.
                            sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamsId, (Form.vControlParent.Items[i] as CMXWSelectorEdit).ParamName, ReplaceSpecialChar((Form.vControlParent.Items[i] as CMXWSelectorEdit).Value.ToString()))); 
					    }
					}
                }
                else if (Form.vControlParent.Items[i] is CMCheckBox) {
                    // Checkboxes are stored as 1/0; the loader accepts 1 as well as "true".
                    sb.Append(string.Format("<Record Id=\"{0}\" ParamName=\"{1}\" ParamValue=\"{2}\" />", (Form.vControlParent.Items[i] as CMCheckBox).ParamsId, (Form.vControlParent.Items[i] as CMCheckBox).ParamName, (Form.vControlParent.Items[i] as CMCheckBox).IsChecked ? 1 : 0));
                }
            }
            // The closing tag comes after every control has been visited, so an empty panel still
            // gives a valid "<Root></Root>".
            sb.Append("</Root>");
			return sb.ToString();
		}
		
		// 刷新过滤数据
		private void RefreshData(int AId) {
			// 刷新Detail
			RefreshParam(AId);
			// 刷新Detail的控件
			ReSetCondition();
		}

		// 保存
		internal void DoSaveClick(object sender, EventArgs e) {
            // The whole save runs later through the dispatcher, so the click handler returns
            // first.
            Form.vControlParent.Dispatcher.BeginInvoke(() => {
                int AId = 0;
                // With no group yet, saving creates one: it is named by the user when groups can
                // be saved, and left unnamed otherwise.
                if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) {
                    if (FCanSaveQuery) {
                        QueryConditionGroupNameAction queryCondGroupName = new QueryConditionGroupNameAction();
                        queryCondGroupName.Form.PageParams["GroupName"] = "";
                        queryCondGroupName.Form.ShowModal();
                        // The Ok handler is attached after ShowModal, which works only if
                        // ShowModal returns before the dialog closes.
                        queryCondGroupName.Form.Ok += delegate(object ss, System.ComponentModel.CancelEventArgs ee) {
                            string GroupName = queryCondGroupName.Form.PageParams.GetValue<string>("GroupName");
                            AId = Service.SaveGroupAndDetail(FPlugInLoad, FModuleName, GroupName, FCanSaveQuery, Form.chkInstantQuery.IsChecked, PackageXml(true));
                            // 刷新表格
                            LoadTreeData(AId);
                            RefreshData(AId);
                        };
                    }
                    else {
                        // Without saving rights the group is created with an empty name, so the
                        // user is never asked for one.
                        string GroupName = string.Empty;
                        AId = Service.SaveGroupAndDetail(FPlugInLoad, FModuleName, GroupName, FCanSaveQuery, Form.chkInstantQuery.IsChecked, PackageXml(true));
                        // 刷新表格
                        LoadTreeData(AId);
                        RefreshData(AId);
                    }
                } else {
                    // An existing group has its instant-query flag and its detail rows updated in
                    // place, and its name is kept.
                    AId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
                    Service.UpdateInstantQueryStatus(AId, Form.chkInstantQuery.IsChecked, FPlugInLoad);
                    Service.SaveDetail(FPlugInLoad, AId, PackageXml(true));
                    // 刷新表格
                    LoadTreeData(AId);
                    // RefreshData reloads the values from the server, so the controls show exactly
                    // what was saved and FModified is cleared by the rebuild.
                    RefreshData(AId);
                }
            });
		}

		// 另存为
		internal void DoSaveAsClick(object sender,EventArgs e) {
			// Save-as always creates a new group from the current controls, even when a group is
			// selected, and the tree then moves to it.
			int AId = 0;
			QueryConditionGroupNameAction queryCondGroupName = new QueryConditionGroupNameAction();
            queryCondGroupName.Form.PageParams["GroupName"] = "";
            queryCondGroupName.Form.ShowModal();
			queryCondGroupName.Form.Ok += delegate(object ss, System.ComponentModel.CancelEventArgs ee) {
				string GroupName = queryCondGroupName.Form.PageParams.GetValue<string>("GroupName");
                AId = Service.SaveGroupAndDetail(FPlugInLoad, FModuleName, GroupName, FCanSaveQuery, Form.chkInstantQuery.IsChecked, PackageXml(true));
				// 刷新表格
				LoadTreeData(AId);
                RefreshData(AId);
            };
        }
		
		// 删除
		internal void DoDeleteClick(object sender,EventArgs e) {
			// Nothing happens unless a group is selected.
			if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) return;
            // The group's id and name are captured before the prompt; the name only appears in the
            // confirmation text.
            int AId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
            string ANote = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<string>("GroupName");
            // The deletion runs in the confirm callback and only when the user agrees.
            Galbenia.Windows.Common.MessageBox.Confirm(string.Format("数据删除后不能恢复，是否删除条件组【{0}】及其所有数据？", ANote), delegate(bool isOk) { 
                if (isOk) {
                    Service.DeleteGroup(FPlugInLoad, AId);
                    // Passing -1 selects the first remaining group, or leaves the selection unset
                    // when the tree is now empty.
                    LoadTreeData(-1);
                    AId = -1;
                    if (Form.tvParamGroup.SelectedNode != null && Form.tvParamGroup.ChildNodes.Count > 0) AId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
                    // With no groups left, FPreId is cleared so the next selection change does not
                    // offer to save to the deleted group.
                    if (AId == -1) FPreId = -1;
                    // With no groups left, RefreshData(-1) shows the system default parameters.
                    RefreshData(AId);
                }});
        }
		
		// 重命名
		internal void DoReNameClick(object sender, EventArgs e) {
			// Renaming needs a selected group; the name dialog starts with the current name.
			if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) return;
            int AId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
            string AGroupName = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<string>("GroupName");
            QueryConditionGroupNameAction queryCondGroupName = new QueryConditionGroupNameAction();
            queryCondGroupName.Form.PageParams["GroupName"] = AGroupName;
            queryCondGroupName.Form.ShowModal();
            queryCondGroupName.Form.Ok += delegate(object ss, System.ComponentModel.CancelEventArgs ee) {
                AGroupName = queryCondGroupName.Form.PageParams.GetValue<string>("GroupName");
                // Only the name changes; the tree is reloaded on the same id and its values are
                // shown again.
                Service.ReNameGroup(FPlugInLoad, AId, AGroupName);
                // 刷新表格
                LoadTreeData(AId);
                RefreshData(AId);
            };
        }

		// 加工展示列表
		internal void DoTreeNodeRendering(object sender, TreeNodeRenderingEventArgs e) {
            // Each node is drawn with the selected or unselected icon as the tree renders it.
            RenderNode(e.Node);
		}
	
		// 选择节点改变
		internal void DoTreeSelectChanged(object sender, EventArgs e) {
			// The save prompt appears only after edits, when a previous group id was recorded and
			// the selection actually moved to a different id. Choosing yes saves the edits to the
			// previous group, not the new one.
			if (FModified && FPreId != -1 && Form.tvParamGroup.ChildNodes.Count > 0) {
				// FPreId was recorded by DoBeforeSelectionChange; choosing the same group again
				// skips the prompt and leaves the controls as they are.
				if (Form.tvParamGroup.SelectedNode != null && FPreId != (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id")) {
					string c = "当前数据已经发生改变，是否保存？";
                    string[] btns = new string[] { " 是 ", " 否 " };
                    Galbenia.Windows.Common.MessageBox.Ask(c, btns, delegate(int result) {
						switch (result) {
						case 0:
                            // The edits go to the group being left, identified by FPreId, before
                            // the controls switch to the new group.
                            Service.SaveDetail(FPlugInLoad, FPreId, PackageXml(true));
							ChangeTreeNode();
							break;
						case 1:
							// Choosing no drops the edits and switches groups; any other result
							// value runs neither branch.
							ChangeTreeNode();
							break;
						}
					});
				}
			} else ChangeTreeNode();
		}

		// 改变节点
		private void ChangeTreeNode() {
			// An empty tree falls back to the default parameter set.
			if (Form.tvParamGroup.SelectedNode == null || Form.tvParamGroup.ChildNodes.Count <= 0) { // 没有任何数据
				// With no selected group, or an empty tree, the system default parameters are
				// shown.
				RefreshData(-1);
			} else {
                int id = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
				RefreshData(id);
				// After a real group is loaded, all nodes are redrawn so only the new selection
				// carries the selected icon.
				RefTreeNodeIcon();
			}
		}

		// 刷新分组的样式
		private void RefTreeNodeIcon() {
            // Redraws every top-level node, each with the icon that matches whether it is the
            // selected node.
            for (int i = 0; i < Form.tvParamGroup.ChildNodes.Count; i++) {
				TreeNode tn = Form.tvParamGroup.ChildNodes[i];
                RenderNode(tn);
			}
		}

        // 加载分组节点
        private void RenderNode(TreeNode tn) {
            // The selected node gets one icon and every other node the other one; this is the only
            // place icons are chosen.
            if (tn == Form.tvParamGroup.SelectedNode) tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标2.jpg", true);
            else tn.Icon = CommonFunc.GetSYSImageName("单据格式设置图标1.jpg", true);
        }	

		// 数据改变事件
		internal virtual void DoDataChange(object sender, EventArgs e) {
			// Any editor change marks the dialog as edited; being virtual, derived actions can
			// react to changes as well.
			if (!FModified) FModified = true;
		}

		// 改变前
		internal void DoBeforeSelectionChange(object sender, SelectionBeforeChangeEventArgs e) {
			// Recorded only while there are unsaved edits; -1 means there is nothing to offer
			// saving.
			FPreId = -1;
            // The id is taken from the node that is still selected, that is, the group being left.
            if (FModified && Form.tvParamGroup.SelectedNode != null) {
                FPreId = (Form.tvParamGroup.SelectedNode.Data as HashObject).GetValue<int>("Id");
            }
		}

    }	
}
