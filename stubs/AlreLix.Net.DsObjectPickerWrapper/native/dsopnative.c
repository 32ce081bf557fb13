/*
 * Stand-in for the Windows host calls on the object-picker path, for Mono on Linux, where the
 * product's P/Invokes into kernel32 and advapi32 find no such functions. Mapped by dllmap entries
 * in the config files of the assemblies that declare the calls.
 *
 * kernel32: the selection block of the managed object picker is one fixed memory block, so a
 * handle is the block's address. It is placed below 2 GB where the system allows, because the
 * product's parsing code walks it with 32-bit pointer arithmetic.
 *
 * advapi32: no account database is reachable here, so every account name lookup fails with
 * ERROR_NONE_MAPPED, which the product treats as "no SID".
 */
#define _GNU_SOURCE
#include <errno.h>
#include <stddef.h>
#include <stdlib.h>
#include <sys/mman.h>

#define ERROR_NONE_MAPPED 1332

/* GlobalAlloc(flags, bytes): zero-filled fixed memory; the flags are not needed for that. */
void *GlobalAlloc(unsigned int flags, size_t bytes)
{
    void *block;
    (void)flags;
    if (bytes == 0)
        bytes = 1;
#ifdef MAP_32BIT
    block = mmap(NULL, bytes, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (block != MAP_FAILED)
        return block;
#endif
    return calloc(1, bytes);
}

/* GlobalLock(handle): fixed memory is its own address. */
void *GlobalLock(void *handle)
{
    return handle;
}

/* GlobalUnlock(handle): nothing to release. */
int GlobalUnlock(void *handle)
{
    (void)handle;
    return 1;
}

/* LookupAccountName(system, account, sid, sidSize, domain, domainSize, use): no account is known. */
int LookupAccountName(const void *systemName, const void *accountName, void *sid, unsigned int *sidSize,
                      void *domainName, unsigned int *domainSize, int *use)
{
    (void)systemName; (void)accountName; (void)sid; (void)sidSize;
    (void)domainName; (void)domainSize; (void)use;
    errno = ERROR_NONE_MAPPED;
    return 0;
}
