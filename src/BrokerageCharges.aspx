<%@ Page Language="C#" AutoEventWireup="true" Inherits="management_BrokerageCharges" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxTabControl" TagPrefix="dxtc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Brokerage Charges</title>
    <script type="text/javascript">
        function SignOff() { window.location = 'SignIn.aspx'; }
        function ShowRow(id, show) { document.getElementById(id).style.display = show ? '' : 'none'; }
        // A scheme change asks its basis list for the basis and state its rate rows give.
        function SchemeChanged(basis, scheme) { document.getElementById(basis).PerformCallback(scheme.value); }
        // val~CliEna: val 1, 2 or 3 becomes the basis (0 leaves it); CliEna 1 enables, 2 disables (0 leaves it).
        function BasisEndCallback(s) {
            for (var k in s) {
                if (k.indexOf('cp') != 0) continue;
                var p = String(s[k]).split('~');
                if (p[0] == '1' || p[0] == '2' || p[0] == '3') s.SetValue(p[0]);
                if (p[1] == '1') s.SetEnabled(true);
                if (p[1] == '2') s.SetEnabled(false);
            }
        }
        function Segmenthideshow(split) {
            var comm = split == 'commcdx' || split == 'comminx' || split == 'commint';
            if (comm || split == 'cdx') { ShowRow('trCTT', true); ShowRow('trSTT', false); }
            if (split == 'cm' || split == 'cmfo') { ShowRow('trCTT', false); ShowRow('trSTT', true); }
            ShowRow('trRMS', comm);
            if (comm) ShowRow('trClearanceCharge', false);
        }
        function SegmenShowMCXCOMM() { ShowRow('trClearanceCharge', true); }
        function ExchageFeehideshow(v) { ShowRow('trExchangeFee', v == '2'); }
        function TradingFeehideshow(v) { ShowRow('trTradingFee', v == '2'); }
        function ClearingFeehideshow(v) { ShowRow('trClearingFee', v == '2'); }
        function SettlementFeehideshow(v) { ShowRow('trSettlementFee', v == '2'); }
        function TradeIncentivehideshow(v) { ShowRow('trTradeIncentive', v == '2'); }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HiddenField ID="hddf1" runat="server" />
        <asp:SqlDataSource ID="dsChargeGroup" runat="server" ConnectionString="<%$ AppSettings:DBConnectionDefault %>"
            SelectCommand="select ChargeGroup_Code, isnull(ChargeGroup_Name,'')+'['+ChargeGroup_Code+']' as d from Master_ChargeGroup where ChargeGroup_Type=@ChargeGroup_Type order by ChargeGroup_Name">
            <SelectParameters>
                <asp:Parameter Name="ChargeGroup_Type" DefaultValue="2" />
            </SelectParameters>
        </asp:SqlDataSource>
        <dxtc:ASPxPageControl ID="ASPxPageControl1" runat="server" ActiveTabIndex="1">
            <dxtc:TabPage Name="General" Text="General" runat="server"></dxtc:TabPage>
            <dxtc:TabPage Name="Charges" Text="Charges" runat="server">
                <table>
                    <tr><th>Charge</th><th>Scheme</th><th>Basis</th></tr>
                    <tr id="trServTax">
                        <td>Service Tax</td>
                        <td><dxe:ASPxComboBox ID="ddlservicetaxscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlsevicetaxbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlsevicetaxbasis" runat="server" OnCallback="ddlsevicetaxbasis_Callback" OnCustomJSProperties="ddlsevicetaxbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trGST">
                        <td>GST</td>
                        <td><dxe:ASPxComboBox ID="ddlGSTscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlGSTbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlGSTbasis" runat="server" OnCallback="ddlGSTbasis_Callback" OnCustomJSProperties="ddlGSTbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trSTT">
                        <td>STT</td>
                        <td><dxe:ASPxComboBox ID="ddlsttscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlsttbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlsttbasis" runat="server" OnCallback="ddlsttbasis_Callback" OnCustomJSProperties="ddlsttbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trTranCharge">
                        <td>Transaction Charges</td>
                        <td><dxe:ASPxComboBox ID="ddltranscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddltransbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddltransbasis" runat="server" OnCallback="ddltransbasis_Callback" OnCustomJSProperties="ddltransbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trStampDuty">
                        <td>Stamp Duty</td>
                        <td><dxe:ASPxComboBox ID="ddlstampscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlstampbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlstampbasis" runat="server" OnCallback="ddlstampbasis_Callback" OnCustomJSProperties="ddlstampbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trDemat">
                        <td>Demat Charges</td>
                        <td><dxe:ASPxComboBox ID="ddldematscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddldematbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddldematbasis" runat="server" OnCallback="ddldematbasis_Callback" OnCustomJSProperties="ddldematbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trSebiFee">
                        <td>SEBI Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlsebischeme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlsebibasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlsebibasis" runat="server" OnCallback="ddlsebibasis_Callback" OnCustomJSProperties="ddlsebibasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trIPFT">
                        <td>IPFT</td>
                        <td><dxe:ASPxComboBox ID="ddlipftscheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlipftbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlipftbasis" runat="server" OnCallback="ddlipftbasis_Callback" OnCustomJSProperties="ddlipftbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trClearanceCharge">
                        <td>Clearance Charge</td>
                        <td><dxe:ASPxComboBox ID="ddlClearanceChargescheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlClearanceChargebasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlClearanceChargebasis" runat="server" OnCallback="ddlClearanceChargebasis_Callback" OnCustomJSProperties="ddlClearanceChargebasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trCTT">
                        <td>CTT</td>
                        <td><dxe:ASPxComboBox ID="ddlCttScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlCttbasis', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlCttbasis" runat="server" OnCallback="ddlCttbasis_Callback" OnCustomJSProperties="ddlCttbasis_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trRMS">
                        <td>RMS Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlrmsScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlrmsbasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlrmsbasic" runat="server" OnCallback="ddlrmsbasic_Callback" OnCustomJSProperties="ddlrmsbasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trExchangeFee">
                        <td>Exchange Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlExchangeFeeScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlExchangeFeebasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlExchangeFeebasic" runat="server" OnCallback="ddlExchangeFeebasic_Callback" OnCustomJSProperties="ddlExchangeFeebasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trTradingFee">
                        <td>Trading Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlTradingFeeScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlTradingFeebasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlTradingFeebasic" runat="server" OnCallback="ddlTradingFeebasic_Callback" OnCustomJSProperties="ddlTradingFeebasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trClearingFee">
                        <td>Clearing Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlClearingFeeScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlClearingFeebasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlClearingFeebasic" runat="server" OnCallback="ddlClearingFeebasic_Callback" OnCustomJSProperties="ddlClearingFeebasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trSettlementFee">
                        <td>Settlement Fee</td>
                        <td><dxe:ASPxComboBox ID="ddlSettlementFeeScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlSettlementFeebasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlSettlementFeebasic" runat="server" OnCallback="ddlSettlementFeebasic_Callback" OnCustomJSProperties="ddlSettlementFeebasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                    <tr id="trTradeIncentive">
                        <td>Trade Incentive</td>
                        <td><dxe:ASPxComboBox ID="ddlTradeIncentiveScheme" runat="server" DataSourceID="dsChargeGroup" DataValueField="ChargeGroup_Code" DataTextField="d" onchange="SchemeChanged('ddlTradeIncentivebasic', this)" /></td>
                        <td><dxe:ASPxComboBox ID="ddlTradeIncentivebasic" runat="server" OnCallback="ddlTradeIncentivebasic_Callback" OnCustomJSProperties="ddlTradeIncentivebasic_CustomJSProperties" EndCallback="BasisEndCallback">
                            <asp:ListItem Value="1">Inclusive</asp:ListItem>
                            <asp:ListItem Value="2">Exclusive</asp:ListItem>
                            <asp:ListItem Value="3">Not Applicable</asp:ListItem>
                        </dxe:ASPxComboBox></td>
                    </tr>
                </table>
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            </dxtc:TabPage>
        </dxtc:ASPxPageControl>
    </form>
</body>
</html>
