/*
 * RTKHIDLib.c - stands in for the vendor's native HID library and the devices
 * behind it, which are not available on this machine. It simulates:
 *  - the USB dongle (VID 0x0bda, PID 0x875b, address 00:E0:4C:11:22:33),
 *    answering lock-mode commands 0x20 detect, 0x21 lock/unlock, 0x22 lock
 *    record and 0x23 factory reset with one 64-byte input report each;
 *  - its linked headset (address 00:E0:4C:44:55:66), which can be locked;
 *  - for HID Talk, two HID devices whose output reports are echoed back as
 *    input reports from a listener thread and whose feature reports are kept,
 *    and a third device with no reports.
 * Environment ("set" = non-empty and not "0"):
 *  RTKHID_STUB_NO_HEADSET  no headset linked; read at every RTKHIDEnumDevice.
 *  RTKHID_STUB_LOCKED      dongle starts locked to its headset; read at the
 *                          first enumeration that finds the dongle only.
 *  RTKHID_STUB_EMPTY_DEVICE HID Talk also lists the device with no reports;
 *                          read at every RTKHIDTalkDetectDevices.
 * Lock state then lives in memory for the life of the process.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))
#define LOCKED(stmt) \
    do { pthread_mutex_lock(&g_lock); stmt; pthread_mutex_unlock(&g_lock); } while (0)

#define DONGLE_VID  0x0bda
#define DONGLE_PID  0x875b
#define ADDR_TYPE   0       /* public address */
#define ADDR_LEN    6
#define EVT_LEN     64      /* every lock-mode reply is one 64-byte report */
#define DEV_COUNT   2
#define REPORT_MAX  256     /* longest Talk report this stub keeps */
#define QUEUE_LEN   16

enum { ST_OK, ST_REJECTED, ST_PARAM };     /* COMMON_EVT_DATA.commandStatus */

typedef struct {
    uint16_t vid, pid;
    uint8_t featureReportId, inReportId;
} USB_DONGLE_SETTINGS;

typedef struct { uint16_t IdNumber; uint8_t ReportIDs[16]; } HID_REPORT;

typedef struct {
    char DevicePathName[256];
    uint16_t ReportNumber;
    HID_REPORT Report[8];
    uint16_t InputReportByteLength, OutputReportByteLength, FeatureReportByteLength;
} HID_DEVICE_INFO;

_Static_assert(sizeof(USB_DONGLE_SETTINGS) == 6, "USB_DONGLE_SETTINGS size");
_Static_assert(sizeof(HID_REPORT) == 18, "HID_REPORT size");
_Static_assert(sizeof(HID_DEVICE_INFO) == 408, "HID_DEVICE_INFO size");

typedef void (*ReqCb)(uint8_t *pBuf, uint32_t len);
typedef void (*ErrCb)(int reason);
typedef void (*InputCb)(uint8_t *pBuf, uint16_t len);

static const uint8_t dongle_addr[ADDR_LEN] = {0x00, 0xE0, 0x4C, 0x11, 0x22, 0x33};
static const uint8_t headset_addr[ADDR_LEN] = {0x00, 0xE0, 0x4C, 0x44, 0x55, 0x66};

/* HID Talk devices: path, report collections, input/output/feature lengths. */
static const HID_DEVICE_INFO talk_table[DEV_COUNT + 1] = {
    {"\\\\?\\hid#vid_0bda&pid_875b#sim0", 2,
     {{1, {0x24}}, {1, {0x27}}}, 64, 64, 64},
    {"\\\\?\\hid#vid_1234&pid_0001#sim1", 2,
     {{2, {0x01, 0x02}}, {2, {0x02, 0x05}}}, 32, 33, 9},
    {"\\\\?\\hid#vid_1234&pid_0002#sim2", 0, {{0}}, 8, 8, 8},
};

static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t g_cond = PTHREAD_COND_INITIALIZER;

/* Lock mode state. */
static int g_mutual_type;
static USB_DONGLE_SETTINGS g_set;
static int g_found, g_open;
static int g_started;               /* RTKHID_STUB_LOCKED already applied */
static int g_linked;                /* headset linked now */
static int g_headset_locked;        /* the headset's own lock state */
static int g_rec_locked;            /* the dongle's lock record */
static uint8_t g_rec_addr[ADDR_LEN];
static ErrCb g_err_cb;

/* HID Talk state. */
static int g_dev_count;
static int g_listen_dev = -1;       /* listened device index, -1 when idle */
static unsigned g_gen;              /* bumped on stop so the old thread leaves */
static pthread_t g_thread;
static InputCb g_input_cb;
static struct { uint16_t len; uint8_t buf[REPORT_MAX]; } g_queue[QUEUE_LEN];
static int g_q_head, g_q_count;
static uint8_t g_feat[DEV_COUNT + 1][256][REPORT_MAX];   /* zero-padded */

static int env_set(const char *name)
{
    const char *v = getenv(name);
    return v && v[0] && strcmp(v, "0") != 0;
}

/* Trivial calls. The mutual type (only USBLOCK) and the error callback are
 * only kept: the stub never reports disconnects. Request replies go to the
 * per-call callback, so UnRegisterCallback clears the other stored one, the
 * Talk input callback; ClearListenEvent drops queued input reports. Open
 * succeeds only after an enumeration found the dongle; Talk detect lists the
 * fixed table. */
EXPORT int RTKSeMutualType(int type) { LOCKED(g_mutual_type = type); return 0; }
EXPORT int RTKHIDOpenDevice(void) { int r; LOCKED(r = !(g_open = g_found)); return r; }
EXPORT int RTKHIDCloseDevice(void) { LOCKED(g_open = 0); return 0; }
EXPORT int RTKHIDRegisterErrCallback(ErrCb cb) { LOCKED(g_err_cb = cb); return 0; }
EXPORT int RTKHIDUnRegisterErrCallback(void) { LOCKED(g_err_cb = NULL); return 0; }
EXPORT int RTKHIDUnRegisterCallback(void) { LOCKED(g_input_cb = NULL); return 0; }
EXPORT int RTKHIDClearListenEvent(void) { LOCKED(g_q_head = g_q_count = 0); return 0; }
EXPORT int RTKHIDTalkInputRegisterCallback(InputCb cb) { LOCKED(g_input_cb = cb); return 0; }
EXPORT int RTKHIDTalkDetectDevices(void)
{
    int n = DEV_COUNT + env_set("RTKHID_STUB_EMPTY_DEVICE");

    LOCKED(g_dev_count = n);
    return n;
}
EXPORT int RTKHIDTalkGetDeviceNumber(void) { int n; LOCKED(n = g_dev_count); return n; }

/* Finds the dongle by VID/PID. Each call starts a fresh, unopened connection
 * and re-reads whether a headset is linked. */
EXPORT int RTKHIDEnumDevice(USB_DONGLE_SETTINGS settings)
{
    int found = settings.vid == DONGLE_VID && settings.pid == DONGLE_PID;

    pthread_mutex_lock(&g_lock);
    g_open = 0;
    g_found = found;
    if (found) {
        g_set = settings;
        g_linked = !env_set("RTKHID_STUB_NO_HEADSET");
        if (!g_started) {
            g_started = 1;
            if (env_set("RTKHID_STUB_LOCKED")) {
                g_headset_locked = g_rec_locked = 1;
                memcpy(g_rec_addr, headset_addr, ADDR_LEN);
            }
        }
    }
    pthread_mutex_unlock(&g_lock);
    return !found;
}

/* Runs one command frame on the simulated dongle (lock held). Writes the
 * event body and its length; returns the commandStatus. */
static uint8_t run_command(const uint8_t *cmd, uint32_t len, uint8_t *body,
                           uint8_t *body_len)
{
    uint8_t plen = cmd[2];

    *body_len = 0;
    /* A frame on another report ID is malformed: parameter error. */
    if (cmd[0] != g_set.featureReportId)
        return ST_PARAM;
    if (cmd[1] < 0x20 || cmd[1] > 0x23)
        return ST_REJECTED;
    if (plen != (cmd[1] == 0x21 ? 8 : 0) || len < 3u + plen)
        return ST_PARAM;
    switch (cmd[1]) {
    case 0x20:                      /* detect */
        body[0] = ADDR_TYPE;
        memcpy(body + 1, dongle_addr, ADDR_LEN);
        if (g_linked) {
            body[7] = ADDR_TYPE;
            memcpy(body + 8, headset_addr, ADDR_LEN);
            body[14] = (uint8_t)g_headset_locked;
        }
        *body_len = 15;
        return ST_OK;
    case 0x21:                      /* lock (1) / unlock (0) */
        if (cmd[10] > 1)            /* lockType other than 0/1 */
            return ST_PARAM;
        body[0] = cmd[10];
        body[1] = 1;                /* fail unless the linked headset matches */
        *body_len = 2;
        if (g_linked && cmd[3] == ADDR_TYPE &&
            memcmp(cmd + 4, headset_addr, ADDR_LEN) == 0) {
            g_headset_locked = g_rec_locked = cmd[10];
            if (g_rec_locked)
                memcpy(g_rec_addr, headset_addr, ADDR_LEN);
            else
                memset(g_rec_addr, 0, ADDR_LEN);
            body[1] = 0;
        }
        return ST_OK;
    case 0x22:                      /* dongle lock record */
        body[0] = (uint8_t)g_rec_locked;
        memcpy(body + 1, g_rec_addr, ADDR_LEN);
        *body_len = 7;
        return ST_OK;
    default:                        /* 0x23 factory reset */
        g_rec_locked = g_headset_locked = 0;
        memset(g_rec_addr, 0, ADDR_LEN);
        return ST_OK;
    }
}

/* Sends one frame and calls cb once with the 64-byte reply before returning.
 * The reply's event ID is the frame's command ID; reqType, commandId, eventId,
 * isWait and timeout are unused since the reply is immediate. */
EXPORT int RTKHIDSendRequest(int reqType, uint8_t commandId, const uint8_t *pCmd,
                             uint32_t cmdLen, ReqCb cb, uint8_t eventId,
                             int isWait, uint32_t timeout)
{
    uint8_t evt[EVT_LEN] = {0};

    if (!pCmd || cmdLen < 3 || !cb)
        return 1;
    pthread_mutex_lock(&g_lock);
    if (!g_open) {
        pthread_mutex_unlock(&g_lock);
        return 1;
    }
    evt[0] = g_set.inReportId;
    evt[1] = pCmd[1];
    evt[3] = run_command(pCmd, cmdLen, evt + 4, &evt[2]);
    pthread_mutex_unlock(&g_lock);
    cb(evt, EVT_LEN);               /* unlocked: the callback may call back in */
    return 0;
}

EXPORT int RTKHIDTalkGetDevices(HID_DEVICE_INFO *pDevices)
{
    if (!pDevices)
        return 1;
    LOCKED(memcpy(pDevices, talk_table, g_dev_count * sizeof(HID_DEVICE_INFO)));
    return 0;
}

/* Listener: hands queued input reports to the input callback until its
 * generation is retired. Never calls back with the lock held. */
static void *listen_main(void *arg)
{
    unsigned gen = (unsigned)(uintptr_t)arg;
    uint8_t buf[REPORT_MAX];
    uint16_t len;
    InputCb cb;

    pthread_mutex_lock(&g_lock);
    for (;;) {
        while (g_gen == gen && g_q_count == 0)
            pthread_cond_wait(&g_cond, &g_lock);
        if (g_gen != gen)
            break;
        len = g_queue[g_q_head].len;
        memcpy(buf, g_queue[g_q_head].buf, len);
        g_q_head = (g_q_head + 1) % QUEUE_LEN;
        g_q_count--;
        cb = g_input_cb;
        pthread_mutex_unlock(&g_lock);
        if (cb)
            cb(buf, len);
        pthread_mutex_lock(&g_lock);
    }
    pthread_mutex_unlock(&g_lock);
    return NULL;
}

/* Stops and joins the listener (detaches it when called from its own
 * callback); queued reports are dropped. Non-zero when not listening. */
EXPORT int RTKHIDTalkStopListen(void)
{
    pthread_t t;

    pthread_mutex_lock(&g_lock);
    if (g_listen_dev < 0) {
        pthread_mutex_unlock(&g_lock);
        return 1;
    }
    g_listen_dev = -1;
    g_gen++;
    g_q_head = g_q_count = 0;
    t = g_thread;
    pthread_cond_broadcast(&g_cond);
    pthread_mutex_unlock(&g_lock);
    if (pthread_equal(t, pthread_self()))
        pthread_detach(t);
    else
        pthread_join(t, NULL);
    return 0;
}

/* Listens to a detected device. Starting while listening stops the old
 * listener first (only once the new path is known to be valid). */
EXPORT int RTKHIDTalkStartListen(const char *devicePathName)
{
    int dev = -1, n, i, ret = 1;

    LOCKED(n = g_dev_count);
    for (i = 0; i < n && devicePathName; i++)
        if (strcmp(devicePathName, talk_table[i].DevicePathName) == 0)
            dev = i;
    if (dev < 0)
        return 1;
    RTKHIDTalkStopListen();
    pthread_mutex_lock(&g_lock);
    if (g_listen_dev < 0) {         /* else a racing start won */
        g_q_head = g_q_count = 0;
        if (pthread_create(&g_thread, NULL, listen_main,
                           (void *)(uintptr_t)g_gen) == 0) {
            g_listen_dev = dev;
            ret = 0;
        }
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

/* Queues the echo: inSize bytes copied from the output report, zero-padded or
 * cut. A full queue fails at once rather than waiting, since the listener may
 * be blocked in a callback that waits on this caller's thread. */
EXPORT int RTKHIDTalkSetOutputReport(uint8_t *pData, uint16_t outSize, uint16_t inSize)
{
    int ret = 1;

    if (!pData || outSize == 0 || inSize == 0 || inSize > REPORT_MAX)
        return 1;
    pthread_mutex_lock(&g_lock);
    if (g_listen_dev >= 0 && g_q_count < QUEUE_LEN) {
        int slot = (g_q_head + g_q_count) % QUEUE_LEN;

        memset(g_queue[slot].buf, 0, inSize);
        memcpy(g_queue[slot].buf, pData, outSize < inSize ? outSize : inSize);
        g_queue[slot].len = inSize;
        g_q_count++;
        pthread_cond_broadcast(&g_cond);
        ret = 0;
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

/* Feature reports of the listened device, under the report ID in pData[0].
 * Set stores size bytes (at most REPORT_MAX); get fills size bytes from the
 * stored report, the ID followed by zeros when none is stored. */
static int feature(uint8_t *pData, uint16_t size, int set)
{
    int ret = 1;
    uint8_t id, *rep;

    if (!pData || size == 0 || (set && size > REPORT_MAX))
        return 1;
    pthread_mutex_lock(&g_lock);
    if (g_listen_dev >= 0) {
        id = pData[0];
        rep = g_feat[g_listen_dev][id];
        if (set) {
            memset(rep, 0, REPORT_MAX);
            memcpy(rep, pData, size);
        } else {
            memset(pData, 0, size);
            memcpy(pData, rep, size < REPORT_MAX ? size : REPORT_MAX);
            pData[0] = id;
        }
        ret = 0;
    }
    pthread_mutex_unlock(&g_lock);
    return ret;
}

EXPORT int RTKHIDTalkGetFeature(uint8_t *pData, uint16_t size, uint16_t inSize)
{
    return feature(pData, size, 0);
}

EXPORT int RTKHIDTalkSetFeature(uint8_t *pData, uint16_t size, uint16_t inSize)
{
    return feature(pData, size, 1);
}
