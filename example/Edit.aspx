<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Telerik.Cms.Engine" %>
<%@ Import Namespace="Telerik.Testimonials" %>
<%@ Register Assembly="Telerik.Testimonials" Namespace="Telerik.Testimonials.WebControls.Tags" TagPrefix="t" %>
<script runat="server">
    // The host's editor for one item: publish it and tag it.
    private TestimonialsManager manager = new TestimonialsManager();
    private IContent item;

    protected void Page_Init(object sender, EventArgs e)
    {
        item = manager.GetContent(new Guid(Request.QueryString["id"]));
        tagEditor.ContentId = item.ID;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            visible.Checked = Equals(item.GetMetaData("Visible"), true);
    }

    protected void Save_Click(object sender, EventArgs e)
    {
        item.SetMetaData("Visible", visible.Checked);
        manager.SaveContent(item);
        tagEditor.SaveTags(item.ID);
        if (newTag.Text.Trim().Length > 0)
        {
            List<string> names = new List<string>();
            foreach (ITag tag in manager.GetTags(item.ID))
                names.Add(tag.TagName);
            names.Add(newTag.Text.Trim());
            manager.SaveTags(item.ID, names);
        }
        Response.Redirect("~/Admin.aspx");
    }
</script>
<html>
<head><title>Edit</title></head>
<body>
<form runat="server">
    <h1><%= HttpUtility.HtmlEncode(item.GetMetaData("Title")) %></h1>
    <asp:CheckBox ID="visible" runat="server" Text="Visible" />
    <t:TestimonialsTagEditor ID="tagEditor" runat="server" />
    <p>New tag <asp:TextBox ID="newTag" runat="server" /></p>
    <asp:Button ID="save" runat="server" Text="Save" OnClick="Save_Click" />
</form>
</body>
</html>
