using System.Windows.Forms;

namespace CompactPlusConnect.Util
{
    /// <summary>
    /// The program builds this form only for the language-file export, which writes its texts to
    /// the section of its full type name.
    /// </summary>
    public class GetValueForm : Form
    {
    }
}
