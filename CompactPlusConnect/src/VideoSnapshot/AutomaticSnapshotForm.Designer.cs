using CompactPlusConnect.Util;

namespace CompactPlusConnect.VideoSnapshot
{
    partial class AutomaticSnapshotForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBoxSnapshotTriggersettings = new System.Windows.Forms.GroupBox();
            this.labelTriggerAssigment = new System.Windows.Forms.Label();
            this.AssignmentComboBox = new System.Windows.Forms.ComboBox();
            this.labelTimer = new System.Windows.Forms.Label();
            this.numericUpDownTimerinSec = new System.Windows.Forms.NumericUpDown();
            this.nummericUpDownValuehysteresis = new System.Windows.Forms.NumericUpDown();
            this.nummericUpDownTimehysteresis = new System.Windows.Forms.NumericUpDown();
            this.nummericUpDownTriggerValue = new System.Windows.Forms.NumericUpDown();
            this.TriggerEdge_comboBox = new System.Windows.Forms.ComboBox();
            this.SourceComboBox = new System.Windows.Forms.ComboBox();
            this.labelCheckBoxShowTriggerline = new System.Windows.Forms.Label();
            this.ShowTriggerline = new System.Windows.Forms.CheckBox();
            this.labelTriggerTimeHysteresis = new System.Windows.Forms.Label();
            this.labelTriggerEdge = new System.Windows.Forms.Label();
            this.labelTriggerSource = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.unitLabelTriggerValue = new UnitLabel();
            this.unitLabelTriggerTempHysteresis = new UnitLabel();
            this.groupBoxSnapshotTriggersettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimerinSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownValuehysteresis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownTimehysteresis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownTriggerValue)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxSnapshotTriggersettings
            // 
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelTriggerAssigment);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.AssignmentComboBox);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelTimer);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.numericUpDownTimerinSec);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.unitLabelTriggerValue);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.unitLabelTriggerTempHysteresis);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.nummericUpDownValuehysteresis);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.nummericUpDownTimehysteresis);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.nummericUpDownTriggerValue);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.TriggerEdge_comboBox);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.SourceComboBox);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelCheckBoxShowTriggerline);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.ShowTriggerline);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelTriggerTimeHysteresis);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelTriggerEdge);
            this.groupBoxSnapshotTriggersettings.Controls.Add(this.labelTriggerSource);
            this.groupBoxSnapshotTriggersettings.Location = new System.Drawing.Point(8, 12);
            this.groupBoxSnapshotTriggersettings.Name = "groupBoxSnapshotTriggersettings";
            this.groupBoxSnapshotTriggersettings.Size = new System.Drawing.Size(318, 241);
            this.groupBoxSnapshotTriggersettings.TabIndex = 1;
            this.groupBoxSnapshotTriggersettings.TabStop = false;
            this.groupBoxSnapshotTriggersettings.Text = "Snapshot trigger settings :";
            // 
            // labelTriggerAssigment
            // 
            this.labelTriggerAssigment.AutoSize = true;
            this.labelTriggerAssigment.Location = new System.Drawing.Point(8, 53);
            this.labelTriggerAssigment.Name = "labelTriggerAssigment";
            this.labelTriggerAssigment.Size = new System.Drawing.Size(61, 13);
            this.labelTriggerAssigment.TabIndex = 22;
            this.labelTriggerAssigment.Text = "Assignment";
            // 
            // AssignmentComboBox
            // 
            this.AssignmentComboBox.FormattingEnabled = true;
            this.AssignmentComboBox.Location = new System.Drawing.Point(190, 53);
            this.AssignmentComboBox.Name = "AssignmentComboBox";
            this.AssignmentComboBox.Size = new System.Drawing.Size(121, 21);
            this.AssignmentComboBox.TabIndex = 21;
            // 
            // labelTimer
            // 
            this.labelTimer.AutoSize = true;
            this.labelTimer.Location = new System.Drawing.Point(49, 96);
            this.labelTimer.Name = "labelTimer";
            this.labelTimer.Size = new System.Drawing.Size(59, 13);
            this.labelTimer.TabIndex = 20;
            this.labelTimer.Text = "Timer [sec]";
            // 
            // numericUpDownTimerinSec
            // 
            this.numericUpDownTimerinSec.Location = new System.Drawing.Point(220, 89);
            this.numericUpDownTimerinSec.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDownTimerinSec.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownTimerinSec.Name = "numericUpDownTimerinSec";
            this.numericUpDownTimerinSec.Size = new System.Drawing.Size(74, 20);
            this.numericUpDownTimerinSec.TabIndex = 19;
            this.numericUpDownTimerinSec.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nummericUpDownValuehysteresis
            // 
            this.nummericUpDownValuehysteresis.Location = new System.Drawing.Point(190, 170);
            this.nummericUpDownValuehysteresis.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.nummericUpDownValuehysteresis.Name = "nummericUpDownValuehysteresis";
            this.nummericUpDownValuehysteresis.Size = new System.Drawing.Size(73, 20);
            this.nummericUpDownValuehysteresis.TabIndex = 16;
            // 
            // nummericUpDownTimehysteresis
            // 
            this.nummericUpDownTimehysteresis.Location = new System.Drawing.Point(190, 140);
            this.nummericUpDownTimehysteresis.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nummericUpDownTimehysteresis.Name = "nummericUpDownTimehysteresis";
            this.nummericUpDownTimehysteresis.Size = new System.Drawing.Size(73, 20);
            this.nummericUpDownTimehysteresis.TabIndex = 15;
            this.nummericUpDownTimehysteresis.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // nummericUpDownTriggerValue
            // 
            this.nummericUpDownTriggerValue.Location = new System.Drawing.Point(190, 110);
            this.nummericUpDownTriggerValue.Name = "nummericUpDownTriggerValue";
            this.nummericUpDownTriggerValue.Size = new System.Drawing.Size(74, 20);
            this.nummericUpDownTriggerValue.TabIndex = 12;
            // 
            // TriggerEdge_comboBox
            // 
            this.TriggerEdge_comboBox.FormattingEnabled = true;
            this.TriggerEdge_comboBox.Location = new System.Drawing.Point(190, 80);
            this.TriggerEdge_comboBox.Name = "TriggerEdge_comboBox";
            this.TriggerEdge_comboBox.Size = new System.Drawing.Size(121, 21);
            this.TriggerEdge_comboBox.TabIndex = 8;
            // 
            // SourceComboBox
            // 
            this.SourceComboBox.FormattingEnabled = true;
            this.SourceComboBox.Location = new System.Drawing.Point(190, 25);
            this.SourceComboBox.Name = "SourceComboBox";
            this.SourceComboBox.Size = new System.Drawing.Size(121, 21);
            this.SourceComboBox.TabIndex = 7;
            this.SourceComboBox.SelectedIndexChanged += new System.EventHandler(this.SourceComboBox_SelectedIndexChanged);
            // 
            // labelCheckBoxShowTriggerline
            // 
            this.labelCheckBoxShowTriggerline.AutoSize = true;
            this.labelCheckBoxShowTriggerline.Location = new System.Drawing.Point(6, 200);
            this.labelCheckBoxShowTriggerline.Name = "labelCheckBoxShowTriggerline";
            this.labelCheckBoxShowTriggerline.Size = new System.Drawing.Size(88, 13);
            this.labelCheckBoxShowTriggerline.TabIndex = 6;
            this.labelCheckBoxShowTriggerline.Text = "Show-trigger line:";
            // 
            // ShowTriggerline
            // 
            this.ShowTriggerline.AutoSize = true;
            this.ShowTriggerline.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ShowTriggerline.Location = new System.Drawing.Point(190, 200);
            this.ShowTriggerline.Name = "ShowTriggerline";
            this.ShowTriggerline.Size = new System.Drawing.Size(15, 14);
            this.ShowTriggerline.TabIndex = 5;
            this.ShowTriggerline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.ShowTriggerline.UseVisualStyleBackColor = true;
            // 
            // labelTriggerTimeHysteresis
            // 
            this.labelTriggerTimeHysteresis.AutoSize = true;
            this.labelTriggerTimeHysteresis.Location = new System.Drawing.Point(6, 140);
            this.labelTriggerTimeHysteresis.Name = "labelTriggerTimeHysteresis";
            this.labelTriggerTimeHysteresis.Size = new System.Drawing.Size(96, 13);
            this.labelTriggerTimeHysteresis.TabIndex = 3;
            this.labelTriggerTimeHysteresis.Text = "Time hysteresis [s]:";
            // 
            // labelTriggerEdge
            // 
            this.labelTriggerEdge.AutoSize = true;
            this.labelTriggerEdge.Location = new System.Drawing.Point(6, 80);
            this.labelTriggerEdge.Name = "labelTriggerEdge";
            this.labelTriggerEdge.Size = new System.Drawing.Size(71, 13);
            this.labelTriggerEdge.TabIndex = 1;
            this.labelTriggerEdge.Text = "Trigger Edge:";
            // 
            // labelTriggerSource
            // 
            this.labelTriggerSource.AutoSize = true;
            this.labelTriggerSource.Location = new System.Drawing.Point(6, 25);
            this.labelTriggerSource.Name = "labelTriggerSource";
            this.labelTriggerSource.Size = new System.Drawing.Size(78, 13);
            this.labelTriggerSource.TabIndex = 0;
            this.labelTriggerSource.Text = "Trigger source:";
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(10, 268);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(100, 23);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.button1_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(120, 268);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(89, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.button2_Click);
            // 
            // unitLabelTriggerValue
            // 
            this.unitLabelTriggerValue.AutoSize = true;
            this.unitLabelTriggerValue.InternalText = "Trigger Value";
            this.unitLabelTriggerValue.Location = new System.Drawing.Point(6, 112);
            this.unitLabelTriggerValue.Name = "unitLabelTriggerValue";
            this.unitLabelTriggerValue.Size = new System.Drawing.Size(90, 13);
            this.unitLabelTriggerValue.TabIndex = 18;
            this.unitLabelTriggerValue.Text = "Trigger Value [°C]";
            this.unitLabelTriggerValue.Unit = Unit.Celsius;
            // 
            // unitLabelTriggerTempHysteresis
            // 
            this.unitLabelTriggerTempHysteresis.AutoSize = true;
            this.unitLabelTriggerTempHysteresis.InternalText = "Temp. hysteresis";
            this.unitLabelTriggerTempHysteresis.Location = new System.Drawing.Point(6, 172);
            this.unitLabelTriggerTempHysteresis.Name = "unitLabelTriggerTempHysteresis";
            this.unitLabelTriggerTempHysteresis.Size = new System.Drawing.Size(106, 13);
            this.unitLabelTriggerTempHysteresis.TabIndex = 17;
            this.unitLabelTriggerTempHysteresis.Text = "Temp. hysteresis [°C]";
            this.unitLabelTriggerTempHysteresis.Unit = Unit.Celsius;
            // 
            // AutomaticSnapshotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(360, 307);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxSnapshotTriggersettings);
            this.Name = "AutomaticSnapshotForm";
            this.Text = "Automatic snapshot settings :";
            this.groupBoxSnapshotTriggersettings.ResumeLayout(false);
            this.groupBoxSnapshotTriggersettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTimerinSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownValuehysteresis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownTimehysteresis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummericUpDownTriggerValue)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBoxSnapshotTriggersettings;
        private System.Windows.Forms.CheckBox ShowTriggerline;
        private System.Windows.Forms.Label labelTriggerTimeHysteresis;
        private System.Windows.Forms.Label labelTriggerEdge;
        private System.Windows.Forms.Label labelTriggerSource;
        private System.Windows.Forms.ComboBox TriggerEdge_comboBox;
        private System.Windows.Forms.ComboBox SourceComboBox;
        private System.Windows.Forms.Label labelCheckBoxShowTriggerline;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.NumericUpDown nummericUpDownTriggerValue;
        private System.Windows.Forms.NumericUpDown nummericUpDownValuehysteresis;
        private System.Windows.Forms.NumericUpDown nummericUpDownTimehysteresis;
        private UnitLabel unitLabelTriggerTempHysteresis;
        private UnitLabel unitLabelTriggerValue;
        private System.Windows.Forms.Label labelTimer;
        private System.Windows.Forms.NumericUpDown numericUpDownTimerinSec;
        private System.Windows.Forms.Label labelTriggerAssigment;
        private System.Windows.Forms.ComboBox AssignmentComboBox;
    }
}
