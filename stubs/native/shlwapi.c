/*
 * Stand-in for shlwapi.dll's PathCompactPathEx, built into libshlwapi.so: shortens a path with
 * "..." to fit in cchMax characters (the terminating null included), keeping the file name.
 */
#include <string.h>

int PathCompactPathEx(char *out, const char *src, unsigned int cchMax, unsigned int flags)
{
	size_t len = strlen(src), room;
	const char *name = src, *p;
	if (cchMax == 0)
		return 0;
	room = cchMax - 1;
	if (len <= room)
	{
		strcpy(out, src);
		return 1;
	}
	for (p = src; *p; p++)
		if (*p == '\\' || *p == '/')
			name = p;
	/* the file name with its separator stays whole when it fits after "..." */
	if (strlen(name) + 3 <= room)
	{
		size_t keep = room - 3 - strlen(name);
		memcpy(out, src, keep);
		strcpy(out + keep, "...");
		strcat(out, name);
		return 1;
	}
	if (*name == '\\' || *name == '/')
		name++;
	if (room <= 3)
	{
		memcpy(out, "...", room);
		out[room] = 0;
		return 1;
	}
	memcpy(out, name, room - 3);
	strcpy(out + room - 3, "...");
	return 1;
}
