/*
 * Shows up to three update items, each a panel with a picture and a caption, plus skip and update
 * buttons, then hides, moves and resizes itself to fit the items the caller flagged. Callers set
 * the HasItem flags and images before the form loads, or call Relayout afterwards. Two handler
 * lists stand in for events: confirmed handlers run when skip is pressed, and closed handlers run
 * on update or on any close that was not confirmed. Each list is cleared after it runs, so it
 * fires at most once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public sealed class StatusForm : Form
{
    /// <summary>
    /// Set by the skip button before closing so FormClosing does not also run the closed handlers.
    /// </summary>
    public bool Confirmed;

    private EventHandler _Confirmed;

    private EventHandler _Closed;

    /// <summary>
    /// In the layout code HasItemOne governs AppP, HasItemTwo LangP and HasItemThree LinksP, while
    /// FirstImage goes to LangPB and SecondImage to AppPB.
    /// </summary>
    public bool HasItemOne;

    public bool HasItemTwo;

    public bool HasItemThree;

    public Image FirstImage;

    public Image SecondImage;

    public Image ThirdImage;

    private IContainer components;

    private Label Label1;

    private Label Label2;

    private PictureBox AppPB;

    private Label AppT;

    private Button SkipB;

    private Button UpdateB;

    private Panel AppP;

    private Panel LangP;

    private Label LangLBL;

    private PictureBox LangPB;

    private Panel LinksP;

    private Label LinksText;

    private PictureBox LinksPB;

    public StatusForm()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Synchronized locks the instance, so concurrent adds and removes cannot lose a handler from
    /// the combined delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddConfirmed(EventHandler value)
    {
        this._Confirmed = (EventHandler)Delegate.Combine(this._Confirmed, value);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveConfirmed(EventHandler value)
    {
        this._Confirmed = (EventHandler)Delegate.Remove(this._Confirmed, value);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddClosed(EventHandler value)
    {
        this._Closed = (EventHandler)Delegate.Combine(this._Closed, value);
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveClosed(EventHandler value)
    {
        this._Closed = (EventHandler)Delegate.Remove(this._Closed, value);
    }

    private void ButtonUpdate_Click(object sender, EventArgs e)
    {
        // Closed handlers run and are cleared before Close, so FormClosing, which sees Confirmed
        // false, finds the list null and does not run them a second time.
        if (this._Closed != null)
        {
            this._Closed(sender, e);
            this._Closed = null;
        }
        this.Close();
    }

    private void ButtonSkip_Click(object sender, EventArgs e)
    {
        // Confirmed must be set before Close so FormClosing skips the closed handlers; the
        // confirmed handlers run after the form has closed.
        this.Confirmed = true;
        this.Close();
        if (this._Confirmed != null)
        {
            this._Confirmed(sender, e);
            this._Confirmed = null;
        }
    }

    private void StatusForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Covers closes by other means, such as the title bar, so the closed handlers still run
        // once.
        if (!this.Confirmed && this._Closed != null)
        {
            this._Closed(sender, e);
            this._Closed = null;
        }
    }

    public void Relayout()
    {
        this.StatusForm_Load(null, null);
    }

    private void resizeImage(ref Image img)
    {
        try
        {
            // All three images are scaled to LangPB's size less 5 pixels, so 58x50 gives 53x45.
            // Any failure leaves the image unchanged; on success the caller's field is replaced
            // through ref.
            int width = this.LangPB.Size.Width - 5;
            int height = this.LangPB.Size.Height - 5;
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graphics.DrawImage(img, new Rectangle(0, 0, width, height));
            }
            
            img = bitmap;
        }
        catch 
        {
        }
    }

    private void StatusForm_Load(object sender, EventArgs e)
    {
        if (this.FirstImage != null)
        {
            this.resizeImage(ref this.FirstImage);
            this.LangPB.Image = this.FirstImage;
        }

        if (this.SecondImage != null)
        {
            this.resizeImage(ref this.SecondImage);
            this.AppPB.Image = this.SecondImage;
        }

        if (this.ThirdImage != null)
        {
            this.resizeImage(ref this.ThirdImage);
            this.LinksPB.Image = this.ThirdImage;
        }
        
        if (!this.HasItemOne && this.HasItemTwo && this.HasItemThree)
        {
            // LangP's location is saved before it is overwritten: LangP moves to AppP's slot at
            // y=55 and LinksP moves to LangP's old slot at y=120.
            Point location = this.LangP.Location;
            this.LangP.Location = this.AppP.Location;
            this.LinksP.Location = location;
            this.AppP.Visible = false;
        }

        if (this.HasItemOne && !this.HasItemTwo && this.HasItemThree)
        {
            this.LinksP.Location = this.LangP.Location;
            this.LangP.Visible = false;
        }
        
        if (this.HasItemOne && this.HasItemTwo && !this.HasItemThree)
        {
            this.LinksP.Visible = false;
        }
        
        if (!this.HasItemOne && this.HasItemTwo && !this.HasItemThree)
        {
            this.LangP.Location = this.AppP.Location;
            this.AppP.Visible = false;
            this.LinksP.Visible = false;
        }

        if (!this.HasItemOne && !this.HasItemTwo && this.HasItemThree)
        {
            this.LinksP.Location = this.AppP.Location;
            this.AppP.Visible = false;
            this.LangP.Visible = false;
        }
        
        if (this.HasItemOne && !this.HasItemTwo && !this.HasItemThree)
        {
            this.LangP.Visible = false;
            this.LinksP.Visible = false;
        }
        
        // Three items keep the designer size. With no item flagged, no branch above applies, all
        // panels stay visible, and the small size below is used.
        int itemCount = (this.HasItemOne ? 1 : 0) + (this.HasItemTwo ? 1 : 0) + (this.HasItemThree ? 1 : 0);
        if (itemCount != 3)
        {
            if (itemCount == 2)
            {
                // Equal minimum and maximum sizes lock the form at this size; the buttons move up
                // to sit beside the shorter panel area.
                Size size = new Size(367, 223);
                this.MinimumSize = size;
                this.MaximumSize = size;
                this.Size = size;
                this.SkipB.Location = new Point(260, 123);
                this.UpdateB.Location = new Point(260, 156);
                return;
            }
            Size smallSize = new Size(367, 156);
            this.MinimumSize = smallSize;
            this.MaximumSize = smallSize;
            this.Size = smallSize;
            this.SkipB.Location = new Point(260, 58);
            this.UpdateB.Location = new Point(260, 89);
        }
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
        ComponentResourceManager resources = new ComponentResourceManager(typeof(StatusForm));
        this.Label1 = new Label();
        this.Label2 = new Label();
        this.AppPB = new PictureBox();
        this.AppT = new Label();
        this.SkipB = new Button();
        this.UpdateB = new Button();
        this.AppP = new Panel();
        this.LangP = new Panel();
        this.LangLBL = new Label();
        this.LangPB = new PictureBox();
        this.LinksP = new Panel();
        this.LinksText = new Label();
        this.LinksPB = new PictureBox();
        ((ISupportInitialize)this.AppPB).BeginInit();
        this.AppP.SuspendLayout();
        this.LangP.SuspendLayout();
        ((ISupportInitialize)this.LangPB).BeginInit();
        this.LinksP.SuspendLayout();
        ((ISupportInitialize)this.LinksPB).BeginInit();
        base.SuspendLayout();
        this.Label1.AutoSize = true;
        this.Label1.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.Label1.Location = new Point(12, 9);
        this.Label1.Name = "Label1";
        this.Label1.Size = new Size(312, 17);
        this.Label1.TabIndex = 0;
        this.Label1.Text = "Desea actualizar a través de las siguientes opciones:";
        this.Label1.TextAlign = ContentAlignment.MiddleCenter;
        this.Label2.AutoSize = true;
        this.Label2.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.Label2.Location = new Point(6, 26);
        this.Label2.Name = "Label2";
        this.Label2.Size = new Size(303, 17);
        this.Label2.TabIndex = 1;
        this.Label2.Text = "ZalleVel.com es libre de costos y su utilización es legal.";
        this.Label2.TextAlign = ContentAlignment.MiddleCenter;
        this.AppPB.Location = new Point(3, 3);
        this.AppPB.Name = "AppPB";
        this.AppPB.Size = new Size(58, 50);
        this.AppPB.TabIndex = 2;
        this.AppPB.TabStop = false;
        this.AppT.AutoSize = true;
        this.AppT.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.AppT.ForeColor = Color.DodgerBlue;
        this.AppT.Location = new Point(67, 36);
        this.AppT.Name = "AppT";
        this.AppT.Size = new Size(112, 17);
        this.AppT.TabIndex = 5;
        this.AppT.Text = "Nueva versión";
        this.AppT.TextAlign = ContentAlignment.MiddleCenter;
        this.SkipB.Location = new Point(260, 185);
        this.SkipB.Name = "SkipB";
        this.SkipB.Size = new Size(75, 23);
        this.SkipB.TabIndex = 8;
        this.SkipB.Text = "No, gracias";
        this.SkipB.UseVisualStyleBackColor = true;
        this.SkipB.Click += this.ButtonSkip_Click;
        this.UpdateB.Location = new Point(260, 219);
        this.UpdateB.Name = "UpdateB";
        this.UpdateB.Size = new Size(75, 23);
        this.UpdateB.TabIndex = 9;
        this.UpdateB.Text = "Actualizar";
        this.UpdateB.UseVisualStyleBackColor = true;
        this.UpdateB.Click += this.ButtonUpdate_Click;
        this.AppP.Controls.Add(this.AppT);
        this.AppP.Controls.Add(this.AppPB);
        this.AppP.Location = new Point(15, 55);
        this.AppP.Name = "P1";
        this.AppP.Size = new Size(184, 59);
        this.AppP.TabIndex = 10;
        this.LangP.Controls.Add(this.LangLBL);
        this.LangP.Controls.Add(this.LangPB);
        this.LangP.Location = new Point(15, 120);
        this.LangP.Name = "P2";
        this.LangP.Size = new Size(202, 59);
        this.LangP.TabIndex = 11;
        this.LangLBL.AutoSize = true;
        this.LangLBL.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.LangLBL.ForeColor = Color.DodgerBlue;
        this.LangLBL.Location = new Point(67, 36);
        this.LangLBL.Name = "LangLBL";
        this.LangLBL.Size = new Size(129, 17);
        this.LangLBL.TabIndex = 5;
        this.LangLBL.Text = "Idiomas actualizados";
        this.LangLBL.TextAlign = ContentAlignment.MiddleCenter;
        this.LangPB.Location = new Point(3, 3);
        this.LangPB.Name = "LangPB";
        this.LangPB.Size = new Size(58, 50);
        this.LangPB.TabIndex = 2;
        this.LangPB.TabStop = false;
        this.LinksP.Controls.Add(this.LinksText);
        this.LinksP.Controls.Add(this.LinksPB);
        this.LinksP.Location = new Point(15, 185);
        this.LinksP.Name = "LinksP";
        this.LinksP.Size = new Size(202, 59);
        this.LinksP.TabIndex = 11;
        this.LinksText.AutoSize = true;
        this.LinksText.Font = new Font("Microsoft Sans Serif", 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        this.LinksText.ForeColor = Color.DodgerBlue;
        this.LinksText.Location = new Point(67, 36);
        this.LinksText.Name = "LinksText";
        this.LinksText.Size = new Size(120, 17);
        this.LinksText.TabIndex = 5;
        this.LinksText.Text = "Links actualizados";
        this.LinksText.TextAlign = ContentAlignment.MiddleCenter;
        this.LinksPB.Location = new Point(3, 3);
        this.LinksPB.Name = "PB";
        this.LinksPB.Size = new Size(58, 50);
        this.LinksPB.TabIndex = 2;
        this.LinksPB.TabStop = false;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        this.BackColor = Color.White;
        base.ClientSize = new Size(342, 251);
        base.Controls.Add(this.LinksP);
        base.Controls.Add(this.LangP);
        base.Controls.Add(this.AppP);
        base.Controls.Add(this.UpdateB);
        base.Controls.Add(this.SkipB);
        base.Controls.Add(this.Label2);
        base.Controls.Add(this.Label1);
        base.Icon = (Icon)resources.GetObject("$this.Icon");
        base.MaximizeBox = false;
        this.MaximumSize = new Size(358, 289);
        base.MinimizeBox = false;
        this.MinimumSize = new Size(358, 289);
        base.Name = "NoLBL";
        this.Text = "Una nueva versión de MyDownloader ha sido encontrada";
        base.TopMost = true;
        base.Load += this.StatusForm_Load;
        base.FormClosing += this.StatusForm_FormClosing;
        ((ISupportInitialize)this.AppPB).EndInit();
        this.AppP.ResumeLayout(false);
        this.AppP.PerformLayout();
        this.LangP.ResumeLayout(false);
        this.LangP.PerformLayout();
        ((ISupportInitialize)this.LangPB).EndInit();
        this.LinksP.ResumeLayout(false);
        this.LinksP.PerformLayout();
        ((ISupportInitialize)this.LinksPB).EndInit();
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
