/*
 * USER32.dll の代替 (stand-in)。Windows の SendMessage は Mono では使えないため、
 * 指定ウィンドウへメッセージを届ける部分だけを用意する。Mono の X11 ドライバが
 * "_SWF_PostMessageAtom" の ClientMessage をウィンドウ・メッセージに変えるので、
 * それを送って (ポスト) 0 を返す。
 */
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>

static pthread_mutex_t m_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *m_dpy = NULL;

void *SendMessage(void *hWnd, int msg, void *wp, void *lp)
{
    pthread_mutex_lock(&m_lock);
    if (m_dpy == NULL) m_dpy = XOpenDisplay(NULL);
    if (m_dpy != NULL) {
        XEvent ev;
        memset(&ev, 0, sizeof(ev));
        ev.xclient.type = ClientMessage;
        ev.xclient.window = (Window)(uintptr_t)hWnd;
        ev.xclient.message_type = XInternAtom(m_dpy, "_SWF_PostMessageAtom", False);
        ev.xclient.format = 32;
        ev.xclient.data.l[0] = (long)(intptr_t)hWnd;
        ev.xclient.data.l[1] = msg;
        ev.xclient.data.l[2] = (long)(intptr_t)wp;
        ev.xclient.data.l[3] = (long)(intptr_t)lp;
        XSendEvent(m_dpy, (Window)(uintptr_t)hWnd, False, NoEventMask, &ev);
        XFlush(m_dpy);
    }
    pthread_mutex_unlock(&m_lock);
    return NULL;
}
