<?xml version="1.0" encoding="utf-8"?>
<!-- 凭证 (IndustryTradeClient.FAManage.BusinessManage.VoucherForm / VoucherAction) -->
<Form>
  <CMToolPrintButton Name="btnPrint" />
  <CMReportAction Name="printAction" />
  <CMToolButton Name="btnAdd" />
  <CMPopupMenu Name="pmNew">
    <MenuItem Name="miAdd" />
    <MenuItem Name="miOfenVoucher" />
    <MenuItem Name="miImpVoucher" />
  </CMPopupMenu>
  <CMToolButton Name="btnSave" />
  <CMPopupMenu Name="pmSave">
    <MenuItem Name="miSave" />
    <MenuItem Name="miSaveOfen" />
  </CMPopupMenu>
  <CMToolButton Name="btnDelete" />
  <CMToolMenuButton Name="btnEntry" />
  <CMPopupMenu Name="pmEntry">
    <MenuItem Name="miInsertRow" />
    <MenuItem Name="miDeleteRow" />
    <MenuItem Name="miDLSwitch" />
  </CMPopupMenu>
  <CMToolButton Name="btnAutoBalance" />
  <CMPopupMenu Name="pmBalance">
    <MenuItem Name="miAutoBalance" />
    <MenuItem Name="miForeignEqual" />
  </CMPopupMenu>
  <CMToolButton Name="btnCopy" />
  <CMToolButton Name="btnCheck" />
  <CMPopupMenu Name="pmCheck">
    <MenuItem Name="miCheck" />
    <MenuItem Name="miUnCheck" />
  </CMPopupMenu>
  <CMToolButton Name="btnCashSign" />
  <CMToolMenuButton Name="btnOperation" />
  <CMPopupMenu Name="pmOperation">
    <MenuItem Name="miRed" />
    <MenuItem Name="miCancellation" />
    <MenuItem Name="miCheckError" />
    <MenuItem Name="miCashFlow" />
    <MenuItem Name="miAssDetail" />
    <MenuItem Name="miCleanup" />
    <MenuItem Name="miExpVoucher" />
  </CMPopupMenu>
  <CMToolMenuButton Name="btnView" />
  <CMPopupMenu Name="pmView">
    <MenuItem Name="miViewBalace" />
    <MenuItem Name="miATypeDetail" />
    <MenuItem Name="miQuery" />
    <MenuItem Name="miLoadVoucher" />
    <MenuItem Name="miViewOtherVoucher" />
    <MenuItem Name="miSourceBill" />
    <MenuItem Name="miDepartmentDetail" />
    <MenuItem Name="miItemDetail" />
    <MenuItem Name="miPeriod" />
  </CMPopupMenu>
  <CMToolButton Name="btnAttach" />
  <CMToolButton Name="btnPrior" />
  <CMPopupMenu Name="pmPrior">
    <MenuItem Name="miPrior" />
    <MenuItem Name="miFirst" />
  </CMPopupMenu>
  <CMToolButton Name="btnNext" />
  <CMPopupMenu Name="pmNext">
    <MenuItem Name="miNext" />
    <MenuItem Name="miLast" />
  </CMPopupMenu>
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <HPanel Name="pnlGrid" />
</Form>
