/* Remplaçant de coredll.dll, le système du téléphone (hôte absent ici) : les fonctions appelées
   par InputMod, sans fenêtre native derrière. Compilé par gcc en libcoredll.so. */
#include <stdint.h>

void *SetActiveWindow(void *hWnd)
{
	return 0;
}

void *SetForegroundWindow(void *hWnd)
{
	return 0;
}

void *GetCapture(void)
{
	return 0;
}

void *GetWindow(void *hWnd, int uCmd)
{
	return 0;
}

uint32_t SendMessage(void *hWnd, uint32_t msg, uint32_t wParam, uint32_t lParam)
{
	return 0;
}
