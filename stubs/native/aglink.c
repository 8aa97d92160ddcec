/* Stand-in for the STEP7 project reader library (AGLink) that AGL_APIs calls. It reads a plain
   text project file instead of a STEP7 project:

     PROGRAM <name>
     SYMBOL <address>|<symbol>|<comment>|<format>
     DB <number>|<symbol>|<comment>
     MEMBER <symbol>|<data type>|<offset>|<bit>|<size>|<comment>|<format>

   SYMBOL and DB lines belong to the last PROGRAM, MEMBER lines to the last DB; a DB may have an
   empty symbol; lines starting with '#' are comments. Activation does nothing and the serial
   number is always 0: this stand-in has no licence. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
	char Address[40];
	char Symbol[256];
	char Comment[84];
	char DataType[16];
	int Format;
	unsigned short DBNo;
	unsigned short Offset;
	unsigned short BitNo;
	unsigned short Size;
} DATA_DBSYM40;

typedef struct
{
	char name[128];
	int firstSymbol, symbolCount;
	int firstDb, dbCount;
} Program;

typedef struct
{
	DATA_DBSYM40 record;
	int program;
} Entry;

typedef struct
{
	Program *programs;
	int programCount;
	Entry *symbols; /* symbol table entries */
	int symbolCount;
	Entry *dbs; /* one record per DB: its number, symbol and comment */
	int dbCount;
	Entry *members; /* DB members; record.DBNo tells the DB, program the program */
	int memberCount;
	int current; /* selected program, -1 before SelectProgram */
	int programCursor, symbolCursor, memberCursor, memberDb;
} Project;

void AGL_Activate(const char *ActivationKey)
{
	(void)ActivationKey;
}

int AGL_GetSerialNumber(void)
{
	return 0;
}

static void copyField(char *target, size_t size, const char *text)
{
	size_t length = text != NULL ? strlen(text) : 0;
	if (length >= size)
		length = size - 1;
	memcpy(target, text != NULL ? text : "", length);
	target[length] = '\0';
}

/* Splits a line at '|' into at most max fields; missing fields are empty. */
static int split(char *line, char **fields, int max)
{
	int count = 0;
	char *start = line;
	for (;;)
	{
		char *bar = strchr(start, '|');
		if (count < max)
			fields[count++] = start;
		if (bar == NULL)
			break;
		*bar = '\0';
		start = bar + 1;
	}
	for (int i = count; i < max; i++)
		fields[i] = "";
	return count;
}

static Entry *append(Entry **list, int *count, int program)
{
	*list = realloc(*list, sizeof(Entry) * (size_t)(*count + 1));
	memset(&(*list)[*count], 0, sizeof(Entry));
	(*list)[*count].program = program;
	return &(*list)[(*count)++];
}

int AGLSym_OpenProject(const char *ProjectPath, void **ProjHandle)
{
	char line[1024];
	FILE *file = fopen(ProjectPath, "r");
	Project *project;
	int dbNo = 0;
	if (file == NULL)
		return -1;
	project = calloc(1, sizeof(Project));
	project->current = -1;
	while (fgets(line, sizeof line, file) != NULL)
	{
		char *fields[7];
		int program = project->programCount - 1;
		line[strcspn(line, "\r\n")] = '\0';
		if (strncmp(line, "PROGRAM ", 8) == 0)
		{
			project->programs = realloc(project->programs, sizeof(Program) * (size_t)(project->programCount + 1));
			memset(&project->programs[project->programCount], 0, sizeof(Program));
			copyField(project->programs[project->programCount++].name, 128, line + 8);
		}
		else if (program < 0)
			continue;
		else if (strncmp(line, "SYMBOL ", 7) == 0)
		{
			Entry *entry = append(&project->symbols, &project->symbolCount, program);
			split(line + 7, fields, 4);
			copyField(entry->record.Address, 40, fields[0]);
			copyField(entry->record.Symbol, 256, fields[1]);
			copyField(entry->record.Comment, 84, fields[2]);
			entry->record.Format = atoi(fields[3]);
		}
		else if (strncmp(line, "DB ", 3) == 0)
		{
			Entry *entry = append(&project->dbs, &project->dbCount, program);
			split(line + 3, fields, 3);
			dbNo = atoi(fields[0]);
			entry->record.DBNo = (unsigned short)dbNo;
			snprintf(entry->record.Address, 40, "DB %d", dbNo);
			copyField(entry->record.Symbol, 256, fields[1]);
			copyField(entry->record.Comment, 84, fields[2]);
			copyField(entry->record.DataType, 16, "DB");
		}
		else if (strncmp(line, "MEMBER ", 7) == 0 && dbNo > 0)
		{
			Entry *entry = append(&project->members, &project->memberCount, program);
			split(line + 7, fields, 7);
			copyField(entry->record.Symbol, 256, fields[0]);
			copyField(entry->record.DataType, 16, fields[1]);
			entry->record.DBNo = (unsigned short)dbNo;
			entry->record.Offset = (unsigned short)atoi(fields[2]);
			entry->record.BitNo = (unsigned short)atoi(fields[3]);
			entry->record.Size = (unsigned short)atoi(fields[4]);
			copyField(entry->record.Comment, 84, fields[5]);
			entry->record.Format = atoi(fields[6]);
			snprintf(entry->record.Address, 40, "DB%d.%d.%d", dbNo, entry->record.Offset, entry->record.BitNo);
		}
	}
	fclose(file);
	*ProjHandle = project;
	return 0;
}

int AGLSym_CloseProject(void *ProjHandle)
{
	Project *project = ProjHandle;
	if (project == NULL)
		return -1;
	free(project->programs);
	free(project->symbols);
	free(project->dbs);
	free(project->members);
	free(project);
	return 0;
}

int AGLSym_GetProgramCount(void *ProjHandle, int *ProgCnt)
{
	Project *project = ProjHandle;
	if (project == NULL)
		return -1;
	*ProgCnt = project->programCount;
	return 0;
}

static int nextProgram(Project *project, char *program)
{
	if (project == NULL || project->programCursor >= project->programCount)
		return 1;
	strcpy(program, project->programs[project->programCursor++].name);
	return 0;
}

int AGLSym_FindFirstProgram(void *ProjHandle, char *program)
{
	if (ProjHandle != NULL)
		((Project *)ProjHandle)->programCursor = 0;
	return nextProgram(ProjHandle, program);
}

int AGLSym_FindNextProgram(void *ProjHandle, char *program)
{
	return nextProgram(ProjHandle, program);
}

int AGLSym_FindCloseProgram(void *ProjHandle)
{
	return ProjHandle == NULL ? -1 : 0;
}

int AGLSym_SelectProgram(void *ProjHandle, const char *program)
{
	Project *project = ProjHandle;
	if (project == NULL)
		return -1;
	for (int i = 0; i < project->programCount; i++)
	{
		if (strcmp(project->programs[i].name, program) == 0)
		{
			project->current = i;
			return 0;
		}
	}
	return -1;
}

/* Counts the entries of the selected program; with dbNo > 0 only the members of that DB. */
static int countEntries(Project *project, Entry *list, int count, int dbNo)
{
	int result = 0;
	for (int i = 0; i < count; i++)
	{
		if (list[i].program == project->current && (dbNo <= 0 || list[i].record.DBNo == dbNo))
			result++;
	}
	return result;
}

int AGLSym_GetSymbolCount(void *ProjHandle, int *SymbolCount)
{
	Project *project = ProjHandle;
	if (project == NULL || project->current < 0)
		return -1;
	*SymbolCount = countEntries(project, project->symbols, project->symbolCount, 0);
	return 0;
}

/* Finds a DB by "DBn" (any number of leading zeros), else a symbol-table entry by address or symbol. */
int AGLSym_GetSymbolFromTextEx(void *ProjHandle, const char *text, DATA_DBSYM40 *Buff)
{
	Project *project = ProjHandle;
	if (project == NULL || project->current < 0)
		return -1;
	if (strncasecmp(text, "DB", 2) == 0 && text[2] >= '0' && text[2] <= '9')
	{
		int dbNo = atoi(text + 2);
		for (int i = 0; i < project->dbCount; i++)
		{
			if (project->dbs[i].program == project->current && project->dbs[i].record.DBNo == dbNo)
			{
				*Buff = project->dbs[i].record;
				return 0;
			}
		}
		return 1;
	}
	for (int i = 0; i < project->symbolCount; i++)
	{
		Entry *entry = &project->symbols[i];
		if (entry->program == project->current && (strcmp(entry->record.Address, text) == 0 || strcmp(entry->record.Symbol, text) == 0))
		{
			*Buff = entry->record;
			return 0;
		}
	}
	return 1;
}

static int nextSymbol(Project *project, char *Address, char *Symbol, char *Comment, int *Format)
{
	while (project != NULL && project->symbolCursor < project->symbolCount)
	{
		Entry *entry = &project->symbols[project->symbolCursor++];
		if (entry->program != project->current)
			continue;
		strcpy(Address, entry->record.Address);
		strcpy(Symbol, entry->record.Symbol);
		strcpy(Comment, entry->record.Comment);
		*Format = entry->record.Format;
		return 0;
	}
	return 1;
}

int AGLSym_FindFirstSymbol(void *ProjHandle, char *Address, char *Symbol, char *Comment, int *Format)
{
	if (ProjHandle != NULL)
		((Project *)ProjHandle)->symbolCursor = 0;
	return nextSymbol(ProjHandle, Address, Symbol, Comment, Format);
}

int AGLSym_FindNextSymbol(void *ProjHandle, char *Address, char *Symbol, char *Comment, int *Format)
{
	return nextSymbol(ProjHandle, Address, Symbol, Comment, Format);
}

int AGLSym_FindCloseSymbol(void *ProjHandle)
{
	return ProjHandle == NULL ? -1 : 0;
}

int AGLSym_ReadPrjDBCount(void *ProjHandle, int *DBCount)
{
	Project *project = ProjHandle;
	if (project == NULL || project->current < 0)
		return -1;
	*DBCount = countEntries(project, project->dbs, project->dbCount, 0);
	return 0;
}

int AGLSym_ReadPrjDBList(void *ProjHandle, unsigned short *DBList, int DBCount)
{
	Project *project = ProjHandle;
	int n = 0;
	if (project == NULL || project->current < 0)
		return -1;
	for (int i = 0; i < project->dbCount && n < DBCount; i++)
	{
		if (project->dbs[i].program == project->current)
			DBList[n++] = project->dbs[i].record.DBNo;
	}
	return 0;
}

int AGLSym_GetDbSymbolCount(void *ProjHandle, int DBNo, int *DBSymbolCount)
{
	Project *project = ProjHandle;
	if (project == NULL || project->current < 0)
		return -1;
	*DBSymbolCount = countEntries(project, project->members, project->memberCount, DBNo);
	return 0;
}

static int nextMember(Project *project, DATA_DBSYM40 *Buff)
{
	while (project != NULL && project->memberCursor < project->memberCount)
	{
		Entry *entry = &project->members[project->memberCursor++];
		if (entry->program == project->current && entry->record.DBNo == project->memberDb)
		{
			*Buff = entry->record;
			return 0;
		}
	}
	return 1;
}

int AGLSym_FindFirstDbSymbolEx(void *ProjHandle, int DBNo, DATA_DBSYM40 *Buff, char *Filter)
{
	Project *project = ProjHandle;
	if (project == NULL || project->current < 0)
		return -1;
	project->memberCursor = 0;
	project->memberDb = DBNo;
	Filter[0] = '\0';
	return nextMember(project, Buff);
}

int AGLSym_FindNextDbSymbolEx(void *ProjHandle, DATA_DBSYM40 *Buff)
{
	return nextMember(ProjHandle, Buff);
}

int AGLSym_FindCloseDbSymbol(void *ProjHandle)
{
	return ProjHandle == NULL ? -1 : 0;
}
