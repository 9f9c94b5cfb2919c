<?xml version="1.0" encoding="utf-8"?>
<!-- 存货条码打印 (IndustryTradeClient.BasicInfo.BusinessManage.BarcodePrintForm / BarcodePrintAction; opened by BarcodePrintMenu) -->
<Form>
  <CMToolButton Name="SelectPtype" />
  <CMToolButton Name="PrintSet" />
  <CMToolButton Name="BarcodePrint" />
  <BarcodePrint Name="barCodePrint" />
  <CMToolButton Name="btnHelp" />
  <CMToolButton Name="btnClose" />
  <DropDownEdit Name="dpFilter" />
  <CMXWGrid Name="grid">
    <MultiSelectColumn Name="multiSelectColumn1" />
    <XWBaseInfoColumn DataField="ptypeid" />
  </CMXWGrid>
</Form>
