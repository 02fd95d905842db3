/* Stand-in for the gdi32 drawing calls that Mono lacks off Windows (its own config sends gdi32 to libgdiplus,
 * which has only BitBlt, with which 032's ImageListBox copies its item): the views' curves drawn between
 * Graphics.GetHdc and ReleaseHdc (qualelia.View.Utility's Gdi32 for 003 and 037, 024's FastGDI for 019).
 * Under Mono the HDC that GetHdc hands out is libgdiplus' GpGraphics itself (GdipGetDC), locked ("busy") until
 * ReleaseHdc, so each call draws through a second GpGraphics on the same surface that GdipCreateFromHDC makes of
 * it, with libgdiplus' flat API, opened at run time. As on Windows a DC starts with the black pen, the white
 * brush, no clip and no transform (not those of the Graphics it came from); this library keeps each DC's selected
 * pen and brush, graphics mode, world transform, clip rectangle (in device pixels) and the states SaveDC saved,
 * by HDC, and forgets a DC once it is back to that start. Pens and brushes are their COLORREF, width and style.
 * Mapped in by the .config dllmap beside qualelia.View.Utility.dll and qualelia.dll. */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { int pen; int style; int width; uint32_t color; } Object; /* style 5: PS_NULL / BS_NULL */
typedef struct { Object *pen, *brush; int mode; float xform[6]; int clipped; int clip[4]; } State;
typedef struct { void *hdc; State now; State saved[16]; int level; } DC;

/* GetStockObject: WHITE_BRUSH, LTGRAY_BRUSH, GRAY_BRUSH, DKGRAY_BRUSH, BLACK_BRUSH, NULL_BRUSH, WHITE_PEN, BLACK_PEN, NULL_PEN */
static Object stock[9] = { { 0, 0, 0, 0xFFFFFF }, { 0, 0, 0, 0xC0C0C0 }, { 0, 0, 0, 0x808080 }, { 0, 0, 0, 0x404040 },
    { 0, 0, 0, 0 }, { 0, 5, 0, 0 }, { 1, 0, 0, 0xFFFFFF }, { 1, 0, 0, 0 }, { 1, 5, 0, 0 } };
static const State initial = { &stock[7], &stock[0], 1, { 1, 0, 0, 1, 0, 0 }, 0, { 0, 0, 0, 0 } };
static DC dcs[32];
static int nextSlot;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t once = PTHREAD_ONCE_INIT;

static int (*CreateFromHDC)(void *, void **);
static int (*DeleteGraphics)(void *);
static int (*SetClipRectI)(void *, int, int, int, int, int);
static int (*CreateMatrix2)(float, float, float, float, float, float, void **);
static int (*SetWorldTransform_)(void *, void *);
static int (*DeleteMatrix)(void *);
static int (*CreatePen1)(uint32_t, float, int, void **);
static int (*SetPenLineJoin)(void *, int);
static int (*SetPenLineCap)(void *, int, int, int);
static int (*DeletePen)(void *);
static int (*CreateSolidFill)(uint32_t, void **);
static int (*DeleteBrush)(void *);
static int (*DrawLinesI)(void *, void *, const POINT *, int);
static int (*DrawPolygonI)(void *, void *, const POINT *, int);
static int (*FillPolygonI)(void *, void *, const POINT *, int, int);
static int (*DrawEllipseI)(void *, void *, int, int, int, int);
static int (*FillEllipseI)(void *, void *, int, int, int, int);
static int (*DrawRectangleI)(void *, void *, int, int, int, int);
static int (*FillRectangleI)(void *, void *, int, int, int, int);

static void load(void)
{
    void *gdip = dlopen("libgdiplus.so.0", RTLD_NOW);
    if (gdip == NULL)
        return;
#define SYM(lib, var, name) *(void **)&var = dlsym(lib, name)
    SYM(gdip, CreateFromHDC, "GdipCreateFromHDC"); SYM(gdip, DeleteGraphics, "GdipDeleteGraphics");
    SYM(gdip, SetClipRectI, "GdipSetClipRectI"); SYM(gdip, CreateMatrix2, "GdipCreateMatrix2");
    SYM(gdip, SetWorldTransform_, "GdipSetWorldTransform"); SYM(gdip, DeleteMatrix, "GdipDeleteMatrix");
    SYM(gdip, CreatePen1, "GdipCreatePen1"); SYM(gdip, DeletePen, "GdipDeletePen");
    SYM(gdip, SetPenLineJoin, "GdipSetPenLineJoin"); SYM(gdip, SetPenLineCap, "GdipSetPenLineCap197819");
    SYM(gdip, CreateSolidFill, "GdipCreateSolidFill"); SYM(gdip, DeleteBrush, "GdipDeleteBrush");
    SYM(gdip, DrawLinesI, "GdipDrawLinesI"); SYM(gdip, DrawPolygonI, "GdipDrawPolygonI");
    SYM(gdip, FillPolygonI, "GdipFillPolygonI"); SYM(gdip, DrawEllipseI, "GdipDrawEllipseI");
    SYM(gdip, FillEllipseI, "GdipFillEllipseI"); SYM(gdip, DrawRectangleI, "GdipDrawRectangleI");
    SYM(gdip, FillRectangleI, "GdipFillRectangleI");
}

/* The DC's entry; a new one (at the start state) if create and the DC has none. */
static DC *find(void *hdc, int create)
{
    for (int i = 0; i < 32; i++)
        if (dcs[i].hdc == hdc)
            return &dcs[i];
    if (!create)
        return NULL;
    DC *dc = &dcs[nextSlot++ % 32];
    dc->hdc = hdc;
    dc->now = initial;
    dc->level = 0;
    return dc;
}

static void forget_if_initial(DC *dc)
{
    if (dc->level == 0 && memcmp(&dc->now, &initial, sizeof(State)) == 0)
        dc->hdc = NULL;
}

static uint32_t argb(uint32_t colorref)
{
    return 0xFF000000u | (colorref & 0xFF) << 16 | (colorref & 0xFF00) | (colorref >> 16 & 0xFF);
}

/* A GpGraphics on the DC's surface with its clip and transform, and GDI+ pen and brush of its selected ones
 * (NULL for PS_NULL, BS_NULL); locks until end(). */
static void *begin(void *hdc, void **pen, void **brush)
{
    void *g = NULL;
    *pen = NULL;
    *brush = NULL;
    pthread_once(&once, load);
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 0);
    const State *s = dc != NULL ? &dc->now : &initial;
    if (CreateFromHDC == NULL || CreateFromHDC(hdc, &g) != 0)
        return NULL;
    if (s->clipped)
        SetClipRectI(g, s->clip[0], s->clip[1], s->clip[2] - s->clip[0], s->clip[3] - s->clip[1], 0);
    if (s->mode == 2) {
        void *m;
        CreateMatrix2(s->xform[0], s->xform[1], s->xform[2], s->xform[3], s->xform[4], s->xform[5], &m);
        SetWorldTransform_(g, m);
        DeleteMatrix(m);
    }
    if (s->pen->style != 5 && CreatePen1(argb(s->pen->color), s->pen->width > 1 ? s->pen->width : 1, 0, pen) == 0) {
        SetPenLineJoin(*pen, 2); /* GDI's wide pens have round joins and ends */
        SetPenLineCap(*pen, 2, 2, 0);
    }
    if (s->brush->style != 5)
        CreateSolidFill(argb(s->brush->color), brush);
    return g;
}

static int end(void *g, void *pen, void *brush)
{
    if (pen != NULL)
        DeletePen(pen);
    if (brush != NULL)
        DeleteBrush(brush);
    if (g != NULL)
        DeleteGraphics(g);
    pthread_mutex_unlock(&lock);
    return g != NULL;
}

void *CreatePen(int32_t style, int32_t width, uint32_t color)
{
    Object *o = malloc(sizeof(Object));
    *o = (Object){ 1, style, width, color };
    return o;
}

void *CreateSolidBrush(uint32_t color)
{
    Object *o = malloc(sizeof(Object));
    *o = (Object){ 0, 0, 0, color };
    return o;
}

void *GetStockObject(int32_t i)
{
    return i >= 0 && i < 9 ? &stock[i] : NULL;
}

/* As in GDI, an object still selected into a DC (or a state saved there) is not deleted; stock objects never are. */
int32_t DeleteObject(void *obj)
{
    Object *o = obj;
    if (o >= stock && o < stock + 9)
        return 1;
    pthread_mutex_lock(&lock);
    for (int i = 0; i < 32; i++)
        for (int l = 0; dcs[i].hdc != NULL && l <= dcs[i].level; l++) {
            State *s = l == dcs[i].level ? &dcs[i].now : &dcs[i].saved[l];
            if (s->pen == o || s->brush == o) {
                pthread_mutex_unlock(&lock);
                return 0;
            }
        }
    pthread_mutex_unlock(&lock);
    free(o);
    return 1;
}

void *SelectObject(void *hdc, void *obj)
{
    Object *o = obj, *old;
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 1);
    Object **slot = o->pen ? &dc->now.pen : &dc->now.brush;
    old = *slot;
    *slot = o;
    forget_if_initial(dc);
    pthread_mutex_unlock(&lock);
    return old;
}

int32_t SaveDC(void *hdc)
{
    int level = 0;
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 1);
    if (dc->level < 16) {
        dc->saved[dc->level++] = dc->now;
        level = dc->level;
    }
    pthread_mutex_unlock(&lock);
    return level;
}

/* saved: a level SaveDC returned, or -n for the n-th last saved state. */
int32_t RestoreDC(void *hdc, int32_t saved)
{
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 0);
    int level = dc == NULL ? 0 : saved < 0 ? dc->level + saved + 1 : saved;
    int ok = dc != NULL && level >= 1 && level <= dc->level;
    if (ok) {
        dc->now = dc->saved[level - 1];
        dc->level = level - 1;
        forget_if_initial(dc);
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int32_t SetGraphicsMode(void *hdc, int32_t mode)
{
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 1);
    int old = dc->now.mode;
    dc->now.mode = mode;
    if (mode != 2)
        memcpy(dc->now.xform, initial.xform, sizeof(initial.xform));
    forget_if_initial(dc);
    pthread_mutex_unlock(&lock);
    return old;
}

/* xform: eM11, eM12, eM21, eM22, eDx, eDy, the order of GDI+'s matrix elements; GDI takes it in GM_ADVANCED only. */
int32_t SetWorldTransform(void *hdc, const float *xform)
{
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 1);
    int ok = dc->now.mode == 2;
    if (ok)
        memcpy(dc->now.xform, xform, sizeof(dc->now.xform));
    forget_if_initial(dc);
    pthread_mutex_unlock(&lock);
    return ok;
}

/* The rectangle is in logical units: its corners go through the world transform to device pixels. Answers
 * NULLREGION (1) or SIMPLEREGION (2). */
int32_t IntersectClipRect(void *hdc, int32_t left, int32_t top, int32_t right, int32_t bottom)
{
    pthread_mutex_lock(&lock);
    DC *dc = find(hdc, 1);
    State *s = &dc->now;
    float *m = s->xform, r[4] = { 1e9f, 1e9f, -1e9f, -1e9f };
    for (int i = 0; i < 4; i++) {
        float x = i & 1 ? right : left, y = i & 2 ? bottom : top;
        float dx = x * m[0] + y * m[2] + m[4], dy = x * m[1] + y * m[3] + m[5];
        r[0] = dx < r[0] ? dx : r[0]; r[1] = dy < r[1] ? dy : r[1];
        r[2] = dx > r[2] ? dx : r[2]; r[3] = dy > r[3] ? dy : r[3];
    }
    for (int i = 0; i < 4; i++) {
        int v = (int)(r[i] + (r[i] < 0 ? -0.5f : 0.5f));
        if (s->clipped && (i < 2 ? v < s->clip[i] : v > s->clip[i]))
            v = s->clip[i];
        s->clip[i] = v;
    }
    s->clipped = 1;
    int empty = s->clip[2] <= s->clip[0] || s->clip[3] <= s->clip[1];
    pthread_mutex_unlock(&lock);
    return empty ? 1 : 2;
}

int32_t Polyline(void *hdc, const POINT *points, int32_t count)
{
    void *pen, *brush, *g = begin(hdc, &pen, &brush);
    if (g != NULL && pen != NULL)
        DrawLinesI(g, pen, points, count);
    return end(g, pen, brush);
}

int32_t Polygon(void *hdc, const POINT *points, int32_t count)
{
    void *pen, *brush, *g = begin(hdc, &pen, &brush);
    if (g != NULL && brush != NULL)
        FillPolygonI(g, brush, points, count, 0);
    if (g != NULL && pen != NULL)
        DrawPolygonI(g, pen, points, count);
    return end(g, pen, brush);
}

/* Ellipse and Rectangle fill the box without its right and bottom edge and draw the outline inside it; a box
 * of no width or height is outlined as a line (019's spectra draw their one-pixel bars so). */
int32_t Ellipse(void *hdc, int32_t left, int32_t top, int32_t right, int32_t bottom)
{
    void *pen, *brush, *g = begin(hdc, &pen, &brush);
    if (g != NULL && brush != NULL)
        FillEllipseI(g, brush, left, top, right - left, bottom - top);
    if (g != NULL && pen != NULL)
        DrawEllipseI(g, pen, left, top, right - left - 1, bottom - top - 1);
    return end(g, pen, brush);
}

int32_t Rectangle(void *hdc, int32_t left, int32_t top, int32_t right, int32_t bottom)
{
    void *pen, *brush, *g = begin(hdc, &pen, &brush);
    if (g != NULL && brush != NULL)
        FillRectangleI(g, brush, left, top, right - left, bottom - top);
    if (g != NULL && pen != NULL)
        DrawRectangleI(g, pen, left, top, right > left ? right - left - 1 : 0, bottom > top ? bottom - top - 1 : 0);
    return end(g, pen, brush);
}
