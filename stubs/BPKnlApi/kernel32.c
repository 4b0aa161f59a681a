/* Stand-in for the two Windows kernel32 entry points PaymentScanner calls to reach its reader
 * library, for Mono on Linux, where kernel32 does not exist: SmartBudget.exe.config maps
 * kernel32 LoadLibrary and GetProcAddress (dllmap) to this small native library (libkernel32.so,
 * built with gcc beside the program): LoadLibrary opens a shared library by its path with dlopen,
 * GetProcAddress finds an exported function with dlsym. */
#include <dlfcn.h>

void *LoadLibrary(const char *fileName)
{
    return dlopen(fileName, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}
