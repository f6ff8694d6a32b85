/*
 * Enables or disables the General tab of ASPxPageControl1 according to a string flag.
 */
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxTabControl;

using System.Data.SqlClient;

public partial class management_BrokerageCharges : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    private void TabVisibility(string onoff)
    {
        // Comparisons are case-sensitive: only "Off" disables the tab and only "on" enables it, so
        // any other value, such as "off" or "On", leaves the tab unchanged.
        if (onoff == "Off")
        {
            TabPage tabpage = ASPxPageControl1.TabPages.FindByName("General");
            tabpage.Enabled = false;
        }
        if (onoff == "on")
        {
            TabPage tabpage = ASPxPageControl1.TabPages.FindByName("General");
            tabpage.Enabled = true;
        }
    }
}
