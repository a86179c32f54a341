/* Remplaçant de CellTrack.dll, le suivi des cellules GSM du téléphone (appareil absent ici).
   Les cellules viennent du réglage CELLTRACK_CELLS : "MCC-MNC-LAC-CID" séparées par ";", la
   première étant la cellule courante (numéro 0), les suivantes ses voisines. Compilé par gcc
   en libCellTrack.so. */
#include <stdlib.h>
#include <string.h>

/* La cellule est écrite entière, dans la limite de 255 caractères : les appelants passent un
   new StringBuilder(256). */
#define CAPACITE 255

int CTGetCellInfo(int nCellNo, char *pDest)
{
	const char *cellules = getenv("CELLTRACK_CELLS");
	size_t longueur;
	if (cellules == NULL || nCellNo < 0)
		return 0;
	while (nCellNo > 0)
	{
		cellules = strchr(cellules, ';');
		if (cellules == NULL)
			return 0;
		cellules++;
		nCellNo--;
	}
	longueur = strcspn(cellules, ";");
	if (longueur == 0)
		return 0;
	if (longueur > CAPACITE)
		longueur = CAPACITE;
	memcpy(pDest, cellules, longueur);
	pDest[longueur] = 0;
	return 1;
}

int CTGetCurrentCell(char *pDest)
{
	return CTGetCellInfo(0, pDest);
}
