/*
 * xUnit tests that drive TransLabel on a real form and check the native windows. Each test builds
 * a fresh label and form and disposes the form afterwards. Private fields are read by reflection
 * to reach the overlay window handle and the inner Label copy. Show must run before any check that
 * needs the first paint, because it adds the label, shows the form and pumps messages.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ApiDeclarations;
using Xunit;

namespace VideoWatermark.Tests;

public class TransLabelTests : IDisposable
{
    TransLabel label = new TransLabel { Text = "Watermark" };
    Form form = new Form();

    public void Dispose() => form.Dispose();
    /// <summary>
    /// GetField returns null for a missing name, so renaming either field makes these tests fail
    /// with a NullReferenceException.
    /// </summary>
    object Field(string name) => typeof(TransLabel).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(label);
    IntPtr Overlay => (IntPtr)Field("m_hDialog");
    Label Copy => (Label)Field("m_clsLabel");
    /// <summary>
    /// WS_VISIBLE is not in API.WindowStyles, so the bit is tested as a raw number.
    /// </summary>
    static bool Visible(IntPtr hWnd) => (API.GetWindowLong(hWnd, API.GWL.GWL_STYLE) & 0x10000000) != 0; // WS_VISIBLE

    static API.RECT Rect(IntPtr hWnd)
    {
        API.GetWindowRect(hWnd, out API.RECT rct);
        return rct;
    }

    // Shows the label, then lets Mono paint and send X what it has queued.
    void Show()
    {
        form.Controls.Add(label);
        form.Show();
        // Twenty rounds of 10 ms give about 200 ms of message pumping.
        for (int i = 0; i < 20; i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void FirstPaintShowsTheCaptionInTheOverlay()
    {
        label.ForeColor = Color.Red;
        Show();
        Assert.Equal(Rect(label.Handle), Rect(Overlay));
        Assert.True(Visible(Overlay));
        Assert.False(Visible(label.Handle));
        Assert.Equal(Rect(Overlay).Top, Rect(Copy.Handle).Top);
        Assert.Equal("Watermark", Copy.Text);
        Assert.Equal(Color.Red, Copy.ForeColor);
    }

    [Fact]
    public void UpdateWindowPosMovesTheOverlayWithTheLabel()
    {
        label.UpdateWindowPos(); // before the first paint: does nothing
        Show();
        label.Location = new Point(40, 50);
        label.Text = "Moved";
        // Pumps messages again so the new location and text are painted before UpdateWindowPos is
        // called.
        Show();
        label.UpdateWindowPos();
        API.RECT want = Rect(label.Handle);
        // The overlay is expected to keep the label's left, top and right edges but reach 200
        // pixels below its bottom.
        want.Bottom += 200;
        Assert.Equal(want, Rect(Overlay));
        Assert.Equal("Moved", Copy.Text);
    }

    [Fact]
    public void UpdateWindowStateHidesAndShowsTheOverlayInPlace()
    {
        Show();
        API.RECT before = Rect(Overlay);
        label.UpdateWindowState(IntPtr.Zero);
        Assert.False(Visible(Overlay));
        label.UpdateWindowState((IntPtr)1);
        Assert.True(Visible(Overlay));
        Assert.Equal(before, Rect(Overlay));
    }

    [Fact]
    public void FontChangesBeforeAndAfterTheFirstPaintReachTheCopy()
    {
        label.Font = new Font(label.Font, FontStyle.Bold);
        Show();
        Assert.Equal(label.Font, Copy.Font);
        label.Font = new Font(label.Font, FontStyle.Italic);
        Assert.Equal(label.Font, Copy.Font);
    }
}
