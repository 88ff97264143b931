/*
 * stubs/ の代替ライブラリが共有する部分: Mono の X11 ドライバは "_SWF_PostMessageAtom" の
 * ClientMessage をウィンドウ・メッセージ (hwnd, msg, wParam, lParam) に変える。
 */
#ifndef SWFPOST_H
#define SWFPOST_H

#include <X11/Xlib.h>
#include <string.h>

static void SwfPostMessage(Display *dpy, unsigned long hWnd, long msg, long wParam, long lParam)
{
    XEvent ev;
    memset(&ev, 0, sizeof(ev));
    ev.xclient.type = ClientMessage;
    ev.xclient.window = hWnd;
    ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)hWnd;
    ev.xclient.data.l[1] = msg;
    ev.xclient.data.l[2] = wParam;
    ev.xclient.data.l[3] = lParam;
    XSendEvent(dpy, hWnd, False, NoEventMask, &ev);
}

#endif
