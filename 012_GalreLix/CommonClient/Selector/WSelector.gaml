<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WSelectorForm / WSelectorAction; opened by SelectorIntf, WTypeSelector, FreeDomBaseSelecor) -->
<Form />
