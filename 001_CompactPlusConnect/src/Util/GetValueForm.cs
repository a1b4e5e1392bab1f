using System.Windows.Forms;

namespace CompactPlusConnect.Util
{
    /// <summary>
    /// Asks for one value: a prompt, the entry, OK and Cancel. The program builds it only for the
    /// language-file export, which writes its texts to the section of its full type name.
    /// </summary>
    public partial class GetValueForm : Form
    {
        public GetValueForm()
        {
            InitializeComponent();
            ApplyLanguage();
        }

        private void ApplyLanguage()
        {
            State.Get().ApplyLanguage(this, typeof(GetValueForm).FullName);
        }
    }
}
