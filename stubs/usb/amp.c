/*
 * Stand-in for the PS21 ("PowerShape 2.1") amplifier on USB, which cannot be had here: the HID
 * device model that win32.c presents when the plug file says "amp". It holds the amp's settings,
 * answers the feature reports of src/PS21_Configuration/PS21.cs from them, takes the
 * report 15 commands (presets, boot to the updater) and produces the
 * input reports (a change made by the amp itself, and the VU meters every 100 ms).
 * Not part of the program.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include "device.h"

#define REPORT_LENGTH 15        /* 1 + the longest payload (network configuration, 14) */

/* firmware versions [major, minor]: CPU, DSP1, DSP2, bootloader (the same in bootloader.c) */
static const unsigned char versions[4][2] = { {2, 3}, {1, 7}, {1, 4}, {1, 12} };

/* the settings, one field per feature report, in the report's own byte layout */
typedef struct config
{
    unsigned char in_vol[3];    /* 33: digital, analog, bluetooth; half dB */
    unsigned char out_vol[1];   /* 34: half dB */
    unsigned char comp[6];      /* 36: 0, threshold half dB, ratio*10, attack/2, release/10, make-up half dB */
    unsigned char stereo[1];    /* 39: -100..100 */
    unsigned char eq[5][4];     /* 43..47: level half dB, Q*10, frequency BE16 */
    unsigned char xo[2][4];     /* 49, 50: 0, type, frequency BE16 */
    unsigned char offsets[2];   /* 51: L/R, sub; half dB */
    unsigned char hpf[1];       /* 52: 40 Hz high-pass 1/0 */
    unsigned char serial[2];    /* 53: baud index, format index */
    unsigned char net[14];      /* 54: ip, mask, gateway, port BE16 */
    unsigned char psave[2];     /* 56: delay, threshold whole dB */
    unsigned char in_mute[3];   /* 58: digital, analog, 0 */
    unsigned char out_mute[1];  /* 59 */
} config;

/* feature report id, payload size, place in config, input report id telling of a change,
   1 when a preset carries it (the serial and network settings belong to the device) */
static const struct item { unsigned char id, size; size_t offset; unsigned char input, preset; } items[] =
{
    { 33, 3, offsetof(config, in_vol), 61, 1 },
    { 34, 1, offsetof(config, out_vol), 48, 1 },
    { 36, 6, offsetof(config, comp), 62, 1 },
    { 39, 1, offsetof(config, stereo), 65, 1 },
    { 43, 4, offsetof(config, eq[0]), 69, 1 },
    { 44, 4, offsetof(config, eq[1]), 70, 1 },
    { 45, 4, offsetof(config, eq[2]), 71, 1 },
    { 46, 4, offsetof(config, eq[3]), 72, 1 },
    { 47, 4, offsetof(config, eq[4]), 73, 1 },
    { 49, 4, offsetof(config, xo[0]), 74, 1 },
    { 50, 4, offsetof(config, xo[1]), 75, 1 },
    { 51, 2, offsetof(config, offsets), 76, 1 },
    { 52, 1, offsetof(config, hpf), 77, 1 },
    { 53, 2, offsetof(config, serial), 78, 0 },
    { 54, 14, offsetof(config, net), 79, 0 },
    { 56, 2, offsetof(config, psave), 80, 1 },
    { 58, 3, offsetof(config, in_mute), 81, 1 },
    { 59, 1, offsetof(config, out_mute), 82, 1 },
};
#define ITEMS (sizeof items / sizeof items[0])

#define H(dB) ((unsigned char)(signed char)((dB) * 2))     /* half-dB byte */
#define EQ(dB, Q, Hz) { H(dB), (unsigned char)((Q) * 10 + 0.5), (Hz) >> 8, (Hz) & 0xFF }
#define XO(Type, Hz) { 0, Type, (Hz) >> 8, (Hz) & 0xFF }

/* the configuration at first start and the three factory presets (LFP1..3); every field of a
   multi-field report differs between any two of them */
static const config defaults =
{
    { H(0), H(0), H(-64) }, { H(-6) }, { 0, H(-24), 20, 10 / 2, 250 / 10, H(0) }, { 0 },
    { EQ(0, 0.7, 100), EQ(0, 0.5, 400), EQ(0, 0.5, 1000), EQ(0, 0.5, 4000), EQ(0, 0.7, 10000) },
    { XO(2, 80), XO(2, 80) }, { H(0), H(0) }, { 1 }, { 7, 0 },
    { 192, 168, 1, 100, 255, 255, 255, 0, 192, 168, 1, 1, 10001 >> 8, 10001 & 0xFF },
    { 30, (unsigned char)-60 }, { 0, 0, 0 }, { 0 }
};
static const config factory[3] =
{
    {   /* 1: music */
        { H(-3), H(-6), H(-64) }, { H(-8) }, { 0, H(-20), 15, 20 / 2, 500 / 10, H(1) }, { 20 },
        { EQ(3, 0.8, 80), EQ(-1, 0.7, 315), EQ(1, 0.8, 1250), EQ(2, 0.9, 3150), EQ(3, 0.6, 12500) },
        { XO(1, 60), XO(1, 100) }, { H(-2), H(3) }, { 1 }, { 7, 0 },
        { 192, 168, 1, 100, 255, 255, 255, 0, 192, 168, 1, 1, 10001 >> 8, 10001 & 0xFF },
        { 20, (unsigned char)-65 }, { 0, 0, 0 }, { 0 }
    },
    {   /* 2: movie */
        { H(-6), H(-3), H(-64) }, { H(-12) }, { 0, H(-30), 40, 6 / 2, 200 / 10, H(3) }, { 60 },
        { EQ(6, 1.0, 63), EQ(2, 1.2, 250), EQ(-2, 0.6, 800), EQ(3, 0.7, 5000), EQ(4, 0.9, 8000) },
        { XO(0, 40), XO(3, 120) }, { H(-4), H(6) }, { 0 }, { 7, 0 },
        { 192, 168, 1, 100, 255, 255, 255, 0, 192, 168, 1, 1, 10001 >> 8, 10001 & 0xFF },
        { 60, (unsigned char)-70 }, { 0, 0, 0 }, { 0 }
    },
    {   /* 3: voice */
        { H(-10), H(-12), H(-64) }, { H(-10) }, { 0, H(-36), 60, 2 / 2, 100 / 10, H(6) }, { (unsigned char)-100 },
        { EQ(-6, 0.5, 160), EQ(-3, 1.0, 500), EQ(4, 1.5, 2000), EQ(2.5, 1.4, 2500), EQ(-3, 0.5, 6300) },
        { XO(3, 100), XO(0, 60) }, { H(-1), H(-6) }, { 1 }, { 7, 0 },
        { 192, 168, 1, 100, 255, 255, 255, 0, 192, 168, 1, 1, 10001 >> 8, 10001 & 0xFF },
        { 10, (unsigned char)-50 }, { 0, 0, 0 }, { 0 }
    },
};

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t queued = PTHREAD_COND_INITIALIZER;
static config state;            /* what the amp runs with */
static config user[4];          /* user presets 1..4 */
static int started;             /* state and user presets set up */

/* input reports waiting for the reader (report id first) */
#define QUEUE 32
static unsigned char queue[QUEUE][REPORT_LENGTH];
static int queue_head, queue_count;

static struct timespec next_vu; /* when the next VU report is due */
static unsigned int vu_tick, vu_random = 12345;

static void log_input(const unsigned char *Report, size_t Size)
{
    char text[3 * REPORT_LENGTH + 1] = "";
    size_t i;

    for (i = 0; i < Size; i++)
        sprintf(text + 3 * i, " %02x", Report[1 + i]);
    usb_log("amp: queued input report %u:%s", Report[0], text);
}

static const struct item *find(unsigned char Id)
{
    size_t i;

    for (i = 0; i < ITEMS; i++)
        if (items[i].id == Id)
            return &items[i];
    return NULL;
}

static void start(void)
{
    int i;

    if (started)
        return;
    state = defaults;
    for (i = 0; i < 4; i++)
        user[i] = defaults;
    started = 1;
}

/* take the preset settings of From, and queue an input report for each report whose value
   changed; called with the lock held */
static void load(const config *From)
{
    size_t i;

    for (i = 0; i < ITEMS; i++)
    {
        const struct item *it = &items[i];
        unsigned char *to = (unsigned char *)&state + it->offset;
        const unsigned char *from = (const unsigned char *)From + it->offset;

        if (!it->preset || memcmp(to, from, it->size) == 0)
            continue;
        memcpy(to, from, it->size);
        if (queue_count < QUEUE)
        {
            unsigned char *r = queue[(queue_head + queue_count++) % QUEUE];

            memset(r, 0, REPORT_LENGTH);
            r[0] = it->input;
            memcpy(r + 1, from, it->size);
            log_input(r, it->size);
        }
    }
    pthread_cond_broadcast(&queued);
}

static void amp_arrive(void)
{
    pthread_mutex_lock(&lock);
    start();
    queue_count = 0;
    clock_gettime(CLOCK_REALTIME, &next_vu);
    pthread_mutex_unlock(&lock);
}

static int amp_get_feature(unsigned char *Buffer, size_t Length)
{
    unsigned char id = Buffer[0];
    unsigned char data[REPORT_LENGTH] = { 0 };
    size_t size;
    const struct item *it;

    pthread_mutex_lock(&lock);
    start();
    it = find(id);
    if (it)
    {
        size = it->size;
        memcpy(data, (unsigned char *)&state + it->offset, size);
    }
    else if (id >= 1 && id <= 4)                /* versions */
    {
        size = 2;
        memcpy(data, versions[id - 1], 2);
    }
    else if (id == 55)                          /* assigned address: the configured one */
    {
        size = 12;
        memcpy(data, state.net, 12);
    }
    else
    {
        pthread_mutex_unlock(&lock);
        usb_log("amp: get %u: no such feature report", id);
        return 0;
    }
    pthread_mutex_unlock(&lock);

    memset(Buffer + 1, 0, Length - 1);
    memcpy(Buffer + 1, data, size < Length - 1 ? size : Length - 1);
    return 1;
}

static int amp_set_feature(const unsigned char *Buffer, size_t Length)
{
    unsigned char id = Buffer[0];
    const struct item *it;
    const char *switch_to = NULL;
    int ok = 1;

    pthread_mutex_lock(&lock);
    start();
    it = find(id);
    if (it)
    {
        size_t size = Length - 1 < it->size ? Length - 1 : it->size;

        memcpy((unsigned char *)&state + it->offset, Buffer + 1, size);     /* no echo */
    }
    else if (id == 15 && Length >= 5)
    {
        char cmd[5];
        int n;

        memcpy(cmd, Buffer + 1, 4);
        cmd[4] = 0;
        n = cmd[3] - '1';
        usb_log("amp: command %s", cmd);
        if (!strncmp(cmd, "LFP", 3) && n >= 0 && n < 3)
            load(&factory[n]);
        else if (!strncmp(cmd, "LUP", 3) && n >= 0 && n < 4)
            load(&user[n]);
        else if (!strncmp(cmd, "SUP", 3) && n >= 0 && n < 4)
            user[n] = state;
        else if (!strcmp(cmd, "EFWU"))
            switch_to = "bootloader";
        else
            ok = 0;
    }
    else
        ok = 0;
    pthread_mutex_unlock(&lock);

    if (!ok)
        usb_log("amp: set %u: not understood", id);
    if (switch_to)
        usb_switch_device(switch_to);
    return ok;
}

/* a VU report [post-EQ, gain reduction, post L, post R] in whole dB, from the settings and a
   programme level that wanders; called with the lock held */
#define SILENT (-200)

static signed char whole_dB(int Half, int Lowest)
{
    int dB = Half <= SILENT ? Lowest : (Half >= 0 ? Half / 2 : -((1 - Half) / 2));

    return (signed char)(dB > 0 ? 0 : dB < Lowest ? Lowest : dB);
}

static void make_vu(unsigned char *Report)
{
    int phase = vu_tick++ % 40;
    int jitter, spread, signal, dig, ana, level, eq = 0, gr = 0, lr, left, right, i;
    const unsigned char *c = state.comp;

    vu_random = vu_random * 1103515245 + 12345;
    jitter = (int)((vu_random >> 16) % 7) - 3;
    spread = (int)((vu_random >> 8) % 7) - 3;
    signal = -40 + (phase < 20 ? phase : 40 - phase) - 10 + jitter;     /* half dB, about -20 dB */

    dig = state.in_mute[0] ? SILENT : signal + (signed char)state.in_vol[0];
    ana = state.in_mute[1] ? SILENT : signal - 6 + (signed char)state.in_vol[1];
    level = dig > ana ? dig : ana;
    for (i = 0; i < 5; i++)
        eq += (signed char)state.eq[i][0];
    if (level > SILENT)
        level += eq / 5;
    if (level > SILENT && level > (signed char)c[1] && c[2] > 10)
        gr = (level - (signed char)c[1]) * (c[2] - 10) / c[2];
    lr = level <= SILENT ? SILENT : level - gr + (signed char)c[5]
         + (signed char)state.out_vol[0] + (signed char)state.offsets[0];
    spread = spread * (100 + (signed char)state.stereo[0]) / 100;
    left = lr <= SILENT || state.out_mute[0] ? SILENT : lr + spread;
    right = lr <= SILENT || state.out_mute[0] ? SILENT : lr - spread;

    memset(Report, 0, REPORT_LENGTH);
    Report[0] = 57;
    Report[1] = (unsigned char)whole_dB(level, -65);
    Report[2] = (unsigned char)(signed char)-(gr / 2 > 64 ? 64 : gr / 2);
    Report[3] = (unsigned char)whole_dB(left, -65);
    Report[4] = (unsigned char)whole_dB(right, -65);
}

static int before(const struct timespec *A, const struct timespec *B)
{
    return A->tv_sec < B->tv_sec || (A->tv_sec == B->tv_sec && A->tv_nsec < B->tv_nsec);
}

static void add_ms(struct timespec *T, long Ms)
{
    T->tv_sec += Ms / 1000;
    T->tv_nsec += (Ms % 1000) * 1000000L;
    if (T->tv_nsec >= 1000000000L)
    {
        T->tv_sec++;
        T->tv_nsec -= 1000000000L;
    }
}

static size_t amp_read_input(unsigned char *Buffer, size_t Length, int TimeoutMs)
{
    unsigned char report[REPORT_LENGTH];
    struct timespec now, deadline;
    int have = 0;

    clock_gettime(CLOCK_REALTIME, &deadline);
    add_ms(&deadline, TimeoutMs < 0 ? 1000 : TimeoutMs);
    pthread_mutex_lock(&lock);
    start();
    for (;;)
    {
        if (queue_count)
        {
            memcpy(report, queue[queue_head], REPORT_LENGTH);
            queue_head = (queue_head + 1) % QUEUE;
            queue_count--;
            have = 1;
            break;
        }
        clock_gettime(CLOCK_REALTIME, &now);
        if (!before(&now, &next_vu))
        {
            make_vu(report);
            next_vu = now;
            add_ms(&next_vu, 100);
            have = 1;
            break;
        }
        if (TimeoutMs >= 0 && !before(&now, &deadline))
            break;
        pthread_cond_timedwait(&queued, &lock,
                               TimeoutMs >= 0 && before(&deadline, &next_vu) ? &deadline : &next_vu);
    }
    pthread_mutex_unlock(&lock);

    if (!have)
        return 0;
    if (Length > REPORT_LENGTH)
        Length = REPORT_LENGTH;
    memcpy(Buffer, report, Length);
    return Length;
}

device_model amp_device =
{
    "amp", 0, 0,
    REPORT_LENGTH,          /* input */
    0,                      /* output: none */
    REPORT_LENGTH,          /* feature */
    amp_arrive, amp_get_feature, amp_set_feature, amp_read_input
};
