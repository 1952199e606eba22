<%@ Page Language="C#" %>
<%@ Register Assembly="Telerik.Testimonials" Namespace="Telerik.Testimonials.WebControls" TagPrefix="t" %>
<html>
<head><title>Submit a testimonial</title></head>
<body>
<form runat="server">
    <h1>Submit a testimonial</h1>
    <t:SubmitTestimonial ID="submitTestimonial" runat="server" />
</form>
</body>
</html>
