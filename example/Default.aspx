<%@ Page Language="C#" %>
<%@ Import Namespace="Telerik.Testimonials.WebControls" %>
<%@ Register Assembly="Telerik.Testimonials" Namespace="Telerik.Testimonials.WebControls" TagPrefix="t" %>
<script runat="server">
    // ?mode=Summary, Content or ContentAndSummary picks the view mode.
    protected void Page_Init(object sender, EventArgs e)
    {
        if (Request.QueryString["mode"] != null)
            testimonials.ViewMode = (TestimonialsView.TestimonialViewMode)Enum.Parse(typeof(TestimonialsView.TestimonialViewMode), Request.QueryString["mode"]);
    }
</script>
<html>
<head><title>Testimonials</title></head>
<body>
<form runat="server">
    <h1>Testimonials</h1>
    <t:TestimonialsView ID="testimonials" runat="server" />
    <p><a href="Submit.aspx">Submit a testimonial</a></p>
</form>
</body>
</html>
