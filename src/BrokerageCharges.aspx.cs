/*
 * Fills and saves the brokerage charge setup form for one brokerage main record, using the company
 * and exchange segment held in session. With an id containing "ADD", it does three things: it sets
 * each charge's scheme to the default charge group, derives each basis from the rate tables in
 * force on the record's from date, and inserts the result through the BrokerageChargeInsert stored
 * procedure before redirecting to BrokerageMain.aspx. With any other id it loads the saved
 * Config_ChargeSetup rows into the basis and scheme combos, fills gaps with default rates, and
 * uses the same rate tables to decide which basis combos stay editable. When no rows are saved, it
 * shows defaults the way the add path does but writes nothing. Session keys LastCompany,
 * userlastsegment, KeyVal and KeyVal1 and the members Segment, createuser, ID, k1 and k2 carry
 * state between these steps and across requests.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web.Data;
using System.Data.SqlClient;

public partial class management_BrokerageCharges : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Chooses between two paths from the id query value. An id containing "ADD" builds a new
    /// charge setup from defaults and saves it at once; any other id, an empty id or no id loads a
    /// saved setup into the form. Session["LastCompany"] and Session["userlastsegment"] must both
    /// be set, because each is read with ToString() before either path starts. Every later query
    /// filters on the company and segment they yield.
    /// </summary>
    protected void ShowForm()
    {
        // Defaulting to an empty string lets the Contains("ADD") test below run when the query
        // string has no id. The load path checks Request.QueryString["id"] again itself instead of
        // reading this copy, so there a missing id and an empty id behave differently.
        string chargeid = Request.QueryString["id"] ?? "";
        // The company id is concatenated unescaped into every company filter in this method: the
        // segment lookup just below and each rate table query on both paths.
        string CompanyId = Session["LastCompany"].ToString();
        // Stays null when the segment lookup finds nothing. C# string concatenation turns null
        // into an empty string, so every rate query below would then compare its segment column
        // with '' and only match rows stored with an empty segment.
        string CompanySegmentId = null;
        // Resolves the company's internal exchange-segment id for the user's current segment. The
        // inner query takes the company's rows from TBL_MASTER_COMPANYEXCHANGE, left joins the
        // exchange master, and names each row as the exchange short name, a hyphen and the segment
        // id, falling back to the membership type when that expression is null. It keeps the row
        // whose name equals the seg_name for the segment id in Session["userlastsegment"]; a short
        // name "X" with segment "CM" gives "X-CM", which must match exactly. Column 0 is
        // EXCH_INTERNALID.
        string[,] segname1 = oDBEngine.GetFieldValue("(select A.EXCH_INTERNALID AS SEGMENTID ,isnull((TME.EXH_ShortName + '-' + A.EXCH_SEGMENTID)," +
                                                     "exch_membershipType) AS EXCHANGENAME from (SELECT TMCE.* " +
                                                     "FROM TBL_MASTER_COMPANYEXCHANGE AS TMCE WHERE  TMCE.EXCH_COMPID='" + CompanyId + "' ) AS A LEFT OUTER JOIN   " +
                                                     "TBL_MASTER_EXCHANGE AS TME ON TME.EXH_CNTID=A.EXCH_EXCHID) as D ", "SEGMENTID", " EXCHANGENAME in(select seg_name from tbl_master_segment where seg_id='" +
                                                    HttpContext.Current.Session["userlastsegment"].ToString() + "')", 1);
        // Every lookup in this method reads only the first row and treats the text "n" in its
        // first cell as no row found. Only a real value replaces the null segment id here;
        // otherwise the queries below run with an empty segment.
        if (segname1[0, 0] != "n")
        {
            CompanySegmentId = segname1[0, 0];
        }
        // Add path. Everything from here to the redirect runs in one request, so the form is
        // filled and the new setup is written straight away from defaults and rate rules, without
        // the user changing any combo first.
        if (chargeid.Contains("ADD"))
        {
            string[] totstr;
            string param = Request.QueryString["id"];
            totstr = param.Split('/');
            // With an id such as "ADD/10/25", Split gives "ADD", "10" and "25", so k2 becomes "10"
            // and k1 becomes "25". The id must have at least two slash-separated parts, because
            // index Length - 2 is read. k1, the last part, is the brokerage main id used for the
            // from date lookup and sent as @ChargeSetup_MainID.
            k2 = totstr[totstr.Length - 2];
            k1 = totstr[totstr.Length - 1];

            hddf1.Value = k1;
            // Each dataN array holds one charge table's rule for the default group, maindt holds
            // the main record's from date and servtax the service tax rule. All are read only at
            // [0,0].
            string[,] defaultscm, data, data1, data2, data3, data4, data5, data6, data7, data8, data9, maindt, servtax;



            // Finds the default charge group of type '2'. Two columns come back. [0,0] is the
            // display text Name[Code], with a null name treated as empty; [0,1] is the code with
            // leading and trailing spaces removed. The display text goes into the scheme combos.
            // The trimmed code is what the rate queries compare against and what the insert stores
            // as each group. With name "Default Rates" and a code held as "DEFAULT   ", the two
            // columns are "Default Rates[DEFAULT   ]" and "DEFAULT".
            defaultscm = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))",
                                                    "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

            // All sixteen scheme combos start on the same default group, so a new setup uses one
            // group for every charge. The five fee schemes at the end of the list are set here but
            // get no rate lookup below.
            ddlsebischeme.Value = defaultscm[0, 0];
            ddlipftscheme.Value = defaultscm[0, 0];
            ddldematscheme.Value = defaultscm[0, 0];
            ddlservicetaxscheme.Value = defaultscm[0, 0];
            ddlGSTscheme.Value = defaultscm[0, 0];
            ddlstampscheme.Value = defaultscm[0, 0];
            ddlsttscheme.Value = defaultscm[0, 0];
            ddltranscheme.Value = defaultscm[0, 0];
            ddlClearanceChargescheme.Value = defaultscm[0, 0];
            ddlCttScheme.Value = defaultscm[0, 0];
            ddlrmsScheme.Value = defaultscm[0, 0];
            ddlExchangeFeeScheme.Value = defaultscm[0, 0];
            ddlTradingFeeScheme.Value = defaultscm[0, 0];
            ddlTradeIncentiveScheme.Value = defaultscm[0, 0];
            ddlClearingFeeScheme.Value = defaultscm[0, 0];
            ddlSettlementFeeScheme.Value = defaultscm[0, 0];

            // Resets the stored main id to 0. The load path reads Session["KeyVal"] when the query
            // id is empty, so an empty-id request after this one looks up main id 0 unless
            // something else sets the key in between.
            Session["KeyVal"] = 0;

            // Reads the from date of main record k1, doubling any single quote in k1 first. That
            // date decides which rate rows are in force in every query below. It is pasted back
            // into those queries exactly as returned, as a quoted literal.
            maindt = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + k1.Replace("'", "''") + "'", 1);
            // Without a from date none of the basis combos are set in this block, and the insert
            // below reads whatever values they already hold. The scheme combos were set above
            // either way.
            if (maindt[0, 0] != "n")
            {
                // Service tax rule in force on the from date for this company, segment and default
                // group. A row counts when DateFrom is on or before the date and DateTo is on or
                // after it. isnull replaces a missing DateTo with the date itself, so an
                // open-ended row always passes that side. Only this table and GST read a column
                // named ChargeTo; the others read ApplicableFor. The stored group is trimmed
                // before it is compared with the trimmed default code.
                servtax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + maindt[0, 0] + "' and isnull(ServTax_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                               "' and ServTax_CompanyID='" + CompanyId + "' and ServTax_ExchangeSegmentID='" + CompanySegmentId + "' " +
                                               "and ltrim(rtrim(ServTax_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                // Maps the rule to a basis and to whether the user may change it. All But Selected
                // gives Exclusive and editable, All gives Exclusive and locked, Selected gives
                // Inclusive and editable, None gives Inclusive and locked. Any other text,
                // including the "n" returned when no rule row exists, gives Not Applicable and
                // locked. The same five-way mapping repeats for every charge below and again in
                // the load path for setups with no saved rows, so a change to it must be made in
                // each copy.
                if (servtax[0, 0] == "All But Selected")
                {
                    ddlsevicetaxbasis.Value = "Exclusive";
                    ddlsevicetaxbasis.ClientEnabled = true;
                }
                else if (servtax[0, 0] == "All")
                {
                    ddlsevicetaxbasis.Value = "Exclusive";
                    ddlsevicetaxbasis.ClientEnabled = false;
                }
                else if (servtax[0, 0] == "Selected")
                {
                    ddlsevicetaxbasis.Value = "Inclusive";
                    ddlsevicetaxbasis.ClientEnabled = true;
                }
                else if (servtax[0, 0] == "None")
                {
                    ddlsevicetaxbasis.Value = "Inclusive";
                    ddlsevicetaxbasis.ClientEnabled = false;
                }
                else
                {
                    ddlsevicetaxbasis.Value = "Not Applicable";
                    ddlsevicetaxbasis.ClientEnabled = false;
                }

                // SEBI fee rule from Config_SebiFee, filtered on the same date range, company,
                // segment and trimmed group as service tax. These branches set ClientEnabled
                // before Value, which has the same effect as the other order used elsewhere.
                data = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + maindt[0, 0] + "' and isnull(SebiFee_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and " +
                                               "SebiFee_CompanyID='" + CompanyId + "' and SebiFee_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data[0, 0] == "All But Selected")
                {
                    ddlsebibasis.ClientEnabled = true;
                    ddlsebibasis.Value = "Exclusive";
                }

                else if (data[0, 0] == "All")
                {
                    ddlsebibasis.ClientEnabled = false;
                    ddlsebibasis.Value = "Exclusive";
                }
                else if (data[0, 0] == "Selected")
                {
                    ddlsebibasis.ClientEnabled = true;
                    ddlsebibasis.Value = "Inclusive";
                }
                else if (data[0, 0] == "None")
                {
                    ddlsebibasis.ClientEnabled = false;
                    ddlsebibasis.Value = "Inclusive";
                }
                else
                {
                    ddlsebibasis.Value = "Not Applicable";
                    ddlsebibasis.ClientEnabled = false;
                }


                // Demat charge rule from Config_DematCharges. Only the first comparison trims the
                // value. A stored "All But Selected" with surrounding spaces still maps to
                // Exclusive and editable, but the other three texts must match exactly or fall
                // through to Not Applicable.
                data1 = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + maindt[0, 0] + "' and isnull(DematCharges_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and DematCharges_CompanyID='" + CompanyId + "' and " +
                                                "DematCharges_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data1[0, 0].Trim() == "All But Selected")
                {
                    ddldematbasis.Value = "Exclusive";
                    ddldematbasis.ClientEnabled = true;
                }
                else if (data1[0, 0] == "All")
                {
                    ddldematbasis.Value = "Exclusive";
                    ddldematbasis.ClientEnabled = false;
                }
                else if (data1[0, 0] == "Selected")
                {
                    ddldematbasis.Value = "Inclusive";
                    ddldematbasis.ClientEnabled = true;
                }
                else if (data1[0, 0] == "None")
                {
                    ddldematbasis.Value = "Inclusive";
                    ddldematbasis.ClientEnabled = false;
                }
                else
                {
                    ddldematbasis.Value = "Not Applicable";
                    ddldematbasis.ClientEnabled = false;
                }


                // Stamp duty rule from Config_StampDuty, mapped onto the stamp basis combo in the
                // same five ways, with the same date, company, segment and trimmed group filter.
                data2 = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + maindt[0, 0] + "' and isnull(StampDuty_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and StampDuty_CompanyID='" +
                                               CompanyId + "' and StampDuty_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data2[0, 0] == "All But Selected")
                {
                    ddlstampbasis.Value = "Exclusive";
                    ddlstampbasis.ClientEnabled = true;
                }
                else if (data2[0, 0] == "All")
                {
                    ddlstampbasis.Value = "Exclusive";
                    ddlstampbasis.ClientEnabled = false;
                }
                else if (data2[0, 0] == "Selected")
                {
                    ddlstampbasis.Value = "Inclusive";
                    ddlstampbasis.ClientEnabled = true;
                }
                else if (data2[0, 0] == "None")
                {
                    ddlstampbasis.Value = "Inclusive";
                    ddlstampbasis.ClientEnabled = false;
                }
                else
                {
                    ddlstampbasis.Value = "Not Applicable";
                    ddlstampbasis.ClientEnabled = false;
                }


                // STT rule from Config_STTRates. The insert only sends this basis when the Segment
                // text contains neither "COMM" nor "CDX". For those segments the combo is still
                // filled here, but blanks are sent in its place.
                data3 = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + maindt[0, 0] + "' and isnull(STTRates_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and " +
                                                "STTRates_CompanyID='" + CompanyId + "' and STTRates_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data3[0, 0] == "All But Selected")
                {
                    ddlsttbasis.Value = "Exclusive";
                    ddlsttbasis.ClientEnabled = true;
                }
                else if (data3[0, 0] == "All")
                {
                    ddlsttbasis.Value = "Exclusive";
                    ddlsttbasis.ClientEnabled = false;
                }
                else if (data3[0, 0] == "Selected")
                {
                    ddlsttbasis.Value = "Inclusive";
                    ddlsttbasis.ClientEnabled = true;
                }
                else if (data3[0, 0] == "None")
                {
                    ddlsttbasis.Value = "Inclusive";
                    ddlsttbasis.ClientEnabled = false;
                }
                else
                {
                    ddlsttbasis.Value = "Not Applicable";

                    ddlsttbasis.ClientEnabled = false;
                }


                // Transaction charge rule from Config_TranCharge feeds the transaction basis
                // combo. An unmatched or missing rule leaves it at Not Applicable, which the
                // insert turns into 3.
                data4 = oDBEngine.GetFieldValue("Config_TranCharge", "TranCharge_ApplicableFor ", "TranCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(TranCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and TranCharge_CompanyID='" +
                                                CompanyId + "' and TranCharge_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(TranCharge_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data4[0, 0] == "All But Selected")
                {
                    ddltransbasis.Value = "Exclusive";
                    ddltransbasis.ClientEnabled = true;
                }
                else if (data4[0, 0] == "All")
                {
                    ddltransbasis.Value = "Exclusive";
                    ddltransbasis.ClientEnabled = false;
                }
                else if (data4[0, 0] == "Selected")
                {
                    ddltransbasis.Value = "Inclusive";
                    ddltransbasis.ClientEnabled = true;
                }
                else if (data4[0, 0] == "None")
                {
                    ddltransbasis.Value = "Inclusive";
                    ddltransbasis.ClientEnabled = false;
                }
                else
                {
                    ddltransbasis.Value = "Not Applicable";

                    ddltransbasis.ClientEnabled = false;
                }

                // The clearance basis combo is fed from Config_ClearingCharge. The separate
                // clearing fee combo further down gets no lookup; it is simply set to Exclusive.
                data5 = oDBEngine.GetFieldValue("Config_ClearingCharge", "ClearingCharge_ApplicableFor ", "ClearingCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(ClearingCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and ClearingCharge_CompanyID='" +
                                                CompanyId + "' and ClearingCharge_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(ClearingCharge_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);
                if (data5[0, 0] == "All But Selected")
                {
                    ddlClearanceChargebasis.Value = "Exclusive";
                    ddlClearanceChargebasis.ClientEnabled = true;
                }
                else if (data5[0, 0] == "All")
                {
                    ddlClearanceChargebasis.Value = "Exclusive";
                    ddlClearanceChargebasis.ClientEnabled = false;
                }
                else if (data5[0, 0] == "Selected")
                {
                    ddlClearanceChargebasis.Value = "Inclusive";
                    ddlClearanceChargebasis.ClientEnabled = true;
                }
                else if (data5[0, 0] == "None")
                {
                    ddlClearanceChargebasis.Value = "Inclusive";
                    ddlClearanceChargebasis.ClientEnabled = false;
                }
                else
                {
                    ddlClearanceChargebasis.Value = "Not Applicable";
                    ddlClearanceChargebasis.ClientEnabled = false;
                }



                // CTT rule. This path writes the table and its columns in lower case, while both
                // load passes use Config_CTTRates and mixed-case columns. Both spellings must
                // reach the same table for the paths to agree. The insert only sends the CTT basis
                // when Segment contains "COMM" or "CDX".
                data6 = oDBEngine.GetFieldValue("config_cttrates", "cttrates_applicablefor ", "cttrates_DateFrom<='" + maindt[0, 0] + "' and isnull(cttrates_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and cttrates_CompanyID='" +
                                                CompanyId + "' and cttrates_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(cttrates_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data6[0, 0] == "All But Selected")
                {
                    ddlCttbasis.Value = "Exclusive";
                    ddlCttbasis.ClientEnabled = true;
                }
                else if (data6[0, 0] == "All")
                {
                    ddlCttbasis.Value = "Exclusive";
                    ddlCttbasis.ClientEnabled = false;
                }
                else if (data6[0, 0] == "Selected")
                {
                    ddlCttbasis.Value = "Inclusive";
                    ddlCttbasis.ClientEnabled = true;
                }
                else if (data6[0, 0] == "None")
                {
                    ddlCttbasis.Value = "Inclusive";
                    ddlCttbasis.ClientEnabled = false;
                }
                else
                {
                    ddlCttbasis.Value = "Not Applicable";

                    ddlCttbasis.ClientEnabled = false;
                }


                // RMS fee rule. This table's columns break the pattern: the segment column is
                // RMSFee_SegmentID and the group column RMSFee_ChargeGroup, not ExchangeSegmentID
                // and ChargeGroupID. The insert only sends the RMS basis when Segment contains
                // "COMM".
                data7 = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_applicablefor ", "RMSFee_DateFrom<='" + maindt[0, 0] + "' and isnull(RMSFee_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and RMSFee_CompanyID='" +
                                                CompanyId + "' and RMSFee_SegmentID='" + CompanySegmentId + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + defaultscm[0, 1] + "'", 1);
                if (data7[0, 0] == "All But Selected")
                {
                    ddlrmsbasic.Value = "Exclusive";
                    ddlrmsbasic.ClientEnabled = true;
                }
                else if (data7[0, 0] == "All")
                {
                    ddlrmsbasic.Value = "Exclusive";
                    ddlrmsbasic.ClientEnabled = false;
                }
                else if (data7[0, 0] == "Selected")
                {
                    ddlrmsbasic.Value = "Inclusive";
                    ddlrmsbasic.ClientEnabled = true;
                }
                else if (data7[0, 0] == "None")
                {
                    ddlrmsbasic.Value = "Inclusive";
                    ddlrmsbasic.ClientEnabled = false;
                }
                else
                {
                    ddlrmsbasic.Value = "Not Applicable";

                    ddlrmsbasic.ClientEnabled = false;
                }

                // GST rule, read from the ChargeTo column like service tax rather than from an
                // ApplicableFor column. The result drives the GST basis combo through the usual
                // mapping.
                data8 = oDBEngine.GetFieldValue("Config_GST", "GST_ChargeTo ", "GST_DateFrom<='" + maindt[0, 0] + "' and isnull(GST_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and GST_CompanyID='" + CompanyId + "' " +
                                              " and GST_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(GST_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                if (data8[0, 0] == "All But Selected")
                {
                    ddlGSTbasis.Value = "Exclusive";
                    ddlGSTbasis.ClientEnabled = true;
                }
                else if (data8[0, 0] == "All")
                {
                    ddlGSTbasis.Value = "Exclusive";
                    ddlGSTbasis.ClientEnabled = false;
                }
                else if (data8[0, 0] == "Selected")
                {
                    ddlGSTbasis.Value = "Inclusive";
                    ddlGSTbasis.ClientEnabled = true;
                }
                else if (data8[0, 0] == "None")
                {
                    ddlGSTbasis.Value = "Inclusive";
                    ddlGSTbasis.ClientEnabled = false;
                }
                else
                {
                    ddlGSTbasis.Value = "Not Applicable";
                    ddlGSTbasis.ClientEnabled = false;
                }

                // IPFT rule from Config_IPFTCharge, the last of the eleven charges whose basis is
                // derived from a rate table on this path.
                data9 = oDBEngine.GetFieldValue("Config_IPFTCharge", "IPFTCharge_ApplicableFor ", "IPFTCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(IPFTCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and IPFTCharge_CompanyID='" +
                                                CompanyId + "' and IPFTCharge_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(IPFTCharge_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);
                if (data9[0, 0] == "All But Selected")
                {
                    ddlipftbasis.ClientEnabled = true;
                    ddlipftbasis.Value = "Exclusive";
                }
                else if (data9[0, 0] == "All")
                {
                    ddlipftbasis.ClientEnabled = false;
                    ddlipftbasis.Value = "Exclusive";
                }
                else if (data9[0, 0] == "Selected")
                {
                    ddlipftbasis.ClientEnabled = true;
                    ddlipftbasis.Value = "Inclusive";
                }
                else if (data9[0, 0] == "None")
                {
                    ddlipftbasis.ClientEnabled = false;
                    ddlipftbasis.Value = "Inclusive";
                }
                else
                {
                    ddlipftbasis.Value = "Not Applicable";
                    ddlipftbasis.ClientEnabled = false;
                }
                // The five exchange-level fees have no rate table lookup. Each is set to Exclusive
                // and left editable whenever the from date was found. Their basis only reaches the
                // procedure for segment ids in the lists further down.
                ddlExchangeFeebasic.Value = "Exclusive";
                ddlExchangeFeebasic.ClientEnabled = true;
                ddlTradingFeebasic.Value = "Exclusive";
                ddlTradingFeebasic.ClientEnabled = true;
                ddlClearingFeebasic.Value = "Exclusive";
                ddlClearingFeebasic.ClientEnabled = true;
                ddlSettlementFeebasic.Value = "Exclusive";
                ddlSettlementFeebasic.ClientEnabled = true;
                ddlTradeIncentivebasic.Value = "Exclusive";
                ddlTradeIncentivebasic.ClientEnabled = true;

            }

            // Runs whether or not the from date was found. In the load path for setups without
            // saved rows, the same call only runs inside the branch where the from date exists.
            TabVisibility("Off");
            // The database clock supplies the creation time. It is kept in Session["cdate"] and
            // sent to the procedure as @ChargeSetup_CreateDateTime in its string form.
            createdate = oDBEngine.GetDate().ToString();
            Session["cdate"] = createdate;
            // Connection string comes from the DBConnectionDefault app setting. The insert opens
            // its own SqlConnection instead of going through oDBEngine.
            string conn = ConfigurationSettings.AppSettings["DBConnectionDefault"];
            // The using blocks dispose the command and the connection even when ExecuteNonQuery
            // throws, so a failed insert does not leave the connection open.
            using (SqlConnection con = new SqlConnection(conn))
            {
                using (SqlCommand cmd = new SqlCommand("BrokerageChargeInsert", con))
                {
                    // For a stored procedure call, parameters bind by name, so the order they are
                    // added does not matter. Every name the procedure expects must still be added
                    // on each path through the branches below.
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // AddWithValue infers the parameter type from the value, so k1 goes as text
                    // and any conversion to the procedure's declared type happens on the server.
                    cmd.Parameters.AddWithValue("@ChargeSetup_MainID", k1);

                    // Basis rule used for every charge. When the combo has a selected item, its
                    // Value goes through unchanged. Otherwise the text is mapped: Exclusive to 2,
                    // Inclusive to 1, and anything else, such as Not Applicable, to 3. For
                    // example, text "Not Applicable" with no matching item sends 3. The text
                    // branches call Value.ToString(), so they depend on the block above having
                    // assigned a value.
                    if (ddlsevicetaxbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                    }
                    else if (ddlsevicetaxbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 2);
                    }
                    else if (ddlsevicetaxbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", 3);
                    }


                    // GST basis, sent with the same selected-item-or-text rule.
                    if (ddlGSTbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTBasis", ddlGSTbasis.Value);
                    }
                    else if (ddlGSTbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTBasis", 2);
                    }
                    else if (ddlGSTbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTBasis", 3);
                    }

                    // Transaction charge basis, same rule; the Not Applicable text set for a
                    // missing rule ends up as 3.
                    if (ddltransbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", ddltransbasis.Value);
                    }
                    else if (ddltransbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", 2);
                    }
                    else if (ddltransbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", 3);
                    }


                    // Stamp duty basis, same rule.
                    if (ddlstampbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                    }
                    else if (ddlstampbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 2);
                    }
                    else if (ddlstampbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", 3);
                    }

                    // SEBI fee basis, same rule.
                    if (ddlsebibasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                    }
                    else if (ddlsebibasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 2);
                    }
                    else if (ddlsebibasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", 3);
                    }

                    // IPFT basis, same rule.
                    if (ddlipftbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", ddlipftbasis.Value);
                    }
                    else if (ddlipftbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", 2);
                    }
                    else if (ddlipftbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", 3);
                    }

                    // Demat basis, same rule.
                    if (ddldematbasis.SelectedItem != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);
                    }
                    else if (ddldematbasis.Value.ToString().Trim() == "Exclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 2);
                    }
                    else if (ddldematbasis.Value.ToString().Trim() == "Inclusive")
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", 3);
                    }
                    // Group rule: any non-null scheme value sends the trimmed default code from
                    // defaultscm[0,1], not the combo's own value. A null value sends a single
                    // space. All scheme combos were given the default display text above, so the
                    // code is sent unless that text was null.
                    if (ddlservicetaxscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");
                    }

                    // GST group, same default-code rule.
                    if (ddlGSTscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_GSTGroup", " ");
                    }


                    // Transaction charge group, same rule.
                    if (ddltranscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", " ");
                    }
                    // Stamp duty group, same rule.
                    if (ddlstampscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");
                    }
                    // Demat group, same rule.
                    if (ddldematscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_DematChargeGroupp", " ");

                    }

                    // SEBI fee group, same rule.
                    if (ddlsebischeme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");
                    }

                    // IPFT group, same rule.
                    if (ddlipftscheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", " ");
                    }
                    // createuser is a page member set outside this method; it is passed as the
                    // creating user next to the creation time taken above.
                    cmd.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                    cmd.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);
                    // Clearance basis uses the same rule written as one conditional expression: a
                    // selected item's Value, else 2 for Exclusive, 1 for Inclusive and 3
                    // otherwise. The integer arms convert to object, so mixing them with the
                    // combo's Value compiles.
                    cmd.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeBasis", ddlClearanceChargebasis.SelectedItem != null ? ddlClearanceChargebasis.Value : (
                                               ddlClearanceChargebasis.Value.ToString().Trim() == "Exclusive" ? 2 : (
                                                   ddlClearanceChargebasis.Value.ToString().Trim() == "Inclusive" ? 1 : 3)));

                    // Clearance group, same default-code rule as the other charges.
                    if (ddlClearanceChargescheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", " ");
                    }

                    // The five fee groups follow the same default-code rule and are sent for every
                    // segment, while their bases depend on the segment id list below.
                    if (ddlTradeIncentiveScheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                    }

                    if (ddlExchangeFeeScheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                    }

                    if (ddlTradingFeeScheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                    }

                    if (ddlClearingFeeScheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                    }

                    if (ddlSettlementFeeScheme.Value != null)
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", defaultscm[0, 1]);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                    }

                    // Segments whose text contains "COMM" or "CDX" send CTT and blank STT; all
                    // other segments send STT and blank CTT. Both branches add all four CTT and
                    // STT parameters, using "" for a blank basis and a single space for a blank
                    // group, so the procedure always receives the same parameter set.
                    if (Segment.Contains("COMM") || (Segment.Contains("CDX")))
                    {
                        // CTT basis, same selected-item-or-text rule as the other charges.
                        if (ddlCttbasis.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);
                        }
                        else if (ddlCttbasis.Value.ToString().Trim() == "Exclusive")
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttBasis", 2);
                        }
                        else if (ddlCttbasis.Value.ToString().Trim() == "Inclusive")
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttBasis", 1);
                        }

                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttBasis", 3);
                        }

                        // CTT group, default code when the scheme combo has a value.
                        if (ddlCttScheme.Value != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", defaultscm[0, 1]);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                        }

                        // STT parameters are still added, as blanks, so the call carries every
                        // name on this branch too.
                        cmd.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                        cmd.Parameters.AddWithValue("@ChargeSetup_STTBasis", "");

                    }
                    else
                    {
                        // STT basis for all other segments, same rule.
                        if (ddlsttbasis.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                        }
                        else if (ddlsttbasis.Value.ToString().Trim() == "Exclusive")
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTBasis", 2);
                        }
                        else if (ddlsttbasis.Value.ToString().Trim() == "Inclusive")
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTBasis", 1);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTBasis", 3);
                        }

                        // STT group, default code when the scheme combo has a value.
                        if (ddlsttscheme.Value != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTGroup", defaultscm[0, 1]);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                        }

                        // CTT parameters are added as blanks to keep the parameter set complete.
                        cmd.Parameters.AddWithValue("@ChargeSetup_CttBasis", "");
                        cmd.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");
                    }
                    // RMS is sent only when Segment contains "COMM". A "CDX" segment gets CTT
                    // above but no RMS here.
                    if (Segment.Contains("COMM"))
                    {
                        // Unlike the other charges, an RMS basis with no selected item has no text
                        // fallback. It goes as a typed SQL smallint null.
                        if (ddlrmsbasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_RMSBasis", SqlInt16.Null);
                        }

                        // The RMS group is the selected item's own value rather than the default
                        // code, and a single space when nothing is selected.
                        if (ddlrmsScheme.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                        }
                    }
                    else
                    {
                        // Other segments send a null basis and a blank group so the parameter set
                        // stays complete.
                        cmd.Parameters.AddWithValue("@ChargeSetup_RMSBasis", SqlInt16.Null);
                        cmd.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                    }

                    // The exchange, trading, clearing, settlement and trade incentive fee bases
                    // are only sent when the session's segment id is in this list. The same list
                    // appears in five conditions, which must be kept identical. Each comparison
                    // parses Session["userlastsegment"] again. A value that is not an integer
                    // makes Convert.ToInt32 throw a FormatException before anything is saved.
                    if ((Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71))
                    {
                        // Inside the list, the selected item's Value is sent, else a typed SQL
                        // null. These five fees have no Exclusive/Inclusive text mapping, so text
                        // without a selected item is lost.
                        if (ddlExchangeFeebasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", SqlInt16.Null);
                        }
                    }
                    else
                    {
                        // Outside the list the exchange fee basis is always null, whatever the
                        // combo holds.
                        cmd.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", SqlInt16.Null);
                    }

                    // Trading fee basis, using the same segment list and the same
                    // selected-value-or-null rule.
                    if ((Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40) ||
                       (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71))
                    {
                        if (ddlTradingFeebasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", SqlInt16.Null);
                        }
                    }
                    else
                    {
                        // Outside the list the trading fee basis is null.
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", SqlInt16.Null);
                    }

                    // Clearing fee basis, same list and rule.
                    if ((Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40) ||
                        (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71))
                    {
                        if (ddlClearingFeebasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", SqlInt16.Null);
                        }
                    }
                    else
                    {
                        // Outside the list the clearing fee basis is null.
                        cmd.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", SqlInt16.Null);
                    }

                    // Settlement fee basis, same list and rule.
                    if ((Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39) ||
                     (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49) ||
                       (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71))
                    {
                        if (ddlSettlementFeebasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", SqlInt16.Null);
                        }
                    }
                    else
                    {
                        // Outside the list the settlement fee basis is null.
                        cmd.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", SqlInt16.Null);
                    }

                    // Trade incentive basis, same list and rule.
                    if ((Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40) ||
                       (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70) ||
                      (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71))
                    {
                        if (ddlTradeIncentivebasic.SelectedItem != null)
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", SqlInt16.Null);
                        }
                    }
                    else
                    {
                        // Outside the list the trade incentive basis is null.
                        cmd.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", SqlInt16.Null);
                    }

                    // The session segment goes as an integer and the Segment member as text, so
                    // the procedure gets both the numeric id used in the lists above and the name
                    // used in the COMM and CDX tests.
                    cmd.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));
                    cmd.Parameters.AddWithValue("@ChargeSetup_segment", Segment);

                    // The connection opens only after all parameters are built. An exception from
                    // the procedure is not caught here, so it skips the redirect and reaches the
                    // caller.
                    con.Open();
                    cmd.ExecuteNonQuery();
                    con.Close();

                    // A redirect with endResponse false does not stop the request, so the page
                    // lifecycle goes on after this call. The id comes from Session["KeyVal1"],
                    // which this method never sets, while Session["KeyVal"] was reset to 0 above.
                    Response.Redirect("BrokerageMain.aspx?id=" + Session["KeyVal1"], false);
                }
            }
        }
        else
        {
            // Load path. A present id decides the main record: an empty id reuses
            // Session["KeyVal"]; otherwise the id must parse as an integer or int.Parse throws. A
            // missing id leaves the ID member as it was. For example, after an add request has
            // reset the key to 0, an empty id here loads main id 0.
            if (Request.QueryString["id"] != null)
            {
                if (Request.QueryString["id"] == "")
                {
                    ID = int.Parse(Session["KeyVal"].ToString());
                }
                else
                {
                    ID = int.Parse(Request.QueryString["id"]);
                }
                // Storing ID keeps it for the next empty-id request and for the from date lookup
                // further down, which reads the session value rather than ID.
                HttpContext.Current.Session["KeyVal"] = ID;
            }
            // Loads the saved charge rows for the main record. Column 0 is a two-letter charge
            // type, column 1 the stored basis and column 2 the group code.
            DataTable dtcharge = oDBEngine.GetDataTable("Config_ChargeSetup", "ChargeSetup_ChargeType,ChargeSetup_ChargeBasis,ChargeSetup_ChargeGroup",
                                " ChargeSetup_MainID='" + ID + "'");

            // With saved rows the form shows them. With none, control falls to the default branch
            // at the end, which shows defaults but saves nothing.
            if (dtcharge.Rows.Count > 0)
            {
                // First pass fills values. Each row sets one basis combo and one scheme combo
                // chosen by its type code. A type seen twice keeps its last row, and a code not
                // listed is ignored.
                for (int i = 0; i < dtcharge.Rows.Count; i++)
                {
                    // ST rows fill the service tax combos. The stored basis is written back as
                    // text exactly as saved, which may be one of the numbers 1, 2 or 3 the insert
                    // sends or an item value.
                    if (dtcharge.Rows[i][0].ToString() == "ST")
                    {

                        ddlsevicetaxbasis.Value = dtcharge.Rows[i][1].ToString();
                        // Turns the saved group code into the Name[Code] display text of a type
                        // '2' group. The code is compared as stored, without trimming, and the
                        // first cell is assigned as returned.
                        string[,] serv2 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlservicetaxscheme.Value = serv2[0, 0];

                    }
                    else if (dtcharge.Rows[i][0].ToString() == "GS")
                    {
                        // GS rows fill the GST combos with the same basis copy and group lookup.
                        ddlGSTbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] GST2 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlGSTscheme.Value = GST2[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "SX")
                    {
                        // SX rows fill the STT combos.
                        ddlsttbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] stts = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlsttscheme.Value = stts[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "TX")
                    {
                        // TX rows fill the transaction charge combos.
                        ddltransbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] trans = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddltranscheme.Value = trans[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "SD")
                    {
                        // SD rows fill the stamp duty combos.
                        ddlstampbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] stamp = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlstampscheme.Value = stamp[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "DM")
                    {
                        // DM rows fill the demat combos.
                        ddldematbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] demat = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddldematscheme.Value = demat[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "SF")
                    {
                        // SF rows fill the SEBI fee combos.
                        ddlsebibasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] sebi = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlsebischeme.Value = sebi[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "IP")
                    {
                        // IP rows fill the IPFT combos.
                        ddlipftbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] ipft = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlipftscheme.Value = ipft[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "CL")
                    {

                        // CL rows fill the clearance charge combos.
                        ddlClearanceChargebasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] ClearanceCharge2 = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlClearanceChargescheme.Value = ClearanceCharge2[0, 0];

                    }


                    else if (dtcharge.Rows[i][0].ToString() == "CT")
                    {
                        // CT rows fill the CTT combos.
                        ddlCttbasis.Value = dtcharge.Rows[i][1].ToString();
                        string[,] Ctt = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlCttScheme.Value = Ctt[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "RM")
                    {
                        // RM rows fill the RMS combos.
                        ddlrmsbasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] RMSFEE = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlrmsScheme.Value = RMSFEE[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "EF")
                    {
                        // EF rows fill the exchange fee combos.
                        ddlExchangeFeebasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] ExchangeFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlExchangeFeeScheme.Value = ExchangeFee[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "TF")
                    {
                        // TF rows fill the trading fee combos.
                        ddlTradingFeebasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] TradingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlTradingFeeScheme.Value = TradingFee[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "XC")
                    {
                        // XC rows fill the clearing fee combos.
                        ddlClearingFeebasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] ClearingFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlClearingFeeScheme.Value = ClearingFee[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "XS")
                    {
                        // XS rows fill the settlement fee combos.
                        ddlSettlementFeebasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] SettlementFee = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlSettlementFeeScheme.Value = SettlementFee[0, 0];
                    }
                    else if (dtcharge.Rows[i][0].ToString() == "TI")
                    {
                        // TI rows fill the trade incentive combos.
                        ddlTradeIncentivebasic.Value = dtcharge.Rows[i][1].ToString();
                        string[,] TradeIncentive = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d", "ChargeGroup_Type='2' and ChargeGroup_Code='" + dtcharge.Rows[i][2].ToString() + "'", 1);
                        ddlTradeIncentiveScheme.Value = TradeIncentive[0, 0];
                    }
                }

                // A setup saved without a row for a charge still shows a value. The basis becomes
                // "2", the number the insert sends for Exclusive, and the scheme becomes the
                // literal Default Rates text, spaces inside the brackets included. These defaults
                // only apply when the first pass left the combo null.
                if (ddlClearanceChargebasis.Value == null)
                {
                    ddlClearanceChargebasis.Value = "2";
                }
                if (ddlClearanceChargescheme.Value == null)
                {
                    ddlClearanceChargescheme.Value = "Default Rates[DEFAULT   ]";
                }

                // CTT gets the same basis and scheme defaults when no CT row was saved.
                if (ddlCttbasis.Value == null)
                {
                    ddlCttbasis.Value = "2";
                }
                if (ddlCttScheme.Value == null)
                {
                    ddlCttScheme.Value = "Default Rates[DEFAULT   ]";
                }

                // Exchange fee gets the same defaults when no EF row was saved.
                if (ddlExchangeFeebasic.Value == null)
                {
                    ddlExchangeFeebasic.Value = "2";
                }
                if (ddlExchangeFeeScheme.Value == null)
                {
                    ddlExchangeFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }

                // Trading fee gets the same defaults when no TF row was saved.
                if (ddlTradingFeebasic.Value == null)
                {
                    ddlTradingFeebasic.Value = "2";
                }
                if (ddlTradingFeeScheme.Value == null)
                {
                    ddlTradingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }

                // Clearing and settlement fees only get the scheme default. Their basis combos
                // stay empty when no XC or XS row was saved.
                if (ddlClearingFeeScheme.Value == null)
                {
                    ddlClearingFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }

                if (ddlSettlementFeeScheme.Value == null)
                {
                    ddlSettlementFeeScheme.Value = "Default Rates[DEFAULT   ]";
                }

                // Trade incentive gets both defaults when no TI row was saved.
                if (ddlTradeIncentivebasic.Value == null)
                {
                    ddlTradeIncentivebasic.Value = "2";
                }
                if (ddlTradeIncentiveScheme.Value == null)
                {
                    ddlTradeIncentiveScheme.Value = "Default Rates[DEFAULT   ]";
                }

                // Looks up the from date through Session["KeyVal"]. When the request carried an
                // id, this equals ID. When it carried none, the session key may name a different
                // record from the rows just loaded.
                string[,] maindt = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + Session["KeyVal"].ToString() + "'", 1);
                if (maindt[0, 0] != "n")
                {
                    // Second pass only decides which basis combos stay editable and keeps the
                    // values from the first pass. For each saved row it reads the rule for that
                    // row's own group on the from date. All But Selected and Selected enable the
                    // combo; everything else, including a missing rule, disables it. The group
                    // column is compared untrimmed here, unlike the ltrim/rtrim match used for the
                    // default group.
                    for (int dtrow = 0; dtrow < dtcharge.Rows.Count; dtrow++)
                    {
                        #region first block

                        // Service tax rows check the ChargeTo column of Config_ServTax.
                        if (dtcharge.Rows[dtrow][0].ToString() == "ST")
                        {
                            string[,] servtax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + maindt[0, 0] + "' and isnull(ServTax_DateTo,'" + maindt[0, 0] +
                                                                     "')>='" + maindt[0, 0] + "' and ServTax_CompanyID='" + CompanyId + "' and ServTax_ExchangeSegmentID='" + CompanySegmentId + "' " +
                                                                     "and ServTax_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (servtax[0, 0] == "All But Selected")
                            {
                                ddlsevicetaxbasis.ClientEnabled = true;
                            }
                            else if (servtax[0, 0] == "All")
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;
                            }
                            else if (servtax[0, 0] == "Selected")
                            {
                                ddlsevicetaxbasis.ClientEnabled = true;
                            }
                            else if (servtax[0, 0] == "None")
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsevicetaxbasis.ClientEnabled = false;
                            }
                        }
                        #endregion
                        #region 2
                        else if (dtcharge.Rows[dtrow][0].ToString() == "SF")
                        {
                            // SEBI fee rows check Config_SebiFee.
                            string[,] data2 = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + maindt[0, 0] + "' and isnull(SebiFee_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and SebiFee_CompanyID='" + CompanyId + "' and SebiFee_ExchangeSegmentID='" + CompanySegmentId +
                                                                      "' and SebiFee_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data2[0, 0] == "All But Selected")
                            {
                                ddlsebibasis.ClientEnabled = true;
                            }
                            else if (data2[0, 0] == "All")
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                            else if (data2[0, 0] == "Selected")
                            {
                                ddlsebibasis.ClientEnabled = true;
                            }
                            else if (data2[0, 0] == "None")
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsebibasis.ClientEnabled = false;
                            }
                        }

                        #endregion
                        #region 3
                        else if (dtcharge.Rows[dtrow][0].ToString() == "DM")
                        {
                            // Demat rows check Config_DematCharges; here no comparison trims the
                            // rule text.
                            string[,] data3 = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + maindt[0, 0] + "' and isnull(DematCharges_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and DematCharges_CompanyID='" + CompanyId + "' and DematCharges_ExchangeSegmentID='" +
                                                                      CompanySegmentId + "' and DematCharges_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);

                            if (data3[0, 0] == "All But Selected")
                            {
                                ddldematbasis.ClientEnabled = true;
                            }
                            else if (data3[0, 0] == "All")
                            {
                                ddldematbasis.ClientEnabled = false;
                            }
                            else if (data3[0, 0] == "Selected")
                            {
                                ddldematbasis.ClientEnabled = true;
                            }
                            else if (data3[0, 0] == "None")
                            {
                                ddldematbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddldematbasis.ClientEnabled = false;
                            }
                        }
                        #endregion
                        #region 4
                        else if (dtcharge.Rows[dtrow][0].ToString() == "SD")
                        {
                            // Stamp duty rows check Config_StampDuty.
                            string[,] data4 = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + maindt[0, 0] + "' and isnull(StampDuty_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and StampDuty_CompanyID='" + CompanyId + "' and StampDuty_ExchangeSegmentID='" + CompanySegmentId +
                                                                      "' and StampDuty_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data4[0, 0] == "All But Selected")
                            {
                                ddlstampbasis.ClientEnabled = true;
                            }
                            else if (data4[0, 0] == "All")
                            {
                                ddlstampbasis.ClientEnabled = false;
                            }
                            else if (data4[0, 0] == "Selected")
                            {
                                ddlstampbasis.ClientEnabled = true;

                            }
                            else if (data4[0, 0] == "None")
                            {
                                ddlstampbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlstampbasis.ClientEnabled = false;
                            }
                        }
                        #endregion
                        #region 5
                        else if (dtcharge.Rows[dtrow][0].ToString() == "SX")
                        {
                            // STT rows check Config_STTRates.
                            string[,] data5 = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + maindt[0, 0] + "' and isnull(STTRates_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and STTRates_CompanyID='" + CompanyId + "' and STTRates_ExchangeSegmentID='" + CompanySegmentId +
                                                                      "' and STTRates_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data5[0, 0] == "All But Selected")
                            {
                                ddlsttbasis.ClientEnabled = true;
                            }
                            else if (data5[0, 0] == "All")
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }
                            else if (data5[0, 0] == "Selected")
                            {
                                ddlsttbasis.ClientEnabled = true;

                            }
                            else if (data5[0, 0] == "None")
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlsttbasis.ClientEnabled = false;
                            }
                        }
                        #endregion
                        #region 6
                        else if (dtcharge.Rows[dtrow][0].ToString() == "TX")
                        {
                            // Transaction charge rows check Config_TranCharge.
                            string[,] data6 = oDBEngine.GetFieldValue("Config_TranCharge", "TranCharge_ApplicableFor ", "TranCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(TranCharge_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and TranCharge_CompanyID='" + CompanyId + "' and TranCharge_ExchangeSegmentID='" + CompanySegmentId +
                                                                      "' and TranCharge_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data6[0, 0] == "All But Selected")
                            {
                                ddltransbasis.ClientEnabled = true;
                            }
                            else if (data6[0, 0] == "All")
                            {
                                ddltransbasis.ClientEnabled = false;
                            }
                            else if (data6[0, 0] == "Selected")
                            {
                                ddltransbasis.ClientEnabled = true;

                            }
                            else if (data6[0, 0] == "None")
                            {
                                ddltransbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddltransbasis.ClientEnabled = false;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "CL")
                        {
                            // Clearance rows check Config_ClearingCharge.
                            string[,] data16 = oDBEngine.GetFieldValue("Config_ClearingCharge", "ClearingCharge_ApplicableFor ", "ClearingCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(ClearingCharge_DateTo,'" + maindt[0, 0] +
                                                                      "')>='" + maindt[0, 0] + "' and ClearingCharge_CompanyID='" + CompanyId + "' and ClearingCharge_ExchangeSegmentID='" + CompanySegmentId +
                                                                      "' and ClearingCharge_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data16[0, 0] == "All But Selected")
                            {
                                ddlClearanceChargebasis.ClientEnabled = true;
                            }
                            else if (data16[0, 0] == "All")
                            {
                                ddlClearanceChargebasis.ClientEnabled = false;
                            }
                            else if (data16[0, 0] == "Selected")
                            {
                                ddlClearanceChargebasis.ClientEnabled = true;

                            }
                            else if (data16[0, 0] == "None")
                            {
                                ddlClearanceChargebasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlClearanceChargebasis.ClientEnabled = false;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "CT")
                        {
                            // CTT rows check Config_CTTRates.
                            string[,] data14 = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + maindt[0, 0] + "' and isnull(CTTRates_DateTo,'" + maindt[0, 0] +
                                                                     "')>='" + maindt[0, 0] + "' and CTTRates_CompanyID='" + CompanyId + "' and CTTRates_ExchangeSegmentID='" + CompanySegmentId +
                                                                     "' and CTTRates_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data14[0, 0] == "All But Selected")
                            {
                                ddlCttbasis.ClientEnabled = true;
                            }
                            else if (data14[0, 0] == "All")
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                            else if (data14[0, 0] == "Selected")
                            {
                                ddlCttbasis.ClientEnabled = true;
                            }
                            else if (data14[0, 0] == "None")
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlCttbasis.ClientEnabled = false;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "RM")
                        {
                            // RMS rows check Config_RMSFee, again through its RMSFee_SegmentID and
                            // RMSFee_ChargeGroup columns.
                            string[,] data17 = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + maindt[0, 0] + "' and isnull(RMSFee_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and RMSFee_CompanyID='" +
                                                CompanyId + "' and RMSFee_SegmentID='" + CompanySegmentId + "' and RMSFee_ChargeGroup='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);
                            if (data17[0, 0] == "All But Selected")
                            {
                                ddlrmsbasic.ClientEnabled = true;
                            }
                            else if (data17[0, 0] == "All")
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                            else if (data17[0, 0] == "Selected")
                            {
                                ddlrmsbasic.ClientEnabled = true;
                            }
                            else if (data17[0, 0] == "None")
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                            else
                            {
                                ddlrmsbasic.ClientEnabled = false;
                            }
                        }
                        else if (dtcharge.Rows[dtrow][0].ToString() == "GS")
                        {
                            // GST rows check the ChargeTo column of Config_GST.
                            string[,] data19 = oDBEngine.GetFieldValue("Config_GST", "GST_ChargeTo ", "GST_DateFrom<='" + maindt[0, 0] + "' and isnull(GST_DateTo,'" + maindt[0, 0] + "')>='" +
                                                                        maindt[0, 0] + "' and GST_CompanyID='" + CompanyId + "' and GST_ExchangeSegmentID='" + CompanySegmentId +
                                                                        "' and GST_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() + "'", 1);

                            if (data19[0, 0] == "All But Selected")
                            {
                                ddlGSTbasis.ClientEnabled = true;
                            }
                            else if (data19[0, 0] == "All")
                            {
                                ddlGSTbasis.ClientEnabled = false;
                            }
                            else if (data19[0, 0] == "Selected")
                            {
                                ddlGSTbasis.ClientEnabled = true;
                            }
                            else if (data19[0, 0] == "None")
                            {
                                ddlGSTbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlGSTbasis.ClientEnabled = false;
                            }
                        }
                        else if (dtcharge.Rows[dtrow][0].ToString() == "IP")
                        {
                            // IPFT rows check Config_IPFTCharge.
                            string[,] data21 = oDBEngine.GetFieldValue("Config_IPFTCharge", "IPFTCharge_ApplicableFor ", "IPFTCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(IPFTCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and IPFTCharge_CompanyID='" +
                                                                        CompanyId + "' and IPFTCharge_ExchangeSegmentID='" + CompanySegmentId + "' and IPFTCharge_ChargeGroupID='" + dtcharge.Rows[dtrow][2].ToString() +
                                                                        "'", 1);
                            if (data21[0, 0] == "All But Selected")
                            {
                                ddlipftbasis.ClientEnabled = true;
                            }
                            else if (data21[0, 0] == "All")
                            {
                                ddlipftbasis.ClientEnabled = false;
                            }
                            else if (data21[0, 0] == "Selected")
                            {
                                ddlipftbasis.ClientEnabled = true;
                            }
                            else if (data21[0, 0] == "None")
                            {
                                ddlipftbasis.ClientEnabled = false;
                            }
                            else
                            {
                                ddlipftbasis.ClientEnabled = false;
                            }
                        }

                        #region

                        else if (dtcharge.Rows[dtrow][0].ToString() == "EF")
                        {
                            {
                                // The five fee types have no rule table, so a saved row always
                                // makes its basis editable. Without a saved row, this loop leaves
                                // their ClientEnabled unchanged.
                                ddlExchangeFeebasic.ClientEnabled = true;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "TF")
                        {
                            {
                                // Trading fee rows are always editable.
                                ddlTradingFeebasic.ClientEnabled = true;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "XC")
                        {
                            {
                                // Clearing fee rows are always editable.
                                ddlClearingFeebasic.ClientEnabled = true;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "XS")
                        {
                            {
                                // Settlement fee rows are always editable.
                                ddlSettlementFeebasic.ClientEnabled = true;
                            }
                        }

                        else if (dtcharge.Rows[dtrow][0].ToString() == "TI")
                        {
                            {
                                // Trade incentive rows are always editable.
                                ddlTradeIncentivebasic.ClientEnabled = true;
                            }
                        }
                        #endregion
                    }
                }

                #endregion
            }
            else
            {
                // No saved rows, so the form shows the default group as the add path does. Only
                // eleven scheme combos are set here; the five fee scheme combos are left unset,
                // and nothing is written to the database on this branch.
                string[,] defaultscm = oDBEngine.GetFieldValue("Master_ChargeGroup", "(isnull(ChargeGroup_Name,''))+'[' + ChargeGroup_Code+']'as d,ltrim(rtrim(ChargeGroup_Code))",
                                                      "ChargeGroup_Type='2' and ChargeGroup_IsDefault='yes'", 2);

                ddlsebischeme.Value = defaultscm[0, 0];
                ddlipftscheme.Value = defaultscm[0, 0];
                ddldematscheme.Value = defaultscm[0, 0];
                ddlservicetaxscheme.Value = defaultscm[0, 0];
                ddlGSTscheme.Value = defaultscm[0, 0];
                ddlstampscheme.Value = defaultscm[0, 0];
                ddlsttscheme.Value = defaultscm[0, 0];
                ddltranscheme.Value = defaultscm[0, 0];
                ddlClearanceChargescheme.Value = defaultscm[0, 0];
                ddlCttScheme.Value = defaultscm[0, 0];
                ddlrmsScheme.Value = defaultscm[0, 0];

                // Resets the stored main id to 0 after ID was saved to the session above, so a
                // following empty-id request loads main id 0 rather than this record.
                Session["KeyVal"] = 0;
                // The from date comes from ID directly, so the reset just before does not affect
                // it.
                string[,] maindt = oDBEngine.GetFieldValue("Config_BrokerageMain", "BrokerageMain_FromDate", "BrokerageMain_ID='" + ID + "'", 1);
                if (maindt[0, 0] != "n")
                {

                    // From here the rules are read exactly as in the add path, with the same
                    // trimmed default group code and the same five-way mapping to basis and
                    // editability.
                    string[,] servtax = oDBEngine.GetFieldValue("Config_ServTax", "ServTax_ChargeTo ", "ServTax_DateFrom<='" + maindt[0, 0] + "' and isnull(ServTax_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                  "' and ServTax_CompanyID='" + CompanyId + "' and ServTax_ExchangeSegmentID='" + CompanySegmentId + "' " +
                                                  "and ltrim(rtrim(ServTax_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                    if (servtax[0, 0] == "All But Selected")
                    {
                        ddlsevicetaxbasis.Value = "Exclusive";
                        ddlsevicetaxbasis.ClientEnabled = true;
                    }
                    else if (servtax[0, 0] == "All")
                    {
                        ddlsevicetaxbasis.Value = "Exclusive";
                        ddlsevicetaxbasis.ClientEnabled = false;
                    }
                    else if (servtax[0, 0] == "Selected")
                    {
                        ddlsevicetaxbasis.Value = "Inclusive";
                        ddlsevicetaxbasis.ClientEnabled = true;
                    }
                    else if (servtax[0, 0] == "None")
                    {
                        ddlsevicetaxbasis.Value = "Inclusive";
                        ddlsevicetaxbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsevicetaxbasis.Value = "Not Applicable";
                        ddlsevicetaxbasis.ClientEnabled = false;
                    }

                    // SEBI fee rule for the default group.
                    string[,] data2 = oDBEngine.GetFieldValue("Config_SebiFee", "SebiFee_ApplicableFor ", "SebiFee_DateFrom<='" + maindt[0, 0] + "' and isnull(SebiFee_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                                                "' and SebiFee_CompanyID='" + CompanyId + "' and SebiFee_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(SebiFee_ChargeGroupID))='" +
                                                                                defaultscm[0, 1] + "'", 1);

                    if (data2[0, 0] == "All But Selected")
                    {
                        ddlsebibasis.ClientEnabled = true;
                        ddlsebibasis.Value = "Exclusive";
                    }

                    else if (data2[0, 0] == "All")
                    {
                        ddlsebibasis.ClientEnabled = false;
                        ddlsebibasis.Value = "Exclusive";
                    }
                    else if (data2[0, 0] == "Selected")
                    {
                        ddlsebibasis.ClientEnabled = true;
                        ddlsebibasis.Value = "Inclusive";
                    }
                    else if (data2[0, 0] == "None")
                    {
                        ddlsebibasis.Value = "Inclusive";
                        ddlsebibasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsebibasis.Value = "Not Applicable";
                        ddlsebibasis.ClientEnabled = false;
                    }
                    
                    // Demat rule for the default group; on this path no comparison trims the
                    // value, so every text must match exactly.
                    string[,] data3 = oDBEngine.GetFieldValue("Config_DematCharges", "DematCharges_ApplicableFor", "DematCharges_DateFrom<='" + maindt[0, 0] + "' and isnull(DematCharges_DateTo,'" + maindt[0, 0] +
                                                                                "')>='" + maindt[0, 0] + "' and DematCharges_CompanyID='" + CompanyId + "' and DematCharges_ExchangeSegmentID='" + CompanySegmentId +
                                                                                "' and ltrim(rtrim(DematCharges_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                    if (data3[0, 0] == "All But Selected")
                    {
                        ddldematbasis.Value = "Exclusive";
                        ddldematbasis.ClientEnabled = true;
                    }
                    else if (data3[0, 0] == "All")
                    {
                        ddldematbasis.Value = "Exclusive";
                        ddldematbasis.ClientEnabled = false;
                    }
                    else if (data3[0, 0] == "Selected")
                    {
                        ddldematbasis.Value = "Inclusive";
                        ddldematbasis.ClientEnabled = true;
                    }
                    else if (data3[0, 0] == "None")
                    {
                        ddldematbasis.Value = "Inclusive";
                        ddldematbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddldematbasis.Value = "Not Applicable";
                        ddldematbasis.ClientEnabled = false;
                    }


                    // Stamp duty rule for the default group.
                    string[,] data4 = oDBEngine.GetFieldValue("Config_StampDuty", "StampDuty_ApplicableFor", "StampDuty_DateFrom<='" + maindt[0, 0] + "' and isnull(StampDuty_DateTo,'" + maindt[0, 0] +
                                                                                "')>='" + maindt[0, 0] + "' and StampDuty_CompanyID='" + CompanyId + "' and StampDuty_ExchangeSegmentID='" + CompanySegmentId +
                                                                                "' and ltrim(rtrim(StampDuty_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                    if (data4[0, 0] == "All But Selected")
                    {
                        ddlstampbasis.Value = "Exclusive";
                        ddlstampbasis.ClientEnabled = true;
                    }
                    else if (data4[0, 0] == "All")
                    {
                        ddlstampbasis.Value = "Exclusive";
                        ddlstampbasis.ClientEnabled = false;
                    }
                    else if (data4[0, 0] == "Selected")
                    {
                        ddlstampbasis.Value = "Inclusive";
                        ddlstampbasis.ClientEnabled = true;
                    }
                    else if (data4[0, 0] == "None")
                    {
                        ddlstampbasis.Value = "Inclusive";
                        ddlstampbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlstampbasis.Value = "Not Applicable";
                        ddlstampbasis.ClientEnabled = false;
                    }

                    // STT rule for the default group.
                    string[,] data5 = oDBEngine.GetFieldValue("Config_STTRates", "STTRates_ApplicableFor ", "STTRates_DateFrom<='" + maindt[0, 0] + "' and isnull(STTRates_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                                                "' and STTRates_CompanyID='" + CompanyId + "' and STTRates_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(STTRates_ChargeGroupID))='" +
                                                                                defaultscm[0, 1] + "'", 1);

                    if (data5[0, 0] == "All But Selected")
                    {
                        ddlsttbasis.Value = "Exclusive";
                        ddlsttbasis.ClientEnabled = true;
                    }
                    else if (data5[0, 0] == "All")
                    {
                        ddlsttbasis.Value = "Exclusive";
                        ddlsttbasis.ClientEnabled = false;
                    }
                    else if (data5[0, 0] == "Selected")
                    {
                        ddlsttbasis.Value = "Inclusive";
                        ddlsttbasis.ClientEnabled = true;
                    }
                    else if (data5[0, 0] == "None")
                    {
                        ddlsttbasis.Value = "Inclusive";
                        ddlsttbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlsttbasis.Value = "Not Applicable";

                        ddlsttbasis.ClientEnabled = false;
                    }

                    // Transaction charge rule for the default group.
                    string[,] data6 = oDBEngine.GetFieldValue("Config_TranCharge", "TranCharge_ApplicableFor ", "TranCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(TranCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                                                "' and TranCharge_CompanyID='" + CompanyId + "' and TranCharge_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(TranCharge_ChargeGroupID))='" +
                                                                                defaultscm[0, 1] + "'", 1);
                    if (data6[0, 0] == "All But Selected")
                    {
                        ddltransbasis.Value = "Exclusive";
                        ddltransbasis.ClientEnabled = true;
                    }
                    else if (data6[0, 0] == "All")
                    {
                        ddltransbasis.Value = "Exclusive";
                        ddltransbasis.ClientEnabled = false;
                    }
                    else if (data6[0, 0] == "Selected")
                    {
                        ddltransbasis.Value = "Inclusive";
                        ddltransbasis.ClientEnabled = true;
                    }
                    else if (data6[0, 0] == "None")
                    {
                        ddltransbasis.Value = "Inclusive";
                        ddltransbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddltransbasis.Value = "Not Applicable";

                        ddltransbasis.ClientEnabled = false;
                    }

                    // Clearance rule from Config_ClearingCharge for the default group.
                    string[,] data16 = oDBEngine.GetFieldValue("Config_ClearingCharge", "ClearingCharge_ApplicableFor ", "ClearingCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(ClearingCharge_DateTo,'" + maindt[0, 0] +
                                                                                "')>='" + maindt[0, 0] + "' and ClearingCharge_CompanyID='" + CompanyId + "' and ClearingCharge_ExchangeSegmentID='" + CompanySegmentId +
                                                                                "' and ltrim(rtrim(ClearingCharge_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);
                    if (data16[0, 0] == "All But Selected")
                    {
                        ddlClearanceChargebasis.Value = "Exclusive";
                        ddlClearanceChargebasis.ClientEnabled = true;
                    }
                    else if (data16[0, 0] == "All")
                    {
                        ddlClearanceChargebasis.Value = "Exclusive";
                        ddlClearanceChargebasis.ClientEnabled = false;
                    }
                    else if (data16[0, 0] == "Selected")
                    {
                        ddlClearanceChargebasis.Value = "Inclusive";
                        ddlClearanceChargebasis.ClientEnabled = true;
                    }
                    else if (data16[0, 0] == "None")
                    {
                        ddlClearanceChargebasis.Value = "Inclusive";
                        ddlClearanceChargebasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlClearanceChargebasis.Value = "Not Applicable";
                        ddlClearanceChargebasis.ClientEnabled = false;
                    }

                    // CTT rule from Config_CTTRates for the default group.
                    string[,] data14 = oDBEngine.GetFieldValue("Config_CTTRates", "CTTRates_ApplicableFor ", "CTTRates_DateFrom<='" + maindt[0, 0] + "' and isnull(CTTRates_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                                                "' and CTTRates_CompanyID='" + CompanyId + "' and CTTRates_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(CTTRates_ChargeGroupID))='" +
                                                                                defaultscm[0, 1] + "'", 1);

                    if (data14[0, 0] == "All But Selected")
                    {
                        ddlCttbasis.Value = "Exclusive";
                        ddlCttbasis.ClientEnabled = true;
                    }
                    else if (data14[0, 0] == "All")
                    {
                        ddlCttbasis.Value = "Exclusive";
                        ddlCttbasis.ClientEnabled = false;
                    }
                    else if (data14[0, 0] == "Selected")
                    {
                        ddlCttbasis.Value = "Inclusive";
                        ddlCttbasis.ClientEnabled = true;
                    }
                    else if (data14[0, 0] == "None")
                    {
                        ddlCttbasis.Value = "Inclusive";
                        ddlCttbasis.ClientEnabled = false;
                    }
                    else
                    {
                        ddlCttbasis.Value = "Not Applicable";

                        ddlCttbasis.ClientEnabled = false;
                    }


                    // RMS rule for the default group, through the RMS table's own segment and
                    // group column names.
                    string[,] data17 = oDBEngine.GetFieldValue("Config_RMSFee", "RMSFee_ApplicableFor ", "RMSFee_DateFrom<='" + maindt[0, 0] + "' and isnull(RMSFee_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] +
                                                                                "' and RMSFee_CompanyID='" + CompanyId + "' and RMSFee_SegmentID='" + CompanySegmentId + "' and ltrim(rtrim(RMSFee_ChargeGroup))='" + defaultscm[0, 1] +
                                                                                "'", 1);
                    if (data17[0, 0] == "All But Selected")
                    {
                        ddlrmsbasic.Value = "Exclusive";
                        ddlrmsbasic.ClientEnabled = true;
                    }
                    else if (data17[0, 0] == "All")
                    {
                        ddlrmsbasic.Value = "Exclusive";
                        ddlrmsbasic.ClientEnabled = false;
                    }
                    else if (data17[0, 0] == "Selected")
                    {
                        ddlrmsbasic.Value = "Inclusive";
                        ddlrmsbasic.ClientEnabled = true;
                    }
                    else if (data17[0, 0] == "None")
                    {
                        ddlrmsbasic.Value = "Inclusive";
                        ddlrmsbasic.ClientEnabled = false;
                    }
                    else
                    {
                        ddlrmsbasic.Value = "Not Applicable";

                        ddlrmsbasic.ClientEnabled = false;
                    }

                    if (maindt[0, 0] != "n")
                    {
                        // GST rule for the default group, read from its ChargeTo column.
                        string[,] data19 = oDBEngine.GetFieldValue("Config_GST", "GST_ChargeTo ", "GST_DateFrom<='" + maindt[0, 0] + "' and isnull(GST_DateTo,'" + maindt[0, 0] + "')>='" +
                                                maindt[0, 0] + "' and GST_CompanyID='" + CompanyId + "' " +
                                                " and GST_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(GST_ChargeGroupID))='" + defaultscm[0, 1] + "'", 1);

                        if (data19[0, 0] == "All But Selected")
                        {
                            ddlGSTbasis.Value = "Exclusive";
                            ddlGSTbasis.ClientEnabled = true;
                        }
                        else if (data19[0, 0] == "All")
                        {
                            ddlGSTbasis.Value = "Exclusive";
                            ddlGSTbasis.ClientEnabled = false;
                        }
                        else if (data19[0, 0] == "Selected")
                        {
                            ddlGSTbasis.Value = "Inclusive";
                            ddlGSTbasis.ClientEnabled = true;
                        }
                        else if (data19[0, 0] == "None")
                        {
                            ddlGSTbasis.Value = "Inclusive";
                            ddlGSTbasis.ClientEnabled = false;
                        }
                        else
                        {
                            ddlGSTbasis.Value = "Not Applicable";
                            ddlGSTbasis.ClientEnabled = false;
                        }

                        // IPFT rule for the default group.
                        string[,] data21 = oDBEngine.GetFieldValue("Config_IPFTCharge", "IPFTCharge_ApplicableFor ", "IPFTCharge_DateFrom<='" + maindt[0, 0] + "' and isnull(IPFTCharge_DateTo,'" + maindt[0, 0] + "')>='" + maindt[0, 0] + "' and IPFTCharge_CompanyID='" +
                                                                    CompanyId + "' and IPFTCharge_ExchangeSegmentID='" + CompanySegmentId + "' and ltrim(rtrim(IPFTCharge_ChargeGroupID))='" + defaultscm[0, 1] +
                                                                    "'", 1);


                        if (data21[0, 0] == "All But Selected")
                        {
                            ddlipftbasis.ClientEnabled = true;
                            ddlipftbasis.Value = "Exclusive";
                        }
                        else if (data21[0, 0] == "All")
                        {
                            ddlipftbasis.ClientEnabled = false;
                            ddlipftbasis.Value = "Exclusive";
                        }
                        else if (data21[0, 0] == "Selected")
                        {
                            ddlipftbasis.ClientEnabled = true;
                            ddlipftbasis.Value = "Inclusive";
                        }
                        else if (data21[0, 0] == "None")
                        {
                            ddlipftbasis.ClientEnabled = false;
                            ddlipftbasis.Value = "Inclusive";
                        }
                        else
                        {
                            ddlipftbasis.Value = "Not Applicable";
                            ddlipftbasis.ClientEnabled = false;
                        }

                        // The five fee bases are set to Exclusive and editable without a rule
                        // lookup, as in the add path.
                        ddlExchangeFeebasic.Value = "Exclusive";
                        ddlExchangeFeebasic.ClientEnabled = true;
                        ddlTradingFeebasic.Value = "Exclusive";
                        ddlTradingFeebasic.ClientEnabled = true;
                        ddlClearingFeebasic.Value = "Exclusive";
                        ddlClearingFeebasic.ClientEnabled = true;
                        ddlSettlementFeebasic.Value = "Exclusive";
                        ddlSettlementFeebasic.ClientEnabled = true;
                        ddlTradeIncentivebasic.Value = "Exclusive";
                        ddlTradeIncentivebasic.ClientEnabled = true;
                    }

                    // On this branch the call only runs when the from date was found.
                    TabVisibility("Off");
                }
            }
        }
    }
}
