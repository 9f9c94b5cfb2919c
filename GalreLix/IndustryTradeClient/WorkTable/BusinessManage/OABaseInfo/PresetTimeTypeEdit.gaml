<?xml version="1.0" encoding="utf-8"?>
<!-- (IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo.PresetTimeTypeEditForm / PresetTimeTypeEditAction; opened by its own page) -->
<Form>
  <TextEdit Name="edtFullName" />
  <NumberEdit Name="minute" />
  <Button Name="btnOK" />
  <CancelButton Name="btnCancel" />
</Form>
