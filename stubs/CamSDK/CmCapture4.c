/* Stand-in for the camera SDK CamSDK\CmCapture4.dll, for machines without the vendor's library.
 * Devices come from the environment: CMCAP_STUB_DEVICES (count, default 1), CMCAP_STUB_NAME,
 * CMCAP_STUB_VID, CMCAP_STUB_PID. Each offers MJPG and YUY2 at three resolutions. An opened device
 * delivers generated 24-bit frames through the preview callback (none when CMCAP_STUB_NO_FRAMES is
 * set), snapshots and recordings write files (a snapshot in a crop mode writes cropped pictures,
 * see camCaptureImageFile), UVC parameters are kept in memory. Where
 * CMCAP_STUB_NO_DISCOVERY is set, camInitCameraLib reports no discovery round (devices are still listed). */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#define STB_IMAGE_WRITE_IMPLEMENTATION
#include <stb/stb_image_write.h>

#define MAXDEV 8
typedef void (*discover_cb)(int index, const char *name);
typedef int (*change_cb)(int type, char *name);
typedef void (*frame_cb)(unsigned char *src, int width, int height, int size);

static const char *formats[] = {"MJPG", "YUY2"};
static const int resolutions[][2] = {{1920, 1080}, {1280, 720}, {640, 480}};
static int stub_devices = -1;
static discover_cb on_discover;
static int freq[MAXDEV], reading[MAXDEV], crop[MAXDEV];
static int uvc[MAXDEV][2][32], uvc_set[MAXDEV][2][32], uvc_flag[MAXDEV][2][32];

struct device { int open, width, height, paused; frame_cb cb; pthread_t thread; };
static struct device devs[MAXDEV];

#pragma pack(push, 1)
struct record_param {
    int main_cam, vice_cam, vice_x, vice_y, vice_width, area_x, area_y, area_width, area_height;
    void *window;
    int fps, rotate, main_width, main_height, audio_dev, kbps;
    const char *audio_path, *out_path;
    unsigned char switch_main, use_print_window;
};
#pragma pack(pop)
static FILE *record_file;
static int recording, record_w = 320, record_h = 240;
static pthread_t record_thread;

static const char *env(const char *name, const char *fallback) { const char *v = getenv(name); return v && *v ? v : fallback; }
static int count(void) { if (stub_devices < 0) stub_devices = atoi(env("CMCAP_STUB_DEVICES", "1")); return stub_devices < MAXDEV ? stub_devices : MAXDEV; }
static int valid(int i) { return i >= 0 && i < count(); }

static unsigned char *make_frame(int w, int h, int tick) {
    unsigned char *p = malloc((size_t)w * h * 3);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            unsigned char *px = p + ((size_t)y * w + x) * 3;
            px[0] = (unsigned char)(x * 255 / w); px[1] = (unsigned char)(y * 255 / h); px[2] = (unsigned char)tick;
        }
    return p;
}

static void write_jpg_chunk(void *ctx, void *data, int size) { fwrite(data, 1, size, (FILE *)ctx); }

/* Writes the part w x h at x, y of a frame of frame_w x frame_h. */
static int write_image(const char *path, int frame_w, int frame_h, int x, int y, int w, int h) {
    unsigned char *frame = make_frame(frame_w, frame_h, 0), *p = malloc((size_t)w * h * 3);
    for (int row = 0; row < h; row++) memcpy(p + (size_t)row * w * 3, frame + ((size_t)(y + row) * frame_w + x) * 3, (size_t)w * 3);
    free(frame);
    const char *ext = strrchr(path, '.');
    int ok;
    if (ext && !strcasecmp(ext, ".png")) ok = stbi_write_png(path, w, h, 3, p, w * 3);
    else if (ext && !strcasecmp(ext, ".bmp")) ok = stbi_write_bmp(path, w, h, 3, p);
    else ok = stbi_write_jpg(path, w, h, 3, p, 90);
    free(p);
    return ok ? 0 : -1;
}

static void *discover(void *arg) {
    usleep(100000);
    for (int i = 0; i < count(); i++) if (on_discover) on_discover(i, env("CMCAP_STUB_NAME", "Stub Document Camera"));
    if (on_discover) on_discover(-1, "");
    return NULL;
}

static void *frames(void *arg) {
    struct device *d = arg;
    for (int tick = 0; d->open; tick++) {
        if (!d->paused && d->cb) {
            unsigned char *p = make_frame(d->width, d->height, tick);
            d->cb(p, d->width, d->height, d->width * d->height * 3);
            free(p);
        }
        usleep(66000);
    }
    return NULL;
}

static void *record(void *arg) {
    while (recording) {
        unsigned char *p = make_frame(record_w, record_h, 0);
        stbi_write_jpg_to_func(write_jpg_chunk, record_file, record_w, record_h, 3, p, 70);
        free(p);
        usleep(100000);
    }
    return NULL;
}

int camSetCmImageKeyStr(const char *key) { return 0; }
int camSetLicenseType(int type) { return 0; }
int camSetPreviewImageFormat(long type) { return 0; }
int camInitCameraLib(int type) {
    if (!getenv("CMCAP_STUB_NO_DISCOVERY")) { pthread_t t; pthread_create(&t, NULL, discover, NULL); pthread_detach(t); }
    return 0;
}
int camUnInitCameraLib(void) { return 0; }
int camGetDevCount(int *n) { *n = count(); return 0; }
int camGetCamMode(int i, int *type) { *type = 0; return valid(i) ? 0 : -1; }
int camGetDevType(int i, int *type) { *type = 1; return valid(i) ? 0 : -1; }
const char *camGetDevName(int i) { return env("CMCAP_STUB_NAME", "Stub Document Camera"); }
int camGetDevVid(int i, char *s) { strcpy(s, env("CMCAP_STUB_VID", "2e5a")); return 0; }
int camGetDevPid(int i, char *s) { strcpy(s, env("CMCAP_STUB_PID", "1234")); return 0; }
int camGetDevDimension(int i, char *s) { strcpy(s, "A3"); return 0; }
int camGetFwVersion(int i, char *s) { strcpy(s, "1.0.0"); return 0; }
const char *camGetDevSN(long i) { return "STUB0001"; }
int camGetDevSNEx(int i, char *s) { sprintf(s, "STUB%04d", i + 1); return 0; }
int camGetMediaTypeCount(int i, int *n) { *n = 2; return valid(i) ? 0 : -1; }
const char *camGetMediaTypeName(int i, int f) { return formats[f & 1]; }
int camSetMediaType(int i, int f) { return valid(i) && f >= 0 && f < 2 ? 0 : -1; }
int camGetResolutionCount(int i, int f, int *n) { *n = 3; return 0; }
int camGetResolution(int i, int f, int r, int *w, int *h) { if (r < 0 || r > 2) return -1; *w = resolutions[r][0]; *h = resolutions[r][1]; return 0; }
int camSetResolution(int i, int w, int h) { if (!valid(i)) return -1; devs[i].width = w; devs[i].height = h; return 0; }
void camRegCallBackDiscoverDevice(discover_cb cb) { on_discover = cb; }
int camRegCallBackDeviceChange(change_cb cb) { return 0; }
/* Network-camera login: user "admin" with the password CMCAP_STUB_PASSWORD (default 9999). */
int camSetAuthentication(int i, const char *user, const char *password) {
    return valid(i) && user && password && !strcmp(user, "admin") && !strcmp(password, env("CMCAP_STUB_PASSWORD", "9999")) ? 0 : -1;
}

int camOpenDev(int i, int format, int w, int h) {
    if (!valid(i) || devs[i].open) return -1;
    devs[i].width = w; devs[i].height = h; devs[i].open = 1; devs[i].paused = 0;
    return 0;
}
int camRegCallBackPreviewImage(int i, frame_cb cb) {
    if (!valid(i) || !devs[i].open) return -1;
    devs[i].cb = cb;
    if (!getenv("CMCAP_STUB_NO_FRAMES")) pthread_create(&devs[i].thread, NULL, frames, &devs[i]);
    return 0;
}
int camCloseDev(int i) {
    if (!valid(i) || !devs[i].open) return -1;
    devs[i].open = 0;
    if (devs[i].thread) { pthread_join(devs[i].thread, NULL); devs[i].thread = 0; }
    return 0;
}
int camPauseResume(int i, int style) { if (!valid(i)) return -1; devs[i].paused = style == 1; return 0; }
/* Without a crop mode the whole frame is written. Crop mode 1 (single) writes one picture cropped
 * from the frame (its middle half); mode 2 (multiple) writes two (the middles of its left and
 * right halves), the second beside path with "_2" before the extension, and puts both paths back
 * into path separated by ';'. */
int camCaptureImageFile(int i, char *path) {
    if (!valid(i)) return -1;
    int w = devs[i].width > 0 ? devs[i].width : 640, h = devs[i].height > 0 ? devs[i].height : 480;
    if (crop[i] == 0) return write_image(path, w, h, 0, 0, w, h);
    if (crop[i] == 1) return write_image(path, w, h, w / 4, h / 4, w / 2, h / 2);
    char second[1024];
    const char *ext = strrchr(path, '.');
    snprintf(second, sizeof second, "%.*s_2%s", (int)(ext ? ext - path : (long)strlen(path)), path, ext ? ext : "");
    if (write_image(path, w, h, w / 16, h / 4, w * 3 / 8, h / 2) || write_image(second, w, h, w * 9 / 16, h / 4, w * 3 / 8, h / 2)) return -1;
    strcat(strcat(path, ";"), second);
    return 0;
}
int camSetImageAutoCrop(int i, int type) { if (!valid(i)) return -1; crop[i] = type; return 0; }

int camGetVideoParameter(int i, int p1, int p2, int *min, int *max, int *value, int *def, int *flag) {
    if (!valid(i) || p1 < 0 || p1 > 1 || p2 < 0 || p2 >= 32) return -1;
    *min = 0; *max = 255; *def = 128;
    *value = uvc_set[i][p1][p2] ? uvc[i][p1][p2] : 128;
    *flag = uvc_set[i][p1][p2] ? uvc_flag[i][p1][p2] : 3;
    return 0;
}
int camSetVideoParameter(int i, int p1, int p2, int value, int flag) {
    if (!valid(i) || p1 < 0 || p1 > 1 || p2 < 0 || p2 >= 32) return -1;
    uvc[i][p1][p2] = value; uvc_flag[i][p1][p2] = flag; uvc_set[i][p1][p2] = 1;
    return 0;
}
int camGetDevModelIntConfig(int i, const char *name, int *value) { *value = strcmp(name, "FocusAtOnce") == 0; return valid(i) ? 0 : -1; }
int camAutoFocus(int i, int type) { return valid(i) ? 0 : -1; }
int camGetFrequency(int i, int *f) { if (!valid(i)) return -1; *f = freq[i] ? freq[i] : 1; return 0; }
int camSetFrequency(int i, int f) { if (!valid(i)) return -1; freq[i] = f; return 0; }
int camSetAssistedReading(int i, int t) { if (!valid(i)) return -1; reading[i] = t; return 0; }
int camGetAssistedReading(int i, int *t) { if (!valid(i)) return -1; *t = reading[i]; return 0; }
int camSetAutoFit(int i, int enable, int inflate) { return valid(i) ? 0 : -1; }
int camXuOperation(int i, int write, const char *name, int *value) { return valid(i) ? 0 : -1; }

int camGetAudioDevCount(int *n) { *n = 1; return 0; }
int camGetAudioDevName(int i, char *name) { if (i != 0) return -1; strcpy(name, "Stub Microphone"); return 0; }

int camStartRecord(struct record_param *p) {
    if (recording || !p || !p->out_path || !(record_file = fopen(p->out_path, "wb"))) return -1;
    recording = 1;
    pthread_create(&record_thread, NULL, record, NULL);
    return 0;
}
int camStopRecord(char *path) {
    if (!recording) return -1;
    recording = 0;
    pthread_join(record_thread, NULL);
    fclose(record_file);
    return 0;
}
