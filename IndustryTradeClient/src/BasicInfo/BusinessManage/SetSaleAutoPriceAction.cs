/*
 * Builds a dialog that sets, for each visible sale price, an automatic formula: a base price
 * picked from a list, an operator (+ - * /), and a numeric operand. CreatePriceControls builds one
 * row of three controls per visible entry in FPtypePrices, and the three control lists share one
 * row index i. FSysPriceSubNames is indexed by j over every entry, visible or not, so each loop
 * walks FPtypePrices and advances i only on visible entries. Initialize builds the controls first,
 * then loads the saved formulas through the service and fills each row with GetFormula. Saving and
 * the cancel prompt both rebuild "index$operator$value" strings and compare them with the loaded
 * records to produce the per-price change flags in fsModify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using System.Windows.Controls;
using Carpa.Net;
using System.Windows;
using System.Collections;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    /// <summary>
    /// 将控制层命名为“动作”，借用“动作”一词的组织性，体现出动作的“有序性”（即：
    /// 先干什么，再干什么），以便控制任务的执行过程；
    /// </summary>
    public class SetSaleAutoPriceAction : PageAction<SetSaleAutoPriceForm, SetSaleAutoPriceServiceProxy>
    {
        /// <summary>
        /// 售价集合
        /// </summary>
        IList FPtypePrices;
        /// <summary>
        /// 公式选择信息
        /// </summary>
        List<HashObject> AllSysVaule = new List<HashObject>();
        /// <summary>
        /// 运算符信息
        /// </summary>
        HashObject operatName =new HashObject();
        /// <summary>
        /// 售价公式名称集合，顺序与售价集合对应
        /// </summary>
        List<string> FSysPriceSubNames = new List<string>();

        /// <summary>
        /// 售价组合框集合
        /// </summary>
        List<DropDownEdit> FPriceComBox;
        /// <summary>
        /// 运算符组合框集合
        /// </summary>
        List<DropDownEdit> FOpearteComBox;
        /// <summary>
        /// 售价基数编辑框集合
        /// </summary>
        List<NumberEdit> FPriceEdit;
        /// <summary>
        /// 公式修改标记
        /// </summary>
        public string fsModify = "";
        /// <summary>
        /// Set just before a deliberate close (after a successful save, the close button, or
        /// declining to save) so that DoCancelClick lets the form close without asking about
        /// unsaved changes.
        /// </summary>
        bool isEscClose = false;
        /// <summary>
        /// 初始化方法，页面初始化时引发；
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // These lists are filled in CreatePriceControls, so they must exist before it runs; a
            // row's index is the same in all three lists.
            FPriceComBox = new List<DropDownEdit>();
            FOpearteComBox = new List<DropDownEdit>();
            FPriceEdit = new List<NumberEdit>();

            // The order here must match the order of the entries in the PtypePrices page
            // parameter, because position j in this list names the formula for entry j there. That
            // is 7 FormulaPrice names followed by TradePrice6 to TradePrice15, 17 names in all.
            FSysPriceSubNames.Add("FormulaPrice6");
            FSysPriceSubNames.Add("FormulaPrice7");
            FSysPriceSubNames.Add("FormulaPrice1");
            FSysPriceSubNames.Add("FormulaPrice2");
            FSysPriceSubNames.Add("FormulaPrice3");
            FSysPriceSubNames.Add("FormulaPrice4");
            FSysPriceSubNames.Add("FormulaPrice5");
            for (int i = 6; i < 16; i++)
            {
                FSysPriceSubNames.Add(string.Format("TradePrice{0}", i));
            }
            // Maps each operator symbol to its position in the operator combo box.
            operatName.Add("+", (object)0);
            operatName.Add("-", (object)1);
            operatName.Add("*", (object)2);
            operatName.Add("/", (object)3);

            // Falls back to an empty list when the page parameter is absent.
            FPtypePrices = PageParams.GetValue<IList>("PtypePrices", new List<IHashObject>());
            // The controls must exist before the service callback runs, because the callback
            // indexes into the three control lists.
            CreatePriceControls();
            Service.GetAutoSalePrice(result =>
            {
                // Replaces the stored snapshot of saved formulas; CheckPriceIsChange later
                // compares the current UI against this snapshot.
                AllSysVaule = result.Cast<HashObject>().ToList();
                // i counts only visible entries and indexes the control lists; j counts every
                // entry and indexes FSysPriceSubNames. Example: if entry 1 is hidden, entry 2 uses
                // controls at i=1 but the formula name at j=2, "FormulaPrice1".
                int i = 0;
                int j = 0;
                foreach (IHashObject item in FPtypePrices)
                {
                    if (item.GetValue<bool>("visible"))
                    {
                        GetFormula(FSysPriceSubNames[j], FPriceComBox[i], FOpearteComBox[i], FPriceEdit[i]);
                        i++;
                    }
                    j++;
                }
            });
        }
        /// <summary>
        /// 创建售价相关控件 
        /// </summary>
        void CreatePriceControls()
        {
            #region 创建柜子
            // k is never reset between the three column passes. With n visible entries, the price
            // boxes get indexes 0 to n-1, the operator boxes n to 2n-1 and the edits 2n to 3n-1.
            int k = 0;
            Grid grid = new Grid();
            // Gives the longest visible caption length so that all price labels align. Max needs
            // at least one visible entry; with none, LINQ throws InvalidOperationException.
            int maxLength = FPtypePrices.Cast<IHashObject>().Where(s => s.GetValue<bool>("visible")).Cast<IHashObject>().Max(s => s.GetValue<string>("showname").Length);
            // Three auto-width columns: base price, operator, operand.
            for (int j = 0; j < 3; j++)
            {
                ColumnDefinition coldef = new ColumnDefinition();
                coldef.Width = GridLength.Auto;
                grid.ColumnDefinitions.Add(coldef);
            }
            #endregion
            // Each pass fills one vertical panel with one control per visible entry, so the panels
            // line up row by row.
            for (int i = 0; i < 3; i++)
            {
                VPanel vPanel = new VPanel();
                foreach (IHashObject item in FPtypePrices)
                {
                    if (item.GetValue<bool>("visible"))
                    {
                        if (i == 0)
                        {
                            DropDownEdit comBox = CreatePriceComBox(item, k);
                            // One extra character makes room for the "=" appended to each label.
                            comBox.LabelAlignLength = maxLength + 1;
                            FPriceComBox.Add(comBox);
                            vPanel.Items.Add(comBox);
                            Grid.SetColumn(vPanel, 0);
                        }
                        if (i == 1)
                        {
                            DropDownEdit comBox = CreateOperatComBox(k);
                            FOpearteComBox.Add(comBox);
                            vPanel.Items.Add(comBox);
                            Grid.SetColumn(vPanel, 1);
                        }
                        if (i == 2)
                        {
                            NumberEdit edit = CreatePriceEdit(k);
                            FPriceEdit.Add(edit);
                            vPanel.Items.Add(edit);
                            Grid.SetColumn(vPanel, 2);
                        }
                        k++;
                    }
                }
                // Each panel was placed in column i by Grid.SetColumn inside the loop. When no
                // entry is visible, none is set and the panel stays in column 0.
                grid.Children.Add(vPanel);
            }

            // Attaches the grid to the form's panel and renders it, so the controls are on screen
            // before the saved formulas arrive.
            Form.vpanle.Items.Add(grid);
            Form.vpanle.Render();
        }

        #region 创建搜索框
        /// <summary>
        /// 创建售价公式选择组合框
        /// </summary>
        /// <param name="item"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        DropDownEdit CreatePriceComBox(IHashObject item, int index)
        {
            DropDownEdit acbxSubPrice = new DropDownEdit();
            acbxSubPrice.Width = 100;
            acbxSubPrice.Height = 20;
            // The top margin grows by 35 per row index: row 0 gets 15 and row 2 gets 85.
            acbxSubPrice.Margin = new Thickness(0, 15 + 35 * index, 0, 0);
            acbxSubPrice.DropDownStyle = DropDownStyle.DropDownList;
            acbxSubPrice.Label = string.Format("{0}=", item.GetValue<string>("showname"));
            acbxSubPrice.LabelIsRightAlign = true;
            // Changing the base price enables or disables the operator and operand controls of the
            // same row (see DoSelectIndexChange).
            acbxSubPrice.Change += DoSelectIndexChange;
            // When CheckBillDetailLimit returns false, the cost-based choices (values 1 to 3) are
            // left out. GetFormula relies on this and drops saved formulas that use them.
            if (!Service.CheckBillDetailLimit())
            {
                acbxSubPrice.Items.Add(new ListItem() { Text = "无公式", Value = (object)"0" });
                // Entries 0 and 1 of FPtypePrices are read without checking, so the list needs at
                // least two entries. Entry 1 maps to value "4" and entry 0 to value "6".
                acbxSubPrice.Items.Add(new ListItem() { Text = (FPtypePrices[1] as IHashObject).GetValue<string>("showname"), Value = (object)"4" });
                acbxSubPrice.Items.Add(new ListItem() { Text = "最近售价", Value = (object)"5" });
                acbxSubPrice.Items.Add(new ListItem() { Text = (FPtypePrices[0] as IHashObject).GetValue<string>("showname"), Value = (object)"6" });
            }
            else
            {
                acbxSubPrice.Items.Add(new ListItem() { Text = "无公式", Value = (object)"0" });
                acbxSubPrice.Items.Add(new ListItem() { Text = "最近采购价", Value = (object)"1" });
                acbxSubPrice.Items.Add(new ListItem() { Text = "参考成本", Value = (object)"2" });
                acbxSubPrice.Items.Add(new ListItem() { Text = "成本均价", Value = (object)"3" });
                acbxSubPrice.Items.Add(new ListItem() { Text = (FPtypePrices[1] as IHashObject).GetValue<string>("showname"), Value = (object)"4" });
                acbxSubPrice.Items.Add(new ListItem() { Text = "最近售价", Value = (object)"5" });
                acbxSubPrice.Items.Add(new ListItem() { Text = (FPtypePrices[0] as IHashObject).GetValue<string>("showname"), Value = (object)"6" });
            }
            // Each further visible entry i is offered with value 5+i. For example, entry 2 gets
            // "7" and entry 5 gets "10", continuing after the fixed values 0 to 6.
            for (int i = 2; i < FPtypePrices.Count; i++)
            {
                IHashObject ptypePrice = FPtypePrices[i] as IHashObject;
                if (ptypePrice.GetValue<bool>("visible"))
                    acbxSubPrice.Items.Add(new ListItem() { Text = ptypePrice.GetValue<string>("showname"), Value = (object)(5 + i).ToString() });
            }
            // The Tag holds the row index, which DoSelectIndexChange uses to find the matching
            // operator and operand controls.
            acbxSubPrice.Tag = index;
            return acbxSubPrice;
        }
        /// <summary>
        /// 创建运算符组合框
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        DropDownEdit CreateOperatComBox(int index)
        {
            DropDownEdit acbxOperat = new DropDownEdit();
            acbxOperat.Width = 41;
            acbxOperat.Height = 20;
            acbxOperat.Margin = new Thickness(0, 0, 0, 0);
            acbxOperat.DropDownStyle = DropDownStyle.DropDownList;
            acbxOperat.Items.Add(new ListItem() { Text = "+" });
            acbxOperat.Items.Add(new ListItem() { Text = "-" });
            acbxOperat.Items.Add(new ListItem() { Text = "*" });
            acbxOperat.Items.Add(new ListItem() { Text = "/" });
            // Receives the running k from CreatePriceControls, so this Tag is offset by the number
            // of visible rows.
            acbxOperat.Tag = index;
            return acbxOperat;
        }
        /// <summary>
        /// 创建售价基数编辑框
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        NumberEdit CreatePriceEdit(int index)
        {
            NumberEdit aedtPrice = new NumberEdit();
            aedtPrice.Height = 20;
            aedtPrice.Width = 120;
            aedtPrice.Margin = new Thickness(0, 0, 0, 0);
            // These bounds are also what GetEditValue checks against when it normalizes the text.
            aedtPrice.MaxValue = 999999M;
            aedtPrice.MinValue = -999999M;
            return aedtPrice;
        }
        /// <summary>
        /// 获取编辑框中的值
        /// </summary>
        /// <param name="edit"></param>
        /// <returns></returns>
        string GetEditValue(NumberEdit edit)
        {
            decimal dRet;
            // Text that cannot be parsed becomes "0". Examples: "1000000" becomes "999999",
            // "-1000000" becomes "0", "abc" becomes "0", and "1.5" is returned as typed.
            if (decimal.TryParse(edit.Text, out dRet))
            {
                if (dRet > edit.MaxValue)
                    return edit.MaxValue.ToString();
                if (dRet < edit.MinValue)
                    return "0";
                return edit.Text;
            }
            else return "0";
        }
        #endregion


        #region 方法
        /// <summary>
        /// 获取公式，并显示
        /// </summary>
        /// <param name="subName">公式名</param>
        /// <param name="acbxPrice">售价控件</param>
        /// <param name="acbxOperat">运算符控件</param>
        /// <param name="aedtPrice">售价基数控件</param>
        void GetFormula(string subName, DropDownEdit acbxPrice, DropDownEdit acbxOperat, NumberEdit aedtPrice)
        {
            int nOperat = 0;
            string _nPrice = "0";

            int nPrice = 0;//默认无公式
            // SingleOrDefault returns null when no formula is saved under this name and throws if
            // there is more than one.
            HashObject formula = AllSysVaule.SingleOrDefault(s => s.GetValue<string>("pricename") == subName);
            if (formula != null)
            {
                nPrice = formula.GetValue<int>("priceindex");
                // A saved cost-based formula (index 1 to 3) is blanked when those choices are not
                // offered. Its index is then cleared by the check below, because no list item has
                // that value.
                if (!Service.CheckBillDetailLimit() && (nPrice == 1 || nPrice == 2 || nPrice == 3))
                {
                    nOperat = 0;
                    _nPrice = "0";
                }
                else
                {
                    nOperat = formula.GetValue<int>("operatorindex");
                    _nPrice = formula.GetValue<string>("pricevalue");
                }
            }
            // Any saved index without a matching list item falls back to 0, "no formula".
            if (acbxPrice.Items.Where(r => r.Value.ToString() == nPrice.ToString()).Count() == 0)
                nPrice = 0;
            acbxPrice.Value = nPrice.ToString();
            acbxOperat.SelectedIndex = nOperat;
            aedtPrice.Text = _nPrice;
            // With no formula, the operator is reset to "+" and the operand is cleared and
            // disabled, which overrides the values set just above.
            if (nPrice == 0)
                SetEnabled(false, acbxOperat, aedtPrice);
        }


        /// <summary>
        /// 截取字符串，若截取不到则默认为0
        /// </summary>
        /// <param name="sTemp"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetString(string[] sTemp, int index)
        {
            // Returns the element at index when the array is long enough; otherwise returns "0".
            return sTemp.Length > index ? sTemp[index] : "0";
        }

        #endregion
        /// <summary>
        /// 设置售价自动设置控件可编辑模式
        /// </summary>
        /// <param name="abMode"></param>
        void SetEnabled(bool abMode, DropDownEdit acbxOperat, NumberEdit aedtPrice)
        {
            acbxOperat.IsEnabled = abMode;
            aedtPrice.IsEnabled = abMode;
            // Disabling also resets the operator to index 0 ("+") and empties the operand, so a
            // row without a formula saves as operator 0 with value "0".
            if (!abMode)
            {
                acbxOperat.SelectedIndex = 0;
                aedtPrice.Text = "";
            }
        }
        /// <summary>
        /// 根据多选框的选择判断运算符组合框与售价基数编辑框是否可用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoSelectIndexChange(object sender, EventArgs e)
        {
            DropDownEdit acbxPrice = (DropDownEdit)sender;
            // The Tag was set to the row index in CreatePriceComBox, so it points at the same row
            // in the other two lists.
            int index = (int)acbxPrice.Tag;
            DropDownEdit acbxOperat = FOpearteComBox[index];
            NumberEdit aedtPrice = FPriceEdit[index];
            // Item 0 is always "no formula", in both branches of CreatePriceComBox.
            if (acbxPrice.SelectedIndex == 0)
                SetEnabled(false, acbxOperat, aedtPrice);
            else
                SetEnabled(true, acbxOperat, aedtPrice);
        }

        #region 保存判断
        /// <summary>
        /// 除数不允许为0
        /// </summary>
        /// <param name=""></param>
        void CheckDivZero(bool IsEnabled, string caption, string operatName, string price)
        {
            // The label has the form "name=", so the "=" is replaced and the result trimmed to
            // leave the bare name for the message.
            string cap = caption.Replace('=', ' ');
            // The error applies only to enabled rows that divide by "0" or by an empty operand; a
            // disabled row is skipped even though its operand is empty.
            UIUtils.CheckError(IsEnabled && operatName == "/" && (price == "0" || price == ""), string.Format("“{0}”的除数不能为0。", cap.Trim()));
        }
        #endregion

        #region 保存
        Carpa.Collections.IHashObject MakeFormula(DropDownEdit acbxPrice, DropDownEdit acbxOperat, NumberEdit aedtPrice)
        {
            Carpa.Collections.IHashObject formula = new Carpa.Collections.HashObject();
            string pricevalue = "";
            // For "no formula", the stored text is the item text itself rather than a "$"
            // expression.
            if (acbxPrice.SelectedIndex == 0)
                pricevalue = acbxPrice.Text;
            else
            {
                // A divisor of exactly "0" is replaced by "1". Callers must run CheckDivZero
                // before this, or the rewrite would hide the zero.
                if (acbxOperat.Text == "/" && aedtPrice.Text == "0")
                    aedtPrice.Text = "1";
                // This writes the normalized value back into the control, so later reads of
                // aedtPrice.Text see the clamped value.
                aedtPrice.Text = GetEditValue(aedtPrice);
                // Example: base "最近售价", operator "*" and operand "1.2" give "最近售价$*$1.2".
                pricevalue = string.Format("{0}${1}${2}", acbxPrice.Text, acbxOperat.Text, aedtPrice.Text);
            }

            formula["Formulas"] = pricevalue;
            // Value holds the numeric item value ("0" to "6", or 5+i), so int.Parse succeeds for
            // every item this class adds.
            formula["PriceIndex"] = int.Parse(acbxPrice.Value.ToString());
            formula["OperatorIndex"] = acbxOperat.SelectedIndex;
            // Normalizes the operand a second time; for an empty operand this gives "0".
            formula["PriceValue"] = GetEditValue(aedtPrice);
            return formula;
        }


        /// <summary>
        /// 保存售价公式(未选择公式则清空删除)
        /// </summary>
        internal void DoSaveClick(object sender, EventArgs e)
        {
            HashObject obj = new HashObject();
            HashObject formulaObject = new HashObject();
            int i = 0;
            int j = 0;
            // Uses the same i and j walk as Initialize, so each formula is stored under the name
            // for its position in FPtypePrices.
            foreach (IHashObject item in FPtypePrices)
            {
                if (item.GetValue<bool>("visible"))
                {
                    DropDownEdit subPriceName = FPriceComBox[i];
                    DropDownEdit operatName = FOpearteComBox[i];
                    NumberEdit priceValue = FPriceEdit[i];
                    // 判断除数不允许为0
                    CheckDivZero(operatName.IsEnabled, subPriceName.Label, operatName.Text, priceValue.Text);
                    // CheckDivZero above must read the raw operand before MakeFormula rewrites "0"
                    // to "1" and normalizes the text.
                    obj.Add(FSysPriceSubNames[j], MakeFormula(subPriceName, operatName, priceValue));
                    // Builds the comparison key "value$operatorIndex$operand" from the text
                    // already normalized by MakeFormula. For example, "最近售价 * 1.2" gives
                    // "5$2$1.2", and an empty operand gives "0".
                    formulaObject.Add(FSysPriceSubNames[j], string.Format("{0}${1}${2}", subPriceName.Value, operatName.SelectedIndex, priceValue.Text == "" ? "0" : priceValue.Text));
                    i++;
                }
                j++;
            }

            // The change flags and the close run only in the success callback of SetFormula.
            Service.SetFormula(obj, () =>
            {
                fsModify = "";
                // Builds one flag per formula name, all 17, in FSysPriceSubNames order: '1' if the
                // value differs from the one loaded at startup, '0' otherwise. For example,
                // "10000000000000000" means only FormulaPrice6 changed.
                for (int m = 0; m < FSysPriceSubNames.Count; m++)
                {
                    string formulaPrice = FSysPriceSubNames[m];
                    if (!CheckPriceIsChange(formulaPrice, formulaObject.GetValue<string>(formulaPrice)))
                        fsModify = string.Format("{0}{1}", fsModify, 0);
                    else
                        fsModify = string.Format("{0}{1}", fsModify, 1);
                }
                // Setting the flag before DoOk stops DoCancelClick from asking about unsaved
                // changes again.
                isEscClose = true;
            Form.DoOk();
            });
        }
        /// <summary>
        /// 判断公式是否以发生改变
        /// </summary>
        /// <returns>true表示以发生改变,false表示未改变</returns>
        bool CheckPriceIsChange(string subname, string formula)
        {
            // Looks up the formula loaded at startup for this name; a name with no saved record
            // compares as "0$0$0".
            HashObject sourHashObject = AllSysVaule.SingleOrDefault(s => s.GetValue<string>("pricename") == subname);
            string sour = "0$0$0";
            if (sourHashObject != null)
                sour = string.Format("{0}${1}${2}", sourHashObject.GetValue<int>("priceindex"), sourHashObject.GetValue<int>("operatorindex"), sourHashObject.GetValue<string>("pricevalue"));
            // A null or empty key, as for a name whose entry is hidden, is treated as "0$0$0",
            // which counts as unchanged when nothing was saved.
            if (string.IsNullOrEmpty(formula))
                formula = "0$0$0";
            // The comparison is plain string equality, so "1.2" and "1.20" count as different.
            return formula != sour;
        }

        /// <summary>
        /// 判断界面所有的公式是否发生变化
        /// </summary>
        /// <returns>true表示发生变化，false表示未发生变化</returns>
        bool CheckPriceIsChange()
        {
            Carpa.Collections.IHashObject objCur = new Carpa.Collections.HashObject();
            Carpa.Collections.IHashObject formulaObject = new Carpa.Collections.HashObject();
            int i = 0;
            int j = 0;
            foreach (IHashObject item in FPtypePrices)
            {
                if (item.GetValue<bool>("visible"))
                {
                    DropDownEdit subPriceName = FPriceComBox[i];
                    DropDownEdit operatName = FOpearteComBox[i];
                    NumberEdit priceValue = FPriceEdit[i];
                    // Calling MakeFormula here also normalizes the operand text in the controls,
                    // as during a save, though nothing is sent to the service.
                    objCur.Add(FSysPriceSubNames[j], MakeFormula(subPriceName, operatName, priceValue));
                    formulaObject.Add(FSysPriceSubNames[j], string.Format("{0}${1}${2}", subPriceName.Value, operatName.SelectedIndex, priceValue.Text == "" ? "0" : priceValue.Text));
                    i++;
                }
                j++;
            }
            // Recomputes the fsModify flags just as the save callback does, against the same
            // startup snapshot.
            fsModify = "";
            for (int k = 0; k < FSysPriceSubNames.Count; k++)
            {
                string formulaPrice = FSysPriceSubNames[k];
                if (!CheckPriceIsChange(formulaPrice, formulaObject.GetValue<string>(formulaPrice)))
                    fsModify = string.Format("{0}{1}", fsModify, 0);
                else
                    fsModify = string.Format("{0}{1}", fsModify, 1);
            }
            // True when at least one formula differs from what was loaded.
            return fsModify.Contains("1");
        }

        /// <summary>
        /// 若值为空或为无公式则返回""
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        string GetValue(string value)
        {
            // Treats both null or empty text and the "无公式" item text as no value.
            if (string.IsNullOrEmpty(value) || value == "无公式") return "";
            return value;
        }
        #endregion
        #region 关闭界面
        /// <summary>
        /// 关闭界面 
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e"></param>
        internal void DoCloseClick(object sender, EventArgs e)
        {
            // Marks the close as deliberate so that DoCancelClick does not stop it.
            isEscClose = true;
            Form.DoCancel();
        }

        #endregion
        #region 取消编辑
        /// <summary>
        /// 取消编辑事件触发执行的方法；
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e"></param>
        internal void DoCancelClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //通过e.Cancel决定是否将取消编辑事件进行到底。e.Cancel=true为中止事件运行，并阻止窗体被关闭。
            if (!isEscClose)
            {
                // Stops the close for now; it goes ahead only if nothing changed or after the user
                // answers the prompt.
                e.Cancel = true;
                // This check also normalizes the operand controls through MakeFormula.
                if (CheckPriceIsChange())
                {
                    string info = "是否保存才编辑的价格？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。";
                    Galbenia.Windows.Common.MessageBox.Confirm(info, delegate(bool isOk)
                    {
                        if (isOk)
                        {
                            // Choosing OK saves. The form then closes through DoOk in the save
                            // callback, and only if SetFormula succeeds.
                            DoSaveClick(sender, e);
                        }
                        else
                        {
                            // The flag must be set before Close, so that the cancel event this
                            // Close raises reaches this method and passes through without
                            // prompting again.
                            isEscClose = true;
                            this.Form.Close();
                        }
                    });
                }
                else
                    e.Cancel = false;//内部运算没有满足取消条件，设置e.Cancel的值让.NET继续执行取消事件。
            }
        }

        #endregion

        #region 构造方法
        /// <summary>
        /// Passes the form to the base PageAction.
        /// </summary>
        public SetSaleAutoPriceAction(SetSaleAutoPriceForm form) : base(form) { }

        public SetSaleAutoPriceAction() : base() { }

        #endregion

        #region 覆写抽象方法
        /// <summary>
        /// 根据IPageRenderData 传入的参数 renderParams 创建窗体；
        /// </summary>
        /// <returns></returns>
        protected override SetSaleAutoPriceForm CreateForm()//根据IPageRenderData 传入的参数 renderParams 创建窗体；
        {
            // Loads the form layout from its gaml resource path.
            return GamlReader.LoadForm<SetSaleAutoPriceForm>("BasicInfo/BusinessManage/SetSaleAutoPrice.gaml");
        }

        #endregion
    }
}
