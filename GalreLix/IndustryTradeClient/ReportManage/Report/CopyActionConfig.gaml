<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.ReportManage.Report.CopyActionConfigForm / CopyActionConfigAction; opened by its own page) -->
<Form>
  <HiddenField Name="retItem" />
  <ListBox Name="vchlist" />
  <Button Name="btnOk" />
  <Button Name="btnCancel" />
</Form>
