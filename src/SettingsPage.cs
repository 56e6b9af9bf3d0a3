/*
 * Builds a SettingsPanel whose check boxes start from the stored clipboard flag and the registry
 * startup value. When persisted, their states are written back: the clipboard flag into the
 * settings store followed by Refresh, and the startup choice through StartupRegistry.
 */
using System.Windows.Forms;

/// <summary>
/// CreateSettingsView() builds a new panel on each call. PersistSettings(Control[]) expects that
/// same array, with the SettingsPanel at index 0; anything else makes the cast throw.
/// </summary>
public sealed class SettingsPage : IUIExtension
{
    public Control[] CreateSettingsView()
    {
        Control[] controls = new Control[1];
        controls[0] = new SettingsPanel();

        return controls;
    }

    public void PersistSettings(Control[] controls)
    {
        // salva tutte le impostazioni
        SettingsPanel panel = (SettingsPanel)controls[0];

        // The flag is written first and then Refresh is called, the same order
        // ClipboardWatcher.SetEnabled uses.
        SettingsStore.GetInstance().SetPinned(panel.IsClipboardChecked());
        SettingsStore.GetInstance().Refresh();

        //  abilita l'avvio automatico
        StartupRegistry.SetStartupEnabled(panel.IsStartupChecked());
    }
}

public sealed class SettingsPanel : UserControl
{
    private System.ComponentModel.IContainer components;
    private CheckBox startupCheckBox;
    private CheckBox clipboardCheckBox;



    public SettingsPanel()
    {
        InitializeComponent();
        this.Text = StringResources.LookupString(1477074293);

        // Reading the startup state goes through OpenRunKey, which creates the registry key if it
        // is absent.
        startupCheckBox.Checked = StartupRegistry.IsStartupEnabled();
        clipboardCheckBox.Checked = SettingsStore.GetInstance().GetPinned();
    }

    public bool IsClipboardChecked()
    {
        return clipboardCheckBox.Checked;
    }

    public bool IsStartupChecked()
    {
        return startupCheckBox.Checked;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Check boxes get their names and texts from looked-up strings, and they are stacked 16 pixels
    /// apart.
    /// </summary>
    private void InitializeComponent()
    {
        this.startupCheckBox = new System.Windows.Forms.CheckBox();
        this.clipboardCheckBox = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        this.startupCheckBox.AutoSize = true;
        this.startupCheckBox.Location = new System.Drawing.Point(0, 0);
        this.startupCheckBox.Name = StringResources.LookupString(1477074207);
        this.startupCheckBox.Size = new System.Drawing.Size(191, 17);
        this.startupCheckBox.TabIndex = 0;
        this.startupCheckBox.Text = StringResources.LookupString(1477074233);
        this.startupCheckBox.UseVisualStyleBackColor = true;
        // 
        // clipboardCheckBox
        // 
        this.clipboardCheckBox.AutoSize = true;
        this.clipboardCheckBox.Location = new System.Drawing.Point(0, 16);
        this.clipboardCheckBox.Name = StringResources.LookupString(1477074399);
        this.clipboardCheckBox.Size = new System.Drawing.Size(155, 17);
        this.clipboardCheckBox.TabIndex = 1;
        this.clipboardCheckBox.Text = StringResources.LookupString(1477074416);
        this.clipboardCheckBox.UseVisualStyleBackColor = true;
        // 
        // SettingsPanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.clipboardCheckBox);
        this.Controls.Add(this.startupCheckBox);
        this.Name = StringResources.LookupString(1477074320);
        this.Size = new System.Drawing.Size(429, 111);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
