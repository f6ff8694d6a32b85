// Stands in for the DevExpress ASPxComboBox: a DropDownList whose Value is kept in view state and
// posted back from a hidden field (so a disabled list still posts it), and which is an ASP.NET
// client-callback target: the client's PerformCallback(arg) raises Callback, then
// CustomJSProperties, and the properties are handed to the client function named by EndCallback.
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    /// <summary>
    /// LoadPostData always returns false, so no change event follows a postback and handlers see
    /// the new choice only through Value. DevExpress raises ValueChanged when the posted value
    /// differs.
    /// </summary>
    public class ASPxComboBox : DropDownList, IPostBackDataHandler, ICallbackEventHandler
    {
        string callbackResult;

        public event CallbackEventHandlerBase Callback;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        public object Value
        {
            get { return ViewState["Value"]; }
            set { ViewState["Value"] = value; }
        }

        public bool ClientEnabled
        {
            get { return (bool?)ViewState["ClientEnabled"] ?? true; }
            set { ViewState["ClientEnabled"] = value; }
        }

        /// <summary>Name of the client function called with the list at the end of a callback.</summary>
        public string EndCallback { get; set; }

        /// <summary>The item whose value equals Value, else null.</summary>
        public new ListItem SelectedItem
        {
            get { return Value == null ? null : Items.FindByValue(Value.ToString()); }
        }

        ListItem ShownItem()
        {
            if (Value == null) return null;
            ListItem item = SelectedItem;
            if (item != null) return item;
            foreach (ListItem i in Items)
                if (i.Text == Value.ToString()) return i;
            return null;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Value = postCollection[postDataKey];
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }

        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            if (Callback != null) Callback(this, new CallbackEventArgsBase(eventArgument));
            CustomJSPropertiesEventArgs e = new CustomJSPropertiesEventArgs();
            if (CustomJSProperties != null) CustomJSProperties(this, e);
            StringBuilder json = new StringBuilder("{");
            foreach (var p in e.Properties)
                json.Append(json.Length > 1 ? "," : "").Append(HttpUtility.JavaScriptStringEncode(p.Key, true))
                    .Append(':').Append(HttpUtility.JavaScriptStringEncode(p.Value == null ? null : p.Value.ToString(), true));
            // Only the CustomJSProperties reach the client, each value written as a JSON string.
            // Items added or removed in the Callback handler are never sent, whereas a DevExpress
            // combo box callback sends its new item list to the browser.
            callbackResult = json.Append('}').ToString();
        }

        string ICallbackEventHandler.GetCallbackResult() { return callbackResult; }

        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.RegisterClientScriptBlock(typeof(ASPxComboBox), "ASPxComboBox",
                "function ASPxComboBox_Init(id, endCallback, perform) {\n" +
                "  var s = document.getElementById(id), v = document.getElementById(id + '_V');\n" +
                "  s.SetValue = function (x) { s.value = x; v.value = x; };\n" +
                "  s.SetEnabled = function (b) { s.disabled = !b; };\n" +
                "  s.PerformCallback = function (arg) { perform(arg, s); };\n" +
                "  s.EndCallback = function (result) {\n" +
                "    var p = JSON.parse(result);\n" +
                "    for (var k in p) s[k] = p[k];\n" +
                "    if (endCallback) window[endCallback](s);\n" +
                "  };\n" +
                "}\n" +
                "function ASPxComboBox_EndCallback(result, s) { s.EndCallback(result); }\n", true);
            Page.ClientScript.RegisterStartupScript(typeof(ASPxComboBox), ClientID,
                "ASPxComboBox_Init('" + ClientID + "', " + HttpUtility.JavaScriptStringEncode(EndCallback, true) +
                ", function (arg, s) { " +
                Page.ClientScript.GetCallbackEventReference(this, "arg", "ASPxComboBox_EndCallback", "s", true) + "; });\n", true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            ListItem shown = ShownItem();
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute("onchange", "document.getElementById('" + ClientID + "_V').value = this.value;" +
                Attributes["onchange"]);
            Attributes.Remove("onchange");
            if (!ClientEnabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            Attributes.AddAttributes(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Select);
            if (shown == null)
            {
                // Nothing chosen: the list shows an empty choice, as the control shows an empty box.
                writer.AddAttribute(HtmlTextWriterAttribute.Value, (Value ?? "").ToString());
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.RenderEndTag();
            }
            foreach (ListItem item in Items)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Value, item.Value);
                if (item == shown) writer.AddAttribute(HtmlTextWriterAttribute.Selected, "selected");
                writer.RenderBeginTag(HtmlTextWriterTag.Option);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_V");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, shown != null ? shown.Value : (Value ?? "").ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
