// Stands in for the DevExpress event-argument classes of callbacks and custom client properties,
// and declares the DevExpress namespaces that the page's using lines name and nothing uses.
using System;
using System.Collections.Generic;

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; private set; }
    }

    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CustomJSPropertiesEventArgs : EventArgs
    {
        public CustomJSPropertiesEventArgs() { Properties = new Dictionary<string, object>(); }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public delegate void CustomJSPropertiesEventHandler(object sender, CustomJSPropertiesEventArgs e);
}

namespace DevExpress.Data { class Empty { } }
namespace DevExpress.Web.Data { class Empty { } }
namespace DevExpress.Web.ASPxGridView { class Empty { } }
namespace DevExpress.Web.ASPxRoundPanel { class Empty { } }
