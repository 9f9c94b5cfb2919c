<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.TaskBill.AddInceptForm / AddInceptAction; opened by its own page; the service gives queryParams, dataSource) -->
<Form>
  <HiddenField Name="queryParams" Value="${queryParams}" />
  <Label Name="lblCondition" />
  <VPanel Name="isOver1" />
  <Label Name="isOver" />
  <DateEdit Name="InputDate" />
  <PageControl Name="pageControl" />
  <ButtonEdit Name="number" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="overDate" />
  <CheckBox Name="isEarly" />
  <DropDownEdit Name="presetTimeType" />
  <TextEdit Name="subject" />
  <MemoEdit Name="summary" />
  <CMXWGrid Name="grid1">
    <XWSelectorColumn Name="xWSelectorColumn1" />
  </CMXWGrid>
  <Button Name="InPar" />
  <Button Name="DePar" />
  <CMXWGrid Name="grid2" />
  <Button Name="InAff" />
  <Button Name="DeAff" />
  <Button Name="SelectAll" />
  <Button Name="CancelAll" />
  <Button Name="DownAff" />
  <CMXWGrid Name="grid" PagerDataSource="${dataSource}" />
  <Label Name="label" />
  <Button Name="OkPostil" />
  <Button Name="OkPostil2" />
  <CancelButton Name="btnClose" />
  <Label Name="lblDownloadError" />
</Form>
