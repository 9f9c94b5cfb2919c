<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.ApplyForm / ApplyAction; opened by its own page) -->
<Form>
  <CMTitleLable Name="lblTitle" />
</Form>
