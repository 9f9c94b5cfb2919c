<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.Dog.PublicRegisterForm / PublicRegisterAction -->
<Form>
  <MemoEdit Name="regText" />
  <VPanel Name="otherMsg" />
  <TextEdit Name="cName" />
  <TextEdit Name="dogNo" />
  <DropDownEdit Name="ddeArea" />
  <TextEdit Name="edtCardNo" />
  <HPanel Name="regNo" />
  <TextEdit Name="regNo1" />
  <TextEdit Name="regNo2" />
  <TextEdit Name="regNo3" />
  <TextEdit Name="regNo4" />
  <TextEdit Name="regNo5" />
  <TextEdit Name="regNo6" />
  <TextEdit Name="regNo7" />
  <HSpacer Name="hSpacer" />
  <Button Name="exportRegInfo" />
  <Button Name="bReg" />
  <Button Name="exitButton" />
</Form>
