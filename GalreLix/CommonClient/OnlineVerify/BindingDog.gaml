<?xml version="1.0" encoding="utf-8"?>
<!-- 绑定加密狗 (CommonClient.OnlineVerify.BindingDogForm / BindingDogAction) -->
<Form>
  <VPanel Name="pnlDogInfo" />
  <TextEdit Name="edtDogNo" />
  <TextEdit Name="edtVerificaCode" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
