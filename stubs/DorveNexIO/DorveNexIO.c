/* Stands in for the native import/export library libdorvenexio64.dll: its exports take and return BSTRs laid out as
   Mono's marshaller makes and frees them (malloc'd, 4-byte byte length, UTF-16) and hand the spreadsheet work to the
   DorveNexIO.exe helper in the dorvenexio folder beside this file, run with mono. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <spawn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

typedef uint16_t wchar;
extern char **environ;

static char *to_utf8(const wchar *s)
{
	uint32_t n = s ? ((const uint32_t *)s)[-1] / 2 : 0, i, c;
	char *o = malloc(n * 3 + 1), *p = o;
	for (i = 0; i < n; i++) {
		c = s[i];
		if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
			c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
		if (c < 0x80) *p++ = c;
		else if (c < 0x800) { *p++ = 0xC0 | c >> 6; *p++ = 0x80 | (c & 63); }
		else if (c < 0x10000) { *p++ = 0xE0 | c >> 12; *p++ = 0x80 | (c >> 6 & 63); *p++ = 0x80 | (c & 63); }
		else { *p++ = 0xF0 | c >> 18; *p++ = 0x80 | (c >> 12 & 63); *p++ = 0x80 | (c >> 6 & 63); *p++ = 0x80 | (c & 63); }
	}
	*p = 0;
	return o;
}

/* Replaces a ref BSTR: the caller's old string is freed here, the new one is freed by the marshaller. */
static void set_bstr(wchar **out, const char *s, size_t len)
{
	uint32_t *b = malloc(len * 2 + 6), c;
	wchar *w = (wchar *)(b + 1), *p = w;
	const unsigned char *u = (const unsigned char *)s, *e = u + len;
	while (u < e) {
		c = *u++;
		if (c >= 0xF0) { c = (c & 7) << 18 | (u[0] & 63) << 12 | (u[1] & 63) << 6 | (u[2] & 63); u += 3; }
		else if (c >= 0xE0) { c = (c & 15) << 12 | (u[0] & 63) << 6 | (u[1] & 63); u += 2; }
		else if (c >= 0xC0) { c = (c & 31) << 6 | (u[0] & 63); u++; }
		if (c >= 0x10000) { c -= 0x10000; *p++ = 0xD800 | c >> 10; c = 0xDC00 | (c & 1023); }
		*p++ = c;
	}
	*p = 0;
	*b = (p - w) * 2;
	if (*out)
		free((uint32_t *)*out - 1);
	*out = w;
}

/* Runs "mono DorveNexIO.exe cmd a [b]", writes `in` to its stdin and gives its stdout in `out`; true on exit code 0. */
static int run(const char *cmd, const wchar *a, const wchar *b, const char *in, char **out, size_t *len)
{
	char helper[4096], *pa = to_utf8(a), *pb = b ? to_utf8(b) : NULL;
	char *argv[] = { "mono", helper, (char *)cmd, pa, pb, NULL };
	int ip[2], op[2], st = -1, ok;
	size_t cap = 4096;
	ssize_t r;
	pid_t pid;
	Dl_info di;
	posix_spawn_file_actions_t fa;

	dladdr((void *)run, &di);
	strcpy(helper, di.dli_fname);
	strcpy(strrchr(helper, '/') + 1, "dorvenexio/DorveNexIO.exe");
	pipe2(ip, O_CLOEXEC);
	pipe2(op, O_CLOEXEC);
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_adddup2(&fa, ip[0], 0);
	posix_spawn_file_actions_adddup2(&fa, op[1], 1);
	ok = posix_spawnp(&pid, "mono", &fa, NULL, argv, environ) == 0;
	posix_spawn_file_actions_destroy(&fa);
	close(ip[0]);
	close(op[1]);
	for (size_t n = in ? strlen(in) : 0; ok && n > 0 && (r = write(ip[1], in, n)) > 0; in += r, n -= r)
		;
	close(ip[1]);
	*out = malloc(cap);
	*len = 0;
	while ((r = read(op[0], *out + *len, cap - *len)) > 0)
		if ((*len += r) == cap)
			*out = realloc(*out, cap *= 2);
	close(op[0]);
	while (ok && waitpid(pid, &st, 0) < 0 && errno == EINTR)
		;
	if (!ok)
		*len = strlen(strcpy(*out, "mono could not be started"));
	free(pa);
	free(pb);
	return ok && WIFEXITED(st) && WEXITSTATUS(st) == 0;
}

/* Runs the helper; its output becomes outMessages on failure, else outJSON when given. */
static int call(const char *cmd, const wchar *a, const wchar *b, const wchar *json, wchar **outJSON, wchar **outMessages)
{
	char *in = json ? to_utf8(json) : NULL, *out;
	size_t len;
	int ok = run(cmd, a, b, in, &out, &len);
	if (!ok || outJSON)
		set_bstr(ok ? outJSON : outMessages, out, len);
	free(in);
	free(out);
	return ok;
}

/* Every call reports through its own outMessages, so nothing is pending here. */
int StatTool_Messages(wchar **param)
{
	set_bstr(param, "", 0);
	return 0;
}

int StatTool_Init(const wchar *exportJson) { return 1; }

/* Reads the spreadsheet at pathImport into the .spjs JSON. */
int StatTool_Init_ImportToJsonNS(const wchar *pathImport, const wchar *prefs, wchar **outJSON, wchar **outMessages)
{
	return call("tojson", pathImport, NULL, NULL, outJSON, outMessages);
}

/* Writes the .spjs JSON as the .xlsx workbook pathExport. */
int StatTool_Init_ExportJsonNS(const wchar *pathExport, const wchar *json, const wchar *prefs, wchar **outMessages)
{
	return call("fromjson", pathExport, NULL, json, NULL, outMessages);
}

/* Writes each sheet of the .spjs JSON as CSV: the first to pathExport, the others beside it. */
int StatTool_Init_ExportJsonText(const wchar *pathExport, const wchar *json, const wchar *prefs, wchar **outMessages)
{
	return call("csv", pathExport, NULL, json, NULL, outMessages);
}

/* Converts the spreadsheet pathImport to the format that pathExport's extension names (.xlsx or .ods). */
int StatTool_Init_ConvertToXlsNS(const wchar *pathExport, const wchar *pathImport, const wchar *prefs, wchar **outMessages)
{
	return call("convert", pathImport, pathExport, NULL, NULL, outMessages);
}
