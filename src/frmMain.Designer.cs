using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace XPdfRegistryFix
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class frmMain : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        // Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            cmdFixRegistry = new System.Windows.Forms.Button();
            cmdExit = new System.Windows.Forms.Button();
            lnkLblWarning = new System.Windows.Forms.LinkLabel();
            txtOutput = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // cmdFixRegistry
            // 
            cmdFixRegistry.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmdFixRegistry.Location = new System.Drawing.Point(124, 268);
            cmdFixRegistry.Name = "cmdFixRegistry";
            cmdFixRegistry.Size = new System.Drawing.Size(357, 46);
            cmdFixRegistry.TabIndex = 0;
            cmdFixRegistry.Text = "Fix Registry";
            cmdFixRegistry.UseVisualStyleBackColor = true;
            // 
            // cmdExit
            // 
            cmdExit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cmdExit.Location = new System.Drawing.Point(123, 331);
            cmdExit.Name = "cmdExit";
            cmdExit.Size = new System.Drawing.Size(356, 51);
            cmdExit.TabIndex = 1;
            cmdExit.Text = "Exit without making registry changes";
            cmdExit.UseVisualStyleBackColor = true;
            // 
            // lnkLblWarning
            // 
            lnkLblWarning.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lnkLblWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lnkLblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            lnkLblWarning.Location = new System.Drawing.Point(9, 14);
            lnkLblWarning.Name = "lnkLblWarning";
            lnkLblWarning.Size = new System.Drawing.Size(584, 228);
            lnkLblWarning.TabIndex = 2;
            // 
            // txtOutput
            // 
            txtOutput.Location = new System.Drawing.Point(9, 403);
            txtOutput.Multiline = true;
            txtOutput.Name = "txtOutput";
            txtOutput.ReadOnly = true;
            txtOutput.Size = new System.Drawing.Size(584, 85);
            txtOutput.TabIndex = 3;
            // 
            // frmMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(605, 500);
            Controls.Add(txtOutput);
            Controls.Add(lnkLblWarning);
            Controls.Add(cmdExit);
            Controls.Add(cmdFixRegistry);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "frmMain";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "XPDF Registry Fix";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.Button _cmdFixRegistry;

        internal virtual System.Windows.Forms.Button cmdFixRegistry
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmdFixRegistry;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = cmdFixRegistry_Click;
                if (_cmdFixRegistry is object)
                {
                    _cmdFixRegistry.Click -= value_Click;
                }

                _cmdFixRegistry = value;
                if (_cmdFixRegistry is object)
                {
                    _cmdFixRegistry.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.Button _cmdExit;

        internal virtual System.Windows.Forms.Button cmdExit
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cmdExit;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = cmdExit_Click;
                if (_cmdExit is object)
                {
                    _cmdExit.Click -= value_Click;
                }

                _cmdExit = value;
                if (_cmdExit is object)
                {
                    _cmdExit.Click += value_Click;
                }
            }
        }

        private System.Windows.Forms.LinkLabel _lnkLblWarning;

        internal virtual System.Windows.Forms.LinkLabel lnkLblWarning
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _lnkLblWarning;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.LinkLabelLinkClickedEventHandler value_LinkClicked = lnkLblWarning_LinkClicked;
                if (_lnkLblWarning is object)
                {
                    _lnkLblWarning.LinkClicked -= value_LinkClicked;
                }

                _lnkLblWarning = value;
                if (_lnkLblWarning is object)
                {
                    _lnkLblWarning.LinkClicked += value_LinkClicked;
                }
            }
        }

        private System.Windows.Forms.TextBox _txtOutput;

        internal virtual System.Windows.Forms.TextBox txtOutput
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _txtOutput;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _txtOutput = value;
            }
        }
    }
}
