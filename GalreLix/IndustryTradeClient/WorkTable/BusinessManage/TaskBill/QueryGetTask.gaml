<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.TaskBill.QueryGetTaskForm / QueryGetTaskAction; opened by GetTaskBillAction; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblCondition" />
  <VPanel Name="isOver1" />
  <Label Name="isOver" />
  <DateEdit Name="InputDate" />
  <TextEdit Name="number" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="overDate" />
  <CheckBox Name="isEarly" />
  <DropDownEdit Name="presetTimeType" />
  <TextEdit Name="subject" />
  <MemoEdit Name="summary" />
  <Button Name="InIn" />
  <Button Name="DeIn" />
  <CMXWGrid Name="grid1" />
  <Button Name="InPar" />
  <Button Name="DePar" />
  <CMXWGrid Name="grid2" />
  <Button Name="SelectAll" />
  <Button Name="CancelAll" />
  <Button Name="DownAff" />
  <Label Name="__label1" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Button Name="OkPostil" />
  <Button Name="OverPostil" />
  <Button Name="btnTimeType" />
  <Button Name="btnClose" />
</Form>
