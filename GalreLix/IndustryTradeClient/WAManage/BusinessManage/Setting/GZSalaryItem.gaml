<?xml version="1.0" encoding="utf-8"?>
<!-- 工资项目 (IndustryTradeClient.WAManage.BusinessManage.Setting.GZSalaryItemForm / GZSalaryItemAction; opened by GZSalaryItemMenu; the service gives dataSource) -->
<Form>
  <PageControl Name="pageControl" />
  <TabPage Name="p1" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="__button1" />
  <Button Name="__button2" />
  <TabPage Name="p2" />
  <CheckBox Name="cbDetain" />
  <DropDownEdit Name="dpeDetain" />
  <Button Name="btnHelp" />
  <Button Name="btnAdd" />
  <Button Name="btnUpdate" />
  <Button Name="btnDelete" />
  <Button Name="btnSave" />
  <Button Name="btnClose" />
</Form>
