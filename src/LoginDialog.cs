/*
 * A fixed tool window whose report button stays disabled until the check box is ticked. Clicking
 * the button sends ContactName and ContactEmail to a fixed web address, disables the button and
 * closes the dialog with OK. A link label opens another fixed address through the shell.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Web;
using System.Windows.Forms;

public sealed class LoginDialog : Form
{
    private IContainer components;

    private Button report;

    private Label label1;

    private CheckBox autosend;

    private LinkLabel ring;

    public string ContactName = string.Empty;

    public string ContactEmail = string.Empty;

    public LoginDialog()
    {
        this.InitializeComponent();
    }

    private void report_Click(object sender, EventArgs e)
    {
        // Both fields are URL-encoded so spaces or ampersands cannot break the query string; unset
        // fields send empty parameters.
        StreamResolver.DownloadHelpers.GetPageContent(string.Concat(new string[]
        {
            "http://zallevel.com/report.php?message=",
            HttpUtility.UrlEncode(this.ContactName),
            "&exception=",
            HttpUtility.UrlEncode(this.ContactEmail)
        }), string.Empty, true);
        this.report.Enabled = false;
        // Setting DialogResult closes a form that was shown modally.
        base.DialogResult = DialogResult.OK;
    }

    private void autosend_CheckedChanged(object sender, EventArgs e)
    {
        if (this.autosend.Checked)
        {
            this.report.Enabled = true;
            return;
        }

        this.report.Enabled = false;
    }

    private void ring_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Process.Start("https://twitter.com/zallevel");
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginDialog));
        this.report = new Button();
        this.label1 = new Label();
        this.autosend = new CheckBox();
        this.ring = new LinkLabel();
        base.SuspendLayout();
        this.report.Enabled = false;
        this.report.Location = new Point(357, 354);
        this.report.Name = "report";
        this.report.Size = new Size(75, 23);
        this.report.TabIndex = 2;
        this.report.Text = "Reportar";
        this.report.UseVisualStyleBackColor = true;
        this.report.Click += this.report_Click;
        this.label1.AutoSize = true;
        this.label1.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 238);
        this.label1.Location = new Point(44, 18);
        this.label1.Name = "label1";
        this.label1.Size = new Size(551, 204);
        this.label1.TabIndex = 3;
        this.label1.Text = resources.GetString("label1.Text");
        this.autosend.AutoSize = true;
        this.autosend.Location = new Point(449, 360);
        this.autosend.Name = "autosend";
        this.autosend.Size = new Size(161, 17);
        this.autosend.TabIndex = 4;
        this.autosend.Text = "Reportaré automáticamente";
        this.autosend.UseVisualStyleBackColor = true;
        this.autosend.CheckedChanged += this.autosend_CheckedChanged;
        this.ring.AutoSize = true;
        this.ring.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 238);
        this.ring.Location = new Point(114, 265);
        this.ring.Name = "ring";
        this.ring.Size = new Size(337, 24);
        this.ring.TabIndex = 5;
        this.ring.TabStop = true;
        this.ring.Text = "O me puedes llamar por telefono kðSoft";
        this.ring.LinkClicked += this.ring_LinkClicked;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(622, 383);
        base.Controls.Add(this.ring);
        base.Controls.Add(this.autosend);
        base.Controls.Add(this.label1);
        base.Controls.Add(this.report);
        base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        base.Icon = (Icon)resources.GetObject("$this.Icon");
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "ReportForm";
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
