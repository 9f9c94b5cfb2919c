/*
 * Configures the shared selector base for K records and turns selected rows into Ktype objects.
 * Initialize supplies the editor page, hash key, function number and field names that the base
 * class works with. BtnAddClick opens the K record editor in add mode and refreshes the grid on
 * the new record's id. A single row is converted directly from its grid fields. A class row first
 * loads its children from the service, and the collected records are returned only after every
 * child has been added.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.BaseTypeInfo;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;

namespace CommonClient.Selector
{
    /// <summary>
    /// KSelector选择器的处理
    /// </summary>
    public class KSelectorAction : BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>
    {

        /// <summary>
        /// 无参构造函数
        /// </summary>
        public KSelectorAction()
            : base()
        {
        }
        /// <summary>
        /// 带参构造函数
        /// </summary>
        /// <param name="form">Form</param>
        public KSelectorAction(KSelectorForm form)
            : base(form)
        {
        }
        /// <summary>
        /// 创建Form
        /// </summary>
        /// <returns>创建后的Form</returns>
        protected override KSelectorForm CreateForm()
        {
            return GamlReader.LoadForm<KSelectorForm>("Selector/KSelector.gaml");
        }
        /// <summary>
        /// 数据初始化
        /// </summary>
        public override void Initialize()
        {
            // These fields are assigned before base.Initialize() is called, so they are already
            // set when the base initialization runs.
            this.editorUrl = "Common/BaseTypeInfo/KtypeInfo.gaml";
            this.hashKey = "K";
            this.TypeInfoFunction = 1022;
            this.sonNumField = "ktypeid_ksonnum";
            this.fullNameField = "ktypeid_kfullname";
            base.Initialize();
        }

        protected override string GetBaseHashKey()
        {
            return "K";
        }

        /// <summary>
        /// 增加按钮的的响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void BtnAddClick(object sender, EventArgs e)
        {
            // Adding is refused in a query-only account set, and also when the service reports no
            // permission for TypeInfoFunction (1022).
            UIUtils.CheckError(!VersionSystem.AccountFormally, "当前账套为查询账套，不能使用此功能。");

            // 加入基础资料维护的权限判断
            UIUtils.CheckError(!this.Service.GetLimit(TypeInfoFunction), "你没有增加该基础资料的权限，请先在权限设置中设置。");

            KtypeInfoAction dlg = new KtypeInfoAction();

            // With no selected row the editor gets "00000" as the type id, and GetBaseInfo is
            // called with that same id.
            string typeId = this.grid.SelectedRowData == null ?"00000": this.grid.SelectedRowData.GetValue<string>("typeid"); 
            dlg.PageParams["typeId"] = typeId;
            // The parent id comes from the current query parameters, not from the selected row.
            dlg.PageParams["parId"] = this.queryParams["parID"].ToString() ;
            dlg.PageParams["cMode"] = OperationMode.Add;
            dlg.PageParams["baseData"] = this.GetBaseInfo(typeId);
            dlg.PageParams["BaseMode"] = "K";
            dlg.PageParams["isAddChild"] = false; //非增加子资料
            dlg.PageParams["BlankData"] = true;
            // After the editor adds a record, the grid is refreshed and positioned on the new type
            // id.
            dlg.OnUpdateListAfterAddk += new UpdateSimpleListAfterAddEventHandler((bool addChild, string newTypeID) =>
            {
                this.DoRefreshGrid(newTypeID, false);
            });
            dlg.ExecuteModal();
            
                       
        }


        /// <summary>
        /// Grid rows carry the K fields under a ktypeid_ prefix, unlike the child rows from the
        /// service that AddClassSonInfo handles.
        /// </summary>
        protected override void AddOneBaseInfo(IHashObject row)
        {
            Ktype ktype = new Ktype();
            ktype.TypeId = row.GetValue<string>("ktypeid");
            ktype.FullName = row.GetValue<string>("ktypeid_kfullname");
            ktype.UserCode = row.GetValue<string>("ktypeid_kusercode");
            ktype.SonNum = row.GetValue<int>("ktypeid_ksonnum");
            ktype.ManagePosition = row.GetValue<int>("bposition");
            retRecords.Add(ktype);
        }
        protected override void AddClassBaseInfo(IHashObject row)
        {
            IHashObject parameters = new HashObject();
            parameters["ktypeid"] = row.GetValue<string>("typeid", "");
            // GetSonData finishes through a callback, so ReturnSelectedRecords is called inside
            // it, once every child record has been added to retRecords.
            this.Service.GetSonData(parameters, (System.Collections.IList result) =>
            {
                foreach (Carpa.Collections.HashObject record in result)
                {
                    this.AddClassSonInfo(record);
                }

                this.ReturnSelectedRecords();
            });
                          
                     
        }
        /// <summary>
        /// Child records from GetSonData use field names without a prefix; bposition is read the
        /// same way in both converters.
        /// </summary>
        private void AddClassSonInfo(IHashObject row)
        {
            Ktype ktype = new Ktype();
            ktype.TypeId = row.GetValue<string>("ktypeid");
            ktype.FullName = row.GetValue<string>("fullname");
            ktype.UserCode = row.GetValue<string>("usercode");
            ktype.SonNum = row.GetValue<int>("sonnum");
            ktype.ManagePosition = row.GetValue<int>("bposition");
            retRecords.Add(ktype);
        }

        public override void OnFormLoading(object sender, EventArgs e)
        {
            base.OnFormLoading(sender, e);
            // Grid config 10222 is used only when both the PTypeID and vchtype page parameters are
            // non-empty; otherwise it is 10221. This is set after the base loading has run.
            if (!String.IsNullOrEmpty(base.PageParams.GetValue<string>("PTypeID")) && 
                    !String.IsNullOrEmpty(base.PageParams.GetValue<string>("vchtype")))
                this.Form.grid.ConfigID = 10222;
            else
                this.Form.grid.ConfigID = 10221;
        }
    }
}
