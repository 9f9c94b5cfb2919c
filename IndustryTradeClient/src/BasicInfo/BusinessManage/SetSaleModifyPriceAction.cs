/*
 * Shows one number editor for each visible price item of a single row, so its prices can be
 * edited, and returns the result through PageParams. Initialize reads the price item descriptors
 * ("showname", "datafield", "visible") and the row's current values, then builds the editors.
 * Saving writes every item, with hidden ones keeping their old value, to PageParams["SaveNewData"]
 * and closes with OK. The isEscClose flag, shared by the save, close and cancel handlers, decides
 * whether closing has to check for unsaved edits first.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using IndustryTradeServer.BasicInfo.BusinessManage.Proxy;
using System.Collections;
using System.Linq;
using ClientCommonLibrary.Common;
using System.ComponentModel;

namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    public class SetSaleModifyPriceAction : PageAction<SetSaleModifyPriceForm, SetSaleModifyPriceServiceProxy>
    {
        IList FPtypePrices;
        IHashObject RowData;

        /// <summary>
        /// Set to true by save, by close and by a declined prompt. DoCancelClick then lets the
        /// cancel go through without comparing prices.
        /// </summary>
        private bool isEscClose = false;

        public SetSaleModifyPriceAction(SetSaleModifyPriceForm form) : base(form) { }

        public SetSaleModifyPriceAction() { }

        protected override SetSaleModifyPriceForm CreateForm() 
        {
            return GamlReader.LoadForm<SetSaleModifyPriceForm>("BasicInfo/BusinessManage/SetSaleModifyPrice.gaml");
        }
        public override void Initialize()
        {
            base.Initialize();
            // The defaults are an empty list and an empty row, so no editors are built and every
            // price reads as 0.
            FPtypePrices = base.PageParams.GetValue<IList>("PtypePrices", new List<IHashObject>());
            RowData = base.PageParams.GetValue<IHashObject>("RowData", new HashObject());

            CreatePriceControls();
        }

        private NumberEdit CreatePriceEdit(IHashObject item, int index)
        { 
            // The data field is lowercased to match the keys used to read RowData. A missing value
            // shows as 0, and the allowed range is 0 to 100000000.
            NumberEdit edit = new NumberEdit
            {
                Height = 20,
                Width = 120,
                Label = item.GetValue<string>("showname"),
                DataField = item.GetValue<string>("datafield").ToLower(),
                Text = RowData.GetValue<double>(item.GetValue<string>("datafield").ToLower(), 0).ToString(),
                MaxValue = 100000000,
                MinValue = 0,
            };
            return edit;
        }

        /// <summary>
        /// 创建要修改的价格项编辑器
        /// </summary>
        private void CreatePriceControls()
        {
            int priceCount = 0;

            // 根据可见价格项中最长的名称获得标签对齐宽度
            int maxLabelSize = (from s in FPtypePrices.Cast<IHashObject>()
                                where s.GetValue<bool>("visible")
                                select s.GetValue<string>("showname").Length).DefaultIfEmpty(0).Max();

            // 动态创建编辑器
            foreach (IHashObject item in FPtypePrices)
            {
                if (item.GetValue<bool>("visible"))
                {
                    // 动态创建价格项编辑器
                    NumberEdit edit = CreatePriceEdit(item, priceCount);
                    // 初始化编辑器属性
                    edit.LabelAlignLength = maxLabelSize;
                    edit.LabelIsRightAlign = true;
                    // 添加和渲染编辑器
                    Form.vpanel.Items.Add(edit);

                    priceCount++;
                }
            }
            // Rendering once, after all the editors have been added, lays out the whole panel
            // together.
            Form.vpanel.Render();
        }

        /// <summary>
        /// 提供根据载体数据判断价格项是否修改过了，true表示更改
        /// </summary>
        private bool CheckPriceIsChange()
        {
            // The editor values are compared after SaveData has clamped them, so typing 200000000
            // over an old price of 100000000 counts as unchanged.
            IHashObject SaveObj = SaveData();
            foreach (NumberEdit edit in Form.vpanel.Items)
            {
                if (RowData.GetValue<double>(edit.DataField) != SaveObj.GetValue<double>(edit.DataField))
                {
                    return true;
                }
            }
            return false;
        }

        private IHashObject SaveData()
        {
            IHashObject obj = new HashObject();
            // 任务：避免保存方法中要考虑不可修改产品的问题，所以这里将所有价格项初始化为旧值
            foreach (IHashObject item in FPtypePrices)
            {
                // Each item, visible or not, is first filled with its old value (0 if missing).
                // The result therefore always has a key for every price item.
                obj[item.GetValue<string>("datafield").ToLower()] = RowData.GetValue<double>(item.GetValue<string>("datafield").ToLower(), 0).ToString();
            }
            foreach (NumberEdit edit in Form.vpanel.Items)
            {
                // The visible editors then overwrite their own keys with the clamped text.
                obj[edit.DataField] = GetEditValue(edit);
            }
            return obj;
        }

        private string GetEditValue(NumberEdit edit)
        {
            decimal value;
            // For example, "200000000" becomes "100000000", "-5" and "abc" become "0", and an
            // in-range value such as "12.50" keeps its text exactly as typed.
            if (decimal.TryParse(edit.Text, out value))
            {
                if (value > edit.MaxValue)
                    return edit.MaxValue.ToString();
                else if (value < edit.MinValue)
                    return "0";
                else
                    return edit.Text;
            }
            else
                return "0";
        }
        internal void DoSaveClick(object sender, EventArgs e)
        {
            // 放值
            PageParams["SaveNewData"] = SaveData();
            // The flag is set before DoOk, so that if the cancel handler runs during the close, it
            // does not prompt.
            isEscClose = true;

            Form.DoOk();
        }

        internal void DoCloseClick(object sender, EventArgs e)
        {
            isEscClose = true;
            Form.DoCancel();
        }

        internal void DoCancelClick(object sender, CancelEventArgs e)
        {
            if (!isEscClose)
            {
                // The cancel is blocked first. If nothing changed it is released at once;
                // otherwise it stays blocked while the confirm callback, which runs later, decides
                // how the dialog closes.
                e.Cancel = true;
                if (CheckPriceIsChange())
                {
                    MessageBox.Confirm("是否保存才编辑的价格？如果是请按[确定]按钮进行保存操作；如果不是请按[取消]按钮退出本模块。" , delegate(bool isOk)
                        {
                            if (isOk)
                            {
                                // Choosing OK saves the edits to SaveNewData and closes the dialog
                                // with OK.
                                DoSaveClick(sender, e);
                            }
                            else
                            {
                                // The flag is set before Close, so the cancel handler does not ask
                                // a second time.
                                isEscClose = true;
                                Form.Close();
                            }
                        }
                        );
                }
                else
                    e.Cancel = false;
            }
        }

    }
}
