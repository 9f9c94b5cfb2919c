/*
 * Binds a selector form's controls to typed fields and routes their events to the form's action
 * object. InitializeAction first looks up each control by name and stores it in the internal
 * fields below. It then casts Action to ASelectorAction and subscribes that object's handlers to
 * the form's Loaded event, the tree's double-click, rendering and selection events, and the button
 * clicks, so the behaviour lives in the action while the form only holds references.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
namespace CommonClient.Selector{
public class ASelectorForm : Form{
protected override void InitializeAction(){
atypeParam = GetControl<HiddenField>("atypeParam");
retRecords = GetControl<HiddenField>("retRecords");
trleft = GetControl<TreeView>("trleft");
pnlFilter = GetControl<VPanel>("pnlFilter");
chemployee = GetControl<CheckBox>("chemployee");
chprovider = GetControl<CheckBox>("chprovider");
chclient = GetControl<CheckBox>("chclient");
chdepartment = GetControl<CheckBox>("chdepartment");
chitem = GetControl<CheckBox>("chitem");
chqty = GetControl<CheckBox>("chqty");
chwb = GetControl<CheckBox>("chwb");
getdetail = GetControl<CheckBox>("getdetail");
btnfilter = GetControl<Button>("btnfilter");
btnPre = GetControl<Button>("btnPre");
btnNext = GetControl<Button>("btnNext");
btnCom = GetControl<Button>("btnCom");
btnAddS = GetControl<Button>("btnAddS");
btnAddN = GetControl<Button>("btnAddN");
btnOK = GetControl<Button>("btnOK");
// An explicit cast, so an Action of any other type throws InvalidCastException here, before any
// handler is attached.
var a=(ASelectorAction) Action;
Loaded+=a.DoFormLoaded;
// These subscriptions must follow the lookups above because they dereference trleft and the button
// fields.
trleft.TreeNodeDoubleClick+=a.OnTreeDblClick;
trleft.TreeNodeRendering+=a.OnTreeNodeRendering;
trleft.SelectionChanged+=a.DoTreeSelectChanged;
btnfilter.Click+=a.BtnFilterClick;
btnPre.Click+=a.DoPreClick;
btnNext.Click+=a.DoNextClick;
btnCom.Click+=a.DoComClick;
btnAddS.Click+=a.DoAddSClick;
btnAddN.Click+=a.DoAddSClick;
btnOK.Click+=a.BtnOKClick;
}
#pragma warning disable 0169, 0649
/// <summary>
/// Assigned only in InitializeAction, so these hold nothing until it has run; being internal, other
/// code in the assembly can reach the controls through the form.
/// </summary>
internal global::Galbenia.Windows.Controls.HiddenField atypeParam;
internal global::Galbenia.Windows.Controls.HiddenField retRecords;
internal global::Galbenia.Windows.Controls.TreeView trleft;
internal global::Galbenia.Windows.Controls.VPanel pnlFilter;
internal global::Galbenia.Windows.Controls.CheckBox chemployee;
internal global::Galbenia.Windows.Controls.CheckBox chprovider;
internal global::Galbenia.Windows.Controls.CheckBox chclient;
internal global::Galbenia.Windows.Controls.CheckBox chdepartment;
internal global::Galbenia.Windows.Controls.CheckBox chitem;
internal global::Galbenia.Windows.Controls.CheckBox chqty;
internal global::Galbenia.Windows.Controls.CheckBox chwb;
internal global::Galbenia.Windows.Controls.CheckBox getdetail;
internal global::Galbenia.Windows.Controls.Button btnfilter;
internal global::Galbenia.Windows.Controls.Button btnPre;
internal global::Galbenia.Windows.Controls.Button btnNext;
internal global::Galbenia.Windows.Controls.Button btnCom;
internal global::Galbenia.Windows.Controls.Button btnAddS;
internal global::Galbenia.Windows.Controls.Button btnAddN;
internal global::Galbenia.Windows.Controls.Button btnOK;
#pragma warning restore 0169, 0649
}}
