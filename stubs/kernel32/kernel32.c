/* Stand-in for kernel32's performance counter, tick count and memory move, which Mono lacks off Windows: the
 * two calls that the client's clock (033 ibabs) makes and the tick count of its idle time (033 IdleTime),
 * mapped to this library by 033's App.config (dllmap), and RtlMoveMemory (below). The counter runs on
 * CLOCK_MONOTONIC in nanoseconds, so its frequency is 1,000,000,000 ticks a second. */
#include <stdint.h>
#include <string.h>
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

/* GetTickCount, read with user32's GetLastInputInfo by the client's idle time (033 IdleTime): the
 * milliseconds of the same monotonic clock, wrapping at 2^32 as on Windows. */
uint32_t GetTickCount(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return (uint32_t)((uint64_t)now.tv_sec * 1000ULL + (uint64_t)now.tv_nsec / 1000000ULL);
}

/* RtlMoveMemory, 024's Kernel32.CopyMemory: the client's run-length and ring buffers (033 PdaDoubleChannelData,
 * PdaLongChannelData, RealDataRingBuffer, ibafr) copy each received data block with it; mapped by qualelia.dll.config.
 * The length comes as the C# int; the blocks may overlap, as RtlMoveMemory allows. */
void RtlMoveMemory(void *destination, const void *source, int32_t length)
{
    if (length > 0)
        memmove(destination, source, (size_t)length);
}
