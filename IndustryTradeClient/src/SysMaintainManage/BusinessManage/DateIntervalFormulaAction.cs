/*
 * Edits a per-bill-type formula that picks exactly two of three date free items (freedom11,
 * freedom12, freedom13) to form a date interval. Initialize reads the bill type, column number and
 * data area from page parameters and two field names from the server context, then loads any
 * stored formula and ticks the matching checkboxes. Every save or copy action first passes
 * VerifyFormula and then sends three views of the same checkbox state, built by GetFormula,
 * FormulaContent and GetDetailXML. The bDataSave flag, set only by the two copy actions, decides
 * whether Close ends the page with Ok or Cancel.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
using CommonClient.Selector;
using ClientCommonLibrary.Common;
using IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy;

namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
    public class DateIntervalFormulaAction : PageAction<DateIntervalFormulaForm, DateIntervalFormulaServiceProxy>
    {
        /// <summary>
        /// Read once in Initialize from page parameters, each defaulting to 0 when absent; together
        /// they select the formula that IniData loads and DoSaveClick writes.
        /// </summary>
        int nVchType;
        int nColumNo;
        int nDataArea;
        /// <summary>
        /// Read from the server context rather than page parameters. FColumnName is passed to every
        /// save and copy call, while FFieldName is passed only by DoSaveClick.
        /// </summary>
        string FFieldName;
        string FColumnName;

        public DateIntervalFormulaAction(DateIntervalFormulaForm form) : base(form)
        {
        }

        public DateIntervalFormulaAction()
        {
        }

        protected override DateIntervalFormulaForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<DateIntervalFormulaForm>("SysMaintainManage/BusinessManage/DateIntervalFormula.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            nVchType = base.PageParams.GetValue<int>("vchtype", 0);
            nColumNo = base.PageParams.GetValue<int>("columnno", 0);
            nDataArea = base.PageParams.GetValue<int>("dataarea", 0);

            FFieldName = ServerContext["FFieldName"].ToString();
            FColumnName = ServerContext["FColumnName"].ToString();

            Form.label1.Text = string.Format("单据：{0}", GlobalStaticParams.GetBillName(nVchType));
            IniData();
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        void IniData()
        {
            // The first returned record's "formula" is a semicolon-separated list, and each
            // recognised item ticks its box while other items are ignored. Boxes are only ever set
            // to true here, so a box not named keeps the state the form gave it. With no stored
            // record the defaults are 11 and 12 ticked and 13 unticked, which already passes
            // VerifyFormula.
            Service.GetFormula(nVchType, nColumNo, nDataArea, result =>
            {
                if (result.Count > 0)
                {
                    string fomula = (result[0] as IHashObject).GetValue<string>("formula", "");
                    string[] items =fomula.Split(';');
                    foreach(string item in items)
                    {
                        switch (item)
                        {
                            case "freedom11":
                                Form.cbFreeDom11.IsChecked = true;
                                break;
                            case "freedom12":
                                Form.cbFreeDom12.IsChecked = true;
                                break;
                            case "freedom13":
                                Form.cbFreeDom13.IsChecked = true;
                                break;
                        }
                    }
                }
                else
                {
                    Form.cbFreeDom11.IsChecked = true;
                    Form.cbFreeDom12.IsChecked = true;
                    Form.cbFreeDom13.IsChecked = false;
                }
            });
        }
        /// <summary>
        /// 校验公式
        /// </summary>
        /// <returns></returns>
        bool VerifyFormula()
        {
            //只能选择两个自由项，组成期间范围公式
            int nCount = 0;
            // Counts the ticked boxes. Ticking 11 and 13 gives 2 and passes; ticking only one or
            // all three gives 1 or 3, and both are rejected by the single != 2 check.
            nCount = Form.cbFreeDom11.IsChecked ? nCount + 1 : nCount;
            nCount = Form.cbFreeDom12.IsChecked ? nCount + 1 : nCount;
            nCount = Form.cbFreeDom13.IsChecked ? nCount + 1 : nCount;
            if (nCount != 2)
            {
                MessageBox.Show("必须且只能勾选两个日期自由项。");
                return false;
            }
            return true;
        }

        string GetFormula()
        {
            string FieldItems = "";
            // Appends keys in the fixed order 11, 12, 13. With only 12 and 13 ticked the text
            // becomes ";freedom12;freedom13".
            FieldItems = Form.cbFreeDom11.IsChecked ? "freedom11" : "";
            FieldItems = Form.cbFreeDom12.IsChecked ? FieldItems + ";freedom12" : FieldItems;
            FieldItems = Form.cbFreeDom13.IsChecked ? FieldItems + ";freedom13" : FieldItems;
            // A leading separator appears only when freedom11 is unticked. Removing it turns
            // ";freedom12;freedom13" into "freedom12;freedom13", the same format IniData splits on
            // ';'.
            if (FieldItems.IndexOf(';') == 0 )
                FieldItems = FieldItems.Remove(0, 1);
            return FieldItems;
        }
        string FormulaContent()
        {
            string FieldItems = "";
            // Uses the same order and trimming as GetFormula but with display labels, so the two
            // strings line up item for item. This text is also written back to
            // PageParams["formula"] after a save or a copy to all bills.
            FieldItems = Form.cbFreeDom11.IsChecked ? "自由项11" : "";
            FieldItems = Form.cbFreeDom12.IsChecked ? FieldItems + ";自由项12" : FieldItems;
            FieldItems = Form.cbFreeDom13.IsChecked ? FieldItems + ";自由项13" : FieldItems;
            if (FieldItems.IndexOf(';') == 0)
                FieldItems = FieldItems.Remove(0, 1);
            return FieldItems;
        }
        string GetDetailXML()
        {
            // Emits one Record element per ticked box, in the order 11, 12, 13. The {1} argument
            // adds a space before " />", so ticking 11 and 12 gives <Root><Record
            // ColumnName="freedom11"  /><Record ColumnName="freedom12"  /></Root>.
            StringBuilder xml = new StringBuilder();
            xml.Append("<Root>");
            if (Form.cbFreeDom11.IsChecked)
                xml.Append(string.Format("<Record ColumnName=\"{0}\"{1} />", "freedom11", " "));
            if (Form.cbFreeDom12.IsChecked)
                xml.Append(string.Format("<Record ColumnName=\"{0}\"{1} />", "freedom12", " "));
            if (Form.cbFreeDom13.IsChecked)
                xml.Append(string.Format("<Record ColumnName=\"{0}\"{1} />", "freedom13", " "));
            xml.Append("</Root>");

            return xml.ToString();
        }


        #region 按钮操作事件
        /// <summary>
        /// 复制到其他单据--日期间隔
        /// </summary>
        internal void DoOtherVchtypeClick(object sender, EventArgs e)
        {
            if (VerifyFormula())
            {
                string oVchtype;
                List<BaseInfo> info;
                // Only the first selected entry is used. Its Rec is compared as text with the
                // current bill type to block copying onto itself, and is later parsed as an int
                // for the save.
                SelectorIntf.SelectBilltype(null, null, delegate(List<BaseInfo> _info)
                {
                    info = _info;
                    oVchtype = info[0].Rec.ToString();

                    if (nVchType.ToString() == oVchtype)
                    {
                        MessageBox.Show(string.Format("当前公式为【{0}】的公式，您选择的也是【{0}】，不能将公式复制给自己。", GlobalStaticParams.GetBillName(nVchType)));
                        return;
                    }

                    //检查已存在的公式
                    Service.OtherFormulaExist(oVchtype, FColumnName, nDataArea, delegate(IList otherFormula)
                    {
                        //存在公式处理
                        if (otherFormula.Count > 0)
                        {
                            string sMessage = string.Format("【{0}】的【日期间隔】已有公式，是否将当前的公式覆盖它？覆盖后无法还原。", info[0].FullName);
                            MessageCommonBox.ConfirmYesNo(sMessage, delegate(bool isYes)
                            {
                                if (isYes)
                                {
                                    Service.SaveOtherFormula(int.Parse(oVchtype), FColumnName, FormulaContent(), GetFormula(), GetDetailXML(), delegate()
                                    {
                                        MessageBox.Show(string.Format("已经将公式成功复制到【{0}】的【日期间隔】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype))));
                                        // Copying to another bill does not save this bill's
                                        // formula, so the flag is cleared and a later Close
                                        // reports Cancel.
                                        bDataSave = false;
                                    });
                                }
                            });
                        }
                        else
                        {
                            Service.SaveOtherFormula(int.Parse(oVchtype), FColumnName, FormulaContent(), GetFormula(), GetDetailXML(),  delegate()
                            {
                                MessageBox.Show(string.Format("已经将公式成功复制到【{0}】的【日期间隔】下。", GlobalStaticParams.GetBillName(int.Parse(oVchtype))));
                                bDataSave = false;
                            });
                        }
                    });
                });

            }
        }
        /// <summary>
        /// 复制至所有单据
        /// </summary>
        internal void DoAllVchtypeClick(object sender, EventArgs e)
        {
            if (VerifyFormula())
            {
                string sMessage = "当前操作将会覆盖已有的设置，请确认继续。";
                // The user must confirm before the save that covers all bills. On success the
                // display text is published through PageParams, and the flag is set so that Close
                // returns Ok.
                MessageBox.ConfirmOk(sMessage, delegate()
                {
                    Service.SaveAllVchtypeFormula(FColumnName, FormulaContent(), GetFormula(), GetDetailXML(), delegate()
                    {
                        MessageBox.Show("已经将公式成功复制到全部单据的【日期间隔】下。");
                        PageParams["formula"] = FormulaContent();
                        bDataSave = true;
                    });
                });
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            if (VerifyFormula())
            {
                //存储设置的公式
                string FColumn1 = GetFormula();

                // Saves for this bill, including the data area. On success it publishes the
                // display text and closes with Ok directly, without going through bDataSave.
                Service.SaveFormula(nVchType, FColumnName, FFieldName, FormulaContent(), FColumn1, nDataArea, GetDetailXML(), delegate()
                {
                    MessageBox.Show("保存成功。");
                    PageParams["formula"] = FormulaContent();
                    Form.DoOk();
                });
            }
        }
        /// <summary>
        /// Starts false, so Close cancels unless the most recent copy action was a successful copy
        /// to all bills.
        /// </summary>
        bool bDataSave = false;
        /// <summary>
        /// 关闭
        /// </summary>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            if (bDataSave)
                Form.DoOk();
            else
                Form.DoCancel();
        }
        #endregion

    }
}
