/*
 * Adds user-defined and freedom columns to a bill selection grid. Callers can start from
 * InitSelectBillCustomColumnsParams, whose keys the two Add methods read. Each Add method first
 * offers the grid to HookObject and stops if the hook returns true. When FromVchtype is 0 it adds
 * all 16 slots with numbered captions. Otherwise it asks the shared service proxy for the slots
 * configured for that type and adds only those, with their stored captions. Slots up to 13 become
 * text columns and slots 14 to 16 become "price8" number columns, all hidden at first and listed
 * in AllDefaultHideColumn.
 */
using CommonServer.Bills.BillByVchTypeSelecor.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;
namespace CommonClient.Bills.BillByVchTypeSelecor {
using System;
using System.Collections;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using System.Windows;
    public static class SelectBillCommon {
        /// <summary>
        /// All five keys start at 0, and a FromVchtype of 0 sends both Add methods down the path
        /// that adds every slot.
        /// </summary>
        public static IHashObject InitSelectBillCustomColumnsParams() {
            IHashObject result;
            result = new HashObject();
            result["FromVchtype"] = (Object)0;
            result["ToVchtype"] = (Object)0;
            result["DataArea"] = (Object)0;
            result["MinIndex"] = (Object)0;
            result["MaxIndex"] = (Object)0;
            return result;
        }
        //设置自定义字段列
        static void SetUserDefindedColumn(TextColumn col) {
            // ReportField copies Caption, so the caption has to be set before this call, as the
            // Add methods do.
            col.ReportField = col.Caption;
            col.ColumnCustomType = CustomType.UserDefined;
            col.HeaderAlign = HorizontalAlignment.Center;
            col.TextAlign = HorizontalAlignment.Left;
            col.ReportVisible = true;
            col.IsReadOnly = true;
            // The column is hidden in the grid but still shown in the designer and in reports.
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
        }
        /// <summary>
        /// The number variant differs by using the "price8" type, centred text and a blank cell for
        /// zero.
        /// </summary>
        static void SetUserDefindedColumn(XWNumberColumn numCol) {
            numCol.TypeName = "price8";
            numCol.ReportField = numCol.Caption;
            numCol.ColumnCustomType = CustomType.UserDefined;
            numCol.HeaderAlign = HorizontalAlignment.Center;
            numCol.TextAlign = HorizontalAlignment.Center;
            numCol.DisplayEmptyForZero = true;
            numCol.ReportVisible = true;
            numCol.IsReadOnly = true;
            numCol.IsVisible = false;
            numCol.DesignVisible = true;
            numCol.SaveInitConfig = true;
            numCol.SaveInitVisible = true;
        }
        //添加自定义字段设置项
        public static void AddUserDefineColumnByVchtype(CMXWGrid grid, IHashObject billParams) {
            // A true result from the hook means the hook built the columns, so nothing more is
            // added.
            if (HookObject.HookSelectBillUserDefinedColumn(grid, billParams.GetValue<int>("ToVchtype"), billParams.GetValue<int>("FromVchtype"))) return;
            if (billParams.GetValue<int>("FromVchtype") == 0) {
                // Slot numbers pick the column kind; for example i = 5 gives a text column
                // "userdefined05" and i = 14 gives a number column "userdefined14".
                for (int i = 1; i <= 16; i++) {
                    if (i <= 13) {
                        TextColumn col = new TextColumn();
                        // D2 pads to two digits so the names run userdefined01 to userdefined16.
                        col.DataField = string.Format("userdefined{0:D2}", i);
                        col.Caption = string.Format("自定义字段{0}", i);
                        SetUserDefindedColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                    else {
                        XWNumberColumn col = new XWNumberColumn();
                        col.DataField = string.Format("userdefined{0:D2}", i);
                        col.Caption = string.Format("自定义字段{0}", i);
                        SetUserDefindedColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                }
            }
            else {
                // Only the slots the service returns are added, each keyed by "usedefinedindex"
                // with its stored caption; an empty list adds no columns.
                IList list = service.GetBillUserDefinedList(billParams.GetValue<int>("FromVchtype"));
                foreach (IHashObject hash in list) {
                    int index = hash.GetValue<int>("usedefinedindex");
                    string caption = hash.GetValue<string>("caption");
                    if (index <= 13) {
                        TextColumn col = new TextColumn();
                        col.DataField = string.Format("userdefined{0:D2}", index);
                        col.Caption = caption;
                        SetUserDefindedColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                    else {
                        XWNumberColumn col = new XWNumberColumn();
                        col.DataField = string.Format("userdefined{0:D2}", index);
                        col.Caption = caption;
                        SetUserDefindedColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                }
            }
        }
        /// <summary>
        /// Static proxy shared by every call of both Add methods.
        /// </summary>
        static SelectBillCommonServiceProxy service = new SelectBillCommonServiceProxy();
        //设置自由项列
        static void SetFreedomColumn(CMXWExpressionTextColumn col) {
            // Same caption-to-ReportField rule as the user-defined columns.
            col.ReportField = col.Caption;
            col.ColumnCustomType = CustomType.Freedom;
            // Unlike the user-defined text columns, freedom text columns sum in the summary row,
            // at a scale of 11.
            col.SummaryKind = ColumnSummaryKind.Sum;
            col.SummaryDecimalScale = 11;
            col.HeaderAlign = HorizontalAlignment.Center;
            col.TextAlign = HorizontalAlignment.Left;
            col.ReportVisible = true;
            col.IsReadOnly = true;
            col.IsVisible = false;
            col.DesignVisible = true;
            col.SaveInitConfig = true;
            col.SaveInitVisible = true;
        }

        static void SetFreedomColumn(XWNumberColumn numCol) {
            numCol.TypeName = "price8";
            numCol.ReportField = numCol.Caption;
            numCol.ColumnCustomType = CustomType.Freedom;
            numCol.HeaderAlign = HorizontalAlignment.Center;
            numCol.TextAlign = HorizontalAlignment.Center;
            numCol.DisplayEmptyForZero = true;
            // The only setting that sets the freedom number column apart from its user-defined
            // counterpart.
            numCol.IsDistrinbutingContainThisColoum = false;
            numCol.ReportVisible = true;
            numCol.IsReadOnly = true;
            numCol.IsVisible = false;
            numCol.DesignVisible = true;
            numCol.SaveInitConfig = true;
            numCol.SaveInitVisible = true;
        }
        //添加自由项字段设置项
        public static void AddFreedomColumnByVchtype(CMXWGrid grid, IHashObject billParams) {
            // The hook also receives DataArea, which the user-defined hook does not.
            if (HookObject.HookSelectBillFreedomColumn(grid, billParams.GetValue<int>("ToVchtype"), billParams.GetValue<int>("FromVchtype"), billParams.GetValue<int>("DataArea"))) return;
            if (billParams.GetValue<int>("FromVchtype") == 0) {
                for (int i = 1; i <= 16; i++) {
                    if (i <= 13) {
                        CMXWExpressionTextColumn col = new CMXWExpressionTextColumn();
                        // Names run freedom01 to freedom16, with the same two-digit padding.
                        col.DataField = string.Format("freedom{0:D2}", i);
                        col.Caption = string.Format("自由项{0}", i);
                        SetFreedomColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                    else {
                        XWNumberColumn col = new XWNumberColumn();
                        col.DataField = string.Format("freedom{0:D2}", i);
                        col.Caption = string.Format("自由项{0}", i);
                        SetFreedomColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                }
            }
            else {
                // The query is narrowed by both FromVchtype and DataArea, and the slot number is
                // read from "freedomindex".
                IList list = service.GetBillFreedomList(billParams.GetValue<int>("FromVchtype"), billParams.GetValue<int>("DataArea"));
                foreach (IHashObject hash in list) {
                    int index = hash.GetValue<int>("freedomindex");
                    string caption = hash.GetValue<string>("caption");
                    if (index <= 13) {
                        CMXWExpressionTextColumn col = new CMXWExpressionTextColumn();
                        col.DataField = string.Format("freedom{0:D2}", index);
                        col.Caption = caption;
                        SetFreedomColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                    else {
                        XWNumberColumn col = new XWNumberColumn();
                        col.DataField = string.Format("freedom{0:D2}", index);
                        col.Caption = caption;
                        SetFreedomColumn(col);
                        grid.AllDefaultHideColumn.Add(col.DataField);
                        grid.Columns.Add(col);
                    }
                }
            }
        }
    }
}
