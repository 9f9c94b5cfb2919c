/*
 * Edits a fixed-asset reduction record. The "IpubCode" page parameter picks the mode: 0 starts a
 * blank record dated at the login date, any other value loads that record, and "ReadOnly" locks
 * the inputs. ShowBH and ShowFS open a selection dialog and, on Ok, store the chosen ids in iID
 * and lAddminusID. BtnSave validates these ids, merges them with the form data and the asset's
 * figures, and sends the result to the service. lVoucherID, filled when a record is loaded, lets
 * BtnViewVou open the linked voucher.
 */
using System;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Threading;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using IndustryTradeServer.PAManage.BusinessManage.Proxy;
namespace IndustryTradeClient.PAManage.BusinessManage
{
    public class FixAssetDeleteAction : PageAction<FixAssetDeleteForm, FixAssetDeleteServiceProxy>
    {
        /// <summary>
        /// Id of the record being edited, where 0 means a new record. It decides the load mode and
        /// the locking, and it is sent as lpubcode.
        /// </summary>
        private int lPubCode;
        /// <summary>
        /// Holds the orderno of the chosen asset, or the loaded record's vchcode. BtnSave uses it
        /// to fetch the asset's figures.
        /// </summary>
        private int iID;
        /// <summary>
        /// Id of the chosen reduction method. It is 0 when no method is chosen or when the loaded
        /// record's addminusid is empty.
        /// </summary>
        private int lAddminusID;
        /// <summary>
        /// Voucher id of a loaded record. BtnViewVou refuses to open a voucher while this is 0.
        /// </summary>
        private int lVoucherID;
        private bool bRead;
        /// <summary>
        /// Lets only one voucher window open at a time. It is set back to true when that window
        /// closes.
        /// </summary>
        private bool canLoadVoucher = true;

        public FixAssetDeleteAction(FixAssetDeleteForm form)
            : base(form)
        {
        }

        public FixAssetDeleteAction()
        {
        }

        protected override FixAssetDeleteForm CreateForm()
        {
            return GamlReader.LoadForm<FixAssetDeleteForm>("PAManage/BusinessManage/FixAssetDelete.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
            bRead = PageParams.GetValue<bool>("ReadOnly");
            lPubCode = PageParams.GetValue<int>("IpubCode");
            RunMain();
        }

        internal void ShowBH(object sender, EventArgs e)
        {
            // SetEnable sets Tag 1 in read-only mode and for existing records, and then the asset
            // picker does nothing.
            if (Func.StringToInt(Form.ZCBH.Tag) == 1)
                return;
            var hashObject = new HashObject();
            hashObject["cMode"] = "ZCBH";
            Form ResultForm = PageManager.ShowModal(String.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", "IndustryTrade"), hashObject);
            ResultForm.Ok += (sd, ed) =>
            {
                HashObject hash = (ResultForm.FindControl<HiddenField>("result").Value) as HashObject;
                // isNoDec is checked only when NoPrice returns false. A result of -1 means the
                // asset was added in this period or a later one; any other negative value means it
                // has no depreciation. In both cases a message is shown and the form keeps its
                // previous selection.
                if (!Service.NoPrice(hash.GetValue<string>("orderno")))
                {
                    int res = Service.isNoDec(hash.GetValue<string>("orderno"));
                    if (res < 0)
                    {
                        MessageBox.Show(res == -1 ? "此固定资产为本期新增或者以后期间新增，不能做固定资产减少，请直接删除。" : "此固定资产没有计提折旧，请计提后再做固定资产减少。");
                        return;
                    }
                }
                // The picker's value and iID take the asset's orderno, while the text shows its
                // user code.
                Form.ZCBH.Value = hash.GetValue<int>("orderno");
                Form.ZCBH.Text = hash.GetValue<string>("usercode");
                Form.ZCQM.Text = hash.GetValue<string>("fullname");
                iID = hash.GetValue<int>("orderno");
                Form.ZCQM.Focus();
            };
        }

        internal void ShowFS(object sender, EventArgs e)
        {
            // Tag 1 is set on this picker only in read-only mode.
            if (Func.StringToInt(Form.JSFS.Tag) == 1)
                return;
            var hashObject = new HashObject();
            hashObject["cMode"] = "ZJFS";
            hashObject["guolv"] = "js";
            Form ResultForm = PageManager.ShowModal(String.Format("{0}/PAManage/BusinessManage/FixedAssetBaseOption.gaml", "IndustryTrade"), hashObject);
            ResultForm.Ok += (sd, ed) =>
            {
                HashObject hash = (ResultForm.FindControl<HiddenField>("result").Value) as HashObject;
                Form.JSFS.Value = hash.GetValue<int>("orderno");
                Form.JSFS.Text = hash.GetValue<string>("fullname");
                lAddminusID = hash.GetValue<int>("orderno");
                Form.QLYY.Focus();
            };
        }

        private void RunMain()
        {
            LoadDisplayData();
            SetEnable();
        }

        private void LoadDisplayData()
        {
            if (lPubCode == 0)
            {
                ClearEdit("C");
            }
            else
            {
                // An existing record is fetched by its id and bound to the form.
                ClearEdit("E", Service.GetDetail(lPubCode));
            }
        }

        private void ClearEdit(string cType, IHashObject data = null)
        {
            if (cType.Equals("C"))
            {
                var hash = new HashObject();
                hash["date"] = Service.GetloginDate();
                // The login date is reformatted as yyyy-MM-dd and stored as the date default.
                // DoTimeLostFoucs puts this default back when the field is left blank.
                Form.JSRQ.DefaultValue = DateTime.Parse(hash.GetValue<string>("date")).ToString("yyyy-MM-dd");
                Form.DataSource = hash;

                iID = 0;
                lAddminusID = 0;
                lVoucherID = 0;
            }
            else if (cType.Equals("E"))
            {
                Form.DataSource = data;
                Form.JSRQ.DefaultValue = DateTime.Parse(data.GetValue<string>("date")).ToString("yyyy-MM-dd");
                iID = data.GetValue<int>("vchcode");
                // An empty addminusid is mapped to 0 and not read as an int.
                if (data.GetValue<string>("addminusid").Equals(""))
                    lAddminusID = 0;
                else
                    lAddminusID = data.GetValue<int>("addminusid");
                lVoucherID = data.GetValue<int>("acountcode");
            }
        }

        private void SetEnable()
        {
            // Read-only mode locks every input. An existing record locks only the asset picker,
            // and a new record leaves both pickers open.
            if (bRead)
            {
                Form.ZCBH.Tag = 1;
                Form.ZCQM.IsReadOnly = true;
                Form.JSFS.Tag = 1;
                Form.JSRQ.IsReadOnly = true;
                Form.QLYY.IsReadOnly = true;
            }
            else if (lPubCode > 0)
            {
                Form.ZCBH.Tag = 1;
                Form.JSFS.TextColor = "black";
            }
            else
            {
                Form.ZCBH.TextColor = "black";
                Form.JSFS.TextColor = "black";
            }
        }

        internal void DoClose(object sender, System.EventArgs e)
        {
            Form.DoCancel();
        }

        internal void BtnSave(object sender, System.EventArgs e)
        {
            // In read-only mode, Save behaves like Cancel and closes the form.
            if (bRead)
            {
                Form.DoCancel();
                return;
            }
            
            // The checks run in this order: an asset and a method are chosen, the method still
            // exists and is unchanged on the server, the current period is within the configured
            // range, and the date falls inside that period.
            UIUtils.CheckError(Form.ZCBH.Text.Equals(""), "请选择固定资产编号。");
            UIUtils.CheckError(Form.JSFS.Text.Equals(""), "请选择减少方式。");
            UIUtils.CheckError(!Service.CheckZJFSExist(lAddminusID), "减少方式已被删除，请重新选择。");
            UIUtils.CheckError(!Service.CheckZJFSUpdate(lAddminusID), "减少方式已被修改，请重新选择。");
            int period = Service.GetCurrentPeriod();
            int maxPeriod = Service.GetMaxPeriod();
            UIUtils.CheckError(period > maxPeriod, "当前会计期间不在基础资料设置的会计期间内，不能保存。");
            IHashObject hashPeriod = Service.PeriodToBeginAndEndDate(period);
            DateTime dBegin = hashPeriod.GetValue<DateTime>("@szBeginDate");
            DateTime dEnd = hashPeriod.GetValue<DateTime>("@szEndDate");

            // The date must lie between the period's begin and end dates, both included.
            UIUtils.CheckError(!bRead && (dBegin > DateTime.Parse(Form.JSRQ.Text) || dEnd < DateTime.Parse(Form.JSRQ.Text)), "减少日期必须在本会计期间内。");
            IHashObject hashData = Form.SaveData();
            IHashObject fixData = Service.GetFix(iID);
            // If the asset is not found, its fields are sent as empty or zero. fclearnin is set
            // only when the asset is found.
            if (fixData == null)
            {
                hashData["szname"] = "";
                hashData["ftotal"] = 0;
                hashData["fhisdep"] = 0;
                hashData["ldepart"] = 0;
                hashData["lemployee"] = 0;
            }
            else
            {
                hashData["szname"] = fixData.GetValue<string>("fullname");
                hashData["ftotal"] = fixData.GetValue<double>("oritotal");
                hashData["fhisdep"] = fixData.GetValue<double>("deptotal");
                hashData["ldepart"] = fixData.GetValue<int>("departmentid");
                hashData["lemployee"] = fixData.GetValue<int>("employeeid");
                hashData["fclearnin"] = fixData.GetValue<double>("lessfix");
            }
            hashData["usercode"] = Form.ZCBH.Text;
            hashData["aname"] = Form.JSFS.Text;
            hashData["lvoucherid"] = lVoucherID;
            hashData["lpubcode"] = lPubCode;
            hashData["iid"] = iID;
            hashData["laddminusid"] = lAddminusID;
            
            // JZPZ records whether the form contains a control with that name.
            if (Form.FindControl("JZPZ") == null)
                hashData["JZPZ"] = false;
            else
                hashData["JZPZ"] = true;

            // The form closes with Ok only in the service's callback after the save.
            Service.BeLessAddAndUpdate(hashData, () =>
            {
                Form.DoOk();
            });
        }

        internal void BtnViewVou(object sender, System.EventArgs e)
        {
            // Viewing a voucher needs a saved voucher id and system setting 96 turned on. It opens
            // the id returned by ChecklvoucherID, which must be positive.
            UIUtils.CheckError(lVoucherID == 0, "需要保存后才能查看到固定资产凭证。");
            UIUtils.CheckError(!GlobalStaticParams.CheckSysCon(96), "财务控制中不能自动接收固定资产产生的凭证，因此不能查看凭证。");
            int VoucherID = Service.ChecklvoucherID(lVoucherID);
            UIUtils.CheckError(VoucherID <= 0, "没有对应凭证信息，凭证可能已被删除。");
            LoadVoucher(VoucherID);
        }

        private void LoadVoucher(int id)
        {
            if (!canLoadVoucher)
                return;
            canLoadVoucher = false;
            CommonFunc.LoadVoucher(id, false, true, true, (object voucherForm, System.EventArgs closedArgs) =>
            {
                canLoadVoucher = true;
            });
        }

        internal void DoTimeLostFoucs(object sender, EventArgs e)
        {
            // Read-only date fields are left alone. A blank date is filled back in with the stored
            // default.
            if ((sender as DateEdit).IsReadOnly)
                return;
            if (Form.JSRQ.Text.Trim() == "")
            {
                Form.JSRQ.Text = DateTime.Parse(Form.JSRQ.DefaultValue.ToString()).ToString("yyyy-MM-dd");
            }
        }
    }
}
