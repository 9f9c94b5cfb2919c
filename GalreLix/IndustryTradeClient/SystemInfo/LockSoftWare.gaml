<?xml version="1.0" encoding="utf-8"?>
<!-- 锁定软件 (IndustryTradeClient.SystemInfo.LockSoftWareForm / LockSoftWareAction) -->
<Form>
  <GridBlock Name="gridBlock">
    <Image Name="backImage" />
    <VPanel Name="vpanel1">
      <Image Name="productImage" />
      <Image Name="cutImage" />
      <Image Name="loginImage" />
      <Label Name="lbPassword" />
      <PasswordEdit Name="edtPassword" />
      <Image Name="__image1" />
    </VPanel>
    <Image Name="gsLogoImage" />
  </GridBlock>
</Form>
