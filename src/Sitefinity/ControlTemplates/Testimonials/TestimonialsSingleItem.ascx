<%@ Control Language="C#" %>
<div class="testimonial">
    <asp:Image ID="testimonialPicture" runat="server" AlternateText="" />
    <asp:Panel ID="pnlSummary" runat="server" CssClass="summary"><asp:Literal ID="summary" runat="server" Mode="Encode" /></asp:Panel>
    <asp:Panel ID="pnlContent" runat="server" CssClass="content"><asp:Literal ID="content" runat="server" Mode="Encode" /></asp:Panel>
    <p class="author">
        <asp:Literal ID="Name" runat="server" Mode="Encode" />, <asp:Literal ID="Title" runat="server" Mode="Encode" />,
        <asp:PlaceHolder ID="companyNoLink" runat="server" Visible="false"><span class="company"><asp:Literal ID="companyNoLinkName" runat="server" Mode="Encode" /></span></asp:PlaceHolder>
        <asp:PlaceHolder ID="companyLink" runat="server" Visible="false"><a id="companySiteLink" runat="server" class="company"><asp:Literal ID="companyLinkName" runat="server" Mode="Encode" /></a></asp:PlaceHolder>
    </p>
    <asp:HyperLink ID="hlMoreTestimonials" runat="server" Text="More testimonials" />
    <asp:HyperLink ID="hlSubmitTestimonial" runat="server" Text="Submit a testimonial" />
</div>
