<?xml version="1.0" encoding="utf-8"?>
<!-- 发送消息 (CommonClient.OAMessage.SendMessageForm / SendMessageAction) -->
<Form>
  <HiddenField Name="CurrentUserName" />
  <DropDownEdit Name="selectGroup" />
  <Button Name="__button1" />
  <VPanel Name="historyPanel" />
  <MemoEdit Name="inputEdit" />
  <ListBox Name="memberList" />
  <Image Name="__image1" />
  <Image Name="__image2" />
  <Image Name="__image3" />
  <Image Name="__image4" />
  <ListBox Name="mReceiver" />
  <Button Name="__button2" />
  <Button Name="__button3" />
</Form>
