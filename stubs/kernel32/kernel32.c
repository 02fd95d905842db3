/* Stand-in for kernel32's performance counter, which Mono lacks off Windows: the two calls that the
 * client's clock (033 ibabs) makes, mapped to this library by 033's App.config (dllmap). The counter
 * runs on CLOCK_MONOTONIC in nanoseconds, so its frequency is 1,000,000,000 ticks a second. */
#include <stdint.h>
#include <time.h>

int QueryPerformanceFrequency(uint64_t *frequency)
{
    *frequency = 1000000000ULL;
    return 1;
}

int QueryPerformanceCounter(uint64_t *count)
{
    struct timespec now;
    if (clock_gettime(CLOCK_MONOTONIC, &now) != 0)
        return 0;
    *count = (uint64_t)now.tv_sec * 1000000000ULL + (uint64_t)now.tv_nsec;
    return 1;
}
