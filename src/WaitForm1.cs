using System;
using DevExpress.XtraWaitForm;

namespace DBRestore
{
    /// <summary>
    /// Wait form shown by the splash screen managers while a long operation runs
    /// </summary>
    public partial class WaitForm1 : WaitForm
    {
        public WaitForm1()
        {
            InitializeComponent();
        }
    }
}
