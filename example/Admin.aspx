<%@ Page Language="C#" %>
<%@ Import Namespace="Telerik.Testimonials" %>
<script runat="server">
    // The host's admin area: the module, its toolbox items and its control panel.
    private TestimonialsModule module = new TestimonialsModule();

    protected void Page_Init(object sender, EventArgs e)
    {
        toolbox.DataSource = module.Controls;
        toolbox.DataBind();
        controlPanel.Controls.Add(module.CreateControlPanel(this));
    }
</script>
<html>
<head><title>Admin</title></head>
<body>
<form runat="server">
    <h1><%= HttpUtility.HtmlEncode(module.Title) %></h1>
    <p><%= HttpUtility.HtmlEncode(module.Description) %></p>
    <asp:Repeater ID="toolbox" runat="server">
        <ItemTemplate><p class="toolboxItem"><b><%# HttpUtility.HtmlEncode(Eval("DisplayName")) %></b>: <%# HttpUtility.HtmlEncode(Eval("Description")) %></p></ItemTemplate>
    </asp:Repeater>
    <asp:PlaceHolder ID="controlPanel" runat="server" />
</form>
</body>
</html>
