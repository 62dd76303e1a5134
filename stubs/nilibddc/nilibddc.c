/*
 * Stand-in for nilibddc, National Instruments' TDMS C library, which cannot be had here.
 * It holds only the DDC_* functions that the NI_DDC_NET20_DLL wrapper calls and writes real TDMS
 * files (version 4713, little endian, non-interleaved) after the public description of
 * the TDMS file format: every DDC_SaveFile appends one segment (lead-in, metadata with all objects
 * and properties, raw data of the values appended since the last save). Values already saved leave
 * memory: they are read back from where each save put them in the file, values not yet saved from
 * memory. Error codes match DDCError_E of the wrapper.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <unistd.h>
#include <pthread.h>

enum { DDC_Int16 = 2, DDC_Int32 = 3, DDC_UInt8 = 5, DDC_Float = 9, DDC_Double = 10, DDC_String = 23, DDC_Timestamp = 30 };
enum { ALLOCATION = -1, ARGUMENT = -2, INVALID_FILE = -6, INVALID_GROUP = -7, INVALID_CHANNEL = -8,
       OPEN_STORAGE = -11, FILE_EXISTS = -12, PROPERTY_NOT_FOUND = -13, NOT_SUPPORTED = -17, SAVE_FILE = -18,
       DUPLICATE_CHANNEL = -21, UNSUPPORTED_TYPE = -22, INVALID_TIME = -24, REPLACEMENT = -25, PROPERTY_TYPE = -26,
       CHANNEL_TYPE = -27 };
enum { KFILE = 1, KGROUP, KCHANNEL };
#define TOC_META 0x2
#define TOC_NEWOBJ 0x4
#define TOC_RAW 0x8
#define EPOCH_1904 2082844800LL /* seconds from 1904-01-01 to 1970-01-01 */

typedef struct { char *name; int type; uint8_t v[16]; char *s; } prop;
typedef struct { uint64_t first, n, at; } saved; /* values first..first+n-1 of a channel lie at file offset at */
typedef struct obj {
    int kind; char *name; struct obj *parent;
    prop *props; unsigned nprops;
    struct obj **kids; unsigned nkids;
    int type; uint8_t *data; uint64_t base, nvals, nsaved; /* channels */
    saved *saves; unsigned nsaves;                         /* channels: where each save put its values */
    char *path; int dirty;                                 /* files */
} obj;

static int ddc_size(int t) { return t == DDC_UInt8 ? 1 : t == DDC_Int16 ? 2 : t == DDC_Int32 || t == DDC_Float ? 4 : t == DDC_Double ? 8 : t == DDC_Timestamp ? 16 : 0; }
static int tdms_code(int t) { return t == DDC_String ? 0x20 : t == DDC_Timestamp ? 0x44 : t; }
static char *dupstr(const char *s) { return strdup(s ? s : ""); }
static obj *file_of(obj *o) { while (o->parent) o = o->parent; return o; }
static void touch(obj *o) { file_of(o)->dirty = 1; }

/* ---- timestamps: components (taken as UTC) <-> seconds since 1904 + 2^-64 fractions ---- */
static int64_t days_from_civil(int64_t y, unsigned m, unsigned d)
{
    y -= m <= 2; int64_t era = (y >= 0 ? y : y - 399) / 400; unsigned yoe = (unsigned)(y - era * 400);
    unsigned doy = (153 * (m + (m > 2 ? -3 : 9)) + 2) / 5 + d - 1, doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + (int64_t)doe - 719468;
}
static int to_stamp(uint8_t *out, unsigned y, unsigned mo, unsigned d, unsigned h, unsigned mi, unsigned s, double ms)
{
    if (mo < 1 || mo > 12 || d < 1 || d > 31 || h > 23 || mi > 59 || s > 59 || ms < 0 || ms >= 1000) return INVALID_TIME;
    int64_t sec = days_from_civil(y, mo, d) * 86400 + h * 3600 + mi * 60 + s + EPOCH_1904;
    uint64_t frac = (uint64_t)ldexp(ms / 1000.0, 64);
    memcpy(out, &frac, 8); memcpy(out + 8, &sec, 8);
    return 0;
}
static void from_stamp(const uint8_t *in, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned *wd)
{
    uint64_t frac; int64_t sec; memcpy(&frac, in, 8); memcpy(&sec, in + 8, 8);
    sec -= EPOCH_1904;
    int64_t z = (sec >= 0 ? sec : sec - 86399) / 86400, rem = sec - z * 86400;
    if (wd) *wd = (unsigned)((z % 7 + 11) % 7); /* 0 = Sunday */
    z += 719468; int64_t era = (z >= 0 ? z : z - 146096) / 146097; unsigned doe = (unsigned)(z - era * 146097);
    unsigned yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365, doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    unsigned mp = (5 * doy + 2) / 153, dd = doy - (153 * mp + 2) / 5 + 1, mm = mp < 10 ? mp + 3 : mp - 9;
    *y = (unsigned)(yoe + era * 400 + (mm <= 2)); *mo = mm; *d = dd;
    *h = (unsigned)(rem / 3600); *mi = (unsigned)(rem / 60 % 60); *s = (unsigned)(rem % 60);
    *ms = ldexp((double)frac, -64) * 1000.0;
}

/* ---- objects and properties ---- */
static obj *new_obj(int kind, obj *parent, const char *name)
{
    obj *o = calloc(1, sizeof *o);
    o->kind = kind; o->parent = parent; o->name = dupstr(name);
    if (parent) { parent->kids = realloc(parent->kids, (parent->nkids + 1) * sizeof(obj *)); parent->kids[parent->nkids++] = o; }
    return o;
}
static void free_obj(obj *o)
{
    for (unsigned i = 0; i < o->nprops; i++) { free(o->props[i].name); free(o->props[i].s); }
    for (unsigned i = 0; i < o->nkids; i++) free_obj(o->kids[i]);
    free(o->props); free(o->kids); free(o->data); free(o->saves); free(o->name); free(o->path); free(o);
}
static prop *find_prop(obj *o, const char *name)
{
    for (unsigned i = 0; name && i < o->nprops; i++) if (!strcmp(o->props[i].name, name)) return &o->props[i];
    return NULL;
}
/* Creates the property, or replaces its type and value when it exists. */
static prop *put_prop(obj *o, const char *name, int type)
{
    prop *p = find_prop(o, name);
    if (!p) { o->props = realloc(o->props, (o->nprops + 1) * sizeof(prop)); p = &o->props[o->nprops++]; memset(p, 0, sizeof *p); p->name = dupstr(name); }
    free(p->s); p->s = NULL; p->type = type;
    touch(o);
    return p;
}
/* Open files, so that a closed or unknown file handle is refused rather than followed. */
static obj **open_files; static unsigned nopen;
static pthread_mutex_t open_lock = PTHREAD_MUTEX_INITIALIZER;
static int is_open(obj *o, int add, int remove)
{
    unsigned i; int found = 0;
    pthread_mutex_lock(&open_lock);
    for (i = 0; i < nopen && open_files[i] != o; i++) {}
    if (i < nopen) { found = 1; if (remove) open_files[i] = open_files[--nopen]; }
    else if (add) { open_files = realloc(open_files, (nopen + 1) * sizeof(obj *)); open_files[nopen++] = o; }
    pthread_mutex_unlock(&open_lock);
    return found;
}
static int check(obj *o, int kind)
{
    if (o && (kind == KFILE ? is_open(o, 0, 0) : o->kind == kind)) return 0;
    return kind == KFILE ? INVALID_FILE : kind == KGROUP ? INVALID_GROUP : INVALID_CHANNEL;
}
static int set_prop(obj *o, int kind, const char *name, int type, const void *v, const char *s)
{
    int err = check(o, kind); if (err) return err;
    if (!name || !*name) return ARGUMENT;
    prop *p = find_prop(o, name);
    if (p && p->type != type) return PROPERTY_TYPE;
    p = put_prop(o, name, type);
    if (s) p->s = dupstr(s); else memcpy(p->v, v, ddc_size(type));
    return 0;
}
static int get_prop(obj *o, int kind, const char *name, int type, prop **out)
{
    int err = check(o, kind); if (err) return err;
    if (!(*out = find_prop(o, name))) return PROPERTY_NOT_FOUND;
    return type && (*out)->type != type ? PROPERTY_TYPE : 0;
}
static int set_stamp(obj *o, int kind, const char *name, unsigned y, unsigned mo, unsigned d, unsigned h, unsigned mi, unsigned s, double ms)
{
    uint8_t v[16]; int err = to_stamp(v, y, mo, d, h, mi, s, ms);
    return err ? err : set_prop(o, kind, name, DDC_Timestamp, v, NULL);
}
static int copy_name(obj *o, int kind, unsigned i, char *buf, unsigned size, unsigned *len)
{
    int err = check(o, kind); if (err) return err;
    if (i >= o->nprops) return ARGUMENT;
    if (len) { *len = (unsigned)strlen(o->props[i].name); return 0; }
    if (!buf || !size) return ARGUMENT;
    snprintf(buf, size, "%s", o->props[i].name);
    return 0;
}

/* The property functions, the same for each of the three levels. A Set creates the property when
   the object does not hold it yet (the wrapper's DDC_Create*Property calls come here, see Module1). */
#define LEVEL(L, K) \
int DDC_Set##L##PropertyString(obj *o, const char *n, const char *v) { return set_prop(o, K, n, DDC_String, NULL, v ? v : ""); } \
int DDC_Set##L##PropertyDouble(obj *o, const char *n, double v) { return set_prop(o, K, n, DDC_Double, &v, NULL); } \
int DDC_Set##L##PropertyFloat(obj *o, const char *n, float v) { return set_prop(o, K, n, DDC_Float, &v, NULL); } \
int DDC_Set##L##PropertyInt16(obj *o, const char *n, int16_t v) { return set_prop(o, K, n, DDC_Int16, &v, NULL); } \
int DDC_Set##L##PropertyInt32(obj *o, const char *n, int32_t v) { return set_prop(o, K, n, DDC_Int32, &v, NULL); } \
int DDC_Set##L##PropertyUInt8(obj *o, const char *n, uint8_t v) { return set_prop(o, K, n, DDC_UInt8, &v, NULL); } \
int DDC_Set##L##PropertyTimestampComponents(obj *o, const char *n, unsigned y, unsigned mo, unsigned d, unsigned h, unsigned mi, unsigned s, double ms) \
{ return set_stamp(o, K, n, y, mo, d, h, mi, s, ms); } \
int DDC_GetNum##L##Properties(obj *o, unsigned *n) { int err = check(o, K); if (!err) *n = o->nprops; return err; } \
int DDC_Get##L##PropertyType(obj *o, const char *n, int *t) { prop *p; int err = get_prop(o, K, n, 0, &p); if (!err) *t = p->type; return err; } \
int DDC_Get##L##Property(obj *o, const char *n, void *v, unsigned size) \
{ prop *p; int err = get_prop(o, K, n, 0, &p); if (err) return err; \
  if (p->type == DDC_String) { if (!size) return ARGUMENT; snprintf(v, size, "%s", p->s); return 0; } \
  if (size < (unsigned)ddc_size(p->type)) return ARGUMENT; \
  memcpy(v, p->v, ddc_size(p->type)); return 0; } \
int DDC_Get##L##PropertyString(obj *o, const char *n, char *v, unsigned size) \
{ prop *p; int err = get_prop(o, K, n, DDC_String, &p); if (err) return err; if (!size) return ARGUMENT; snprintf(v, size, "%s", p->s); return 0; } \
int DDC_Get##L##StringPropertyLength(obj *o, const char *n, unsigned *len) \
{ prop *p; int err = get_prop(o, K, n, DDC_String, &p); if (!err) *len = (unsigned)strlen(p->s); return err; } \
int DDC_Get##L##PropertyTimestampComponents(obj *o, const char *n, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned *wd) \
{ prop *p; int err = get_prop(o, K, n, DDC_Timestamp, &p); if (!err) from_stamp(p->v, y, mo, d, h, mi, s, ms, wd); return err; } \
int DDC_Get##L##PropertyNameFromIndex(obj *o, unsigned i, char *buf, unsigned size) { return copy_name(o, K, i, buf, size, NULL); } \
int DDC_Get##L##PropertyNameLengthFromIndex(obj *o, unsigned i, unsigned *len) { return copy_name(o, K, i, NULL, 0, len); }

LEVEL(File, KFILE)
LEVEL(ChannelGroup, KGROUP)
LEVEL(Channel, KCHANNEL)

/* ---- structure ---- */
static obj *add_named(obj *parent, int kind, const char *name, const char *description)
{
    obj *o = new_obj(kind, parent, name);
    put_prop(o, "name", DDC_String)->s = dupstr(name);
    put_prop(o, "description", DDC_String)->s = dupstr(description);
    return o;
}
int DDC_CreateFile(const char *path, const char *fileType, const char *name, const char *description, const char *title, const char *author, obj **file)
{
    if (!path || !file) return ARGUMENT;
    if (fileType && strcmp(fileType, "TDMS")) return NOT_SUPPORTED;
    if (access(path, F_OK) == 0) return FILE_EXISTS;
    FILE *f = fopen(path, "wb");
    if (!f) return OPEN_STORAGE;
    fclose(f);
    obj *o = add_named(NULL, KFILE, name, description);
    o->path = dupstr(path);
    put_prop(o, "title", DDC_String)->s = dupstr(title);
    put_prop(o, "author", DDC_String)->s = dupstr(author);
    is_open(o, 1, 0);
    *file = o;
    return 0;
}
int DDC_AddChannelGroup(obj *file, const char *name, const char *description, obj **group)
{
    int err = check(file, KFILE); if (err) return err;
    if (!name || !group) return ARGUMENT;
    *group = add_named(file, KGROUP, name, description);
    return 0;
}
int DDC_AddChannel(obj *group, int type, const char *name, const char *description, const char *unit, obj **channel)
{
    int err = check(group, KGROUP); if (err) return err;
    if (!name || !channel) return ARGUMENT;
    if (!ddc_size(type)) return UNSUPPORTED_TYPE;
    for (unsigned i = 0; i < group->nkids; i++) if (!strcmp(group->kids[i]->name, name)) return DUPLICATE_CHANNEL;
    obj *c = add_named(group, KCHANNEL, name, description);
    put_prop(c, "unit_string", DDC_String)->s = dupstr(unit);
    c->type = type;
    *channel = c;
    return 0;
}
/* ---- channel values; data holds values base..nvals, the file those below base ---- */
static int put_values(obj *c, uint64_t start, const void *v, uint64_t n, int stamps)
{
    int err = check(c, KCHANNEL); if (err) return err;
    if ((c->type == DDC_Timestamp) != stamps) return CHANNEL_TYPE;
    if (start < c->nsaved || start < c->base) return REPLACEMENT;
    if (start > c->nvals || (n && !v)) return ARGUMENT;
    int size = ddc_size(c->type);
    if (start + n > c->nvals) {
        uint8_t *d = realloc(c->data, (start + n - c->base) * size);
        if (!d) return ALLOCATION;
        c->data = d; c->nvals = start + n;
    }
    memcpy(c->data + (start - c->base) * size, v, n * size);
    touch(c);
    return 0;
}
static int get_values(obj *c, uint64_t start, uint64_t n, int stamps, uint8_t *out)
{
    int err = check(c, KCHANNEL); if (err) return err;
    if ((c->type == DDC_Timestamp) != stamps) return CHANNEL_TYPE;
    if (start + n > c->nvals) return ARGUMENT;
    int size = ddc_size(c->type);
    FILE *f = NULL;
    if (start < c->base && n && !(f = fopen(file_of(c)->path, "rb"))) return OPEN_STORAGE;
    for (unsigned i = 0; i < c->nsaves && start < c->base && n; i++) {
        saved *k = &c->saves[i];
        if (start >= k->first + k->n) continue;
        uint64_t m = k->first + k->n - start < n ? k->first + k->n - start : n;
        if (fseek(f, (long)(k->at + (start - k->first) * size), SEEK_SET) || fread(out, size, m, f) != m) { err = OPEN_STORAGE; break; }
        out += m * size; start += m; n -= m;
    }
    if (f) fclose(f);
    if (!err && n) memcpy(out, c->data + (start - c->base) * size, n * size);
    return err;
}
int DDC_AppendDataValues(obj *c, const void *v, unsigned n) { return put_values(c, c ? c->nvals : 0, v, n, 0); }
int DDC_ReplaceDataValues(obj *c, unsigned start, const void *v, unsigned n) { return put_values(c, start, v, n, 0); }
int DDC_SetDataValues(obj *c, const void *v, unsigned n)
{
    int err = check(c, KCHANNEL); if (err) return err;
    if (c->nsaved) return REPLACEMENT;
    c->nvals = 0;
    return put_values(c, 0, v, n, 0);
}
int DDC_GetDataValues(obj *c, unsigned start, unsigned n, void *v)
{
    return get_values(c, start, n, 0, v);
}
static int put_stamps(obj *c, uint64_t start, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned n)
{
    uint8_t *v = malloc(n * 16 + 1); int err = 0;
    for (unsigned i = 0; i < n && !err; i++) err = to_stamp(v + i * 16, y[i], mo[i], d[i], h[i], mi[i], s[i], ms[i]);
    if (!err) err = put_values(c, start, v, n, 1);
    free(v);
    return err;
}
int DDC_AppendDataValuesTimestampComponents(obj *c, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned n)
{ return put_stamps(c, c ? c->nvals : 0, y, mo, d, h, mi, s, ms, n); }
int DDC_ReplaceDataValuesTimestampComponents(obj *c, unsigned start, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned n)
{ return put_stamps(c, start, y, mo, d, h, mi, s, ms, n); }
int DDC_SetDataValuesTimestampComponents(obj *c, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned n)
{
    int err = check(c, KCHANNEL); if (err) return err;
    if (c->nsaved) return REPLACEMENT;
    if (c->type != DDC_Timestamp) return CHANNEL_TYPE;
    c->nvals = 0;
    return put_stamps(c, 0, y, mo, d, h, mi, s, ms, n);
}
int DDC_GetDataValuesTimestampComponents(obj *c, unsigned start, unsigned n, unsigned *y, unsigned *mo, unsigned *d, unsigned *h, unsigned *mi, unsigned *s, double *ms, unsigned *wd)
{
    uint8_t *at = malloc((size_t)n * 16 + 1); int err = get_values(c, start, n, 1, at);
    for (unsigned i = 0; !err && i < n; i++) from_stamp(at + i * 16, y + i, mo + i, d + i, h + i, mi + i, s + i, ms + i, wd ? wd + i : NULL);
    free(at);
    return err;
}

/* ---- writing: one segment with all objects and the values not yet saved ---- */
typedef struct { uint8_t *p; size_t n, cap; } buf;
static void put(buf *b, const void *v, size_t n)
{
    if (b->n + n > b->cap) { b->cap = (b->n + n) * 2; b->p = realloc(b->p, b->cap); }
    memcpy(b->p + b->n, v, n); b->n += n;
}
static void put32(buf *b, uint32_t v) { put(b, &v, 4); }
static void put64(buf *b, uint64_t v) { put(b, &v, 8); }
static void put_str(buf *b, const char *s) { put32(b, (uint32_t)strlen(s)); put(b, s, strlen(s)); }
static void put_name(buf *b, const char *s)
{
    put(b, "/'", 2);
    for (; *s; s++) put(b, s, *s == '\'' ? 1 : 0), put(b, s, 1);
    put(b, "'", 1);
}
static void put_object(buf *meta, buf *raw, obj *o)
{
    buf path = {0};
    if (o->kind == KFILE) put(&path, "/", 1);
    if (o->kind == KCHANNEL) put_name(&path, o->parent->name);
    if (o->kind != KFILE) put_name(&path, o->name);
    put32(meta, (uint32_t)path.n); put(meta, path.p, path.n); free(path.p);
    uint64_t n = o->kind == KCHANNEL ? o->nvals - o->nsaved : 0;
    if (n) {
        put32(meta, 20); put32(meta, tdms_code(o->type)); put32(meta, 1); put64(meta, n);
        put(raw, o->data + (o->nsaved - o->base) * ddc_size(o->type), n * ddc_size(o->type));
    } else put32(meta, 0xFFFFFFFF);
    put32(meta, o->nprops);
    for (unsigned i = 0; i < o->nprops; i++) {
        prop *p = &o->props[i];
        put_str(meta, p->name); put32(meta, tdms_code(p->type));
        if (p->type == DDC_String) put_str(meta, p->s); else put(meta, p->v, ddc_size(p->type));
    }
}
static void put_tree(buf *meta, buf *raw, obj *o, uint32_t *count)
{
    put_object(meta, raw, o); ++*count;
    for (unsigned i = 0; i < o->nkids; i++) put_tree(meta, raw, o->kids[i], count);
}
/* After a save the written values leave memory; each channel keeps where its raw data went, from
   at on, channel after channel in the order put_tree wrote them. */
static void mark_saved(obj *o, uint64_t *at)
{
    if (o->kind == KCHANNEL && o->nvals > o->nsaved) {
        o->saves = realloc(o->saves, (o->nsaves + 1) * sizeof(saved));
        o->saves[o->nsaves++] = (saved){ o->nsaved, o->nvals - o->nsaved, *at };
        *at += (o->nvals - o->nsaved) * ddc_size(o->type);
    }
    if (o->kind == KCHANNEL) { o->nsaved = o->nvals; o->base = o->nvals; free(o->data); o->data = NULL; }
    for (unsigned i = 0; i < o->nkids; i++) mark_saved(o->kids[i], at);
}
int DDC_SaveFile(obj *file)
{
    int err = check(file, KFILE); if (err) return err;
    if (!file->dirty) return 0;
    buf meta = {0}, raw = {0}, lead = {0};
    uint32_t count = 0;
    put32(&meta, 0);
    put_tree(&meta, &raw, file, &count);
    memcpy(meta.p, &count, 4);
    put(&lead, "TDSm", 4);
    put32(&lead, TOC_META | TOC_NEWOBJ | (raw.n ? TOC_RAW : 0));
    put32(&lead, 4713);
    put64(&lead, meta.n + raw.n);
    put64(&lead, meta.n);
    FILE *f = fopen(file->path, "ab");
    uint64_t at = 0;
    if (!f) err = SAVE_FILE;
    else {
        fseek(f, 0, SEEK_END); at = (uint64_t)ftell(f) + lead.n + meta.n;
        if (fwrite(lead.p, 1, lead.n, f) != lead.n || fwrite(meta.p, 1, meta.n, f) != meta.n || (raw.n && fwrite(raw.p, 1, raw.n, f) != raw.n)) err = SAVE_FILE;
        if (fclose(f)) err = SAVE_FILE;
    }
    if (!err) { mark_saved(file, &at); file->dirty = 0; }
    free(meta.p); free(raw.p); free(lead.p);
    return err;
}
int DDC_CloseFile(obj *file)
{
    int err = check(file, KFILE); if (err) return err;
    err = DDC_SaveFile(file);
    is_open(file, 0, 1);
    free_obj(file);
    return err;
}
