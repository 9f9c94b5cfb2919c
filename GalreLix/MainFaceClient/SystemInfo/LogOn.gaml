<?xml version="1.0" encoding="utf-8"?>
<!-- 用户登录 (MainFaceClient.SystemInfo.LogOnForm / LogOnAction) -->
<Form>
  <VBlock Name="gridBlock">
    <Image Name="backImage" />
    <GridBlock Name="logonBlock">
      <TextEdit Name="edtUser" />
      <PasswordEdit Name="edtPassword" />
      <DropDownEdit Name="edtAccount" />
      <CMDateEdit Name="edtLoginDate" />
      <CMQRCodeImageButton Name="btnQRcode" />
      <Label Name="lblQRCode" />
      <HSpacer Name="bHSpacer" />
      <CMImageButton Name="btnLoginImage" />
      <Button Name="btnLogin" />
      <Button Name="btnClose" />
    </GridBlock>
    <GridBlock Name="QrCodeBlock">
      <Image Name="imgQrCode" />
    </GridBlock>
  </VBlock>
</Form>
