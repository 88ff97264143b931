/*
 * Monitor.dll の代替 (stand-in)。本物は IrDA/Bluetooth で携帯電話から写真を受け取る
 * ネイティブの受信モニターで、ここでは用意できない。この代替は携帯電話を
 * 環境変数 MONITOR_INBOX のフォルダで置き換え、そこに置かれた *.jpg / *.jpeg を
 * マイピクチャフォルダへ少しずつ写しながら、本物と同じ WM_USER メッセージを
 * メイン・ウィンドウへ送る。フォルダとログ設定はプログラムのレジストリ値
 * (Mono では $HOME/.mono/registry/.../values.xml) から読む。
 * Mono の X11 ドライバには "_SWF_PostMessageAtom" の ClientMessage でメッセージを送る。
 */
#include "swfpost.h"
#include <ctype.h>
#include <dirent.h>
#include <errno.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define WM_OPEN      0x0401
#define WM_PROGRESS  0x0402
#define WM_ADD_IMAGE 0x0403
#define WM_END       0x0404
#define WM_BEGIN     0x0405

#define CHUNK_BYTES  4096
#define CHUNK_PAUSE  (100 * 1000)      /* usec: 回線が遅いので転送を目で追える */
#define OPEN_PAUSE   (1500 * 1000)
#define POLL_PAUSE   (300 * 1000)
#define NAME_SLOTS   64
#define NAME_BYTES   1024

static pthread_mutex_t m_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_t m_thread;
static volatile int m_bRunning = 0;
static unsigned long m_hWnd = 0;
static char m_szInbox[4096];
static char m_szJpegPath[4096];
static char m_szLogPath[4096];
static int m_bLoaded = 0;
static int m_bTrace = 0, m_bError = 0, m_bDebug = 0;
static char *m_pNames = NULL;    /* lParam 用: 2^31 未満に置く (format 32 は符号拡張される) */
static int m_nNameSlot = 0;

/* values.xml から 1 つの値を読む (XML の実体参照を戻し、'\' は '/' にする) */
static int ReadValue(const char *xml, const char *name, char *out, size_t size)
{
    char key[128];
    snprintf(key, sizeof(key), "name=\"%s\"", name);
    const char *p = strstr(xml, key);
    if (p == NULL || (p = strchr(p, '>')) == NULL) return 0;
    const char *end = strstr(++p, "</value>");
    if (end == NULL) return 0;
    size_t n = 0;
    while (p < end && n + 1 < size) {
        static const char *ent[][2] = { {"&amp;", "&"}, {"&lt;", "<"}, {"&gt;", ">"}, {"&quot;", "\""}, {"&apos;", "'"} };
        size_t i;
        for (i = 0; i < 5; i++) {
            size_t len = strlen(ent[i][0]);
            if (strncmp(p, ent[i][0], len) == 0) { out[n++] = ent[i][1][0]; p += len; break; }
        }
        if (i == 5) { out[n++] = (*p == '\\') ? '/' : *p; p++; }
    }
    out[n] = '\0';
    return 1;
}

static int IsTrue(const char *xml, const char *name)
{
    char buf[16];
    return ReadValue(xml, name, buf, sizeof(buf)) && strcasecmp(buf, "true") == 0;
}

/* プログラムのレジストリ (HKCU\SOFTWARE\ElriZo\IrPhotoServ) を読む */
static void LoadRegistry(int bLogSwitches)
{
    char path[4096];
    const char *home = getenv("HOME");
    snprintf(path, sizeof(path), "%s/.mono/registry/CurrentUser/software/elrizo/irphotoserv/values.xml", home ? home : ".");
    FILE *fp = fopen(path, "r");
    char *xml = calloc(1, 65536);
    if (fp != NULL) {
        if (fread(xml, 1, 65535, fp) == 0) xml[0] = '\0';
        fclose(fp);
    }
    if (!ReadValue(xml, "jpeg path", m_szJpegPath, sizeof(m_szJpegPath))) m_szJpegPath[0] = '\0';
    if (!ReadValue(xml, "log path", m_szLogPath, sizeof(m_szLogPath))) m_szLogPath[0] = '\0';
    if (bLogSwitches) {
        m_bTrace = IsTrue(xml, "log trace");
        m_bError = IsTrue(xml, "log error");
        m_bDebug = IsTrue(xml, "log debug");
    }
    free(xml);
    m_bLoaded = 1;
}

static void MakeDirs(const char *dir)
{
    char buf[4096];
    snprintf(buf, sizeof(buf), "%s", dir);
    for (char *p = buf + 1; *p; p++) {
        if (*p == '/') { *p = '\0'; mkdir(buf, 0777); *p = '/'; }
    }
    mkdir(buf, 0777);
}

static void WriteLog(const int *pEnabled, const char *szKind, const char *szPlace, int nNum, const char *szMessage)
{
    pthread_mutex_lock(&m_lock);
    if (!m_bLoaded) LoadRegistry(1);
    if (*pEnabled) {
        char path[4200];
        MakeDirs(m_szLogPath);
        snprintf(path, sizeof(path), "%s/%s.log", m_szLogPath, szKind);
        FILE *fp = fopen(path, "a");
        if (fp != NULL) {
            char stamp[32];
            time_t now = time(NULL);
            strftime(stamp, sizeof(stamp), "%Y/%m/%d %H:%M:%S", localtime(&now));
            fprintf(fp, "%s\t%s\t%d\t%s\n", stamp, szPlace ? szPlace : "", nNum, szMessage ? szMessage : "");
            fclose(fp);
        }
    }
    pthread_mutex_unlock(&m_lock);
}

void OutputTraceLog(const char *szPlace, int nNum, const char *szMessage) { WriteLog(&m_bTrace, "trace", szPlace, nNum, szMessage); }
void OutputErrorLog(const char *szPlace, int nNum, const char *szMessage) { WriteLog(&m_bError, "error", szPlace, nNum, szMessage); }
void OutputDebugLog(const char *szPlace, int nNum, const char *szMessage) { WriteLog(&m_bDebug, "debug", szPlace, nNum, szMessage); }
void SetTraceLogEnable(int nVal) { m_bTrace = nVal != 0; }
void SetErrorLogEnable(int nVal) { m_bError = nVal != 0; }
int16_t GetGlobalDllError(void) { return 0; }

static void Post(Display *dpy, long msg, long wParam, long lParam)
{
    SwfPostMessage(dpy, m_hWnd, msg, wParam, lParam);
    /* Mono は自前の WM_MOUSE_ENTER (= WM_OPEN の番号) に直前の wParam を残すので、
       WM_NULL で 0 に戻しておく (FormDataLink は wParam 0 の WM_OPEN を無視する) */
    SwfPostMessage(dpy, m_hWnd, 0, 0, 0);
    XFlush(dpy);
}

static int IsJpeg(const char *name)
{
    const char *dot = strrchr(name, '.');
    return dot != NULL && (strcasecmp(dot, ".jpg") == 0 || strcasecmp(dot, ".jpeg") == 0);
}

/* 1 枚を写す。読み切れなければ 0 */
static int Receive(Display *dpy, const char *name, long size)
{
    char src[8192], dst[8192], part[8200];
    snprintf(src, sizeof(src), "%s/%s", m_szInbox, name);
    snprintf(dst, sizeof(dst), "%s/%s", m_szJpegPath, name);
    snprintf(part, sizeof(part), "%s.part", dst);     /* 受信中は *.jpg に見えない名前で書く */
    XWindowAttributes attr;
    int bShown = XGetWindowAttributes(dpy, m_hWnd, &attr) && attr.map_state == IsViewable;
    Post(dpy, WM_OPEN, size, 0);
    /* WM_OPEN は隠れた画面を開く。Mono は表示の途中でも届いたメッセージを処理するので、
       表示が落ち着くのを待ってから続ける */
    for (int i = 0; !bShown && i < 100 && m_bRunning; i++) {
        if (XGetWindowAttributes(dpy, m_hWnd, &attr) && attr.map_state == IsViewable) {
            usleep(OPEN_PAUSE);
            break;
        }
        usleep(100 * 1000);
    }

    FILE *in = fopen(src, "rb");
    if (in == NULL) return 0;
    MakeDirs(m_szJpegPath);
    FILE *out = fopen(part, "wb");
    if (out == NULL) { fclose(in); return 0; }
    char buf[CHUNK_BYTES];
    long total = 0;
    size_t n;
    while (m_bRunning && total < size && (n = fread(buf, 1, sizeof(buf), in)) > 0) {
        fwrite(buf, 1, n, out);
        total += (long)n;
        Post(dpy, WM_PROGRESS, total, 0);
        usleep(CHUNK_PAUSE);
    }
    int bError = ferror(in);
    fclose(in);
    fclose(out);
    if (bError || total < size || rename(part, dst) != 0) {
        unlink(part);
        return 0;
    }

    char line[8300];
    snprintf(line, sizeof(line), "%s received (%ld bytes)", name, total);
    WriteLog(&m_bTrace, "trace", "Receive", 0, line);
    char *slot = m_pNames + (m_nNameSlot++ % NAME_SLOTS) * NAME_BYTES;
    snprintf(slot, NAME_BYTES, "%s", name);
    Post(dpy, WM_ADD_IMAGE, 0, (long)(intptr_t)slot);
    unlink(src);
    return 1;
}

static void *Watch(void *arg)
{
    (void)arg;
    Display *dpy = XOpenDisplay(NULL);
    if (dpy == NULL) return NULL;
    while (m_bRunning) {
        DIR *dir = opendir(m_szInbox);
        struct dirent *ent;
        int bSession = 0, nEnd = 0;
        while (dir != NULL && m_bRunning && (ent = readdir(dir)) != NULL) {
            struct stat st;
            char src[8192];
            snprintf(src, sizeof(src), "%s/%s", m_szInbox, ent->d_name);
            /* 書き込み途中 (1 秒以内に変更) の写真は次の巡回で受け取る */
            if (!IsJpeg(ent->d_name) || stat(src, &st) != 0 || time(NULL) - st.st_mtime < 1) continue;
            if (!bSession) {
                Post(dpy, WM_BEGIN, 0, 0);
                bSession = 1;
            }
            if (!Receive(dpy, ent->d_name, (long)st.st_size)) {
                nEnd = -1;
                WriteLog(&m_bError, "error", "Receive", -1, ent->d_name);
                /* 読めない写真は受信箱から外し、同じ失敗を繰り返さない */
                char bad[8300];
                snprintf(bad, sizeof(bad), "%s.failed", src);
                rename(src, bad);
                break;
            }
        }
        if (dir != NULL) closedir(dir);
        if (bSession) {
            Post(dpy, WM_END, nEnd, 0);
            WriteLog(&m_bTrace, "trace", "Session", nEnd, "end");
        }
        usleep(POLL_PAUSE);
    }
    XCloseDisplay(dpy);
    return NULL;
}

int StartupMonitor(void *hWnd, int nService, int nProfile)
{
    (void)nService;
    (void)nProfile;
    struct stat st;
    const char *inbox = getenv("MONITOR_INBOX");
    if (m_bRunning) return 0;
    if (inbox == NULL || stat(inbox, &st) != 0 || !S_ISDIR(st.st_mode)) return 1;   /* 機器なし */
    if (m_pNames == NULL) {
        void *p = mmap((void *)0x10000000, NAME_SLOTS * NAME_BYTES, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
        if (p == MAP_FAILED || (uintptr_t)p + NAME_SLOTS * NAME_BYTES >= 0x80000000UL) return 2;
        m_pNames = p;
    }
    pthread_mutex_lock(&m_lock);
    LoadRegistry(!m_bLoaded);
    pthread_mutex_unlock(&m_lock);
    snprintf(m_szInbox, sizeof(m_szInbox), "%s", inbox);
    m_hWnd = (unsigned long)(uintptr_t)hWnd;
    m_bRunning = 1;
    if (pthread_create(&m_thread, NULL, Watch, NULL) != 0) {
        m_bRunning = 0;
        return 3;
    }
    return 0;
}

int CleanupMonitor(void)
{
    if (m_bRunning) {
        m_bRunning = 0;
        pthread_join(m_thread, NULL);
    }
    return 0;
}
