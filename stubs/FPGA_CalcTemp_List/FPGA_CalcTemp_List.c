/*
 * Stand-in for FPGA_CalcTemp_List.dll, the camera maker's native library, which cannot be had here.
 * It offers only the eight functions that IRMeterLibrary imports (IR_Meter.cs) and does their work
 * from the IR file's own bytes: JPEG, typed sections, File_Para_t (160 B) and a 4-byte trailer that
 * holds its offset. Temperatures follow one simple model: the AD values map linearly onto the
 * header's Min_Temp..Max_Temp, corrected for emissivity as a grey body, plus the offset.
 * Built by IRMeterLibrary.csproj as libFPGA_CalcTemp_List.so beside IRMeterLibrary.dll.
 */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { float Emiss, Env, Humid, Reflec, Dist, Offset, reserved1, reserved2; } IR_Para_Setup;

typedef struct {
    uint32_t id;
    uint8_t *data;
    long size, para, header, adStart, adCount;
    int adMin, adMax;
    float tMin, tMax, e0, off0;
    IR_Para_Setup setup;
} IRFile;

static IRFile **files;
static int fileCount;
static uint32_t nextId = 1;

static unsigned u16(const uint8_t *p) { return p[0] | p[1] << 8; }
static long u32(const uint8_t *p) { return (long)((uint32_t)p[0] | (uint32_t)p[1] << 8 | (uint32_t)p[2] << 16 | (uint32_t)p[3] << 24); }
static float headerTemp(const uint8_t *p) { return u16(p) / 10.0f - 100; }

static IRFile *find(uint32_t h)
{
    for (int i = 0; i < fileCount; i++)
        if (files[i]->id == h) return files[i];
    return NULL;
}

static int parse(IRFile *f)
{
    if (f->size < 164) return 0;
    f->para = u32(f->data + f->size - 4);
    if (f->para < 0 || f->para + 160 > f->size - 4) return 0;
    const uint8_t *fp = f->data + f->para;
    long w = (int16_t)u16(fp + 100), h = (int16_t)u16(fp + 102), n = u16(fp + 106);
    f->header = -1;
    for (long i = 0; i < n; i++) {
        long e = f->para + 160 + 16 * i;
        if (e + 16 > f->size) return 0;
        long type = u32(f->data + e), ptr = u32(f->data + e + 4);
        if (type == 0 && f->header < 0 && ptr >= 0 && ptr + 258 <= f->size) f->header = ptr;
    }
    if (f->header < 0 || w <= 0 || h <= 0) return 0;
    const uint8_t *hd = f->data + f->header;
    f->adStart = f->header + 1792;
    f->adCount = w * h;
    if (f->adStart + 2 * f->adCount > f->size) f->adCount = f->adStart < f->size ? (f->size - f->adStart) / 2 : 0;
    f->adMin = 65535; f->adMax = 0;
    for (long i = 0; i < f->adCount; i++) {
        int ad = u16(f->data + f->adStart + 2 * i);
        if (ad < f->adMin) f->adMin = ad;
        if (ad > f->adMax) f->adMax = ad;
    }
    if (f->adCount == 0) f->adMin = f->adMax = 0;
    f->tMax = headerTemp(hd + 52);
    f->tMin = headerTemp(hd + 54);
    f->e0 = hd[37] > 0 ? hd[37] / 100.0f : 1.0f;
    f->off0 = headerTemp(hd + 46);
    f->setup.Emiss = f->e0;
    f->setup.Env = headerTemp(hd + 40);
    f->setup.Humid = hd[42] / 100.0f;
    f->setup.Reflec = headerTemp(hd + 44);
    f->setup.Dist = u16(hd + 38);
    f->setup.Offset = f->off0;
    return 1;
}

uint32_t FPGA_open(const char *path)
{
    FILE *fs = fopen(path, "rb");
    if (!fs) return 0;
    IRFile *f = calloc(1, sizeof(IRFile));
    fseek(fs, 0, SEEK_END);
    f->size = ftell(fs);
    fseek(fs, 0, SEEK_SET);
    f->data = malloc(f->size > 0 ? f->size : 1);
    int ok = f->size > 0 && fread(f->data, 1, f->size, fs) == (size_t)f->size && parse(f);
    fclose(fs);
    if (!ok) { free(f->data); free(f); return 0; }
    f->id = nextId++;
    files = realloc(files, sizeof(IRFile *) * (fileCount + 1));
    files[fileCount++] = f;
    return f->id;
}

int FPGA_close(uint32_t h)
{
    for (int i = 0; i < fileCount; i++)
        if (files[i]->id == h) {
            free(files[i]->data);
            free(files[i]);
            files[i] = files[--fileCount];
            return 0;
        }
    return -1;
}

static float emissivity(const IRFile *f, float e)
{
    if (e > 1) e /= 100;
    return e > 0 ? e : f->e0;
}

/* AD -> temperature the file was saved with */
static double fileTemp(const IRFile *f, double ad)
{
    if (f->adMax == f->adMin) return f->tMin;
    return f->tMin + (ad - f->adMin) * (f->tMax - f->tMin) / (f->adMax - f->adMin);
}

float getSpotTemp_para(uint32_t h, int ad, float e, float d, float o)
{
    IRFile *f = find(h);
    (void)d; /* the model ignores distance */
    if (!f) return 0;
    double ratio = pow(f->e0 / emissivity(f, e), 0.25);
    return (float)((fileTemp(f, ad) - f->off0 + 273.15) * ratio - 273.15 + o);
}

float getSpotTemp(uint32_t h, int ad)
{
    IRFile *f = find(h);
    if (!f) return 0;
    return getSpotTemp_para(h, ad, f->setup.Emiss, f->setup.Dist, f->setup.Offset);
}

uint16_t getAD(uint32_t h, float t)
{
    IRFile *f = find(h);
    if (!f || f->tMax == f->tMin) return f ? f->adMin : 0;
    double ratio = pow(f->e0 / emissivity(f, f->setup.Emiss), 0.25);
    double tf = (t - f->setup.Offset + 273.15) / ratio - 273.15 + f->off0;
    double ad = f->adMin + (tf - f->tMin) * (f->adMax - f->adMin) / (f->tMax - f->tMin);
    ad = floor(ad + 0.5);
    return (uint16_t)(ad < 0 ? 0 : ad > 65535 ? 65535 : ad);
}

IR_Para_Setup getIRParaSetup(uint32_t h)
{
    IRFile *f = find(h);
    IR_Para_Setup none = { 0 };
    return f ? f->setup : none;
}

void setIRParaSetup(uint32_t h, IR_Para_Setup p)
{
    IRFile *f = find(h);
    if (f) f->setup = p;
}

static void put32(uint8_t *p, long v) { for (int i = 0; i < 4; i++) p[i] = (uint8_t)(v >> (8 * i)); }

/* bytes of section entry e that saveas copies, or -1 to leave it out */
static long sectionLength(const IRFile *f, const uint8_t *e, int userLen)
{
    long type = u32(e), ptr = u32(e + 4), len = u32(e + 8);
    if (type == 6 && userLen > 0) return -1;
    if (type == 0 && len < 1792 + 2 * f->adCount) len = 1792 + 2 * f->adCount;
    if (ptr < 0 || len < 0 || ptr > f->size) return -1;
    return ptr + len > f->size ? f->size - ptr : len;
}

int saveas(uint32_t h, const char *path, const uint8_t *jpeg, int jpegLen, const uint8_t *user, int userLen)
{
    IRFile *f = find(h);
    if (!f || jpegLen < 0 || userLen < 0) return -1;
    const uint8_t *fp = f->data + f->para;
    long n = u16(fp + 106), total = (long)jpegLen + userLen + 160 + 16 * (n + 1) + 4;
    for (long i = 0; i < n; i++) {
        long len = sectionLength(f, fp + 160 + 16 * i, userLen);
        if (len > 0) total += len;
    }
    uint8_t *out = malloc(total), *entries = malloc(16 * (n + 1));
    long pos = jpegLen, count = 0;
    memcpy(out, jpeg, jpegLen);
    for (long i = 0; i < n; i++) {
        const uint8_t *e = fp + 160 + 16 * i;
        long len = sectionLength(f, e, userLen);
        if (len < 0) continue;
        memcpy(out + pos, f->data + u32(e + 4), len);
        memcpy(entries + 16 * count, e, 16);
        put32(entries + 16 * count + 4, pos);
        if (u32(e) != 0) put32(entries + 16 * count + 8, len);
        pos += len;
        count++;
    }
    if (userLen > 0) {
        memcpy(out + pos, user, userLen);
        memset(entries + 16 * count, 0, 16);
        put32(entries + 16 * count, 6);
        put32(entries + 16 * count + 4, pos);
        put32(entries + 16 * count + 8, userLen);
        pos += userLen;
        count++;
    }
    long para = pos;
    memcpy(out + pos, fp, 160);
    out[pos + 106] = (uint8_t)count;
    out[pos + 107] = (uint8_t)(count >> 8);
    pos += 160;
    memcpy(out + pos, entries, 16 * count);
    pos += 16 * count;
    put32(out + pos, para);
    pos += 4;
    FILE *fs = fopen(path, "wb");
    int ok = fs && fwrite(out, 1, pos, fs) == (size_t)pos;
    if (fs && fclose(fs) != 0) ok = 0;
    free(out);
    free(entries);
    return ok ? 0 : -1;
}
