<?xml version="1.0" encoding="utf-8"?>
<!-- 往来单位期初录入 (IndustryTradeClient.CAManage.IniData.iniArApEditForm / iniArApEditAction; opened by its own page) -->
<Form>
  <NumberEdit Name="edtTotal" />
  <NumberEdit Name="edtPreTotal" />
  <NumberEdit Name="edtWeiWaiTotal" />
  <NumberEdit Name="edtWeiWaiPreTotal" />
  <Button Name="btnOK" />
  <CloseButton Name="btnCancel" />
</Form>
