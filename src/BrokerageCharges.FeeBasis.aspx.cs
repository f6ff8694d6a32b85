/*
 * Serves the DevExpress callbacks of the brokerage fee-basis page for the RMS, exchange, trading,
 * clearing, settlement fee and trade incentive dropdowns. Each dropdown's Callback handler sets
 * the pair val and CliEna, and its CustomJSProperties handler sends that pair to the browser as
 * one "val~CliEna" string under its own client property name. Every callback first resolves a
 * segment ID for the session's company and last segment, then reads the from-date of the brokerage
 * record named by Session["KeyVal"]. Only the RMS handler maps a fee row to a code pair; the
 * others set "2" and "1" whenever that record exists.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using DevExpress.Web.Data;
using System.Web.Services;

public partial class management_BrokerageCharges : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// One engine per page instance, built from the DBConnectionDefault app setting; every handler
    /// below queries through it.
    /// </summary>
    DBEngine oDBEngine = new DBEngine(ConfigurationSettings.AppSettings["DBConnectionDefault"]);

    protected void ddlrmsbasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        // The client sends the charge group; it is trimmed here and compared with
        // RMSFee_ChargeGroup, which is trimmed in SQL, so outer spaces on either side do not
        // matter.
        string strKeyValue = e.Parameter.ToString();
        // Throws if the session holds no LastCompany; single quotes are doubled so the value stays
        // inside its SQL string literal.
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        // Picks the SEGMENTID of the company's exchange row whose display name matches the name of
        // the user's last segment. The display name is the exchange short name joined to the
        // segment with "-", or exch_membershipType when that join is null.
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        // The code treats "n" in the first cell as no row; SegmentId then stays null, which
        // concatenates as empty text, so the fee query compares RMSFee_SegmentID with ''.
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0].Replace("'", "''");
        }

        string[,] FrmDate;
        // Reads the start date of the brokerage record in Session["KeyVal"]; when no row is found,
        // val and CliEna keep whatever values they already had.
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        if (FrmDate[0, 0] != "n")
        {
            // Finds the RMS fee row in force on that date. A null RMSFee_DateTo is replaced by the
            // date itself, so a row starting on or before it with no end date matches, since
            // isnull(null, d) >= d holds.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", " RMSFee_DateFrom<='" + FrmDate[0, 0] + "' and isnull(RMSFee_DateTo,'" + FrmDate[0, 0] + "')>='" + FrmDate[0, 0] + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + strKeyValue.Trim().Replace("'", "''") + "' and RMSFee_CompanyID='" + LastCompany + "' and RMSFee_SegmentID='" + SegmentId + "'", 1);
            if (strCharge[0, 0] != "n")
            {



                // Maps the applicable-for text to a code pair with exact, case-sensitive matches;
                // for example "All" gives "2" and "2", sent as "2~2".
                if (strCharge[0, 0] == "All But Selected")
                {
                    val = "2";
                    CliEna = "1";
                }
                else if (strCharge[0, 0] == "All")
                {
                    val = "2";
                    CliEna = "2";
                }
                else if (strCharge[0, 0] == "Selected")
                {
                    val = "1";
                    CliEna = "1";
                }
                else if (strCharge[0, 0] == "None")
                {

                    val = "1";
                    CliEna = "2";
                }
                else
                {
                    // Any text not listed above gives "3~2".
                    val = "3";
                    CliEna = "2";
                }
            }
            else
            {
                // No fee row for this group on that date gives "0~0".
                val = "0";
                CliEna = "0";
            }
        }
    }

    protected void ddlrmsbasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // String plus char plus string concatenates, so val "1" and CliEna "2" become "1~2"; this
        // reports whatever the callback left in the pair.
        e.Properties["cprmsCharge"] = val + '~' + CliEna;
    }

    protected void ddlExchangeFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string strKeyValue = e.Parameter.ToString();
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0];
        }

        string[,] FrmDate;
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Here the result depends only on whether the brokerage record exists: found gives "2~1",
        // otherwise the pair is left unchanged.
        if (FrmDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }

    }

    protected void ddlExchangeFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Exposed to client script as cpexchangeCharge, in the same "val~CliEna" form as the RMS
        // property.
        e.Properties["cpexchangeCharge"] = val + '~' + CliEna;
    }

    protected void ddlTradingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string strKeyValue = e.Parameter.ToString();
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0];
        }

        string[,] FrmDate;
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Same rule as the exchange fee: a brokerage record present gives "2~1".
        if (FrmDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }

    }

    protected void ddlTradingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Client property cpTradingCharge carries the pair set by the trading fee callback.
        e.Properties["cpTradingCharge"] = val + '~' + CliEna;
    }

    protected void ddlClearingFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strKeyValue = e.Parameter.ToString();
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0];
        }

        string[,] FrmDate;
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Same rule again: a brokerage record present gives "2~1", otherwise the earlier values
        // stay.
        if (FrmDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }

    }

    protected void ddlClearingFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Client property cpClearingFee carries the pair set by the clearing fee callback.
        e.Properties["cpClearingFee"] = val + '~' + CliEna;
    }

    protected void ddlSettlementFeebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strKeyValue = e.Parameter.ToString();
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0];
        }
        string[,] FrmDate;
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Same rule: a brokerage record present gives "2~1".
        if (FrmDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }
    }

    protected void ddlSettlementFeebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Client property cpSettlementFee carries the pair set by the settlement fee callback.
        e.Properties["cpSettlementFee"] = val + '~' + CliEna;
    }

    protected void ddlTradeIncentivebasic_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strKeyValue = e.Parameter.ToString();
        string LastCompany = Session["LastCompany"].ToString().Replace("'", "''");
        string SegmentId = null;
        string[,] objsegmntname = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + LastCompany + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString().Replace("'", "''") + "')", 1);
        if (objsegmntname[0, 0] != "n")
        {
            SegmentId = objsegmntname[0, 0];
        }

        string[,] FrmDate;
        FrmDate = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString().Replace("'", "''") + "'", 1);
        // Same rule: a brokerage record present gives "2~1", and a missing record leaves the pair
        // as it was.
        if (FrmDate[0, 0] != "n")
        {
            val = "2";
            CliEna = "1";
        }

    }

    protected void ddlTradeIncentivebasic_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        // Client property cptradeIncentive carries the pair set by the trade incentive callback.
        e.Properties["cptradeIncentive"] = val + '~' + CliEna;
    }
}
