/*
 * Handles page load for the brokerage charges page. It checks for a logged-in session, sorts the
 * session's segment name into a group key, and registers client startup scripts that show or hide
 * form sections for that group and for the exchange segment ID. Only the first request calls
 * ShowForm. Every request re-registers the scripts, so the client functions they name must exist
 * on the page. Focus ends on the service tax scheme dropdown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Data.OleDb;
using System.Data.SqlTypes;

/// <summary>
/// Contains additional functionality for the page.
/// </summary>
public partial class management_BrokerageCharges : System.Web.UI.Page
{
    /// <summary>
    /// Per-request page fields: a new page instance is built for each request, so values such as
    /// createuser are not kept between postbacks.
    /// </summary>
    string createdate, createuser, lastmodifyuser, modifydate, ar2, ar1, k2, k1;
    string Segment, segsplit;
    int ID;
    string val;
    string CliEna;
    /// <summary>
    /// Runs when the page is loaded.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a userid the page only registers the SignOff script and returns, before
        // SegmentName or ExchangeSegmentID are read, so the later reads assume a logged-in session
        // holds both.
        if (System.Web.HttpContext.Current.Session["userid"] == null)// Checking Session is active or Not
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SighOff", "<script>SignOff();</script>");
            return;
        }
        // ToString throws if SegmentName is missing from the session.
        Segment = HttpContext.Current.Session["SegmentName"].ToString();
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM" ||
                        HttpContext.Current.Session["SegmentName"].ToString() == "NCDEX-COMM" ||
                        HttpContext.Current.Session["SegmentName"].ToString() == "ICEX-COMM" ||
                        HttpContext.Current.Session["SegmentName"].ToString() == "UCX-COMM" ||
                        HttpContext.Current.Session["SegmentName"].ToString() == "BSE-COMM" ||
                        HttpContext.Current.Session["SegmentName"].ToString() == "NSE-COMM")
        {
            segsplit = "commcdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-CDX" ||
            HttpContext.Current.Session["SegmentName"].ToString() == "BSE-CDX" ||
            HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-CDX" ||
             HttpContext.Current.Session["SegmentName"].ToString() == "USE-CDX")
        {
            segsplit = "cdx";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString().Contains("CM"))
        {
            segsplit = "cm";
        }
        else if (HttpContext.Current.Session["SegmentName"].ToString() == "NSE-FO" ||
            HttpContext.Current.Session["SegmentName"].ToString() == "BSE-FO" ||
            HttpContext.Current.Session["SegmentName"].ToString() == "MCXSX-FO")
        {
            segsplit = "cmfo";
        }
        else if (Session["SegmentName"].ToString() == "IFSC-COMM" || Session["SegmentName"].ToString() == "IINX-COMM")
        {
            segsplit = "comminx";
        }
        else
        {
            // Any segment name not matched above falls back to "commint".
            segsplit = "commint";
        }

        // The group key is inserted into the script as a quoted string argument.
        Page.ClientScript.RegisterStartupScript(GetType(), "Segment", "<script>Segmenthideshow('" + segsplit + "');</script>");
        // MCX-COMM also gets its own script under the separate key "SegmentMCX", so it is
        // registered alongside the "Segment" script.
        if (HttpContext.Current.Session["SegmentName"].ToString() == "MCX-COMM")
        {
            Page.ClientScript.RegisterStartupScript(GetType(), "SegmentMCX", "<script>SegmenShowMCXCOMM();</script>");
        }   
        // ShowForm runs only on the initial GET, not on postbacks.
        if (!IsPostBack)
        {
            createuser = HttpContext.Current.Session["userid"].ToString();
            ShowForm();
        }
        // Convert.ToInt32 throws if ExchangeSegmentID is not numeric. IDs listed below pass '2' to
        // each fee hide/show function, and any other ID passes '1'. For example, 21 gives '2' and
        // 11 gives '1'.
        switch (Convert.ToInt32(Session["ExchangeSegmentID"].ToString()))
        {
            case 10:
            case 18:
            case 21:
            case 22:
            case 23:
            case 25:
            case 26:
            case 27:
            case 29:
            case 30:
            case 31:
            case 32:
            case 33:
            case 34:
            case 35:
            case 36:
            case 37:
            case 38:
            case 39:
            case 40:
            case 41:
            case 42:
            case 43:
            case 44:
            case 45:
            case 46:
            case 47:
            case 48:
            case 49:
            case 52:
            case 53:
            case 54:
            case 55:
            case 56:
            case 57:
            case 58:
                Page.ClientScript.RegisterStartupScript(GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "TradingFee", "<script>TradingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 2 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 2 + "');</script>");
                break;
            // Both branches use the same script keys, and only one branch runs per request.
            default:
                Page.ClientScript.RegisterStartupScript(GetType(), "ExchageFee", "<script>ExchageFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "TradingFee", "<script>TradingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "ClearingFee", "<script>ClearingFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "SettlementFee", "<script>SettlementFeehideshow('" + 1 + "');</script>");
                Page.ClientScript.RegisterStartupScript(GetType(), "TradeIncentive", "<script>TradeIncentivehideshow('" + 1 + "');</script>");
                break;
        }
        ddlservicetaxscheme.Focus();
    }
}
