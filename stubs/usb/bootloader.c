/*
 * Stand-in for the PS21 amplifier's bootloader (its firmware updater) on USB, which cannot be
 * had here: the HID device model that win32.c presents when the plug file says "bootloader"
 * (or after EFWU on the amp). It keeps a simulated application flash and runs the command /
 * status protocol of src/PS21_Configuration/PS21_FirmwareUpdate.cs: feature report 0xF0 takes
 * a 4-letter command and answers a big-endian status word (or the version VERS returns),
 * 0xF1 takes 60-byte blocks to write or to verify. Like a flash it stays busy a while after an
 * erase and after each block. With the option "corrupt" in the plug file
 * one byte goes wrong in flash at the end of the write pass, so that the verify fails.
 * Not part of the program.
 */
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include "device.h"

#define BLOCK 60
#define REPORT_LENGTH (1 + BLOCK)
#define FLASH_SIZE (256 * 1024)

/* status words */
#define READY 0
#define BUSY 1
#define PROGRAMMING_ERROR 2
#define COMPLETE 4
#define STATE_ERROR 257
#define NOT_ERASED_ERROR 258
#define VERIFY_ERROR 259

static const unsigned char boot_version[2] = { 1, 12 };   /* as report 4 of amp.c */

/* how long the flash is busy, in microseconds */
#define ERASE_US 300000
#define BLOCK_US 300

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static unsigned char flash[FLASH_SIZE];
static int started;
static int app_ok;              /* a complete, verified application is in flash */
static enum { IDLE, WRITING, VERIFYING } mode;
static size_t address;          /* next block of the write or verify pass */
static size_t written;          /* bytes the last write pass wrote */
static int mismatch;            /* the verify pass found a difference */
static int status, answer_ready;
static struct timespec busy_until;
static unsigned char answer[4]; /* what VERS returns */

static void start(void)
{
    size_t i;

    if (started)
        return;
    memset(flash, 0xFF, sizeof flash);
    for (i = 0; i < 16 * 1024; i++)     /* the application the amp left the factory with */
        flash[i] = (unsigned char)(i * 7 + 3);
    app_ok = 1;
    started = 1;
}

/* status gets answer Busy for Microseconds, then Final */
static void finish(long Microseconds, int Final)
{
    clock_gettime(CLOCK_MONOTONIC, &busy_until);
    busy_until.tv_nsec += Microseconds * 1000;
    busy_until.tv_sec += busy_until.tv_nsec / 1000000000L;
    busy_until.tv_nsec %= 1000000000L;
    status = Final;
    answer_ready = 0;
}

static int busy(void)
{
    struct timespec now;

    clock_gettime(CLOCK_MONOTONIC, &now);
    return now.tv_sec < busy_until.tv_sec || (now.tv_sec == busy_until.tv_sec && now.tv_nsec < busy_until.tv_nsec);
}

static void boot_arrive(void)
{
    pthread_mutex_lock(&lock);
    start();
    mode = IDLE;
    finish(0, READY);
    pthread_mutex_unlock(&lock);
    usb_log("bootloader: arrived, application %s", app_ok ? "present" : "absent");
}

static int boot_get_feature(unsigned char *Buffer, size_t Length)
{
    unsigned char data[4];
    int value;

    if (Buffer[0] != 0xF0)
    {
        usb_log("bootloader: get %u: no such feature report", Buffer[0]);
        return 0;
    }
    pthread_mutex_lock(&lock);
    start();
    if (answer_ready)
        memcpy(data, answer, 4);
    else
    {
        value = busy() ? BUSY : status;
        data[0] = (unsigned char)(value >> 24);
        data[1] = (unsigned char)(value >> 16);
        data[2] = (unsigned char)(value >> 8);
        data[3] = (unsigned char)value;
    }
    pthread_mutex_unlock(&lock);

    memset(Buffer + 1, 0, Length - 1);
    memcpy(Buffer + 1, data, Length - 1 < 4 ? Length - 1 : 4);
    return 1;
}

static void command(const char *Cmd, const char **SwitchTo)
{
    size_t i;

    if (!strcmp(Cmd, "ERFW"))
    {
        memset(flash, 0xFF, sizeof flash);
        app_ok = 0;
        mode = IDLE;
        finish(ERASE_US, COMPLETE);
    }
    else if (!strcmp(Cmd, "BLFW"))
    {
        for (i = 0; i < FLASH_SIZE && flash[i] == 0xFF; i++)
            ;
        finish(0, i == FLASH_SIZE ? COMPLETE : NOT_ERASED_ERROR);
    }
    else if (!strcmp(Cmd, "VERS"))
    {
        memset(answer, 0, 4);
        memcpy(answer, boot_version, 2);
        answer_ready = 1;
    }
    else if (!strcmp(Cmd, "WRFW"))
    {
        mode = WRITING;
        address = 0;
        finish(0, READY);
    }
    else if (!strcmp(Cmd, "WRFI") && mode == WRITING)
    {
        written = address;
        if (usb_option("corrupt") && written > 0)
        {
            flash[written / 2] ^= 0x01;
            usb_log("bootloader: corrupting flash byte 0x%05zx", written / 2);
        }
        mode = IDLE;
        finish(0, COMPLETE);
    }
    else if (!strcmp(Cmd, "VFFW"))
    {
        mode = VERIFYING;
        address = 0;
        mismatch = 0;
        finish(0, READY);
    }
    else if (!strcmp(Cmd, "VFFI") && mode == VERIFYING)
    {
        app_ok = !mismatch && address == written && written > 0;
        mode = IDLE;
        finish(0, app_ok ? COMPLETE : VERIFY_ERROR);
        usb_log("bootloader: verify %s", app_ok ? "passed" : "FAILED");
    }
    else if (!strcmp(Cmd, "BOOT"))
        *SwitchTo = app_ok ? "amp" : "bootloader";     /* no application: the bootloader again */
    else
        finish(0, STATE_ERROR);
}

static void block(const unsigned char *Data)
{
    size_t i;
    int same = 1;

    if (mode == IDLE || address + BLOCK > FLASH_SIZE)
    {
        finish(0, mode == IDLE ? STATE_ERROR : PROGRAMMING_ERROR);
        return;
    }
    for (i = 0; i < BLOCK; i++)
    {
        if (mode == WRITING)
            flash[address + i] &= Data[i];          /* programming only clears bits */
        else if (flash[address + i] != Data[i])
            same = 0;
    }
    if (!same)
    {
        mismatch = 1;
        usb_log("bootloader: verify mismatch in block at 0x%05zx", address);
    }
    address += BLOCK;
    finish(BLOCK_US, same ? COMPLETE : VERIFY_ERROR);
}

static int boot_set_feature(const unsigned char *Buffer, size_t Length)
{
    const char *switch_to = NULL;
    char cmd[5] = "";

    if (Buffer[0] == 0xF0 && Length >= 5)
    {
        memcpy(cmd, Buffer + 1, 4);
        cmd[4] = 0;
        usb_log("bootloader: command %s", cmd);
    }
    else if (Buffer[0] != 0xF1 || Length < 1 + BLOCK)
    {
        usb_log("bootloader: set %u (%zu bytes): not understood", Buffer[0], Length);
        return 0;
    }

    pthread_mutex_lock(&lock);
    start();
    if (cmd[0])
        command(cmd, &switch_to);
    else
        block(Buffer + 1);
    pthread_mutex_unlock(&lock);

    if (switch_to)
        usb_switch_device(switch_to);
    return 1;
}

/* the bootloader sends no input reports */
static size_t boot_read_input(unsigned char *Buffer, size_t Length, int TimeoutMs)
{
    struct timespec wait = { 0, 0 };

    (void)Buffer;
    (void)Length;
    if (TimeoutMs < 0 || TimeoutMs > 1000)
        TimeoutMs = 1000;
    wait.tv_sec = TimeoutMs / 1000;
    wait.tv_nsec = (TimeoutMs % 1000) * 1000000L;
    nanosleep(&wait, NULL);
    return 0;
}

device_model bootloader_device =
{
    "bootloader", 0, 0,
    0,                      /* input: none */
    0,                      /* output: none */
    REPORT_LENGTH,          /* feature */
    boot_arrive, boot_get_feature, boot_set_feature, boot_read_input
};
