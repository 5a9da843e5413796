/* Stand-in for CamSDK\UvcEuKey.dll (camera key presses). Where FAKE_EUKEY_PRESS is set, a key
 * press (state 1) is reported half a second after the callbacks are registered. */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>

typedef void (*key_cb)(int state, intptr_t vidpid, intptr_t cs);
typedef void (*dev_cb)(int type);
static key_cb on_key;
static dev_cb on_dev;

static void *press(void *arg) { usleep(500000); if (on_key) on_key(1, 0x2e5a100f, 0); return NULL; }

int RegEuKeyEventByIni(key_cb key, dev_cb dev) {
    on_key = key; on_dev = dev;
    if (key && getenv("FAKE_EUKEY_PRESS")) { pthread_t t; pthread_create(&t, NULL, press, NULL); pthread_detach(t); }
    return 1;
}
int RegEuKeyEvent(key_cb key, dev_cb dev, intptr_t vidpid, intptr_t cs, char *guid) { on_key = key; on_dev = dev; return 1; }
int SetCheckIntervalMs(int ms) { return 1; }
