/* Stands in for the kernel32 functions NativeMethods imports (LoadLibrary, GetProcAddress, FreeLibrary), over dlopen/dlsym/dlclose. */
#include <dlfcn.h>

void *LoadLibrary(const char *path) { return dlopen(path, RTLD_NOW); }
void *GetProcAddress(void *module, const char *name) { return dlsym(module, name); }
int FreeLibrary(void *module) { return dlclose(module) == 0; }
