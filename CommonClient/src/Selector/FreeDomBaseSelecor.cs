/*
 * Opens a selector page for a configured field and hands the chosen value back as a string. The
 * field's configuration comes from the service: a synchronous lookup by voucher type, data area
 * and field name, or an asynchronous one by voucher type and data type. That configuration gives a
 * basic type code. The code is mapped to a gaml page path and a remembered parent ID, or, for
 * codes at or past BasicEnd, to a server-named page. When the user confirms, the first selected
 * TypeId goes back to the service, which turns it into the result string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
using Carpa.Net;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary;

namespace CommonClient.Selector
{
    public class FreeDomBaseSelecor
    {
        private int VchType;
        /// <summary>
        /// Only the three-argument constructor sets DataArea and FieldName, which ShowBaseSelecor
        /// uses.
        /// </summary>
        private int DataArea;
        /// <summary>
        /// Only the two-argument constructor sets DataType, which ShowCustomBaseSelecor uses.
        /// </summary>
        private int DataType;
        private string FieldName;

        /// <summary>
        /// Used both to fetch the field's selector configuration and to turn a selected TypeId into
        /// the final result string.
        /// </summary>
        private FreeDomBaseSelecorServiceProxy Service = new FreeDomBaseSelecorServiceProxy();
        /// <summary>
        /// Maps a basic type code to the gaml page that selects it; a code with no entry means no
        /// page can be shown.
        /// </summary>
        private Dictionary<int, string> BaseSelecorPatch = new Dictionary<int, string>();
        /// <summary>
        /// Maps a basic type code to the parent ID passed to its page as ParID; an empty string
        /// means none is passed.
        /// </summary>
        private Dictionary<int, string> BaseSelecorParID = new Dictionary<int, string>();

        public FreeDomBaseSelecor(int vchtype, int dataArea, string fieldname)
        {
            this.VchType = vchtype;
            this.DataArea = dataArea;
            this.FieldName = fieldname;

            IniBasePatch();
            // Parent IDs are read from the static LastParentId stores while the constructor runs,
            // so this instance keeps those values even if they change later.
            IniBaseParID();
        }

        public FreeDomBaseSelecor(int vchtype, int datatype)
        {
            this.VchType = vchtype;
            this.DataType = datatype;

            IniBasePatch();
            IniBaseParID();
        }

        private void IniBasePatch()
        {
            // Clearing first keeps Dictionary.Add from throwing on a duplicate key if the table is
            // built again.
            BaseSelecorPatch.Clear();
            // Each path is the format filled with "Common", e.g. key 25 yields
            // "Common/Selector/WSelector.gaml"; keys 3 and 4 share BSelector.gaml.
            BaseSelecorPatch.Add(-1, string.Format("{0}/Selector/UserDefinedSet.gaml", "Common"));//用户自定义
            BaseSelecorPatch.Add(0, string.Format("{0}/Selector/ASelector.gaml", "Common"));//科目
            BaseSelecorPatch.Add(1, string.Format("{0}/Selector/PSelector.gaml", "Common"));//部门
            BaseSelecorPatch.Add(3, string.Format("{0}/Selector/BSelector.gaml", "Common"));//业务对象分类
            BaseSelecorPatch.Add(4, string.Format("{0}/Selector/BSelector.gaml", "Common"));//业务对象
            BaseSelecorPatch.Add(9, string.Format("{0}/Selector/RSelector.gaml", "Common"));//职员
            BaseSelecorPatch.Add(10, string.Format("{0}/Selector/KSelector.gaml", "Common"));//币种
            BaseSelecorPatch.Add(11, string.Format("{0}/Selector/ESelector.gaml", "Common"));//经营亊项
            BaseSelecorPatch.Add(13, string.Format("{0}/Selector/DSelector.gaml", "Common"));//会计区间
            BaseSelecorPatch.Add(14, string.Format("{0}/Selector/JSelector.gaml", "Common"));//计量单位
            BaseSelecorPatch.Add(15, string.Format("{0}/Selector/MSelector.gaml", "Common"));//用户
            BaseSelecorPatch.Add(16, string.Format("{0}/Selector/BillSelector.gaml", "Common"));//单据
            BaseSelecorPatch.Add(17, string.Format("{0}/Selector/OTypeSelector.gaml", "Common"));//对象类别
            BaseSelecorPatch.Add(18, string.Format("{0}/Selector/GPSelector.gaml", "Common"));//资金计划
            BaseSelecorPatch.Add(22, string.Format("{0}/Selector/QSelector.gaml", "Common"));//项目
            BaseSelecorPatch.Add(25, string.Format("{0}/Selector/WSelector.gaml", "Common"));//仓库
            BaseSelecorPatch.Add(27, string.Format("{0}/Selector/Custom1Selector.gaml", "Common"));//自定义类型1
            BaseSelecorPatch.Add(28, string.Format("{0}/Selector/Custom2Selector.gaml", "Common"));//自定义类型2
            BaseSelecorPatch.Add(36, string.Format("{0}/Selector/Custom3Selector.gaml", "Common"));//自定义类型3
            BaseSelecorPatch.Add(37, string.Format("{0}/Selector/Custom4Selector.gaml", "Common"));//自定义类型4
            BaseSelecorPatch.Add(29, string.Format("{0}/Selector/WGSelector.gaml", "Common"));//工作组
            BaseSelecorPatch.Add(30, string.Format("{0}/Selector/WPSelector.gaml", "Common"));//工序
            BaseSelecorPatch.Add(34, string.Format("{0}/Selector/PositionSelector.gaml", "Common"));//岗位
            BaseSelecorPatch.Add(38, string.Format("{0}/Selector/TISelector.gaml", "Common"));//通行证
        }

        private void IniBaseParID()
        {
            BaseSelecorParID.Clear();
            // Types with an empty entry open their page without a ParID.
            BaseSelecorParID.Add(-1, "");
            BaseSelecorParID.Add(0, "");
            // Each entry reuses the parent ID last stored under that selector's key, e.g. key 25
            // takes LastParentId["W"] when present and "00000" otherwise.
            BaseSelecorParID.Add(1, BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.GetValue<string>("P") : "00000");
            BaseSelecorParID.Add(3, BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BC") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.GetValue<string>("BC") : "00000");
            BaseSelecorParID.Add(4, BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.GetValue<string>("BS") : "00000");
            BaseSelecorParID.Add(9, BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>.LastParentId.ContainsKey("Z") ? BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>.LastParentId.GetValue<string>("Z") : "00000");
            BaseSelecorParID.Add(10, BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.GetValue<string>("K") : "00000");
            BaseSelecorParID.Add(11, BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.GetValue<string>("E") : "00000");
            BaseSelecorParID.Add(13, BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.ContainsKey("D") ? BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.GetValue<string>("D") : "00000");
            BaseSelecorParID.Add(14, BaseSelectorAction<JSelectorForm, JSelectorServiceProxy>.LastParentId.ContainsKey("J") ? BaseSelectorAction<JSelectorForm, JSelectorServiceProxy>.LastParentId.GetValue<string>("J") : "00000");
            BaseSelecorParID.Add(15, BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>.LastParentId.ContainsKey("M") ? BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>.LastParentId.GetValue<string>("M") : "00000");
            BaseSelecorParID.Add(16, BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.GetValue<string>("VCH") : "00000");
            BaseSelecorParID.Add(17, "");
            BaseSelecorParID.Add(18, BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>.LastParentId.ContainsKey("GP") ? BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>.LastParentId.GetValue<string>("GP") : "00000");
            BaseSelecorParID.Add(22, BaseSelectorAction<QSelectorForm, QSelectorServiceProxy>.LastParentId.ContainsKey("Q") ? BaseSelectorAction<QSelectorForm, QSelectorServiceProxy>.LastParentId.GetValue<string>("Q") : "00000");
            BaseSelecorParID.Add(25, BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>.LastParentId.ContainsKey("W") ? BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>.LastParentId.GetValue<string>("W") : "00000");
            BaseSelecorParID.Add(27, BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId.ContainsKey("CT1") ? BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId.GetValue<string>("CT1") : "00000");
            BaseSelecorParID.Add(28, BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId.ContainsKey("CT2") ? BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId.GetValue<string>("CT2") : "00000");
            BaseSelecorParID.Add(36, BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId.ContainsKey("CT3") ? BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId.GetValue<string>("CT3") : "00000");
            BaseSelecorParID.Add(37, BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId.ContainsKey("CT4") ? BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId.GetValue<string>("CT4") : "00000");
            BaseSelecorParID.Add(29, BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId.ContainsKey("GZ") ? BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId.GetValue<string>("GZ") : "00000");
            BaseSelecorParID.Add(30, BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId.ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId.GetValue<string>("GX") : "00000");
            BaseSelecorParID.Add(34, "");
            BaseSelecorParID.Add(38, "");
        }

        /// <summary>
        /// Returns "" for an unmapped type, which ShowBaseSelecorForm reads as "no page to show".
        /// </summary>
        private string GetBaseSelecorPatch(int baseType)
        {
            string patchstr = "";
            if (BaseSelecorPatch.TryGetValue(baseType, out patchstr)) return patchstr;
            return "";
        }

        /// <summary>
        /// Returns "" for an unmapped type, the same value as a type mapped to no parent.
        /// </summary>
        private string GetBaseSelecorParID(int baseType)
        {
            string parIdstr = "";
            if (BaseSelecorParID.TryGetValue(baseType, out parIdstr)) return parIdstr;
            return "";
        }

        /// <summary>
        /// Fetches the configuration asynchronously and does all further work inside the callback.
        /// </summary>
        public void ShowCustomBaseSelecor(IHashObject FormParams, WebServiceSucceedEventHandler<string> SelectResult)
        {
            Service.GetCustomSelect(VchType, DataType, (result) =>
            {
                // A missing basictype is read as -1.
                int basicType = result.GetValue<int>("basictype", -1);
                // Codes at or past BasicEnd open the page named by methodname in the configuration
                // instead of a fixed gaml page.
                if (basicType >= (int)Basic.BasicEnd)
                {
                    // This replaces any SelectOption the caller supplied with an empty list.
                    FormParams["SelectOption"] = new List<BaseSelectOption>();
                    ClientCommonLibrary.Common.AppUtils.ShowPage(result.GetValue<string>("methodname"), FormParams, (form) =>
                    {
                        GetSelecorResult(basicType, form, result, SelectResult);
                    });
                }
                else
                {
                    if (basicType != (int)Basic.UserDefined)
                    {
                        // On Enter with a filter string, the method returns here without showing a
                        // form or calling SelectResult.
                        if (FormParams.GetValue<bool>("isEnter") && !string.IsNullOrEmpty(FormParams.GetValue<string>("filterStr")))
                            return;
                        // Clearing drops every caller parameter except for the user-defined type,
                        // so the form gets only what is added below.
                        FormParams.Clear();
                    }
                    ShowBaseSelecorForm(basicType, FormParams, result, SelectResult);
                }
            });
        }

        public void ShowBaseSelecor(IHashObject param, WebServiceSucceedEventHandler<string> SelectResult)
        {
            // Unlike ShowCustomBaseSelecor, this lookup is synchronous and returns the
            // configuration directly.
            IHashObject result = Service.GetFreeDomSelect(VchType, DataArea, FieldName);
            int basicType = result.GetValue<int>("basictype", -1);
            if (basicType >= (int)Basic.BasicEnd)
            {
                // A caller-supplied SelectOption is kept.
                if (!param.ContainsKey("SelectOption")) param["SelectOption"] = new List<BaseSelectOption>();
                ClientCommonLibrary.Common.AppUtils.ShowPage(result.GetValue<string>("methodname"), param, (form) =>
                {
                    GetSelecorResult(basicType, form, result, SelectResult);
                });
            }
            else
            {
                if (basicType == (int)Basic.UserDefined)
                {
                    // The lowercased field name is checked with In, so "C3TypeID" is handled the
                    // same as "c3typeid".
                    if (new string[] { "c3typeid" }.In(FieldName.ToLower()))
                    {
                        basicType = (int)Basic.C3Type;
                        // The remapped type, table and return field are written into result as
                        // well, because the same object is sent back to the service after
                        // selection.
                        result["basictype"] = (int)Basic.C3Type;
                        result["basictable"] = "Custom3";
                        result["returntypefield"] = "fullname";
                    }
                    else if (new string[] { "c4typeid" }.In(FieldName.ToLower()))
                    {
                        basicType = (int)Basic.C4Type;
                        result["basictype"] = (int)Basic.C4Type;
                        result["basictable"] = "Custom4";
                        result["returntypefield"] = "fullname";
                    }
                    // User-defined fields get IsCanCopy by default, so the general default on the
                    // next line does not apply to them.
                    if (!param.ContainsKey("SelectOption")) param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsCanCopy };
                }
                if (!param.ContainsKey("SelectOption")) param["SelectOption"] = new List<BaseSelectOption>();
                // Only for type P, ptypeid is set to an empty string before the form opens.
                if (basicType == (int)Basic.P) param["ptypeid"] = "";
                ShowBaseSelecorForm(basicType, param, result, SelectResult);
            }
        }

        /// <summary>
        /// Opens the fixed gaml page for the type, or reports an empty result at once when the type
        /// has no page.
        /// </summary>
        private void ShowBaseSelecorForm(int basicType, IHashObject FormParams, IHashObject result, WebServiceSucceedEventHandler<string> SelectResult)
        {
            string patchstr = GetBaseSelecorPatch(basicType);
            string parIdstr = GetBaseSelecorParID(basicType);
            if (!string.IsNullOrEmpty(patchstr))
            {
                var param = FormParams;
                // IsBalance is added at most once: a new list holds only it, and an existing list
                // gets it only if it is missing. An existing list is changed in place.
                if (!param.ContainsKey("SelectOption")) param["SelectOption"] = new List<BaseSelectOption>() { BaseSelectOption.IsBalance };
                else if (!param.GetValue<List<BaseSelectOption>>("SelectOption").Contains(BaseSelectOption.IsBalance)) param.GetValue<List<BaseSelectOption>>("SelectOption").Add(BaseSelectOption.IsBalance);
                // modeType tells the page whether it opens as BC or BS.
                switch (basicType)
                {
                    case (int)Basic.UserDefined:
                        param["IsSelect"] = true;
                        break;
                    case (int)Basic.BC:
                        param["modeType"] = "BC";
                        break;
                    case (int)Basic.BS:
                        param["modeType"] = "BS";
                        break;
                }
                // ParID is set only for types whose remembered parent is non-empty.
                if (!string.IsNullOrEmpty(parIdstr)) param["ParID"] = parIdstr;
                var form = PageManager.ShowModal(patchstr, param);
                // The confirm handler is attached to the form that ShowModal returns.
                GetSelecorResult(basicType, form, result, SelectResult);
            }
            else SelectResult("");
        }


        /// <summary>
        /// Subscribes to the form's Ok event and turns the confirmed selection into the string
        /// given to SelectResult. Nothing is reported unless Ok fires.
        /// </summary>
        private void GetSelecorResult(int basicType, Form form, IHashObject result, WebServiceSucceedEventHandler<string> SelectResult)
        {
            form.Ok += (sendero, eo) =>
            {
                // A form without a retRecords field reports an empty string.
                HiddenField field1 = (HiddenField)form.FindControl("retRecords");
                if (field1 != null)
                {
                    // For type -1 the hidden value is a hash object, and its userdefined entry
                    // (default "") is returned directly with no service call.
                    if (basicType == -1)
                        SelectResult(((IHashObject)field1.Value).GetValue<string>("userdefined", ""));
                    else
                    {
                        // For other types the value is a list of BaseInfo, and only the first
                        // record's TypeId is used, so at least one record is expected.
                        string typeid = ((List<BaseInfo>)field1.Value)[0].TypeId;
                        result["typeid"] = typeid;
                        // The configuration, now holding typeid, goes back to the service, and its
                        // string reply becomes the result.
                        SelectResult(Service.GetSelecorResult(result));
                    }
                }
                else SelectResult("");
            };
        }
    }
}
