/* Stand-in for the image SDK CamSDK\CmImage.dll: images are loaded and saved with stb (JPEG, PNG,
 * BMP by extension), and cropped, keystone-corrected, resized, rotated and flipped here. */
#include <math.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#define STB_IMAGE_IMPLEMENTATION
#include <stb/stb_image.h>
#define STB_IMAGE_WRITE_IMPLEMENTATION
#include <stb/stb_image_write.h>

typedef struct { int width, height; unsigned char *data; } image;
typedef struct { int x, y; } point;

static image *create(int w, int h) {
    image *img = malloc(sizeof(image));
    img->width = w; img->height = h; img->data = calloc((size_t)w * h, 3);
    return img;
}
static unsigned char *px(image *img, int x, int y) { return img->data + ((size_t)y * img->width + x) * 3; }

image *mcvLoadImage(const char *path) {
    int w, h, n;
    unsigned char *data = stbi_load(path, &w, &h, &n, 3);
    if (!data) return NULL;
    image *img = malloc(sizeof(image));
    img->width = w; img->height = h; img->data = data;
    return img;
}

void mcvReleaseImage(image *img) { if (img) { free(img->data); free(img); } }

static void make_dirs(const char *path) {
    char dir[4096];
    strncpy(dir, path, sizeof dir - 1); dir[sizeof dir - 1] = 0;
    for (char *p = dir + 1; *p; p++) if (*p == '/') { *p = 0; mkdir(dir, 0755); *p = '/'; }
}

int mcvSaveImage(const char *path, image *img, int x, int y, int quality, int gray) {
    if (!img || !path) return 0;
    make_dirs(path);
    const char *ext = strrchr(path, '.');
    if (ext && !strcasecmp(ext, ".png")) return stbi_write_png(path, img->width, img->height, 3, img->data, img->width * 3) != 0;
    if (ext && !strcasecmp(ext, ".bmp")) return stbi_write_bmp(path, img->width, img->height, 3, img->data) != 0;
    return stbi_write_jpg(path, img->width, img->height, 3, img->data, quality > 0 ? quality : 75) != 0;
}

/* Maps the quad lt, rt, lb, rb onto an upright rectangle. */
image *mcvKeystoneCorrection(image *src, const point *p) {
    if (!src) return NULL;
    double top = hypot(p[1].x - p[0].x, p[1].y - p[0].y), bottom = hypot(p[3].x - p[2].x, p[3].y - p[2].y);
    double left = hypot(p[2].x - p[0].x, p[2].y - p[0].y), right = hypot(p[3].x - p[1].x, p[3].y - p[1].y);
    int w = (int)fmax(top, bottom), h = (int)fmax(left, right);
    if (w < 1 || h < 1) return NULL;
    image *dst = create(w, h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            double u = w > 1 ? (double)x / (w - 1) : 0, v = h > 1 ? (double)y / (h - 1) : 0;
            double sx = (1 - u) * (1 - v) * p[0].x + u * (1 - v) * p[1].x + (1 - u) * v * p[2].x + u * v * p[3].x;
            double sy = (1 - u) * (1 - v) * p[0].y + u * (1 - v) * p[1].y + (1 - u) * v * p[2].y + u * v * p[3].y;
            int ix = (int)lround(sx), iy = (int)lround(sy);
            if (ix >= 0 && iy >= 0 && ix < src->width && iy < src->height) memcpy(px(dst, x, y), px(src, ix, iy), 3);
        }
    return dst;
}

/* The region starts with its four corner points. */
image *mcvCutR2(image *src, const point *region) { return mcvKeystoneCorrection(src, region); }

image *mcvResize(image *src, int w, int h, int mode, int interpolation) {
    if (!src || w < 1 || h < 1) return NULL;
    image *dst = create(w, h);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            memcpy(px(dst, x, y), px(src, (int)((long)x * src->width / w), (int)((long)y * src->height / h)), 3);
    return dst;
}

/* Rotates clockwise by angle degrees about the centre, on a canvas that holds the whole image. */
image *mcvRotateImage(image *src, float angle) {
    if (!src) return NULL;
    double r = angle * M_PI / 180.0, c = cos(r), s = sin(r);
    if (fabs(c) < 1e-9) c = 0;
    if (fabs(s) < 1e-9) s = 0;
    int w = (int)lround(fabs(src->width * c) + fabs(src->height * s));
    int h = (int)lround(fabs(src->width * s) + fabs(src->height * c));
    image *dst = create(w, h);
    double cx = (src->width - 1) / 2.0, cy = (src->height - 1) / 2.0, dx = (w - 1) / 2.0, dy = (h - 1) / 2.0;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            double ox = x - dx, oy = y - dy;
            int sx = (int)lround(cx + ox * c + oy * s), sy = (int)lround(cy - ox * s + oy * c);
            if (sx >= 0 && sy >= 0 && sx < src->width && sy < src->height) memcpy(px(dst, x, y), px(src, sx, sy), 3);
        }
    return dst;
}

/* In place: 0 flips top to bottom, a positive mode mirrors left to right, a negative one does both. */
static void swap(image *img, int x1, int y1, int x2, int y2) {
    unsigned char t[3];
    memcpy(t, px(img, x1, y1), 3); memcpy(px(img, x1, y1), px(img, x2, y2), 3); memcpy(px(img, x2, y2), t, 3);
}
int mcvFlip(image *img, int mode) {
    if (!img) return 0;
    int w = img->width, h = img->height;
    if (mode != 0)
        for (int y = 0; y < h; y++) for (int x = 0; x < w / 2; x++) swap(img, x, y, w - 1 - x, y);
    if (mode <= 0)
        for (int y = 0; y < h / 2; y++) for (int x = 0; x < w; x++) swap(img, x, y, x, h - 1 - y);
    return 1;
}

/* No document detection here: no region is found. */
int mcvDetectRect(image *img, float *angle, point *points, const void *rect_in) { *angle = 0; return 0; }
int mcvDetectRectMulti2(image *img, char *region, const void *rect_in) { region[0] = 0; return 0; }
