<?xml version="1.0" encoding="utf-8"?>
<!-- 仓库销售分布表 (IndustryTradeClient.SaleManage.Report.GroupForm / GroupAction; opened by GetSaleLayMenu) -->
<Form>
  <ListBox Name="lstGroup" />
  <Button Name="btnAdd" />
  <Button Name="btnDelete" />
  <CheckBoxList Name="ckbChoosed" />
  <Button Name="btnConfrim" />
</Form>
