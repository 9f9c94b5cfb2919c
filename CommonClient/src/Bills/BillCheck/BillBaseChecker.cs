/*
 * Validates a bill before it is processed and reports every problem at once. Check clears both
 * message batches, derives the operate mode, and for add, draft and reset runs the title checks,
 * the CheckDetail hook for subclasses and the external HookObject check. All of them append to the
 * shared FBatchErrorMsg, and the caller's callback fires only after that batch is shown and
 * settled. The protected helpers test text, range, discount, tax-rate and date values and share
 * one rule: each failure adds a formatted message and processing goes on, so one pass collects
 * every error. FormatDBMsg sorts a server reply into the error and confirm batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillCheck
{
    /// <summary>
    /// 单据检查者
    /// </summary>
    public class BillBaseChecker
    {
        /// <summary>
        /// 主表字段的数据集
        /// </summary>
        protected BillData ABillData;
        /// <summary>
        /// 单据
        /// </summary>
        protected TBills FBills = new TBills();
        /// <summary>
        /// 是否显示批量提示框
        /// </summary>
        protected bool FShowMsgModaless = false;
        /// <summary>
        /// 单据操作动作类型
        /// </summary>
        protected TBillProcessType FBillProcessType = TBillProcessType.AddBill;
        /// <summary>
        /// 单据处理参数
        /// </summary>
        protected TBillProcessParam FBillProcessParam = new TBillProcessParam();
        /// <summary>
        /// 批量错误消息
        /// </summary>
        protected Message.BillBatchMessageComm FBatchErrorMsg = new Message.BillBatchMessageComm();
        /// <summary>
        /// 批量确认消息
        /// </summary>
        protected Message.BillBatchMessageComm FBatchConfirmMsg = new Message.BillBatchMessageComm();

        /// <summary>
        /// 单据检查者构造函数
        /// </summary>
        /// <param name="ABills"></param>
        public BillBaseChecker(TBills ABills)
        {
            // The checker keeps this reference, which replaces the empty TBills from the field
            // initializer. Every title lookup and the hook call read the bill through it.
            FBills = ABills;
        }

        /// <summary>
        /// 单据主表字段的数据集
        /// </summary>
        public BillData FBillData
        {
            get { return ABillData; }
            // This bill data is only handed on to HookObject.HookBillCheck inside Check; the title
            // checks read control values instead.
            set { ABillData = value; }
        }
        /// <summary>
        /// 批量消息窗口是否采用无模态显示方式
        /// </summary>
        public bool ShowMsgModaless
        {
            get { return FShowMsgModaless; }
            // When true, Check shows the error batch with ShowErrorMsgModaless instead of
            // ShowErrorMsg; the callback still waits for the batch's OnSettled event either way.
            set { FShowMsgModaless = value; }
        }
        /// <summary>
        /// 单据处理类型
        /// </summary>
        public TBillProcessType BillProcessType
        {
            get { return FBillProcessType; }
            // Set this before calling Check: it chooses the operate mode, whether any checks run
            // at all, and whether required-field checks are skipped for drafts.
            set { FBillProcessType = value; }
        }
        /// <summary>
        /// 单据处理参数
        /// </summary>
        public TBillProcessParam BillProcessParam
        {
            get { return FBillProcessParam; }
            // Check writes OperateMode into whatever object is assigned here, so a parameter
            // object shared with the caller sees the code chosen for the current process type.
            set { FBillProcessParam = value; }
        }

        /// <summary>
        /// 设置操作方式
        /// </summary>
        private void SetOperateMode()
        {
            // Maps the process type to the single code kept in FBillProcessParam.OperateMode, for
            // example AddBill gives "S" and DraftBill gives "Draft". Any process type not named in
            // the chain falls through to "U".
            if (FBillProcessType == TBillProcessType.AddBill)
                FBillProcessParam.OperateMode = "S";
            else if (FBillProcessType == TBillProcessType.InsertBill)
                FBillProcessParam.OperateMode = "D";
            else if (FBillProcessType == TBillProcessType.AppendBill)
                FBillProcessParam.OperateMode = "A";
            else if (FBillProcessType == TBillProcessType.ReadBill)
                FBillProcessParam.OperateMode = "R";
            else if (FBillProcessType == TBillProcessType.DraftBill)
                FBillProcessParam.OperateMode = "Draft";
            else if (FBillProcessType == TBillProcessType.TurnBill)
                FBillProcessParam.OperateMode = "Turn";
            else if (FBillProcessType == TBillProcessType.ResetBill)
                FBillProcessParam.OperateMode = "ReSet";
            else
                FBillProcessParam.OperateMode = "U";
        }

        /// <summary>
        /// 检查单据
        /// </summary>
        /// <param name="OnChecked"></param>
        public virtual void Check(BillCheckerHanlder OnChecked)
        {
            // Both batches are cleared first, so messages left over from an earlier call on the
            // same checker are not shown again or counted by HasMsg below.
            FBatchErrorMsg.ClearMsg();
            FBatchConfirmMsg.ClearMsg();

            //设置操作方式
            SetOperateMode();
            // Only add, draft and reset run any checks. For every other type the error batch stays
            // empty after clearing, so the callback gets Normal straight away.
            if (FBillProcessType == TBillProcessType.AddBill || FBillProcessType == TBillProcessType.DraftBill
                || FBillProcessType == TBillProcessType.ResetBill)
            {
                //标题检查
                CheckTitle();
                //表体检查
                CheckDetail();

                var errorMsg = new List<string>();
                // The hook's messages are added only when it returns true, and they go into the
                // same batch as the title and detail errors, so the user sees them in one window.
                if (HookObject.HookBillCheck(FBills, FBillProcessType, ABillData, out errorMsg)) {
                    foreach (string msg in errorMsg)
                        FBatchErrorMsg.AddMsg(msg);
                }
            }

            // Any single message, whether from the title, the detail checks or the hook, blocks
            // the bill: the callback then receives Actived instead of Normal.
            if (FBatchErrorMsg.HasMsg())
            {
                // Clearing the delegate before adding the handler keeps exactly one handler.
                // Without it, handlers from earlier Check calls would stay attached and OnChecked
                // would fire once for each call made.
                FBatchErrorMsg.OnSettled = null;
                FBatchErrorMsg.OnSettled += new BatchMessageHandler((errorResult) =>
                {
                    // The callback runs only when the message window reports settled, not when the
                    // show call returns, so code after Check must not assume the result is already
                    // known.
                    if (OnChecked != null)
                        OnChecked(TBillCheckerState.Actived);
                });
                if (FShowMsgModaless)
                    FBatchErrorMsg.ShowErrorMsgModaless();
                else
                    FBatchErrorMsg.ShowErrorMsg();
            }
            else
            {
                // With no errors the callback runs synchronously, before Check returns.
                if (OnChecked != null)
                    OnChecked(TBillCheckerState.Normal);
            }
        }

        /// <summary>
        /// 检查单据标题
        /// </summary>
        protected virtual void CheckTitle()
        {
            // Walks title slots 0 to 62 by casting the index to TBillTitleProperty. A slot whose
            // Controls is null is skipped, so fields without a control on the form are never
            // checked.
            for (int i = 0; i < 63; i++)
            {
                if (FBills.BillTitles[(TBillTitleProperty)i].Controls == null)
                    continue;
                var itemControl = FBills.BillTitles[(TBillTitleProperty)i].Controls;
                // The else-if chain picks the first control type that matches, so a control
                // matching more than one type gets only the checks of the earliest branch.
                if (itemControl is Galbenia.Windows.Controls.XWSelectorEdit)
                {
                    // The quote check applies only when hand input is allowed; a value chosen from
                    // the selector is not tested.
                    if ((itemControl as Galbenia.Windows.Controls.XWSelectorEdit).AllowHandInput)
                        CheckSpecialChar((itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Text, (itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Label.Trim());
                    // Required checks are skipped for drafts, so a draft may be saved with empty
                    // required fields while length and quote checks still apply.
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill)
                    {
                        // Value is converted to a string and trimmed, so a value made only of
                        // spaces counts as empty.
                        if (string.IsNullOrEmpty((itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Value.ToString().Trim()))
                        {
                            FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为空，请重新输入。", (itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Label.Trim()));
                        }
                    }
                    // Remark allows up to 256 characters and the attachment field up to 60; one
                    // character more adds a message.
                    if (i == (int)TBillTitleProperty.Remark)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Text.Length > 256)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Label.Trim()));
                    }
                    if (i == (int)TBillTitleProperty.AttachMent)
                    {
                         if ((itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Text.Length > 60) 
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.XWSelectorEdit).Label.Trim()));
                    }
                }
                else if (FBills.BillTitles[(TBillTitleProperty)i].Controls is Galbenia.Windows.Controls.SelectorEdit)
                {
                    if ((itemControl as Galbenia.Windows.Controls.SelectorEdit).AllowHandInput)
                        CheckSpecialChar((itemControl as Galbenia.Windows.Controls.SelectorEdit).Text, (itemControl as Galbenia.Windows.Controls.SelectorEdit).Label.Trim());
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill)
                    {
                        if (string.IsNullOrEmpty((itemControl as Galbenia.Windows.Controls.SelectorEdit).Value.ToString().Trim()))
                            FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为空，请重新输入。", (itemControl as Galbenia.Windows.Controls.SelectorEdit).Label.Trim()));
                    }
                    if (i == (int)TBillTitleProperty.Remark)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.SelectorEdit).Text.Length > 256)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.SelectorEdit).Label.Trim()));
                    }
                    if (i == (int)TBillTitleProperty.AttachMent)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.SelectorEdit).Text.Length > 60)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.SelectorEdit).Label.Trim()));
                    }
                    // The ten c1typeid to c10typeid fields accept at most 50 characters, and this
                    // limit is checked only for this control type.
                    if (i == (int)TBillTitleProperty.c1typeid || i == (int)TBillTitleProperty.c2typeid || 
                        i == (int)TBillTitleProperty.c3typeid || i == (int)TBillTitleProperty.c4typeid ||
                        i == (int)TBillTitleProperty.c5typeid || i == (int)TBillTitleProperty.c6typeid ||
                        i == (int)TBillTitleProperty.c7typeid || i == (int)TBillTitleProperty.c8typeid ||
                        i == (int)TBillTitleProperty.c9typeid || i == (int)TBillTitleProperty.c10typeid)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.SelectorEdit).Text.Length > 50)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.SelectorEdit).Label.Trim()));
                    }
                }
                else if (FBills.BillTitles[(TBillTitleProperty)i].Controls is Galbenia.Windows.Controls.ButtonEdit)
                {
                    // The bill number skips the generic double-quote check because its own branch
                    // below tests a wider list of characters, and that list includes the double
                    // quote.
                    if (i != (int)TBillTitleProperty.billno)
                        CheckSpecialChar((itemControl as Galbenia.Windows.Controls.ButtonEdit).Text, (itemControl as Galbenia.Windows.Controls.ButtonEdit).Label.Trim());
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill)
                    {
                        if (string.IsNullOrEmpty((itemControl as Galbenia.Windows.Controls.ButtonEdit).Value.ToString()))
                            FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为空，请重新输入。", (itemControl as Galbenia.Windows.Controls.ButtonEdit).Label.Trim()));
                    }
                    if (i == (int)TBillTitleProperty.billno)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.ButtonEdit).Text.Length > 60)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.ButtonEdit).Label.Trim()));
                        // The forbidden list is passed as a comma-separated string, and the same
                        // string is shown to the user in the message.
                        if (CommonFunc.CheckSpecialChar("',~,`,!,@,#,$,%,^,&,*,\",<", (itemControl as Galbenia.Windows.Controls.ButtonEdit).Text.Trim()))
                            FBatchErrorMsg.AddMsg(string.Format("单据编号不能包含以下特殊字符：{0}", "',~,`,!,@,#,$,%,^,&,*,\",<"));
                    }
                }
                else if (FBills.BillTitles[(TBillTitleProperty)i].Controls is Galbenia.Windows.Controls.NumberEdit)
                {
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill)
                    {
                        // The three rate fields use a much tighter zero tolerance than other
                        // required numbers. For example, 0.000001 passes here because it is not
                        // below 0.000000001, but in the else branch it is below 0.00001 and counts
                        // as zero.
                        if (i == (int)TBillTitleProperty.exchang || i == (int)TBillTitleProperty.OriginalExchang || i == (int)TBillTitleProperty.receiverate)
                        {
                            if (Math.Abs(AppUtils.ToDouble((itemControl as Galbenia.Windows.Controls.NumberEdit).Value)) < 0.000000001)
                                FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为0，请重新输入。", (itemControl as Galbenia.Windows.Controls.NumberEdit).Label.Trim()));
                        }
                        else
                        {
                            if (Math.Abs(AppUtils.ToDouble((itemControl as Galbenia.Windows.Controls.NumberEdit).Value)) < 0.00001)
                                FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为0，请重新输入。", (itemControl as Galbenia.Windows.Controls.NumberEdit).Label.Trim()));
                        }
                    }
                }
                else if (FBills.BillTitles[(TBillTitleProperty)i].Controls is Galbenia.Windows.Controls.DateEdit)
                {
                    // For date fields only emptiness is checked, and the text is not trimmed;
                    // whether a non-empty date is valid is left to the control.
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill && string.IsNullOrEmpty((itemControl as Galbenia.Windows.Controls.DateEdit).Text))
                        FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为空，请重新输入。", (itemControl as Galbenia.Windows.Controls.DateEdit).Label.Trim()));
                }
                else if (FBills.BillTitles[(TBillTitleProperty)i].Controls is Galbenia.Windows.Controls.TextEdit)
                {
                    // For text fields the required check trims the text, while the length limits
                    // below count the untrimmed text.
                    if (FBills.BillTitles[(TBillTitleProperty)i].required && BillProcessType != TBillProcessType.DraftBill)
                    {
                        if (string.IsNullOrEmpty((itemControl as Galbenia.Windows.Controls.TextEdit).Text.Trim()))
                            FBatchErrorMsg.AddMsg(string.Format("“{0}”不能为空，请重新输入。", (itemControl as Galbenia.Windows.Controls.TextEdit).Label.Trim()));
                    }
                    if (i == (int)TBillTitleProperty.AttachMent)
                    {
                        if ((itemControl as Galbenia.Windows.Controls.TextEdit).Text.Length > 60)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.TextEdit).Label.Trim()));
                    }
                    // The 256-character limit on displayName applies only when vchtype is 81 or
                    // 82; for any other voucher type this field has no length limit here.
                    if (i == (int)TBillTitleProperty.displayName && FBills.vchtype.In(81, 82))
                    {
                        if ((itemControl as Galbenia.Windows.Controls.TextEdit).Text.Length > 256)
                            FBatchErrorMsg.AddMsg(string.Format("【{0}】长度太长，不能继续。", (itemControl as Galbenia.Windows.Controls.TextEdit).Label.Trim()));
                    }
                    // Unlike the selector branches, a text field is always checked for the double
                    // quote, whether it is required or not.
                    CheckSpecialChar((itemControl as Galbenia.Windows.Controls.TextEdit).Text, (itemControl as Galbenia.Windows.Controls.TextEdit).Label.Trim());
                }
            }
            //校验收款日期
            if (BillProcessType != TBillProcessType.DraftBill && FBills.BillTitles[TBillTitleProperty.receivedate].Controls != null)
                CheckGatheringDate((FBills.BillTitles[TBillTitleProperty.receivedate].Controls as Galbenia.Windows.Controls.DateEdit).Text, (FBills.BillTitles[TBillTitleProperty.receivedate].Controls as Galbenia.Windows.Controls.DateEdit).Label);
        }

        /// <summary>
        /// 检查单据明细
        /// </summary>
        protected virtual void CheckDetail()
        {
        }

        /// <summary>
        /// 检查数据库
        /// </summary>
        protected virtual void CheckDB()
        {

        }

        /// <summary>
        /// 检查字符串是否特殊字符
        /// </summary>
        /// <param name="checkStr"></param>
        /// <param name="caption"></param>
        /// <param name="rowIndex"></param>
        /// <param name="maxLength"></param>
        protected virtual void CheckSpecialCharAndLength(string checkStr, string caption,int rowIndex, int maxLength)
        {
            // A null or empty string passes both checks. A maxLength of zero or less turns the
            // length check off; with 200, a 201-character value adds a message.
            if (!string.IsNullOrEmpty(checkStr))
            {
                // Only the double quote counts as a special character here; each problem adds its
                // own message, so one value can produce two.
                if (checkStr.Contains("\""))
                    FBatchErrorMsg.AddMsg(string.Format("第{0}行[{1}]不允许有特殊字符：\"。", rowIndex, caption));
                if (maxLength>0 && checkStr.Length>maxLength)
                    FBatchErrorMsg.AddMsg(string.Format("第{0}行[{1}]录入太长，不能超过[{2}]个字符。", rowIndex, caption, maxLength));
            }
        }

        /// <summary>
        /// 检查字符串是否特殊字符
        /// </summary>
        /// <param name="checkStr"></param>
        /// <param name="caption"></param>
        /// <param name="mainIndex"></param>
        /// <param name="otherIndex"></param>
        /// <param name="maxLength"></param>
        protected virtual void CheckSpecialCharAndLength(string checkStr, string caption, int mainIndex, int otherIndex, int maxLength)
        {
            // Same rules as the row overload, but the message names both the row in the upper grid
            // and the matching row in the lower grid.
            if (!string.IsNullOrEmpty(checkStr))
            {
                if (checkStr.Contains("\""))
                    FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行[{2}]不允许有特殊字符：\"。", mainIndex, otherIndex, caption));
                if (maxLength > 0 && checkStr.Length > maxLength)
                    FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行[{2}]录入太长，不能超过[{3}]个字符。", mainIndex, otherIndex, caption, maxLength));
            }
        }

        /// <summary>
        /// 判断是否特殊字符
        /// </summary>
        /// <param name="checkStr"></param>
        /// <param name="caption"></param>
        protected virtual void CheckSpecialChar(string checkStr, string caption)
        {
            // Adds a message only when the text contains a double quote; null or empty text is
            // accepted.
            if (!string.IsNullOrEmpty(checkStr))
            {
                if (checkStr.Contains("\""))
                    FBatchErrorMsg.AddMsg(string.Format("【{0}】不能含有特殊字符：\"。", caption));
            }
        }

        /// <summary>
        /// 检查录入内容是否为超过一定范围的内容
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minvalue"></param>
        /// <param name="maxvalue"></param>
        /// <param name="rowIndex"></param>
        /// <param name="caption"></param>
        protected virtual void CheckMaxMinValue(double value, double minvalue, double maxvalue, int rowIndex, string caption)
        {
            // The bounds are inclusive: a value equal to minvalue or maxvalue passes, and only
            // values strictly outside them add a message.
            if (value < minvalue || value > maxvalue)
                FBatchErrorMsg.AddMsg(string.Format("第{0}行[{1}]超过系统允许的值，不能继续。", rowIndex, caption));
        }

        /// <summary>
        /// 判断折扣是否小于最大值，且大于最小值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minvalue"></param>
        /// <param name="maxvalue"></param>
        /// <param name="rowIndex"></param>
        /// <param name="caption"></param>
        protected virtual void CheckDiscount(double value, double minvalue, double maxvalue, int rowIndex, string caption)
        {
            // Both bounds are exclusive, unlike CheckMaxMinValue. With min 0 and max 1, both 0 and
            // 1 fail and 0.5 passes; the two conditions are tested separately, so both messages
            // appear only when maxvalue is not above minvalue.
            if (value >= maxvalue)
                FBatchErrorMsg.AddMsg(string.Format("第{0}行［{1}］必须小于［{2}］。", rowIndex, caption, maxvalue));
            if (value <= minvalue)
                FBatchErrorMsg.AddMsg(string.Format("第{0}行［{1}］不能小于等于［{2}］。", rowIndex, caption, minvalue));
        }

        /// <summary>
        /// 判断折扣是否小于最大值，且大于最小值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minvalue"></param>
        /// <param name="maxvalue"></param>
        /// <param name="mainIndex"></param>
        /// <param name="otherIndex"></param>
        /// <param name="caption"></param>
        protected virtual void CheckDiscount(double value, double minvalue, double maxvalue, int mainIndex, int otherIndex, string caption)
        {
            // Same exclusive bounds as the row overload, with the message naming the upper-grid
            // row and the matching lower-grid row.
            if (value >= maxvalue)
                FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行［{2}］必须小于［{3}］。", mainIndex, otherIndex, caption, maxvalue));
            if (value <= minvalue)
                FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行［{2}］不能小于等于［{3}］。", mainIndex, otherIndex, caption, minvalue));
        }

        /// <summary>
        /// 判断税率是否小于最大值，且大于最小值
        /// </summary>
        /// <param name="value"></param>
        /// <param name="minvalue"></param>
        /// <param name="maxvalue"></param>
        /// <param name="rowIndex"></param>
        /// <param name="caption"></param>
        protected virtual void CheckTaxRate(double value, double minvalue, double maxvalue, int rowIndex, string caption)
        {
            // Both bounds are exclusive: a rate equal to maxvalue or to minvalue adds a message.
            if (value >= maxvalue)
                FBatchErrorMsg.AddMsg(string.Format("第{0}行［{1}］必须小于［{2}］。", rowIndex, caption, maxvalue));
            if (value <= minvalue)
                FBatchErrorMsg.AddMsg(string.Format("第{0}行［{1}］不能小于等于［{2}］。", rowIndex, caption, 0));
        }

        /// <summary>
        /// 判断日期是否小于1989-12-30
        /// </summary>
        /// <param name="date"></param>
        /// <param name="caption"></param>
        /// <param name="index"></param>
        protected void CheckDate(string date, string caption, int index)
        {
            // Empty dates pass. Otherwise the string is parsed with Convert.ToDateTime under the
            // current culture, so text it cannot parse throws a FormatException instead of adding
            // a message.
            if (!string.IsNullOrEmpty(date) && Convert.ToDateTime(date) < Convert.ToDateTime("1989-12-30"))
                FBatchErrorMsg.AddMsg(string.Format("第{0}行的[{1}]录入有误，不能录入1989-12-30前的日期。", index, caption));
        }

        /// <summary>
        /// 判断收款日期是否小于1989-12-30
        /// </summary>
        /// <param name="date"></param>
        /// <param name="caption"></param>
        protected void CheckGatheringDate(string date, string caption)
        {
            // Same parsing and cutoff as CheckDate, but the message names only the caption because
            // the receive date is a title field, not a row.
            if (!string.IsNullOrEmpty(date) && Convert.ToDateTime(date) < Convert.ToDateTime("1989-12-30"))
                FBatchErrorMsg.AddMsg(string.Format("{0}不能录入1989-12-30前的日期。", caption));
        }

        /// <summary>
        /// 判断两个实数是否同方向
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        /// <returns></returns>
        protected bool DoubleValueSameDirection(double value1, double value2)
        {
            // Returns true only when both values are strictly positive or both strictly negative;
            // any zero gives false, so (0, 5) is false and (-1, -2) is true.
            return (value1 > 0 && value2 > 0) || (value1 < 0 && value2 < 0);
        }

        /// <summary>
        /// 格式化数据库的错误消息
        /// </summary>
        /// <param name="MsgHash"></param>
        protected void FormatDBMsg(IHashObject MsgHash)
        {
            // Each Error key of the reply hash goes into the matching category of the error batch
            // and each Confirm key into the confirm batch, so stock, serial-number, commission and
            // the other groups stay apart when shown.
            FBatchErrorMsg.AddMsg(MsgHash.GetValue<System.Collections.IList>("ErrorMsg"));
            FBatchErrorMsg.AddStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorStock"));
            FBatchErrorMsg.AddCommissionMsg(MsgHash.GetValue<System.Collections.IList>("ErrorCommission"));
            FBatchErrorMsg.AddFactStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorFactStock"));
            FBatchErrorMsg.AddSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ErrorSerialNo"));
            FBatchErrorMsg.AddFactSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ErrorFactSerialNo"));
            FBatchErrorMsg.AddProduceStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorProduceStock"));
            FBatchErrorMsg.AddConsignStockMsg(MsgHash.GetValue<System.Collections.IList>("ErrorConsignStock"));
            // Confirm messages are only collected here; Check clears this batch but does not show
            // it, so a subclass that calls FormatDBMsg has to present it.
            FBatchConfirmMsg.AddMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmMsg"));
            FBatchConfirmMsg.AddStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmStock"));
            FBatchConfirmMsg.AddCommissionMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmCommission"));
            FBatchConfirmMsg.AddFactStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmFactStock"));
            FBatchConfirmMsg.AddSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmSerialNo"));
            FBatchConfirmMsg.AddFactSerialNoMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmFactSerialNo"));
            FBatchConfirmMsg.AddProduceStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmProduceStock"));
            FBatchConfirmMsg.AddConsignStockMsg(MsgHash.GetValue<System.Collections.IList>("ConfirmConsignStock")); 
        }
        
        /// <summary>
        /// The caption of the grid's column for fieldName, or fieldName itself when the grid has no
        /// such column.
        /// </summary>
        protected static string ColumnCaption(Galbenia.Windows.Controls.XWGrid grid, string fieldName)
        {
            var column = grid.FindColumn(fieldName);
            return column != null ? column.Caption : fieldName;
        }

        /// <summary>
        /// 检查扩展字段
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="detail"></param>
        protected void CheckCustom3AndCustom4(CMXWGrid grid, BillDetail detail)
        {
            // N starts as the current time but is always overwritten by TryParseExact before it is
            // read.
            DateTime N = DateTime.Now;
            // Only these two exact patterns are accepted under the invariant culture: a value in
            // the yyyyMMdd form parses, one with slashes does not.
            string[] fmtArray ={ "yyyy-MM-dd", "yyyyMMdd" };

            //只有单据的表格(CMXWGrid)才有自定义项的设置，单参数构造的检查器的空表格没有
            if (grid == null)
                return;

            //扩展字段检查
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom3].szDataBaseName) && !string.IsNullOrEmpty(detail.c3typeid))
            {
                // Column type 0 treats the custom field as text, checked for the double quote with
                // a 200-character limit; any other type treats it as a date.
                if (grid.CMVchNumbers[TBillColumnNumField.custom3].columnType == 0)
                    CheckSpecialCharAndLength(detail.c3typeid, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom3].szDataBaseName).Caption, detail.rowNo, 200);
                else
                {
                    // A value that parses is formatted back as yyyy-MM-dd and passed to CheckDate,
                    // so it is also tested against the cutoff date; a value that does not parse
                    // adds one format message and skips that test.
                    if (!DateTime.TryParseExact(detail.c3typeid, fmtArray, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out N))
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行的{1}输入错误，正确格式应该是：2012-01-01", detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom3].szDataBaseName).Caption));
                    else
                        CheckDate(N.ToString("yyyy-MM-dd"), grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom3].szDataBaseName).Caption, detail.rowNo);
                }
            }
            // The fourth custom field follows the same rules as the third; each is checked only
            // when its column has a database name and the row has a non-empty value.
            if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.custom4].szDataBaseName) && !string.IsNullOrEmpty(detail.c4typeid))
            {
                if (grid.CMVchNumbers[TBillColumnNumField.custom4].columnType == 0)
                    CheckSpecialCharAndLength(detail.c4typeid, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom4].szDataBaseName).Caption, detail.rowNo, 200);
                else
                {
                    if (!DateTime.TryParseExact(detail.c4typeid, fmtArray, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out N))
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行的{1}输入错误，正确格式应该是：2012-01-01", detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom4].szDataBaseName).Caption));
                    else
                        CheckDate(N.ToString("yyyy-MM-dd"), grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.custom4].szDataBaseName).Caption, detail.rowNo);
                }
            }
        }
    }
}
