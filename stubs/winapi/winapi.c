/*
 * Stand-in for the Windows calls TorsaVel.exe imports that Mono lacks; TorsaVel.exe.config's
 * dllmap sends gdi32.dll, kernel32.dll and user32.dll here (libwinapi.so, built by the Makefile).
 *   GetDeviceCaps (gdi32)  the printer's physical offset for the sheet print (MainForm.Stamps.cs)
 *   CreateFile (kernel32)  opens the scale's device path for WeighButton_Click
 *                          (MainForm.MenusAndWeigh.cs)
 *   MessageBeep (user32)   the beep of the weight dialogs and ChangePassPhraseForm
 */
#include <stdint.h>
#include <stdio.h>

/* Mono's embedding API, exported by the mono runtime that loads this library. */
extern void *mono_get_corlib(void);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_method_desc_new(const char *name, int include_namespace);
extern void *mono_method_desc_search_in_class(void *desc, void *klass);
extern void *mono_domain_get(void);
extern void *mono_string_new(void *domain, const char *text);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

/*
 * Under Mono the hdc from Graphics.GetHdc is no Windows device context, and the page Mono hands
 * to CUPS starts at the paper's edge: there is no unprintable margin, so the physical offsets
 * (and any other capability asked for) are 0.
 */
int GetDeviceCaps(void *hdc, int index)
{
	return 0;
}

/*
 * Mono's FileStream reads only from handles Mono opened itself (a bare Unix fd is refused as an
 * invalid handle), so the path is opened through Mono's own System.IO.MonoIO.Open. The Win32
 * numbers are .NET's: creation OPEN_EXISTING (3) is FileMode.Open, FILE_SHARE_READ/WRITE are
 * FileShare.Read/Write; GENERIC_READ and GENERIC_WRITE become FileAccess.Read and Write.
 * Returns the handle, or -1 (INVALID_HANDLE_VALUE) when the path cannot be opened.
 */
int CreateFile(const char *path, uint32_t access, int share, int security, int creation, int flags, int template_file)
{
	static void *open;
	void *exc = 0, *result;
	int32_t mode = creation, file_access = 0, options = 0, error = 0;
	void *args[6];

	if (!open)
		open = mono_method_desc_search_in_class(
			mono_method_desc_new(":Open(string,System.IO.FileMode,System.IO.FileAccess,System.IO.FileShare,System.IO.FileOptions,System.IO.MonoIOError&)", 1),
			mono_class_from_name(mono_get_corlib(), "System.IO", "MonoIO"));
	if (access & 0x80000000u)
		file_access |= 1;
	if (access & 0x40000000u)
		file_access |= 2;
	args[0] = mono_string_new(mono_domain_get(), path);
	args[1] = &mode;
	args[2] = &file_access;
	args[3] = &share;
	args[4] = &options;
	args[5] = &error;
	result = mono_runtime_invoke(open, 0, args, &exc);
	if (exc || !result)
		return -1;
	return (int)*(intptr_t *)mono_object_unbox(result);
}

/* The terminal's bell stands for the system sound; returns TRUE as Windows does. */
int MessageBeep(uint32_t type)
{
	fputs("\a", stderr);
	return 1;
}
