/*
 * USER32.dll の代替 (stand-in)。Windows の SendMessage は Mono では使えないため、
 * 指定ウィンドウへメッセージを届ける部分だけを用意する。Mono の X11 ドライバが
 * "_SWF_PostMessageAtom" の ClientMessage をウィンドウ・メッセージに変えるので、
 * それを送って (ポスト) 0 を返す。
 */
#include "swfpost.h"
#include <pthread.h>
#include <stdint.h>

static pthread_mutex_t m_lock = PTHREAD_MUTEX_INITIALIZER;
static Display *m_dpy = NULL;

void *SendMessage(void *hWnd, int msg, void *wp, void *lp)
{
    pthread_mutex_lock(&m_lock);
    if (m_dpy == NULL) m_dpy = XOpenDisplay(NULL);
    if (m_dpy != NULL) {
        SwfPostMessage(m_dpy, (unsigned long)(uintptr_t)hWnd, msg, (long)(intptr_t)wp, (long)(intptr_t)lp);
        XFlush(m_dpy);
    }
    pthread_mutex_unlock(&m_lock);
    return NULL;
}
