<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.FAManage.Report.AccountNameForm / AccountNameAction; opened by its own page) -->
<Form>
  <TextEdit Name="bookName" />
  <Button Name="btnOk" />
</Form>
