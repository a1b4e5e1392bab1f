/*
 * Invisible Windows Forms window that passes text to a callback installed by its owner and
 * unregisters a device-notification handle when disposed. InstallCallback must run before SetText,
 * because SetText invokes the stored delegate with no null check. Disposing with disposing true
 * frees the component container and the notification handle before the base form cleanup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace UsbMonitorNamespace
{
    public partial class WndMessageReceiver : Form
    {
        public delegate void  CommandReceiver(int CommandIndex, UInt32[] Commands, string Text);
        public CommandReceiver CommandReceiverToMainForm;
        public unsafe void * DevNotify;
        public unsafe void * hwnd;
        private System.ComponentModel.Container components;

        public bool InstallCallback(CommandReceiver currentCommndReceiver)
        {
            CommandReceiverToMainForm = currentCommndReceiver;
            
            
            return true;
        }

        unsafe private void ReleaseResources()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
            if (DevNotify != null)
            {
                NativeMethods.UnregisterDeviceNotification(DevNotify);
                // Resetting to null means a repeated release skips the unregister call.
                DevNotify = null;

            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WndMessageReceiver
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "WndMessageReceiver";
            this.Text = "WndMessageReceiver";
            this.Load += new System.EventHandler(this.WndMessageReceiver_Load);
            this.ResumeLayout(false);

        }

        private void WndMessageReceiver_Load(object sender, EventArgs e)
        {
            // Zero opacity keeps the window from being seen once it loads.
            this.Opacity = 0;
        }

        private void SetText(string Text)
        {
            // Sends command index 10 with a one-element array holding zero alongside the text.
            CommandReceiverToMainForm(10, new UInt32[1], Text);
            GC.KeepAlive(this);
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // On the finalizer path only the base form is disposed; managed members are not
            // touched.
            if (!disposing)
            {
                base.Dispose(false);
                return;
            }
            try
            {
                ReleaseResources();
            }
            finally
            {
                base.Dispose(true);
            }
        }
    }
}
