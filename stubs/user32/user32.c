/* Stand-in for user32.dll under Mono (found by Mono as libuser32.dll.so): the calls the
   browser control makes on the windows of Internet Explorer. The IE stand-in has no windows of its
   own, so no handle names a window, a message sent to one goes nowhere, and no painting is locked. */
#include <stdint.h>

int64_t LockWindowUpdate(void *hWnd) { return 1; }
intptr_t SendMessage(void *hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
int IsWindow(void *hWnd) { return 0; }
void *GetWindow(void *hWnd, int uCmd) { return 0; }
int GetClassName(void *hWnd, char *lpClassName, int nMaxCount)
{
	if (nMaxCount > 0)
		lpClassName[0] = 0;
	return 0;
}
