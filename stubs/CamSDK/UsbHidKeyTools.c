/* Stand-in for CamSDK\UsbHidKeyTools.dll (HID arrival and removal notices). Where FAKE_HID_ARRIVAL
 * names a device path, its arrival (type 1) is reported a second after registration. */
#include <pthread.h>
#include <stdlib.h>
#include <unistd.h>

typedef void (*change_cb)(int type, const char *name);
static change_cb on_change;

static void *arrive(void *arg) { usleep(1000000); if (on_change) on_change(1, getenv("FAKE_HID_ARRIVAL")); return NULL; }

int RegisterAnyHIDDeviceChanged(change_cb cb) {
    on_change = cb;
    if (cb && getenv("FAKE_HID_ARRIVAL")) { pthread_t t; pthread_create(&t, NULL, arrive, NULL); pthread_detach(t); }
    return 1;
}
