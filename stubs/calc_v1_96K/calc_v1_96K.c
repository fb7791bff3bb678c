/*
 * calc_v1_96K.c - a stand-in for the maker's native DSP library calc_v1_96K.dll, written from
 * its callers (the P/Invoke declarations in MyMethod.cs and the draw boards / AutoFIR host).
 * It is not the original: shelf shapes, the notch form and window details are inferred.
 *
 * Linux:   gcc -shared -fPIC -O2 -o bin/libcalc_v1_96K.so calc_v1_96K.c -lm
 * Windows: x86_64-w64-mingw32-gcc -shared -O2 -o calc_v1_96K.dll calc_v1_96K.c
 *          (32-bit: add -Wl,--kill-at so the __stdcall names stay undecorated)
 *
 * Units: frequencies in Hz, gains in dB, phases in radians wrapped to (-pi, pi], except the
 * AutoFirDesign phase target, which the host keeps in degrees. C99, libm only.
 */
#include <math.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define API __declspec(dllexport)
#ifndef _WIN64
#define CALL __stdcall /* DllImport's default convention on x86 */
#else
#define CALL
#endif
#else
#define API __attribute__((visibility("default")))
#define CALL
#endif

#define PI 3.14159265358979323846
#define DB(m) (20.0 * log10((m) > 1e-10 ? (m) : 1e-10)) /* finite, floored at -200 dB */

/* ---------------------------------------------------------------- biquads (RBJ cookbook) */

typedef struct { double b[3], a[3]; } Biquad;

/* Writes dB (phase == 0) or arg H (phase != 0) of bq at each f[i]; a flat 0 if bq is NULL. */
static void draw_biquad(double *out, const double *f, int n, double fs, const Biquad *bq, int phase)
{
    if (!out || !f || n <= 0) return;
    for (int i = 0; i < n; i++)
    {
        if (!bq) { out[i] = 0.0; continue; }
        double w = 2.0 * PI * f[i] / fs, c1 = cos(w), s1 = sin(w), c2 = cos(2 * w), s2 = sin(2 * w);
        double nr = bq->b[0] + bq->b[1] * c1 + bq->b[2] * c2, ni = -bq->b[1] * s1 - bq->b[2] * s2;
        double dr = bq->a[0] + bq->a[1] * c1 + bq->a[2] * c2, di = -bq->a[1] * s1 - bq->a[2] * s2;
        out[i] = phase ? atan2(ni * dr - nr * di, nr * dr + ni * di) : DB(hypot(nr, ni) / hypot(dr, di));
    }
}

/* Checks the scalars and returns w0 = 2*pi*f0/fs with f0 clamped below Nyquist, or -1. */
static double omega0(double f0, double fs)
{
    if (!(fs > 0) || !(f0 > 0) || isinf(f0)) return -1;
    if (f0 > 0.499 * fs) f0 = 0.499 * fs;
    return 2.0 * PI * f0 / fs;
}

static const Biquad *peak(Biquad *q, double f0, double gain, double Q, double fs)
{
    double w0 = omega0(f0, fs);
    if (w0 < 0 || !(Q > 0) || !isfinite(gain)) return NULL;
    double A = pow(10.0, gain / 40.0), al = sin(w0) / (2 * Q), c = cos(w0);
    *q = (Biquad){ { 1 + al * A, -2 * c, 1 - al * A }, { 1 + al / A, -2 * c, 1 - al / A } };
    return q;
}

/* Bandwidth in octaves to Q, the same relation as DataTransform. */
static double bw_to_q(double bw) { return bw > 0 ? pow(2, bw / 2) / (pow(2, bw) - 1) : 0; }

/* type 1 high shelf, 2 low shelf; slope 8 (or 0) = 1st order 6 dB/oct, otherwise 2nd order. */
static const Biquad *shelf(Biquad *q, int type, int slope, double f0, double gain, double fs)
{
    double w0 = omega0(f0, fs);
    if (w0 < 0 || !isfinite(gain)) return NULL;
    int high = (type == 1);
    if (slope == 8 || slope == 0)
    {   /* bilinear transform, prewarped at f0, of LS(s)=(s+sV w0)/(s+w0/sV), HS(s)=(Vs+sV w0)/(s+sV w0) */
        double V = pow(10, gain / 20), sV = sqrt(V), K = tan(w0 / 2);
        double p = high ? V : 1, r = high ? sV : 1 / sV;
        *q = (Biquad){ { p + sV * K, sV * K - p, 0 }, { 1 + r * K, r * K - 1, 0 } };
        return q;
    }
    double A = pow(10, gain / 40), c = cos(w0), sA = 2 * sqrt(A) * sin(w0) / sqrt(2.0); /* S = 1 */
    double s = high ? 1 : -1; /* the high shelf is the low shelf with the signs flipped */
    *q = (Biquad){ { A * ((A + 1) + s * (A - 1) * c + sA), -2 * s * A * ((A - 1) + s * (A + 1) * c),
                     A * ((A + 1) + s * (A - 1) * c - sA) },
                   { (A + 1) - s * (A - 1) * c + sA, 2 * s * ((A - 1) - s * (A + 1) * c),
                     (A + 1) - s * (A - 1) * c - sA } };
    return q;
}

/* kind 0 band-pass (0 dB peak), 1 band-stop, 2 second-order all-pass. */
static const Biquad *band(Biquad *q, int kind, double f0, double Q, double fs)
{
    double w0 = omega0(f0, fs);
    if (w0 < 0 || !(Q > 0)) return NULL;
    double al = sin(w0) / (2 * Q), c = cos(w0);
    Biquad a = { { 0 }, { 1 + al, -2 * c, 1 - al } };
    if (kind == 0) { a.b[0] = al; a.b[2] = -al; }
    else if (kind == 1) { a.b[0] = 1; a.b[1] = -2 * c; a.b[2] = 1; }
    else { a.b[0] = 1 - al; a.b[1] = -2 * c; a.b[2] = 1 + al; }
    *q = a;
    return q;
}

/* Every IIR draw gets its own grid and fs, so there is nothing to cache here. */
API void CALL InitiirWeight(double *linefreq, int linewidth, float fs)
{
    (void)linefreq; (void)linewidth; (void)fs;
}

API void CALL PEQ_Filter_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{ Biquad q; (void)type; draw_biquad(g, f, n, fs, peak(&q, f0, boost, bw_to_q(bw), fs), 0); }
API void CALL PEQ_Phase_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{ Biquad q; (void)type; draw_biquad(g, f, n, fs, peak(&q, f0, boost, bw_to_q(bw), fs), 1); }
API void CALL PEQ_Peak_Filter_Draw(double *g, double *f, int n, int type, double f0, double boost, double Q, double fs)
{ Biquad q; (void)type; draw_biquad(g, f, n, fs, peak(&q, f0, boost, Q, fs), 0); }
API void CALL HL_Shelf_Filter_Draw(double *g, double *f, int n, int type, int slope, float f0, float boost, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, shelf(&q, type, slope, f0, boost, fs), 0); }
API void CALL HL_Shelf_Phase_Draw(double *g, double *f, int n, int type, int slope, float f0, float boost, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, shelf(&q, type, slope, f0, boost, fs), 1); }
/* Notch of adjustable depth: a peak with gain = boost (<= 0) and Q = bw (raw Q). */
API void CALL Notch_Filter_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{ Biquad q; (void)type; draw_biquad(g, f, n, fs, peak(&q, f0, boost, bw, fs), 0); }
API void CALL Notch_Phase_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{ Biquad q; (void)type; draw_biquad(g, f, n, fs, peak(&q, f0, boost, bw, fs), 1); }
API void CALL BiqaudBandPass_Draw(double *g, double *f, int n, float f0, float Q, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, band(&q, 0, f0, Q, fs), 0); }
API void CALL BiqaudBandStop_Draw(double *g, double *f, int n, float f0, float Q, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, band(&q, 1, f0, Q, fs), 0); }
API void CALL BiqaudBandPass_Phase_Draw(double *g, double *f, int n, float f0, float Q, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, band(&q, 0, f0, Q, fs), 1); }
API void CALL BiqaudBandStop_Phase_Draw(double *g, double *f, int n, float f0, float Q, float fs)
{ Biquad q; draw_biquad(g, f, n, fs, band(&q, 1, f0, Q, fs), 1); }
API void CALL ALLPASS_SecondOrder_Phase_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{ Biquad q; (void)type; (void)boost; draw_biquad(g, f, n, fs, band(&q, 2, f0, bw, fs), 1); }

/* H(z) = (c + z^-1)/(1 + c z^-1): phase 0 at DC, -pi/2 at f0, -pi at Nyquist. */
API void CALL ALLPASS_FirstOrder_Phase_Draw(double *g, double *f, int n, int type, float f0, float boost, float bw, float fs)
{
    (void)type; (void)boost; (void)bw;
    double w0 = omega0(f0, fs), t = w0 < 0 ? 0 : tan(w0 / 2), c = (t - 1) / (t + 1);
    Biquad q = { { c, 1, 0 }, { 1, c, 0 } };
    draw_biquad(g, f, n, fs, w0 < 0 ? NULL : &q, 1);
}

/* |B(jx)| / B(0) of the Bessel polynomial with coefficients a[0..N]. */
static double bessel_mag(const double *a, int N, double x)
{
    double re = 0, im = 0, p = 1;
    for (int j = 0; j <= N; j++, p *= x)
    {
        if (j % 4 == 0) re += a[j] * p;
        else if (j % 4 == 1) im += a[j] * p;
        else if (j % 4 == 2) re -= a[j] * p;
        else im -= a[j] * p;
    }
    return hypot(re, im) / a[0];
}

/* Crossover high or low pass of order slope + 1 (6 dB/oct per order; slope 0..7 as the boards
 * pass IIRSlope): type 0 Butterworth, 1 Bessel, 2 Linkwitz-Riley (others as Butterworth), -3 dB
 * at f0 except Linkwitz-Riley (-6 dB). The analogue response is taken at the bilinear-warped
 * frequency tan(w/2)/tan(w0/2), so the low pass falls to nothing at Nyquist. */
static void xover_draw(double *g, const double *f, int n, int type, int slope, double f0, double fs, int high)
{
    if (!g || !f || n <= 0) return;
    double w0 = omega0(f0, fs), a[9], k = 1;
    int N = slope < 0 ? 1 : slope > 7 ? 8 : slope + 1;
    for (int j = 0; j <= N; j++) /* a_j = (2N-j)! / (2^(N-j) j! (N-j)!) */
    {
        a[j] = 1;
        for (int m = N - j + 1; m <= 2 * N - j; m++) a[j] *= m;
        for (int m = 1; m <= j; m++) a[j] /= m;
        a[j] /= pow(2, N - j);
    }
    if (type == 1) /* scale the Bessel frequency so that f0 is its -3 dB point */
    {
        double lo = 0, hi = 2 * N + 2;
        for (int it = 0; it < 60; it++)
        {
            k = (lo + hi) / 2;
            if (bessel_mag(a, N, k) < sqrt(2.0)) lo = k; else hi = k;
        }
    }
    for (int i = 0; i < n; i++)
    {
        if (w0 < 0) { g[i] = 0; continue; }
        double x = fabs(tan(PI * f[i] / fs)) / tan(w0 / 2);
        if (high) x = 1 / x;
        double mag = type == 1 ? 1 / bessel_mag(a, N, k * x) : type == 2 ? 1 / (1 + pow(x, N)) : 1 / sqrt(1 + pow(x, 2 * N));
        g[i] = DB(mag);
    }
}

API void CALL Xover_HighPass_Filter_Draw(double *g, double *f, int n, int type, int slope, float f0, float fs)
{ xover_draw(g, f, n, type, slope, f0, fs, 1); }
API void CALL Xover_LowPass_Filter_Draw(double *g, double *f, int n, int type, int slope, float f0, float fs)
{ xover_draw(g, f, n, type, slope, f0, fs, 0); }

/* ---------------------------------------------------------------- FIR */

/* Last InitFirWeight state. FIRCoefs_Spec_Draw has no grid argument and the FIR functions no fs.
 * Fixed static storage: a draw racing a re-init (AutoFIR worker vs. UI layout) can read a mixed
 * grid for one frame, but never freed memory. */
#define MAXGRID 16384
static double g_freq[MAXGRID];
static int g_n = 0;
static double g_fs = 96000.0;

API void CALL InitFirWeight(double *linefreq, int linewidth, int taps, float fs)
{
    (void)taps; /* every FIR call passes its own tap count */
    if (!linefreq || linewidth <= 0) return;
    int n = linewidth < MAXGRID ? linewidth : MAXGRID;
    memcpy(g_freq, linefreq, n * sizeof(double));
    g_n = n;
    if (fs > 0) g_fs = fs;
}

static double bessel_i0(double x)
{
    double sum = 1, term = 1;
    for (int k = 1; k < 200 && term > 1e-14 * sum; k++) { term *= (x / (2 * k)) * (x / (2 * k)); sum += term; }
    return sum;
}

/* Window value at x in [0,1]; wintype follows the WinType enum, 0..11 (others as Kaiser).
 * beta is (stop-band attenuation dB - 21) as the FIR board passes it. */
static double window(int type, double x, double beta)
{
    static const double cs[8][5] = {
        { 0 }, { 0.5, 0.5 }, { 0.54, 0.46 }, { 0.42, 0.5, 0.08 },
        { 0.21557895, 0.41663158, 0.277263158, 0.083578947, 0.006947368 }, /* flat top */
        { 0.35875, 0.48829, 0.14128, 0.01168 },                             /* Blackman-Harris */
        { 0.3635819, 0.4891775, 0.1365995, 0.0106411 },                     /* Blackman-Nuttall */
        { 0.355768, 0.487396, 0.144232, 0.012604 } };                       /* Nuttall */
    if (type >= 1 && type <= 7)
    {
        double w = 0;
        for (int k = 0; k < 5; k++) w += (k & 1 ? -1 : 1) * cs[type][k] * cos(2 * PI * k * x);
        return w;
    }
    double u = 2 * x - 1;
    switch (type)
    {
    case 9: return fmin(1.0, fmin(4 * x, 4 * (1 - x)));  /* trapezoid, quarter-length ramps */
    case 10: return exp(-0.5 * (u / 0.4) * (u / 0.4));   /* Gauss, sigma 0.4 */
    case 11: return sin(PI * x);                          /* sine */
    default:                                              /* 0 Kaiser, 8 Kaiser-Bessel */
    {
        double A = beta + 21, b = A > 50 ? 0.1102 * (A - 8.7) : A > 21 ? 0.5842 * pow(A - 21, 0.4) + 0.07886 * (A - 21) : 0;
        return bessel_i0(b * sqrt(fmax(0.0, 1 - u * u))) / bessel_i0(b);
    }
    }
}

/* H(e^jw) of h[0..taps) by Horner's rule in z^-1. */
static void fir_resp(const double *h, int taps, double w, double *re, double *im)
{
    double zr = cos(w), zi = -sin(w), ar = 0, ai = 0;
    for (int n = taps - 1; n >= 0; n--)
    {
        double t = ar * zr - ai * zi + h[n];
        ai = ar * zi + ai * zr;
        ar = t;
    }
    *re = ar; *im = ai;
}

static double sinc(double x) { return fabs(x) < 1e-12 ? 1.0 : sin(PI * x) / (PI * x); }
static double lp_tap(double n, double fc) { return 2 * fc * sinc(2 * fc * n); }

/* Windowed-sinc design: firtype 0 LP (f1), 1 HP (f1), 2 BP (f1..f2); others a full-band delay.
 * Normalised to 0 dB at DC (LP), midway to Nyquist (HP) or sqrt(f1 f2) (BP). */
static void fir_design(double *h, int taps, int type, double f1, double f2, int win, double beta, double fs)
{
    double c = (taps - 1) / 2.0, nyq = fs / 2;
    double fc1 = fmin(fmax(isnan(f1) ? 0 : f1, 0), nyq) / fs, fc2 = fmin(fmax(isnan(f2) ? 0 : f2, 0), nyq) / fs;
    for (int n = 0; n < taps; n++)
    {
        double m = n - c, v;
        if (type == 0) v = lp_tap(m, fc1);
        else if (type == 1) v = sinc(m) - lp_tap(m, fc1);
        else if (type == 2) v = lp_tap(m, fc2) - lp_tap(m, fc1);
        else v = sinc(m);
        h[n] = v * window(win, taps > 1 ? n / (taps - 1.0) : 0.5, beta);
    }
    double fn = type == 0 ? 0 : type == 1 ? (fc1 * fs + nyq) / 2 : type == 2 ? sqrt(fc1 * fc2) * fs : 0;
    double re, im;
    fir_resp(h, taps, 2 * PI * fn / fs, &re, &im);
    double g = hypot(re, im);
    if (g > 1e-9) for (int n = 0; n < taps; n++) h[n] /= g;
}

/* dB (phase == 0) or wrapped arg H (phase != 0) of h at f[i]. */
static void fir_draw(float *out, const double *f, int n, const double *h, int taps, int phase)
{
    for (int i = 0; i < n; i++)
    {
        double re, im;
        fir_resp(h, taps, 2 * PI * f[i] / g_fs, &re, &im);
        out[i] = (float)(phase ? atan2(im, re) : DB(hypot(re, im)));
    }
}

static void fir_spec(float *out, double *f, int n, int taps, int type, float f1, float f2, int win, float beta, int phase)
{
    if (!out || !f || n <= 0) return;
    double *h = taps > 0 ? malloc(taps * sizeof(double)) : NULL;
    if (!h) { memset(out, 0, n * sizeof(float)); return; }
    fir_design(h, taps, type, f1, f2, win, beta, g_fs);
    fir_draw(out, f, n, h, taps, phase);
    free(h);
}

API void CALL FIR_Spec_Draw(float *g, double *f, int n, int taps, int type, float f1, float f2, int win, float beta)
{ fir_spec(g, f, n, taps, type, f1, f2, win, beta, 0); }
API void CALL FIR_Phase_Draw(float *g, double *f, int n, int taps, int type, float f1, float f2, int win, float beta)
{ fir_spec(g, f, n, taps, type, f1, f2, win, beta, 1); }

API void CALL FIR_Calc_Coefs(double *h, int linewidth, int taps, int type, float f1, float f2, int win, float beta)
{
    (void)linewidth;
    if (h && taps > 0) fir_design(h, taps, type, f1, f2, win, beta, g_fs);
}

/* Magnitude on the grid stored by the last InitFirWeight; columns past it are 0 dB. */
API void CALL FIRCoefs_Spec_Draw(float *g, double *h, int n, int taps)
{
    if (!g || n <= 0) return;
    int m = n < g_n ? n : g_n;
    if (h && taps > 0) fir_draw(g, g_freq, m, h, taps, 0); else m = 0;
    for (int i = m; i < n; i++) g[i] = 0;
}

API void CALL FIRCoefs_Phase_Draw(float *g, double *f, double *h, int n, int taps)
{
    if (!g || !f || n <= 0) return;
    if (h && taps > 0) fir_draw(g, f, n, h, taps, 1); else memset(g, 0, n * sizeof(float));
}

/* ---------------------------------------------------------------- measured curves */

/* y at frequency q, linear in log f between the points of ascending x[0..n); ends held. */
static double interp_log(const double *x, const double *y, int n, double q)
{
    int lo = 0, hi = n - 1;
    while (lo < n && !(x[lo] > 0)) lo++;  /* skip DC / empty rows */
    if (lo >= n) return 0;
    if (!(q > x[lo])) return y[lo];
    if (!(q < x[hi])) return y[hi];
    while (hi - lo > 1) { int mid = (lo + hi) / 2; if (x[mid] <= q) lo = mid; else hi = mid; }
    double t = log(q / x[lo]) / log(x[hi] / x[lo]);
    return isfinite(t) ? y[lo] + t * (y[hi] - y[lo]) : y[hi];
}

API void CALL spec_interpolation(double *freq, double *spec, int len, double *grid, double *out, int gridlen)
{
    if (!grid || !out || gridlen <= 0) return;
    for (int i = 0; i < gridlen; i++)
        out[i] = (freq && spec && len > 0) ? interp_log(freq, spec, len, grid[i]) : 0;
}

/* Adds back the linear phase w*poscen (w in rad/sample), then unwraps; the first point is kept
 * in (-pi, pi]. */
API void CALL get_pure_phase(double *phi, double *w, int len, int Nfir, double poscen)
{
    (void)Nfir;
    if (!phi || !w || len <= 0) return;
    double prev = 0, off = 0;
    for (int i = 0; i < len; i++)
    {
        double p = phi[i] + w[i] * poscen, r = remainder(p, 2 * PI);
        if (i == 0) off = r - p;
        else off += -2 * PI * round((p + off - prev) / (2 * PI));
        phi[i] = prev = p + off;
    }
}

/* ---------------------------------------------------------------- AutoFirDesign */

/* In-place radix-2 FFT of length m (a power of 2); sign -1 forward, +1 inverse (unscaled). */
static void fft(double *re, double *im, int m, int sign)
{
    for (int i = 1, j = 0; i < m; i++)
    {
        int bit = m >> 1;
        for (; j & bit; bit >>= 1) j ^= bit;
        j ^= bit;
        if (i < j) { double t = re[i]; re[i] = re[j]; re[j] = t; t = im[i]; im[i] = im[j]; im[j] = t; }
    }
    for (int len = 2; len <= m; len <<= 1)
    {
        double a = sign * 2 * PI / len, wr = cos(a), wi = sin(a);
        for (int i = 0; i < m; i += len)
        {
            double cr = 1, ci = 0;
            for (int k = 0; k < len / 2; k++)
            {
                int p = i + k, q = p + len / 2;
                double tr = re[q] * cr - im[q] * ci, ti = re[q] * ci + im[q] * cr;
                re[q] = re[p] - tr; im[q] = im[p] - ti; re[p] += tr; im[p] += ti;
                double t = cr * wr - ci * wi; ci = cr * wi + ci * wr; cr = t;
            }
        }
    }
}

/* Frequency sampling: the target (dB on freq[], phase in degrees on the same grid, ends held) is
 * sampled on an m-point DFT grid, inverse-transformed and Hann-windowed to firtaps.
 * mode 0 linear phase (target phase ignored), 1 minimum phase (real cepstrum), 2 auto: the
 * target phase on top of the linear delay. Modes 0 and 2 are centred at firtaps/2, the delay
 * the host removes again with get_pure_phase; any other mode is treated as 0. */
API void CALL AutoFirDesign(double *freq, double *spec, double *phase, int len, int taps, float fs, int mode,
                            double *h)
{
    if (!h || taps <= 0) return;
    memset(h, 0, taps * sizeof(double));
    int c = mode == 1 ? 0 : taps / 2, m = 16384;
    while (m < 8 * taps) m <<= 1;
    double *re = calloc(m, sizeof(double)), *im = calloc(m, sizeof(double)), *ph = calloc(len > 0 ? len : 1, sizeof(double));
    if (!re || !im || !ph || !freq || !spec || len <= 0 || !(fs > 0))
    {
        h[c] = 1; /* flat: a unit impulse */
        free(re); free(im); free(ph);
        return;
    }
    for (int i = 0; i < len; i++) /* unwrap the phase target, degrees to radians */
    {
        double p = (phase && mode == 2 && isfinite(phase[i])) ? phase[i] * PI / 180 : 0;
        ph[i] = i ? p - 2 * PI * round((p - ph[i - 1]) / (2 * PI)) : p;
    }
    for (int k = 0; k <= m / 2; k++)
    {
        double f = (double)k * fs / m, db = interp_log(freq, spec, len, f);
        double a = pow(10, fmin(fmax(isfinite(db) ? db : 0, -120), 120) / 20);
        double p = (k == 0 || k == m / 2) ? 0 : interp_log(freq, ph, len, f);
        if (mode == 1) { re[k] = log(fmax(a, 1e-6)); im[k] = 0; }
        else { re[k] = a * cos(p); im[k] = a * sin(p); }
        if (k > 0 && k < m / 2) { re[m - k] = re[k]; im[m - k] = -im[k]; }
    }
    fft(re, im, m, 1);
    if (mode == 1)
    {   /* fold the real cepstrum onto n >= 0, exponentiate: the minimum-phase spectrum */
        for (int n = 0; n < m; n++)
        {
            re[n] = (n == 0 || n == m / 2 ? 1.0 : n < m / 2 ? 2.0 : 0.0) * re[n] / m;
            im[n] = 0;
        }
        fft(re, im, m, -1);
        for (int k = 0; k < m; k++)
        {
            double e = exp(re[k]);
            re[k] = e * cos(im[k]); im[k] = e * sin(im[k]);
        }
        fft(re, im, m, 1);
    }
    for (int n = 0; n < taps; n++)
    {
        int d = n - c;  /* zero-phase response index, wrapped */
        double w = mode == 1 ? 0.5 * (1 + cos(PI * n / taps)) : 0.5 * (1 + cos(PI * d / (c + 1.0)));
        h[n] = re[(d % m + m) % m] / m * w;
    }
    free(re); free(im); free(ph);
}
