// One test for each thing the charges page does, then the rules they rest on. The data set (db/2-data.sql) gives the
// rate rows: on NSE-CM (segment 1) DEFAULT service tax is "All But Selected", GST "All", SEBI fee "Selected",
// demat "None", and SPECIAL service tax "None"; there is no CTT rate row there.
public class PageTests
{
    /// <summary>
    /// Scheme values are compared exactly as the page returns them, padded with spaces to ten
    /// characters ("SPECIAL   " is padded the same way), so a trimmed "DEFAULT" would not match.
    /// </summary>
    const string Default = "DEFAULT   ";
    /// <summary>
    /// The order matters: the first eleven ids are charge schemes and the last five are the fee
    /// schemes, which is why the slice Schemes[..11] leaves the fee schemes out.
    /// </summary>
    static readonly string[] Schemes = ["ddlservicetaxscheme", "ddlGSTscheme", "ddlsttscheme", "ddltranscheme", "ddlstampscheme",
        "ddldematscheme", "ddlsebischeme", "ddlipftscheme", "ddlClearanceChargescheme", "ddlCttScheme", "ddlrmsScheme",
        "ddlExchangeFeeScheme", "ddlTradingFeeScheme", "ddlClearingFeeScheme", "ddlSettlementFeeScheme", "ddlTradeIncentiveScheme"];

    [Fact]
    public async Task Opening_a_saved_plan_shows_its_charges_enabled_as_the_rate_rows_say()
    {
        // Each tuple is a saved charge as (charge code, basis, scheme); codes left out here, such
        // as SX or DM, have no saved row for this plan.
        Db.Plan(901, ("ST", 1, "SPECIAL"), ("GS", 2, "DEFAULT"), ("SF", 1, "DEFAULT"), ("SD", 2, "DEFAULT"), ("CT", 3, "DEFAULT"));
        var b = await Browser.SignIn("901");

        Assert.Equal("SPECIAL   ", b.Value("ddlservicetaxscheme"));
        Assert.Equal(Default, b.Value("ddlGSTscheme"));
        // The bases shown are the saved ones, even where they differ from the rate row: ST holds 1
        // although DEFAULT service tax would give 2.
        Assert.Equal(["1", "2", "1", "2", "3"],
            new[] { "ddlsevicetaxbasis", "ddlGSTbasis", "ddlsebibasis", "ddlstampbasis", "ddlCttbasis" }.Select(b.Value));
        // Whether a basis is enabled follows the rate row of the chosen scheme, not the saved
        // basis: "None" and "All" disable it, "Selected" and "All But Selected" leave it enabled.
        Assert.True(b.Disabled("ddlsevicetaxbasis"));   // None
        Assert.True(b.Disabled("ddlGSTbasis"));         // All
        Assert.False(b.Disabled("ddlsebibasis"));       // Selected
        Assert.False(b.Disabled("ddlstampbasis"));      // All But Selected
        Assert.True(b.Disabled("ddlCttbasis"));         // no rate row in force
    }

    [Fact]
    public async Task Opening_a_plan_with_no_charges_shows_the_default_scheme_everywhere()
    {
        Db.Plan(902);
        var b = await Browser.SignIn("902");

        Assert.All(Schemes[..11], s => Assert.Equal(Default, b.Value(s)));   // the fee schemes are left unchosen
        Assert.Equal("2", b.Value("ddlsevicetaxbasis"));   // the rate row in force on the plan's from-date
        // The default option must be both selected and labelled with its padded code inside
        // literal brackets, which are escaped for the regex.
        Assert.Matches($"<option value=\"{Default}\" selected=\"selected\">\\s*Default Rates\\[{Default}\\]\\s*</option>", b.Html);
    }

    [Fact]
    public async Task Adding_a_plan_writes_its_default_charges_and_goes_on_to_the_plan()
    {
        Db.Plan(903);
        var b = await Browser.SignIn("ADD/903");

        Assert.Equal("BrokerageMain.aspx?id=903", b.RedirectedTo);
        // Charges are read back keyed by charge code as "basis/scheme"; the bases follow the rate
        // rows: 2 for "All" and "All But Selected", 1 for "Selected" and "None".
        var charges = Db.Charges(903);
        Assert.Equal("2/DEFAULT", charges["ST"]);   // All But Selected
        Assert.Equal("2/DEFAULT", charges["GS"]);   // All
        Assert.Equal("1/DEFAULT", charges["SF"]);   // Selected
        Assert.Equal("1/DEFAULT", charges["DM"]);   // None
    }

    [Fact]
    public async Task Saving_a_plan_with_no_charges_inserts_them()
    {
        Db.Plan(904);
        var b = await Browser.SignIn("904");
        // Only the GST scheme is changed; the other charges are still written, with ST taking
        // basis 2 from its DEFAULT rate row.
        await b.Save(new() { ["ddlGSTscheme"] = "SPECIAL   " });

        Assert.Contains("alert('Successfully Saved')", b.Html);
        var charges = Db.Charges(904);
        Assert.Equal("2/DEFAULT", charges["ST"]);
        Assert.Equal("2/SPECIAL", charges["GS"]);
    }

    [Fact]
    public async Task Saving_a_plan_with_charges_updates_them()
    {
        Db.Plan(905, ("ST", 1, "SPECIAL"), ("GS", 2, "DEFAULT"));
        var b = await Browser.SignIn("905");
        // ST moves from 1/SPECIAL to 2/DEFAULT, while GS, which the form leaves alone, keeps its
        // saved 2/DEFAULT.
        await b.Save(new() { ["ddlservicetaxscheme"] = Default, ["ddlsevicetaxbasis"] = "2" });

        Assert.Contains("alert('Successfully Saved')", b.Html);
        var charges = Db.Charges(905);
        Assert.Equal("2/DEFAULT", charges["ST"]);
        Assert.Equal("2/DEFAULT", charges["GS"]);
    }

    [Fact]
    public async Task Choosing_a_scheme_looks_up_its_basis()
    {
        Db.Plan(906, ("ST", 1, "SPECIAL"));
        var b = await Browser.SignIn("906");

        // The reply is "basis~state": the basis is 2 for "All" and "All But Selected" and 1
        // otherwise, and the state is 2 exactly where the basis is shown disabled ("None", "All");
        // with no rate row both are 0.
        Assert.EndsWith("{\"cpSerTax\":\"2~1\"}", await b.Callback("ddlsevicetaxbasis", Default));   // All But Selected
        Assert.EndsWith("{\"cpSerTax\":\"1~2\"}", await b.Callback("ddlsevicetaxbasis", "SPECIAL"));  // None
        Assert.EndsWith("{\"cpSTTTax\":\"2~2\"}", await b.Callback("ddlsttbasis", Default));           // All
        Assert.EndsWith("{\"cpSebiFee\":\"1~1\"}", await b.Callback("ddlsebibasis", Default));         // Selected
        Assert.EndsWith("{\"cpCttCharge\":\"0~0\"}", await b.Callback("ddlCttbasis", Default));        // no rate row
    }

    [Fact]
    public async Task The_page_is_laid_out_for_the_segment()
    {
        Db.Plan(907);
        // Each segment name is paired with the layout key the page passes to Segmenthideshow.
        foreach (var (name, split) in new[] { ("MCX-COMM", "commcdx"), ("NSE-CDX", "cdx"), ("NSE-CM", "cm"), ("NSE-FO", "cmfo"),
                                              ("IFSC-COMM", "comminx"), ("OTHER", "commint") })
        {
            // Only MCX-COMM is signed in with exchange segment 10, and only it expects fee layout
            // 2 and the extra MCX script.
            var b = await Browser.SignIn("907", name, exchangeSegment: name == "MCX-COMM" ? 10 : 1);
            Assert.Contains($"<script>Segmenthideshow('{split}');</script>", b.Html);
            Assert.Equal(name == "MCX-COMM", b.Html.Contains("<script>SegmenShowMCXCOMM();</script>"));
            var fee = name == "MCX-COMM" ? 2 : 1;
            foreach (var script in new[] { "ExchageFeehideshow", "TradingFeehideshow", "ClearingFeehideshow", "SettlementFeehideshow", "TradeIncentivehideshow" })
                Assert.Contains($"<script>{script}('{fee}');</script>", b.Html);
        }
    }

    [Fact]
    public async Task Without_a_session_the_page_signs_off_and_loads_nothing()
    {
        // No SignIn, so the request carries no session.
        var b = new Browser();
        await b.Open("BrokerageCharges.aspx?id=1");

        Assert.Contains("<script>SignOff();</script>", b.Html);
        Assert.DoesNotContain("Segmenthideshow('", b.Html);
        // With no session every scheme list is empty, so each value reads as an empty string
        // rather than DEFAULT.
        Assert.All(Schemes, s => Assert.Equal("", b.Value(s)));
    }

    [Fact]
    public async Task Saving_keeps_the_charges_of_the_segment()
    {
        var fees = new[] { "EF", "TF", "XC", "XS", "TI" };
        // Saves a fresh plan with every scheme set to DEFAULT under the given segment settings and
        // returns what was stored.
        async Task<Dictionary<string, string>> Save(int plan, string segmentName, int lastSegment, int exchangeSegment,
                                                    params (string, int, string)[] saved)
        {
            Db.Plan(plan, saved);
            var b = await Browser.SignIn(plan.ToString(), segmentName, lastSegment, exchangeSegment);
            await b.Save(Schemes.ToDictionary(s => s, s => Default));
            return Db.Charges(plan);
        }

        // Last segment 15 with exchange segment 10 stores the five fee charges plus CT and RM, but
        // no SX.
        var commodity = await Save(911, "MCX-COMM", 15, 10);   // insert
        Assert.Empty(fees.Append("CT").Append("RM").Except(commodity.Keys));
        Assert.DoesNotContain("SX", commodity.Keys);

        // The cash segment is the mirror case: SX is stored, and none of the fee charges, CT or
        // RM.
        var cash = await Save(912, "NSE-CM", 1, 1);   // insert
        Assert.Contains("SX", cash.Keys);
        Assert.Empty(fees.Append("CT").Append("RM").Intersect(cash.Keys));

        // The saved ST row turns this save into an update; last segment 52 must still store all
        // five fee charges.
        var segment52 = await Save(913, "NSE-CM", 52, 1, ("ST", 1, "DEFAULT"));   // update, as the insert saves it
        Assert.Empty(fees.Except(segment52.Keys));
    }

    [Fact]
    public async Task A_save_whose_insert_fails_writes_nothing_and_says_so()
    {
        Db.Plan(914);
        var b = await Browser.SignIn("914");
        Db.Delete(914);   // the plan is gone before Save, so the procedure can't store its charges
        await b.Save();

        Assert.DoesNotContain("Successfully Saved", b.Html);
        Assert.Contains("alert('Not Saved')", b.Html);
        Assert.Empty(Db.Charges(914));
    }
}
