/* Stand-in for CamSDK\UsbHidKeyTools.dll (HID arrival and removal notices). Where FAKE_HID_ARRIVAL
 * names a device path, its arrival (type 1) is reported a second after registration;
 * StubFireHidChange reports a change on demand. */
#include <pthread.h>
#include <stdlib.h>
#include <unistd.h>

typedef void (*change_cb)(int type, const char *name);
static change_cb on_change;

void StubFireHidChange(int type, const char *name) { if (on_change) on_change(type, name); }

static void *arrive(void *arg) { usleep(1000000); StubFireHidChange(1, getenv("FAKE_HID_ARRIVAL")); return NULL; }

int RegisterAnyHIDDeviceChanged(change_cb cb) {
    on_change = cb;
    if (cb && getenv("FAKE_HID_ARRIVAL")) { pthread_t t; pthread_create(&t, NULL, arrive, NULL); pthread_detach(t); }
    return 1;
}
