<?xml version="1.0" encoding="utf-8"?>
<!-- (CommonClient.Selector.WPSelectorForm / WPSelectorAction; opened by SelectorIntf, WPTypeSelector, FreeDomBaseSelecor) -->
<Form />
