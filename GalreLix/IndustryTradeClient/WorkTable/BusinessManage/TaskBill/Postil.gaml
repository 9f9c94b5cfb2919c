<?xml version="1.0" encoding="utf-8"?>
<!-- 任务单审核批示 (IndustryTradeClient.WorkTable.BusinessManage.TaskBill.PostilForm / PostilAction; opened by its own page) -->
<Form>
  <CheckBox Name="check1" />
  <CheckBox Name="check2" />
  <TextEdit Name="Comment" />
  <Button Name="__button1" />
</Form>
