<%@ Page Language="C#" %>
<%@ Register Assembly="Telerik.Testimonials" Namespace="Telerik.Testimonials.WebControls" TagPrefix="t" %>
<html>
<head><title>A testimonial</title></head>
<body>
<form runat="server">
    <t:TestimonialsView ID="randomTestimonial" runat="server" BehaviorMode="Single" UseRandomTestimonial="true"
        MoreTestimonialsPage="~/Default.aspx" SubmitTestimonialPage="~/Submit.aspx" />
</form>
</body>
</html>
