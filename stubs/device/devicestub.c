/*
 * A plain stand-in for the measurement card driver library (the native library that the core
 * loads from its resources and asks for its function table with GetMAILIB); the hardware can't
 * be had. It simulates a few cards and keeps what is configured on them:
 *
 *   DEVICE_STUB_CARDS         number of simulated cards ("3") or their serial numbers
 *                             ("SIM0001,SIM0002"); default 2 cards SIM0001, SIM0002.
 *   DEVICE_STUB_REMOTE_CARDS  serial numbers of remote units that answer the UDP discovery of
 *                             RemoteDevicesSearch / RemoteDeviceConnect (none by default).
 *   DEVICE_STUB_REMOTE_HOST   the address the discovery goes to and the remote units listen on;
 *                             default 127.0.0.1 (this machine).
 *   DEVICE_STUB_IEPE_CARDS    the IEPE device type of chosen cards, serial=type pairs
 *                             ("SIM0001=dsp,SIM0002=audio"): dsp reports the DSP-IEPE type, audio
 *                             the audio type (an FPGA audio device); other cards none.
 *
 * While a card measures, a thread makes the samples at the set rates: AD channel n gives a sine
 * of (n+1) Hz and 1 V amplitude (or, in DA loopback mode, the DA output), counters count a 1 kHz
 * pulse (frequency/period/pulse width modes measure it), TTL input bits count up ten times a
 * second and output bits show what was written. The samples go to the EP6 (AD, TTL, AD-synchronous
 * counters; an audio card's bursts hold the AD words, then the counters, no TTL word) and EP4
 * (other counters) FIFO parser callbacks in bursts, and to per-channel buffers for the Get*Data
 * calls. The realtime functions of an AD channel act on its samples: FIR/IIR filters
 * and the PID controller (whose output also goes to its DA channel) replace them, a start/stop
 * trigger keeps the bursts between its events, the FFT is taken of the last samples. DA/PWM/SSI
 * output is accepted and kept: written DA values queue in the channel's FIFO, which the running
 * output empties at the DA rate (at least one value every 5 ms); in DA loopback mode AD channel n
 * reads DA channel n mod 4. The audio switches (IEPE, DC, single ended, gain, highpass, filter
 * response, diff amp, monaural; an ICP type sets the first three) are kept and read back as status
 * words through RegisterRead; with IEPE gain on, a channel's raw AD words carry its input times
 * the gain GetICP_Gain reports (10), and its scaled reads divide it out again. Counter parameters
 * outside their value range are refused. The licence answers always refuse.
 */
#define _GNU_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>
#include <sys/socket.h>
#include <netinet/in.h>
#include <arpa/inet.h>
#include <netdb.h>
#include <poll.h>
#include "mailib.h"

#define OK 0
#define ERR (-1)
#define MAX_CARDS 32
#define N_AD 16
#define N_DA 4
#define N_CT 8
#define N_TTL 16
#define N_PWM 4
#define RING 65536
#define TYPE_USB 2
#define TYPE_ETH 3
#define SEG_TTL 1
#define SEG_CT 2
#define SEG_AD 3
#define IEPE_DSP 1   /* IEPE device types, the numbers of the core's MAIChannelMode.IEPEMode */
#define IEPE_AUDIO 2
#define CT_MODES 0x3F
#define DA_FIFO 8192

typedef void (*append_fn)(uint8_t* data, int32_t length);

typedef struct { uint32_t values[RING]; uint64_t head, tail; } ring_t;

typedef struct {
    uint32_t ch, oversampling, gain, bipolar, scaling_mode;
    double a, b;
    ring_t buf;
} ad_entry;

typedef struct {
    uint32_t ch, mode, resolution, preset, updown, edge, each_period, sw_reset, hw_reset, hw_edge, interpolation, extension;
    bool ad_sync;
    int32_t params[16];
    uint32_t scaling_mode;
    double a, b;
    ring_t buf;
} ct_entry;

/* a realtime function of an AD entry; filter, PID and trigger act on the entry's samples in the
   order they were prepared, the FFT is read with Realtime_FFT_ReadData */
enum { RT_FILTER = 1, RT_PID, RT_TRIGGER, RT_FFT };
typedef struct { uint32_t on, type, starts, ttl, bit, ttl_start, ttl_triggered, level; double s1, s2; } rt_trigger;
typedef struct {
    uint32_t kind, entry, run;
    uint32_t mode, order; double *coeff, *x, *y, gain;                 /* filter (FIR 0, IIR 1) */
    double p, i, d, nominal, min, max, f, sum, last; uint32_t da;     /* PID */
    rt_trigger start, stop; uint32_t retrigger, armed; double prev, slope; /* trigger */
} rt_item;
#define RT_MAX 32

typedef struct {
    int index;
    char serial[32], host[64];
    int type, remote, connected, open, iepe;
    uint32_t tcp_port; int32_t udp_port;
    /* card configuration */
    uint32_t master_slave; bool multiple_masters;
    uint32_t streaming, trigger_extern, trigger_edge, measure_mode;
    uint32_t pretrigger, posttrigger, wait_for_start;
    uint32_t sw_clock, sw_clock_bursts;
    bool leds[3];
    /* AD */
    ad_entry ad[N_AD * 4]; uint32_t nad; double ad_rate;
    uint32_t icp_type[N_AD]; bool icp_gain[N_AD], hp_filter[N_AD];
    uint32_t audio_ch[N_AD], audio_adc[N_AD / 2]; bool dac_monaural; /* audio switches (status words below) */
    /* TTL */
    uint32_t ttl_list[N_TTL * 2]; bool ttl_sync[N_TTL * 2]; uint32_t nttl; double ttl_rate;
    uint32_t ttl_dir, ttl_out, ttl_in; ring_t ttl_buf;
    /* CT */
    ct_entry ct[N_CT * 2]; uint32_t nct; double ct_rate; uint32_t bounce;
    /* DA */
    uint32_t da_range, da_list[N_DA], nda; double da_rate; bool da_loopback;
    double da_volt[N_DA]; ring_t da_buf[N_DA];
    /* PWM / SSI */
    bool pwm_enabled; uint32_t pwm_base[N_PWM], pwm_ratio[N_PWM], pwm_freq[N_PWM]; bool pwm_is_pwm[N_PWM];
    uint32_t ssi_bits, ssi_reset, ssi_reset_edge, ssi_mode, ssi_clock, ssi_edge;
    /* realtime entries */
    uint32_t rt_entries; rt_item rt[RT_MAX]; int gate; /* gate: bursts are kept (a start trigger opens it) */
    uint32_t fft_points[N_AD * 4], fft_spectrum[N_AD * 4]; double fft_gain[N_AD * 4];
    /* flash */
    uint8_t private_flash[256];
    /* measurement */
    uint32_t state; /* running bits 0..3, configured bits 4..7 */
    pthread_t thread; int thread_on; volatile int stop;
    struct timespec start; uint64_t n_ad, n_ct, n_ttl, n_da;
    append_fn ep6_data, ep6_preview, ep4_data, ep4_preview;
    uint32_t ep6_gap, ep4_gap; int in_callback;
    pthread_mutex_t lock; pthread_cond_t cond;
} card_t;

typedef struct {
    card_t* cards[MAX_CARDS]; int count; int initialized;
    bool create_pci, create_eth, create_usbdsp, create_usbbasic, show_msgbox;
} pool_t;

static pool_t g_pool = { .create_pci = true, .create_eth = true, .create_usbdsp = true, .create_usbbasic = true };

/* ---------------------------------------------------------------- helpers */

static void ring_put(ring_t* r, uint32_t v)
{
    r->values[r->head % RING] = v;
    r->head++;
    if (r->head - r->tail > RING) r->tail = r->head - RING;
}

static uint32_t ring_count(ring_t* r) { return (uint32_t)(r->head - r->tail); }

static double elapsed(card_t* c)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (now.tv_sec - c->start.tv_sec) + (now.tv_nsec - c->start.tv_nsec) / 1e9;
}

/* the IEPE device type DEVICE_STUB_IEPE_CARDS gives the card ("SIM0001=dsp,SIM0002=audio"), or none */
static int iepe_setting(const char* serial)
{
    const char* cfg = getenv("DEVICE_STUB_IEPE_CARDS");
    char list[1024], *save;
    snprintf(list, sizeof list, "%s", cfg ? cfg : "");
    for (char* tok = strtok_r(list, ", ", &save); tok; tok = strtok_r(NULL, ", ", &save)) {
        char* kind = strchr(tok, '=');
        if (!kind) continue;
        *kind++ = 0;
        if (strcmp(tok, serial) != 0) continue;
        if (strcmp(kind, "dsp") == 0) return IEPE_DSP;
        if (strcmp(kind, "audio") == 0) return IEPE_AUDIO;
    }
    return 0;
}

static card_t* new_card(const char* serial, int type)
{
    card_t* c = calloc(1, sizeof(card_t));
    snprintf(c->serial, sizeof c->serial, "%s", serial);
    c->type = type;
    c->iepe = iepe_setting(serial);
    c->ad_rate = c->ct_rate = c->ttl_rate = c->da_rate = 1000.0;
    c->ssi_bits = 13;
    pthread_mutex_init(&c->lock, NULL);
    pthread_cond_init(&c->cond, NULL);
    return c;
}

static void add_card(card_t* c)
{
    if (g_pool.count >= MAX_CARDS) return;
    c->index = g_pool.count;
    g_pool.cards[g_pool.count++] = c;
}

static card_t* card_by_serial(const char* serial)
{
    for (int i = 0; i < g_pool.count; i++)
        if (strcmp(g_pool.cards[i]->serial, serial) == 0) return g_pool.cards[i];
    return NULL;
}

/* the IEPE gain of an AD channel (10 with gain on), which amplifies the input before the converter */
static double icp_gain(card_t* c, uint32_t ch) { return ch < N_AD && c->icp_gain[ch] ? 10.0 : 1.0; }

/* raw AD word (signed 16 bit over +-10 V, divided by 2^gain and the IEPE gain; unipolar 0..10 V) */
static double ad_raw_to_volt(card_t* c, ad_entry* e, int32_t raw)
{
    double v = (int16_t)raw * 10.0 / 32768.0;
    if (!e->bipolar) v = v / 2 + 5;
    return v / (1 << e->gain) / icp_gain(c, e->ch);
}

static int32_t ad_volt_to_raw(card_t* c, ad_entry* e, double v)
{
    v = v * (1 << e->gain) * icp_gain(c, e->ch);
    if (!e->bipolar) v = (v - 5) * 2;
    double r = v * 32768.0 / 10.0;
    if (r > 32767) r = 32767;
    if (r < -32768) r = -32768;
    return (int32_t)lround(r);
}

static double user_scale(uint32_t mode, double a, double b, double v)
{
    if (mode == 1) return a + b * v;
    if (mode == 3) return b / log(v / a);
    return v;
}

/* ---------------------------------------------------------------- the simulated signals */

static double ad_signal(card_t* c, ad_entry* e, double t)
{
    double v = sin(2 * M_PI * (e->ch + 1) * t);
    if (c->da_loopback) v = c->da_volt[e->ch % N_DA];
    return v;
}

static uint32_t ad_sample(card_t* c, ad_entry* e, double t) { return (uint32_t)(uint16_t)ad_volt_to_raw(c, e, ad_signal(c, e, t)); }

/* ---------------------------------------------------------------- realtime functions on the AD samples */

/* FIR: order taps b[0..order-1]; IIR: b[0..order-1], then a[0..order-1] with a[0] = 1 */
static double rt_filter(rt_item* r, double v)
{
    uint32_t n = r->order;
    memmove(r->x + 1, r->x, (n - 1) * sizeof(double));
    r->x[0] = v;
    double y = 0;
    for (uint32_t k = 0; k < n; k++) y += r->coeff[k] * r->x[k];
    if (r->mode == 1) {
        for (uint32_t k = 1; k < n; k++) y -= r->coeff[n + k] * r->y[k - 1];
        y /= r->coeff[n] != 0 ? r->coeff[n] : 1;
        memmove(r->y + 1, r->y, (n - 1) * sizeof(double));
        r->y[0] = y;
    }
    return y * r->gain;
}

/* parallel PID on (nominal - value), limited to min..max, written to its DA channel */
static double rt_pid(card_t* c, rt_item* r, double v)
{
    double dt = 1.0 / (r->f > 0 ? r->f : c->ad_rate), e = r->nominal - v;
    if (!r->run) r->last = e;
    r->sum += e * dt;
    double out = r->gain * (r->p * e + r->i * r->sum + r->d * (e - r->last) / dt);
    r->last = e;
    if (r->max > r->min) out = out < r->min ? r->min : out > r->max ? r->max : out;
    c->da_volt[r->da % N_DA] = out;
    return out;
}

/* trigger types: maximum, minimum, below, above, inside threshold 1..2, then the same on the slope (per second) */
static int rt_fires(rt_trigger* t, double v, double slope, double prev_slope)
{
    int was = t->level;
    switch (t->type) {
    case 0: t->level = prev_slope > 0 && slope <= 0; break;
    case 1: t->level = prev_slope < 0 && slope >= 0; break;
    case 2: t->level = v < t->s1; break;
    case 3: t->level = v > t->s1; break;
    case 4: t->level = v >= t->s1 && v <= t->s2; break;
    case 5: t->level = slope < t->s1; break;
    case 6: t->level = slope > t->s1; break;
    default: t->level = slope >= t->s1 && slope <= t->s2; break;
    }
    return t->on && t->level && !was;
}

static void rt_ttl(card_t* c, rt_trigger* t, uint32_t state)
{
    if (t->ttl && t->bit < 32) c->ttl_out = (c->ttl_out & ~(1u << t->bit)) | ((state ? 1u : 0u) << t->bit);
}

/* start trigger armed (1) until it fires, then the stop trigger (2); a start trigger that starts
   the measurement opens the gate, a stop trigger that stops it closes it (and re-arms on retrigger) */
static double rt_trigger_step(card_t* c, rt_item* r, double v)
{
    double slope = r->run ? (v - r->prev) * c->ad_rate : 0;
    int start = rt_fires(&r->start, v, slope, r->slope), stop = rt_fires(&r->stop, v, slope, r->slope);
    if (r->armed == 1 && start) {
        r->armed = 2;
        if (r->start.starts) c->gate = 1;
        rt_ttl(c, &r->start, r->start.ttl_triggered);
    } else if (r->armed == 2 && stop) {
        r->armed = r->retrigger ? 1 : 0;
        if (r->stop.starts) c->gate = 0;
        rt_ttl(c, &r->stop, r->stop.ttl_triggered);
    }
    r->prev = v; r->slope = slope;
    return v;
}

/* at the start of a measurement: fresh states, the gate closed while a start trigger waits */
static void rt_reset(card_t* c)
{
    c->gate = 1;
    for (uint32_t k = 0; k < c->rt_entries; k++) {
        rt_item* r = &c->rt[k];
        r->run = 0; r->sum = 0; r->start.level = r->stop.level = 0;
        if (r->x) memset(r->x, 0, 2 * r->order * sizeof(double));
        if (r->kind != RT_TRIGGER) continue;
        r->armed = r->start.on ? 1 : 2;
        if (r->start.on && r->start.starts) c->gate = 0;
        rt_ttl(c, &r->start, r->start.ttl_start);
        rt_ttl(c, &r->stop, r->stop.ttl_start);
    }
}

/* the raw words of one burst with the realtime functions applied; returns whether the burst is kept */
static int rt_burst(card_t* c, double t, uint32_t* w)
{
    for (uint32_t i = 0; i < c->nad; i++) {
        double v = ad_signal(c, &c->ad[i], t);
        for (uint32_t k = 0; k < c->rt_entries; k++) {
            rt_item* r = &c->rt[k];
            if (r->entry != i) continue;
            if (r->kind == RT_FILTER) v = rt_filter(r, v);
            if (r->kind == RT_PID) v = rt_pid(c, r, v);
            if (r->kind == RT_TRIGGER) v = rt_trigger_step(c, r, v);
            r->run = 1;
        }
        w[i] = (uint32_t)(uint16_t)ad_volt_to_raw(c, &c->ad[i], v);
    }
    return c->gate;
}

static uint32_t ct_sample(ct_entry* e, double t)
{
    uint32_t ticks = e->resolution == 1 ? 50000 : 10000; /* 1 kHz pulse in 20 ns / 100 ns ticks */
    uint32_t edges = (uint32_t)(t * 1000.0);
    switch (e->mode) {
    case 1: case 2: return ticks;          /* frequency, period */
    case 3: return ticks / 2;              /* pulse width */
    default:                               /* impulse, incremental, up/down: count */
        return (e->updown ? e->preset - edges : e->preset + edges) & 0xFFFF;
    }
}

static uint32_t ttl_sample(card_t* c, double t)
{
    uint32_t in = (uint32_t)(t * 10.0) & 0xFFFF;
    c->ttl_in = in;
    return ((c->ttl_out & c->ttl_dir) | (in & ~c->ttl_dir)) & 0xFFFF;
}

/* EP6 burst: TTL word (if TTL channels), AD-synchronous counters, AD words (the order the
   managed data sink uses for USB/ETH cards); an audio card sends its AD words, then the
   counters, and no TTL word (the data sink's order for audio devices) */
static const uint32_t* ep6_order(card_t* c)
{
    static const uint32_t order[2][3] = { { SEG_TTL, SEG_CT, SEG_AD }, { SEG_AD, SEG_CT, 0 } };
    return order[c->iepe == IEPE_AUDIO];
}

static uint32_t ep6_burst_size(card_t* c)
{
    uint32_t size = c->nttl > 0 && c->iepe != IEPE_AUDIO ? 4 : 0;
    for (uint32_t i = 0; i < c->nct; i++) if (c->ct[i].ad_sync) size += 4;
    return size + 2 * c->nad;
}

static uint32_t ep4_burst_size(card_t* c)
{
    uint32_t size = 0;
    for (uint32_t i = 0; i < c->nct; i++) if (!c->ct[i].ad_sync) size += 4;
    return size;
}

static uint32_t chunk_bursts(double rate)
{
    uint32_t n = (uint32_t)(rate / 50.0);
    return n < 1 ? 1 : n;
}

static void deliver(card_t* c, append_fn* data, append_fn* preview, uint32_t gap,
                    uint8_t* buf, uint32_t bursts, uint32_t burst_size, uint64_t first)
{
    pthread_mutex_lock(&c->lock);
    append_fn d = *data, p = *preview;
    if (d || p) c->in_callback++;
    pthread_mutex_unlock(&c->lock);
    if (!d && !p) return;
    if (d) d(buf, (int32_t)(bursts * burst_size));
    if (p && gap > 0)
        for (uint32_t i = 0; i < bursts; i++)
            if ((first + i) % gap == 0) p(buf + i * burst_size, (int32_t)burst_size);
    pthread_mutex_lock(&c->lock);
    c->in_callback--;
    pthread_cond_broadcast(&c->cond);
    pthread_mutex_unlock(&c->lock);
}

static void* measure_thread(void* arg)
{
    card_t* c = arg;
    uint32_t s6 = ep6_burst_size(c), s4 = ep4_burst_size(c);
    uint32_t k6 = chunk_bursts(c->ad_rate), k4 = chunk_bursts(c->ct_rate);
    uint8_t* b6 = malloc((size_t)(s6 ? s6 : 4) * k6);
    uint8_t* b4 = malloc((size_t)(s4 ? s4 : 4) * k4);
    while (!c->stop) {
        usleep(5000);
        double t = elapsed(c);
        /* AD stream (with TTL and synchronous counters) */
        if (c->state & 1) {
            uint64_t due = (uint64_t)(t * c->ad_rate);
            while (c->n_ad < due && !c->stop) {
                uint32_t n = 0;
                uint64_t first = c->n_ad;
                while (n < k6 && c->n_ad < due) {
                    double ts = c->n_ad / c->ad_rate;
                    uint8_t* p = b6 + (size_t)n * s6;
                    pthread_mutex_lock(&c->lock);
                    uint32_t ad[N_AD * 4];
                    if (!rt_burst(c, ts, ad)) { pthread_mutex_unlock(&c->lock); c->n_ad++; continue; }
                    uint32_t ttl = c->nttl > 0 ? ttl_sample(c, ts) : 0;
                    if (c->nttl > 0 && c->ttl_sync[0]) ring_put(&c->ttl_buf, ttl);
                    for (const uint32_t* seg = ep6_order(c); seg < ep6_order(c) + 3; seg++) {
                        if (*seg == SEG_TTL && c->nttl > 0) { memcpy(p, &ttl, 4); p += 4; }
                        if (*seg == SEG_CT)
                            for (uint32_t i = 0; i < c->nct; i++)
                                if (c->ct[i].ad_sync) { uint32_t w = ct_sample(&c->ct[i], ts); memcpy(p, &w, 4); p += 4; ring_put(&c->ct[i].buf, w); }
                        if (*seg == SEG_AD)
                            for (uint32_t i = 0; i < c->nad; i++) {
                                uint16_t w16 = (uint16_t)ad[i];
                                memcpy(p, &w16, 2); p += 2;
                                ring_put(&c->ad[i].buf, ad[i]);
                            }
                    }
                    pthread_mutex_unlock(&c->lock);
                    c->n_ad++; n++;
                }
                if (s6 > 0) deliver(c, &c->ep6_data, &c->ep6_preview, c->ep6_gap, b6, n, s6, first);
            }
        }
        /* counters on their own clock (EP4) */
        if ((c->state & 4) && s4 > 0) {
            uint64_t due = (uint64_t)(t * c->ct_rate);
            while (c->n_ct < due && !c->stop) {
                uint32_t n = 0;
                uint64_t first = c->n_ct;
                while (n < k4 && c->n_ct < due) {
                    double ts = c->n_ct / c->ct_rate;
                    uint8_t* p = b4 + (size_t)n * s4;
                    pthread_mutex_lock(&c->lock);
                    for (uint32_t i = 0; i < c->nct; i++)
                        if (!c->ct[i].ad_sync) { uint32_t w = ct_sample(&c->ct[i], ts); memcpy(p, &w, 4); p += 4; ring_put(&c->ct[i].buf, w); }
                    pthread_mutex_unlock(&c->lock);
                    c->n_ct++; n++;
                }
                deliver(c, &c->ep4_data, &c->ep4_preview, c->ep4_gap, b4, n, s4, first);
            }
        }
        /* TTL on its own clock */
        if ((c->state & 8) && c->nttl > 0 && !c->ttl_sync[0]) {
            uint64_t due = (uint64_t)(t * c->ttl_rate);
            pthread_mutex_lock(&c->lock);
            for (; c->n_ttl < due; c->n_ttl++) ring_put(&c->ttl_buf, ttl_sample(c, c->n_ttl / c->ttl_rate));
            pthread_mutex_unlock(&c->lock);
        }
        /* DA output: each entry's FIFO is put out at the DA rate, but at least one value a tick */
        if (c->state & 2) {
            uint64_t due = (uint64_t)(t * c->da_rate);
            if (due <= c->n_da) due = c->n_da + 1;
            pthread_mutex_lock(&c->lock);
            for (; c->n_da < due; c->n_da++)
                for (uint32_t i = 0; i < c->nda; i++) {
                    ring_t* r = &c->da_buf[i];
                    if (ring_count(r) == 0) continue;
                    float v; memcpy(&v, &r->values[r->tail % RING], 4); r->tail++;
                    c->da_volt[c->da_list[i]] = v;
                }
            pthread_mutex_unlock(&c->lock);
        }
    }
    free(b6);
    free(b4);
    return NULL;
}

static void clear_buffers(card_t* c)
{
    for (uint32_t i = 0; i < c->nad; i++) c->ad[i].buf.head = c->ad[i].buf.tail = 0;
    for (uint32_t i = 0; i < c->nct; i++) c->ct[i].buf.head = c->ct[i].buf.tail = 0;
    c->ttl_buf.head = c->ttl_buf.tail = 0;
}

/* start the given running bits (1 AD, 2 DA, 4 CT, 8 TTL) */
static int start_bits(card_t* c, uint32_t bits)
{
    pthread_mutex_lock(&c->lock);
    if ((c->state & 0x0F) == 0) {
        clear_buffers(c);
        rt_reset(c);
        c->n_ad = c->n_ct = c->n_ttl = c->n_da = 0;
        clock_gettime(CLOCK_MONOTONIC, &c->start);
    }
    c->state |= bits;
    int start = !c->thread_on;
    c->thread_on = 1;
    c->stop = 0;
    pthread_mutex_unlock(&c->lock);
    if (start) pthread_create(&c->thread, NULL, measure_thread, c);
    return OK;
}

static int stop_bits(card_t* c, uint32_t bits)
{
    pthread_mutex_lock(&c->lock);
    c->state &= ~bits;
    int join = c->thread_on && (c->state & 0x0F) == 0;
    if (join) { c->stop = 1; c->thread_on = 0; }
    pthread_mutex_unlock(&c->lock);
    if (join) pthread_join(c->thread, NULL);
    return OK;
}

/* ---------------------------------------------------------------- remote units (UDP discovery) */

static const char* remote_host(void)
{
    const char* h = getenv("DEVICE_STUB_REMOTE_HOST");
    return (h && *h) ? h : "127.0.0.1";
}

static int resolve(const char* host, int port, struct sockaddr_in* addr)
{
    struct addrinfo hints = { .ai_family = AF_INET, .ai_socktype = SOCK_DGRAM }, *res;
    if (getaddrinfo(host, NULL, &hints, &res) != 0) return ERR;
    *addr = *(struct sockaddr_in*)res->ai_addr;
    addr->sin_port = htons((uint16_t)port);
    freeaddrinfo(res);
    return OK;
}

/* Sends the discovery datagram to host:port and collects the serial numbers of the units that
   answer. The remote units of DEVICE_STUB_REMOTE_CARDS listen on DEVICE_STUB_REMOTE_HOST at the
   discovery port and answer with "UNIT <serial>" each. Returns the number of answers. */
static int discover(const char* host, int port, int timeout_ms, char serials[][32], int max)
{
    struct sockaddr_in to, unit_addr;
    if (resolve(host, port, &to) != OK) return 0;
    int unit = -1;
    const char* units = getenv("DEVICE_STUB_REMOTE_CARDS");
    if (units && *units && resolve(remote_host(), port, &unit_addr) == OK) {
        unit = socket(AF_INET, SOCK_DGRAM, 0);
        int one = 1;
        setsockopt(unit, SOL_SOCKET, SO_REUSEADDR, &one, sizeof one);
        if (bind(unit, (struct sockaddr*)&unit_addr, sizeof unit_addr) != 0) { close(unit); unit = -1; }
    }
    int s = socket(AF_INET, SOCK_DGRAM, 0);
    sendto(s, "DISCOVER", 8, 0, (struct sockaddr*)&to, sizeof to);
    int found = 0;
    struct pollfd fds[2] = { { .fd = s, .events = POLLIN }, { .fd = unit, .events = POLLIN } };
    char msg[256];
    for (;;) {
        if (poll(fds, unit >= 0 ? 2 : 1, timeout_ms) <= 0) break;
        if (unit >= 0 && (fds[1].revents & POLLIN)) {
            struct sockaddr_in from; socklen_t fl = sizeof from;
            ssize_t n = recvfrom(unit, msg, sizeof msg - 1, 0, (struct sockaddr*)&from, &fl);
            if (n == 8 && memcmp(msg, "DISCOVER", 8) == 0) {
                char list[512]; snprintf(list, sizeof list, "%s", units);
                for (char* tok = strtok(list, ", "); tok; tok = strtok(NULL, ", ")) {
                    snprintf(msg, sizeof msg, "UNIT %s", tok);
                    sendto(unit, msg, strlen(msg), 0, (struct sockaddr*)&from, fl);
                }
            }
        }
        if (fds[0].revents & POLLIN) {
            ssize_t n = recv(s, msg, sizeof msg - 1, 0);
            if (n > 5 && memcmp(msg, "UNIT ", 5) == 0 && found < max) {
                msg[n] = 0;
                snprintf(serials[found++], 32, "%.31s", msg + 5);
            }
        }
    }
    close(s);
    if (unit >= 0) close(unit);
    return found;
}

static card_t* connect_remote(const char* serial, const char* host, int tcp, int udp, bool* is_new)
{
    card_t* c = card_by_serial(serial);
    if (is_new) *is_new = (c == NULL);
    if (!c) { c = new_card(serial, TYPE_ETH); add_card(c); }
    c->remote = 1; c->connected = 1;
    snprintf(c->host, sizeof c->host, "%s", host);
    c->tcp_port = (uint32_t)tcp; c->udp_port = udp;
    return c;
}

/* ---------------------------------------------------------------- device pool */

static int32_t p_Init(void* pool)
{
    if (g_pool.initialized) return 1;
    g_pool.initialized = 1;
    if (!g_pool.create_usbdsp) return 1;
    const char* cfg = getenv("DEVICE_STUB_CARDS");
    char list[1024];
    snprintf(list, sizeof list, "%s", (cfg && *cfg) ? cfg : "2");
    char* end;
    long n = strtol(list, &end, 10);
    if (*end == 0) {
        for (long i = 0; i < n && i < MAX_CARDS; i++) {
            char serial[32]; snprintf(serial, sizeof serial, "SIM%04ld", i + 1);
            add_card(new_card(serial, TYPE_USB));
        }
    } else {
        for (char* tok = strtok(list, ", "); tok; tok = strtok(NULL, ", "))
            if (!card_by_serial(tok)) add_card(new_card(tok, TYPE_USB));
    }
    return 1;
}

static void p_Term(void* pool)
{
    for (int i = 0; i < g_pool.count; i++) stop_bits(g_pool.cards[i], 0x0F);
}

static int32_t p_Count(void* pool) { return g_pool.count; }

static void* p_Open(void* pool, uint32_t n)
{
    if ((int)n >= g_pool.count) return NULL;
    g_pool.cards[n]->open = 1;
    return g_pool.cards[n];
}

static int32_t p_Close(void* pool, void* h)
{
    if (!h) return 0;
    ((card_t*)h)->open = 0;
    return 1;
}

static int32_t masters_but(card_t* c)
{
    int n = 0;
    for (int i = 0; i < g_pool.count; i++)
        if (g_pool.cards[i] != c && g_pool.cards[i]->master_slave == 1) n++;
    return n;
}

static int32_t p_GetNumberOfMasterDevicesButThisByIndex(void* pool, uint32_t n) { return masters_but((int)n < g_pool.count ? g_pool.cards[n] : NULL); }

static int32_t p_GetNumberOfPCIMasterDevices(void* pool)
{
    int n = 0;
    for (int i = 0; i < g_pool.count; i++)
        if (g_pool.cards[i]->type == 1 && g_pool.cards[i]->master_slave == 1) n++;
    return n;
}

static void p_SetCreatePCIDevices(void* pool, bool v) { g_pool.create_pci = v; }
static void p_SetCreateETHDevices(void* pool, bool v) { g_pool.create_eth = v; }
static void p_SetCreateUSBDSPDevices(void* pool, bool v) { g_pool.create_usbdsp = v; }
static void p_SetCreateUSBBASICDevices(void* pool, bool v) { g_pool.create_usbbasic = v; }
static void p_SetShowMsgBoxOnCreateError(void* pool, bool v) { g_pool.show_msgbox = v; }
static int32_t p_GetCreatePCIDevices(void* pool) { return g_pool.create_pci; }
static int32_t p_GetCreateETHDevices(void* pool) { return g_pool.create_eth; }
static int32_t p_GetCreateUSBDSPDevices(void* pool) { return g_pool.create_usbdsp; }
static int32_t p_GetCreateUSBBASICDevices(void* pool) { return g_pool.create_usbbasic; }
static int32_t p_GetShowMsgBoxOnCreateError(void* pool) { return g_pool.show_msgbox; }
static int32_t p_GetNumberOfUninitializedDevices(void* pool) { return 0; }

static int32_t p_GetDeviceCreationErrorMessage(void* pool, uint32_t n, char* text, uint32_t len)
{
    if (text && len) text[0] = 0;
    return 0;
}

static int32_t p_RemoteDeviceConnect(void* pool, char* host, int32_t tcp, int32_t udp, bool* is_new, bool show)
{
    char serials[MAX_CARDS][32];
    if (!g_pool.create_eth) return ERR;
    int n = discover(host, udp, 200, serials, MAX_CARDS);
    if (n == 0) return ERR;
    connect_remote(serials[0], host, tcp, udp, is_new);
    return OK;
}

static int32_t p_RemoteDeviceDisconnect(void* pool, uint32_t n)
{
    if ((int)n >= g_pool.count || !g_pool.cards[n]->remote) return ERR;
    card_t* c = g_pool.cards[n];
    stop_bits(c, 0x0F);
    c->connected = 0;
    for (int i = (int)n; i < g_pool.count - 1; i++) { g_pool.cards[i] = g_pool.cards[i + 1]; g_pool.cards[i]->index = i; }
    g_pool.count--; /* the card object stays: managed wrappers may still point at it */
    return OK;
}

static int32_t p_RemoteDevicesSearchAndConnectAll(void* pool, int32_t timeout, int32_t discover_port, int32_t tcp, int32_t udp_in)
{
    char serials[MAX_CARDS][32];
    if (!g_pool.create_eth) return 0;
    int n = discover(remote_host(), discover_port, timeout, serials, MAX_CARDS);
    for (int i = 0; i < n; i++) connect_remote(serials[i], remote_host(), tcp, udp_in, NULL);
    return n;
}

/* ---------------------------------------------------------------- devices */

#define C ((card_t*)dev)
#define LOCK pthread_mutex_lock(&C->lock)
#define UNLOCK pthread_mutex_unlock(&C->lock)

static int32_t d_GetDeviceType(void* dev) { return C->type; }
static int32_t d_GetDevicePoolNumber(void* dev) { return C->index; }

/* hands callbacks over; waits until a callback in progress has returned, so that the caller may
   free the old ones */
static int set_callbacks(card_t* c, append_fn* data, append_fn* preview, uint32_t* gap, void* d, void* p, uint32_t g)
{
    pthread_mutex_lock(&c->lock);
    *data = (append_fn)d; *preview = (append_fn)p; *gap = g;
    while (c->in_callback > 0 && !pthread_equal(pthread_self(), c->thread)) pthread_cond_wait(&c->cond, &c->lock);
    pthread_mutex_unlock(&c->lock);
    return OK;
}

static int32_t d_SetEP6FifoParserFunctionpointers(void* dev, void* d, void* p, uint32_t gap) { return set_callbacks(C, &C->ep6_data, &C->ep6_preview, &C->ep6_gap, d, p, gap); }
static int32_t d_SetEP4FifoParserFunctionpointers(void* dev, void* d, void* p, uint32_t gap) { return set_callbacks(C, &C->ep4_data, &C->ep4_preview, &C->ep4_gap, d, p, gap); }
static int32_t d_SetEP6FifoParserPreviewGap(void* dev, uint32_t gap) { C->ep6_gap = gap; return OK; }
static int32_t d_SetEP4FifoParserPreviewGap(void* dev, uint32_t gap) { C->ep4_gap = gap; return OK; }

static uint32_t d_GetEP6FifoParserChannelCount(void* dev)
{
    uint32_t n = C->nad + (C->nttl > 0 && C->iepe != IEPE_AUDIO ? 1 : 0);
    for (uint32_t i = 0; i < C->nct; i++) if (C->ct[i].ad_sync) n++;
    return n;
}

static int32_t d_GetEP6FifoParserChannelInfo(void* dev, uint32_t ch, uint32_t* offset, uint32_t* size, uint32_t* type, uint32_t* skip)
{
    uint32_t pos = 0, off = 0;
    *skip = 0;
    for (const uint32_t* seg = ep6_order(C); seg < ep6_order(C) + 3; seg++) {
        if (*seg == SEG_TTL && C->nttl > 0) {
            if (ch == pos) { *offset = off; *size = 4; *type = SEG_TTL; return OK; }
            pos++; off += 4;
        }
        if (*seg == SEG_CT)
            for (uint32_t i = 0; i < C->nct; i++) if (C->ct[i].ad_sync) {
                if (ch == pos) { *offset = off; *size = 4; *type = SEG_CT; return OK; }
                pos++; off += 4;
            }
        if (*seg == SEG_AD)
            for (uint32_t i = 0; i < C->nad; i++) {
                if (ch == pos) { *offset = off; *size = 2; *type = SEG_AD; return OK; }
                pos++; off += 2;
            }
    }
    return ERR;
}

static uint32_t d_GetEP6NumberOfTTLWordsToMerge(void* dev) { return 1; }
static uint32_t d_GetEP6FifoParserBufferSizeInBytes(void* dev) { uint32_t s = ep6_burst_size(C); return (s ? s : 4) * chunk_bursts(C->ad_rate); }
static uint32_t d_GetEP4FifoParserBufferSizeInBytes(void* dev) { uint32_t s = ep4_burst_size(C); return (s ? s : 4) * chunk_bursts(C->ct_rate); }
static int32_t d_GetADCScalingType(void* dev) { return 0; }
static double d_GetICP_Gain(void* dev, uint32_t ch) { return icp_gain(C, ch); }
static double d_GetRealtime_Gain(void* dev, uint32_t entry) { return 1.0; }
static int32_t d_IsFPGAAudioDevice(void* dev) { return C->iepe == IEPE_AUDIO; }

/* the audio status words: ADC n (channels 2n left, 2n+1 right) at REG_AUDIO_ADC + n, the DAC's after them */
#define REG_AUDIO_ADC 0x40
static uint32_t audio_status(card_t* c, int32_t a)
{
    if (a == REG_AUDIO_ADC + N_AD / 2) return (c->dac_monaural ? 0x1 : 0) | (c->da_loopback ? 0x1000 : 0);
    uint32_t n = (uint32_t)(a - REG_AUDIO_ADC), l = 2 * n, r = l + 1;
    return c->audio_ch[r] | c->audio_ch[l] << 4 | (c->hp_filter[r] ? 0 : 0x100) | (c->hp_filter[l] ? 0 : 0x200) | c->audio_adc[n];
}
static int32_t d_RegisterRead(void* dev, int32_t a, uint32_t* v)
{
    if (a < REG_AUDIO_ADC || a > REG_AUDIO_ADC + N_AD / 2) return ERR;
    *v = audio_status(C, a);
    return OK;
}

static int32_t d_GetDeviceNumber(void* dev) { return C->index; }
static int32_t d_IsHighSpeed(void* dev, uint32_t* v) { *v = 1; return OK; }
static int32_t d_GetIEPEDevType(void* dev) { return C->iepe; }

static int32_t d_AD_ClearChannelList(void* dev) { LOCK; C->nad = 0; C->rt_entries = 0; memset(C->fft_points, 0, sizeof C->fft_points); C->state &= ~0x10u; UNLOCK; return OK; }
static int32_t d_TTL_ClearChannelList(void* dev) { LOCK; C->nttl = 0; C->state &= ~0x80u; UNLOCK; return OK; }
static int32_t d_CT_ClearChannelList(void* dev) { LOCK; C->nct = 0; C->state &= ~0x40u; UNLOCK; return OK; }
static int32_t d_DA_ClearChannelList(void* dev)
{
    LOCK;
    for (uint32_t i = 0; i < N_DA; i++) C->da_buf[i].head = C->da_buf[i].tail = 0;
    C->nda = 0; C->state &= ~0x20u;
    UNLOCK;
    return OK;
}

static int32_t d_ResetDevice(void* dev)
{
    stop_bits(C, 0x0F);
    LOCK;
    C->nad = C->nttl = C->nct = C->nda = 0; C->state = 0;
    C->ttl_out = 0; C->ttl_dir = 0; C->pwm_enabled = false;
    memset(C->da_volt, 0, sizeof C->da_volt);
    UNLOCK;
    return OK;
}

static int32_t d_ClearAllChannelLists(void* dev)
{
    if (C->state & 0x0F) return ERR;
    d_AD_ClearChannelList(dev); d_TTL_ClearChannelList(dev); d_CT_ClearChannelList(dev); d_DA_ClearChannelList(dev);
    return OK;
}

static int32_t d_SetMasterSlaveInfo(void* dev, uint32_t mode, bool multiple)
{
    if (mode > 2) return ERR;
    C->master_slave = mode; C->multiple_masters = multiple;
    return OK;
}
static int32_t d_SetStreamingMode(void* dev, uint32_t mode) { C->streaming = mode; return OK; }
static bool d_GetStreamingMode(void* dev) { return C->streaming != 0; }
static int32_t d_EnableSoftwareClock(void* dev, uint32_t user_mode, uint32_t bursts) { C->sw_clock = user_mode; C->sw_clock_bursts = bursts; return OK; }

static int32_t d_ConfigCard(void* dev, uint32_t trigger, uint32_t edge, int32_t mode, uint32_t p4)
{
    if (trigger > 4 || edge > 1) return ERR;
    C->trigger_extern = trigger; C->trigger_edge = edge; C->measure_mode = (uint32_t)mode;
    return OK;
}

static int32_t d_SetGlobalTriggerValues(void* dev, uint32_t pre, uint32_t post, uint32_t wait) { C->pretrigger = pre; C->posttrigger = post; C->wait_for_start = wait; return OK; }

static int32_t d_ConfigMeasure(void* dev)
{
    LOCK;
    C->state &= 0x0F;
    if (C->nad) C->state |= 0x10;
    if (C->nda) C->state |= 0x20;
    if (C->nct) C->state |= 0x40;
    if (C->nttl) C->state |= 0x80;
    UNLOCK;
    return OK;
}

/* the stand-in has no trigger input and no sync line: a card set to wait for an external trigger
   or for its master starts at once */
static uint32_t configured_bits(card_t* c) { return (c->state >> 4) & 0x0F; }

static int32_t d_StartMeasure(void* dev)
{
    uint32_t bits = configured_bits(C);
    if (bits == 0) return ERR;
    return start_bits(C, bits);
}
static int32_t d_StartMeasureWithT0(void* dev, int64_t t0) { return d_StartMeasure(dev); }
static int32_t d_StopMeasure(void* dev) { return stop_bits(C, 0x0F); }

static int32_t d_GetMeasureState(void* dev, uint32_t* state) { *state = C->state; return OK; }

static int32_t d_GetRemoteDeviceConnectionProperties(void* dev, char* ip, int32_t size, uint32_t* port, int32_t* udp)
{
    snprintf(ip, (size_t)size, "%s", C->remote ? C->host : "");
    *port = C->tcp_port; *udp = C->udp_port;
    return OK;
}

/* the licence stand-in: no card has a data sink licence */
static int32_t d_GetHasDatasinkLicense(void* dev, bool* v) { *v = false; return OK; }

static int32_t d_SetLEDs(void* dev, bool a, bool b, bool c) { C->leds[0] = a; C->leds[1] = b; C->leds[2] = c; return OK; }
static int32_t d_GetControllerFirmwareVersion(void* dev) { return 1; }
static int32_t d_GetFrontendID(void* dev) { return 1; }
static int32_t d_GetDigitalExtensionID(void* dev) { return 1; }
static int32_t d_GetMeasurementProcessorVersion(void* dev) { return 1; }
static int32_t d_GetSystemDriverVersion(void* dev, char* buf) { strcpy(buf, "1.0.0"); return OK; }

static char* d_GetCardName(void* dev) { return C->type == TYPE_ETH ? "Stand-in remote card" : "Stand-in card"; }
static char* d_GetCardProducer(void* dev) { return "stand-in"; }
static char* d_GetCardSeller(void* dev) { return "stand-in"; }
static char* d_GetManufacture_Name(void* dev) { return "stand-in"; }
static char* d_GetManufacture_Number(void* dev) { return C->serial; }
static char* d_GetCustomer_Name(void* dev) { return ""; }
static char* d_GetCustomer_Number(void* dev) { return ""; }
static char* d_GetCustomer_DateOfPurchase(void* dev) { return ""; }

static int32_t d_GetADChannels(void* dev) { return N_AD; }
static int32_t d_GetADBits(void* dev) { return 16; }
static int32_t d_GetADSpeed(void* dev) { return 100000; }
static int32_t d_GetDAChannels(void* dev) { return N_DA; }
static int32_t d_GetDABits(void* dev) { return 16; }
static int32_t d_GetDASpeed(void* dev) { return 100000; }
static int32_t d_GetTTLChannels(void* dev) { return N_TTL; }
static int32_t d_GetTTLBits(void* dev) { return 1; }
static int32_t d_GetTTLSpeed(void* dev) { return 100000; }
static int32_t d_GetCTChannels(void* dev) { return N_CT; }
static int32_t d_GetCTBits(void* dev) { return 16; }
static int32_t d_GetCTSpeed(void* dev) { return 100000; }
static int32_t d_GetPWMChannels(void* dev) { return N_PWM; }
static int32_t d_GetPWMBits(void* dev) { return 16; }
static int32_t d_GetPWMSpeed(void* dev) { return 100000; }
static int32_t d_GetSWExtention(void* dev, uint32_t* v) { *v = 0x7; return OK; }      /* FFT, filter, PID */
static int32_t d_GetHWExtention(void* dev, uint32_t* v) { *v = 0; return OK; }
static bool d_HasSWExtention(void* dev, uint32_t q) { return q < 32 && ((0x7u >> q) & 1); }
static bool d_HasHWExtention(void* dev, uint32_t q) { return false; }
static bool d_OnlineFunctionsPossible(void* dev) { return C->remote != 0; }

static int32_t d_PrivateFlashDataRead(void* dev, uint8_t* d, uint32_t n) { memcpy(d, C->private_flash, n < 256 ? n : 256); return OK; }
static int32_t d_PrivateFlashDataWrite(void* dev, uint8_t* d, uint32_t n) { memcpy(C->private_flash, d, n < 256 ? n : 256); return OK; }
static int32_t d_PrivateFlashDataClear(void* dev) { memset(C->private_flash, 0, 256); return OK; }

/* ---- AD */

static int32_t d_AD_GetSingleValue(void* dev, uint32_t ch, uint32_t ovs, uint32_t gain, uint32_t bip, int32_t* raw)
{
    if (ch >= N_AD || gain > 3) return ERR;
    ad_entry e = { .ch = ch, .gain = gain, .bipolar = bip };
    struct timespec now; clock_gettime(CLOCK_MONOTONIC, &now);
    *raw = (int16_t)ad_sample(C, &e, now.tv_sec + now.tv_nsec / 1e9);
    return OK;
}

static int32_t d_AD_GetSingleVoltage(void* dev, uint32_t ch, uint32_t ovs, uint32_t gain, uint32_t bip, double* v, int32_t* raw)
{
    int32_t r; /* the core passes no raw value pointer */
    if (d_AD_GetSingleValue(dev, ch, ovs, gain, bip, &r) != OK) return ERR;
    ad_entry e = { .ch = ch, .gain = gain, .bipolar = bip };
    *v = ad_raw_to_volt(C, &e, r);
    if (raw) *raw = r;
    return OK;
}

static int32_t d_AD_AddChannelToListWithUserScaling(void* dev, uint32_t ch, uint32_t ovs, uint32_t gain, uint32_t bip, uint32_t mode, double a, double b)
{
    if (ch >= N_AD || gain > 3 || ovs > 4 || C->nad >= N_AD * 4 || (C->state & 1)) return ERR;
    LOCK;
    ad_entry* e = &C->ad[C->nad++];
    e->ch = ch; e->oversampling = ovs; e->gain = gain; e->bipolar = bip; e->scaling_mode = mode; e->a = a; e->b = b;
    e->buf.head = e->buf.tail = 0;
    UNLOCK;
    return OK;
}
static int32_t d_AD_AddChannelToList(void* dev, uint32_t ch, uint32_t ovs, uint32_t gain, uint32_t bip) { return d_AD_AddChannelToListWithUserScaling(dev, ch, ovs, gain, bip, 0, 0, 1); }
static int32_t d_AD_GetChannelListSize(void* dev, uint32_t* n) { *n = C->nad; return OK; }

static int32_t set_rate(double* rate, double f, int max) { if (!(f > 0) || f > max) return ERR; *rate = f; return OK; }
static int32_t d_AD_SetSampleRate(void* dev, double f) { return set_rate(&C->ad_rate, f, 100000); }
static int32_t d_AD_GetSampleRate(void* dev, double* f) { *f = C->ad_rate; return OK; }

static double d_AD_RawToDouble(void* dev, uint32_t entry, uint32_t raw)
{
    if (entry >= C->nad) return 0;
    ad_entry* e = &C->ad[entry];
    return user_scale(e->scaling_mode, e->a, e->b, ad_raw_to_volt(C, e, (int32_t)raw));
}
static double d_AD_RawToDoubleInternal(void* dev, uint32_t entry, uint8_t* raw) { return d_AD_RawToDouble(dev, entry, *(uint16_t*)raw); }
static uint32_t d_AD_GetWordsize(void* dev) { return 2; }

static uint32_t ad_available(card_t* c)
{
    uint32_t n = c->nad ? RING : 0;
    for (uint32_t i = 0; i < c->nad; i++) { uint32_t k = ring_count(&c->ad[i].buf); if (k < n) n = k; }
    return n;
}

/* waits (while measuring) until n values are there */
static void wait_values(card_t* c, ring_t* r, uint32_t n)
{
    for (int i = 0; i < 400 && ring_count(r) < n && (c->state & 0x0F); i++) usleep(5000);
}

static int32_t d_AD_GetData8(void* dev, uint8_t* buf, uint32_t* bytes, uint32_t part)
{
    LOCK;
    uint32_t bursts = C->nad ? *bytes / (2 * C->nad) : 0, avail = ad_available(C);
    if (bursts > avail) bursts = avail;
    for (uint32_t k = 0; k < bursts; k++)
        for (uint32_t i = 0; i < C->nad; i++) {
            ring_t* r = &C->ad[i].buf;
            uint16_t w = (uint16_t)r->values[r->tail % RING]; r->tail++;
            memcpy(buf + (k * C->nad + i) * 2, &w, 2);
        }
    *bytes = bursts * 2 * C->nad;
    UNLOCK;
    return OK;
}

static int32_t read_ring(card_t* c, ring_t* r, double rate, bool partial, uint32_t* n, int64_t* t0, double* dt, int32_t* raw, uint32_t* uraw)
{
    if (!partial) wait_values(c, r, *n);
    pthread_mutex_lock(&c->lock);
    uint32_t avail = ring_count(r);
    if (!partial && avail < *n) { pthread_mutex_unlock(&c->lock); *n = 0; return ERR; }
    if (*n > avail) *n = avail;
    if (t0) *t0 = (int64_t)(r->tail / rate * 1e7);
    if (dt) *dt = 1.0 / rate;
    for (uint32_t i = 0; i < *n; i++) {
        uint32_t v = r->values[(r->tail + i) % RING];
        if (raw) raw[i] = (int32_t)v;
        if (uraw) uraw[i] = v;
    }
    r->tail += *n;
    pthread_mutex_unlock(&c->lock);
    return OK;
}

static int32_t d_AD_GetData(void* dev, uint32_t entry, int32_t* raw, double* dv, bool partial, uint32_t* n, int64_t* t0, double* dt)
{
    if (entry >= C->nad) return ERR;
    int32_t* tmp = malloc(sizeof(int32_t) * (*n ? *n : 1));
    int32_t rc = read_ring(C, &C->ad[entry].buf, C->ad_rate, partial, n, t0, dt, tmp, NULL);
    for (uint32_t i = 0; i < *n; i++) {
        int32_t r = (int16_t)tmp[i];
        double v = d_AD_RawToDouble(dev, entry, (uint32_t)r);
        if (raw) raw[i] = r;
        if (dv) dv[i] = v;
    }
    free(tmp);
    return rc;
}

static int32_t d_AD_GetLastBurst(void* dev, int32_t* raw, double* v, uint32_t* n)
{
    LOCK;
    if (*n > C->nad) *n = C->nad;
    for (uint32_t i = 0; i < *n; i++) {
        ring_t* r = &C->ad[i].buf;
        int32_t w = r->head ? (int16_t)r->values[(r->head - 1) % RING] : 0;
        raw[i] = w;
        v[i] = d_AD_RawToDouble(dev, i, (uint32_t)w);
    }
    UNLOCK;
    return OK;
}

static int32_t d_AD_GetStreamPipeLevel(void* dev, double* level) { *level = (double)ad_available(C) / RING; return OK; }
static int32_t d_AD_GetNumberOfValues(void* dev, uint32_t* n) { *n = ad_available(C); return OK; }
static int32_t d_AD_GetNumberOfValuesForChannel(void* dev, uint32_t e, uint32_t* n) { if (e >= C->nad) return ERR; *n = ring_count(&C->ad[e].buf); return OK; }
static int32_t d_AD_StartMeasure(void* dev) { return C->nad ? start_bits(C, 1) : ERR; }
static int32_t d_AD_StopMeasure(void* dev) { return stop_bits(C, 1); }

static int32_t d_AD_SetUserScalingFactors(void* dev, uint32_t e, uint32_t mode, double a, double b)
{
    if (e >= C->nad) return ERR;
    C->ad[e].scaling_mode = mode; C->ad[e].a = a; C->ad[e].b = b;
    return OK;
}
static void d_AD_GetUserScalingFactors(void* dev, uint32_t e, uint32_t* mode, double* a, double* b)
{
    if (e >= C->nad) { *mode = 0; *a = 0; *b = 1; return; }
    *mode = C->ad[e].scaling_mode; *a = C->ad[e].a; *b = C->ad[e].b;
}

static int32_t d_ICP_ResetAll(void* dev) { memset(C->icp_type, 0, sizeof C->icp_type); memset(C->icp_gain, 0, sizeof C->icp_gain); memset(C->audio_ch, 0, sizeof C->audio_ch); return OK; }
static int32_t d_ICP_Set_Bool(void* dev, uint32_t ch, bool on, bool dc, bool current, bool gain)
{
    if (ch >= N_AD) return ERR;
    C->icp_type[ch] = on ? 3 : (dc ? (current ? 0 : 1) : 2); C->icp_gain[ch] = gain;
    C->audio_ch[ch] = (gain ? 1 : 0) | (current ? 2 : 0) | (dc ? 4 : 0) | (on ? 8 : 0); /* gain, single ended, DC, IEPE */
    return OK;
}
/* an ICP type sets the same switches: DC single ended, DC differential, AC single ended, AC single ended with IEPE */
static int32_t d_ICP_Set(void* dev, uint32_t ch, int32_t type, bool gain) { if (type < 0 || type > 3) return ERR; return d_ICP_Set_Bool(dev, ch, type == 3, type <= 1, type != 1, gain); }
static int32_t d_Audio_SetHPFilter(void* dev, uint32_t ch, bool on) { if (ch >= N_AD) return ERR; C->hp_filter[ch] = on; return OK; }
static int32_t d_Audio_SetDACMonauralMode(void* dev, bool on) { C->dac_monaural = on; return OK; }
static int32_t audio_adc_bit(card_t* c, uint32_t adc, uint32_t bit, bool on)
{
    if (adc >= N_AD / 2) return ERR;
    c->audio_adc[adc] = on ? (c->audio_adc[adc] | bit) : (c->audio_adc[adc] & ~bit);
    return OK;
}
static int32_t d_Audio_SetFilterResponseForADC(void* dev, uint32_t adc, bool low) { return audio_adc_bit(C, adc, 0x800, low); }
static int32_t d_Audio_SetDiffAmpForADC(void* dev, uint32_t adc, bool bit) { return audio_adc_bit(C, adc, 0x4000, bit); }

/* ---- TTL */

static int32_t d_TTL_AddChannelToList(void* dev, uint32_t ch, bool sync, uint32_t type)
{
    if (ch >= N_TTL || C->nttl >= N_TTL * 2 || (C->state & 8)) return ERR;
    LOCK; C->ttl_sync[C->nttl] = sync; C->ttl_list[C->nttl++] = ch; UNLOCK;
    return OK;
}
static int32_t d_TTL_GetChannelListSize(void* dev, uint32_t* n) { *n = C->nttl; return OK; }
static int32_t d_TTL_SetSampleRate(void* dev, double f) { return set_rate(&C->ttl_rate, f, 100000); }
static int32_t d_TTL_GetSampleRate(void* dev, double* f) { *f = C->ttl_rate; return OK; }
static uint32_t ttl_now(card_t* c) { return ((c->ttl_out & c->ttl_dir) | (c->ttl_in & ~c->ttl_dir)) & 0xFFFF; }
static int32_t d_TTL_GetPort(void* dev, uint32_t port, uint32_t* v) { if (port > 1) return ERR; *v = (ttl_now(C) >> (8 * port)) & 0xFF; return OK; }
static int32_t d_TTL_SetPort(void* dev, uint32_t port, uint32_t v)
{
    if (port > 1) return ERR;
    LOCK; C->ttl_out = (C->ttl_out & ~(0xFFu << (8 * port))) | ((v & 0xFF) << (8 * port)); UNLOCK;
    return OK;
}
static int32_t d_TTL_GetBit(void* dev, uint32_t ch, uint32_t* v) { if (ch >= N_TTL) return ERR; *v = (ttl_now(C) >> ch) & 1; return OK; }
static int32_t d_TTL_SetBit(void* dev, uint32_t ch, uint32_t v)
{
    if (ch >= N_TTL) return ERR;
    LOCK; C->ttl_out = v ? (C->ttl_out | (1u << ch)) : (C->ttl_out & ~(1u << ch)); UNLOCK;
    return OK;
}
static int32_t d_TTL_SetChannelDirection(void* dev, uint32_t ch, uint32_t dir)
{
    if (ch >= N_TTL) return ERR;
    LOCK; C->ttl_dir = dir ? (C->ttl_dir | (1u << ch)) : (C->ttl_dir & ~(1u << ch)); UNLOCK;
    return OK;
}
static int32_t d_TTL_GetChannelDirection(void* dev, uint32_t ch, uint32_t* dir) { if (ch >= N_TTL) return ERR; *dir = (C->ttl_dir >> ch) & 1; return OK; }

static int32_t d_TTL_GetData(void* dev, uint8_t* buf, uint32_t* bursts, uint32_t wordsize, int64_t* t0, double* dt)
{
    uint32_t* tmp = malloc(sizeof(uint32_t) * (*bursts ? *bursts : 1));
    double rate = C->ttl_sync[0] ? C->ad_rate : C->ttl_rate;
    int32_t rc = read_ring(C, &C->ttl_buf, rate, true, bursts, t0, dt, NULL, tmp);
    for (uint32_t i = 0; i < *bursts; i++) memcpy(buf + (size_t)i * wordsize, &tmp[i], wordsize < 4 ? wordsize : 4);
    free(tmp);
    return rc;
}
static int32_t d_TTL_GetDataWordSize(void* dev, uint32_t* n) { *n = 4; return OK; }
static int32_t d_TTL_GetStreamPipeLevel(void* dev, double* level) { *level = (double)ring_count(&C->ttl_buf) / RING; return OK; }
static int32_t d_TTL_GetNumberOfValues(void* dev, uint32_t* n) { *n = ring_count(&C->ttl_buf); return OK; }
static int32_t d_TTL_GetPortInfos(void* dev, uint32_t* ports, uint32_t* width, uint32_t* in, uint32_t* out)
{
    *ports = 2; *width = 8; *in = N_TTL; *out = N_TTL;
    return OK;
}
static int32_t d_TTL_StartMeasure(void* dev) { return C->nttl ? start_bits(C, 8) : ERR; }
static int32_t d_TTL_StopMeasure(void* dev) { return stop_bits(C, 8); }

/* ---- CT */

static int32_t d_CT_AddChannelToList(void* dev, uint32_t ch, bool sync)
{
    if (ch >= N_CT || C->nct >= N_CT * 2 || (C->state & 5)) return ERR;
    LOCK;
    ct_entry* e = &C->ct[C->nct++];
    memset(e, 0, sizeof *e);
    e->ch = ch; e->ad_sync = sync; e->b = 1;
    UNLOCK;
    return OK;
}
static int32_t d_CT_GetChannelListSize(void* dev, uint32_t* n) { *n = C->nct; return OK; }
static int32_t d_CT_SetSampleRate(void* dev, double f) { return set_rate(&C->ct_rate, f, 100000); }
static int32_t d_CT_GetSampleRate(void* dev, double* f) { *f = C->ct_rate; return OK; }
static int32_t d_CT_GetType(void* dev, uint32_t ch, uint32_t* type) { if (ch >= N_CT) return ERR; *type = CT_MODES; return OK; }

/* parameters (bits of CounterParameter) each native mode takes */
static const uint32_t ct_mode_params[] = {
    0x01C, /* impulse: preset, direction, edge */
    0x431, /* frequency: resolution, each period, frequency resolution */
    0x031, /* period */
    0x031, /* pulse width */
    0x3D1, /* incremental: resolution, edge, sw reset, hw reset, hw edge, interpolation */
    0x05C, /* up/down: preset, direction, edge, sw reset */
    0x801  /* incremental extension timestamp */
};

static int32_t d_CT_GetCounterParameters(void* dev, uint32_t mode, uint32_t* params)
{
    if (mode >= sizeof ct_mode_params / sizeof ct_mode_params[0]) return ERR;
    *params = ct_mode_params[mode];
    return OK;
}
static int32_t d_CT_GetCounterParameterValueRange(void* dev, uint32_t p, int32_t* min, int32_t* max);
static int32_t d_CT_SetCounterParameter(void* dev, uint32_t e, uint32_t p, int32_t v)
{
    int32_t lo, hi;
    if (e >= C->nct || d_CT_GetCounterParameterValueRange(dev, p, &lo, &hi) != OK || v < lo || v > hi) return ERR;
    C->ct[e].params[p] = v; if (p == 2) C->ct[e].preset = (uint32_t)v; if (p == 3) C->ct[e].updown = (uint32_t)v; return OK;
}
static int32_t d_CT_GetCounterParameter(void* dev, uint32_t e, uint32_t p, int32_t* v) { if (e >= C->nct || p >= 16) return ERR; *v = C->ct[e].params[p]; return OK; }
static int32_t d_CT_SetCounterMode(void* dev, uint32_t e, uint32_t mode) { if (e >= C->nct || mode > 8) return ERR; C->ct[e].mode = mode; return OK; }
static int32_t d_CT_SetCounterBounceSuppression(void* dev, uint32_t v) { if (v > 1) return ERR; C->bounce = v; return OK; }
static int32_t d_CT_GetCounterBounceSuppression(void* dev, uint32_t* v) { *v = C->bounce; return OK; }

static ct_entry* ct_setup(card_t* c, uint32_t e, uint32_t mode)
{
    if (e >= c->nct) return NULL;
    c->ct[e].mode = mode;
    return &c->ct[e];
}
static int32_t d_CT_ImpulseCounter(void* dev, uint32_t e, uint32_t preset, uint32_t updown, uint32_t edge)
{
    ct_entry* c = ct_setup(C, e, 0); if (!c) return ERR;
    c->preset = preset; c->updown = updown; c->edge = edge; c->params[2] = (int32_t)preset; c->params[3] = (int32_t)updown; c->params[4] = (int32_t)edge;
    return OK;
}
static int32_t timer_counter(card_t* card, uint32_t e, uint32_t mode, uint32_t res, uint32_t edge, uint32_t each)
{
    ct_entry* c = ct_setup(card, e, mode); if (!c) return ERR;
    c->resolution = res; c->edge = edge; c->each_period = each; c->params[0] = (int32_t)res; c->params[4] = (int32_t)edge; c->params[5] = (int32_t)each;
    return OK;
}
static int32_t d_CT_FrequencyCounter(void* dev, uint32_t e, uint32_t res, uint32_t edge, uint32_t each) { return timer_counter(C, e, 1, res, edge, each); }
static int32_t d_CT_PeriodCounter(void* dev, uint32_t e, uint32_t res, uint32_t edge, uint32_t each) { return timer_counter(C, e, 2, res, edge, each); }
static int32_t d_CT_PulswidthCounter(void* dev, uint32_t e, uint32_t res, uint32_t edge, uint32_t each) { return timer_counter(C, e, 3, res, edge, each); }
static int32_t d_CT_IncrementalCounter(void* dev, uint32_t e, uint32_t res, uint32_t edge, uint32_t sw, uint32_t hw, uint32_t hwedge, uint32_t interp)
{
    ct_entry* c = ct_setup(C, e, 4); if (!c) return ERR;
    c->resolution = res; c->edge = edge; c->sw_reset = sw; c->hw_reset = hw; c->hw_edge = hwedge; c->interpolation = interp;
    c->params[0] = (int32_t)res; c->params[4] = (int32_t)edge; c->params[6] = (int32_t)sw; c->params[7] = (int32_t)hw; c->params[8] = (int32_t)hwedge; c->params[9] = (int32_t)interp;
    return OK;
}
static int32_t d_CT_IncrementalCounterExtension(void* dev, uint32_t e, uint32_t res, uint32_t ext)
{
    ct_entry* c = ct_setup(C, e, 6); if (!c) return ERR;
    c->resolution = res; c->extension = ext; c->params[11] = (int32_t)res;
    return OK;
}
static int32_t d_CT_UpDownCounter(void* dev, uint32_t e, uint32_t preset, uint32_t updown, uint32_t edge, uint32_t sw)
{
    ct_entry* c = ct_setup(C, e, 5); if (!c) return ERR;
    c->preset = preset; c->updown = updown; c->edge = edge; c->sw_reset = sw;
    c->params[2] = (int32_t)preset; c->params[3] = (int32_t)updown; c->params[4] = (int32_t)edge; c->params[6] = (int32_t)sw;
    return OK;
}
static int32_t d_CT_SetUserScalingFactors(void* dev, uint32_t e, uint32_t mode, double a, double b) { if (e >= C->nct) return ERR; C->ct[e].scaling_mode = mode; C->ct[e].a = a; C->ct[e].b = b; return OK; }
static int32_t d_CT_GetUserScalingFactors(void* dev, uint32_t e, uint32_t* mode, double* a, double* b) { if (e >= C->nct) return ERR; *mode = C->ct[e].scaling_mode; *a = C->ct[e].a; *b = C->ct[e].b; return OK; }
static int32_t d_CT_TriggerOneChannel(void* dev, uint32_t e, uint32_t* v)
{
    if (e >= C->nct) return ERR;
    *v = ct_sample(&C->ct[e], (C->state & 0x0F) ? elapsed(C) : 0);
    return OK;
}
static int32_t d_CT_GetCounterParameterValueRange(void* dev, uint32_t p, int32_t* min, int32_t* max)
{
    static const int32_t maxima[] = { 1, 32, 65535, 1, 1, 1, 1, 2, 1, 3, 3, 1 };
    if (p >= sizeof maxima / sizeof maxima[0]) return ERR;
    *min = 0; *max = maxima[p];
    return OK;
}

static uint32_t ct_available(card_t* c)
{
    uint32_t n = c->nct ? RING : 0;
    for (uint32_t i = 0; i < c->nct; i++) { uint32_t k = ring_count(&c->ct[i].buf); if (k < n) n = k; }
    return n;
}

static int32_t d_CT_GetData(void* dev, uint32_t* buf, uint32_t* n, uint32_t part, int64_t* t0, double* dt)
{
    LOCK;
    uint32_t bursts = C->nct ? *n / C->nct : 0, avail = ct_available(C);
    if (bursts > avail) bursts = avail;
    double rate = C->nct && C->ct[0].ad_sync ? C->ad_rate : C->ct_rate;
    *t0 = C->nct ? (int64_t)(C->ct[0].buf.tail / rate * 1e7) : 0;
    *dt = 1.0 / rate;
    for (uint32_t k = 0; k < bursts; k++)
        for (uint32_t i = 0; i < C->nct; i++) {
            ring_t* r = &C->ct[i].buf;
            buf[k * C->nct + i] = r->values[r->tail % RING]; r->tail++;
        }
    *n = bursts * C->nct;
    UNLOCK;
    return OK;
}

static int32_t d_CT_GetDataForChannel(void* dev, uint32_t e, uint32_t* buf, uint32_t* n, int64_t* t0, double* dt)
{
    if (e >= C->nct) return ERR;
    return read_ring(C, &C->ct[e].buf, C->ct[e].ad_sync ? C->ad_rate : C->ct_rate, true, n, t0, dt, NULL, buf);
}

static double ct_scale(ct_entry* e, int32_t raw)
{
    double tick = e->resolution == 1 ? 20e-9 : 100e-9, v = raw;
    if (e->mode == 1) v = raw > 0 ? 1.0 / (raw * tick) : 0.0;
    else if (e->mode == 2 || e->mode == 3) v = (uint32_t)raw * tick;
    return e->scaling_mode == 1 ? e->a + e->b * v : v;
}
static int32_t d_CT_ScaleData(void* dev, uint32_t e, int32_t* in, double* out, uint32_t n, int32_t* first)
{
    if (e >= C->nct) return ERR;
    for (uint32_t i = 0; i < n; i++) out[i] = ct_scale(&C->ct[e], in[i]);
    if (first && n) *first = in[n - 1];
    return OK;
}
static int32_t d_CT_Reset(void* dev, uint32_t ch)
{
    if (ch >= N_CT) return ERR;
    LOCK;
    for (uint32_t i = 0; i < C->nct; i++) if (C->ct[i].ch == ch) C->ct[i].buf.head = C->ct[i].buf.tail = 0;
    UNLOCK;
    return OK;
}
static int32_t d_CT_GetStreamPipeLevel(void* dev, double* level) { *level = (double)ct_available(C) / RING; return OK; }
static int32_t d_CT_GetNumberOfValues(void* dev, uint32_t* n) { *n = ct_available(C); return OK; }
static int32_t d_CT_GetNumberOfValuesForChannel(void* dev, uint32_t e, uint32_t* n) { if (e >= C->nct) return ERR; *n = ring_count(&C->ct[e].buf); return OK; }
static int32_t d_CT_StartMeasure(void* dev) { return C->nct ? start_bits(C, 4) : ERR; }
static int32_t d_CT_StopMeasure(void* dev) { return stop_bits(C, 4); }

/* ---- DA */

static int32_t d_DA_SetRange(void* dev, uint32_t r) { if (r > 3) return ERR; C->da_range = r; return OK; }
static int32_t d_DA_WriteChannelVoltage(void* dev, uint32_t ch, double v) { if (ch >= N_DA || v < -10 || v > 10) return ERR; C->da_volt[ch] = v; return OK; }
static int32_t d_DA_WriteChannelRaw(void* dev, uint32_t ch, int32_t raw) { return d_DA_WriteChannelVoltage(dev, ch, (int16_t)raw * 10.0 / 32768.0); }
static int32_t d_DA_SetADLoopBackMode(void* dev, bool on) { C->da_loopback = on; return OK; }
static int32_t d_DA_AddChannelToList(void* dev, uint32_t ch) { if (ch >= N_DA || C->nda >= N_DA) return ERR; C->da_list[C->nda++] = ch; return OK; }
static int32_t d_DA_GetChannelListSize(void* dev, uint32_t* n) { *n = C->nda; return OK; }
static int32_t d_DA_SetSampleRate(void* dev, double f) { return set_rate(&C->da_rate, f, 100000); }
static int32_t d_DA_GetSampleRate(void* dev, double* f) { *f = C->da_rate; return OK; }

/* output values go into the entry's FIFO, which the running output empties at the DA rate */
static int32_t da_write(card_t* c, uint32_t e, const double* v, uint32_t* n, uint32_t part)
{
    if (e >= c->nda) return ERR;
    for (uint32_t i = 0; i < *n; i++) if (v[i] < -10 || v[i] > 10) return ERR;
    pthread_mutex_lock(&c->lock);
    uint32_t space = DA_FIFO - ring_count(&c->da_buf[e]);
    if (*n > space) { if (!part) { *n = 0; pthread_mutex_unlock(&c->lock); return ERR; } *n = space; }
    for (uint32_t i = 0; i < *n; i++) { float f = (float)v[i]; uint32_t w; memcpy(&w, &f, 4); ring_put(&c->da_buf[e], w); }
    pthread_mutex_unlock(&c->lock);
    return OK;
}
static int32_t d_DA_WriteData(void* dev, uint32_t e, double* v, uint32_t* n, uint32_t part) { return da_write(C, e, v, n, part); }
static int32_t d_DA_WriteRawData(void* dev, uint32_t e, int32_t* raw, uint32_t* n, uint32_t part)
{
    double* v = malloc(sizeof(double) * (*n ? *n : 1));
    for (uint32_t i = 0; i < *n; i++) v[i] = (int16_t)raw[i] * 10.0 / 32768.0;
    int32_t rc = da_write(C, e, v, n, part);
    free(v);
    return rc;
}
static int32_t d_DA_GetFifoState(void* dev, uint32_t e, uint32_t* n) { if (e >= C->nda) return ERR; *n = DA_FIFO - ring_count(&C->da_buf[e]); return OK; } /* free space */
static int32_t d_DA_GetFifoSize(void* dev, uint32_t e, uint32_t* n) { *n = DA_FIFO; return OK; }
static int32_t d_DA_StartOutput(void* dev) { return C->nda ? start_bits(C, 2) : ERR; }
static int32_t d_DA_StopOutput(void* dev) { return stop_bits(C, 2); }

/* ---- PWM / SSI */

static int32_t d_PWM_Enable(void* dev) { C->pwm_enabled = true; return OK; }
static int32_t d_PWM_Disable(void* dev) { C->pwm_enabled = false; return OK; }
static int32_t d_PWM_PrepareOutput(void* dev, uint32_t ch, uint32_t base, uint32_t ratio, bool is_pwm)
{
    if (ch >= N_PWM || ratio > 100) return ERR;
    C->pwm_base[ch] = base; C->pwm_freq[ch] = base; C->pwm_ratio[ch] = ratio; C->pwm_is_pwm[ch] = is_pwm;
    return OK;
}
static int32_t d_PWM_WriteNewPWMRatio(void* dev, uint32_t ch, uint32_t r) { if (ch >= N_PWM || r > 100) return ERR; C->pwm_ratio[ch] = r; return OK; }
static int32_t d_PWM_WriteNewFrequency(void* dev, uint32_t ch, uint32_t f) { if (ch >= N_PWM || f == 0) return ERR; C->pwm_freq[ch] = f; return OK; }
static int32_t d_SSI_SetBitWidth(void* dev, uint32_t bits) { if (bits < 5 || bits > 13) return ERR; C->ssi_bits = bits; return OK; }
static int32_t d_SSI_ConfigSSI(void* dev, uint32_t reset, uint32_t reset_edge, uint32_t mode, uint32_t clock, uint32_t edge)
{
    C->ssi_reset = reset; C->ssi_reset_edge = reset_edge; C->ssi_mode = mode; C->ssi_clock = clock; C->ssi_edge = edge;
    return OK;
}

/* ---- realtime functions: the entries are kept in the order prepared, their index handed back */

static rt_item* rt_entry(card_t* c, uint32_t e, uint32_t kind, uint32_t* index)
{
    if (e >= c->nad || c->rt_entries >= RT_MAX) return NULL;
    rt_item* r = &c->rt[c->rt_entries];
    free(r->coeff);
    memset(r, 0, sizeof *r);
    r->kind = kind; r->entry = e;
    *index = c->rt_entries++;
    return r;
}
static void rt_trigger_set(rt_trigger* t, uint32_t on, double s1, double s2, uint32_t type, uint32_t starts, uint32_t ttl, uint32_t bit, uint32_t ttl_start, uint32_t ttl_triggered)
{
    t->on = on; t->s1 = s1; t->s2 = s2; t->type = type; t->starts = starts;
    t->ttl = ttl; t->bit = bit; t->ttl_start = ttl_start; t->ttl_triggered = ttl_triggered;
}
static int32_t d_Realtime_PrepareTriggerEntry(void* dev, uint32_t e, uint32_t a1, double a2, double a3, uint32_t a4, uint32_t a5, uint32_t a6, uint32_t a7, uint32_t a8, uint32_t a9, uint32_t a10,
    uint32_t b1, double b2, double b3, uint32_t b4, uint32_t b5, uint32_t b6, uint32_t b7, uint32_t b8, uint32_t b9, uint32_t b10, uint32_t re, uint32_t* index)
{
    if (a4 > 7 || b4 > 7) return ERR;
    LOCK;
    rt_item* r = rt_entry(C, e, RT_TRIGGER, index);
    if (r) {
        rt_trigger_set(&r->start, a1, a2, a3, a4, a6, a7, a8, a9, a10);
        rt_trigger_set(&r->stop, b1, b2, b3, b4, b6, b7, b8, b9, b10);
        r->retrigger = re;
    }
    UNLOCK;
    return r ? OK : ERR;
}
static int32_t d_Realtime_PrepareFilterEntry(void* dev, uint32_t e, uint32_t mode, uint32_t order, double* coeff, double gain, uint32_t* index)
{
    if (mode > 1 || order == 0 || !coeff) return ERR;
    LOCK;
    rt_item* r = rt_entry(C, e, RT_FILTER, index);
    if (r) {
        r->mode = mode; r->order = order; r->gain = gain != 0 ? gain : 1.0;
        r->coeff = calloc(4 * (size_t)order, sizeof(double));
        memcpy(r->coeff, coeff, (mode == 1 ? 2 : 1) * (size_t)order * sizeof(double));
        r->x = r->coeff + 2 * order; r->y = r->x + order;
    }
    UNLOCK;
    return r ? OK : ERR;
}
static int32_t d_Realtime_PreparePIDEntry(void* dev, uint32_t e, double p, double i, double d, uint32_t kind, double gain, double nominal, double min, double max, uint32_t da, double f, uint32_t* index)
{
    if (kind > 2 || da >= N_DA) return ERR;
    LOCK;
    rt_item* r = rt_entry(C, e, RT_PID, index);
    if (r) { r->p = p; r->i = i; r->d = d; r->gain = gain != 0 ? gain : 1.0; r->nominal = nominal; r->min = min; r->max = max; r->da = da; r->f = f; }
    UNLOCK;
    return r ? OK : ERR;
}
static rt_item* pid_entry(card_t* c, uint32_t e, uint32_t index)
{
    return e < c->nad && index < c->rt_entries && c->rt[index].entry == e && c->rt[index].kind == RT_PID ? &c->rt[index] : NULL;
}
static int32_t d_Realtime_ChangePIDEntry_PID(void* dev, uint32_t e, uint32_t index, double p, double i, double d)
{
    LOCK;
    rt_item* r = pid_entry(C, e, index);
    if (r) { r->p = p; r->i = i; r->d = d; }
    UNLOCK;
    return r ? OK : ERR;
}
static int32_t d_Realtime_ChangePIDEntry_NominalValue(void* dev, uint32_t e, uint32_t index, double v)
{
    LOCK;
    rt_item* r = pid_entry(C, e, index);
    if (r) r->nominal = v;
    UNLOCK;
    return r ? OK : ERR;
}
static int32_t d_Realtime_PrepareFFTEntry(void* dev, uint32_t e, uint32_t points, uint32_t spectrum, double gain, uint32_t window, double param, uint32_t* index)
{
    if (points > 3 || spectrum > 3 || !rt_entry(C, e, RT_FFT, index)) return ERR;
    C->fft_points[e] = 512u << points; C->fft_spectrum[e] = spectrum; C->fft_gain[e] = gain;
    return OK;
}

/* spectrum (magnitude, RMS, power or phase; rectangular window) of the entry's last samples */
static int32_t d_Realtime_FFT_ReadData(void* dev, uint32_t e, double* out, uint32_t* n)
{
    if (e >= C->nad || C->fft_points[e] == 0) return ERR;
    uint32_t points = C->fft_points[e];
    double* x = malloc(sizeof(double) * points);
    LOCK;
    ring_t* r = &C->ad[e].buf;
    if (r->head < points) { UNLOCK; free(x); *n = 0; return OK; }
    for (uint32_t i = 0; i < points; i++) x[i] = d_AD_RawToDouble(dev, e, (uint32_t)(int16_t)r->values[(r->head - points + i) % RING]);
    UNLOCK;
    if (*n > points / 2) *n = points / 2;
    for (uint32_t k = 0; k < *n; k++) {
        double re = 0, im = 0;
        for (uint32_t i = 0; i < points; i++) { double a = 2 * M_PI * k * i / points; re += x[i] * cos(a); im -= x[i] * sin(a); }
        double mag = (k == 0 ? 1.0 : 2.0) * sqrt(re * re + im * im) / points * (C->fft_gain[e] != 0 ? C->fft_gain[e] : 1.0);
        switch (C->fft_spectrum[e]) {
        case 1: out[k] = mag / sqrt(2.0); break;
        case 2: out[k] = mag * mag; break;
        case 3: out[k] = atan2(im, re); break;
        default: out[k] = mag;
        }
    }
    free(x);
    return OK;
}

static void fill_device_slots(IMAILIB* t)
{
#define D(name) t->name = d_##name;
    D(GetDeviceType) D(GetDevicePoolNumber)
    D(SetEP6FifoParserFunctionpointers) D(SetEP6FifoParserPreviewGap) D(SetEP4FifoParserFunctionpointers) D(SetEP4FifoParserPreviewGap)
    D(GetEP6FifoParserChannelCount) D(GetEP6NumberOfTTLWordsToMerge)
    D(GetEP6FifoParserBufferSizeInBytes) D(GetEP4FifoParserBufferSizeInBytes)
    D(GetADCScalingType) D(GetEP6FifoParserChannelInfo) D(GetICP_Gain) D(GetRealtime_Gain) D(IsFPGAAudioDevice)
    D(RegisterRead)
    D(GetDeviceNumber) D(IsHighSpeed) D(GetIEPEDevType) D(ResetDevice)
    D(ClearAllChannelLists) D(SetMasterSlaveInfo) D(SetStreamingMode) D(GetStreamingMode)
    D(EnableSoftwareClock) D(ConfigCard) D(SetGlobalTriggerValues) D(ConfigMeasure)
    D(StartMeasure) D(StartMeasureWithT0) D(StopMeasure) D(GetMeasureState)
    D(GetRemoteDeviceConnectionProperties)
    D(GetHasDatasinkLicense) D(SetLEDs) D(GetControllerFirmwareVersion) D(GetFrontendID)
    D(GetDigitalExtensionID) D(GetMeasurementProcessorVersion) D(GetSystemDriverVersion)
    D(GetCardName) D(GetCardProducer) D(GetCardSeller) D(GetManufacture_Name) D(GetManufacture_Number) D(GetCustomer_Name)
    D(GetCustomer_Number) D(GetCustomer_DateOfPurchase) D(GetADChannels) D(GetADBits) D(GetADSpeed) D(GetDAChannels) D(GetDABits)
    D(GetDASpeed) D(GetTTLChannels) D(GetTTLBits) D(GetTTLSpeed) D(GetCTChannels) D(GetCTBits) D(GetCTSpeed) D(GetPWMChannels)
    D(GetPWMBits) D(GetPWMSpeed) D(GetSWExtention) D(GetHWExtention) D(HasSWExtention) D(HasHWExtention) D(OnlineFunctionsPossible)
    D(PrivateFlashDataRead) D(PrivateFlashDataWrite) D(PrivateFlashDataClear)
    D(AD_GetSingleValue) D(AD_GetSingleVoltage) D(AD_ClearChannelList) D(AD_AddChannelToList) D(AD_AddChannelToListWithUserScaling)
    D(AD_GetChannelListSize) D(AD_SetSampleRate) D(AD_GetSampleRate) D(AD_RawToDouble) D(AD_RawToDoubleInternal) D(AD_GetWordsize)
    D(AD_GetData8) D(AD_GetData) D(AD_GetLastBurst) D(AD_GetStreamPipeLevel) D(AD_GetNumberOfValues)
    D(AD_GetNumberOfValuesForChannel)
    D(AD_StartMeasure) D(AD_StopMeasure) D(AD_SetUserScalingFactors) D(AD_GetUserScalingFactors)
    D(ICP_ResetAll) D(ICP_Set) D(ICP_Set_Bool) D(Audio_SetHPFilter) D(Audio_SetDACMonauralMode) D(Audio_SetFilterResponseForADC) D(Audio_SetDiffAmpForADC)
    D(TTL_ClearChannelList) D(TTL_AddChannelToList) D(TTL_GetChannelListSize) D(TTL_SetSampleRate)
    D(TTL_GetSampleRate) D(TTL_GetPort) D(TTL_SetPort) D(TTL_GetBit) D(TTL_SetBit) D(TTL_SetChannelDirection) D(TTL_GetChannelDirection)
    D(TTL_GetData) D(TTL_GetDataWordSize) D(TTL_GetStreamPipeLevel) D(TTL_GetNumberOfValues)
    D(TTL_GetPortInfos) D(TTL_StartMeasure) D(TTL_StopMeasure)
    D(CT_ClearChannelList) D(CT_AddChannelToList) D(CT_GetChannelListSize) D(CT_SetSampleRate) D(CT_GetSampleRate) D(CT_GetType)
    D(CT_GetCounterParameters) D(CT_SetCounterParameter) D(CT_GetCounterParameter) D(CT_SetCounterMode)
    D(CT_SetCounterBounceSuppression) D(CT_GetCounterBounceSuppression) D(CT_ImpulseCounter) D(CT_FrequencyCounter) D(CT_PeriodCounter)
    D(CT_PulswidthCounter) D(CT_IncrementalCounter) D(CT_IncrementalCounterExtension) D(CT_UpDownCounter) D(CT_SetUserScalingFactors)
    D(CT_GetUserScalingFactors) D(CT_TriggerOneChannel) D(CT_GetCounterParameterValueRange) D(CT_GetData)
    D(CT_GetDataForChannel) D(CT_ScaleData) D(CT_Reset) D(CT_GetStreamPipeLevel)
    D(CT_GetNumberOfValues) D(CT_GetNumberOfValuesForChannel)
    D(CT_StartMeasure) D(CT_StopMeasure)
    D(DA_SetRange) D(DA_WriteChannelRaw) D(DA_WriteChannelVoltage) D(DA_SetADLoopBackMode) D(DA_ClearChannelList) D(DA_AddChannelToList)
    D(DA_GetChannelListSize) D(DA_SetSampleRate) D(DA_GetSampleRate) D(DA_WriteData) D(DA_WriteRawData) D(DA_GetFifoState)
    D(DA_GetFifoSize) D(DA_StartOutput) D(DA_StopOutput)
    D(PWM_Enable) D(PWM_Disable) D(PWM_PrepareOutput) D(PWM_WriteNewPWMRatio) D(PWM_WriteNewFrequency)
    D(SSI_SetBitWidth) D(SSI_ConfigSSI)
    D(Realtime_PrepareTriggerEntry) D(Realtime_PrepareFilterEntry) D(Realtime_PreparePIDEntry) D(Realtime_ChangePIDEntry_PID)
    D(Realtime_ChangePIDEntry_NominalValue) D(Realtime_PrepareFFTEntry) D(Realtime_FFT_ReadData)
#undef D
}

int GetMAILIB(IMAILIB* t)
{
    memset(t, 0, sizeof *t);
    t->DevicePool = &g_pool;
#define P(name) t->Pool_##name = p_##name;
    P(Open) P(Close) P(GetNumberOfMasterDevicesButThisByIndex)
    P(GetNumberOfPCIMasterDevices) P(Init) P(Term) P(Count)
    P(SetCreatePCIDevices) P(SetCreateETHDevices) P(SetCreateUSBDSPDevices) P(SetCreateUSBBASICDevices) P(SetShowMsgBoxOnCreateError)
    P(GetNumberOfUninitializedDevices) P(GetDeviceCreationErrorMessage) P(GetCreatePCIDevices) P(GetCreateETHDevices)
    P(GetCreateUSBDSPDevices) P(GetCreateUSBBASICDevices) P(GetShowMsgBoxOnCreateError)
    P(RemoteDeviceConnect) P(RemoteDeviceDisconnect)
    P(RemoteDevicesSearchAndConnectAll)
#undef P
    fill_device_slots(t);
    return 0;
}
