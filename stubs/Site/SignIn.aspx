<%-- Stands in for the larger program's sign-in and segment choice: it checks nothing, stores the
     session values the charges page reads, and opens the charges of the plan id it is given. --%>
<%@ Page Language="C#" EnableSessionState="true" %>
<script runat="server">
    static readonly string[] Keys = { "userid", "LastCompany", "userlastsegment", "SegmentName", "ExchangeSegmentID", "KeyVal1" };

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["id"] == null) return;
        foreach (string key in Keys)
            Session[key] = Request.QueryString[key];
        Response.Redirect("BrokerageCharges.aspx?id=" + Server.UrlEncode(Request.QueryString["id"]), false);
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in (stand-in)</title></head>
<body>
    <form method="get" action="SignIn.aspx">
        <% foreach (string key in Keys) { %>
        <p><label><%= key %> <input name="<%= key %>" /></label></p>
        <% } %>
        <p><label>plan id (id) <input name="id" /></label></p>
        <p><input type="submit" value="Sign in" /></p>
    </form>
</body>
</html>
