/* Stand-in for the two Windows calls the driver makes, reached through the Mono dllmaps in
   SIES7TCP.dll.config: user32 MessageBeep (makes no sound, reports success) and kernel32
   GetPrivateProfileInt (reads an integer from an INI file). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

int MessageBeep(unsigned int type)
{
	(void)type;
	return 1;
}

static char *trim(char *s)
{
	char *end;
	while (isspace((unsigned char)*s))
		s++;
	end = s + strlen(s);
	while (end > s && isspace((unsigned char)end[-1]))
		*--end = '\0';
	return s;
}

/* The value of Key in [AppName] of FileName, or Default when the file, section or key is missing. */
unsigned int GetPrivateProfileInt(const char *AppName, const char *KeyName, int Default, const char *FileName)
{
	char line[512];
	int inSection = 0;
	unsigned int result = (unsigned int)Default;
	FILE *file = fopen(FileName, "r");
	if (file == NULL)
		return result;
	while (fgets(line, sizeof line, file) != NULL)
	{
		char *text = trim(line);
		char *equals;
		if (*text == '[')
		{
			char *close = strchr(text, ']');
			if (close != NULL)
				*close = '\0';
			inSection = strcasecmp(trim(text + 1), AppName) == 0;
			continue;
		}
		equals = strchr(text, '=');
		if (!inSection || equals == NULL || *text == ';')
			continue;
		*equals = '\0';
		if (strcasecmp(trim(text), KeyName) == 0)
		{
			result = (unsigned int)strtol(trim(equals + 1), NULL, 10);
			break;
		}
	}
	fclose(file);
	return result;
}
