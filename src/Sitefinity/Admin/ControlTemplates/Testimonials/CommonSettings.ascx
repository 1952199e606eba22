<%@ Control Language="C#" %>
<h2>Settings</h2>
<asp:CheckBox ID="moderateNewTestimonials" runat="server" Text="Moderate new testimonials" />
<asp:Button ID="saveBtn" runat="server" Text="Save" />
