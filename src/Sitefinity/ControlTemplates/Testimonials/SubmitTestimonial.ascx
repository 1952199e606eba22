<%@ Control Language="C#" %>
<asp:Panel ID="form" runat="server" CssClass="submitTestimonial">
    <p>Name <asp:TextBox ID="Name" runat="server" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="Name" ErrorMessage="Please enter your name." /></p>
    <p>Title <asp:TextBox ID="Title" runat="server" /></p>
    <p>Company <asp:TextBox ID="Company" runat="server" /></p>
    <p>Company site <asp:TextBox ID="CompanySite" runat="server" /></p>
    <p>Summary <asp:TextBox ID="Summary" runat="server" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="Summary" ErrorMessage="Please enter a summary." /></p>
    <p>Testimonial <asp:TextBox ID="content" runat="server" TextMode="MultiLine" />
        <asp:RequiredFieldValidator runat="server" ControlToValidate="content" ErrorMessage="Please enter your testimonial." /></p>
    <p>Picture <asp:FileUpload ID="picture" runat="server" /></p>
    <asp:Button ID="submitButton" runat="server" Text="Submit" />
</asp:Panel>
<asp:Literal ID="thankYouMessage" runat="server" Mode="Encode" Visible="false" />
