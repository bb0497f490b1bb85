/*
 * shell32.c - a stand-in for Windows' shell32.dll, not the real library.
 *
 * It holds the one call that the data store makes, SHGetFolderPath, which Win32Wrap
 * imports from "shell32.dll". gcc builds it as shell32.dll.so into the output folder of
 * each project that runs the store, where the .NET runtime on Linux finds it for that
 * DllImport. A folder is read from the environment: ProgramData for the all-users
 * application data folder, APPDATA for the current user's.
 */
#include <stdlib.h>
#include <string.h>

#define CSIDL_APPDATA		0x001a
#define CSIDL_COMMON_APPDATA	0x0023
#define MAX_SIZE		1024	/* the capacity of Win32Wrap's buffer */
#define E_FAIL			((int) 0x80004005)

/*
 * Writes the folder asked for into szPath and returns 0; returns E_FAIL and writes
 * nothing for another folder, or when its variable is unset or too long for the buffer.
 */
int SHGetFolderPath(int hwnd, int folder, int token, int flags, char *szPath)
{
	const char *szValue = NULL;

	if (folder == CSIDL_COMMON_APPDATA)
		szValue = getenv("ProgramData");
	else if (folder == CSIDL_APPDATA)
		szValue = getenv("APPDATA");

	if (szValue == NULL || strlen(szValue) >= MAX_SIZE)
		return E_FAIL;

	strcpy(szPath, szValue);
	return 0;
}
