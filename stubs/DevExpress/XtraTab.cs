// Stand-in for the DevExpress tab control (DevExpress.XtraTab), written from the callers in src/:
// the System.Windows.Forms tab control with only the members that src/ uses.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public class XtraTabPage : TabPage
    {
    }

    public class XtraTabControl : TabControl, ISupportInitialize
    {
        public XtraTabPage SelectedTabPage { get { return SelectedTab as XtraTabPage; } set { SelectedTab = value; } }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
