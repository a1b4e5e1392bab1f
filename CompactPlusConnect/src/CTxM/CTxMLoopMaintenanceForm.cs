using System.Windows.Forms;

namespace CompactPlusConnect.CTxM
{
    /// <summary>
    /// The program opens LoopMaintenance_Rev2 for the loop maintenance of the CTxM family; this
    /// form is built only by the language-file export, which writes its texts to the section of
    /// its full type name.
    /// </summary>
    public class CTxMLoopMaintenanceForm : Form
    {
    }
}
