/*
 * Answers client callbacks from ten charge-basis editors, each sending a charge group id, by
 * finding how that charge applies for the session's company and segment. Each callback handler
 * resolves the company's exchange segment and reads the from-date of the brokerage record in
 * Session["KeyVal"]. It then fetches the applicability setting of the one charge row whose date
 * range covers that date. That setting becomes two codes in the shared page fields val and CliEna.
 * The matching CustomJSProperties handler joins them as "val~CliEna" into a client-side property,
 * so the callback must set the fields before that property is rendered in the same request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxRoundPanel;
using DevExpress.Data;
using DevExpress.Web.ASPxTabControl;
using DevExpress.Web.ASPxGridView;

public partial class management_BrokerageCharges : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
	/// <summary>
	/// Handles the service tax basis editor's callback, with e.Parameter carrying the charge group
	/// id. It returns nothing directly: the outcome is left in val and CliEna for
	/// ddlsevicetaxbasis_CustomJSProperties to send back as cpSerTax.
	/// </summary>
	protected void ddlsevicetaxbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        
        // The callback must carry a parameter, since ToString is called on it directly. It is
        // trimmed later, when it goes into the charge query.
        string strChargeGroup = e.Parameter.ToString();
        // Requires a company id in session under LastCompany. The same id filters both the
        // exchange lookup and the charge row.
        string strCompanyID = Session["LastCompany"].ToString();

        // Stays null when no segment matches. C# concatenates a null string as empty text, so the
        // later filter then compares ExchangeSegmentID with ''.
        string strExchangeSegment = null;
        // Derived table D lists this company's exchanges. Each gets a display name made of the
        // exchange short name, a hyphen and the segment id. When the left join finds no exchange,
        // that concatenation is null and isnull falls back to the membership type. The row whose
        // display name equals the name of the session's last-used segment supplies SEGMENTID.
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        // The code treats "n" in cell [0,0] as meaning no row was found.
        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        // Reads the from-date of the brokerage configuration being edited, keyed by
        // Session["KeyVal"]. It picks which dated charge row is in force.
        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        // With no from-date the handler assigns nothing. val and CliEna keep whatever they held
        // before, and the CustomJSProperties handler sends those.
        if (StrDateFrom[0, 0] != "n")
        {
            // Selects ServTax_ChargeTo from the row in force on the from-date: DateFrom on or
            // before it, and DateTo on or after it. A null DateTo is replaced by the from-date
            // itself, so open-ended rows always pass that test. Both sides of the group id
            // comparison are trimmed. Single quotes in the parameter are doubled so they stay
            // inside the SQL string literal.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(ServTax_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(ServTax_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and ServTax_CompanyID='" + strCompanyID + "' and ServTax_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            // A missing row is reported as 0~0, a code that no found setting produces.
            if (strCharge[0, 0] != "n")
            {
                // val is 2 for the two settings that start with "All" and 1 for "Selected" and
                // "None". CliEna is 1 for the two settings that involve a selection and 2
                // otherwise. So "All But Selected" gives 2~1, "All" 2~2, "Selected" 1~1 and "None"
                // 1~2.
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
                    // Any other stored text lands here, because == compares ordinally with no
                    // trimming or case folding. That includes different case or trailing spaces,
                    // and it gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                 // No service tax row exists for this group, company, segment and date.
                 val = "0";
                 CliEna = "0";
            }


        }
    }

    /// <summary>
    /// Same steps as the service tax callback, but the setting is GST_ChargeTo from Config_GST.
    /// ddlGSTbasis_CustomJSProperties sends the result as cpGST.
    /// </summary>
    protected void ddlGSTbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        // This segment lookup is repeated verbatim in every callback. A change to how the segment
        // is resolved has to be made in all ten handlers to keep them consistent.
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // GST rows use the same date-window rule, where a null GST_DateTo counts as still in
            // force on the from-date.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_GST", "GST_ChargeTo ", "GST_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(GST_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(GST_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and GST_CompanyID='" + strCompanyID + "' and GST_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
                // Same string-to-code mapping as the other nine handlers. All of them write the
                // same two fields, so the mappings must stay identical.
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
                    // Unrecognised GST setting text gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No GST row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }


    /// <summary>
    /// Same flow for securities transaction tax. The setting comes from STTRates_ApplicableFor in
    /// Config_STTRates, but it is compared with the same four strings. The result is sent as
    /// cpSTTTax.
    /// </summary>
    protected void ddlsttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        // Identical segment resolution; a null result again makes the STT filter compare against
        // ''.
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Picks the STT rate row in force on the from-date, with a null STTRates_DateTo
            // treated as open-ended.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(STTRates_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and STTRates_CompanyID='" + strCompanyID + "' and STTRates_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised STT setting text gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No STT row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// Transaction charge variant: reads TranCharge_ApplicableFor from Config_TranCharge.
    /// ddltransbasis_CustomJSProperties sends the result as cpTrCharge.
    /// </summary>
    protected void ddltransbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        
        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        // If the brokerage record has no from-date, this handler leaves val and CliEna untouched.
        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same trimmed, quote-doubled group match and date window, applied to the transaction
            // charge columns.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_TranCharge", "TranCharge_ApplicableFor ", "TranCharge_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(TranCharge_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(TranCharge_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and TranCharge_CompanyID='" + strCompanyID + "' and TranCharge_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised transaction charge setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No transaction charge row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }

    /// <summary>
    /// Stamp duty variant: reads StampDuty_ApplicableFor from Config_StampDuty.
    /// ddlstampbasis_CustomJSProperties sends the result as cpSDuty.
    /// </summary>
    protected void ddlstampbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {
        
        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same date window and group, company and segment filters, on the stamp duty columns.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(StampDuty_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and StampDuty_CompanyID='" + strCompanyID + "' and StampDuty_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised stamp duty setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No stamp duty row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// Demat charge variant: reads DematCharges_ApplicableFor from Config_DematCharges.
    /// ddldematbasis_CustomJSProperties sends the result as cpDCharge.
    /// </summary>
    protected void ddldematbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same date window and filters, on the demat charge columns. A null
            // DematCharges_DateTo counts as still in force.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(DematCharges_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and DematCharges_CompanyID='" + strCompanyID + "' and DematCharges_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised demat setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No demat charge row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// SEBI fee variant: reads SebiFee_ApplicableFor from Config_SebiFee.
    /// ddlsebibasis_CustomJSProperties sends the result as cpSebiFee.
    /// </summary>
    protected void ddlsebibasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same date window and filters, on the SEBI fee columns.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(SebiFee_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and SebiFee_CompanyID='" + strCompanyID + "' and SebiFee_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised SEBI fee setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No SEBI fee row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// IPFT charge variant: reads IPFTCharge_ApplicableFor from Config_IPFTCharge.
    /// ddlipftbasis_CustomJSProperties sends the result as cpipft.
    /// </summary>
    protected void ddlipftbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same date window and filters, on the IPFT charge columns.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_IPFTCharge", "IPFTCharge_ApplicableFor ", "IPFTCharge_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(IPFTCharge_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(IPFTCharge_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and IPFTCharge_CompanyID='" + strCompanyID + "' and IPFTCharge_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised IPFT setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No IPFT row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// Clearing charge variant: reads ClearingCharge_ApplicableFor from Config_ClearingCharge.
    /// ddlClearanceChargebasis_CustomJSProperties sends the result as cpClCharge.
    /// </summary>
    protected void ddlClearanceChargebasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
            // Same date window and filters, on the clearing charge columns.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_ClearingCharge", "ClearingCharge_ApplicableFor ", "ClearingCharge_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(ClearingCharge_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(ClearingCharge_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and ClearingCharge_CompanyID='" + strCompanyID + "' and ClearingCharge_ExchangeSegmentID='" + strExchangeSegment + "'", 1);

            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised clearing charge setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No clearing charge row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    /// <summary>
    /// CTT variant: reads CTTRates_ApplicableFor from Config_CTTRates.
    /// ddlCttbasis_CustomJSProperties sends the result as cpCttCharge.
    /// </summary>
    protected void ddlCttbasis_Callback(object source, DevExpress.Web.ASPxClasses.CallbackEventArgsBase e)
    {

        string strChargeGroup = e.Parameter.ToString();
        string strCompanyID = Session["LastCompany"].ToString();

        string strExchangeSegment = null;
        string[,] strExchangeSegment1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID),exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + strCompanyID + "' ) AS A LEFT OUTER JOIN   TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" + HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);

        if (strExchangeSegment1[0, 0] != "n")
        {
            strExchangeSegment = strExchangeSegment1[0, 0];
        }

        string[,] StrDateFrom = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
        if (StrDateFrom[0, 0] != "n")
        {
           
            // Same date window and filters, on the CTT rate columns. A null CTTRates_DateTo counts
            // as open-ended.
            string[,] strCharge = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + StrDateFrom[0, 0] + "' and isnull(CTTRates_DateTo,'" + StrDateFrom[0, 0] + "')>='" + StrDateFrom[0, 0] + "' and ltrim(rtrim(CTTRates_ChargeGroupID))='" + strChargeGroup.Trim().Replace("'", "''") + "' and CTTRates_CompanyID='" + strCompanyID + "' and CTTRates_ExchangeSegmentID='" + strExchangeSegment + "'", 1);
            
            if (strCharge[0, 0] != "n")
            {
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
                    // Unrecognised CTT setting gives 3~2.
                    val = "3";
                    CliEna = "2";
                }

            }

            else
            {
                // No CTT row found, giving 0~0.
                val = "0";
                CliEna = "0";
            }


        }
    }
    #region Serv_Tax

    /// <summary>
    /// Publishes the current val and CliEna to the client as cpSerTax. When the editor renders its
    /// callback result, this runs after ddlsevicetaxbasis_Callback in the same request, so it
    /// carries the codes just set.
    /// </summary>
    protected void ddlsevicetaxbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
       // Adding a char between two strings concatenates text, so "2" and "1" become "2~1" rather
       // than a numeric sum. On the client, the two codes can be recovered by splitting at the
       // tilde.
       e.Properties["cpSerTax"] = val + '~' + CliEna;
    }
    #endregion

    #region GST

    /// <summary>
    /// Sends the shared pair as cpGST. The fields are shared with the other callbacks, so the value
    /// is whatever the last handler on this page instance assigned.
    /// </summary>
    protected void ddlGSTbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
       e.Properties["cpGST"] = val + '~' + CliEna;
    }
    #endregion

    #region STT_Tax

    /// <summary>
    /// Sends the pair as cpSTTTax. For example, an STT row set to "Selected" arrives as "1~1".
    /// </summary>
    protected void ddlsttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSTTTax"] = val + '~' + CliEna;
    }
    #endregion

    #region Transaction Charges

    /// <summary>
    /// Sends the pair as cpTrCharge. A missing transaction charge row arrives as "0~0".
    /// </summary>
    protected void ddltransbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpTrCharge"] = val + '~' + CliEna;
    }


    #endregion

    #region Stamp Duty

    /// <summary>
    /// Sends the pair as cpSDuty. A stamp duty row set to "None" arrives as "1~2".
    /// </summary>
    protected void ddlstampbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSDuty"] = val + '~' + CliEna;
    }


    #endregion

    #region Demat CHarges

    /// <summary>
    /// Sends the pair as cpDCharge. A demat row set to "All" arrives as "2~2".
    /// </summary>
    protected void ddldematbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpDCharge"] = val + '~' + CliEna;
    }


    #endregion

    #region Sebi Fee

    /// <summary>
    /// Sends the pair as cpSebiFee. A SEBI fee row set to "All But Selected" arrives as "2~1".
    /// </summary>
    protected void ddlsebibasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpSebiFee"] = val + '~' + CliEna;
    }


    #endregion
 
   
    #region IPFT

    /// <summary>
    /// Sends the pair as cpipft. An unrecognised IPFT setting arrives as "3~2".
    /// </summary>
    protected void ddlipftbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpipft"] = val + '~' + CliEna;
    }


    #endregion
    #region ClearanceCharge

    /// <summary>
    /// Sends the pair as cpClCharge, using the same val~CliEna format as the other nine properties.
    /// </summary>
    protected void ddlClearanceChargebasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpClCharge"] = val + '~' + CliEna;
    }


    #endregion

    #region CTTbasis
    
    /// <summary>
    /// Sends the pair as cpCttCharge. If the brokerage record had no from-date, this repeats
    /// whatever val and CliEna already held.
    /// </summary>
    protected void ddlCttbasis_CustomJSProperties(object sender, DevExpress.Web.ASPxClasses.CustomJSPropertiesEventArgs e)
    {
        e.Properties["cpCttCharge"] = val + '~' + CliEna;
    }

    #endregion

}
