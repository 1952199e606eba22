<%@ Control Language="C#" %>
<%@ Register Assembly="Telerik.Cms" Namespace="Telerik.Web.UI" TagPrefix="telerik" %>
<telerik:CheckBoxOrderList ID="tagsList" runat="server" />
