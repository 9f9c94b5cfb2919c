<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.GeneralManage.BusinessManage.CheckUseForm / CheckUseAction; opened by its own page) -->
<Form>
  <TextEdit Name="bankname" />
  <TextEdit Name="checknum" />
  <TextEdit Name="checktypename" />
  <TextEdit Name="useman" />
  <DateEdit Name="usetime" />
  <NumberEdit Name="uselimit" />
  <NumberEdit Name="usemoney" />
  <TextEdit Name="gathereid" />
  <DateEdit Name="blankouttime" />
  <TextEdit Name="hxr" />
  <TextEdit Name="used" />
  <Button Name="btnUse" />
  <Button Name="btnHX" />
  <Button Name="btnAbort" />
  <Button Name="btnCancel" />
</Form>
