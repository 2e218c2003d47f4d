/*
 * Stand-in for user32.dll under Mono on X11: the three calls LoanMonitorPopup1's jobs make
 * (GetForegroundWindow, GetWindowRect, SetWindowPos), done with Xlib on the window handles that
 * Mono's Windows Forms gives out (X window IDs). Built as libuser32.so; Mono finds it through
 * LD_LIBRARY_PATH.
 */
#include <stdint.h>
#include <X11/Xlib.h>

#define SWP_NOSIZE 0x0001

typedef struct { int32_t Left, Top, Right, Bottom; } RECT;

static Display *display;

static Display *get_display(void)
{
    if (display == NULL)
        display = XOpenDisplay(NULL);
    return display;
}

/* The window just below the root that holds w (its frame, where a window manager adds one). */
static Window top_level(Display *d, Window w)
{
    Window root, parent, *children;
    unsigned int count;

    for (;;) {
        if (!XQueryTree(d, w, &root, &parent, &children, &count))
            return None;
        if (children != NULL)
            XFree(children);
        if (parent == root || parent == None)
            return w;
        w = parent;
    }
}

void *GetForegroundWindow(void)
{
    Display *d = get_display();
    Window focus;
    int revert;

    if (d == NULL)
        return NULL;
    XGetInputFocus(d, &focus, &revert);
    if (focus == None || focus == PointerRoot)
        return NULL;
    return (void *)(uintptr_t)focus;
}

int GetWindowRect(void *hwnd, RECT *rect)
{
    Display *d = get_display();
    Window w = (Window)(uintptr_t)hwnd, child;
    XWindowAttributes attributes;
    int x, y;

    if (d == NULL || w == None || !XGetWindowAttributes(d, w, &attributes))
        return 0;
    XTranslateCoordinates(d, w, attributes.root, 0, 0, &x, &y, &child);
    rect->Left = x;
    rect->Top = y;
    rect->Right = x + attributes.width;
    rect->Bottom = y + attributes.height;
    return 1;
}

/* Moves (and unless SWP_NOSIZE, sizes) the top-level window holding hwnd; z-order is ignored. */
void *SetWindowPos(void *hwnd, void *insertAfter, int x, int y, int cx, int cy, unsigned int flags)
{
    Display *d = get_display();
    Window w = (Window)(uintptr_t)hwnd;

    (void)insertAfter;
    if (d == NULL || w == None || (w = top_level(d, w)) == None)
        return NULL;
    if (flags & SWP_NOSIZE)
        XMoveWindow(d, w, x, y);
    else
        XMoveResizeWindow(d, w, x, y, (unsigned int)cx, (unsigned int)cy);
    XSync(d, False);
    return (void *)1;
}
