/* Stand-in for the two Windows kernel32 entry points PaymentScanner calls to reach its reader
 * library, for Mono on Linux, where kernel32 does not exist: SmartBudget.exe.config maps
 * kernel32 LoadLibrary and GetProcAddress (dllmap) to this small native library (libkernel32.so,
 * built with gcc beside the program): LoadLibrary opens a shared library with dlopen, a bare name
 * first in the program's folder (that of the runtime's main assembly, the running .exe), where
 * Windows looks first; GetProcAddress finds an exported function with dlsym. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *fileName)
{
    void *(*mainAssembly)(void) = (void *(*)(void))dlsym(RTLD_DEFAULT, "mono_assembly_get_main");
    void *(*imageOf)(void *) = (void *(*)(void *))dlsym(RTLD_DEFAULT, "mono_assembly_get_image");
    const char *(*fileOf)(void *) = (const char *(*)(void *))dlsym(RTLD_DEFAULT, "mono_image_get_filename");
    const char *exe = !strchr(fileName, '/') && mainAssembly && imageOf && fileOf && mainAssembly() ? fileOf(imageOf(mainAssembly())) : NULL;
    const char *slash = exe ? strrchr(exe, '/') : NULL;
    char path[4096];
    void *lib = NULL;
    if (slash)
    {
        snprintf(path, sizeof path, "%.*s/%s", (int)(slash - exe), exe, fileName);
        lib = dlopen(path, RTLD_NOW | RTLD_LOCAL);
    }
    return lib ? lib : dlopen(fileName, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *procName)
{
    return dlsym(module, procName);
}
