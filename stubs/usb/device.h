/*
 * Stand-in for the USB devices behind Windows' HID API (see win32.c): the interface between
 * the Win32 API layer (win32.c) and the device models it can present, the PS21 amplifier
 * (amp.c) and its bootloader (bootloader.c). Not part of the program.
 */
#ifndef PS21_STUB_DEVICE_H
#define PS21_STUB_DEVICE_H

#include <stddef.h>

typedef struct device_model
{
    const char *name;               /* the word that selects it: "amp" or "bootloader" */
    unsigned short vendor_id;       /* filled by win32.c from PS21_Parameters.xml (or defaults) */
    unsigned short product_id;
    unsigned short input_report_length;   /* HIDP_CAPS byte lengths, report id included */
    unsigned short output_report_length;
    unsigned short feature_report_length;
    /* called each time the device arrives (plugged in, or after a reboot) */
    void (*arrive)(void);
    /* Buffer[0] holds the report id; fill Buffer[1..Length-1]; return 1, or 0 to fail the call */
    int (*get_feature)(unsigned char *Buffer, size_t Length);
    /* Buffer[0] holds the report id, Buffer[1..Length-1] the payload; return 1, or 0 to fail */
    int (*set_feature)(const unsigned char *Buffer, size_t Length);
    /* wait at most TimeoutMs for an input report; write it (report id first) to Buffer and
       return its length, or return 0 when none came in time */
    size_t (*read_input)(unsigned char *Buffer, size_t Length, int TimeoutMs);
} device_model;

extern device_model amp_device;         /* amp.c */
extern device_model bootloader_device;  /* bootloader.c */

/* win32.c: make the present device leave and the named one ("none", "amp", "bootloader")
   arrive, broadcasting WM_DEVICECHANGE as a real plug would; callable from a device model
   (for instance EFWU on the amplifier, BOOT on the bootloader) */
void usb_switch_device(const char *Name);

/* win32.c: 1 when the word Option follows the device word in the plug file
   (for instance "bootloader corrupt"), else 0 */
int usb_option(const char *Option);

/* win32.c: print one line to the stand-in's log (stderr), printf style */
void usb_log(const char *Format, ...);

#endif
