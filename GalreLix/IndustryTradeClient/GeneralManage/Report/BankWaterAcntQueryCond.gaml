<?xml version="1.0" encoding="utf-8"?>
<!-- 银行流水账 (IndustryTradeClient.GeneralManage.Report.BankWaterAcntQueryCondForm / BankWaterAcntQueryCondAction; opened by BankWaterAccountMenu) -->
<Form>
  <HiddenField Name="queryParams" />
  <XWSelectorEdit Name="aTypeId" />
  <DateEdit Name="beginDate" />
  <DateEdit Name="endDate" />
  <VSpacer Name="sp1" />
  <VPanel Name="panel1" />
  <RadioButtonList Name="radio1" />
  <VSpacer Name="sp2" />
  <VPanel Name="panel2" />
  <RadioButtonList Name="radio2" />
  <VPanel Name="radio2_List" />
  <DropDownEdit Name="beginPeriod" />
  <DropDownEdit Name="endPeriod" />
  <VPanel Name="radio2_Date" />
  <DateEdit Name="toDate" />
  <SpinEdit Name="days" />
  <VSpacer Name="sp3" />
  <VPanel Name="panel3" />
  <XWSelectorEdit Name="jTypeId" />
  <TextEdit Name="beginNo" />
  <TextEdit Name="endNo" />
  <VSpacer Name="sp4" />
  <VPanel Name="panel4" />
  <NumberEdit Name="minSum" />
  <NumberEdit Name="maxSum" />
  <RadioButtonList Name="radio3" />
  <Button Name="preOption" />
  <Button Name="confirm" />
  <CancelButton Name="cancel" />
</Form>
