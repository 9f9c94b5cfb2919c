<?xml version="1.0" encoding="utf-8"?>
<!-- 消息详情 (CommonClient.OAMessage.MessageDetailsForm / MessageDetailsAction) -->
<Form>
  <Label Name="content" />
  <Button Name="loadBill" />
</Form>
