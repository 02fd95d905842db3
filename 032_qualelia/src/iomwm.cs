/*
 * Owner-drawn rack picture: a fixed background with up to 21 board slots side by side. Each slot
 * is drawn from a bitmap chosen by its board type. VE boards get a coloured status strip with
 * their name written downward in it. ioma takes a CMmcInfo, picks the CMmcBgtInfo whose Name
 * equals BgtName, and invalidates only when the slot layout or the VE names or statuses change.
 * Mouse handlers map a pixel back to a slot; a left click on a VE slot passes that board name to
 * the navigator.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia;

internal class iomwm : System.Windows.Forms.Control
{
    public iomwm(iomwr navigator)
    {
        // The control paints its own opaque background entirely in OnPaint, double-buffered, so
        // the system does not erase it first.
        SetStyle(ControlStyles.UserPaint | ControlStyles.Opaque | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
        m_navigator = navigator;
        // Starts from an all-empty 21-slot layout, so OnPaint and GetVeNameAt can index the slot
        // arrays before any data arrives.
        this.m_bgtInfo = this.CreateEmptyBgtInfo();
        this.m_backgroundImage = global::iomf.dye("mmc_BGT.png");
        this.m_boardImages = new Dictionary<string, Bitmap>();
        this.m_boardImages.Add("ALAN", global::iomf.dye("mmc_ALAN.png"));
        this.m_boardImages.Add("BUK2", global::iomf.dye("mmc_BUK2.png"));
        this.m_boardImages.Add("BUKO", global::iomf.dye("mmc_BUKO.png"));
        this.m_boardImages.Add("KOM2", global::iomf.dye("mmc_KOM2.png"));
        this.m_boardImages.Add("SPE2", global::iomf.dye("mmc_SPE2.png"));
        this.m_veImage = global::iomf.dye("mmc_VE.png");
        this.m_unknownImage = global::iomf.dye("mmc_UNKNOWN.png");
        // The slot step comes from the unknown-board image; every board image is placed at this
        // step whatever its own size.
        this.m_boardWidth = this.m_unknownImage.Width;
        this.m_boardHeight = this.m_unknownImage.Height;
        // The override below ignores the arguments, so this fixes the client size to the
        // background image.
        SetClientSizeCore(0, 0);
        Font = new Font("Arial", 8, FontStyle.Bold);
    }

    public string BgtName
    {
        get
        {
            return this.m_bgtName;
        }
        set
        {
            this.m_bgtName = value;
        }
    }

    protected override void SetClientSizeCore(int x, int y)
    {
        // Any requested client size is replaced by the background image size.
        base.SetClientSizeCore(this.m_backgroundImage.Width, this.m_backgroundImage.Height);
    }

    private qualelia.CMmcBgtInfo CreateEmptyBgtInfo()
    {
        qualelia.CMmcBgtInfo info = new qualelia.CMmcBgtInfo("DUMMY");
        // Slots hold empty strings rather than null, so the comparisons in ioma and the Length
        // check in OnPaint need no null tests.
        info.BoardName = new string[21];
        info.BoardType = new string[21];
        for (int i = 0; i < 21; i++)
        {
            info.BoardName[i] = "";
            info.BoardType[i] = "";
        }
        return info;
    }

    public void ioma(qualelia.CMmcInfo info)
    {
        // The previous info is kept so VE statuses can be compared after the switch.
        qualelia.CMmcInfo oldInfo = this.m_mmcInfo;
        this.m_mmcInfo = info;
        qualelia.CMmcBgtInfo bgtInfo = null;
        if (info != null)
        {
            foreach (qualelia.CMmcBgtInfo candidate in info.BgtInfos)
            {
                if (candidate.Name == this.m_bgtName)
                {
                    bgtInfo = candidate;
                    break;
                }
            }
        }
        // With no info, or no entry with a matching name, the empty layout is used, which clears
        // all slots.
        if (bgtInfo == null)
        {
            bgtInfo = this.CreateEmptyBgtInfo();
        }
        // The first slot whose name or type differs replaces the stored layout and repaints
        // immediately.
        for (int i = 0; i < bgtInfo.BoardName.Length; i++)
        {
            if (this.m_bgtInfo.BoardName[i] != bgtInfo.BoardName[i] || this.m_bgtInfo.BoardType[i] != bgtInfo.BoardType[i])
            {
                this.m_bgtInfo = bgtInfo;
                Invalidate();
                return;
            }
        }
        // With an unchanged layout, a repaint happens when the new VeInfos list is longer, or when
        // any entry at the same index differs in Name or Status.
        if (info != null && oldInfo != null)
        {
            for (int i = 0; i < info.VeInfos.Length; i++)
            {
                if (i >= oldInfo.VeInfos.Length)
                {
                    Invalidate();
                    return;
                }
                if (info.VeInfos[i].Name != oldInfo.VeInfos[i].Name || info.VeInfos[i].Status != oldInfo.VeInfos[i].Status)
                {
                    Invalidate();
                    return;
                }
            }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // Clears the clip area, then draws the whole background at the origin.
        e.Graphics.FillRectangle(SystemBrushes.Control, e.ClipRectangle);
        e.Graphics.DrawImageUnscaled(this.m_backgroundImage, 0, 0);
        for (int slot = 0; slot < this.m_bgtInfo.BoardType.Length; slot++)
        {
            string boardType = this.m_bgtInfo.BoardType[slot];
            if (boardType.Length != 0)
            {
                // Slot x is 24 + slot × width, so with a 20-pixel board slot 3 starts at x = 84;
                // every slot sits at y = 11.
                System.Drawing.Point location = new System.Drawing.Point(iomwm.BoardLeft + slot * this.m_boardWidth, iomwm.BoardTop);
                // Any type containing "VE" is drawn as a VE board.
                if (boardType.Contains("VE"))
                {
                    e.Graphics.DrawImageUnscaled(this.m_veImage, location);
                    // The status strip sits at offset 4,7 inside the slot and is 12 by 77 pixels.
                    System.Drawing.Rectangle statusRect = new System.Drawing.Rectangle(4, 7, 12, 77);
                    statusRect.Offset(location);
                    // Gray remains when no VE with this board name is found in the current info.
                    System.Drawing.Brush statusBrush = System.Drawing.Brushes.Gray;
                    string boardName = this.m_bgtInfo.BoardName[slot];
                    qualelia.CMmcVeInfo veInfo = this.FindVeInfo(this.m_bgtInfo.BoardName[slot]);
                    if (veInfo != null)
                    {
                        // Red for idle or starting, lime for operational or the pause and resume
                        // states, yellow for every other status.
                        if (veInfo.Status == qualelia.HPCiCPUStatusEnum.IDLE || veInfo.Status == qualelia.HPCiCPUStatusEnum.STARTING)
                        {
                            statusBrush = System.Drawing.Brushes.Red;
                        }
                        else if (veInfo.Status == qualelia.HPCiCPUStatusEnum.OPERATIONAL || veInfo.Status == qualelia.HPCiCPUStatusEnum.PAUSED || veInfo.Status == qualelia.HPCiCPUStatusEnum.PAUSE_REQUESTED || veInfo.Status == qualelia.HPCiCPUStatusEnum.RESUME_REQUESTED)
                        {
                            statusBrush = System.Drawing.Brushes.Lime;
                        }
                        else
                        {
                            statusBrush = System.Drawing.Brushes.Yellow;
                        }
                    }
                    e.Graphics.FillRectangle(statusBrush, statusRect);
                    int offset = 0;
                    for (int i = 0; i < boardName.Length; i++)
                    {
                        // Each character gets one sixth of the strip height (77 / 6 = 12 pixels),
                        // so letters stack downward 12 pixels apart.
                        System.Drawing.Rectangle charRect = new System.Drawing.Rectangle(statusRect.Left, statusRect.Top + offset, statusRect.Width, statusRect.Height / 6);
                        offset += statusRect.Height / 6;
                        // The strip colour is used as the text background; the brushes chosen
                        // above are all solid brushes, so the cast holds.
                        System.Windows.Forms.TextRenderer.DrawText(e.Graphics, new string(boardName[i], 1), this.Font, charRect, System.Drawing.Color.Black, ((System.Drawing.SolidBrush)statusBrush).Color, System.Windows.Forms.TextFormatFlags.HorizontalCenter);
                    }
                }
                else
                {
                    System.Drawing.Bitmap image = null;
                    // Types without their own bitmap fall back to the unknown-board image.
                    if (!this.m_boardImages.TryGetValue(boardType, out image))
                    {
                        image = this.m_unknownImage;
                    }
                    e.Graphics.DrawImageUnscaled(image, location);
                }
            }
        }
    }

    private qualelia.CMmcVeInfo FindVeInfo(string name)
    {
        // With no info held, no VE can be found.
        if (this.m_mmcInfo == null)
        {
            return null;
        }
        foreach (qualelia.CMmcVeInfo veInfo in this.m_mmcInfo.VeInfos)
        {
            if (veInfo.Name == name)
            {
                return veInfo;
            }
        }
        return null;
    }

    private string GetVeNameAt(int x, int y)
    {
        // Points above or below the board row hit no slot.
        if (y < iomwm.BoardTop || y > iomwm.BoardTop + this.m_boardHeight)
        {
            return null;
        }
        if (x < iomwm.BoardLeft || x >= iomwm.BoardLeft + 21 * this.m_boardWidth)
        {
            return null;
        }
        // Integer division picks the slot: x = 70 with a 20-pixel width gives (70 - 24) / 20 = 2.
        int slot = (x - iomwm.BoardLeft) / this.m_boardWidth;
        // Only VE slots yield a name, so clicks and the hand cursor apply to them alone.
        if (this.m_bgtInfo.BoardType[slot].Contains("VE"))
        {
            return this.m_bgtInfo.BoardName[slot];
        }
        return null;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (this.GetVeNameAt(e.X, e.Y) != null)
        {
            this.Cursor = Cursors.Hand;
        }
        else
        {
            this.Cursor = Cursors.Default;
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            string veName = this.GetVeNameAt(e.X, e.Y);
            if (veName != null)
            {
                // The clicked slot's board name is passed to the navigator as the VE to show.
                m_navigator.ioma(veName, true);
            }
        }
    }

    private iomwr m_navigator;
    private string m_bgtName;
    private Bitmap m_backgroundImage;
    private Dictionary<string, Bitmap> m_boardImages;
    private Bitmap m_unknownImage;
    private Bitmap m_veImage;
    /// <summary>
    /// Pixel offsets of the first slot inside the background image, shared by OnPaint and
    /// GetVeNameAt.
    /// </summary>
    private const int BoardTop = 11;
    private const int BoardLeft = 24;
    private int m_boardWidth;
    private int m_boardHeight;
    private qualelia.CMmcInfo m_mmcInfo;
    /// <summary>
    /// The layout currently drawn; it is never null after construction.
    /// </summary>
    private qualelia.CMmcBgtInfo m_bgtInfo;
}
