/*
 * Lets the user edit the display captions shown in a grid, one row per item with a name and a
 * caption. Clicking OK runs CheckData over every row. Only if every row passes are the grid's rows
 * sent through Service.SaveData, and the success message and DoOk wait for that call's callback.
 * After the grid binds, DoGridAfterDataBind moves the selection to row 0 to 3 according to the
 * BaseMode page parameter CT1 to CT4.
 */
using System;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.BaseTypeInfo.Proxy;
using ClientCommonLibrary.Common;
 
namespace CommonClient.BaseTypeInfo
{
    public class CustomEditCaptionAction : PageAction<CustomEditCaptionForm, CustomEditCaptionServiceProxy>
    {
        public CustomEditCaptionAction(CustomEditCaptionForm form)
            : base(form)
        {
        }

        public CustomEditCaptionAction():base()
        {

        }
        protected override CustomEditCaptionForm CreateForm()
        {
            return GamlReader.LoadForm<CustomEditCaptionForm>("BaseTypeInfo/CustomEditCaption.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 数据检查
        /// </summary>
        /// <returns></returns>
        bool CheckData()
        {
            // The whole string is passed to CommonFunc.CheckSpecialChar and is also shown
            // unchanged in the error message, so the user sees it with its separating commas.
            string SpecialChar = "',~,`,!,@,#,$,%,^,&,*,(,),;";

            // Rows are checked in order, and the first rule a row breaks shows a message naming
            // that row and returns false, so later rows are not checked.
            for (int i = 0; i < this.Form.grid.RowCount; i++)
            {
                IHashObject hav = this.Form.grid.CMGetRowData(i);
                string caption = hav.GetValue<string>("caption");
                string name = hav.GetValue<string>("name");
                if (string.IsNullOrEmpty(caption))
                {
                    MessageBox.Show(String.Format("{0}显示名称不能为空，不能继续。", name));
                    
                    return false;
                }

                // Length counts UTF-16 characters, so a caption of 10 Chinese characters passes
                // and one of 11 fails.
                if (caption.Length > 10)
                {
                    MessageBox.Show(String.Format("{0}显示名称不能超过10个字符，不能继续。", name));
                    return false;
                }

                if (CommonFunc.CheckSpecialChar(SpecialChar, caption))
                {
                    MessageBox.Show(String.Format("{0}显示名称不能包含以下特殊字符：\r\n {1}", name, SpecialChar));
                    return false;
                }

                //检查是否和其他的名称相同
                for (int j = 0; j < this.Form.grid.RowCount; j++)
                {
                    if (j == i)//是自身
                    {
                        continue;
                    }
                    IHashObject hav1 = this.Form.grid.CMGetRowData(j);
                    // Each caption is compared with every other row's caption, n×(n−1) comparisons
                    // for n rows. If rows A and B both have the same caption, the pass for A finds
                    // B and reports the pair.
                    if (caption == hav1.GetValue<string>("caption"))
                    {
                        MessageBox.Show(String.Format("{0}与{1}的显示名称重复，不能继续。", name, hav1.GetValue<string>("name")));
                        return false;
                    }
                }

               
                
            }
                
            return true;
        }

        #region 事件

        internal void btnOKClick(object sender, System.EventArgs e)
        {
                // Nothing is sent unless CheckData passes for every row.
                if (CheckData())
                {
                    Service.SaveData(this.Form.grid.SaveData(), delegate() {
                        MessageBox.Show("保存成功。");
                        Form.DoOk();
                    });
                }
        }

        internal void DoGridAfterDataBind(object sender, System.EventArgs e)
        {
            // Any value other than CT1 to CT4, including a missing one, leaves the selection as
            // the bind left it.
            string mode = PageParams.GetValue<string>("BaseMode");
            if (AppUtils.SameText(mode, "CT1"))
            {
                Form.grid.SelectedRowIndex = 0;
            }
            else if (AppUtils.SameText(mode, "CT2"))
            {
                Form.grid.SelectedRowIndex =1;
            }
            else if (AppUtils.SameText(mode, "CT3"))
            {
                Form.grid.SelectedRowIndex = 2;
            }
            else if (AppUtils.SameText(mode, "CT4"))
            {
                Form.grid.SelectedRowIndex = 3;
            }
        }

        #endregion
    }
}
