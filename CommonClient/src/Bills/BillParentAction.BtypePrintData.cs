/*
 * Builds print data for a business-unit selector on a bill by looking up the selected record
 * through Service.GetBtypeInfo and publishing each of its attributes twice: as a MasterFieldData
 * definition in the master field collection and as a name/value entry in the master data hash.
 * Every field name is the selector's label followed by a Chinese attribute suffix, so two
 * selectors with different labels on one bill produce separate keys. Attributes common to every
 * business unit come first, then a branch on the isclient flag adds either purchase fields or
 * sales and credit fields, and eight spare fields close the list. A private static helper builds a
 * name not yet present in the master data by appending an increasing counter.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Galbenia.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonServer.Bills.Proxy;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills
{
    /// <summary>
    /// 单据父类服务模式基类
    /// </summary>
    public abstract partial class BillParentAction<TForm, TService> : PageAction<TForm, TService>, ClientCommonLibrary.Common.BillForm, ClientCommonLibrary.Common.IPrintReportInterceptor, ClientCommonLibrary.Common.IPrintReportCheckRight, CommonClient.Bills.BillSelector.ISelectorParentForm, ClientCommonLibrary.Common.IBillCheckColumnCanModify, ClientCommonLibrary.Common.IPrintGetPtypeImage, CommonClient.Bills.BillSelector.ICheckKRight, ICheckFormCanOpen
        where TForm : Form
        where TService : BillParentServiceProxy
    {
        /// <summary>
        /// Appends the print fields of the business unit chosen in the btype selector to both
        /// masterFields and masterData, which the caller owns and which must already exist. The
        /// method is virtual, so a derived bill action can replace or extend the field set. If the
        /// lookup returns null, neither collection is touched. Each field keeps the same pattern: a
        /// fresh MasterFieldData whose dataField equals its name, so a print template can bind the
        /// definition to the masterData entry stored under the same key.
        /// </summary>
        protected virtual void SetBtypePrintData(XWSelectorEdit btype, MasterFieldDataCollection masterFields, IHashObject masterData)
        {
            var label = btype.Label;
            MasterFieldData fieldItem = new MasterFieldData();
            // The label goes through CommonFunc.ReplaceSpecialChar before use because it becomes
            // the prefix of every field name and masterData key below; for example a label of 客户
            // yields keys such as 客户编号 and 客户全名.
            label = ClientCommonLibrary.Common.CommonFunc.ReplaceSpecialChar(label);
            // The selected value is turned into a string by calling ToString, so the selector must
            // hold a value when this runs; the service call returns the record as a hash object
            // whose keys are read with GetValue below.
            var btypeInfo = Service.GetBtypeInfo(btype.Value.ToString());
            // Only a found record produces fields; with no match the print data simply lacks every
            // field of this selector.
            if (btypeInfo != null)
            {
                var isClient = btypeInfo.GetValue<int>("isclient"); // 1是客户，0是供应商
                // Each field gets a new MasterFieldData instance because the previous one has
                // already been added to masterFields; reusing it would change the entry already
                // stored there.
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "编号";
                fieldItem.dataField = fieldItem.name;
                // GetValue with a default of an empty string means a missing column still yields a
                // field, so the template always finds the key, only with blank content.
                fieldItem.value = btypeInfo.GetValue<string>("usercode", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "全名";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("fullname", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "简名";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("name", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "助记码";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("namepy", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "地址";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("telandaddress", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "电话";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("area", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "传真";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("fax", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "邮编";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("postcode", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "联系人";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("person", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "税号";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("taxnumber", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "开户银行";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("bankandacount", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "开户银行账号";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("bankacount", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "电子信箱";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("email", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备注";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "联系人证件号";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("attnid", ""); 
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "税务登记号";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("taxregnum", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "手机";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("mobile", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "地区";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("areaname", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "缺省职员";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("efullname", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
                // Only an isclient value of exactly 0 takes the supplier branch; any other value,
                // including 1, takes the customer branch. Both branches add a preset price field
                // taken from the same prepricename column, but under different suffixes, 预设采购价 for
                // suppliers and 预设售价 for customers.
                if (isClient == 0)
                {
                    fieldItem = new MasterFieldData();
                    fieldItem.name = label + "预设采购价";
                    fieldItem.dataField = fieldItem.name;
                    fieldItem.value = btypeInfo.GetValue<string>("prepricename", "");
                    masterFields.Add(fieldItem);
                    masterData.Add(fieldItem.name, fieldItem.value);
                    // The settlemode column defaults to 1 when absent, so a record without it is
                    // treated as a day-count term. Mode 1 prints rdate as a number of days; every
                    // other mode prints it as a day of the month.
                    if (btypeInfo.GetValue<int>("settlemode", 1) == 1)
                    {
                        fieldItem = new MasterFieldData();
                        fieldItem.name = label + "付款期限";
                        fieldItem.dataField = fieldItem.name;
                        // The unit is appended as text, so an rdate of 30 gives 30天, while an
                        // empty rdate gives the suffix alone.
                        fieldItem.value = btypeInfo.GetValue<string>("rdate", "") + "天";
                        masterFields.Add(fieldItem);
                        masterData.Add(fieldItem.name, fieldItem.value);
                    }
                    else
                    {
                        fieldItem = new MasterFieldData();
                        fieldItem.name = label + "月结日期";
                        fieldItem.dataField = fieldItem.name;
                        // In the monthly case the same rdate column is read, with 日 appended
                        // instead, so an rdate of 25 gives 25日. The key 月结日期 is the same one used
                        // in the customer branch.
                        fieldItem.value = btypeInfo.GetValue<string>("rdate", "") + "日";
                        masterFields.Add(fieldItem);
                        masterData.Add(fieldItem.name, fieldItem.value);
                    }
                }
                else
                {
                    // Customers get a settlement unit field first; together with the credit limit
                    // below, these two fields exist only for customers, so a template bound to
                    // them will find no key when the selector holds a supplier.
                    fieldItem = new MasterFieldData();
                    fieldItem.name = label + "结算单位";
                    fieldItem.dataField = fieldItem.name;
                    fieldItem.value = btypeInfo.GetValue<string>("settlename", "");
                    masterFields.Add(fieldItem);
                    masterData.Add(fieldItem.name, fieldItem.value);
                    fieldItem = new MasterFieldData();
                    fieldItem.name = label + "预设售价";
                    fieldItem.dataField = fieldItem.name;
                    fieldItem.value = btypeInfo.GetValue<string>("prepricename", "");
                    masterFields.Add(fieldItem);
                    masterData.Add(fieldItem.name, fieldItem.value);
                    // Same settlemode rule as the supplier branch, but the day-count field is
                    // named 收款期限 rather than 付款期限.
                    if (btypeInfo.GetValue<int>("settlemode", 1) == 1)
                    {
                        fieldItem = new MasterFieldData();
                        fieldItem.name = label + "收款期限";
                        fieldItem.dataField = fieldItem.name;
                        fieldItem.value = btypeInfo.GetValue<string>("rdate", "") + "天";
                        masterFields.Add(fieldItem);
                        masterData.Add(fieldItem.name, fieldItem.value);
                    }
                    else
                    {
                        fieldItem = new MasterFieldData();
                        fieldItem.name = label + "月结日期";
                        fieldItem.dataField = fieldItem.name;
                        fieldItem.value = btypeInfo.GetValue<string>("rdate", "") + "日";
                        masterFields.Add(fieldItem);
                        masterData.Add(fieldItem.name, fieldItem.value);
                    }
                    // The credit limit is read as a string through GetValue, so it reaches the
                    // print data as text, as stored, with no formatting applied here.
                    fieldItem = new MasterFieldData();
                    fieldItem.name = label + "信用额度";
                    fieldItem.dataField = fieldItem.name;
                    fieldItem.value = btypeInfo.GetValue<string>("arlimit", "");
                    masterFields.Add(fieldItem);
                    masterData.Add(fieldItem.name, fieldItem.value);
                }
                // The eight spare fields, 备用1 to 备用8, are added after the branch for both kinds of
                // business unit and map in order to columns comment1 to comment8.
                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用1";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment1", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用2";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment2", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用3";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment3", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用4";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment4", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用5";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment5", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用6";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment6", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用7";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment7", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);

                fieldItem = new MasterFieldData();
                fieldItem.name = label + "备用8";
                fieldItem.dataField = fieldItem.name;
                fieldItem.value = btypeInfo.GetValue<string>("comment8", "");
                masterFields.Add(fieldItem);
                masterData.Add(fieldItem.name, fieldItem.value);
            }
        }

        /// <summary>
        /// Returns a key that is not yet present in masterData, built from the requested name. The
        /// unchanged name is returned when it is free; otherwise a counter starting at 1 is
        /// appended to the original name. For example, if 客户编号 and 客户编号1 both exist, the loop tries
        /// 客户编号1 and then returns 客户编号2.
        /// </summary>
        private static string FindSameFieldName(string name, IHashObject masterData)
        {
            int i = 1;
            // The original name is kept in fieldName so each attempt appends the counter to the
            // base name rather than to the previous attempt, giving 名称1 and 名称2, not 名称12.
            var fieldName = name;
            // Each pass checks the current candidate, so the loop ends at the first free key; it
            // only reads masterData and never adds the returned name, so the caller must insert
            // it.
            while (masterData.ContainsKey(name))
            {
                name = fieldName + i.ToString();
                i++;
            }
            // If called twice before the caller inserts the first result, both calls return the
            // same name, because the key is only reserved once it is added.
            return name;
        }
    }
}
