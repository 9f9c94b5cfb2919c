<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.TaskBill.AffixNoForm / AffixNoAction; opened by its own page) -->
<Form>
  <ButtonEdit Name="AffixNo" />
  <TextEdit Name="Comment" />
  <Button Name="__button1" />
  <Button Name="__button2" />
</Form>
