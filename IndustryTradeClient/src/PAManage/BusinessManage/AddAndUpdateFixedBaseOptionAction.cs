/*
 * Adds or edits one entry in one of three lists, chosen by the "cMode" page parameter ("LB",
 * "ZJFS" or "SYZK"). Initialize must run first, because it sets the state that DoOK relies on: the
 * add-or-edit flag, the mode and, in edit mode, the passed record. DoOK checks the inputs for the
 * active panel, builds a parameter table and sends it to AddFixedAsset or UpdateFixedAsset. After
 * an add, the inputs are cleared and DoAfterAdd is raised while the window stays open. After an
 * edit, Form.DoOk is called. DoChange shows or hides the subject selector whenever the ZJFS type
 * changes.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
using ClientCommonLibrary.Common;
using Carpa.Collections;


namespace IndustryTradeClient.PAManage.BusinessManage
{
    /// <summary>
    /// 资产类别设置表格相关操作
    /// </summary>
    public class AddAndUpdateFixedBaseOptionAction : PageAction<AddAndUpdateFixedBaseOptionForm, AddAndUpdateFixedBaseOptionServiceProxy>
    {
        //判断是添加还是修改
        private bool AddOrUpdate=false;
        //判断是资产类别还是增减方式还是使用状况
        private string cMode;
        //传过来的值
        IHashObject FormSource;
        //添加一个窗体添加完后，替换数据的事件
        public delegate void AfterAdd();
        /// <summary>
        /// Raised inside every add-success callback in DoOK, so a listener can refresh its list
        /// after each new entry.
        /// </summary>
        public event AfterAdd DoAfterAdd;
        public AddAndUpdateFixedBaseOptionAction(AddAndUpdateFixedBaseOptionForm form)
            : base(form)
        {
        }
        public AddAndUpdateFixedBaseOptionAction()
        {
        }
        /// <summary>
        /// 创建窗体;
        /// </summary>
        /// <returns></returns>
        protected override AddAndUpdateFixedBaseOptionForm CreateForm()
        {
            // Builds the form from its GAML layout file, using a path relative to the client.
            return Galbenia.Windows.Gaml.GamlReader.LoadForm<AddAndUpdateFixedBaseOptionForm>(@"PAManage/BusinessManage/AddAndUpdateFixedBaseOption.gaml");
        }
        /// <summary>
        /// 窗体默认赋值
        /// </summary>
        public override void Initialize()
        {
            
            base.Initialize();
            //设置增减方式科目选择
            Form.zjkm.SelectorPageParams["AddType"] = true;
            //如果是增减方式或者使用状况判断是修改还是添加
            AddOrUpdate = base.PageParams.ContainsKey("data");
            if (AddOrUpdate)
            {
                FormSource = base.PageParams.GetValue<HashObject>("data");
                // ntype is stored back as text, so an incoming 1 becomes "1" before the record is
                // bound to the form.
                FormSource["ntype"] = FormSource.GetValue<int>("ntype").ToString();
                // The record is also kept in FormSource, because DoOK reads its "orderno" as the
                // Id when saving an edit.
                Form.DataSource = FormSource;
            }
            //判断是资产类别还是增减方式还是使用状况
            cMode = PageParams.GetValue<string>("cMode");
            
            // A cMode other than the three listed cases makes no panel visible here, and DoOK then
            // sends nothing.
            switch (cMode)
            {
                case "LB":
                    Form.p1.IsVisible =  true;
                    break;
                case "ZJFS":
                    Form.p2.IsVisible = true;
                    if (AddOrUpdate)
                    {
                        //模态赋值
                        if (PageParams.GetValue<HashObject>("data").GetValue<int>("ntype")==1)
                        {
                            // When an edited ZJFS record has ntype 1, the subject selector is
                            // hidden, since that type is saved with an empty ATypeId.
                            Form.zjkm.IsVisible = false;
                        }
                    }
                    break;
                case "SYZK":
                    Form.p3.IsVisible=true;
                    break;
            }
        }
        #region 点击事件
        /// <summary>
        /// 关闭窗体卡片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoCanel(object sender, EventArgs e)
        {
            //关闭窗体
            Form.Close();
        }
        
        /// <summary>
        /// 保存按钮事件;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoOK(object sender, EventArgs e)
        {
            //创建参数表
            IHashObject param = new HashObject();
            //如果是添加
            if (!AddOrUpdate)
            {
                //判断是资产类别还是增减方式还是使用状况
                switch (cMode)
                {
                    case "LB":
                        // The check trims the name, so a name of only spaces counts as empty, but
                        // the untrimmed text is what gets saved as FullName.
                        UIUtils.CheckError(Form.lbmc.Text.Trim() == "", "名称不能为空。");
                        // On add, the DBname letter is the only field that tells the three lists
                        // apart: "C" here, "A" for ZJFS and "U" for SYZK.
                        param["DBname"] = "C";
                        param["FullName"] = Form.lbmc.Text;
                        param["Comment"] = "";
                        param["Type"] = 0;
                        param["ATypeId"] = "";
                        // On success, only the name box is cleared and DoAfterAdd is raised, so
                        // the user can enter another item without reopening the window.
                        Service.AddFixedAsset(param, () =>
                        {
                            //添加成功后把初始值为空
                            Form.lbmc.Text = "";
                            DoAfterAdd();
                        });
                        break;
                    case "ZJFS":
                        UIUtils.CheckError(Form.zjfsmc.Text.Trim() == "", "名称不能为空。");
                        // A subject is required only when the ZJFS type value is "0"; any other
                        // type skips both subject checks.
                        if (Form.zjfs.Value.ToString().Equals("0") && Form.zjkm.Text.Trim() == "") UIUtils.CheckError(true, "增减对应科目不能为空。");
                        // For type "0", the selected subject is also checked with the service, and
                        // the save is rejected when CheckAtypeid returns false.
                        if (Form.zjfs.Value.ToString().Equals("0")) UIUtils.CheckError(!Service.CheckAtypeid(Form.zjkm.Value.ToString()), "增减科目已被分类或删除，请重新选择。");
                        //保存
                        param["DBname"] = "A";
                        param["FullName"] = Form.zjfsmc.Text;
                        param["Comment"] = "";
                        if (AppUtils.ToInt32(Form.zjfs.Value) == 0)
                            param["ATypeId"] = Form.zjkm.Value;
                        else
                            param["ATypeId"] = "";
                        // On add, any type other than "0" is reduced to 1. For example, a type
                        // value of 2 is sent as Type 1 here, but as 2 on edit.
                        param["Type"] = Form.zjfs.Value.ToString().Equals("0") ? 0 : 1;
                        Service.AddFixedAsset(param, () =>
                        {
                            //添加成功后把初始值为空
                            Form.zjfsmc.Text = "";
                            // Sets the type back to "0" and shows the selector again, matching
                            // what DoChange does for type 0.
                            Form.zjfs.Value = "0";
                            Form.zjkm.IsVisible = true;
                            Form.zjkm.Value = "";
                            DoAfterAdd();
                        });
                        break;
                    case "SYZK":
                        UIUtils.CheckError(Form.syzkmc.Text.Trim() == "", "名称不能为空。");
                        param["DBname"] = "U";
                        param["FullName"] = Form.syzkmc.Text;
                        param["Comment"] = "";
                        param["Type"] = 0;
                        param["ATypeId"] = "";
                        Service.AddFixedAsset(param, () =>
                        {
                            //添加成功后把初始值为空
                            Form.syzkmc.Text = "";
                            DoAfterAdd();
                        });
                        break;
                }
            }
            else//如果是修改
            {
                //判断是资产类别还是增加方式还是使用状况
                switch (cMode)
                {
                    case "LB":
                        UIUtils.CheckError(Form.lbmc.Text.Trim() == "", "名称不能为空。");
                        // The Id comes from the record's "orderno" field, and no DBname is sent on
                        // update.
                        param["Id"] = FormSource.GetValue<int>("orderno");
                        param["FullName"] = Form.lbmc.Text;
                        param["Comment"] = "";
                        param["Type"] = 0;
                        param["ATypeId"] = "";
                        // An edit ends through Form.DoOk instead of DoAfterAdd, so the window
                        // finishes rather than staying open for more input.
                        Service.UpdateFixedAsset(param, () =>
                        {
                            //保存
                            Form.DoOk();
                        });
                        break;
                    case "ZJFS":
                        UIUtils.CheckError(Form.zjfsmc.Text.Trim() == "", "名称不能为空。");
                        if (Form.zjfs.Value.ToString().Equals("0") && Form.zjkm.Text.Trim() == "") UIUtils.CheckError(true, "增减对应科目不能为空。");
                        if (Form.zjfs.Value.ToString().Equals("0")) UIUtils.CheckError(!Service.CheckAtypeid(Form.zjkm.Value.ToString()), "增减科目已被分类或删除，请重新选择。");
                        param["Id"] = FormSource.GetValue<int>("orderno");
                        param["FullName"] = Form.zjfsmc.Text;
                        param["Comment"] = "";
                        // Unlike the add branch, the converted type value is sent unchanged as
                        // Type.
                        param["Type"] = AppUtils.ToInt32(Form.zjfs.Value);
                        if (AppUtils.ToInt32(Form.zjfs.Value) == 0)
                            param["ATypeId"] = Form.zjkm.Value;
                        else
                            param["ATypeId"] = "";
                        Service.UpdateFixedAsset(param, () =>
                        {
                            //保存
                            Form.DoOk();
                        });
                        break;
                    case "SYZK":
                        UIUtils.CheckError(Form.syzkmc.Text.Trim() == "", "名称不能为空。");
                        // The usage-status edit sends the same fixed Type 0 and empty ATypeId as
                        // its add branch, so only FullName can change.
                        param["Id"] = FormSource.GetValue<int>("orderno");
                        param["FullName"] = Form.syzkmc.Text;
                        param["Comment"] = "";
                        param["Type"] = 0;
                        param["ATypeId"] = "";
                        Service.UpdateFixedAsset(param, () =>
                        {
                            //保存
                            Form.DoOk();
                        });
                        break;
                }
            }
        }
        /// <summary>
        /// 点击增减方式的【科目】按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal void DoChange(object sender, EventArgs e)
        {
            //判断在点击增加方式时有没有跳到那个选择科目的选项
            if (AppUtils.ToInt32(Form.zjfs.Value) == 0)
                Form.zjkm.IsVisible = true;
            else
                Form.zjkm.IsVisible = false;
        }
        #endregion
    }
}
