/* Stand-in for the kernel32.dll GetVolumeInformation call that Updater imports: the volume serial is
   the file system id of the root file system, as statvfs reads it. */
#include <string.h>
#include <sys/statvfs.h>

long GetVolumeInformation(const char *root, char *volumeName, unsigned int volumeNameSize,
                          unsigned int *serial, unsigned int *maxComponentLength, unsigned int *flags,
                          char *fileSystemName, unsigned int fileSystemNameSize)
{
    struct statvfs st;
    (void)root;
    if (statvfs("/", &st) != 0)
        return 0;
    if (serial)
        *serial = (unsigned int)(st.f_fsid ^ (st.f_fsid >> 32));
    if (maxComponentLength)
        *maxComponentLength = (unsigned int)st.f_namemax;
    if (flags)
        *flags = (unsigned int)st.f_flag;
    if (volumeName && volumeNameSize > 0)
        volumeName[0] = 0;
    if (fileSystemName && fileSystemNameSize > 0)
        fileSystemName[0] = 0;
    return 1;
}
