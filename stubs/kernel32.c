/*
 * Stand-in for CreateFile of Windows' kernel32.dll (built as libkernel32.so): opens the device path
 * for reading and writing through Mono's own file layer (MonoIO.Open), since Mono's FileStream only
 * takes handles that layer opened. Runs inside the mono executable, which exports the calls below.
 */
#include <stdint.h>

extern void *mono_get_corlib(void);
extern void *mono_class_from_name(void *image, const char *nameSpace, const char *name);
extern void *mono_method_desc_new(const char *name, int includeNamespace);
extern void *mono_method_desc_search_in_class(void *desc, void *klass);
extern void *mono_domain_get(void);
extern void *mono_string_new(void *domain, const char *text);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

void *CreateFile(const char *fileName, unsigned desiredAccess, unsigned shareMode, void *securityAttributes,
                 unsigned creationDisposition, unsigned flagsAndAttributes, void *templateFile)
{
    void *monoIO = mono_class_from_name(mono_get_corlib(), "System.IO", "MonoIO");
    void *open = mono_method_desc_search_in_class(
        mono_method_desc_new(":Open(string,FileMode,FileAccess,FileShare,FileOptions,MonoIOError&)", 0), monoIO);
    int mode = 3, access = 3, share = 3, options = 0, error = 0;
    void *exception = 0;
    void *args[] = { mono_string_new(mono_domain_get(), fileName), &mode, &access, &share, &options, &error };
    void *handle = mono_runtime_invoke(open, 0, args, &exception);

    if (exception != 0 || handle == 0)
    {
        return (void *)(intptr_t)-1;
    }
    return *(void **)mono_object_unbox(handle);
}
