<?xml version="1.0" encoding="utf-8"?>
<!-- 库存分布表 (IndustryTradeClient.StockManage.Report.StockDistributingMyQueryForm / StockDistributingMyQueryAction; opened by StockDistributingMenu, CurrStockDistributingMenu) -->
<Form>
  <ListBox Name="lstGroup" />
  <Button Name="btnAdd" />
  <Button Name="btnDelete" />
  <CheckBox Name="ckSelectAll" />
  <CheckBoxList Name="ckbChoosed" />
  <XWSelectorEdit Name="edtPType" />
  <DateEdit Name="szEndDate" />
  <Button Name="btnConfrim" />
</Form>
