<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.SysMaintainManage.BusinessManage.IniHintResultForm / IniHintResultAction; opened by its own page) -->
<Form>
  <CMXWGrid Name="gridHintResult" />
  <Button Name="btnOk" />
  <CloseButton Name="btnCancel" />
</Form>
