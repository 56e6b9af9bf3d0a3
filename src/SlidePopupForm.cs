/*
 * Shows a top-most popup that slides in from beside the Windows taskbar, waits, then slides back
 * out and closes. It displays a message, an optional resized image, a status line and a count.
 * Load fills the controls from the public fields and SettingsStore, then asks TaskbarInfo where
 * the taskbar sits. PositionForTaskbar turns that into a SlideTarget, BeginSlide starts
 * slideTimer, and each OnSlideTick moves the form through the slide-in, the display pause and a
 * speeding-up slide-out. A 200 ms hover timer holds the slide-out while the cursor is over the
 * form, and SetActive(false) raises the handlers added through AddDismissed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public sealed partial class SlidePopupForm : Form
{
    private IContainer components;
    public GridFitLabel titleLabel;
    private GridFitLabel buyLinkLabel;
    private CheckBox dontShowCheckBox;
    private GridFitLabel dontShowLabel;
    private PictureBox pictureBox;
    private Button closeButton;
    private Label messagePlaceholderLabel;
    private GridFitLabel statusLabel;
    private GridFitLabel countLabel;
    private Label noImageLabel;

    /// <summary>
    /// Set on the first tick of the slide-out. PauseSlide stops slideTimer only once this is true,
    /// so hovering during the slide-in does not freeze it; the slide-out then halts at its first
    /// tick while isHovering is still true.
    /// </summary>
    public volatile bool animationStarted;
    /// <summary>
    /// True while HoverTimer_Tick last saw the cursor inside the client area. OnSlideTick reads it
    /// at the start of every slide-out tick.
    /// </summary>
    public volatile bool isHovering;
    public volatile bool isReady;
    public string announcement;
    public bool isDismissed;
    /// <summary>
    /// Invoked with a null sender and null args each time SetActive(false) runs. It is changed only
    /// through the synchronized AddDismissed and RemoveDismissed.
    /// </summary>
    private EventHandler dismissed;
    /// <summary>
    /// When true, arrival starts the display pause and a slide back out. When false, arrival closes
    /// the form on the next tick. Load sets it to true just before BeginSlide.
    /// </summary>
    public bool useSlideIn;
    public bool showWhenIdle;
    public bool hasCheckOption;
    public bool imageDisabled;
    /// <summary>
    /// Written by the check box handler when hasCheckOption is false, and only while SettingsStore
    /// reports filtered.
    /// </summary>
    public bool dontShowAgain;
    /// <summary>
    /// Written by the check box handler in place of dontShowAgain when hasCheckOption is true.
    /// </summary>
    public bool dontShowAgainOnExit;
    private bool isActive;
    private TaskbarInfo taskbarInfo;
    /// <summary>
    /// Copied in BeginSlide. StartX/StartY hold the on-screen resting point, and EndX/EndY hold the
    /// off-screen point where the slide begins and ends.
    /// </summary>
    private SlideTarget slideTarget;
    /// <summary>
    /// Set when the slide is finished. The next OnSlideTick hides and closes the form, so the close
    /// always happens one tick after the last move.
    /// </summary>
    private bool closeRequested;
    private bool slidingOut;
    /// <summary>
    /// Tick length for the slide-out. It is seeded from slideTimer.Interval at arrival and divided
    /// by speedDivisor on every slide-out tick.
    /// </summary>
    private int slideOutInterval;
    private bool pauseRequested;
    private bool resumeRequested;
    private bool cursorInside;
    /// <summary>
    /// Number of colour toggles done so far by FlashTimer_Tick. It is reset to zero when the flash
    /// ends.
    /// </summary>
    private int flashCount;

    [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
    public static extern bool SetForegroundWindow(IntPtr hWnd);

    public string messageText = string.Empty;
    /// <summary>
    /// Pixels moved per slide tick. The last step can overshoot the target, because arrival is
    /// tested with &lt;= or &gt;=.
    /// </summary>
    public int slideStep = 20;
    /// <summary>
    /// Milliseconds the form rests between arriving and sliding out. Load raises it to 10000 when
    /// hasCheckOption is set.
    /// </summary>
    public int displayDuration = 3500;
    /// <summary>
    /// Divides the slide-out tick length on every tick. With 2, a 10 ms interval becomes 5, 2, 1
    /// and then 0, and 0 is clamped to 1.
    /// </summary>
    public int speedDivisor = 2;
    public int slideInterval = 10;
    public string imagePath = string.Empty;
    /// <summary>
    /// These WinForms timers tick on the UI thread, so their handlers can touch controls directly.
    /// They are not in components, so Dispose frees them by hand.
    /// </summary>
    private System.Windows.Forms.Timer slideTimer = new System.Windows.Forms.Timer();
    private System.Windows.Forms.Timer flashTimer = new System.Windows.Forms.Timer();
    public string linkUrl = string.Empty;
    private System.Windows.Forms.Timer hoverTimer = new System.Windows.Forms.Timer();
    /// <summary>
    /// Takes the place and size of messagePlaceholderLabel when Load runs.
    /// </summary>
    private TransparentLabel messageLabel = new TransparentLabel();
    /// <summary>
    /// Captured from buyLinkLabel in Load so that the flash can restore the link's original colour.
    /// </summary>
    private Color linkColor = Color.Black;

    /// <summary>
    /// Both URLs are fetched from StringResources once, when the type is first used. The link click
    /// falls back to defaultUrl, and Load opens purchaseUrl when the count reaches zero.
    /// </summary>
    public static string defaultUrl = StringResources.LookupString(1477073764);
    public static string purchaseUrl = StringResources.LookupString(1477073686);

    public SlidePopupForm()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Also disposes the three timers, because they were created as field initialisers rather than
    /// through the components container.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        if (disposing)
        {
            slideTimer.Dispose();
            hoverTimer.Dispose();
            flashTimer.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the fixed layout of the form. The close button and the no-image label start hidden.
    /// The placeholder label only supplies a position and size for messageLabel, and the check box
    /// and its label are toggled by the handlers wired here.
    /// </summary>
    private void InitializeComponent()
    {
        dontShowCheckBox = new CheckBox();
        closeButton = new Button();
        messagePlaceholderLabel = new Label();
        pictureBox = new PictureBox();
        statusLabel = new GridFitLabel();
        dontShowLabel = new GridFitLabel();
        buyLinkLabel = new GridFitLabel();
        titleLabel = new GridFitLabel();
        countLabel = new GridFitLabel();
        noImageLabel = new Label();
        ((ISupportInitialize)pictureBox).BeginInit();
        SuspendLayout();
        // 
        // dontShowCheckBox
        // 
        dontShowCheckBox.AutoSize = true;
        dontShowCheckBox.Font = new Font(StringResources.LookupString(1477050667), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        dontShowCheckBox.ForeColor = Color.Black;
        dontShowCheckBox.Location = new Point(12, 224);
        dontShowCheckBox.Name = StringResources.LookupString(1477073885);
        dontShowCheckBox.Size = new Size(15, 14);
        dontShowCheckBox.TabIndex = 5;
        dontShowCheckBox.UseVisualStyleBackColor = true;
        dontShowCheckBox.CheckedChanged += new EventHandler(DontShowCheckBox_CheckedChanged);
        // 
        // closeButton
        // 
        closeButton.Location = new Point(339, 220);
        closeButton.Name = StringResources.LookupString(1477073892);
        closeButton.Size = new Size(75, 23);
        closeButton.TabIndex = 9;
        closeButton.Text = StringResources.LookupString(1477062828);
        closeButton.UseVisualStyleBackColor = true;
        closeButton.Visible = false;
        closeButton.Click += new EventHandler(CloseButton_Click);
        // 
        // messagePlaceholderLabel
        // 
        messagePlaceholderLabel.Font = new Font(StringResources.LookupString(1477050667), 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
        messagePlaceholderLabel.Location = new Point(255, 53);
        messagePlaceholderLabel.Name = StringResources.LookupString(1477053202);
        messagePlaceholderLabel.Size = new Size(159, 78);
        messagePlaceholderLabel.TabIndex = 10;
        messagePlaceholderLabel.Text = StringResources.LookupString(1477053202);
        // 
        // pictureBox
        // 
        pictureBox.Location = new Point(12, 12);
        pictureBox.Name = StringResources.LookupString(1477080336);
        pictureBox.Size = new Size(236, 200);
        pictureBox.TabIndex = 0;
        pictureBox.TabStop = false;
        // 
        // statusLabel
        // 
        statusLabel.Font = new Font(StringResources.LookupString(1477050667), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        statusLabel.ForeColor = Color.Black;
        statusLabel.Location = new Point(259, 134);
        statusLabel.Name = StringResources.LookupString(1477075442);
        statusLabel.Size = new Size(160, 23);
        statusLabel.TabIndex = 11;
        statusLabel.TabStop = false;
        statusLabel.Text = StringResources.LookupString(1477073906);
        statusLabel.SetTextAlignment(ContentAlignment.MiddleCenter);
        // 
        // dontShowLabel
        // 
        dontShowLabel.Font = new Font(StringResources.LookupString(1477050667), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        dontShowLabel.ForeColor = Color.Black;
        dontShowLabel.Location = new Point(33, 224);
        dontShowLabel.Name = StringResources.LookupString(1477073812);
        dontShowLabel.Size = new Size(188, 14);
        dontShowLabel.TabIndex = 6;
        dontShowLabel.TabStop = false;
        dontShowLabel.Text = StringResources.LookupString(1477073843);
        dontShowLabel.SetTextAlignment(ContentAlignment.TopLeft);
        dontShowLabel.Click += new EventHandler(DontShowLabel_Click);
        // 
        // buyLinkLabel
        // 
        buyLinkLabel.Cursor = Cursors.Hand;
        buyLinkLabel.Font = new Font(StringResources.LookupString(1477050667), 14.25f, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Point, 0);
        buyLinkLabel.ForeColor = Color.Blue;
        buyLinkLabel.Location = new Point(263, 191);
        buyLinkLabel.Name = StringResources.LookupString(1477073512);
        buyLinkLabel.Size = new Size(162, 23);
        buyLinkLabel.TabIndex = 3;
        buyLinkLabel.TabStop = false;
        buyLinkLabel.Text = StringResources.LookupString(1477073529);
        buyLinkLabel.SetTextAlignment(ContentAlignment.TopLeft);
        buyLinkLabel.DoubleClick += new EventHandler(BuyLinkLabel_DoubleClick);
        buyLinkLabel.Click += new EventHandler(BuyLinkLabel_Click);
        // 
        // titleLabel
        // 
        titleLabel.Font = new Font(StringResources.LookupString(1477050667), 11.5f, FontStyle.Bold, GraphicsUnit.Point, 0);
        titleLabel.ForeColor = Color.Black;
        titleLabel.Location = new Point(254, 12);
        titleLabel.Name = StringResources.LookupString(1477073408);
        titleLabel.Size = new Size(160, 34);
        titleLabel.TabIndex = 1;
        titleLabel.TabStop = false;
        titleLabel.Text = StringResources.LookupString(1477051869);
        titleLabel.SetTextAlignment(ContentAlignment.TopLeft);
        // 
        // countLabel
        // 
        countLabel.Font = new Font(StringResources.LookupString(1477050667), 16.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        countLabel.ForeColor = Color.Red;
        countLabel.Location = new Point(298, 158);
        countLabel.Name = StringResources.LookupString(1477075354);
        countLabel.Size = new Size(75, 27);
        countLabel.TabIndex = 12;
        countLabel.TabStop = false;
        countLabel.Text = StringResources.LookupString(1477066273);
        countLabel.SetTextAlignment(ContentAlignment.MiddleCenter);
        // 
        // noImageLabel
        // 
        noImageLabel.BackColor = Color.Black;
        noImageLabel.BorderStyle = BorderStyle.Fixed3D;
        noImageLabel.Font = new Font(StringResources.LookupString(1477050667), 10.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        noImageLabel.ForeColor = Color.White;
        noImageLabel.Location = new Point(24, 22);
        noImageLabel.Name = StringResources.LookupString(1477051869);
        noImageLabel.Size = new Size(209, 178);
        noImageLabel.TabIndex = 13;
        noImageLabel.Text = StringResources.LookupString(1477073436);
        noImageLabel.TextAlign = ContentAlignment.MiddleCenter;
        noImageLabel.Visible = false;
        // 
        // SlidePopupForm
        // 
        AutoScaleDimensions = new SizeF(6f, 13f);
        AutoScaleMode = AutoScaleMode.Font;
        BackColor = Color.SteelBlue;
        ClientSize = new Size(426, 246);
        Controls.Add(noImageLabel);
        Controls.Add(countLabel);
        Controls.Add(statusLabel);
        Controls.Add(messagePlaceholderLabel);
        Controls.Add(pictureBox);
        Controls.Add(closeButton);
        Controls.Add(dontShowLabel);
        Controls.Add(dontShowCheckBox);
        Controls.Add(buyLinkLabel);
        Controls.Add(titleLabel);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = StringResources.LookupString(1477073464);
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.Manual;
        Text = StringResources.LookupString(1477080523);
        TopMost = true;
        Load += new EventHandler(SlidePopupForm_Load);
        HandleCreated += new EventHandler(SlidePopupForm_HandleCreated);
        ((ISupportInitialize)pictureBox).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// The Synchronized attribute locks on this instance, so adding and removing handlers from
    /// different threads cannot interleave.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDismissed(EventHandler handler)
    {
        dismissed += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDismissed(EventHandler handler)
    {
        dismissed -= handler;
    }

    public bool IsActive()
    {
        return GetActive();
    }

    public void RequestPause()
    {
        pauseRequested = true;
    }

    public void RequestResume()
    {
        resumeRequested = true;
    }

    private bool GetActive()
    {
        return isActive;
    }

    /// <summary>
    /// Only a change to false notifies listeners, and every such call raises dismissed again.
    /// </summary>
    private void SetActive(bool active)
    {
        isActive = active;
        if (!isActive && dismissed != null)
        {
            dismissed(null, null);
        }
    }

    /// <summary>
    /// Computes where the form starts off-screen and where it rests beside the taskbar, then moves
    /// the form to the start point. It reports failed for an unrecognised side and leaves target
    /// and Location unchanged in that case. The TaskbarInfo constructor can throw, and that
    /// exception leaves this method.
    /// </summary>
    public TaskbarInfo PositionForTaskbar(ref bool failed, ref SlideTarget target)
    {
        failed = false;
        TaskbarInfo taskbar = new TaskbarInfo();
        int width = Size.Width;
        int height = Size.Height;
        int startX = 0;
        int startY = 0;
        int shownX = 0;
        int shownY = 0;
        SlideDirection direction = SlideDirection.Left;

        // The screen sizes come from the virtual screen, so with several monitors the edges are
        // those of the combined desktop.
        switch (taskbar.GetSide())
        {
            // For example, a 1920x1080 virtual screen, a 432x270 form and a 40 px taskbar give a
            // start of (1920, 770) and a rest point of (1483, 770). The form slides left.
            case TaskbarSide.Bottom:
                startX = taskbar.screenWidth;
                startY = taskbar.screenHeight - height - taskbar.GetBounds().Height;
                shownY = startY;
                shownX = startX - width - 5;
                direction = SlideDirection.Left;
                break;
            // The form starts just beyond the left edge and comes to rest 5 px to the right of the
            // taskbar's width.
            case TaskbarSide.Left:
                startX = -width;
                startY = taskbar.screenHeight - height;
                shownY = startY;
                shownX = startX + width + 5 + taskbar.GetBounds().Width;
                direction = SlideDirection.Right;
                break;
            case TaskbarSide.Right:
                startX = taskbar.screenWidth;
                startY = taskbar.screenHeight - height;
                shownY = startY;
                shownX = startX - width - 5 - taskbar.GetBounds().Width;
                direction = SlideDirection.Left;
                break;
            // The form starts above the screen, and its rest point works out to Y = 5 + taskbar
            // height, because the two height terms cancel.
            case TaskbarSide.Top:
                startX = taskbar.screenWidth - width;
                startY = -height;
                shownY = startY + 5 + taskbar.GetBounds().Height + height;
                shownX = startX;
                direction = SlideDirection.Down;
                break;
            default:
                failed = true;
                break;
        }

        // The off-screen start goes into End and the resting point into Start. OnSlideTick slides
        // in toward Start and slides out toward End.
        if (!failed)
        {
            target.EndX = startX;
            target.EndY = startY;
            target.Direction = direction;
            target.StartX = shownX;
            target.StartY = shownY;
            Location = new Point(startX, startY);
        }
        return taskbar;
    }

    /// <summary>
    /// Each tick either moves the form one slideStep toward its target or acts on a finished phase.
    /// At arrival, the next tick is delayed by displayDuration. The slide-out then shortens its
    /// interval on every tick, and after departure one more tick closes the form. Every exception
    /// is swallowed, so a failing tick just ends quietly.
    /// </summary>
    public void OnSlideTick(object sender, EventArgs e)
    {
        try
        {
            // This block runs only during the slide-out. It first checks hovering, which stops the
            // timer until ResumeSlide turns it back on, and then shortens the interval.
            if (slidingOut && useSlideIn)
            {
                animationStarted = true;
                if (isHovering)
                {
                    slideTimer.Enabled = false;
                    return;
                }
                // For example, with slideInterval 10 and speedDivisor 2, the slide-out ticks every
                // 5, 2, 1 and then 1 ms. A divisor of zero or less leaves the interval unchanged.
                int interval = slideOutInterval;
                if (speedDivisor > 0)
                {
                    interval /= speedDivisor;
                }
                slideOutInterval = interval;
                slideTimer.Interval = slideOutInterval > 0 ? slideOutInterval : 1;
            }

            // This check comes before any movement, so the tick after completion only closes the
            // form.
            if (closeRequested)
            {
                slideTimer.Enabled = false;
                Visible = false;
                Close();
                return;
            }

            bool arrived = false;
            bool departed = false;
            // Without slide-in mode the form only ever moves toward the resting point.
            bool slidingIn = !useSlideIn || !slidingOut;

            switch (slideTarget.Direction)
            {
                case SlideDirection.Left:
                    if (slidingIn)
                    {
                        if (Location.X > slideTarget.StartX)
                        {
                            Location = new Point(Location.X - slideStep, Location.Y);
                        }
                        if (Location.X <= slideTarget.StartX)
                        {
                            arrived = true;
                        }
                    }
                    else
                    {
                        if (Location.X < slideTarget.EndX)
                        {
                            Location = new Point(Location.X + slideStep, Location.Y);
                        }
                        if (Location.X >= slideTarget.EndX)
                        {
                            departed = true;
                        }
                    }
                    break;
                case SlideDirection.Right:
                    if (slidingIn)
                    {
                        if (Location.X < slideTarget.StartX)
                        {
                            Location = new Point(Location.X + slideStep, Location.Y);
                        }
                        if (Location.X >= slideTarget.StartX)
                        {
                            arrived = true;
                        }
                    }
                    else
                    {
                        if (Location.X > slideTarget.EndX)
                        {
                            Location = new Point(Location.X - slideStep, Location.Y);
                        }
                        if (Location.X <= slideTarget.EndX)
                        {
                            departed = true;
                        }
                    }
                    break;
                case SlideDirection.Down:
                    if (slidingIn)
                    {
                        if (Location.Y < slideTarget.StartY)
                        {
                            Location = new Point(Location.X, Location.Y + slideStep);
                        }
                        if (Location.Y >= slideTarget.StartY)
                        {
                            arrived = true;
                        }
                    }
                    else
                    {
                        if (Location.Y > slideTarget.EndY)
                        {
                            Location = new Point(Location.X, Location.Y - slideStep);
                        }
                        if (Location.Y <= slideTarget.EndY)
                        {
                            departed = true;
                        }
                    }
                    break;
                // This branch moves the same way as Down, growing Y on the way in and shrinking it
                // on the way out.
                case SlideDirection.Up:
                    if (slidingIn)
                    {
                        if (Location.Y < slideTarget.StartY)
                        {
                            Location = new Point(Location.X, Location.Y + slideStep);
                        }
                        if (Location.Y >= slideTarget.StartY)
                        {
                            arrived = true;
                        }
                    }
                    else
                    {
                        if (Location.Y > slideTarget.EndY)
                        {
                            Location = new Point(Location.X, Location.Y - slideStep);
                        }
                        if (Location.Y <= slideTarget.EndY)
                        {
                            departed = true;
                        }
                    }
                    break;
            }

            // The slidingOut test makes arrival count only once. The departed test likewise
            // applies only after the phase has switched.
            if (arrived && !slidingOut)
            {
                if (useSlideIn)
                {
                    slidingOut = true;
                    // The current short tick is saved before the long display wait replaces it, so
                    // that the slide-out can start from it.
                    slideOutInterval = slideTimer.Interval;
                }
                else
                {
                    SetActive(false);
                    closeRequested = true;
                }
                // Whichever branch runs, the next tick comes after displayDuration. In the
                // non-slide branch that tick performs the close.
                slideTimer.Interval = displayDuration;
            }
            else if (departed && slidingOut)
            {
                SetActive(false);
                closeRequested = true;
            }
        }
        catch (ThreadAbortException)
        {
        }
        catch
        {
        }
    }

    /// <summary>
    /// The target must already come from PositionForTaskbar, since the form is expected to sit at
    /// the off-screen point. The method resets the phase flags, marks the form active and starts
    /// ticking at slideInterval.
    /// </summary>
    public void BeginSlide(ref TaskbarInfo taskbar, ref SlideTarget target)
    {
        slidingOut = false;
        SetActive(true);
        slideTimer.Interval = slideInterval;
        closeRequested = false;
        taskbarInfo = taskbar;
        slideTarget = target;
        slideTimer.Enabled = true;
    }

    /// <summary>
    /// Brings the popup to the foreground as soon as its window handle exists.
    /// </summary>
    public void FocusWindow(object sender, EventArgs e)
    {
        SetForegroundWindow(Handle);
    }

    /// <summary>
    /// Logs to the console, then marks the form as hovered. It only stops slideTimer once the
    /// slide-out has begun.
    /// </summary>
    private void PauseSlide(object sender, EventArgs e)
    {
        Console.WriteLine(StringResources.LookupString(1477073612));
        if (animationStarted)
        {
            slideTimer.Enabled = false;
        }
        isHovering = true;
    }

    /// <summary>
    /// Turns slideTimer on and clears hovering whatever phase the form is in.
    /// </summary>
    private void ResumeSlide(object sender, EventArgs e)
    {
        Console.WriteLine(StringResources.LookupString(1477073624));
        slideTimer.Enabled = true;
        isHovering = false;
    }

    /// <summary>
    /// Polls every 200 ms rather than using mouse events, so the result does not depend on which
    /// child control is under the cursor.
    /// </summary>
    private void HoverTimer_Tick(object sender, EventArgs e)
    {
        try
        {
            Point cursor = PointToClient(Cursor.Position);
            bool inside = ClientRectangle.Contains(cursor);
            if (inside != cursorInside)
            {
                cursorInside = inside;
                // Any change first pauses. Leaving the area resumes straight away, so the net
                // effect is paused while inside and running while outside.
                PauseSlide(null, null);
                if (!inside)
                {
                    ResumeSlide(null, null);
                }
            }
        }
        catch (ThreadAbortException)
        {
        }
        catch
        {
        }
    }

    /// <summary>
    /// Paints a white to DodgerBlue vertical gradient in place of the designer's SteelBlue back
    /// colour. This handler is attached only in Load.
    /// </summary>
    private void SlidePopupForm_Paint(object sender, PaintEventArgs e)
    {
        Rectangle area = new Rectangle(0, 0, Width - 1, Height - 1);
        using (Brush brush = new LinearGradientBrush(area, Color.White, Color.DodgerBlue, LinearGradientMode.Vertical))
        {
            e.Graphics.FillRectangle(brush, area);
        }
    }

    /// <summary>
    /// Scales the source to fit inside width by height, keeping its aspect ratio, and centres it on
    /// black bars. For example, a 400x200 source in a 236x200 box gives scale 0.59, a 236x118 image
    /// and offsetY 41. The bar offset is rounded to the nearest whole pixel.
    /// </summary>
    private static Image ResizeImage(Image source, int width, int height)
    {
        int sourceWidth = source.Width;
        int sourceHeight = source.Height;
        int offsetX = 0;
        int offsetY = 0;
        float scale;
        float scaleX = (float)width / (float)sourceWidth;
        float scaleY = (float)height / (float)sourceHeight;

        if (scaleY < scaleX)
        {
            scale = scaleY;
            offsetX = Convert.ToInt16((width - sourceWidth * scale) / 2f);
        }
        else
        {
            scale = scaleX;
            offsetY = Convert.ToInt16((height - sourceHeight * scale) / 2f);
        }

        int targetWidth = (int)(sourceWidth * scale);
        int targetHeight = (int)(sourceHeight * scale);

        // The result is a new bitmap that does not depend on source, so the caller can dispose the
        // source and its stream.
        Bitmap result = new Bitmap(width, height, PixelFormat.Format24bppRgb);
        result.SetResolution(source.HorizontalResolution, source.VerticalResolution);
        Graphics graphics = Graphics.FromImage(result);
        graphics.Clear(Color.Black);
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graphics.DrawImage(source, new Rectangle(offsetX, offsetY, targetWidth, targetHeight), new Rectangle(0, 0, sourceWidth, sourceHeight), GraphicsUnit.Pixel);
        graphics.Dispose();
        return result;
    }

    /// <summary>
    /// Treats the image as blank when all five sample pixels have every channel at 0 or 1. For a
    /// 236x200 image the samples are (0,0), (118,100), (115,100), (113,40) and (110,50). A bitmap
    /// narrower than 8 px would throw here, and Load catches that as a failed image.
    /// </summary>
    private bool IsBlankImage(Image image)
    {
        // Samples a temporary copy of the image, which is disposed as soon as the pixels have been
        // read.
        Bitmap bitmap = new Bitmap(image);
        List<Color> samples = new List<Color>();
        samples.Add(bitmap.GetPixel(0, 0));
        samples.Add(bitmap.GetPixel(bitmap.Width / 2, bitmap.Height / 2));
        samples.Add(bitmap.GetPixel(bitmap.Width / 2 - 3, bitmap.Height / 2));
        samples.Add(bitmap.GetPixel(bitmap.Width / 2 - 5, bitmap.Height / 5));
        samples.Add(bitmap.GetPixel(bitmap.Width / 2 - 8, bitmap.Height / 4));
        bitmap.Dispose();

        int darkCount = 0;
        foreach (Color color in samples)
        {
            if ((color.R == 1 || color.R == 0) && (color.G == 1 || color.G == 0) && (color.B == 1 || color.B == 0))
            {
                darkCount++;
            }
        }
        return darkCount == 5;
    }

    /// <summary>
    /// Fills the controls from settings and the public fields, loads and then deletes the image
    /// file, starts the hover timer and starts the slide. The form stays at -10000,-10000 and never
    /// starts sliding when the taskbar side is not recognised.
    /// </summary>
    private void SlidePopupForm_Load(object sender, EventArgs e)
    {
        // In filtered mode the status, link and count controls are hidden. Otherwise they are
        // filled in, and the purchase URL is opened once the count reaches zero.
        if (SettingsStore.GetInstance().GetFiltered())
        {
            statusLabel.Visible = false;
            buyLinkLabel.Visible = false;
            countLabel.Visible = false;
        }
        else
        {
            string state;
            if (SettingsStore.GetInstance().GetConfirmed())
            {
                state = StringResources.LookupString(1477073620);
            }
            else
            {
                state = StringResources.LookupString(1477073632);
            }
            statusLabel.Text = StringResources.LookupString(1477073661) + state + StringResources.LookupString(1477073545);

            // The count is GetRetries minus GetPriority, floored at zero. For example, 5 and 7
            // give 0, which also triggers the purchase page.
            int remaining = SettingsStore.GetInstance().GetRetries() - SettingsStore.GetInstance().GetPriority();
            if (remaining < 0)
            {
                remaining = 0;
            }
            if (remaining == 0)
            {
                try
                {
                    if (!SettingsStore.GetInstance().GetFiltered())
                    {
                        Process.Start(purchaseUrl);
                    }
                }
                catch
                {
                }
            }
            countLabel.Text = remaining.ToString();
        }

        // The transparent label copies the placeholder's bounds, and the placeholder is then
        // removed so that only one message label is shown.
        messageLabel.Location = messagePlaceholderLabel.Location;
        messageLabel.Size = messagePlaceholderLabel.Size;
        linkColor = buyLinkLabel.ForeColor;
        messageLabel.Text = messageText;
        Controls.Remove(messagePlaceholderLabel);
        Controls.Add(messageLabel);

        bool showPlaceholder = false;
        if (!imageDisabled && File.Exists(imagePath))
        {
            try
            {
                Image image;
                // Image.FromStream needs its stream for the life of the image. The resized copy is
                // made inside the using blocks so that both can close and the file can be deleted
                // below.
                using (FileStream stream = new FileStream(imagePath, FileMode.Open, FileAccess.Read))
                using (Image original = Image.FromStream(stream))
                {
                    image = ResizeImage(original, pictureBox.Width, pictureBox.Height);
                }
                pictureBox.Image = image;
                if (IsBlankImage(image))
                {
                    showPlaceholder = true;
                }
            }
            catch
            {
                // A file that cannot be read or decoded is treated like a blank image.
                showPlaceholder = true;
            }
        }
        else
        {
            // A disabled or missing image shows the no-image label in place of the picture.
            pictureBox.Visible = false;
            noImageLabel.Visible = true;
        }

        if (showPlaceholder)
        {
            pictureBox.Visible = false;
            noImageLabel.Visible = true;
        }

        // Deletes the image file whether or not it was shown. Errors are ignored.
        try
        {
            if (imagePath.Length > 0)
            {
                File.Delete(imagePath);
            }
        }
        catch
        {
        }

        Paint += new PaintEventHandler(SlidePopupForm_Paint);
        hoverTimer.Interval = 200;
        hoverTimer.Tick += new EventHandler(HoverTimer_Tick);
        hoverTimer.Enabled = true;

        // The check-box mode hides the buy link, shows the don't-show controls and keeps the form
        // on screen for 10 seconds.
        if (hasCheckOption)
        {
            buyLinkLabel.Visible = false;
            displayDuration = 10000;
            dontShowLabel.Visible = true;
            dontShowCheckBox.Visible = true;
        }

        // Parks the form off-screen until PositionForTaskbar moves it to the slide start.
        Location = new Point(-10000, -10000);
        slideTimer.Tick += new EventHandler(OnSlideTick);
        flashTimer.Interval = 100;
        flashTimer.Tick += new EventHandler(FlashTimer_Tick);
        flashTimer.Enabled = false;
        slideTimer.Enabled = false;

        bool failed = false;
        SlideTarget target = default(SlideTarget);
        TaskbarInfo taskbar = PositionForTaskbar(ref failed, ref target);
        if (!failed)
        {
            useSlideIn = true;
            BeginSlide(ref taskbar, ref target);
        }
    }

    /// <summary>
    /// Alternates the link between white and linkColor every 100 ms. Counts 1 to 7 give seven
    /// toggles ending on white, and the eighth tick restores linkColor and stops the timer.
    /// </summary>
    private void FlashTimer_Tick(object sender, EventArgs e)
    {
        if (flashCount > 6)
        {
            flashCount = 0;
            flashTimer.Enabled = false;
            buyLinkLabel.ForeColor = linkColor;
            return;
        }
        flashCount++;
        if (linkColor == buyLinkLabel.ForeColor)
        {
            buyLinkLabel.ForeColor = Color.White;
            return;
        }
        buyLinkLabel.ForeColor = linkColor;
    }

    private void SlidePopupForm_HandleCreated(object sender, EventArgs e)
    {
        FocusWindow(null, null);
    }

    private void BuyLinkLabel_DoubleClick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Opens linkUrl through the shell, or defaultUrl when linkUrl is empty.
    /// </summary>
    private void BuyLinkLabel_Click(object sender, EventArgs e)
    {
        Process.Start(linkUrl.Length > 0 ? linkUrl : defaultUrl);
    }

    /// <summary>
    /// When SettingsStore is not filtered, the box cannot stay checked: it is unchecked and the buy
    /// link flashes instead. Unchecking raises this handler once more, which only restarts the
    /// flash.
    /// </summary>
    private void DontShowCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        if (!SettingsStore.GetInstance().GetFiltered())
        {
            dontShowCheckBox.Checked = false;
            flashTimer.Enabled = true;
            return;
        }

        // In filtered mode the close button appears only while the box is checked.
        closeButton.Visible = dontShowCheckBox.Checked;

        if (!hasCheckOption)
        {
            dontShowAgain = dontShowCheckBox.Checked;
            return;
        }
        dontShowAgainOnExit = dontShowCheckBox.Checked;
    }

    private void CloseButton_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Toggles the box, so clicking the label goes through the same rules as the box itself.
    /// </summary>
    private void DontShowLabel_Click(object sender, EventArgs e)
    {
        dontShowCheckBox.Checked = !dontShowCheckBox.Checked;
    }

    /// <summary>
    /// A label that does not fill its own background, so the gradient painted on the form shows
    /// through the message text.
    /// </summary>
    public sealed class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            // Opaque stops WinForms from erasing the background before painting. Double buffering
            // is off, so drawing goes straight to the window.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams parameters = base.CreateParams;
                // Adds an extended window style bit when the window is created.
                parameters.ExStyle |= 0x20;
                return parameters;
            }
        }

        /// <summary>
        /// With no background image, only a 1 px outline in BackColor is drawn around the clip
        /// area, and the inside is left as the parent drew it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackgroundImage == null)
            {
                using (Pen pen = new Pen(BackColor, 1f))
                {
                    e.Graphics.DrawRectangle(pen, e.ClipRectangle);
                }
                return;
            }
            base.OnPaintBackground(e);
        }
    }

    public sealed partial class TaskbarInfo
    {
        public int screenWidth;
        public int screenHeight;
        private Rectangle bounds;
        private TaskbarSide side;
        private bool alwaysOnTop;
        private bool autoHide;

        /// <summary>
        /// Reads the virtual screen size, then asks the shell for the taskbar's edge, rectangle and
        /// state. It throws InvalidOperationException when the position query returns zero.
        /// </summary>
        public TaskbarInfo()
        {
            screenWidth = SystemInformation.VirtualScreen.Width;
            screenHeight = SystemInformation.VirtualScreen.Height;
            // The handle found by this class name is passed to the shell in data.hWnd.
            IntPtr taskbarHandle = WindowNative.FindWindow(StringResources.LookupString(1477059714), null);

            APPBARDATA data = default(APPBARDATA);
            data.cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA));
            data.hWnd = taskbarHandle;
            IntPtr result = AppBarNative.SHAppBarMessage(AppBarMessage.GetTaskbarPos, ref data);
            if (result == IntPtr.Zero)
            {
                throw new InvalidOperationException();
            }

            SetSide((TaskbarSide)data.uEdge);
            SetBounds(Rectangle.FromLTRB(data.rc.left, data.rc.top, data.rc.right, data.rc.bottom));

            // cbSize is set again before the second call that reuses the structure.
            data.cbSize = (uint)Marshal.SizeOf(typeof(APPBARDATA));
            result = AppBarNative.SHAppBarMessage(AppBarMessage.GetState, ref data);
            int state = result.ToInt32();
            // Bit 2 of the returned state feeds SetAlwaysOnTop and bit 1 feeds SetAutoHide.
            SetAlwaysOnTop((state & 2) == 2);
            SetAutoHide((state & 1) == 1);
        }
    }

    /// <summary>
    /// A plain record with several constructors. A Position of -1 is set by every constructor that
    /// takes no position argument.
    /// </summary>
    public sealed class ContentEntry
    {
        public string Caption;
        public string Address;
        public string Title;
        public bool IsSelected;
        public bool IsVisible;
        public int Position;
        public object Tag;
        public string Url;
        public bool IsFirstKind;
        public bool IsSecondKind;
        public bool IsThirdKind;
        public bool IsHidden;
        public string Notes = string.Empty;

        /// <summary>
        /// Kind 1, 100 and 101 set IsFirstKind, IsSecondKind and IsThirdKind. Any other value sets
        /// no kind flag.
        /// </summary>
        public ContentEntry(string title, string url, int kind)
        {
            IsSelected = false;
            IsVisible = false;
            Title = title;
            Url = url;
            Position = -1;
            Caption = title;
            Address = url;
            if (kind == 1)
            {
                IsFirstKind = true;
                return;
            }
            if (kind == 100)
            {
                IsSecondKind = true;
                return;
            }
            if (kind == 101)
            {
                IsThirdKind = true;
            }
        }

        /// <summary>
        /// Like the kind constructor, this copies title into Caption and url into Address, so both
        /// pairs start equal.
        /// </summary>
        public ContentEntry(string title, string url)
        {
            IsSelected = false;
            IsVisible = false;
            Title = title;
            Url = url;
            Position = -1;
            Caption = title;
            Address = url;
        }

        /// <summary>
        /// Url is left null here and in the other constructors that take caption and address.
        /// </summary>
        public ContentEntry(string title, string caption, string address, bool selected)
        {
            IsSelected = selected;
            IsVisible = false;
            Title = title;
            Caption = caption;
            Address = address;
            Position = -1;
        }

        /// <summary>
        /// Notes overwrites the empty-string default, so a null argument leaves Notes null.
        /// </summary>
        public ContentEntry(string title, string caption, string address, int position, string notes, bool hidden)
        {
            IsSelected = false;
            IsVisible = false;
            Title = title;
            Caption = caption;
            Address = address;
            Position = position;
            Notes = notes;
            IsHidden = hidden;
        }

        public ContentEntry(string title, string caption, string address, bool selected, bool visible, string notes)
        {
            IsSelected = selected;
            IsVisible = visible;
            Title = title;
            Caption = caption;
            Address = address;
            Position = -1;
            Notes = notes;
        }

        public ContentEntry(string title, string caption, string address, bool selected, bool visible, int position, string notes, bool hidden)
        {
            IsSelected = selected;
            IsVisible = visible;
            Title = title;
            Caption = caption;
            Address = address;
            Position = position;
            Notes = notes;
            IsHidden = hidden;
        }

        public ContentEntry(string title, string caption, string address)
        {
            IsSelected = false;
            IsVisible = false;
            Title = title;
            Caption = caption;
            Address = address;
            Position = -1;
        }

        public ContentEntry(string title, string caption, string address, int position)
        {
            IsSelected = false;
            IsVisible = false;
            Title = title;
            Caption = caption;
            Address = address;
            Position = position;
        }
    }

    /// <summary>
    /// The points the slide moves between. PositionForTaskbar fills it, and BeginSlide copies it
    /// into the form.
    /// </summary>
    public struct SlideTarget
    {
        public int StartX;
        public int StartY;
        public int EndX;
        public int EndY;
        public SlideDirection Direction;
    }

    /// <summary>
    /// Wraps shell32's SHAppBarMessage. The data structure is passed by reference, and the shell
    /// fills in its edge and rectangle.
    /// </summary>
    public static class AppBarNative
    {
        [DllImport("shell32.dll", EntryPoint = "SHAppBarMessage", SetLastError = true)]
        public static extern IntPtr SHAppBarMessage(AppBarMessage message, [In] ref APPBARDATA data);
    }

    public static class WindowNative
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        public static extern IntPtr FindWindow(string className, string windowName);
    }

    /// <summary>
    /// Edge codes the shell writes into uEdge. TaskbarInfo casts them to TaskbarSide.
    /// </summary>
    public enum AppBarEdge : uint
    {
        Left = 0u,
        Top = 1u,
        Right = 2u,
        Bottom = 3u,
    }

    /// <summary>
    /// Field order and types lay out the structure passed to SHAppBarMessage, and cbSize must hold
    /// its marshalled size before each call.
    /// </summary>
    public struct APPBARDATA
    {
        public uint cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public AppBarEdge uEdge;
        public RECT rc;
        public int lParam;
    }

    /// <summary>
    /// The field order left, top, right, bottom is the order the shell writes, and TaskbarInfo
    /// reads it back through Rectangle.FromLTRB.
    /// </summary>
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
