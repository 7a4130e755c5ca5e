/* libcsz.c - STAND-IN for the digitizer driver "libcsz.dll" AND for the device behind it.
 * This is not the vendor's driver. It was written so that the program runs here (Linux, Mono)
 * without the hardware, from what the program's callers do (see shared/driver-notes.md).
 * It simulates one 8-channel, 12-bit digitizer. Everything it returns is computed from its
 * settings and the clock:
 *  - device time = picoseconds since this library was loaded (CLOCK_MONOTONIC);
 *  - each channel = pedestal + pulses + noise, a pure function of (channel, device time):
 *    random pulses (at most one per 4 us slot, decided by a hash of channel and slot) and a
 *    pulse aligned with every pulse of external input 1 (a 1 kHz pulser);
 *  - captures search that signal for the trigger and really wait for it; the MCA histograms
 *    the heights of the same pulses over elapsed wall-clock time.
 * Build: gcc -shared -fPIC -O2 -Wall -o obj/native/libcsz.so stubs/libcsz.c -lpthread -lm
 */
#include <stdint.h>
#include <stddef.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <time.h>
#include <pthread.h>
#include <unistd.h>

typedef int32_t csz_bool;                      /* C# bool: 4-byte BOOL, returned as exactly 0 or 1 */

enum { IF_LAN = 0 };
enum { CAP_AUTO = 0, CAP_NORMAL = 1, CAP_HARD = 2 };
enum { RES_OK = 0, RES_TIMEOUT = 1, RES_ABORTED = 2, RES_ERROR = 3 };
enum { ST_NOT_ALLOCATED = 0, ST_EMPTY = 1, ST_WAIT_TRIGGER = 2 };
enum { MCA_ERASED = 0, MCA_RUNNING = 1, MCA_COMPLETED = 2, MCA_STOPPED = 3 };
enum { TRIG_OFF, TRIG_UPPER, TRIG_LOWER, TRIG_CROSS, TRIG_DISCRI, TRIG_RISE, TRIG_FALL, TRIG_LINKAGE, TRIG_USER };
enum { EXT_OFF = 0, EXT_RISE = 1, EXT_FALL = 2, EXT_HIGH = 3 };

typedef struct {                               /* CAPTURE_INFO, 40 bytes */
    int32_t result, resolution, sampling_rate;
    uint32_t chmask;
    int32_t length, pretrig;
    int64_t start_ps;                          /* device time of the first sample */
    int32_t segments, serial;
} csz_capture_info_t;

typedef struct {                               /* BrameVoStatus2, 24 bytes */
    uint32_t remote_version;
    int32_t connected, capture_status, mca_status, adc_freq, maxch;
} csz_status2_t;

typedef struct {                               /* MCAInfo as Mono marshals it, 88 bytes */
    uint32_t maxch, resolution, length, StartTime, EndTime, CurrentTime, ElapsedTime, elapsed_mode,
             upp_mode, totalcount_l, totalcount_h;
    int32_t mcaStatus;
    uint32_t data[1];                          /* managed-only (ByValArray[1]): written 0 */
    char *Comment;                             /* Mono free()s it: must stay NULL */
    csz_status2_t stat;
} csz_mcainfo_t;

typedef struct {                               /* UPPStatus, 2316 bytes */
    int32_t length, maxch, freq;
    uint32_t ctrl[32], tfa_tau[32], tfa_pz[32], tfa_a[32], tfa_b[32], cfd_ratio[32], cfd_tau[32],
             trapezoid_m1[32], trapezoid_m2[32], trapezoid_l[32], trapezoid_k[32], trapezoid_ctrl[32],
             trig_delay[32], trig_width[32], upper_discri[32], lower_discri[32], coinc_matrix[32],
             veto_matrix[32];
} csz_upp_status_t;

#define SA(cond) _Static_assert(cond, #cond)
SA(sizeof(csz_capture_info_t) == 40); SA(offsetof(csz_capture_info_t, length) == 16);
SA(offsetof(csz_capture_info_t, pretrig) == 20); SA(offsetof(csz_capture_info_t, start_ps) == 24);
SA(offsetof(csz_capture_info_t, segments) == 32); SA(offsetof(csz_capture_info_t, serial) == 36);
SA(sizeof(csz_status2_t) == 24); SA(offsetof(csz_status2_t, maxch) == 20);
SA(sizeof(csz_mcainfo_t) == 88); SA(offsetof(csz_mcainfo_t, mcaStatus) == 44); SA(offsetof(csz_mcainfo_t, data) == 48);
SA(offsetof(csz_mcainfo_t, Comment) == 56); SA(offsetof(csz_mcainfo_t, stat) == 64);
SA(sizeof(csz_upp_status_t) == 2316); SA(offsetof(csz_upp_status_t, ctrl) == 12);
SA(offsetof(csz_upp_status_t, veto_matrix) == 2188);

/* ---------------------------------------------------------------- the simulated device */
#define MAXCH        8
#define ADC_BITS     12
#define ADC_MAX      4095
#define MCA_BINS     2048
#define PS_PER_NS    1000LL
#define PS_PER_US    1000000LL
#define PS_PER_MS    1000000000LL
#define PS_PER_S     1000000000000LL
#define SLOT_PS      (4 * PS_PER_US)           /* at most one random pulse per slot and channel */
#define EXT_PERIOD   (1 * PS_PER_MS)           /* external input 1: one pulse per ms */
#define EXT_WIDTH    (100 * PS_PER_NS)
#define RISE_PS      8000.0                    /* pulse rise time constant: 8 ns */
#define COINC_PS     (100 * PS_PER_NS)         /* AND-trigger coincidence window */
#define CHUNK_PS     (100 * PS_PER_MS)         /* trigger search step while waiting */
#define PHASE_STEPS  672
#define REMOTE_VERSION 0x080201u

static pthread_mutex_t mu = PTHREAD_MUTEX_INITIALIZER;
static struct timespec t_load;

/* per-channel constants of the simulated front end (set once at load) */
static double ped[MAXCH], tau[MAXCH], norm[MAXCH], prob[MAXCH], peak[MAXCH], pulser_h[MAXCH];
static int64_t pulser_delay[MAXCH];

/* settings (survive close/open) */
static int g_freq = 100, g_pretrig = 0, g_timeout_ms = 1000, g_or = 0, g_phase = 0;
static int g_trig_type[MAXCH], g_trig_level[MAXCH], g_ext[4];
static uint32_t g_regs[256];
static int32_t g_serial = 0, g_last_length = 1024;
static void (*g_disc_cb)(void);

/* link and capture state; the three flags are also read lock-free */
static int g_connected, g_busy, g_abort, g_conn_gen;

/* MCA */
static uint32_t hist[MAXCH][MCA_BINS];
static uint64_t mca_total;
static int mca_state = MCA_ERASED, mca_mode, mca_upp, mca_thread_on;
static uint32_t mca_start_unix, mca_end_field;
static int64_t mca_run_start, mca_acc_until, mca_end_dev = -1, mca_elapsed_ps;

static int64_t dev_now(void) {
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (int64_t)(t.tv_sec - t_load.tv_sec) * PS_PER_S + (int64_t)(t.tv_nsec - t_load.tv_nsec) * PS_PER_NS;
}

static int64_t fdiv(int64_t a, int64_t b) { int64_t q = a / b; return (a % b != 0 && (a < 0) != (b < 0)) ? q - 1 : q; }
static int64_t cdiv(int64_t a, int64_t b) { return -fdiv(-a, b); }

static uint64_t mix(uint64_t x) {               /* splitmix64 finaliser */
    x += 0x9e3779b97f4a7c15ULL;
    x = (x ^ (x >> 30)) * 0xbf58476d1ce4e5b9ULL;
    x = (x ^ (x >> 27)) * 0x94d049bb133111ebULL;
    return x ^ (x >> 31);
}
static uint64_t hsh(int c, int64_t n, int k) { return mix(mix((uint64_t)n) + (uint64_t)(c + 1) * 0xd6e8feb86659fd93ULL + (uint64_t)k * 0xa0761d6478bd642fULL); }
static double uni(uint64_t h) { return (double)(h >> 11) * (1.0 / 9007199254740992.0); }
static double gauss(uint64_t h) {
    double u1 = ((double)(h >> 32) + 0.5) / 4294967296.0, u2 = (double)(h & 0xffffffffu) / 4294967296.0;
    return sqrt(-2.0 * log(u1)) * cos(6.283185307179586 * u2);
}

__attribute__((constructor)) static void stub_init(void) {
    clock_gettime(CLOCK_MONOTONIC, &t_load);
    for (int c = 0; c < MAXCH; c++) {
        ped[c] = 180 + 41 * c + 17 * (c % 3);
        tau[c] = (750 + 70 * c) * (double)PS_PER_NS;
        prob[c] = 0.0020 + 0.0009 * ((c * 3) % 8);      /* 500 .. 2075 pulses/s */
        peak[c] = 620 + 300 * ((c * 5) % 8);            /* photo-peak height, counts */
        pulser_h[c] = 1100 + 170 * ((c * 3 + 2) % 8);
        pulser_delay[c] = (40 + 6 * c) * PS_PER_NS;
        double tp = RISE_PS * log((tau[c] + RISE_PS) / RISE_PS);    /* time of the maximum */
        norm[c] = 1.0 / ((1.0 - exp(-tp / RISE_PS)) * exp(-tp / tau[c]));
    }
}

/* random pulse of channel c in slot n: start time and height above pedestal */
static int rnd_pulse(int c, int64_t n, int64_t *s, double *h) {
    if (uni(hsh(c, n, 1)) >= prob[c]) return 0;
    *s = n * SLOT_PS + (int64_t)(hsh(c, n, 2) % (uint64_t)SLOT_PS);
    double u = uni(hsh(c, n, 3)), v = uni(hsh(c, n, 5));
    if (u < 0.30) *h = peak[c] * (1.0 + 0.012 * gauss(hsh(c, n, 4)));   /* peak */
    else if (u < 0.80) *h = 15.0 + 0.66 * peak[c] * v;                   /* continuum up to an edge */
    else *h = 15.0 - 110.0 * log(1.0 - v);                               /* low-energy tail */
    return 1;
}
static int64_t pulser_start(int c, int64_t m) { return m * EXT_PERIOD + pulser_delay[c]; }
static double pulser_height(int c, int64_t m) { return pulser_h[c] * (1.0 + 0.003 * gauss(hsh(c, m, 6))); }
static double shape(int c, double dt) { return dt < 0 ? 0.0 : norm[c] * (1.0 - exp(-dt / RISE_PS)) * exp(-dt / tau[c]); }

/* noiseless signal of channel c at device time t */
static double clean(int c, int64_t t) {
    double v = ped[c], h;
    int64_t n0 = fdiv(t, SLOT_PS), s;
    for (int64_t n = n0 - 4; n <= n0; n++)
        if (rnd_pulse(c, n, &s, &h)) v += h * shape(c, (double)(t - s));
    int64_t m = fdiv(t - pulser_delay[c], EXT_PERIOD);
    return v + pulser_height(c, m) * shape(c, (double)(t - pulser_start(c, m)));
}
static uint16_t sample(int c, int64_t t) {
    double v = floor(clean(c, t) + 1.6 * gauss(hsh(c, t, 7)) + 0.5);
    return (uint16_t)(v < 0 ? 0 : v > ADC_MAX ? ADC_MAX : v);
}

/* ---------------------------------------------------------------- triggers */
typedef struct { int type[MAXCH], level[MAXCH], ext[4], or_trig; } trigcfg_t;
typedef struct { int64_t t; int c; } ev_t;

static int is_edge(int ty) { return ty == TRIG_UPPER || ty == TRIG_RISE || ty == TRIG_CROSS || ty == TRIG_DISCRI; }
static int is_low(int ty) { return ty == TRIG_LOWER || ty == TRIG_FALL; }

/* time at which a pulse starting at s with height h crosses thr above pedestal */
static int64_t edge_time(int64_t s, double h, double thr) {
    double r = fmin(fmax(thr / h, 0.0), 0.99);
    return s + (int64_t)(-RISE_PS * log(1.0 - r));
}

/* first time in [a, b) at which channel c is below level (steps of 100 ns over at most 50 us) */
static int first_below(int c, int level, int64_t a, int64_t b, int64_t *out) {
    for (int64_t t = a; t < b && t < a + 50 * PS_PER_US; t += 100 * PS_PER_NS)
        if (clean(c, t) < level) { *out = t; return 1; }
    return 0;
}

/* earliest trigger in [a, b); hard = external inputs only */
static int find_trigger(const trigcfg_t *g, int hard, int64_t a, int64_t b, int64_t *out) {
    int64_t best = INT64_MAX, t;
    if (g->ext[0] != EXT_OFF) {                 /* only input 1 carries a signal */
        int64_t ofs = g->ext[0] == EXT_FALL ? EXT_WIDTH : 0;
        t = cdiv(a - ofs, EXT_PERIOD) * EXT_PERIOD + ofs;
        if (t < b) best = t;
    }
    int nen = 0, nedge = 0, impossible = 0;
    double thr[MAXCH];
    for (int c = 0; c < MAXCH && !hard; c++) {
        if (is_edge(g->type[c])) {
            nen++; nedge++;
            thr[c] = g->level[c] - ped[c] < 1 ? 1 : g->level[c] - ped[c];
        } else if (is_low(g->type[c])) {
            nen++;
            if (g->level[c] <= ped[c] + 8) impossible = 1;   /* baseline never goes below */
            else if (g->or_trig && first_below(c, g->level[c], a, b, &t) && t < best) best = t;
        }
    }
    if (!hard && !g->or_trig && nen > 0 && !impossible && nedge == 0 && a < best)
        best = a;                               /* AND of level conditions that all hold */
    if (!hard && nedge > 0 && (g->or_trig || !impossible)) {
        int64_t last[MAXCH];
        for (int c = 0; c < MAXCH; c++) last[c] = INT64_MIN / 2;
        for (int64_t n = fdiv(a - COINC_PS, SLOT_PS); n <= fdiv(b - 1, SLOT_PS) && n * SLOT_PS < best; n++) {
            ev_t ev[2 * MAXCH];
            int ne = 0;
            for (int c = 0; c < MAXCH; c++) {
                int64_t s, m;
                double h;
                if (!is_edge(g->type[c])) continue;
                if (rnd_pulse(c, n, &s, &h) && h >= thr[c]) ev[ne++] = (ev_t){ edge_time(s, h, thr[c]), c };
                m = cdiv(n * SLOT_PS - pulser_delay[c], EXT_PERIOD);
                if (pulser_start(c, m) < (n + 1) * SLOT_PS && (h = pulser_height(c, m)) >= thr[c])
                    ev[ne++] = (ev_t){ edge_time(pulser_start(c, m), h, thr[c]), c };
            }
            for (int i = 1; i < ne; i++)            /* insertion sort by time */
                for (int j = i; j > 0 && ev[j].t < ev[j - 1].t; j--) { ev_t x = ev[j]; ev[j] = ev[j - 1]; ev[j - 1] = x; }
            for (int i = 0; i < ne && ev[i].t < b && ev[i].t < best; i++) {
                int ok = 1;
                last[ev[i].c] = ev[i].t;
                if (!g->or_trig)
                    for (int c = 0; c < MAXCH; c++)
                        if (is_edge(g->type[c]) && ev[i].t - last[c] > COINC_PS) ok = 0;
                if (ok && ev[i].t >= a) { best = ev[i].t; break; }
            }
        }
    }
    if (best >= b) return 0;
    *out = best;
    return 1;
}

/* sleep until device time t in steps of <= 1 ms; 1 if aborted */
static int wait_until(int64_t t) {
    for (;;) {
        if (__atomic_load_n(&g_abort, __ATOMIC_SEQ_CST)) return 1;
        int64_t d = t - dev_now();
        if (d <= 0) return 0;
        struct timespec ts = { 0, (long)(d < PS_PER_MS ? d / PS_PER_NS : 1000000L) };
        nanosleep(&ts, NULL);
    }
}

static int freq_ok(int f) {
    static const int base[3] = { 125, 100, 80 };
    for (int i = 0; i < 3 && f > 0; i++)
        if (base[i] % f == 0 && base[i] / f <= 256) return 1;
    return 0;
}

static void start_detached(void *(*fn)(void *), void *arg) {
    pthread_t th;
    pthread_attr_t at;
    pthread_attr_init(&at);
    pthread_attr_setdetachstate(&at, PTHREAD_CREATE_DETACHED);
    pthread_create(&th, &at, fn, arg);
    pthread_attr_destroy(&at);
}

static int eqs_mag(void) { static const int mag[8] = { 1, 2, 4, 6, 12, 24, 48, 96 }; return mag[(g_regs[61] >> 28) & 7]; }

/* ---------------------------------------------------------------- connection / identity */
static void close_locked(void) {
    if (!g_connected) return;
    __atomic_store_n(&g_connected, 0, __ATOMIC_SEQ_CST);
    if (g_busy) __atomic_store_n(&g_abort, 1, __ATOMIC_SEQ_CST);
}

static void *drop_thread(void *arg) {
    const char *e = getenv("CSZ_STUB_DROP_AFTER_MS");
    int gen = (int)(intptr_t)arg, ms = e ? atoi(e) : 0;
    void (*cb)(void) = NULL;
    usleep((useconds_t)ms * 1000);
    pthread_mutex_lock(&mu);
    if (g_connected && gen == g_conn_gen) { close_locked(); cb = g_disc_cb; }
    pthread_mutex_unlock(&mu);
    if (cb) cb();                               /* not holding the lock: cb may call csz_close */
    return NULL;
}

csz_bool csz_open(int32_t ifport, const char *target) {
    if (ifport != IF_LAN || !target || !target[0] || target[0] == ':') return 0;
    const char *colon = strrchr(target, ':');
    if (colon) {
        char *end;
        long port = strtol(colon + 1, &end, 10);
        if (!colon[1] || *end || port < 1 || port > 65535) return 0;
    }
    pthread_mutex_lock(&mu);
    close_locked();
    __atomic_store_n(&g_connected, 1, __ATOMIC_SEQ_CST);
    int gen = ++g_conn_gen;
    pthread_mutex_unlock(&mu);
    const char *drop = getenv("CSZ_STUB_DROP_AFTER_MS");
    if (drop && atoi(drop) > 0) start_detached(drop_thread, (void *)(intptr_t)gen);
    return 1;
}

void csz_close(void) { pthread_mutex_lock(&mu); close_locked(); pthread_mutex_unlock(&mu); }
void csz_disconnected_from_target(void (*cb)(void)) { pthread_mutex_lock(&mu); g_disc_cb = cb; pthread_mutex_unlock(&mu); }
uint32_t csz_remote_version(void) { return REMOTE_VERSION; }
uint32_t csz_firmware_version(void) { return 0x00010000u; }   /* stand-in identities */
uint32_t csz_fpga_version(void) { return 0x00020000u; }
uint32_t csz_driver_version(void) { return 0x00030000u; }
uint32_t csz_firmware_date(void) {               /* BCD 0xYYYYMMDD of this build */
    static const char *mon = "JanFebMarAprMayJunJulAugSepOctNovDec";
    const char *d = __DATE__;                   /* "Mmm dd yyyy" */
    int m = 1, day = (d[4] == ' ' ? 0 : d[4] - '0') * 10 + (d[5] - '0');
    for (int i = 0; i < 12; i++) if (!strncmp(mon + 3 * i, d, 3)) m = i + 1;
    uint32_t y = 0;
    for (int i = 7; i < 11; i++) y = (y << 4) | (uint32_t)(d[i] - '0');
    return (y << 16) | (uint32_t)((m / 10) << 12 | (m % 10) << 8 | (day / 10) << 4 | (day % 10));
}

uint64_t csz_time48(void) { return (uint64_t)(dev_now() / (8 * PS_PER_NS)) & 0xffffffffffffULL; }
double csz_xadc_tempe(void) {                    /* warms up after load, then wanders slowly */
    double s = (double)dev_now() / PS_PER_S;
    return 38.0 + 9.0 * (1.0 - exp(-s / 240.0)) + 0.4 * sin(s / 37.0);
}

uint32_t csz_reg_read(int32_t regnum) {
    if (regnum < 0 || regnum > 255) return 0;
    pthread_mutex_lock(&mu); uint32_t v = g_regs[regnum]; pthread_mutex_unlock(&mu);
    return v;
}
csz_bool csz_reg_write(int32_t regnum, uint32_t val) {  /* 21 = EQS segment length, 61 = EQS control */
    if (regnum < 0 || regnum > 255) return 0;
    pthread_mutex_lock(&mu); g_regs[regnum] = val; pthread_mutex_unlock(&mu);
    return 1;
}

/* ---------------------------------------------------------------- ADC and trigger settings */
uint32_t csz_adc_val(int32_t ch) { return (ch < 1 || ch > MAXCH) ? 0 : sample(ch - 1, dev_now()); }
void csz_adc_reset(void) { pthread_mutex_lock(&mu); g_phase = 0; pthread_mutex_unlock(&mu); }
csz_bool csz_adc_freq(int32_t freq) {
    if (!freq_ok(freq)) return 0;
    pthread_mutex_lock(&mu); g_freq = freq; pthread_mutex_unlock(&mu);
    return 1;
}
int32_t csz_adc_getfreq(void) { pthread_mutex_lock(&mu); int f = g_freq; pthread_mutex_unlock(&mu); return f; }
int32_t csz_adc_maxch(void) { return MAXCH; }
int32_t csz_remote_clkphase(int32_t shift) {
    pthread_mutex_lock(&mu);
    int p = g_phase = (int)(((g_phase + (int64_t)shift) % PHASE_STEPS + PHASE_STEPS) % PHASE_STEPS);
    pthread_mutex_unlock(&mu);
    return p;
}

csz_bool csz_pretrig_set(int32_t pre) {
    if (pre < 0 || pre > 65535) return 0;
    pthread_mutex_lock(&mu); g_pretrig = pre; pthread_mutex_unlock(&mu);
    return 1;
}
void csz_capture_timeout(int32_t ms) { pthread_mutex_lock(&mu); g_timeout_ms = ms < 0 ? 0 : ms; pthread_mutex_unlock(&mu); }

void csz_trig_ortrig(csz_bool ortrig) { pthread_mutex_lock(&mu); g_or = ortrig != 0; pthread_mutex_unlock(&mu); }
csz_bool csz_trig_set(int32_t ch, int32_t type, int32_t val) {
    if (ch < 1 || ch > MAXCH || type < TRIG_OFF || type > TRIG_USER || val < 0 || val > ADC_MAX) return 0;
    pthread_mutex_lock(&mu); g_trig_type[ch - 1] = type; g_trig_level[ch - 1] = val; pthread_mutex_unlock(&mu);
    return 1;
}
csz_bool csz_exttrig_set(int32_t extch, int32_t type) {
    if (extch < 1 || extch > 4 || type < EXT_OFF || type > EXT_HIGH) return 0;
    pthread_mutex_lock(&mu); g_ext[extch - 1] = type; pthread_mutex_unlock(&mu);
    return 1;
}

/* ---------------------------------------------------------------- capture */
int32_t csz_capture_status(void) {               /* lock-free: polled while a capture waits */
    if (!__atomic_load_n(&g_connected, __ATOMIC_SEQ_CST)) return ST_NOT_ALLOCATED;
    return __atomic_load_n(&g_busy, __ATOMIC_SEQ_CST) ? ST_WAIT_TRIGGER : ST_EMPTY;
}
void csz_capture_abort(void) {                   /* lock-free; does nothing while idle */
    if (__atomic_load_n(&g_busy, __ATOMIC_SEQ_CST)) __atomic_store_n(&g_abort, 1, __ATOMIC_SEQ_CST);
}

csz_capture_info_t csz_capture_execute(uint32_t chmask, int32_t length, int32_t type, int32_t maxseq) {
    csz_capture_info_t r;
    trigcfg_t g;
    (void)maxseq;                               /* always 1 */
    memset(&r, 0, sizeof r);
    r.resolution = ADC_BITS; r.segments = 1; r.length = length;
    r.chmask = chmask & ((1u << MAXCH) - 1);
    pthread_mutex_lock(&mu);
    r.sampling_rate = g_freq;
    r.serial = ++g_serial;
    int nch = __builtin_popcount(r.chmask);
    if (!g_connected || g_busy || length < 1 || nch == 0 || (int64_t)length * nch * 2 > (256LL << 20)
        || type < CAP_AUTO || type > CAP_HARD) {
        r.result = RES_ERROR;
        pthread_mutex_unlock(&mu);
        return r;
    }
    memcpy(g.type, g_trig_type, sizeof g.type);
    memcpy(g.level, g_trig_level, sizeof g.level);
    memcpy(g.ext, g_ext, sizeof g.ext);
    g.or_trig = g_or;
    int64_t T = PS_PER_US / g_freq, phase_ps = (int64_t)g_phase * T / PHASE_STEPS;
    int segs = 1, tmo = g_timeout_ms;
    if (type == CAP_HARD && eqs_mag() > 1 && g_regs[21] > 0 && (int64_t)g_regs[21] * eqs_mag() == length)
        segs = eqs_mag();
    int seglen = length / segs, pre = g_pretrig < seglen - 1 ? g_pretrig : seglen - 1;
    g_last_length = length;
    __atomic_store_n(&g_abort, 0, __ATOMIC_SEQ_CST);
    __atomic_store_n(&g_busy, 1, __ATOMIC_SEQ_CST);
    pthread_mutex_unlock(&mu);

    int64_t t0 = dev_now(), deadline = tmo > 0 ? t0 + tmo * PS_PER_MS : INT64_MAX, trig = 0;
    int res = RES_OK;
    for (int64_t a = t0;; ) {                   /* search ahead in steps, waiting in real time */
        int64_t b = deadline - a > CHUNK_PS ? a + CHUNK_PS : deadline;
        if (find_trigger(&g, type == CAP_HARD, a, b, &trig)) break;
        if (wait_until(b)) { res = RES_ABORTED; break; }
        if (b >= deadline) {
            if (type == CAP_AUTO) trig = deadline; else res = RES_TIMEOUT;
            break;
        }
        a = b;
    }
    if (res == RES_OK) {
        int64_t tg = cdiv(trig - phase_ps, T) * T + phase_ps;   /* first sample at/after the trigger */
        r.start_ps = tg - pre * T;
        int64_t end = r.start_ps + (segs - 1) * EXT_PERIOD + (segs - 1) * T / segs + seglen * T;
        if (wait_until(end)) res = RES_ABORTED;
    }
    r.result = res; r.segments = segs; r.pretrig = pre;
    pthread_mutex_lock(&mu);
    __atomic_store_n(&g_busy, 0, __ATOMIC_SEQ_CST);
    pthread_mutex_unlock(&mu);
    return r;
}

/* recomputes the samples from info alone: sample j of segment k lies at
   start + k*EXT_PERIOD (its own external pulse) + k*T/segments + j*T */
void csz_capture_datacopy(csz_capture_info_t info, int32_t ch, uint16_t *result) {
    if (!result || info.result != RES_OK || ch < 1 || ch > MAXCH || !(info.chmask & (1u << (ch - 1)))
        || info.length < 1 || info.sampling_rate < 1 || info.segments < 1 || info.length % info.segments)
        return;
    double T = 1e6 / info.sampling_rate;
    int seglen = info.length / info.segments;
    for (int i = 0; i < info.length; i++) {
        int k = i / seglen, j = i % seglen;
        int64_t t = info.start_ps + k * EXT_PERIOD + llround(k * T / info.segments + j * T);
        result[i] = sample(ch - 1, t);
    }
}

/* ---------------------------------------------------------------- MCA */
static void mca_add(int c, double h, uint64_t hh) {
    int bin = (int)floor(h / 2.0 + 0.8 * gauss(hh));
    if (bin >= 0 && bin < MCA_BINS) { hist[c][bin]++; mca_total++; }
}

static void mca_accumulate(int64_t from, int64_t to) {   /* pulses starting in [from, to) */
    for (int c = 0; c < MAXCH; c++) {
        int64_t s;
        double h;
        for (int64_t n = fdiv(from, SLOT_PS); n <= fdiv(to - 1, SLOT_PS); n++)
            if (rnd_pulse(c, n, &s, &h) && s >= from && s < to) mca_add(c, h, hsh(c, n, 8));
        for (int64_t m = cdiv(from - pulser_delay[c], EXT_PERIOD); pulser_start(c, m) < to; m++)
            mca_add(c, pulser_height(c, m), hsh(c, m, 9));
    }
}

static void mca_update(int64_t now) {            /* locked: bring the histogram up to now */
    if (mca_state != MCA_RUNNING) return;
    int done = mca_end_dev >= 0 && now >= mca_end_dev;
    int64_t upto = done ? mca_end_dev : now;
    if (upto < mca_run_start) upto = mca_run_start;
    if (upto > mca_acc_until) { mca_accumulate(mca_acc_until, upto); mca_acc_until = upto; }
    if (done) { mca_elapsed_ps += upto - mca_run_start; mca_run_start = upto; mca_state = MCA_COMPLETED; }
}

static void *mca_thread(void *arg) {             /* keeps the backlog small between polls */
    (void)arg;
    for (;;) {
        usleep(200000);
        pthread_mutex_lock(&mu);
        mca_update(dev_now());
        pthread_mutex_unlock(&mu);
    }
    return NULL;
}

static void mca_clear_locked(void) {
    memset(hist, 0, sizeof hist);
    mca_total = 0; mca_elapsed_ps = 0; mca_start_unix = mca_end_field = 0; mca_end_dev = -1;
    mca_state = MCA_ERASED;
}

void csz_mca_start(uint32_t goaltime, csz_bool elapsed_mode, csz_bool use_upp) {
    struct timespec rt;
    pthread_mutex_lock(&mu);
    int64_t now = dev_now();
    clock_gettime(CLOCK_REALTIME, &rt);
    mca_update(now);
    if (mca_state == MCA_RUNNING) { pthread_mutex_unlock(&mu); return; }
    if (mca_state == MCA_COMPLETED) mca_clear_locked();     /* a new measurement */
    if (mca_state == MCA_ERASED) mca_start_unix = (uint32_t)rt.tv_sec;
    mca_mode = elapsed_mode != 0;
    mca_upp = use_upp != 0;
    mca_run_start = mca_acc_until = now;
    if (goaltime == 0) {
        mca_end_dev = -1;
        mca_end_field = mca_mode ? 0 : mca_start_unix;
    } else if (mca_mode) {                      /* goal = live seconds */
        mca_end_field = goaltime;
        mca_end_dev = now + (int64_t)goaltime * PS_PER_S - mca_elapsed_ps;
    } else {                                    /* goal = unix end time */
        mca_end_field = mca_start_unix + goaltime;
        mca_end_dev = now + ((int64_t)mca_end_field - rt.tv_sec) * PS_PER_S - (int64_t)rt.tv_nsec * PS_PER_NS;
    }
    mca_state = MCA_RUNNING;
    if (!mca_thread_on) { mca_thread_on = 1; start_detached(mca_thread, NULL); }
    pthread_mutex_unlock(&mu);
}

void csz_mca_stop(void) {
    pthread_mutex_lock(&mu);
    int64_t now = dev_now();
    mca_update(now);
    if (mca_state == MCA_RUNNING) { mca_elapsed_ps += now - mca_run_start; mca_run_start = now; mca_state = MCA_STOPPED; }
    pthread_mutex_unlock(&mu);
}

void csz_mca_clear(void) { pthread_mutex_lock(&mu); mca_clear_locked(); pthread_mutex_unlock(&mu); }

static csz_status2_t status_locked(void) {
    csz_status2_t s = { REMOTE_VERSION, g_connected, csz_capture_status(), mca_state, g_freq, MAXCH };
    return s;
}
csz_status2_t remote_get_status(void) {
    pthread_mutex_lock(&mu);
    csz_status2_t s = status_locked();
    pthread_mutex_unlock(&mu);
    return s;
}

void csz_get_mcaheader(csz_mcainfo_t *h) {
    if (!h) return;
    memset(h, 0, sizeof *h);                    /* Comment = NULL, data[0] = 0 */
    pthread_mutex_lock(&mu);
    int64_t now = dev_now();
    mca_update(now);
    int64_t el = mca_elapsed_ps + (mca_state == MCA_RUNNING ? now - mca_run_start : 0);
    h->maxch = MAXCH; h->resolution = MCA_BINS; h->length = MAXCH * MCA_BINS;
    h->StartTime = mca_start_unix; h->EndTime = mca_end_field; h->CurrentTime = (uint32_t)time(NULL);
    h->ElapsedTime = (uint32_t)(el / PS_PER_S);
    h->elapsed_mode = (uint32_t)mca_mode; h->upp_mode = (uint32_t)mca_upp;
    h->totalcount_l = (uint32_t)mca_total; h->totalcount_h = (uint32_t)(mca_total >> 32);
    h->mcaStatus = mca_state;
    h->stat = status_locked();
    pthread_mutex_unlock(&mu);
}

void csz_get_mcadata(uint32_t *buf, int32_t len_bytes) {
    if (!buf || len_bytes <= 0) return;
    size_t n = (size_t)len_bytes / 4;
    if (n > (size_t)MAXCH * MCA_BINS) n = (size_t)MAXCH * MCA_BINS;
    pthread_mutex_lock(&mu);
    memcpy(buf, hist, n * 4);                   /* channel-major: buf[ch*2048 + bin] */
    pthread_mutex_unlock(&mu);
}

/* ---------------------------------------------------------------- UPP parameter block */
csz_upp_status_t csz_get_upp_status(void) {
    csz_upp_status_t u;
    memset(&u, 0, sizeof u);
    pthread_mutex_lock(&mu);
    u.length = g_regs[21] ? (int32_t)g_regs[21] : g_last_length;
    u.maxch = MAXCH; u.freq = g_freq;
    uint32_t enabled = 0;
    for (int c = 0; c < MAXCH; c++)
        if (is_edge(g_trig_type[c]) || is_low(g_trig_type[c])) enabled |= 1u << c;
    for (int c = 0; c < MAXCH; c++) {
        int ty = g_trig_type[c];
        u.ctrl[c] = (uint32_t)ty | ((enabled >> c & 1u) << 4) | ((uint32_t)g_or << 5);
        u.tfa_tau[c] = u.tfa_pz[c] = (uint32_t)(tau[c] / PS_PER_NS);   /* decay time, ns */
        u.tfa_a[c] = 16; u.tfa_b[c] = 4; u.cfd_ratio[c] = 50; u.cfd_tau[c] = 20;   /* stored defaults */
        u.trapezoid_m1[c] = u.trapezoid_m2[c] = 100; u.trapezoid_l[c] = 200; u.trapezoid_k[c] = 50;
        u.trapezoid_ctrl[c] = 1; u.trig_width[c] = 10;
        u.trig_delay[c] = (uint32_t)g_pretrig;
        u.upper_discri[c] = is_low(ty) ? 0 : (uint32_t)g_trig_level[c];
        u.lower_discri[c] = is_low(ty) ? (uint32_t)g_trig_level[c] : 0;
        u.coinc_matrix[c] = g_or ? (enabled >> c & 1u) << c : enabled;   /* veto_matrix stays 0 */
    }
    pthread_mutex_unlock(&mu);
    return u;
}
