using System.Drawing;
using System.Windows.Forms;

namespace CompactPlusConnect.CTxM
{
    /// <summary>
    /// Loop maintenance window of the CTxM family: the output test values of both analog outputs.
    /// The program opens LoopMaintenance_Rev2 for the test itself; this form is built only by the
    /// language-file export, which writes its texts to the section of its full type name.
    /// </summary>
    public class CTxMLoopMaintenanceForm : Form
    {
        private Label Output1Label;
        private Label Output2Label;
        private NumericUpDown Output1NumericUpDown;
        private NumericUpDown Output2NumericUpDown;
        private Button OKButton;
        private Button cancel_Button;

        public CTxMLoopMaintenanceForm()
        {
            InitializeComponent();
            State.Get().ApplyLanguage(this, typeof(CTxMLoopMaintenanceForm).FullName);
        }

        private void InitializeComponent()
        {
            this.Output1Label = new Label();
            this.Output2Label = new Label();
            this.Output1NumericUpDown = new NumericUpDown();
            this.Output2NumericUpDown = new NumericUpDown();
            this.OKButton = new Button();
            this.cancel_Button = new Button();
            this.SuspendLayout();
            this.Output1Label.Name = "Output1Label";
            this.Output1Label.Text = "Output 1 [mA]";
            this.Output1Label.Location = new Point(12, 15);
            this.Output1Label.Size = new Size(110, 20);
            this.Output1NumericUpDown.Name = "Output1NumericUpDown";
            this.Output1NumericUpDown.DecimalPlaces = 1;
            this.Output1NumericUpDown.Increment = 0.1m;
            this.Output1NumericUpDown.Maximum = 20;
            this.Output1NumericUpDown.Location = new Point(130, 12);
            this.Output1NumericUpDown.Size = new Size(80, 20);
            this.Output2Label.Name = "Output2Label";
            this.Output2Label.Text = "Output 2 [mA]";
            this.Output2Label.Location = new Point(12, 43);
            this.Output2Label.Size = new Size(110, 20);
            this.Output2NumericUpDown.Name = "Output2NumericUpDown";
            this.Output2NumericUpDown.DecimalPlaces = 1;
            this.Output2NumericUpDown.Increment = 0.1m;
            this.Output2NumericUpDown.Maximum = 20;
            this.Output2NumericUpDown.Location = new Point(130, 40);
            this.Output2NumericUpDown.Size = new Size(80, 20);
            this.OKButton.Name = "OKButton";
            this.OKButton.Text = "OK";
            this.OKButton.DialogResult = DialogResult.OK;
            this.OKButton.Location = new Point(54, 75);
            this.OKButton.Size = new Size(75, 23);
            this.cancel_Button.Name = "cancel_Button";
            this.cancel_Button.Text = "Cancel";
            this.cancel_Button.DialogResult = DialogResult.Cancel;
            this.cancel_Button.Location = new Point(135, 75);
            this.cancel_Button.Size = new Size(75, 23);
            this.Controls.Add(this.Output1Label);
            this.Controls.Add(this.Output1NumericUpDown);
            this.Controls.Add(this.Output2Label);
            this.Controls.Add(this.Output2NumericUpDown);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.cancel_Button);
            this.AcceptButton = this.OKButton;
            this.CancelButton = this.cancel_Button;
            this.ClientSize = new Size(222, 110);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "CTxMLoopMaintenanceForm";
            this.Text = "Loop maintenance";
            this.ResumeLayout(false);
        }
    }
}
