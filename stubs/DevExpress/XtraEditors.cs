// Stand-in for the DevExpress WinForms editors (DevExpress.XtraEditors), written from the callers in src/:
// plain System.Windows.Forms controls with only the members that src/ uses.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum WordWrap { Default, Wrap, NoWrap }

    public class TextOptions
    {
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    /// <summary>
    /// Font and colour of a control, applied to it as they are set.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Control _owner;

        public AppearanceObject(Control owner)
        {
            _owner = owner;
        }

        public Font Font { get { return _owner.Font; } set { _owner.Font = value; } }
        public Color ForeColor { get { return _owner.ForeColor; } set { _owner.ForeColor = value; } }
        /// <summary>
        /// VAlignment and WordWrap are only stored here and change nothing on screen. In DevExpress
        /// they set how the control lays out its text.
        /// </summary>
        public TextOptions TextOptions { get; } = new TextOptions();
    }
}

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>
    /// An editor: a text box that shows an error mark beside itself while ErrorText is set.
    /// </summary>
    public class BaseEdit : TextBox
    {
        private ErrorProvider _errorProvider;

        public string ErrorText
        {
            get { return _errorProvider == null ? "" : _errorProvider.GetError(this); }
            set
            {
                if (_errorProvider == null)
                    _errorProvider = new ErrorProvider();
                // The error mark is an ErrorProvider icon placed beside the box. DevExpress draws
                // the error icon inside the editor itself.
                _errorProvider.SetError(this, value ?? "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _errorProvider != null)
                _errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }

    public class TextEdit : BaseEdit
    {
        public TextEdit()
        {
            Properties = new Repository.RepositoryItemTextEdit(this);
        }

        public Repository.RepositoryItemTextEdit Properties { get; }

        /// <summary>
        /// The getter always returns a string, so an int that was set comes back as its text.
        /// DevExpress's EditValue keeps the object as it was assigned.
        /// </summary>
        public object EditValue { get { return Text; } set { Text = value == null ? "" : value.ToString(); } }
    }

    /// <summary>
    /// The multi-line editor.
    /// </summary>
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode _autoSizeMode;

        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; }

        /// <summary>Vertical or None keep the width as laid out, wrapping the text in it.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
    }

    public class SimpleButton : Button
    {
        public ImageLocation ImageLocation
        {
            get { return ImageAlign == ContentAlignment.MiddleCenter ? ImageLocation.MiddleCenter : ImageLocation.Default; }
            // Only MiddleLeft is kept; every other value becomes MiddleCenter, and the getter
            // reads MiddleLeft back as Default. DevExpress returns the value that was set.
            set { ImageAlign = value == ImageLocation.MiddleLeft ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleCenter; }
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextBox _owner;

        public RepositoryItemTextEdit(TextBox owner)
        {
            _owner = owner;
        }

        public bool ReadOnly { get { return _owner.ReadOnly; } set { _owner.ReadOnly = value; } }
        public char PasswordChar { get { return _owner.PasswordChar; } set { _owner.PasswordChar = value; } }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
