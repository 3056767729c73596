/* Stand-in for the native vault library (Delphi DLL with TresorPin/TresorTan/TresorVerwaltung/TresorService,
 * not available): keeps vaults as files (user, password, entries, services) and answers the managed vault
 * manager's calls without any dialog. A dialog the real library would show (admin, new PIN/TAN input) is
 * answered "not implemented". The list of registered vaults is a text file, $DATENTRESOR_REGISTRY or
 * ~/.datentresor.reg. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DT_OK 0
#define DT_ERROR -100
#define DT_ENTRY_EXISTS -107
#define DT_ENTRY_NOT_EXISTS -108
#define DT_ENTRY_FULL -110
#define DT_ENTRY_EMPTY -111
#define DT_WRITE_DATA -112
#define DT_READ_DATA -113
#define DT_FILE_EXISTS -114
#define DT_FILE_NOT_EXISTS -115
#define DT_IS_CLOSE -116
#define DT_IS_OPEN -117
#define DT_USERDATA -118
#define DT_NOT_IMPLEMENTED -129
#define DT_REGISTER -131
#define DT_TAN_NOT_FOUND -134

/* The records as the managed side marshals them (016 Struct.cs). */
typedef struct { int Zugriffklasse; char BankName[50]; char KtoNr[32]; char BLZ[32]; char LKZ[8]; char Merkmal[32];
    char DlgText[200]; int TypePin; short MinLengthPin, MaxLengthPin; int TypeTan; short MinLengthTan, MaxLengthTan;
    int TanFindMode; short TanID; signed char TanListID; unsigned char dummy; } TInputData;
typedef struct { char Pin[24]; char TAN[16]; int TanID; signed char TanListID; unsigned char dummy[3]; } TOutputData;
typedef struct { int ServiceID; char Servicename[19]; char Username[12]; char Pwd[12]; } TServiceEntry;
typedef struct { char Name[32]; int Art; char Pin[24]; char KtoNr[32]; char BLZ[32]; char Merkmal[32]; char TANs[800];
    int ID; int Server; int KontoKey; } TTresorItem;
typedef struct { char Name[64]; char Path[256]; char Username[24]; char Password[24]; } TTresorNewData;
typedef struct { char Name[64]; char Path[256]; char Username[24]; char OldPassword[24]; char NewPassword[24]; } TTresorNewDataEx;

/* Actions, as the managed side names them (DDTTresorManager). */
enum { tnCreateTresor = 1, tnOpenTresor, tnCloseTresor, tnDeleteTresor, tnChangeSVPassword, tnRegisterTresor,
    tnDeregisterTresor, tnGetRegistered, tnIsOpen, tnInsertEntry, tnDeleteEntry, tnExistsEntry, tnChangePin, tnAdmin };
enum { tpGetPin = 1, tpGetNewPin, tpPinAvailable, tpRestoreLastPin };
enum { ttGetTan = 1, ttGetNewTan, ttTanAvailable, ttTanPresent, ttRestoreLastTan };
enum { tsCreate = 1, tsGet, tsExists, tsDelete };

#define MAX_ITEMS 256
#define MAX_SERVICES 64
static const char MAGIC[4] = { 'D', 'T', 'S', '1' };

static int isOpen;
static TTresorNewData tresor;
static TTresorItem items[MAX_ITEMS];
static int itemCount;
static TServiceEntry services[MAX_SERVICES];
static int serviceCount;
static char lastTan[16];
static int lastTanItem = -1;

static void filePath(const TTresorNewData *t, char *out, size_t size)
{
    snprintf(out, size, "%s/%s.dts", t->Path, t->Name);
}

static int save(void)
{
    char path[400];
    FILE *f;
    filePath(&tresor, path, sizeof path);
    f = fopen(path, "wb");
    if (!f) return DT_WRITE_DATA;
    fwrite(MAGIC, 1, 4, f);
    fwrite(&tresor, sizeof tresor, 1, f);
    fwrite(&itemCount, sizeof itemCount, 1, f);
    fwrite(items, sizeof(TTresorItem), itemCount, f);
    fwrite(&serviceCount, sizeof serviceCount, 1, f);
    fwrite(services, sizeof(TServiceEntry), serviceCount, f);
    return fclose(f) == 0 ? DT_OK : DT_WRITE_DATA;
}

/* Reads a vault file into memory when user and password match. */
static int load(const TTresorNewData *t)
{
    char path[400], magic[4];
    TTresorNewData stored;
    FILE *f;
    int ok;
    filePath(t, path, sizeof path);
    f = fopen(path, "rb");
    if (!f) return DT_FILE_NOT_EXISTS;
    ok = fread(magic, 1, 4, f) == 4 && memcmp(magic, MAGIC, 4) == 0 && fread(&stored, sizeof stored, 1, f) == 1;
    if (ok && (strcmp(stored.Username, t->Username) != 0 || strcmp(stored.Password, t->Password) != 0)) {
        fclose(f);
        return DT_USERDATA;
    }
    ok = ok && fread(&itemCount, sizeof itemCount, 1, f) == 1 && itemCount >= 0 && itemCount <= MAX_ITEMS
        && fread(items, sizeof(TTresorItem), itemCount, f) == (size_t)itemCount
        && fread(&serviceCount, sizeof serviceCount, 1, f) == 1 && serviceCount >= 0 && serviceCount <= MAX_SERVICES
        && fread(services, sizeof(TServiceEntry), serviceCount, f) == (size_t)serviceCount;
    fclose(f);
    if (!ok) return DT_READ_DATA;
    tresor = stored;
    isOpen = 1;
    return DT_OK;
}

static void registryPath(char *out, size_t size)
{
    const char *env = getenv("DATENTRESOR_REGISTRY");
    if (env && *env) snprintf(out, size, "%s", env);
    else snprintf(out, size, "%s/.datentresor.reg", getenv("HOME") ? getenv("HOME") : ".");
}

/* Registry: one vault a line, "name<TAB>path". index >= 0 reads that line into t; name != NULL removes it. */
static int registry(int index, TTresorNewData *t, const char *removeName)
{
    char path[400], line[400], rest[64 * 400];
    FILE *f;
    int n = 0, found = DT_ENTRY_NOT_EXISTS;
    size_t used = 0;
    registryPath(path, sizeof path);
    f = fopen(path, "r");
    if (!f) return DT_ENTRY_NOT_EXISTS;
    rest[0] = 0;
    while (fgets(line, sizeof line, f)) {
        char *tab = strchr(line, '\t'), *nl = strchr(line, '\n');
        if (nl) *nl = 0;
        if (!tab) continue;
        *tab = 0;
        if (removeName) {
            if (strcmp(line, removeName) == 0) { found = DT_OK; continue; }
            used += snprintf(rest + used, sizeof rest - used, "%s\t%s\n", line, tab + 1);
        } else if (n++ == index) {
            memset(t, 0, sizeof *t);
            snprintf(t->Name, sizeof t->Name, "%s", line);
            snprintf(t->Path, sizeof t->Path, "%s", tab + 1);
            found = DT_OK;
            break;
        }
    }
    fclose(f);
    if (removeName && found == DT_OK) {
        f = fopen(path, "w");
        if (!f) return DT_REGISTER;
        fputs(rest, f);
        fclose(f);
    }
    return found;
}

static int findItem(const TTresorItem *key)
{
    int i;
    for (i = 0; i < itemCount; i++)
        if (items[i].Art == key->Art && strcmp(items[i].KtoNr, key->KtoNr) == 0 && strcmp(items[i].BLZ, key->BLZ) == 0
            && strcmp(items[i].Merkmal, key->Merkmal) == 0)
            return i;
    return -1;
}

static int findInput(const TInputData *in)
{
    TTresorItem key;
    memset(&key, 0, sizeof key);
    key.Art = in->Zugriffklasse;
    memcpy(key.KtoNr, in->KtoNr, sizeof key.KtoNr);
    memcpy(key.BLZ, in->BLZ, sizeof key.BLZ);
    memcpy(key.Merkmal, in->Merkmal, sizeof key.Merkmal);
    return findItem(&key);
}

int TresorVerwaltung(int action, void *data)
{
    TTresorNewData *t = data;
    TTresorItem *item = data;
    int i;
    char path[400];
    FILE *f;
    switch (action) {
    case tnCreateTresor:
        filePath(t, path, sizeof path);
        if ((f = fopen(path, "rb"))) { fclose(f); return DT_FILE_EXISTS; }
        tresor = *t; itemCount = 0; serviceCount = 0; isOpen = 1;
        return save();
    case tnOpenTresor:
        if (isOpen) return DT_IS_OPEN;
        return load(t);
    case tnCloseTresor:
        if (!isOpen) return DT_IS_CLOSE;
        isOpen = 0; itemCount = 0; serviceCount = 0;
        return DT_OK;
    case tnDeleteTresor:
        if ((i = load(t)) != DT_OK) return i;
        isOpen = 0;
        filePath(t, path, sizeof path);
        return remove(path) == 0 ? DT_OK : DT_ERROR;
    case tnChangeSVPassword: {
        TTresorNewDataEx *x = data;
        TTresorNewData old;
        memset(&old, 0, sizeof old);
        memcpy(old.Name, x->Name, sizeof old.Name); memcpy(old.Path, x->Path, sizeof old.Path);
        memcpy(old.Username, x->Username, sizeof old.Username); memcpy(old.Password, x->OldPassword, sizeof old.Password);
        if (isOpen) return DT_IS_OPEN;
        if ((i = load(&old)) != DT_OK) return i;
        memcpy(tresor.Password, x->NewPassword, sizeof tresor.Password);
        i = save();
        isOpen = 0;
        return i;
    }
    case tnRegisterTresor:
        registry(-1, NULL, t->Name);
        registryPath(path, sizeof path);
        if (!(f = fopen(path, "a"))) return DT_REGISTER;
        fprintf(f, "%s\t%s\n", t->Name, t->Path);
        fclose(f);
        return DT_OK;
    case tnDeregisterTresor:
        return registry(-1, NULL, t->Name);
    case tnIsOpen:
        return isOpen ? DT_IS_OPEN : DT_IS_CLOSE;
    case tnAdmin:
        return DT_NOT_IMPLEMENTED;
    }
    if (!isOpen) return DT_IS_CLOSE;
    i = findItem(item);
    switch (action) {
    case tnInsertEntry:
        if (i >= 0) { items[i] = *item; return save(); }
        if (itemCount >= MAX_ITEMS) return DT_ENTRY_FULL;
        item->ID = itemCount + 1;
        items[itemCount++] = *item;
        return save();
    case tnDeleteEntry:
        if (i < 0) return DT_ENTRY_NOT_EXISTS;
        items[i] = items[--itemCount];
        return save();
    case tnExistsEntry:
        return i < 0 ? DT_ENTRY_NOT_EXISTS : DT_OK;
    case tnChangePin:
        if (i < 0) return DT_ENTRY_NOT_EXISTS;
        memcpy(items[i].Pin, item->Pin, sizeof items[i].Pin);
        return save();
    }
    return DT_ERROR;
}

/* Index-th registered vault (name and path). */
int TresorRegistered(int index, TTresorNewData *t)
{
    return registry(index, t, NULL);
}

int TresorPin(int action, TInputData *in, TOutputData *out)
{
    int i;
    if (action == tpRestoreLastPin) return DT_OK;
    if (action == tpGetNewPin) return DT_NOT_IMPLEMENTED;
    if (!isOpen) return DT_IS_CLOSE;
    if ((i = findInput(in)) < 0) return DT_ENTRY_NOT_EXISTS;
    if (!items[i].Pin[0]) return DT_ENTRY_EMPTY;
    if (action == tpGetPin) memcpy(out->Pin, items[i].Pin, sizeof out->Pin);
    return DT_OK;
}

/* TANs of an entry: separated by ';', a used one is removed from the list. Its number is its position (1-based). */
static int nthTan(const char *list, int n, char *tan)
{
    int k = 1;
    const char *p = list;
    while (*p) {
        const char *end = strchr(p, ';');
        size_t len = end ? (size_t)(end - p) : strlen(p);
        if (len > 0 && (n == 0 || k == n)) {
            if (tan) { memset(tan, 0, 16); memcpy(tan, p, len < 15 ? len : 15); }
            return k;
        }
        if (len > 0) k++;
        if (!end) break;
        p = end + 1;
    }
    return 0;
}

int TresorTan(int action, TInputData *in, TOutputData *out)
{
    int i, k, count = 0;
    char *p;
    if (!isOpen) return DT_IS_CLOSE;
    if (action == ttRestoreLastTan) {
        if (lastTanItem < 0 || lastTanItem >= itemCount) return DT_TAN_NOT_FOUND;
        p = items[lastTanItem].TANs;
        if (strlen(p) + strlen(lastTan) + 2 > sizeof items[lastTanItem].TANs) return DT_ENTRY_FULL;
        memmove(p + strlen(lastTan) + 1, p, strlen(p) + 1);
        memcpy(p, lastTan, strlen(lastTan));
        p[strlen(lastTan)] = ';';
        lastTanItem = -1;
        return save();
    }
    if ((i = findInput(in)) < 0) return DT_ENTRY_NOT_EXISTS;
    while (nthTan(items[i].TANs, count + 1, NULL)) count++;
    switch (action) {
    case ttTanAvailable:
    case ttTanPresent:
        out->TanID = count;
        return count > 0 ? DT_OK : DT_TAN_NOT_FOUND;
    case ttGetTan:
        k = nthTan(items[i].TANs, in->TanID, out->TAN);
        if (!k) return DT_TAN_NOT_FOUND;
        out->TanID = k;
        return DT_OK;
    case ttGetNewTan:
        if (!nthTan(items[i].TANs, 0, out->TAN)) return DT_TAN_NOT_FOUND;
        out->TanID = 1;
        memcpy(lastTan, out->TAN, sizeof lastTan);
        lastTanItem = i;
        p = strchr(items[i].TANs, ';');
        if (p) memmove(items[i].TANs, p + 1, strlen(p + 1) + 1); else items[i].TANs[0] = 0;
        return save();
    }
    return DT_ERROR;
}

int TresorService(int action, TServiceEntry *entry)
{
    int i;
    if (!isOpen) return DT_IS_CLOSE;
    for (i = 0; i < serviceCount; i++)
        if (services[i].ServiceID == entry->ServiceID) break;
    switch (action) {
    case tsCreate:
        if (i < serviceCount) return DT_ENTRY_EXISTS;
        if (serviceCount >= MAX_SERVICES) return DT_ENTRY_FULL;
        services[serviceCount++] = *entry;
        return save();
    case tsGet:
        if (i == serviceCount) return DT_ENTRY_NOT_EXISTS;
        *entry = services[i];
        return DT_OK;
    case tsExists:
        return i < serviceCount ? DT_OK : DT_ENTRY_NOT_EXISTS;
    case tsDelete:
        if (i == serviceCount) return DT_ENTRY_NOT_EXISTS;
        services[i] = services[--serviceCount];
        return save();
    }
    return DT_ERROR;
}
