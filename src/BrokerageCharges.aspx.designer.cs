// The page's control fields, declared by the markup BrokerageCharges.aspx.

public partial class management_BrokerageCharges
{
    protected global::System.Web.UI.WebControls.HiddenField hddf1;
    protected global::DevExpress.Web.ASPxTabControl.ASPxPageControl ASPxPageControl1;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsevicetaxbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlGSTbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsttbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddltransbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlstampbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddldematbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsebibasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlipftbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlClearanceChargebasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlCttbasis;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlrmsbasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlExchangeFeebasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlTradingFeebasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlClearingFeebasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlSettlementFeebasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlTradeIncentivebasic;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlservicetaxscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlGSTscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsttscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddltranscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlstampscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddldematscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlsebischeme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlipftscheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlClearanceChargescheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlCttScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlrmsScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlExchangeFeeScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlTradingFeeScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlClearingFeeScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlSettlementFeeScheme;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox ddlTradeIncentiveScheme;
}
