/* Stand-in for user32's GetLastInputInfo, which Mono lacks off Windows: the client's idle time
 * (033 IdleTime, the inactivity close) asks when the user last used the keyboard or mouse. Under X11
 * the X server knows it: the MIT-SCREEN-SAVER extension (libXss) reports the milliseconds since the
 * last input on the display named by DISPLAY, and the time of that input is the tick count (the clock
 * of stubs/kernel32's GetTickCount) minus them. libX11 and libXss are opened when first needed, so the
 * build needs no X headers; without a display or the extension the call fails (returns 0), as
 * GetLastInputInfo does on error. Mapped in by 033's App.config.
 * Also WaitMessage and EnableWindow, with which 032's S7 address book client (S7AdbClientBase) waits for
 * the address book generator it starts: under Mono the program's message queue is Mono's own, which this
 * library cannot see, so WaitMessage waits one short tick (20 ms) and the caller's Application.DoEvents
 * handles what came meanwhile; no window is disabled by the generator under Mono, so EnableWindow has
 * nothing to enable and says the window was not disabled (0). Mapped in by qualelia.Client.IoManager.dll.config
 * (WaitMessage) and qualelia.dll.config (024's WindowsAPI.EnableWindow). */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <time.h>

typedef struct { uint32_t cbSize; uint32_t dwTime; } LASTINPUTINFO;
/* XScreenSaverInfo of <X11/extensions/scrnsaver.h> */
typedef struct { unsigned long window; int state; int kind; unsigned long til_or_since; unsigned long idle; unsigned long eventMask; } XssInfo;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static void *display;
static unsigned long (*rootWindow)(void *);
static int (*queryInfo)(void *, unsigned long, XssInfo *);
static int opened;

static void open_display(void)
{
    void *x11 = dlopen("libX11.so.6", RTLD_NOW), *xss = dlopen("libXss.so.1", RTLD_NOW);
    opened = 1;
    if (x11 == NULL || xss == NULL)
        return;
    void *(*openDisplay)(const char *) = (void *(*)(const char *))dlsym(x11, "XOpenDisplay");
    int (*queryExtension)(void *, int *, int *) = (int (*)(void *, int *, int *))dlsym(xss, "XScreenSaverQueryExtension");
    rootWindow = (unsigned long (*)(void *))dlsym(x11, "XDefaultRootWindow");
    queryInfo = (int (*)(void *, unsigned long, XssInfo *))dlsym(xss, "XScreenSaverQueryInfo");
    if (openDisplay == NULL || queryExtension == NULL || rootWindow == NULL || queryInfo == NULL)
        return;
    void *d = openDisplay(NULL);
    int event, error;
    if (d != NULL && queryExtension(d, &event, &error))
        display = d;
}

int32_t GetLastInputInfo(LASTINPUTINFO *info)
{
    XssInfo xss;
    int ok;
    if (info == NULL || info->cbSize != sizeof(LASTINPUTINFO))
        return 0;
    pthread_mutex_lock(&lock);
    if (!opened)
        open_display();
    ok = display != NULL && queryInfo(display, rootWindow(display), &xss);
    pthread_mutex_unlock(&lock);
    if (!ok)
        return 0;
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    uint32_t tick = (uint32_t)((uint64_t)now.tv_sec * 1000ULL + (uint64_t)now.tv_nsec / 1000000ULL);
    info->dwTime = tick - (uint32_t)xss.idle;
    return 1;
}

int32_t WaitMessage(void)
{
    struct timespec tick = { 0, 20000000 };
    nanosleep(&tick, NULL);
    return 1;
}

int32_t EnableWindow(void *window, int32_t enable)
{
    (void)window;
    (void)enable;
    return 0;
}

/* DestroyIcon: 032's IEC 61850 server add-item dialogs free the icon they made of a bitmap (GetHicon) when they
 * close. Under Mono that handle is Mono's own, freed with its Icon, so nothing is left to free here. */
int32_t DestroyIcon(void *icon)
{
    return icon != NULL;
}
