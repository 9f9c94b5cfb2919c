<?xml version="1.0" encoding="utf-8"?>
<!-- CommonClient.PlugIn.PlugInPubRegForm / PlugInPubRegAction -->
<Form>
  <TextEdit Name="teDogNo" />
  <TextEdit Name="teMobile" />
  <MemoEdit Name="meKeyNo" />
  <Button Name="btnOk" />
  <Button Name="btnClose" />
</Form>
