/*
 * Stand-in for the flow and EOS library that dllhelp's Module1 imports as "csmath": the native
 * code is not to be had here. A plain replacement with only the functions that CSMath calls.
 * - NaN codes: a quiet NaN whose sign bit and low 22 bits hold the code as a 23-bit signed value.
 * - Handles are positive numbers handed out here; Liquid_Release and Flow_Release end them.
 *   A call with an unknown or released handle fails: 0, a non-zero status or a NaN-coded error.
 * - Liquid volume correction corrects for temperature only; pressure is not corrected for.
 * - No gas handle is ever handed out, so every gas and EOS call fails or does nothing.
 * Built into libcsmath.so by dllhelp/dllhelp.csproj.
 */
#include <math.h>
#include <stdint.h>
#include <string.h>

#define MAX_HANDLES 256
#define ERR_BAD_HANDLE 1

enum kind { FREE, LIQUID, DUMMY, FLOW };

struct object {
    int handle, kind, commodity;
    double alpha60, temp_observed_K, temp_base_K, density;
};

static struct object objects[MAX_HANDLES];
static int last_handle;

static float nan_code(int32_t code)
{
    uint32_t bits = 0x7FC00000u | ((uint32_t)code & 0x3FFFFFu) | (code < 0 ? 0x80000000u : 0);
    float f;
    memcpy(&f, &bits, sizeof f);
    return f;
}

static struct object *find(int handle)
{
    for (int i = 0; i < MAX_HANDLES; i++)
        if (handle > 0 && objects[i].handle == handle)
            return &objects[i];
    return 0;
}

static struct object *create(int kind)
{
    for (int i = 0; i < MAX_HANDLES; i++)
        if (objects[i].kind == FREE) {
            objects[i].handle = ++last_handle;
            objects[i].kind = kind;
            return &objects[i];
        }
    return 0;
}

static void release(int handle)
{
    struct object *o = find(handle);
    if (o)
        memset(o, 0, sizeof *o);
}

int NAN_IsNAN(float datum) { return isnan(datum) ? 1 : 0; }

float NAN_FilterNANs(float datum, float errorValue) { return isnan(datum) ? errorValue : datum; }

float NAN_ConvertLong(int datum) { return nan_code(datum); }

/* Keeps only the low 24 bits, read as a signed 24-bit value. */
float NAN_ConvertLong24(int datum) { return nan_code((int32_t)((uint32_t)datum << 8) >> 8); }

float NAN_GetErrorCode(float datum)
{
    uint32_t bits;
    if (!isnan(datum))
        return datum;
    memcpy(&bits, &datum, sizeof bits);
    return (float)(int32_t)((bits & 0x3FFFFFu) | ((bits & 0x80000000u) ? 0xFFC00000u : 0));
}

int Liquid_GetDummyCorrector(void)
{
    struct object *o = create(DUMMY);
    return o ? o->handle : 0;
}

/* commodity 1..3 is A, B or D; 0 is unspecified, and alpha60 is then the expansion coefficient. */
int Liquid_API11_SetConditions(int commodity, int alpha60_unit, double alpha60, double temp_observed_K,
                               double press_observed_MPa, double temp_base_K, int density_type, double density)
{
    struct object *o;
    (void)alpha60_unit; (void)press_observed_MPa; (void)density_type;
    if (commodity < 0 || commodity > 3 || !(o = create(LIQUID)))
        return 0;
    o->commodity = commodity;
    o->alpha60 = alpha60;
    o->temp_observed_K = temp_observed_K;
    o->temp_base_K = temp_base_K;
    o->density = density;
    return o->handle;
}

/* Bit n is set when its input lies in the range that CSMath's remarks give for it. */
unsigned int Liquid_API11_GetErrorStatus(int handle)
{
    struct object *o = find(handle);
    double d, t;
    if (!o || o->kind != LIQUID)
        return 0;
    d = o->density;
    t = o->temp_observed_K;
    return (d >= 50 && d <= 700 ? 0x01 : 0) | (d >= 610.6 && d <= 1075 ? 0x02 : 0)
         | (d >= 800 && d <= 1082 ? 0x04 : 0) | (t > 223.15 && t < 473.15 ? 0x08 : 0)
         | (t > 255.37 && t < 367.78 ? 0x10 : 0) | (t > 273.15 && t < 353.15 ? 0x20 : 0);
}

double Liquid_CalculateVolumeCorrection(int handle, double temp_K, double press_MPa_gauge)
{
    static const double K0[] = { 0, 341.0957, 192.4571, 0 }, K1[] = { 0, 0, 0.2438, 0.34878 };
    struct object *o = find(handle);
    double a, dT;
    (void)press_MPa_gauge;
    if (!o || o->kind == FLOW)
        return nan_code(ERR_BAD_HANDLE);
    if (o->kind == DUMMY)
        return 1.0;
    a = o->commodity == 0 ? o->alpha60
      : K0[o->commodity] / (o->density * o->density) + K1[o->commodity] / o->density;
    dT = 1.8 * (temp_K - o->temp_base_K);
    return exp(-a * dT * (1 + 0.8 * a * dT));
}

void Liquid_Release(int handle) { release(handle); }

int Flow_Turbine_SetConditions(int liquid_handle)
{
    struct object *o = find(liquid_handle);
    o = o && o->kind != FLOW ? create(FLOW) : 0;
    return o ? o->handle : 0;
}

void Flow_Release(int handle) { release(handle); }

int GasFlow_Orifice_SetConditions(int handle, int baseCondition, float a, float b, float c, float d,
                                  float e, float f, signed char options, float g, float h)
{
    return ERR_BAD_HANDLE;
}

int GasFlow_Turbine_SetConditions(int handle, int baseCondition) { return ERR_BAD_HANDLE; }

int GasFlow_VCone_SetConditions(int handle, int baseCondition, float a, float b, float c, float d,
                                float g, float h, float i, float j, signed char ddt)
{
    return ERR_BAD_HANDLE;
}

float EOS_CalculateCompressionFactor(int handle, float temp_K, float pressure_MPa) { return nan_code(ERR_BAD_HANDLE); }

void EOS_AGA8_gross_SetConditions(int handle, float gr, int condition) { }

void EOS_Release(int handle) { }
