/* Stand-in for the payment-order reader library BPKnlApi.dll (a hardware device's API, not to be had
 * here), built as a native shared library with gcc under the same file name, BPKnlApi.dll, so the
 * client's own loading path (PaymentScanner.LoadLibrary: the ReaderDllPath setting, else
 * "BPKnlApi.dll") reaches it. Instead of scanning paper it hands back the payment order XML file it
 * is given: the file named by the environment variable BPKNLAPI_XML, else payment.xml in the folder
 * the client passes to ApiInit (the library's own folder). The file is UTF-8 text, the form the
 * runtime's LPStr marshalling reads back on this system; counts of characters it reports are
 * characters, not bytes, so the client's StringBuilder.ToString(0, count) holds.
 * Return codes as the client reads them: 0 success, 9 buffer too small (realCount: what is needed),
 * anything else an error whose text GetErrorStrS gives. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char folder[4096];
static char *data;          /* the XML read by GetApiData */
static long dataBytes;

static long chars(const char *s, long n)
{
    long c = 0;
    for (long i = 0; i < n; i++)
        if (((unsigned char)s[i] & 0xC0) != 0x80)
            c++;
    return c;
}

long ApiInit(const char *path)
{
    snprintf(folder, sizeof folder, "%s", path ? path : "");
    free(data);
    data = NULL;
    dataBytes = 0;
    return 0;
}

void HardwareBeep(int count)
{
    (void)count;
}

int GetVersion(int bufSize, char *buffer, int *realCount)
{
    static const char version[] = "BPKnlApi stand-in 1.0";
    *realCount = (int)strlen(version);
    if (bufSize < *realCount + 1)
        return 9;
    memcpy(buffer, version, *realCount + 1);
    return 0;
}

char *GetErrorStrS(int errCode)
{
    const char *text;
    switch (errCode)
    {
        case 0: text = "Нет ошибки"; break;
        case 2: text = "Файл платежного поручения не найден"; break;
        case 9: text = "Недостаточный размер буфера"; break;
        default: text = "Ошибка считывателя"; break;
    }
    return strdup(text); /* the runtime frees a returned string */
}

/* "Reads" the payment order: loads the given XML file. */
int GetApiData(int bufSize, char *buffer, int *realCount)
{
    char path[4200];
    const char *env = getenv("BPKNLAPI_XML");
    (void)bufSize;
    (void)buffer;
    if (env && *env)
        snprintf(path, sizeof path, "%s", env);
    else
        snprintf(path, sizeof path, "%s%spayment.xml", folder, *folder ? "/" : "");
    FILE *f = fopen(path, "rb");
    *realCount = 0;
    if (!f)
        return 2;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    free(data);
    data = malloc(n + 1);
    dataBytes = (long)fread(data, 1, n, f);
    data[dataBytes] = 0;
    fclose(f);
    *realCount = (int)chars(data, dataBytes);
    return 0;
}

/* The XML of the payment order read: none yet gives 0 characters. */
int GetXMLData(int bufSize, char *buffer, int *realCount)
{
    if (!data)
    {
        *realCount = 0;
        return 0;
    }
    if (bufSize < dataBytes + 1)
    {
        *realCount = (int)dataBytes + 1;
        return 9;
    }
    memcpy(buffer, data, dataBytes + 1);
    *realCount = (int)chars(data, dataBytes);
    return 0;
}

void ApiDone(void)
{
    free(data);
    data = NULL;
    dataBytes = 0;
}
