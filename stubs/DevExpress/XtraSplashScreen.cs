// Stand-in for the DevExpress wait form and its manager (DevExpress.XtraWaitForm, DevExpress.XtraSplashScreen),
// written from the callers in src/: a plain form shown over its owner until it is closed.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraWaitForm
{
    public class WaitForm : Form
    {
        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public class SplashScreenManager
    {
        private readonly Form _owner;
        private readonly Type _waitFormType;
        private Form _waitForm;

        public SplashScreenManager(Form owner, Type waitFormType, bool useFadeIn, bool useFadeOut)
        {
            _owner = owner;
            _waitFormType = waitFormType;
        }

        public bool IsSplashFormVisible { get { return _waitForm != null && _waitForm.Visible; } }

        public void ShowWaitForm()
        {
            CloseWaitForm();
            _waitForm = (Form)Activator.CreateInstance(_waitFormType);
            if (_owner.Visible)
                _waitForm.Show(_owner);
            else
                _waitForm.Show();
            _waitForm.Refresh();
        }

        public void CloseWaitForm()
        {
            if (_waitForm == null)
                return;
            _waitForm.Close();
            _waitForm.Dispose();
            _waitForm = null;
        }
    }
}
