/*
 * Stand-in for the parts of Windows that the program's USB code calls: setupapi.dll
 * (device enumeration), hid.dll (HID attributes, capabilities, feature reports), kernel32.dll
 * (CreateFile, overlapped ReadFile, events, GetLastError) and user32.dll
 * (RegisterDeviceNotification, WM_DEVICECHANGE). Not part of the program.
 *
 * The device present ("none", "amp" or "bootloader", see device.h) is named by the first word
 * of the plug file (env PS21_USB_PLUG_FILE, default "usb-device"; missing = none); the words
 * after it are options (usb_option). A thread watches the file; when the device word changes,
 * the present device leaves and the named one arrives, and the window registered with
 * RegisterDeviceNotification gets WM_DEVICECHANGE through Mono's X11 driver (a ClientMessage
 * of type _SWF_PostMessageAtom carrying {hwnd, msg, wParam, lParam}).
 * Strings are the ANSI (UTF-8) forms, as Mono passes CharSet.Auto strings on Linux.
 */
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/mman.h>
#include <time.h>
#include <unistd.h>

#include "device.h"

typedef int BOOL;
typedef unsigned int DWORD;
typedef void *HANDLE;

#define TRUE 1
#define FALSE 0
#define INVALID_HANDLE_VALUE ((HANDLE)(intptr_t)-1)
#define INFINITE 0xFFFFFFFFu

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_GEN_FAILURE 31
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_OPERATION_ABORTED 995
#define ERROR_IO_PENDING 997
#define ERROR_DEVICE_NOT_CONNECTED 1167

#define STATUS_SUCCESS 0x00000000u
#define STATUS_PENDING 0x00000103u
#define STATUS_DEVICE_NOT_CONNECTED 0xC000009Du
#define STATUS_CANCELLED 0xC0000120u

#define WAIT_OBJECT_0 0x00000000u
#define WAIT_TIMEOUT 0x00000102u
#define WAIT_FAILED 0xFFFFFFFFu

#define DIGCF_DEVICEINTERFACE 0x00000010u
#define SPINT_ACTIVE 0x00000001u
#define HIDP_STATUS_SUCCESS 0x00110000
#define HIDP_STATUS_INVALID_PREPARSED_DATA ((int)0xC0110001u)

#define WM_DEVICECHANGE 0x0219
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004
#define DBT_DEVTYP_DEVICEINTERFACE 5

typedef struct
{
    uint32_t Data1;
    uint16_t Data2;
    uint16_t Data3;
    uint8_t Data4[8];
} GUID;

typedef struct
{
    DWORD cbSize;
    GUID InterfaceClassGuid;
    DWORD Flags;
    uintptr_t Reserved;
} SP_DEVICE_INTERFACE_DATA;

typedef struct
{
    DWORD cbSize;
    char DevicePath[1];
} SP_DEVICE_INTERFACE_DETAIL_DATA_A;

typedef struct
{
    uint32_t Size;
    uint16_t VendorID;
    uint16_t ProductID;
    uint16_t VersionNumber;
} HIDD_ATTRIBUTES;

typedef struct
{
    uint16_t Usage;
    uint16_t UsagePage;
    uint16_t InputReportByteLength;
    uint16_t OutputReportByteLength;
    uint16_t FeatureReportByteLength;
    uint16_t Reserved[17];
    uint16_t NumberLinkCollectionNodes;
    uint16_t NumberInputButtonCaps;
    uint16_t NumberInputValueCaps;
    uint16_t NumberInputDataIndices;
    uint16_t NumberOutputButtonCaps;
    uint16_t NumberOutputValueCaps;
    uint16_t NumberOutputDataIndices;
    uint16_t NumberFeatureButtonCaps;
    uint16_t NumberFeatureValueCaps;
    uint16_t NumberFeatureDataIndices;
} HIDP_CAPS;

typedef struct
{
    uintptr_t Internal;
    uintptr_t InternalHigh;
    DWORD Offset;
    DWORD OffsetHigh;
    HANDLE hEvent;
} OVERLAPPED;

typedef struct
{
    DWORD dbcc_size;
    DWORD dbcc_devicetype;
    DWORD dbcc_reserved;
    GUID dbcc_classguid;
    char dbcc_name[1];
} DEV_BROADCAST_DEVICEINTERFACE_A;

/* X11 client message, laid out as in Xlib.h (libX11 is loaded with dlopen) */
typedef struct
{
    int type;
    unsigned long serial;
    int send_event;
    void *display;
    unsigned long window;
    unsigned long message_type;
    int format;
    union
    {
        char b[20];
        short s[10];
        long l[5];
    } data;
} x_client_message;

typedef union
{
    int type;
    x_client_message xclient;
    long pad[24];
} x_event;

#define X_CLIENT_MESSAGE 33

static const GUID c_HidGuid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };

/* kernel objects behind the handles: device information sets, opened devices, events,
   notification registrations; a handle is (index + 1) * 4 */
enum { OBJ_FREE, OBJ_INFOSET, OBJ_DEVICE, OBJ_EVENT, OBJ_NOTIFY };

typedef struct
{
    int kind;
    unsigned serial;            /* tells a reused slot from the object it held before */
    /* OBJ_INFOSET: snapshot of the interfaces present */
    int count;
    char path[128];
    /* OBJ_DEVICE */
    device_model *model;
    unsigned generation;        /* plug generation it was opened in; dead when it changed */
    int reading;                /* an overlapped read is pending */
    unsigned char *read_buffer;
    DWORD read_length;
    OVERLAPPED *read_overlapped;
    /* OBJ_EVENT */
    int signaled;
    int manual_reset;
} object;

#define c_nObjects 4096          /* the program never closes its read events: room for a long session */

/* preparsed data given by HidD_GetPreparsedData */
typedef struct preparsed
{
    HIDP_CAPS caps;
    struct preparsed *next;
} preparsed;

static pthread_mutex_t g_Lock;
static object g_Objects[c_nObjects];
static unsigned g_nSerial;
static preparsed *g_Preparsed;

static device_model *g_Present;         /* the device plugged in, or NULL */
static unsigned g_nGeneration;          /* counts arrivals and removals */
static char g_sPlugWord[32];            /* device word last read from the plug file */
static char g_sOptions[256];            /* the words after it, each followed by a space */

static unsigned long g_nWindow;         /* window registered for WM_DEVICECHANGE, or 0 */
static char *g_Broadcasts;              /* ring of broadcasts, mapped below 2 GB */
static unsigned g_nBroadcast;           /* next slot of the ring */
static void *g_Display;
static unsigned long g_nPostAtom;
static void *(*g_XOpenDisplay)(const char *);
static unsigned long (*g_XInternAtom)(void *, const char *, int);
static int (*g_XSendEvent)(void *, unsigned long, int, long, x_event *);
static int (*g_XFlush)(void *);

static __thread DWORD t_nLastError;

static void SetLastError(DWORD Error)
{
    t_nLastError = Error;
}

DWORD GetLastError(void)
{
    return t_nLastError;
}

void usb_log(const char *Format, ...)
{
    va_list Args;
    va_start(Args, Format);
    fprintf(stderr, "usb: ");
    vfprintf(stderr, Format, Args);
    fprintf(stderr, "\n");
    va_end(Args);
}

int usb_option(const char *Option)
{
    char sWord[64];
    int bFound;
    snprintf(sWord, sizeof sWord, " %s ", Option);
    pthread_mutex_lock(&g_Lock);
    bFound = strstr(g_sOptions, sWord) != NULL;
    pthread_mutex_unlock(&g_Lock);
    return bFound;
}

static HANDLE ToHandle(int Index)
{
    return (HANDLE)(uintptr_t)((Index + 1) * 4);
}

/* the object behind a handle if it is of the kind, else NULL; called with g_Lock held */
static object *FromHandle(HANDLE Handle, int Kind)
{
    uintptr_t nValue = (uintptr_t)Handle;
    if (nValue == 0 || nValue % 4 != 0 || nValue / 4 > c_nObjects)
    {
        return NULL;
    }
    object *Object = &g_Objects[nValue / 4 - 1];
    return Object->kind == Kind ? Object : NULL;
}

/* a free object of the kind, or NULL; called with g_Lock held */
static object *NewObject(int Kind, HANDLE *Handle)
{
    for (int i = 0; i < c_nObjects; i++)
    {
        if (g_Objects[i].kind == OBJ_FREE)
        {
            memset(&g_Objects[i], 0, sizeof g_Objects[i]);
            g_Objects[i].kind = Kind;
            g_Objects[i].serial = ++g_nSerial;
            *Handle = ToHandle(i);
            return &g_Objects[i];
        }
    }
    return NULL;
}

static void DevicePath(const device_model *Model, char *Path, size_t Size)
{
    snprintf(Path, Size, "\\\\?\\hid#vid_%04x&pid_%04x#ps21#{4d1e55b2-f16f-11cf-88cb-001111000030}",
             Model->vendor_id, Model->product_id);
}

static int DeviceAlive(const object *Device)
{
    return Device->generation == g_nGeneration && Device->model == g_Present;
}

static device_model *FindModel(const char *Name)
{
    if (strcmp(Name, amp_device.name) == 0)
    {
        return &amp_device;
    }
    if (strcmp(Name, bootloader_device.name) == 0)
    {
        return &bootloader_device;
    }
    if (strcmp(Name, "none") != 0)
    {
        usb_log("no device \"%s\": none present", Name);
    }
    return NULL;
}

/* ends the pending read of Device with an NTSTATUS and signals its event; g_Lock held */
static void CompleteRead(object *Device, DWORD Status, DWORD Bytes)
{
    object *Event = FromHandle(Device->read_overlapped->hEvent, OBJ_EVENT);
    Device->read_overlapped->InternalHigh = Bytes;
    Device->read_overlapped->Internal = Status;
    Device->reading = 0;
    if (Event != NULL)
    {
        Event->signaled = 1;
    }
}

/* waits at most TimeoutMs for an input report for the pending read of Device; g_Lock held
   (released while the model waits) */
static void ProgressRead(object *Device, DWORD TimeoutMs)
{
    unsigned char Report[256];
    unsigned nSerial = Device->serial;
    device_model *Model = Device->model;
    size_t nLength = Device->read_length < sizeof Report ? Device->read_length : sizeof Report;
    size_t nRead;

    if (!DeviceAlive(Device))
    {
        CompleteRead(Device, STATUS_DEVICE_NOT_CONNECTED, 0);
        return;
    }
    pthread_mutex_unlock(&g_Lock);
    nRead = Model->read_input(Report, nLength, (int)TimeoutMs);
    pthread_mutex_lock(&g_Lock);
    if (Device->kind != OBJ_DEVICE || Device->serial != nSerial || !Device->reading)
    {
        return;     /* closed meanwhile: CloseHandle cancelled the read */
    }
    if (!DeviceAlive(Device))
    {
        CompleteRead(Device, STATUS_DEVICE_NOT_CONNECTED, 0);
    }
    else if (nRead > 0)
    {
        memcpy(Device->read_buffer, Report, nRead);
        CompleteRead(Device, STATUS_SUCCESS, (DWORD)nRead);
    }
}

static int LoadX11(void)
{
    void *Library;
    if (g_Display != NULL)
    {
        return 1;
    }
    Library = dlopen("libX11.so.6", RTLD_NOW);
    if (Library == NULL)
    {
        usb_log("cannot load libX11.so.6: no WM_DEVICECHANGE");
        return 0;
    }
    g_XOpenDisplay = (void *(*)(const char *))dlsym(Library, "XOpenDisplay");
    g_XInternAtom = (unsigned long (*)(void *, const char *, int))dlsym(Library, "XInternAtom");
    g_XSendEvent = (int (*)(void *, unsigned long, int, long, x_event *))dlsym(Library, "XSendEvent");
    g_XFlush = (int (*)(void *))dlsym(Library, "XFlush");
    g_Display = g_XOpenDisplay(NULL);
    if (g_Display == NULL)
    {
        usb_log("cannot open the X display: no WM_DEVICECHANGE");
        return 0;
    }
    g_nPostAtom = g_XInternAtom(g_Display, "_SWF_PostMessageAtom", 0);
    return 1;
}

#define c_nBroadcastSlot 256
#define c_nBroadcastArea (64 * 1024)

/* maps the ring of broadcasts below 2 GB: an X ClientMessage (format 32) carries 32 bits per
   item, signed, so lParam must be a pointer that fits in 31 bits */
static int MapBroadcasts(void)
{
    for (uintptr_t nAddress = 0x10000000; g_Broadcasts == NULL && nAddress < 0x80000000; nAddress += 0x01000000)
    {
        void *Area = mmap((void *)nAddress, c_nBroadcastArea, PROT_READ | PROT_WRITE,
                          MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE, -1, 0);
        if (Area == (void *)nAddress)
        {
            g_Broadcasts = Area;
        }
        else if (Area != MAP_FAILED)
        {
            munmap(Area, c_nBroadcastArea);
        }
    }
    if (g_Broadcasts == NULL)
    {
        usb_log("cannot map memory below 2 GB: no WM_DEVICECHANGE");
    }
    return g_Broadcasts != NULL;
}

/* posts WM_DEVICECHANGE (Event) about the device at Path to the registered window; g_Lock
   held. The window reads the broadcast later; its slot is reused only after the ring's other
   slots. */
static void Broadcast(int Event, const char *Path)
{
    DEV_BROADCAST_DEVICEINTERFACE_A *Notice;
    x_event Message;
    size_t nSize = offsetof(DEV_BROADCAST_DEVICEINTERFACE_A, dbcc_name) + strlen(Path) + 1;

    if (g_nWindow == 0 || nSize > c_nBroadcastSlot || !LoadX11() || (g_Broadcasts == NULL && !MapBroadcasts()))
    {
        return;
    }
    Notice = (DEV_BROADCAST_DEVICEINTERFACE_A *)(g_Broadcasts + g_nBroadcast * c_nBroadcastSlot);
    g_nBroadcast = (g_nBroadcast + 1) % (c_nBroadcastArea / c_nBroadcastSlot);
    memset(Notice, 0, c_nBroadcastSlot);
    Notice->dbcc_size = (DWORD)nSize;
    Notice->dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
    Notice->dbcc_classguid = c_HidGuid;
    strcpy(Notice->dbcc_name, Path);

    memset(&Message, 0, sizeof Message);
    Message.xclient.type = X_CLIENT_MESSAGE;
    Message.xclient.window = g_nWindow;
    Message.xclient.message_type = g_nPostAtom;
    Message.xclient.format = 32;
    Message.xclient.data.l[0] = (long)g_nWindow;
    Message.xclient.data.l[1] = WM_DEVICECHANGE;
    Message.xclient.data.l[2] = Event;
    Message.xclient.data.l[3] = (long)(intptr_t)Notice;
    g_XSendEvent(g_Display, g_nWindow, 0, 0, &Message);
    g_XFlush(g_Display);
}

void usb_switch_device(const char *Name)
{
    char sPath[128];
    device_model *Next;

    pthread_mutex_lock(&g_Lock);
    Next = FindModel(Name);
    if (g_Present != NULL)
    {
        DevicePath(g_Present, sPath, sizeof sPath);
        usb_log("%s removed", g_Present->name);
        g_Present = NULL;
        g_nGeneration++;
        Broadcast(DBT_DEVICEREMOVECOMPLETE, sPath);
    }
    if (Next != NULL)
    {
        g_Present = Next;
        g_nGeneration++;
        Next->arrive();
        DevicePath(Next, sPath, sizeof sPath);
        usb_log("%s arrived: %s", Next->name, sPath);
        Broadcast(DBT_DEVICEARRIVAL, sPath);
    }
    pthread_mutex_unlock(&g_Lock);
}

/* reads the plug file: device word into Word ("none" when missing), options into Options */
static void ReadPlugFile(char *Word, size_t WordSize, char *Options, size_t OptionsSize)
{
    const char *sFile = getenv("PS21_USB_PLUG_FILE");
    char sText[256];
    char *sToken;
    char *sSave;
    size_t nRead = 0;
    FILE *File = fopen(sFile != NULL && *sFile != '\0' ? sFile : "usb-device", "r");

    if (File != NULL)
    {
        nRead = fread(sText, 1, sizeof sText - 1, File);
        fclose(File);
    }
    sText[nRead] = '\0';
    snprintf(Word, WordSize, "none");
    snprintf(Options, OptionsSize, " ");
    sToken = strtok_r(sText, " \t\r\n", &sSave);
    if (sToken != NULL)
    {
        snprintf(Word, WordSize, "%s", sToken);
        while ((sToken = strtok_r(NULL, " \t\r\n", &sSave)) != NULL)
        {
            strncat(Options, sToken, OptionsSize - strlen(Options) - 2);
            strcat(Options, " ");
        }
    }
}

static void *WatchPlugFile(void *Unused)
{
    char sWord[32];
    char sOptions[256];
    struct timespec Delay = { 0, 200 * 1000 * 1000 };

    (void)Unused;
    for (;;)
    {
        nanosleep(&Delay, NULL);
        ReadPlugFile(sWord, sizeof sWord, sOptions, sizeof sOptions);
        pthread_mutex_lock(&g_Lock);
        strcpy(g_sOptions, sOptions);
        if (strcmp(sWord, g_sPlugWord) != 0)
        {
            strcpy(g_sPlugWord, sWord);
            usb_switch_device(sWord);
        }
        pthread_mutex_unlock(&g_Lock);
    }
    return NULL;
}

/* the number in <Element> inside <Section> of the XML text, or Default */
static unsigned short XmlNumber(const char *Text, const char *Section, const char *Element, unsigned short Default)
{
    char sTag[64];
    const char *sAt;
    const char *sEnd;

    snprintf(sTag, sizeof sTag, "<%s>", Section);
    sAt = Text != NULL ? strstr(Text, sTag) : NULL;
    if (sAt == NULL)
    {
        return Default;
    }
    snprintf(sTag, sizeof sTag, "</%s>", Section);
    sEnd = strstr(sAt, sTag);
    snprintf(sTag, sizeof sTag, "<%s>", Element);
    sAt = strstr(sAt, sTag);
    if (sAt == NULL || (sEnd != NULL && sAt > sEnd))
    {
        return Default;
    }
    return (unsigned short)strtoul(sAt + strlen(sTag), NULL, 10);
}

__attribute__((constructor)) static void Load(void)
{
    pthread_mutexattr_t Attributes;
    pthread_t Thread;
    char *sXml = NULL;
    size_t nSize = 0;
    FILE *File;

    pthread_mutexattr_init(&Attributes);
    pthread_mutexattr_settype(&Attributes, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&g_Lock, &Attributes);

    File = fopen("PS21_Parameters.xml", "r");
    if (File != NULL)
    {
        sXml = calloc(1, 65536);
        nSize = fread(sXml, 1, 65535, File);
        sXml[nSize] = '\0';
        fclose(File);
    }
    amp_device.vendor_id = XmlNumber(sXml, "PowerShape21UsbParams", "VendorId", 3240);
    amp_device.product_id = XmlNumber(sXml, "PowerShape21UsbParams", "ProductId", 4224);
    bootloader_device.vendor_id = XmlNumber(sXml, "DeviceBootloaderUsbParams", "VendorId", 3240);
    bootloader_device.product_id = XmlNumber(sXml, "DeviceBootloaderUsbParams", "ProductId", 4225);
    free(sXml);

    ReadPlugFile(g_sPlugWord, sizeof g_sPlugWord, g_sOptions, sizeof g_sOptions);
    usb_switch_device(g_sPlugWord);
    pthread_create(&Thread, NULL, WatchPlugFile, NULL);
    pthread_detach(Thread);
}

/* ---- setupapi.dll ---- */

HANDLE SetupDiGetClassDevs(const GUID *ClassGuid, const char *Enumerator, HANDLE Parent, DWORD Flags)
{
    HANDLE Handle = INVALID_HANDLE_VALUE;
    object *Set;

    (void)Enumerator;
    (void)Parent;
    pthread_mutex_lock(&g_Lock);
    Set = NewObject(OBJ_INFOSET, &Handle);
    if (Set == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
        Handle = INVALID_HANDLE_VALUE;
    }
    else if (g_Present != NULL && (Flags & DIGCF_DEVICEINTERFACE) && ClassGuid != NULL
             && memcmp(ClassGuid, &c_HidGuid, sizeof c_HidGuid) == 0)
    {
        Set->count = 1;
        DevicePath(g_Present, Set->path, sizeof Set->path);
    }
    pthread_mutex_unlock(&g_Lock);
    return Handle;
}

BOOL SetupDiEnumDeviceInterfaces(HANDLE DeviceInfoSet, void *DeviceInfoData, const GUID *InterfaceClassGuid,
                                 DWORD MemberIndex, SP_DEVICE_INTERFACE_DATA *DeviceInterfaceData)
{
    BOOL bResult = FALSE;
    object *Set;

    (void)DeviceInfoData;
    pthread_mutex_lock(&g_Lock);
    Set = FromHandle(DeviceInfoSet, OBJ_INFOSET);
    if (Set == NULL)
    {
        SetLastError(ERROR_INVALID_HANDLE);
    }
    else if (MemberIndex >= (DWORD)Set->count || memcmp(InterfaceClassGuid, &c_HidGuid, sizeof c_HidGuid) != 0)
    {
        SetLastError(ERROR_NO_MORE_ITEMS);
    }
    else
    {
        DeviceInterfaceData->InterfaceClassGuid = c_HidGuid;
        DeviceInterfaceData->Flags = SPINT_ACTIVE;
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

BOOL SetupDiGetDeviceInterfaceDetail(HANDLE DeviceInfoSet, SP_DEVICE_INTERFACE_DATA *DeviceInterfaceData,
                                     SP_DEVICE_INTERFACE_DETAIL_DATA_A *DeviceInterfaceDetailData,
                                     DWORD DeviceInterfaceDetailDataSize, DWORD *RequiredSize, void *DeviceInfoData)
{
    BOOL bResult = FALSE;
    object *Set;

    (void)DeviceInterfaceData;
    (void)DeviceInterfaceDetailDataSize;
    (void)DeviceInfoData;
    pthread_mutex_lock(&g_Lock);
    Set = FromHandle(DeviceInfoSet, OBJ_INFOSET);
    if (Set == NULL)
    {
        SetLastError(ERROR_INVALID_HANDLE);
    }
    else
    {
        *RequiredSize = (DWORD)(offsetof(SP_DEVICE_INTERFACE_DETAIL_DATA_A, DevicePath) + strlen(Set->path) + 1);
        if (DeviceInterfaceDetailData == NULL)
        {
            SetLastError(ERROR_INSUFFICIENT_BUFFER);
        }
        else
        {
            strcpy(DeviceInterfaceDetailData->DevicePath, Set->path);
            bResult = TRUE;
        }
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

BOOL SetupDiDestroyDeviceInfoList(HANDLE DeviceInfoSet)
{
    BOOL bResult = FALSE;
    object *Set;

    pthread_mutex_lock(&g_Lock);
    Set = FromHandle(DeviceInfoSet, OBJ_INFOSET);
    if (Set == NULL)
    {
        SetLastError(ERROR_INVALID_HANDLE);
    }
    else
    {
        Set->kind = OBJ_FREE;
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

/* ---- hid.dll ---- */

void HidD_GetHidGuid(GUID *HidGuid)
{
    *HidGuid = c_HidGuid;
}

/* the live opened device behind Handle, or NULL with the last error set; g_Lock held */
static object *LiveDevice(HANDLE Handle)
{
    object *Device = FromHandle(Handle, OBJ_DEVICE);
    if (Device == NULL)
    {
        SetLastError(ERROR_INVALID_HANDLE);
        return NULL;
    }
    if (!DeviceAlive(Device))
    {
        SetLastError(ERROR_DEVICE_NOT_CONNECTED);
        return NULL;
    }
    return Device;
}

int HidD_GetAttributes(HANDLE HidDeviceObject, HIDD_ATTRIBUTES *Attributes)
{
    int bResult = FALSE;
    object *Device;

    pthread_mutex_lock(&g_Lock);
    Device = LiveDevice(HidDeviceObject);
    if (Device != NULL)
    {
        Attributes->VendorID = Device->model->vendor_id;
        Attributes->ProductID = Device->model->product_id;
        Attributes->VersionNumber = 0x0100;
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

BOOL HidD_GetPreparsedData(HANDLE HidDeviceObject, preparsed **PreparsedData)
{
    BOOL bResult = FALSE;
    object *Device;
    preparsed *Data;

    pthread_mutex_lock(&g_Lock);
    Device = LiveDevice(HidDeviceObject);
    if (Device != NULL)
    {
        Data = calloc(1, sizeof *Data);
        Data->caps.Usage = 0x0001;
        Data->caps.UsagePage = 0xFF00;
        Data->caps.InputReportByteLength = Device->model->input_report_length;
        Data->caps.OutputReportByteLength = Device->model->output_report_length;
        Data->caps.FeatureReportByteLength = Device->model->feature_report_length;
        Data->caps.NumberLinkCollectionNodes = 1;
        Data->next = g_Preparsed;
        g_Preparsed = Data;
        *PreparsedData = Data;
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

/* the link to PreparsedData in the list of given preparsed data, or NULL; g_Lock held */
static preparsed **FindPreparsed(const void *PreparsedData)
{
    preparsed **Link = &g_Preparsed;
    while (*Link != NULL && *Link != PreparsedData)
    {
        Link = &(*Link)->next;
    }
    return *Link != NULL ? Link : NULL;
}

/* takes the preparsed data itself, as on Windows */
BOOL HidD_FreePreparsedData(void *PreparsedData)
{
    BOOL bResult = FALSE;
    preparsed **Link;
    preparsed *Data;

    pthread_mutex_lock(&g_Lock);
    Link = FindPreparsed(PreparsedData);
    if (Link == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
    }
    else
    {
        Data = *Link;
        *Link = Data->next;
        free(Data);
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

int HidP_GetCaps(void *PreparsedData, HIDP_CAPS *Capabilities)
{
    int nStatus = HIDP_STATUS_INVALID_PREPARSED_DATA;
    preparsed **Link;

    pthread_mutex_lock(&g_Lock);
    Link = FindPreparsed(PreparsedData);
    if (Link != NULL)
    {
        *Capabilities = (*Link)->caps;
        nStatus = HIDP_STATUS_SUCCESS;
    }
    pthread_mutex_unlock(&g_Lock);
    return nStatus;
}

BOOL HidD_GetFeature(HANDLE HidDeviceObject, unsigned char *ReportBuffer, DWORD ReportBufferLength)
{
    BOOL bResult = FALSE;
    object *Device;

    pthread_mutex_lock(&g_Lock);
    Device = LiveDevice(HidDeviceObject);
    if (Device != NULL)
    {
        if (ReportBufferLength < Device->model->feature_report_length)
        {
            SetLastError(ERROR_INVALID_PARAMETER);
        }
        else if (Device->model->get_feature(ReportBuffer, Device->model->feature_report_length))
        {
            bResult = TRUE;
        }
        else
        {
            SetLastError(ERROR_GEN_FAILURE);
        }
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

BOOL HidD_SetFeature(HANDLE HidDeviceObject, const unsigned char *ReportBuffer, DWORD ReportBufferLength)
{
    BOOL bResult = FALSE;
    object *Device;
    char sBytes[3 * 256 + 1] = "";

    pthread_mutex_lock(&g_Lock);
    Device = LiveDevice(HidDeviceObject);
    if (Device != NULL)
    {
        if (ReportBufferLength != Device->model->feature_report_length)     /* the whole report, as the HID class asks */
        {
            SetLastError(ERROR_INVALID_PARAMETER);
        }
        else
        {
            for (DWORD i = 1; i < ReportBufferLength; i++)
            {
                sprintf(sBytes + strlen(sBytes), " %02x", ReportBuffer[i]);
            }
            usb_log("%s <- feature report %u:%s", Device->model->name, ReportBuffer[0], sBytes);
            if (Device->model->set_feature(ReportBuffer, ReportBufferLength))
            {
                bResult = TRUE;
            }
            else
            {
                SetLastError(ERROR_GEN_FAILURE);
            }
        }
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

/* ---- kernel32.dll ---- */

HANDLE CreateFile(const char *FileName, DWORD DesiredAccess, DWORD ShareMode, void *SecurityAttributes,
                  DWORD CreationDisposition, DWORD FlagsAndAttributes, HANDLE TemplateFile)
{
    HANDLE Handle = INVALID_HANDLE_VALUE;
    char sPath[128];
    object *Device;

    (void)DesiredAccess;
    (void)ShareMode;
    (void)SecurityAttributes;
    (void)CreationDisposition;
    (void)FlagsAndAttributes;
    (void)TemplateFile;
    pthread_mutex_lock(&g_Lock);
    if (g_Present != NULL)
    {
        DevicePath(g_Present, sPath, sizeof sPath);
    }
    if (g_Present == NULL || FileName == NULL || strcasecmp(FileName, sPath) != 0)
    {
        SetLastError(ERROR_FILE_NOT_FOUND);
    }
    else if ((Device = NewObject(OBJ_DEVICE, &Handle)) == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
        Handle = INVALID_HANDLE_VALUE;
    }
    else
    {
        Device->model = g_Present;
        Device->generation = g_nGeneration;
    }
    pthread_mutex_unlock(&g_Lock);
    return Handle;
}

HANDLE CreateEvent(void *SecurityAttributes, BOOL ManualReset, BOOL InitialState, const char *Name)
{
    HANDLE Handle = NULL;
    object *Event;

    (void)SecurityAttributes;
    (void)Name;
    pthread_mutex_lock(&g_Lock);
    Event = NewObject(OBJ_EVENT, &Handle);
    if (Event == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
        Handle = NULL;
    }
    else
    {
        Event->manual_reset = ManualReset;
        Event->signaled = InitialState;
    }
    pthread_mutex_unlock(&g_Lock);
    return Handle;
}

BOOL CloseHandle(HANDLE Object)
{
    BOOL bResult = FALSE;
    object *Closed;

    pthread_mutex_lock(&g_Lock);
    Closed = FromHandle(Object, OBJ_DEVICE);
    if (Closed == NULL)
    {
        Closed = FromHandle(Object, OBJ_EVENT);
    }
    if (Closed == NULL)
    {
        SetLastError(ERROR_INVALID_HANDLE);
    }
    else
    {
        if (Closed->kind == OBJ_DEVICE && Closed->reading)
        {
            CompleteRead(Closed, STATUS_CANCELLED, 0);
        }
        Closed->kind = OBJ_FREE;
        bResult = TRUE;
    }
    pthread_mutex_unlock(&g_Lock);
    return bResult;
}

/* starts an overlapped read of one input report; it completes while the caller waits */
BOOL ReadFile(HANDLE File, void *Buffer, DWORD NumberOfBytesToRead, DWORD *NumberOfBytesRead, OVERLAPPED *Overlapped)
{
    object *Device;
    object *Event;

    pthread_mutex_lock(&g_Lock);
    Device = LiveDevice(File);
    if (Device != NULL)
    {
        if (Device->reading)
        {
            CompleteRead(Device, STATUS_CANCELLED, 0);
        }
        Device->reading = 1;
        Device->read_buffer = Buffer;
        Device->read_length = NumberOfBytesToRead;
        Device->read_overlapped = Overlapped;
        Overlapped->Internal = STATUS_PENDING;
        Overlapped->InternalHigh = 0;
        Event = FromHandle(Overlapped->hEvent, OBJ_EVENT);
        if (Event != NULL)
        {
            Event->signaled = 0;
        }
        if (NumberOfBytesRead != NULL)
        {
            *NumberOfBytesRead = 0;
        }
        SetLastError(ERROR_IO_PENDING);
    }
    pthread_mutex_unlock(&g_Lock);
    return FALSE;
}

DWORD WaitForSingleObject(HANDLE Handle, DWORD Milliseconds)
{
    DWORD nResult = WAIT_TIMEOUT;
    struct timespec Start;
    struct timespec Now;
    long nElapsed = 0;
    object *Event;
    object *Reader;

    clock_gettime(CLOCK_MONOTONIC, &Start);
    pthread_mutex_lock(&g_Lock);
    for (;;)
    {
        Event = FromHandle(Handle, OBJ_EVENT);
        if (Event == NULL)
        {
            SetLastError(ERROR_INVALID_HANDLE);
            nResult = WAIT_FAILED;
            break;
        }
        if (Event->signaled)
        {
            Event->signaled = Event->manual_reset;
            nResult = WAIT_OBJECT_0;
            break;
        }
        if (Milliseconds != INFINITE && nElapsed >= (long)Milliseconds)
        {
            break;
        }
        /* the read this event belongs to, if one is pending: let the device answer it */
        Reader = NULL;
        for (int i = 0; i < c_nObjects && Reader == NULL; i++)
        {
            if (g_Objects[i].kind == OBJ_DEVICE && g_Objects[i].reading && g_Objects[i].read_overlapped->hEvent == Handle)
            {
                Reader = &g_Objects[i];
            }
        }
        DWORD nSlice = Milliseconds == INFINITE ? 200 : (DWORD)((long)Milliseconds - nElapsed);
        if (Reader != NULL)
        {
            ProgressRead(Reader, nSlice);
        }
        else
        {
            struct timespec Delay = { 0, 10 * 1000 * 1000 };
            pthread_mutex_unlock(&g_Lock);
            nanosleep(&Delay, NULL);
            pthread_mutex_lock(&g_Lock);
        }
        clock_gettime(CLOCK_MONOTONIC, &Now);
        nElapsed = (Now.tv_sec - Start.tv_sec) * 1000 + (Now.tv_nsec - Start.tv_nsec) / 1000000;
    }
    pthread_mutex_unlock(&g_Lock);
    return nResult;
}

BOOL GetOverlappedResult(HANDLE File, OVERLAPPED *Overlapped, DWORD *NumberOfBytesTransferred, BOOL Wait)
{
    (void)File;
    (void)Wait;
    if (Overlapped->Internal == STATUS_PENDING && WaitForSingleObject(Overlapped->hEvent, INFINITE) != WAIT_OBJECT_0)
    {
        return FALSE;
    }
    *NumberOfBytesTransferred = (DWORD)Overlapped->InternalHigh;
    switch (Overlapped->Internal)
    {
        case STATUS_SUCCESS:
            return TRUE;
        case STATUS_CANCELLED:
            SetLastError(ERROR_OPERATION_ABORTED);
            return FALSE;
        default:
            SetLastError(ERROR_DEVICE_NOT_CONNECTED);
            return FALSE;
    }
}

/* ---- user32.dll ---- */

HANDLE RegisterDeviceNotification(HANDLE Recipient, const DEV_BROADCAST_DEVICEINTERFACE_A *NotificationFilter, DWORD Flags)
{
    HANDLE Handle = NULL;

    pthread_mutex_lock(&g_Lock);
    if (NotificationFilter == NULL || NotificationFilter->dbcc_devicetype != DBT_DEVTYP_DEVICEINTERFACE
        || Flags != 0 || Recipient == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
    }
    else if (NewObject(OBJ_NOTIFY, &Handle) == NULL)
    {
        SetLastError(ERROR_INVALID_PARAMETER);
        Handle = NULL;
    }
    else
    {
        g_nWindow = (unsigned long)(uintptr_t)Recipient;
    }
    pthread_mutex_unlock(&g_Lock);
    return Handle;
}
