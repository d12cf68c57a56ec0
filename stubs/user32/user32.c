/*
 * Stand-in for Windows' user32.dll, built as libuser32.so for the WinForms parts under Mono.
 * It is not the real library: it exports, with Win32 signatures, only the entry points that the
 * parts import, and does their work on Xlib (plus XFixes and XTest).
 *
 * Messages (WM_HOTKEY, WM_CLIPBOARDUPDATE) reach a window the way Mono's WinForms posts them to
 * itself: an X ClientMessage of type _SWF_PostMessageAtom carrying {hwnd, msg, wParam, lParam},
 * sent to the window, whose handle under Mono is its X window id.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/XKBlib.h>
#include <X11/extensions/Xfixes.h>
#include <X11/extensions/XTest.h>
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int BOOL;
typedef void *HWND;
typedef unsigned int UINT;

#define MOD_ALT 0x0001
#define MOD_CONTROL 0x0002
#define MOD_SHIFT 0x0004
#define MOD_WIN 0x0008
#define WM_HOTKEY 0x0312
#define WM_CLIPBOARDUPDATE 0x031D
#define KEYEVENTF_KEYUP 0x0002
#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define MAX_ENTRIES 64

struct hotkey { HWND hwnd; int id; UINT mods; UINT vk; KeyCode code; unsigned int xmods; int used; };

static Display *dpy;
static Window root;
static Atom post_atom, clipboard_atom;
static int fixes_event_base = -1;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static struct hotkey hotkeys[MAX_ENTRIES];
static HWND listeners[MAX_ENTRIES];
static Window pending_focus;
static int x_error;
static XErrorHandler previous_handler;

static const unsigned int lock_variants[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

static void *event_loop(void *arg);

/* Opens this library's own connection and starts the thread that reads its events. */
static int ensure_display(void)
{
    if (dpy)
        return 1;
    XInitThreads();
    dpy = XOpenDisplay(NULL);
    if (!dpy)
        return 0;
    root = DefaultRootWindow(dpy);
    post_atom = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    clipboard_atom = XInternAtom(dpy, "CLIPBOARD", False);
    int error_base;
    if (!XFixesQueryExtension(dpy, &fixes_event_base, &error_base))
        fixes_event_base = -1;
    /* Focus events on the root wake the event thread as soon as the focus falls to None. */
    XSelectInput(dpy, root, FocusChangeMask);
    pthread_t thread;
    pthread_create(&thread, NULL, event_loop, NULL);
    pthread_detach(thread);
    return 1;
}

/* Errors on this connection are recorded; those of Mono's own connection go to its handler. */
static int trap_handler(Display *display, XErrorEvent *error)
{
    if (display == dpy) {
        x_error = error->error_code;
        return 0;
    }
    return previous_handler ? previous_handler(display, error) : 0;
}

static void trap_begin(void)
{
    x_error = 0;
    previous_handler = XSetErrorHandler(trap_handler);
}

static int trap_end(void)
{
    XSync(dpy, False);
    XSetErrorHandler(previous_handler);
    return x_error;
}

static void post_message(HWND hwnd, long msg, long wparam, long lparam)
{
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)(uintptr_t)hwnd;
    ev.xclient.message_type = post_atom;
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)(uintptr_t)hwnd;
    ev.xclient.data.l[1] = msg;
    ev.xclient.data.l[2] = wparam;
    ev.xclient.data.l[3] = lparam;
    trap_begin();
    XSendEvent(dpy, ev.xclient.window, False, NoEventMask, &ev);
    trap_end();
}

static void focus_window(Window window)
{
    XRaiseWindow(dpy, window);
    XSetInputFocus(dpy, window, RevertToParent, CurrentTime);
}

static void *event_loop(void *arg)
{
    (void)arg;
    struct pollfd pfd = { ConnectionNumber(dpy), POLLIN, 0 };
    for (;;) {
        pthread_mutex_lock(&lock);
        while (XPending(dpy)) {
            XEvent ev;
            XNextEvent(dpy, &ev);
            if (ev.type == KeyPress) {
                unsigned int state = ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask | Mod4Mask);
                for (int i = 0; i < MAX_ENTRIES; i++) {
                    struct hotkey *h = &hotkeys[i];
                    if (h->used && h->code == ev.xkey.keycode && h->xmods == state)
                        post_message(h->hwnd, WM_HOTKEY, h->id, (long)((h->vk << 16) | h->mods));
                }
            } else if (ev.type == VisibilityNotify && ev.xvisibility.window == pending_focus) {
                trap_begin();
                XSelectInput(dpy, pending_focus, NoEventMask);
                focus_window(pending_focus);
                trap_end();
                pending_focus = None;
            } else if (fixes_event_base >= 0 && ev.type == fixes_event_base + XFixesSelectionNotify) {
                for (int i = 0; i < MAX_ENTRIES; i++)
                    if (listeners[i])
                        post_message(listeners[i], WM_CLIPBOARDUPDATE, 0, 0);
            }
        }
        /* With no window manager nothing gives focus back when a focused window closes, and X
         * discards key presses while the focus is None, the hotkey grabs' included. */
        for (int i = 0; i < MAX_ENTRIES; i++) {
            if (hotkeys[i].used) {
                Window focus;
                int revert;
                XGetInputFocus(dpy, &focus, &revert);
                if (focus == None) {
                    XSetInputFocus(dpy, PointerRoot, RevertToPointerRoot, CurrentTime);
                    XFlush(dpy);
                }
                break;
            }
        }
        pthread_mutex_unlock(&lock);
        poll(&pfd, 1, 50);
    }
    return NULL;
}

static KeySym vk_to_keysym(UINT vk)
{
    if (vk >= 'A' && vk <= 'Z')
        return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9')
        return XK_0 + (vk - '0');
    if (vk >= 0x70 && vk <= 0x87)
        return XK_F1 + (vk - 0x70);
    if (vk >= 0x60 && vk <= 0x69)
        return XK_KP_0 + (vk - 0x60);
    switch (vk) {
    case 0x08: return XK_BackSpace;
    case 0x09: return XK_Tab;
    case 0x0D: return XK_Return;
    case 0x10: case 0xA0: return XK_Shift_L;
    case 0xA1: return XK_Shift_R;
    case 0x11: case 0xA2: return XK_Control_L;
    case 0xA3: return XK_Control_R;
    case 0x12: case 0xA4: return XK_Alt_L;
    case 0xA5: return XK_Alt_R;
    case 0x13: return XK_Pause;
    case 0x14: return XK_Caps_Lock;
    case 0x1B: return XK_Escape;
    case 0x20: return XK_space;
    case 0x21: return XK_Prior;
    case 0x22: return XK_Next;
    case 0x23: return XK_End;
    case 0x24: return XK_Home;
    case 0x25: return XK_Left;
    case 0x26: return XK_Up;
    case 0x27: return XK_Right;
    case 0x28: return XK_Down;
    case 0x2C: return XK_Print;
    case 0x2D: return XK_Insert;
    case 0x2E: return XK_Delete;
    case 0x5B: return XK_Super_L;
    case 0x5C: return XK_Super_R;
    case 0x6A: return XK_KP_Multiply;
    case 0x6B: return XK_KP_Add;
    case 0x6D: return XK_KP_Subtract;
    case 0x6E: return XK_KP_Decimal;
    case 0x6F: return XK_KP_Divide;
    case 0x90: return XK_Num_Lock;
    case 0x91: return XK_Scroll_Lock;
    case 0xBA: return XK_semicolon;
    case 0xBB: return XK_equal;
    case 0xBC: return XK_comma;
    case 0xBD: return XK_minus;
    case 0xBE: return XK_period;
    case 0xBF: return XK_slash;
    case 0xC0: return XK_grave;
    case 0xDB: return XK_bracketleft;
    case 0xDC: return XK_backslash;
    case 0xDD: return XK_bracketright;
    case 0xDE: return XK_apostrophe;
    }
    return NoSymbol;
}

static unsigned int mods_to_x(UINT mods)
{
    unsigned int x = 0;
    if (mods & MOD_ALT) x |= Mod1Mask;
    if (mods & MOD_CONTROL) x |= ControlMask;
    if (mods & MOD_SHIFT) x |= ShiftMask;
    if (mods & MOD_WIN) x |= Mod4Mask;
    return x;
}

static void ungrab(struct hotkey *h)
{
    for (int i = 0; i < 4; i++)
        XUngrabKey(dpy, h->code, h->xmods | lock_variants[i], root);
}

BOOL RegisterHotKey(HWND hWnd, int id, UINT fsModifiers, UINT vk)
{
    if (!ensure_display())
        return 0;
    KeySym sym = vk_to_keysym(vk);
    KeyCode code = sym == NoSymbol ? 0 : XKeysymToKeycode(dpy, sym);
    if (!code)
        return 0;
    unsigned int xmods = mods_to_x(fsModifiers);
    BOOL ok = 0;
    pthread_mutex_lock(&lock);
    struct hotkey *slot = NULL;
    for (int i = 0; i < MAX_ENTRIES; i++) {
        struct hotkey *h = &hotkeys[i];
        if (h->used && ((h->hwnd == hWnd && h->id == id) || (h->code == code && h->xmods == xmods))) {
            errno = ERROR_HOTKEY_ALREADY_REGISTERED;
            goto done;
        }
        if (!h->used && !slot)
            slot = h;
    }
    if (!slot)
        goto done;
    *slot = (struct hotkey){ hWnd, id, fsModifiers, vk, code, xmods, 1 };
    trap_begin();
    for (int i = 0; i < 4; i++)
        XGrabKey(dpy, code, xmods | lock_variants[i], root, False, GrabModeAsync, GrabModeAsync);
    if (trap_end() != 0) {
        /* BadAccess: another client holds the combination. */
        trap_begin();
        ungrab(slot);
        trap_end();
        slot->used = 0;
        errno = ERROR_HOTKEY_ALREADY_REGISTERED;
    } else {
        ok = 1;
    }
done:
    pthread_mutex_unlock(&lock);
    return ok;
}

BOOL UnregisterHotKey(HWND hWnd, int id)
{
    if (!ensure_display())
        return 0;
    BOOL ok = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_ENTRIES; i++) {
        struct hotkey *h = &hotkeys[i];
        if (h->used && h->hwnd == hWnd && h->id == id) {
            trap_begin();
            ungrab(h);
            trap_end();
            h->used = 0;
            ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

BOOL AddClipboardFormatListener(HWND hwnd)
{
    if (!ensure_display() || fixes_event_base < 0)
        return 0;
    BOOL ok = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_ENTRIES && !ok; i++) {
        if (!listeners[i]) {
            listeners[i] = hwnd;
            ok = 1;
        }
    }
    XFixesSelectSelectionInput(dpy, root, clipboard_atom, XFixesSetSelectionOwnerNotifyMask);
    XFlush(dpy);
    pthread_mutex_unlock(&lock);
    return ok;
}

BOOL RemoveClipboardFormatListener(HWND hwnd)
{
    if (!ensure_display())
        return 0;
    BOOL ok = 0;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_ENTRIES; i++) {
        if (listeners[i] == hwnd) {
            listeners[i] = NULL;
            ok = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

short GetAsyncKeyState(int vKey)
{
    if (!ensure_display())
        return 0;
    int down = 0;
    pthread_mutex_lock(&lock);
    if (vKey == 1 || vKey == 2 || vKey == 4) {
        Window r, c;
        int rx, ry, wx, wy;
        unsigned int mask = 0;
        XQueryPointer(dpy, root, &r, &c, &rx, &ry, &wx, &wy, &mask);
        unsigned int button = vKey == 1 ? Button1Mask : vKey == 2 ? Button3Mask : Button2Mask;
        down = (mask & button) != 0;
    } else {
        char keys[32];
        XQueryKeymap(dpy, keys);
        KeySym syms[2] = { vk_to_keysym((UINT)vKey), NoSymbol };
        if (vKey == 0x10) syms[1] = XK_Shift_R;
        if (vKey == 0x11) syms[1] = XK_Control_R;
        if (vKey == 0x12) syms[1] = XK_Alt_R;
        for (int i = 0; i < 2; i++) {
            KeyCode code = syms[i] == NoSymbol ? 0 : XKeysymToKeycode(dpy, syms[i]);
            if (code && (keys[code / 8] & (1 << (code % 8))))
                down = 1;
        }
    }
    pthread_mutex_unlock(&lock);
    return down ? (short)0x8000 : 0;
}

HWND GetForegroundWindow(void)
{
    if (!ensure_display())
        return NULL;
    Window focus = None;
    int revert;
    pthread_mutex_lock(&lock);
    XGetInputFocus(dpy, &focus, &revert);
    pthread_mutex_unlock(&lock);
    return focus == None || focus == PointerRoot ? NULL : (HWND)(uintptr_t)focus;
}

BOOL SetForegroundWindow(HWND hWnd)
{
    if (!hWnd || !ensure_display())
        return 0;
    Window window = (Window)(uintptr_t)hWnd;
    XWindowAttributes attributes;
    pthread_mutex_lock(&lock);
    trap_begin();
    /* A window just shown is mapped later by Mono: as on Windows it gets the keyboard, once it
     * becomes viewable (VisibilityNotify, seen by the event thread). */
    long mask = window == root ? FocusChangeMask : NoEventMask;
    XSelectInput(dpy, window, mask | VisibilityChangeMask);
    pending_focus = None;
    if (XGetWindowAttributes(dpy, window, &attributes) && attributes.map_state != IsViewable) {
        pending_focus = window;
    } else {
        XSelectInput(dpy, window, mask);
        focus_window(window);
    }
    int failed = trap_end();
    pthread_mutex_unlock(&lock);
    return !failed;
}

void keybd_event(unsigned char bVk, unsigned char bScan, unsigned int dwFlags, uintptr_t dwExtraInfo)
{
    (void)bScan;
    (void)dwExtraInfo;
    if (!ensure_display())
        return;
    KeySym sym = vk_to_keysym(bVk);
    pthread_mutex_lock(&lock);
    KeyCode code = sym == NoSymbol ? 0 : XKeysymToKeycode(dpy, sym);
    if (code) {
        XTestFakeKeyEvent(dpy, code, (dwFlags & KEYEVENTF_KEYUP) ? False : True, CurrentTime);
        XFlush(dpy);
    }
    pthread_mutex_unlock(&lock);
}

BOOL PostMessage(HWND hWnd, UINT Msg, uintptr_t wParam, intptr_t lParam)
{
    if (!hWnd || !ensure_display())
        return 0;
    pthread_mutex_lock(&lock);
    post_message(hWnd, Msg, (long)wParam, (long)lParam);
    pthread_mutex_unlock(&lock);
    return 1;
}

/* The rest lets the calling code go on: no other program's windows are found here. */
HWND FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void)lpClassName;
    (void)lpWindowName;
    return NULL;
}

BOOL EnumWindows(void *lpEnumFunc, void *lParam)
{
    (void)lpEnumFunc;
    (void)lParam;
    return 1;
}

UINT GetWindowThreadProcessId(HWND hWnd, UINT *lpdwProcessId)
{
    (void)hWnd;
    if (lpdwProcessId)
        *lpdwProcessId = 0;
    return 0;
}

BOOL ShowWindow(HWND hWnd, int nCmdShow) { (void)hWnd; (void)nCmdShow; return 1; }
BOOL SetWindowPos(HWND hWnd, HWND after, int x, int y, int cx, int cy, UINT flags)
{
    (void)hWnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    return 1;
}
BOOL IsIconic(HWND hWnd) { (void)hWnd; return 0; }
BOOL IsWindowVisible(HWND hWnd) { (void)hWnd; return 1; }
BOOL DestroyIcon(void *hIcon) { (void)hIcon; return 1; }
BOOL SetProcessDpiAwarenessContext(void *value) { (void)value; return 1; }
