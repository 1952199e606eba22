<%@ Control Language="C#" %>
<ul class="commands">
    <li><asp:LinkButton ID="allButton" runat="server" Text="All testimonials" /> <asp:Label ID="allTestimonialsCount" runat="server" /></li>
    <li><asp:LinkButton ID="forReviewButton" runat="server" Text="For review" /> <asp:Label ID="forReviewCount" runat="server" /></li>
    <li><asp:LinkButton ID="publishedButton" runat="server" Text="Published" /> <asp:Label ID="publishedCount" runat="server" /></li>
</ul>
<asp:Repeater ID="tagsList" runat="server">
    <HeaderTemplate><ul class="tags"></HeaderTemplate>
    <ItemTemplate><li><asp:LinkButton ID="tagLink" runat="server" CommandName="OpenContent" CommandArgument='<%# Eval("TagName") %>' Text='<%# Eval("TagName") %>' /></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
