/*
 * Saves a brokerage charge setup from a form of paired "basis" and "scheme" dropdowns, either
 * updating an existing record or inserting a new one through a stored procedure. The session value
 * "KeyVal" picks the path: nonzero updates the record it names, and zero inserts a record under an
 * id cut from the "id" query string. Each charge type adds a basis parameter, which becomes a
 * database NULL when nothing is selected, and a group parameter, which becomes a single space. The
 * segment text and the numeric segment in session decide which charge types are read from the form
 * and which get blank defaults. A browser alert reports the result, and only the insert path
 * catches errors.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using DevExpress.Web.ASPxGridView;
using System.Xml.Schema;
using System.Xml.Serialization;

public partial class management_BrokerageCharges : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs on the Save button postback. It first fills the page fields createuser, lastmodifyuser,
    /// modifydate and createdate from session and from oDBEngine.GetDate(). It then builds either a
    /// BrokerageChargeUpdate or a BrokerageChargeInsert command on a fresh connection and runs it
    /// once. Both commands receive the same set of parameter names, added in a different order and
    /// with a few different defaults. Session entries "userid", "KeyVal" and "userlastsegment" must
    /// be present and numeric. A missing one throws NullReferenceException on ToString, and a
    /// non-numeric one throws FormatException when parsed.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {

        Convert.ToInt32(HttpContext.Current.Session["userid"].ToString());
        // The creating user is the session user id as text, and it is sent on both paths. On an
        // update, the editing user therefore also goes out under the create-user parameter name.
        createuser = HttpContext.Current.Session["userid"].ToString();
        // KeyVal decides the path here and again in the next two checks, each of which parses the
        // session string anew. Example: "0" gives an empty lastmodifyuser and modifydate and leads
        // to the insert path. "57" sets both values and leads to the update of record 57. A null
        // KeyVal throws before anything is saved.
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            // Only a change to an existing record gets a modifying user. On the insert path this
            // field is left as an empty string.
            lastmodifyuser = HttpContext.Current.Session["userid"].ToString();
        }
        else
        {
            // The insert path stores an empty string here, not null.
            lastmodifyuser = "";
        }
        // The modify date is whatever oDBEngine.GetDate() returns, turned into text by its
        // ToString. The insert path leaves it as an empty string.
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
            modifydate = oDBEngine.GetDate().ToString();
        else
            modifydate = "";
        // This is the update branch. It is not wrapped in a try, so an exception from the session
        // values, the Segment field, the connection or the procedure leaves the handler without
        // registering any alert.
        if (Int32.Parse(HttpContext.Current.Session["KeyVal"].ToString()) != 0)
        {
            // The update also sets createdate to the current GetDate() value, and that value is
            // sent as @ChargeSetup_CreateDateTime further down. On this path the create-date
            // parameter therefore carries the time of this save.
            createdate = oDBEngine.GetDate().ToString();
            #region Update
            // The connection string comes from the appSettings key "DBConnectionDefault", and the
            // insert path reads the same key, so both commands run against the same database.
            string connectionString = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"];
            // The using blocks dispose the command and the connection even when ExecuteNonQuery
            // throws, and disposing closes the connection. The explicit Close near the end runs
            // only when the call succeeds.
            using (SqlConnection myCon = new SqlConnection(connectionString))
            {

                // "BrokerageChargeUpdate" is used as a procedure name because of the CommandType
                // set on the next line.
                using (SqlCommand myCommand = new SqlCommand("BrokerageChargeUpdate", myCon))
                {
                    // With StoredProcedure, SqlClient binds each parameter by its name. The order
                    // of the AddWithValue calls below therefore does not need to match the
                    // procedure's declaration, which is why the insert path can add the same names
                    // in another order.
                    myCommand.CommandType = CommandType.StoredProcedure;
                    // The record key is the KeyVal session string itself, which the check above
                    // has already parsed as a nonzero int. AddWithValue infers a string type from
                    // it, and the server converts it if the procedure declares another type.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_MainID", HttpContext.Current.Session["KeyVal"].ToString());


                    // This is the basis pattern used for each basis parameter on this path. When
                    // an item is selected, the control's own Value property is passed, with its
                    // SQL type inferred from the runtime value. When nothing is selected,
                    // SqlInt16.Null is passed, which AddWithValue types as SmallInt and sends as a
                    // database NULL.
                    if (ddlsevicetaxbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", System.Data.SqlTypes.SqlInt16.Null);

                    // The GST basis follows the same rule, and it is added on both paths with no
                    // segment condition.
                    if (ddlGSTbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_GSTBasis", ddlGSTbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_GSTBasis", System.Data.SqlTypes.SqlInt16.Null);

                    // On update, the STT basis and group are always taken from their dropdowns,
                    // whatever the segment. The insert path instead chooses between STT and CTT by
                    // the segment text.
                    if (ddlsttbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", System.Data.SqlTypes.SqlInt16.Null);


                    // The transaction, stamp duty, SEBI fee, IPFT and demat basis values below are
                    // also unconditional on both paths.
                    if (ddltransbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", ddltransbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                    if (ddlstampbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", System.Data.SqlTypes.SqlInt16.Null);

                    if (ddlsebibasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                    if (ddlipftbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", ddlipftbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", System.Data.SqlTypes.SqlInt16.Null);

                    if (ddldematbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                    // This is the scheme pattern used for each group parameter on this path. The
                    // value sent is SelectedItem.Value, not the control's Value property. When
                    // nothing is selected, the fallback is the one-character string " " rather
                    // than NULL, so an unselected scheme reaches the procedure as text while an
                    // unselected basis reaches it as NULL.
                    if (ddlservicetaxscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", ddlservicetaxscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");

                    if (ddlGSTscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_GSTGroup", ddlGSTscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_GSTGroup", " ");

                    // The STT group is added here without a segment test, matching the STT basis
                    // above.
                    if (ddlsttscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", ddlsttscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");

                    if (ddltranscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", ddltranscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", " ");

                    if (ddlstampscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", ddlstampscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");

                    if (ddldematscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", ddldematscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", " ");

                    if (ddlsebischeme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", ddlsebischeme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");

                    if (ddlipftscheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", ddlipftscheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", " ");
                    // On update, CreateUser and CreateDateTime hold the current user and the time
                    // set earlier in this branch, not values read back from the stored record.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                    myCommand.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);

                    // The clearance charge group and basis are added with no segment condition, on
                    // this path and on the insert path.
                    if (ddlClearanceChargescheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", ddlClearanceChargescheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", " ");

                    if (ddlClearanceChargebasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeBasis", ddlClearanceChargebasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                    // CTT is also unconditional on update, so an update sends STT and CTT values
                    // together. The insert path sends only one of the two from the form.
                    if (ddlCttScheme.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", ddlCttScheme.SelectedItem.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");


                    // As with the other basis parameters, an unselected CTT basis is sent as a
                    // SmallInt NULL.
                    if (ddlCttbasis.SelectedItem != null)
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);
                    else
                        myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", System.Data.SqlTypes.SqlInt16.Null);

                    // Segment is a string field of this page. String.Contains is ordinal and
                    // case-sensitive, so only the upper-case text "COMM" anywhere in the value
                    // matches, and a lower-case "comm" does not. A null Segment throws
                    // NullReferenceException here, with no catch on this path.
                    if (Segment.Contains("COMM"))
                    {
                        // The RMS dropdowns are read only for a segment containing "COMM".
                        // Otherwise their selections are not used at all.
                        if (ddlrmsbasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);

                        if (ddlrmsScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                    }
                    else
                    {
                        // For other segments, both RMS names are still added, with a NULL basis
                        // and a space group, so the procedure always receives them.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");

                    }
                    // This test re-reads and re-parses the "userlastsegment" session value for
                    // each comparison, and it stops at the first match. It is true for 15, 30, 33,
                    // 34, 35, 38, 39, 40, 42 through 62, and 65 through 71, which makes 36 ids.
                    // For example, 41, 63 and 64 are false, while 42 and 65 are true.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                    {
                        // When the segment id is in the list, the exchange fee basis and scheme
                        // come from their dropdowns, using the usual NULL and space fallbacks when
                        // nothing is selected.
                        if (ddlExchangeFeebasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                        if (ddlExchangeFeeScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", ddlExchangeFeeScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                    }
                    else
                    {
                        // When the id is outside the list, both exchange fee names are still sent,
                        // as a NULL basis and a space group, whatever the dropdowns show.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");

                    }
                    // The trading fee uses the identical id list. Any change to the allowed ids
                    // has to be repeated in each copy of this condition, on both the update and
                    // the insert path, or the fee types will stop agreeing on which segments they
                    // apply to.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                    {
                        // When the id is in the list, the trading fee basis is read from the form
                        // and falls back to NULL.
                        if (ddlTradingFeebasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        if (ddlTradingFeeScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", ddlTradingFeeScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                    }
                    else
                    {
                        // When the id is outside the list, the trading fee gets the same blank
                        // pair as the exchange fee above.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");

                    }
                    // The clearing fee uses the same 36 ids. Example: with userlastsegment 40, the
                    // clearing dropdowns are read; with 41, NULL and " " are sent.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                    {
                        // The clearing fee basis and scheme are read only inside this branch.
                        if (ddlClearingFeebasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        if (ddlClearingFeeScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", ddlClearingFeeScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                    }
                    else
                    {
                        // The clearing fee defaults mirror the other fee defaults, so the
                        // procedure receives both names either way.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");

                    }
                    // The settlement fee uses the same id list once more, again parsed afresh for
                    // each comparison.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                    {
                        // When the id is in the list, the settlement fee basis is read from the
                        // form, or sent as NULL when nothing is selected.
                        if (ddlSettlementFeebasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        if (ddlSettlementFeeScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", ddlSettlementFeeScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                    }
                    else
                    {
                        // When the id is outside the list, the settlement fee gets blank defaults.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");

                    }
                    // The trade incentive list is the same id list as the four fee blocks above.
                    if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                    {
                        // When the id is in the list, the trade incentive basis and scheme are
                        // read from the form with the usual fallbacks.
                        if (ddlTradeIncentivebasic.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                        if (ddlTradeIncentiveScheme.SelectedItem != null)
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", ddlTradeIncentiveScheme.SelectedItem.Value);
                        else
                            myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                    }
                    else
                    {
                        // When the id is outside the list, the trade incentive gets a NULL basis
                        // and a space group.
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                        myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");

                    }
                    // PageSegment is the numeric session segment, parsed to an int and so typed as
                    // Int. The next parameter is the Segment text, so the procedure receives both
                    // forms.
                    myCommand.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));
                    myCommand.Parameters.AddWithValue("@ChargeSetup_segment", Segment);
                    // The connection opens only after every parameter has been added, so it is
                    // held just for the single ExecuteNonQuery. Success is judged only by the
                    // absence of an exception, whatever row count comes back.
                    myCon.Open();
                    myCommand.ExecuteNonQuery();
                    myCon.Close();
                }
            }
            #endregion

            // The alert is registered as a startup script under key "JScript14" and runs in the
            // browser when the reloaded page loads. The insert success and failure alerts use
            // other keys, so each registration is distinct.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript14", "<script language='javascript'>alert('Successfully Saved');</script>");

        }
        else
        {
            // Insert path. Every failure in here, from a missing query string to a database error,
            // is caught below, which clears the hidden field and tells the user nothing was saved.
            try
            {
                // The "id" query string must be present; when it is missing the call throws and
                // the catch reports that nothing is saved.
                string url1 = Request.QueryString["id"].ToString();

                // The id is split on '/'. Example: "abc/12/345" gives three parts, so ar2 becomes
                // "12" and ar1 becomes "345".
                string[] f = url1.Split('/');


                // Only an id that contains at least one '/' sets ar2. Example: "12/" splits into
                // "12" and "", so ar2 is "12" and ar1 is empty.
                if (f.Length > 1)
                {

                    // The second-to-last part goes to the page field ar2, and the last part goes
                    // to ar1.
                    ar2 = f[f.Length - 2];
                    ar1 = f[f.Length - 1];

                }
                else
                {
                    // A single-part id such as "345" sets only ar1, and ar2 keeps whatever value
                    // the field already held. An empty id gives one empty part, so ar1 becomes "".
                    ar1 = f[f.Length - 1];
                }
                // The hidden field receives the new id before the insert runs, and the catch below
                // clears it. After the postback it therefore holds the id only when the whole try
                // block succeeded.
                hddf1.Value = ar1;
                // On insert, createdate is the current GetDate() text and is sent as
                // @ChargeSetup_CreateDateTime.
                createdate = oDBEngine.GetDate().ToString();
                // The creation time is also stored in session under "cdate" before the insert
                // runs, so it stays set even when the insert fails.
                Session["cdate"] = createdate;
                #region Insert
                    // The insert path uses the same appSettings key and the same using pattern as
                    // the update, so the connection is disposed even when the insert throws into
                    // the catch.
                    string connectionString = System.Configuration.ConfigurationSettings.AppSettings["DBConnectionDefault"];
                    using (SqlConnection myCon = new SqlConnection(connectionString))
                    {

                        using (SqlCommand myCommand = new SqlCommand("BrokerageChargeInsert", myCon))
                        {
                            myCommand.CommandType = CommandType.StoredProcedure;
                            // The new record's key is ar1, the last slash-separated part of the
                            // query string, sent as a string. Example: "abc/12/345" inserts under
                            // "345".
                            myCommand.Parameters.AddWithValue("@ChargeSetup_MainID", ar1);


                            // The basis parameters on this path follow the update rule: the
                            // control's Value when an item is selected, and a SmallInt NULL when
                            // none is.
                            if (ddlsevicetaxbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", ddlsevicetaxbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddlGSTbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_GSTBasis", ddlGSTbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_GSTBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddltransbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", ddltransbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddlstampbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", ddlstampbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddlsebibasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", ddlsebibasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddlipftbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", ddlipftbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddldematbasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", ddldematbasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                            // The group parameters fall back to " " exactly as on update.
                            if (ddlservicetaxscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", ddlservicetaxscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ServTaxGroup", " ");

                            if (ddlGSTscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_GSTGroup", ddlGSTscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_GSTGroup", " ");

                            if (ddltranscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", ddltranscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TranChargeGroup", " ");

                            if (ddlstampscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", ddlstampscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_StampDutyGroup", " ");

                            if (ddldematscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", ddldematscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_DematChargeGroup", " ");

                            if (ddlsebischeme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", ddlsebischeme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SEBIFeeGroup", " ");

                            if (ddlipftscheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", ddlipftscheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_IPFTGroup", " ");

                            // CreateUser and CreateDateTime come from the fields set before the
                            // try block and at the start of it.
                            myCommand.Parameters.AddWithValue("@ChargeSetup_CreateUser", createuser);
                            myCommand.Parameters.AddWithValue("@ChargeSetup_CreateDateTime", createdate);

                            // Clearance charge basis and group are sent unconditionally, as on
                            // update.
                            if (ddlClearanceChargebasis.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeBasis", ddlClearanceChargebasis.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeBasis", System.Data.SqlTypes.SqlInt16.Null);

                            if (ddlClearanceChargescheme.SelectedItem != null)
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", ddlClearanceChargescheme.SelectedItem.Value);
                            else
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearanceChargeGroup", " ");

                            // The insert decides between CTT and STT by the segment text. If
                            // Segment contains "COMM" or "CDX", CTT is read from the form and STT
                            // is blanked; otherwise STT is read and CTT is blanked. Example: a
                            // Segment containing "CDX" but not "COMM" gets CTT here but the
                            // default RMS values below.
                            if (Segment.Contains("COMM") || Segment.Contains("CDX"))
                            {

                                // For these segments, the CTT basis uses the normal NULL fallback.
                                if (ddlCttbasis.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", ddlCttbasis.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", System.Data.SqlTypes.SqlInt16.Null);

                                if (ddlCttScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", ddlCttScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", " ");

                                // Here the STT basis is sent as the string " ", not as
                                // SqlInt16.Null, so it reaches the procedure as text rather than
                                // NULL. The STT group likewise gets " ".
                                myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", " ");
                                myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");
                            }

                            else
                            {
								
                                // For other segments, STT is taken from the form with the usual
                                // NULL and space fallbacks.
                                if (ddlsttbasis.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", ddlsttbasis.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTBasis", System.Data.SqlTypes.SqlInt16.Null);

                                if (ddlsttscheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", ddlsttscheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_STTGroup", " ");

                                // In this branch, the blanked CTT values are empty strings, not
                                // the single space used for the blanked STT values in the branch
                                // above.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_CttBasis", "");
                                myCommand.Parameters.AddWithValue("@ChargeSetup_CttSchemeGroup", "");
                            }

                            // The RMS handling matches the update: only a Segment containing
                            // "COMM" reads the RMS dropdowns.
                            if (Segment.Contains("COMM"))
                            {
                                if (ddlrmsbasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", ddlrmsbasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);

                                if (ddlrmsScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", ddlrmsScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");
                            }
                            else
                            {
                                // For other segments, RMS goes out as a NULL basis and a space
                                // group.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_RMSBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_RMSGroup", " ");

                            }

                            // The exchange fee test uses the same 36 ids as on update, re-parsing
                            // the session value for each comparison. Because it runs inside the
                            // try, a missing or non-numeric value ends in the "Not Saved" alert.
                            if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                            {
                                // When the id is in the list, the exchange fee basis and scheme
                                // are read with the standard fallbacks.
                                if (ddlExchangeFeebasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", ddlExchangeFeebasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);

                                if (ddlExchangeFeeScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", ddlExchangeFeeScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");
                            }
                            else
                            {
                                // When the id is outside the list, the exchange fee gets blank
                                // defaults.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ExchangeFeeGroup", " ");

                            }
                            // PageSegment is added between the fee blocks here. Binding by name
                            // makes this position irrelevant to the procedure.
                            myCommand.Parameters.AddWithValue("@ChargeSetup_PageSegment", Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()));

                            // The trading fee uses the same id list, and it must be kept in step
                            // with the other copies.
                            if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                            {
                                if (ddlTradingFeebasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", ddlTradingFeebasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                if (ddlTradingFeeScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", ddlTradingFeeScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");
                            }
                            else
                            {
                                // When the id is outside the list, the trading fee gets defaults
                                // identical to those on update.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TradingFeeGroup", " ");

                            }
                            // The clearing fee uses the same id list.
                            if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                            {
                                if (ddlClearingFeebasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", ddlClearingFeebasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                if (ddlClearingFeeScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", ddlClearingFeeScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");
                            }
                            else
                            {
                                // When the id is outside the list, the clearing fee gets a NULL
                                // basis and a space group.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_ClearingFeeGroup", " ");

                            }
                            // The settlement fee uses the same id list.
                            if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                            {
                                if (ddlSettlementFeebasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", ddlSettlementFeebasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                if (ddlSettlementFeeScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", ddlSettlementFeeScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");
                            }
                            else
                            {
                                // When the id is outside the list, the settlement fee gets blank
                                // defaults.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_SettlementFeeGroup", " ");

                            }
                            // The trade incentive list is the same whitelist again, matching the
                            // update path.
                            if (Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 15 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 30 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 33 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 34 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 35 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 38 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 39 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 40 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 42 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 43 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 44 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 45 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 46 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 47 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 48 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 49 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 50 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 51 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 52 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 53 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 54 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 55 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 56 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 57 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 58 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 59 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 60 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 61 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 62 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 65 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 66 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 67 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 68 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 69 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 70 || Convert.ToInt32(HttpContext.Current.Session["userlastsegment"].ToString()) == 71)
                            {
                                // When the id is in the list, the trade incentive is read with the
                                // standard fallbacks.
                                if (ddlTradeIncentivebasic.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", ddlTradeIncentivebasic.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                                if (ddlTradeIncentiveScheme.SelectedItem != null)
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", ddlTradeIncentiveScheme.SelectedItem.Value);
                                else
                                    myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");
                            }
                            else
                            {
                                // When the id is outside the list, the trade incentive gets a NULL
                                // basis and a space group.
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveBasis", System.Data.SqlTypes.SqlInt16.Null);
                                myCommand.Parameters.AddWithValue("@ChargeSetup_TradeIncentiveGroup", " ");

                            }
                            // The Segment text is the last parameter added. Together with
                            // PageSegment it completes the same name set as the update.
                            myCommand.Parameters.AddWithValue("@ChargeSetup_segment", Segment);
                            // The connection opens once every parameter is in place, and the
                            // procedure runs a single time. A database error here jumps to the
                            // catch before TabVisibility and the success alert.
                            myCon.Open();
                            myCommand.ExecuteNonQuery();
                            myCon.Close();
                        }
                    }
                #endregion
                // TabVisibility is called with "on" only after the insert returns without
                // throwing. Because the call sits inside the try, an exception from it still leads
                // to the catch, which clears the hidden field and shows "Not Saved" after the row
                // has been written.
                TabVisibility("on");
                // The insert success alert is registered under its own key, "JScript15".
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript15", "<script language='javascript'>alert('Successfully Saved');</script>");
            }
            catch (Exception ex)
            {
                // Clearing the hidden field undoes the id written before the insert, so the page
                // does not carry an id for a record that this request did not report as saved.
                hddf1.Value = "";
                // The failure alert shows a fixed message under key "JScript16". The exception's
                // details are not shown to the user or passed anywhere by this handler.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "JScript16", "<script language='javascript'>alert('Not Saved');</script>");
            }
        }
    }
}
