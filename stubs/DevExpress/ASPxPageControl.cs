// Stands in for the DevExpress ASPxPageControl: its TabPage children are the tabs; a header row
// switches between them in the browser, and a tab that is not Enabled can't be chosen.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web.ASPxTabControl
{
    [ParseChildren(false), PersistChildren(true)]
    public class ASPxPageControl : WebControl
    {
        public ASPxPageControl() : base(HtmlTextWriterTag.Div) { }

        /// <summary>
        /// ActiveTabIndex is a plain property, neither kept in view state nor updated by header
        /// clicks. After a postback, the tab set on the server (or the first tab) shows again,
        /// while DevExpress carries the tab chosen in the browser across postbacks.
        /// </summary>
        public int ActiveTabIndex { get; set; }

        public TabPageCollection TabPages { get { return new TabPageCollection(this); } }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int index = 0;
            foreach (Control c in Controls)
            {
                TabPage page = c as TabPage;
                if (page == null) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                writer.AddAttribute(HtmlTextWriterAttribute.Value, page.Text);
                if (!page.Enabled) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "var d = this.parentNode.querySelectorAll('.tab');" +
                    "for (var i = 0; i < d.length; i++) d[i].style.display = i == " + index + " ? '' : 'none';");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
                index++;
            }
            index = 0;
            foreach (Control c in Controls)
            {
                TabPage page = c as TabPage;
                if (page == null) continue;
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "tab");
                if (index++ != ActiveTabIndex) writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                page.RenderControl(writer);
                writer.RenderEndTag();
            }
        }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class TabPage : Control
    {
        public string Name { get; set; }
        public string Text { get; set; }

        public bool Enabled
        {
            get { return (bool?)ViewState["Enabled"] ?? true; }
            set { ViewState["Enabled"] = value; }
        }
    }

    public class TabPageCollection
    {
        readonly Control owner;

        public TabPageCollection(Control owner) { this.owner = owner; }

        /// <summary>The tab with this name, or null.</summary>
        public TabPage FindByName(string name)
        {
            foreach (Control c in owner.Controls)
            {
                TabPage page = c as TabPage;
                if (page != null && page.Name == name) return page;
            }
            return null;
        }
    }
}
