<%-- Stands in for the larger program's BrokerageMain.aspx, where the charges page's ADD path ends:
     it only shows the plan id it was sent. --%>
<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><title>Brokerage plan (stand-in)</title></head>
<body>
    <p>Brokerage plan <span id="planid"><%= Server.HtmlEncode(Request.QueryString["id"]) %></span></p>
</body>
</html>
