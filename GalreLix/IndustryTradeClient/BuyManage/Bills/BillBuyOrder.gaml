<?xml version="1.0" encoding="utf-8"?>
<!-- 采购订单 (IndustryTradeClient.BuyManage.Bills.BillBuyOrderForm / BillBuyOrderAction; opened by BillBuyOrderMenu) -->
<Form>
  <CMToolButton Name="btnNew" />
  <CMToolButton Name="btnModify" />
  <CMToolButton Name="btnCancel" />
  <CMToolButton Name="btnDelete" />
  <CMToolButton Name="btnSave" />
  <PopupMenu Name="pmSaveBill">
    <MenuItem Name="meSaveBill" />
    <MenuItem Name="meSaveToDraft" />
  </PopupMenu>
  <CMToolButton Name="btnAuditing" />
  <PopupMenu Name="pmAuditBill">
    <MenuItem Name="meAuditBill" />
    <MenuItem Name="meUnAuditBill" />
    <MenuItem Name="meReAuditBill" />
  </PopupMenu>
  <CMToolButton Name="btnLoadFromOther" />
  <CMToolMenuButton Name="btnBuildBill" />
  <PopupMenu Name="pmnBuildBill">
    <MenuItem Name="pmiToBillInStock" />
    <MenuItem Name="pmiToBillBuy" />
    <MenuItem Name="pmiToBillBuySendCheck" />
  </PopupMenu>
  <CMToolMenuButton Name="btnCopyBill" />
  <PopupMenu Name="pmCopyBill" />
  <CMToolMenuButton Name="btnOperation" />
  <PopupMenu Name="pmOperation">
    <MenuItem Name="meLoadTemplate" />
    <MenuItem Name="meForceClose" />
    <MenuItem Name="meSubscription" />
  </PopupMenu>
  <CMToolMenuButton Name="btnView" />
  <PopupMenu Name="pmView">
    <MenuItem Name="meViewPrevBill" />
    <MenuItem Name="meViewNextBill" />
  </PopupMenu>
  <CMToolMenuButton Name="btnIntfCommon" />
  <PopupMenu Name="pmIntfBillMenu" />
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnClose" />
  <CMTitleLable Name="LbTitle" />
  <Image Name="imgAudit" />
  <Image Name="imgBillMark" />
  <CheckBox Name="ckbShowPopTip" />
  <Label Name="lbPrintCount" />
  <DateEdit Name="edtBillDate" />
  <ButtonEdit Name="edtBillNumber" />
  <CMCheckBox Name="chkQMCheck" />
  <Label Name="lbAuditor" />
  <XWSelectorEdit Name="edtBType" />
  <XWSelectorEdit Name="edtEType" />
  <XWSelectorEdit Name="edtDType" />
  <DateEdit Name="dtpGatheringDate" />
  <HBlock Name="hbImgBtn1" />
  <XWSelectorEdit Name="edtKType" />
  <XWSelectorEdit Name="edtMType" />
  <XWSelectorEdit Name="edtSummary" />
  <VBlock Name="blkUserDefined" />
  <SelectorEdit Name="edtUserDefined01" />
  <SelectorEdit Name="edtUserDefined02" />
  <SelectorEdit Name="edtUserDefined03" />
  <SelectorEdit Name="edtUserDefined04" />
  <SelectorEdit Name="edtUserDefined05" />
  <SelectorEdit Name="edtUserDefined06" />
  <SelectorEdit Name="edtUserDefined07" />
  <SelectorEdit Name="edtUserDefined08" />
  <SelectorEdit Name="edtUserDefined09" />
  <SelectorEdit Name="edtUserDefined10" />
  <DateEdit Name="edtUserDefined11" />
  <DateEdit Name="edtUserDefined12" />
  <DateEdit Name="edtUserDefined13" />
  <NumberEdit Name="edtUserDefined14" />
  <NumberEdit Name="edtUserDefined15" />
  <NumberEdit Name="edtUserDefined16" />
  <CMXWGrid Name="MainGrid" />
</Form>
