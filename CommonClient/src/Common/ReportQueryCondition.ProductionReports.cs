/*
 * Builds the query-condition screens for the production reports. Each public method appends
 * ConditionSet entries to the shared returnCondition field and returns it, so the order of the Add
 * calls is the order of entries in conditionSetType. Most entries come from helper builders such
 * as ptypeConditionSet, BillNumber1ConditionSet or beginDateConditionSet. The rest are filled in
 * here through the shared baseConditionSet field, with starting values read from queryParams
 * (SelectIndex2, SelectIndex3, LMode, BillNumber, PrePrice1 to PrePrice4). Nothing in these
 * methods clears returnCondition, so anything it already holds stays ahead of the new entries.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Common;

namespace CommonClient.Common
{
	public partial class ReportQueryCondition
	{
		//	订单工序明细表

		public Condition BatchWorkOrderDetailCondition ()
		{
			// The list of BaseSelectOption values is passed as is to the helper builders below;
			// this one holds both the start-date and end-date options.
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// A fresh ConditionSet is needed because baseConditionSet may still point at an entry
			// already added to conditionSetType; setting fields on that object would change the
			// earlier entry instead of making a new one.
			baseConditionSet = new ConditionSet ();

			baseConditionSet.baseType = BasicType.文本输入框;
			baseConditionSet.caption = "批次任务单号";
			baseConditionSet.paramName = ParamsName.单据类型;
			// The text box is seeded from queryParams.BillNumber, so a value kept from an earlier
			// query shows up again.
			baseConditionSet.typeid = queryParams.BillNumber;
			returnCondition.conditionSetType.Add (baseConditionSet);

			// Each BillNumberNConditionSet call takes a caption and a code string that is passed
			// through unchanged; the same caption and code pairs recur in other builders in this
			// file, so keep them matched when editing.
			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("生产任务单编号", "171"));
			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("销售订单编号", "151"));
			returnCondition.conditionSetType.Add (BillNumber3ConditionSet ("生产计划单编号", "170"));

			// Both helpers get the same two-date option list; their results are added in this
			// order, after the three bill-number boxes.
			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));

			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.caption = "单据状态";
			// The key "-1" stands for 全部, while "1" and "0" pick one state, so the saved index has
			// to use these same keys.
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已完工"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未完工"));
			baseConditionSet.paramName = ParamsName.单据状态;
			// typeid holds the saved selection as text; for example, SelectIndex2 of 1 becomes
			// "1", the key of the 已完工 entry, and -1 becomes "-1" for 全部.
			baseConditionSet.typeid = queryParams.SelectIndex2.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.caption = "审核状态";
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已审核"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未审核"));
			baseConditionSet.paramName = ParamsName.审核状态;
			// This list uses SelectIndex3 and the 审核状态 parameter, so it is kept apart from the
			// 单据状态 list above, which uses SelectIndex2.
			baseConditionSet.typeid = queryParams.SelectIndex3.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			// The start and end date entries are added last, so they follow every filter in
			// conditionSetType.
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());	
			return returnCondition;

		}

		//	生产任务执行明细表

		public Condition ProduceRoleWorkOrderCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// The first entry here comes from bctypeConditionSet, ahead of the bill-number box.
			returnCondition.conditionSetType.Add (bctypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("任务单编号", "171"));
			// Although captioned 单据状态, this list offers 已审核 and 未审核 and is bound to
			// ParamsName.审核状态 and SelectIndex3, the same slots the 审核状态 lists in the other
			// builders use.
			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.caption = "单据状态";
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已审核"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未审核"));
			baseConditionSet.paramName = ParamsName.审核状态;
			baseConditionSet.typeid = queryParams.SelectIndex3.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("派工单编号", "190"));

			returnCondition.conditionSetType.Add (BillNumber3ConditionSet ("销售订单编号", "151"));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}

		//	工序交接明细表
		public Condition HandOverDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };

			// Three bill-number boxes are added in order: the hand-over number, then the task
			// number, then the dispatch number, each with its own code string.
			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("交接单号", "191"));

			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("任务单号", "171"));

			returnCondition.conditionSetType.Add (BillNumber3ConditionSet ("派工单号", "190"));


			// The caption is set on the object the helper returns, after it comes back, so the
			// helper's own caption is replaced with 移出工序.
			baseConditionSet = gxtypeConditionSet (hasAll);
			baseConditionSet.caption = "移出工序";
			returnCondition.conditionSetType.Add (baseConditionSet);

			// A second helper is used for the 移入工序 entry, so the two process selectors are
			// separate objects and renaming one does not rename the other.
			baseConditionSet = gxtype2ConditionSet (hasAll);
			baseConditionSet.caption = "移入工序";
			returnCondition.conditionSetType.Add (baseConditionSet);
			
			// etypeConditionSet takes its caption as an argument, here 移交人;
			// WorkTicketDetailCondition passes a different caption to the same helper.
			returnCondition.conditionSetType.Add (etypeConditionSet (hasAll, "移交人"));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			return returnCondition;
		}


		//	工作计划查询

		public Condition WorkPlanDetailCondition ()
		{
			// The parameterless ptypeConditionSet overload is used here, and its result is marked
			// required.
			baseConditionSet = ptypeConditionSet ();
			baseConditionSet.required = true;
			returnCondition.conditionSetType.Add (baseConditionSet);
			// canSaveDate is set to false here, and this screen has no date entries at all.
			returnCondition.canSaveDate = false;
			return returnCondition;
		}

		//	工票明细表			
		public Condition WorkTicketDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };

			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("任务单编号", "171"));
			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("工票编号", "192"));

			// Three selectors share the two-date option list; the operator selector is captioned
			// "操 作 工" through the etypeConditionSet argument.
			returnCondition.conditionSetType.Add (gxtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (gztypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (etypeConditionSet (hasAll, "操 作 工"));

			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			// Both status lists on this screen are built the same way and differ only in captions,
			// parameter name and source index: 审核状态 reads SelectIndex3, 单据状态 reads SelectIndex2.
			baseConditionSet.caption = "审核状态";
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已审核"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未审核"));
			baseConditionSet.paramName = ParamsName.审核状态;
			baseConditionSet.typeid = queryParams.SelectIndex3.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.caption = "单据状态";
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已完工"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未完工"));
			baseConditionSet.paramName = ParamsName.单据状态;
			baseConditionSet.typeid = queryParams.SelectIndex2.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());		
			return returnCondition;
		}

		//	派工单明细表			
		public Condition WorkOrderDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };

			// Three selectors come first, then three bill-number boxes, then the status list and
			// the dates, matching the order of the Add calls.
			returnCondition.conditionSetType.Add (gxtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (bctypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (gztypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("派工单编号", "190"));

			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("任务单编号", "171"));

			returnCondition.conditionSetType.Add (BillNumber3ConditionSet ("销售订单编号", "151"));
			
			baseConditionSet = new ConditionSet ();
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.caption = "单据状态";
			baseConditionSet.dropListData.Add (new DropDataList ("-1", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "已完工"));
			baseConditionSet.dropListData.Add (new DropDataList ("0", "未完工"));
			// The paramName and index here are the ones the other screens use for 单据状态, so a
			// selection made on this list is carried in those slots.
			baseConditionSet.paramName = ParamsName.单据状态;
			baseConditionSet.typeid = queryParams.SelectIndex2.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);
			
			
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}
				
		//	超耗明细表	
		public Condition OverCostDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// The same two-date option list is passed to both selectors before the date range is
			// added.
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}
		
		//	超耗汇总表		
		public Condition OverCostGatherCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}

		//	加工统计明细
		public Condition ManufactureDetailCondition ()
		{

			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// hasStart holds only the start-date option and is passed to wbtypeConditionSet, while
			// ptypeConditionSet gets both date options through hasAll.
			List<BaseSelectOption> hasStart = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };

			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "加工类型";
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.paramName = ParamsName.默认无标签;
			// ParamsName.默认无标签 and LabelQueryType.Normal are set on this list; the list's value
			// comes from queryParams.LMode.
			baseConditionSet.queryType = LabelQueryType.Normal;
			
			baseConditionSet.dropListData.Add (new DropDataList ("0", "全部"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "正常"));
			baseConditionSet.dropListData.Add (new DropDataList ("2", "返修"));
			// LMode is shown as text, so 0, 1 and 2 pick 全部, 正常 and 返修; for example, LMode 2 gives
			// typeid "2".
			baseConditionSet.typeid = queryParams.LMode.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);


			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasStart));

			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}
		
		//	价格跟踪表查询条件界面				
		public Condition PriceFollowCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// No date entries are added here and canSaveDate is set to false, so this screen
			// offers only the two selectors.
			returnCondition.conditionSetType.Add (btypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));
			returnCondition.canSaveDate = false;
			return returnCondition;
		}
				
		//	设置往来单位价格查询条件界面	
		public Condition SetBTypePrice (string titleCaption, int clienttype)
		{
			// The option list passed to both selectors is empty, and both selectors are disabled
			// right after they are built.
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { };
			
			ConditionSet con = btypeConditionSet (hasAll);
			con.enabled = false;
			returnCondition.conditionSetType.Add (con);
			
			ConditionSet con2 = ptypeConditionSet (hasAll);
			con2.enabled = false;
			returnCondition.conditionSetType.Add (con2);
			

			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "最近采购价";
			// clienttype chooses which pair of fields can be edited: 0 enables the purchase price
			// and purchase discount, 1 enables the sale price and sale discount, and any other
			// value leaves all four disabled.
			if (clienttype == 0)
				baseConditionSet.enabled = true;
			else
				baseConditionSet.enabled = false;
			baseConditionSet.baseType = BasicType.NumberBox;
			// The two price boxes set digit 6 and totaldigit 15; the discount boxes below do not
			// set these and keep whatever ConditionSet starts with.
			baseConditionSet.digit = 6;
			baseConditionSet.totaldigit = 15;
			baseConditionSet.paramName = ParamsName.单价1;
			// The stored value is converted to decimal and back to text, so the box shows the
			// number as decimal.ToString formats it under the current culture.
			baseConditionSet.text = Convert.ToDecimal (queryParams.PrePrice1).ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "最近售价";
			if (clienttype == 1)
				baseConditionSet.enabled = true;
			else
				baseConditionSet.enabled = false;
			baseConditionSet.baseType = BasicType.NumberBox;
			baseConditionSet.digit = 6;
			baseConditionSet.totaldigit = 15;
			baseConditionSet.paramName = ParamsName.单价2;
			baseConditionSet.text = Convert.ToDecimal (queryParams.PrePrice2).ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			
			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "最近采购折扣";
			// Same rule as above: with clienttype 1, this purchase discount box is disabled and
			// only the two sale fields stay editable.
			if (clienttype == 0)
				baseConditionSet.enabled = true;
			else
				baseConditionSet.enabled = false;
			baseConditionSet.baseType = BasicType.NumberBox;
			baseConditionSet.paramName = ParamsName.折扣率1;
			baseConditionSet.text = Convert.ToDecimal (queryParams.PrePrice3).ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);
			
			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "最近销售折扣";
			if (clienttype == 1)
				baseConditionSet.enabled = true;
			else
				baseConditionSet.enabled = false;
			baseConditionSet.baseType = BasicType.NumberBox;
			baseConditionSet.paramName = ParamsName.折扣率2;
			baseConditionSet.text = Convert.ToDecimal (queryParams.PrePrice4).ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);


			// The page caption is taken from the caller, so one builder can serve differently
			// titled screens.
			returnCondition.pageCaption = titleCaption;
			
			return returnCondition;
		}
				
		//	工票汇总表
		public Condition WorkTicketGatherCondition ()
		{
			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "汇总方式";
			baseConditionSet.baseType = BasicType.下拉列表框;
			baseConditionSet.paramName = ParamsName.默认无标签;

			// LMode selects the grouping: 0 is 按工作组, 1 is 按车间, 2 is 按操作工; for example, LMode 1
			// gives typeid "1".
			baseConditionSet.dropListData.Add (new DropDataList ("0", "按工作组"));
			baseConditionSet.dropListData.Add (new DropDataList ("1", "按车间"));
			baseConditionSet.dropListData.Add (new DropDataList ("2", "按操作工"));
			baseConditionSet.typeid = queryParams.LMode.ToString ();
			returnCondition.conditionSetType.Add (baseConditionSet);

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());	
			
			return returnCondition;
		}

		//	订单工序进度表

		public Condition SCOrderReportCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };

			returnCondition.conditionSetType.Add (bctypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());	

			baseConditionSet = new ConditionSet ();
			// The check box follows LMode: it is checked only when LMode equals 1, so 0 or any
			// other value leaves it clear.
			baseConditionSet.isChecked = queryParams.LMode == 1;
			baseConditionSet.caption = "订单数量为0不显示";
			baseConditionSet.baseType = BasicType.选择框;
			baseConditionSet.paramName = ParamsName.默认无标签;
			baseConditionSet.queryType = LabelQueryType.Normal;
			returnCondition.conditionSetType.Add (baseConditionSet);

			return returnCondition;
		}
		
		//	领料汇总表	
		public Condition DrawMaterialAmountGatherCondition ()
		{
			// Despite its name, this list holds only the start-date option.
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}

		//	领料明细表
		public Condition DrawMaterialAmountDetailCondition ()
		{
			List<BaseSelectOption> hasAll1 = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			// hasAll1 holds only the start-date option, while hasAll2 is empty and goes to the
			// required ptypeConditionSet entry.
			List<BaseSelectOption> hasAll2 = new List<BaseSelectOption> () { };
	
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll1));
			
			ConditionSet con = ptypeConditionSet (hasAll2);
			con.required = true;
			returnCondition.conditionSetType.Add (con);

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			return returnCondition;
		}
		
		//	产出超耗汇总表
		public Condition OverNumDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期  };
			List<BaseSelectOption> hasAll2 = new List<BaseSelectOption> () { };
			
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));
			// The empty option list goes to this ptypeConditionSet call, whose result is then
			// marked required; the other selectors below get both date options.
			ConditionSet con = ptypeConditionSet (hasAll2);
			con.required = true;
			returnCondition.conditionSetType.Add (con);
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			// The remaining selectors are added after the date range, so on this screen the dates
			// come between the required selector and these filters.
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (custom1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined2ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined3ConditionSet (hasAll));
			return returnCondition;
		}
						
		//	领料汇总表
		public Condition DrawMaterialGatherCondition ()
		{

			// Only the start and end date entries are added here.
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			return returnCondition;
		}
				
		//	损耗汇总表
		public Condition WastageMaterialGatherCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			baseConditionSet = new ConditionSet ();
			baseConditionSet.caption = "只包括完工数量材料损耗";
			baseConditionSet.baseType = BasicType.选择框;
			baseConditionSet.paramName = ParamsName.默认无标签;
			// Unlike the LMode check box in SCOrderReportCondition, this one always starts checked
			// and reads nothing from queryParams.
			baseConditionSet.isChecked = true;
			baseConditionSet.queryType = LabelQueryType.Normal;
			returnCondition.conditionSetType.Add (baseConditionSet);
			return returnCondition;
		}
					
		//	领料明细表	
		public Condition DrawMaterialDetailCondition ()
		{

			// The parameterless ptypeConditionSet overload is used and its result is marked
			// required before the dates are added.
			ConditionSet con1 = ptypeConditionSet ();
			con1.required = true;
			returnCondition.conditionSetType.Add (con1);
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
						
			return returnCondition;
		}
																	
		//	超耗合计表				
		public Condition OverNumberGatherCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期  };
			// This builder repeats the order of OverNumDetailCondition without its required
			// selector: selector, dates, then the remaining filters.
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (custom1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined2ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined3ConditionSet (hasAll));
			
			return returnCondition;
		}
											
		//	安排明细	
		public Condition SCArrageDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}
																	
		//	完成汇总			
		public Condition CompleteAmountGatherCondition ()
		{
			// Only the start-date option is passed to wbtypeConditionSet here.
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			return returnCondition;
		}

		//	完成明细		
		public Condition CompleteAmountDetailCondition ()
		{
			List<BaseSelectOption> hasAll2 = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			List<BaseSelectOption> hasAll3 = new List<BaseSelectOption> () { BaseSelectOption.结束日期  };
			
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll2));
			
			// The parameterless ptypeConditionSet overload is used and marked required, so none of
			// the option lists built above reach it.
			ConditionSet con = ptypeConditionSet ();
			con.required = true;
			returnCondition.conditionSetType.Add (con);
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			
			return returnCondition;
		}

								
		//	汇总统计表	
		public Condition CostGatherCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}

		//	明细统计
		public Condition CostDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期  };
			List<BaseSelectOption> hasStart = new List<BaseSelectOption> () { BaseSelectOption.开始日期 };
			// hasStart goes to wbtypeConditionSet and hasAll to ptypeConditionSet, the same split
			// used in ManufactureDetailCondition.
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasStart));

			returnCondition.conditionSetType.Add (ptypeConditionSet (hasAll));

			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}

								
		//	用工统计表	
		public Condition WorkBringDetailCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期  };
			// The required selector comes first, then the other selectors, the dates, the
			// remaining filters, and two bill-number boxes at the end.
			ConditionSet con = ptypeConditionSet ();
			con.required = true;
			returnCondition.conditionSetType.Add (con);
			returnCondition.conditionSetType.Add (wtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (wbtypeConditionSet (hasAll));
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			returnCondition.conditionSetType.Add (custom1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined1ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined2ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (userdefined3ConditionSet (hasAll));
			returnCondition.conditionSetType.Add (BillNumber1ConditionSet ("销售订单编号", "151"));
			returnCondition.conditionSetType.Add (BillNumber2ConditionSet ("生产任务单编号", "171"));
			return returnCondition;
		}

								
		//	用工统计汇总表		
		public Condition WorkBringGatherCondition ()
		{
			List<BaseSelectOption> hasAll = new List<BaseSelectOption> () { BaseSelectOption.开始日期, BaseSelectOption.结束日期 };
			// Only the date range is added; none of the selectors used elsewhere appear on this
			// screen.
			returnCondition.conditionSetType.Add (beginDateConditionSet ());
			returnCondition.conditionSetType.Add (endDateConditionSet ());
			return returnCondition;
		}


			
	}
}
