/*
 * Stand-in for the two Windows API functions of kernel32.dll that MyStopWatch calls
 * (QueryPerformanceCounter, QueryPerformanceFrequency); Windows is not here. The counter runs
 * in 100 ns units, the unit of Mono's Stopwatch ticks, which MyStopWatch divides by this frequency.
 */
#include <stdint.h>
#include <time.h>

int32_t QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 10000000;
    return 1;
}

int32_t QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    *count = (int64_t)ts.tv_sec * 10000000 + ts.tv_nsec / 100;
    return 1;
}
