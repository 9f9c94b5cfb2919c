<?xml version="1.0" encoding="utf-8"?>
<!-- 应用管理 (IndustryTradeClient.PlugIn.PlugInRegisterForm / PlugInRegisterAction) -->
<Form>
  <TextEdit Name="tePlugInFile" />
  <Button Name="btnRegister" />
  <Label Name="lbPlugInErrMsg" />
  <PageControl Name="pgRegister">
    <TabPage Name="tpRegisteredPlugIn">
      <XWGrid Name="MainGrid" />
    </TabPage>
    <TabPage Name="tpRegisterPlugIn">
      <HPanel Name="hpRegister">
        <TextEdit Name="tePlugInName" />
      </HPanel>
    </TabPage>
  </PageControl>
  <Button Name="btnReRegister" />
  <Button Name="btnDeRegister" />
  <Button Name="btnClose" />
</Form>
