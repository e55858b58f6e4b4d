/* Stand-in for Windows' user32.dll and gdi32.dll, so that TransLabel runs under Mono on X: only the
   calls that src/ApiDeclarations.cs declares, each window handle an X window. */
#include <string.h>
#include <X11/extensions/shape.h> /* with Xlib and Xutil */

typedef struct { int left, top, right, bottom; } RECT;
#define BTNFACE 0xF0F0F0 /* grey: a COLORREF and a 24-bit X pixel alike */

/* Its own connection, synced after each change so that Mono's sees it. */
static Display *dpy;
__attribute__((constructor)) static void open_display(void) { dpy = XOpenDisplay(NULL); }

/* Mono's control: the X window around the handle's, which holds its text. */
static Window frame(Window w)
{
    Window root = 0, parent = 0, *children = NULL;
    unsigned n;
    XQueryTree(dpy, w, &root, &parent, &children, &n);
    XFree(children);
    return parent == root ? w : parent;
}

int GetWindowRect(Window w, RECT *r)
{
    XWindowAttributes a;
    Window child;
    XGetWindowAttributes(dpy, w, &a);
    XTranslateCoordinates(dpy, w, a.root, 0, 0, &r->left, &r->top, &child);
    r->right = r->left + a.width;
    r->bottom = r->top + a.height;
    return 1;
}

int MoveWindow(Window w, int x, int y, int width, int height, int repaint)
{
    XMoveResizeWindow(dpy, w, x, y, width, height);
    return XSync(dpy, False);
}

int ShowWindow(Window w, int cmd)
{
    cmd ? XMapRaised(dpy, frame(w)) : XUnmapWindow(dpy, frame(w));
    return XSync(dpy, False);
}

/* TransLabel passes SWP_SHOWWINDOW or SWP_HIDEWINDOW, with SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER. */
int SetWindowPos(Window w, Window after, int x, int y, int cx, int cy, unsigned flags)
{
    return ShowWindow(w, flags & 0x40);
}

Window CreateWindowEx(unsigned exstyle, char *cls, char *name, unsigned style,
    int x, int y, int width, int height, Window parent, void *menu, void *instance, void *param)
{
    XSetWindowAttributes a = { .background_pixel = BTNFACE, .override_redirect = True };
    Window w = XCreateWindow(dpy, DefaultRootWindow(dpy), x, y, width, height, 0, CopyFromParent,
        InputOutput, CopyFromParent, CWBackPixel | CWOverrideRedirect, &a);
    XSync(dpy, False);
    return w;
}

Window SetParent(Window child, Window parent)
{
    Window old = frame(child);
    XReparentWindow(dpy, child, parent, 0, 0);
    XSync(dpy, False);
    return old;
}

int GetWindowText(Window w, char *text, int max)
{
    char *name = NULL;
    text[0] = 0;
    if (XFetchName(dpy, frame(w), &name))
        strncat(text, name, max - 1);
    XFree(name);
    return strlen(text);
}

/* X has no window styles: GWL_STYLE gives WS_VISIBLE while the window is mapped. */
int GetWindowLong(Window w, int index)
{
    XWindowAttributes a;
    if (index != -16 || !XGetWindowAttributes(dpy, frame(w), &a))
        return 0;
    return a.map_state != IsUnmapped ? 0x10000000 : 0;
}

int SetWindowLong(Window w, int index, int value) { return GetWindowLong(w, index); }

/* Keying a colour out needs a compositor: none here. */
int SetLayeredWindowAttributes(Window w, unsigned key, unsigned char alpha, unsigned flags) { return 1; }

unsigned GetSysColor(int index) { return BTNFACE; }

int OffsetRect(RECT *r, int dx, int dy)
{
    r->left += dx, r->right += dx, r->top += dy, r->bottom += dy;
    return 1;
}

int InflateRect(RECT *r, int dx, int dy)
{
    r->left -= dx, r->right += dx, r->top -= dy, r->bottom += dy;
    return 1;
}

Region CreateRectRgn(int x1, int y1, int x2, int y2)
{
    XRectangle r = { x1, y1, x2 - x1, y2 - y1 };
    Region rgn = XCreateRegion();
    XUnionRectWithRegion(&r, rgn, rgn);
    return rgn;
}

int SetWindowRgn(Window w, Region rgn, int redraw)
{
    XShapeCombineRegion(dpy, w, ShapeBounding, 0, 0, rgn, ShapeSet);
    XDestroyRegion(rgn);
    return XSync(dpy, False);
}
