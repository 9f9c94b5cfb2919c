/*
 * Lets the user pick, for each listed account, a target account (nratypeid), and saves each choice
 * to the server as soon as it is made. Initialize looks up the parent account that bounds the
 * picker, then defers work to Loaded. On Loaded the form closes if the opening period has not been
 * closed; otherwise the list is filled from P_CW_GetJZSYList. Enter in a column and double-click
 * on a row both go through SelectProfitAType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeServer.FAManage.BusinessManage.Proxy;

namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class JZSYConfigAction : Galbenia.Windows.Controls.PageAction<JZSYConfigForm, JZSYConfigServiceProxy>
    {
        /// <summary>
        /// Parent account id passed as ParId to the account picker.
        /// </summary>
        private string selectParId;

        public JZSYConfigAction(JZSYConfigForm form)
            : base(form)
        {
        }

        public JZSYConfigAction()
        {
        }

        protected override JZSYConfigForm CreateForm()
        {
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<JZSYConfigForm>("FAManage/BusinessManage/JZSYConfig.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            // Falls back to the NetAsset_ID lookup only when QUANYI_ID gives null or empty; the
            // result may still be empty.
            selectParId = Service.GetContrastAtypeId("QUANYI_ID");
            if (string.IsNullOrEmpty(selectParId))
                selectParId = Service.GetContrastAtypeId("NetAsset_ID");
            // The init check and the data load run on Loaded, not here in Initialize.
            Form.Loaded += new EventHandler(FormLoaded);
        }
        
        #region 系统事件
        internal void FormLoaded(object sender, EventArgs e)
        {
            // GetIsInit returning true means the opening period has not been closed yet. The user
            // is told, and the form closes without loading any data.
            if (Service.GetIsInit())
            {
                Galbenia.Windows.Common.MessageBox.Show("系统还未期初结账，不能使用该模块。");
                Form.Close();
            } else
                MainRun();
        }
        #endregion

        /// <summary>
        /// 装载初始数据
        /// </summary>
        private void MainRun()
        {
            ReadyVchData();
        }

        #region 私有方法

        private void ReadyVchData()
        {
            IHashObject getData = Service.P_CW_GetJZSYList();
            // The error message is read only when "@prm_AppCode" is negative. A missing code counts
            // as 0, which is treated as success.
            string errorMsg = (getData.GetValue<int>("@prm_AppCode", 0) < 0) ? getData.GetValue<string>("@prm_ErrorMsg", string.Empty) : string.Empty;
                
            if (string.IsNullOrEmpty(errorMsg))
                Form.atypeList.DataSource = getData.GetValue<System.Collections.IList>("data");
            else
                Galbenia.Windows.Common.MessageBox.Show(errorMsg);
        }

        
        private string GetJZATypeXml()
        {
            string typeArray = string.Empty;
            string typeString;
            // Emits one AType element per checked row, pairing its atypeid with its nratypeid.
            // With no checked rows the result is "<Root></Root>".
            foreach (HashObject rowData in Form.atypeList.DataSource)
            {
                if (!rowData.GetValue<bool>("checked"))
                    continue;
                typeString =
                    string.Format(
                        "<AType SYATypeId=\"{0}\" NRAtypeId=\"{1}\"/>",
                        rowData.GetValue<string>("atypeid", string.Empty),
                        rowData.GetValue<string>("nratypeid", string.Empty));
                typeArray += typeString;
            }
            return string.Format("<Root>{0}</Root>", typeArray);
        }
        #endregion

        internal void OnColumnKeyDown(object sender, Galbenia.Windows.Controls.SelectorEnterPressEventArgs e)
        {
            SelectProfitAType();
        }

        internal void OnRowDoubleClick(object sender, Galbenia.Windows.Controls.SelectorButtonClickEventArgs e)
        {
            SelectProfitAType();
        }

        private void SelectProfitAType()
        {
            // A selected row with a non-empty atypeid is required; otherwise the picker is not
            // opened.
            HashObject rowData = Form.atypeList.SelectedRowData as HashObject;
            if (rowData == null)
                return;
            string selfRightsId = rowData.GetValue<string>("atypeid", string.Empty);
            if (string.IsNullOrEmpty(selfRightsId))
                return;

            string focusCol = Form.atypeList.FocusedColumn.DataField;
            HashObject param = new HashObject();
            // The picker is rooted at selectParId, allows adding types, has rights disabled, and
            // carries the button-click select option.
            param["AddType"] = true;
            param["ParId"] = selectParId;
            param["EnabledRights"] = false;
            List<BaseSelectOption> selectOptions = new List<BaseSelectOption>();
            selectOptions.Add(BaseSelectOption.AcSelectOptBtnClick);
            param["SelectOption"] = selectOptions;
            CommonClient.Selector.SelectorIntf.SelectAtype(null, param,
                                                           delegate(List<BaseInfo> records)
                {
                    // An empty choice changes nothing, and only the first chosen account is used.
                    // Stock accounts are rejected before anything is saved.
                    if (records.Count == 0)
                        return;
                    Atype record = records[0] as Atype;
                    if (Service.CheckAtypeIsStock(record.TypeId))
                    {
                        Galbenia.Windows.Common.UIUtils.ShowMessage("结转损益不能选择存货科目。");      
                        return;
                    }
                    // The pairing is saved on the server first, using the row's atypeid and
                    // propertyid. Only then are the row's target id, code and name updated and the
                    // grid row redrawn.
                    Service.SaveJZAType(rowData.GetValue<string>("atypeid"), record.TypeId, rowData.GetValue<int>("propertyid"));
                    rowData["nratypeid"] = record.TypeId;
                    rowData["nrusercode"] = record.UserCode;
                    rowData["nrfullname"] = record.FullName;

                    Form.atypeList.ModifyRowData(Form.atypeList.SelectedRowIndex, rowData, true);
                });
        }
    }
}
