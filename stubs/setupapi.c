/*
 * Stand-in for Windows' setupapi.dll (built as libsetupapi.so): lists the stand-in printer's USB
 * device, each entry of /tmp/fontdirect-usb being one device whose path is that entry's path.
 * Only the calls USBPipe.Connect makes; the handle it returns is a small dummy.
 */
#include <dirent.h>
#include <stdio.h>
#include <string.h>

#define DEVICE_DIR "/tmp/fontdirect-usb"
#define MAX_DEVICES 16

static char paths[MAX_DEVICES][256];
static unsigned count = 0;
static unsigned current = 0;

void *SetupDiGetClassDevs(void *classGuid, void *enumerator, void *hwndParent, unsigned flags)
{
    DIR *dir = opendir(DEVICE_DIR);
    struct dirent *entry;

    count = 0;
    while (dir != NULL && (entry = readdir(dir)) != NULL && count < MAX_DEVICES)
    {
        if (entry->d_name[0] != '.')
        {
            snprintf(paths[count++], sizeof(paths[0]), "%s/%s", DEVICE_DIR, entry->d_name);
        }
    }
    if (dir != NULL)
    {
        closedir(dir);
    }
    return (void *)1;
}

int SetupDiEnumDeviceInterfaces(void *hDevInfo, void *devInfo, void *interfaceClassGuid, unsigned memberIndex,
                                void *deviceInterfaceData)
{
    current = memberIndex;
    return memberIndex < count;
}

/* The detail data is a 4-byte size followed by the device path. */
int SetupDiGetDeviceInterfaceDetail(void *hDevInfo, void *deviceInterfaceData, char *detail, unsigned detailSize,
                                    unsigned *requiredSize, void *deviceInfoData)
{
    unsigned size = 4 + strlen(paths[current]) + 1;

    if (requiredSize != NULL)
    {
        *requiredSize = size;
    }
    if (current >= count || size > detailSize)
    {
        return 0;
    }
    memcpy(detail + 4, paths[current], size - 4);
    return 1;
}

int SetupDiDestroyDeviceInfoList(void *hDevInfo)
{
    count = 0;
    return 1;
}
