// Stand-in for bdrmf.dll, the native DRM library that 003's DrmDllHandler loads and calls through
// its exports bdrmWork/bdrmFree. Built by g++ as a shared object under the Windows file name, so
// Kernel32.LoadLibrary (dlopen) loads it from the application folder.
// bdrmWork takes the <Request> XML that DrmHandler.Request sends (one <Action> per queued action)
// and answers the <Response> that DrmHandler parses: per action Type, Result, ResultText and the
// action's RequestResult. Status, user, licence cache (GLC) and update list come from a data file:
// the file named by the environment variable BDRMF_DATA, else bdrmf.xml beside this library.
// Every licence grant is refused (activation request and key, registration import and export,
// unlock, upgrade, trial): no key is made, no serial is reported valid, the cache is never changed.
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <string>
#include <vector>
#include <dlfcn.h>
#include <sys/stat.h>
#include <unistd.h>

namespace {

struct Node
{
    std::string name, text;
    std::vector<Node> kids;

    const Node* child(const char* n) const
    {
        for (const Node& k : kids)
            if (strcasecmp(k.name.c_str(), n) == 0)
                return &k;
        return nullptr;
    }

    std::string value(const char* n) const
    {
        const Node* k = child(n);
        return k ? k->text : std::string();
    }

    Node& add(const char* n, const std::string& t = std::string())
    {
        kids.push_back(Node());
        kids.back().name = n;
        kids.back().text = t;
        return kids.back();
    }
};

void appendUtf8(std::string& o, unsigned long c)
{
    if (c < 0x80) o += (char)c;
    else if (c < 0x800) { o += (char)(0xC0 | (c >> 6)); o += (char)(0x80 | (c & 0x3F)); }
    else if (c < 0x10000) { o += (char)(0xE0 | (c >> 12)); o += (char)(0x80 | ((c >> 6) & 0x3F)); o += (char)(0x80 | (c & 0x3F)); }
    else { o += (char)(0xF0 | (c >> 18)); o += (char)(0x80 | ((c >> 12) & 0x3F)); o += (char)(0x80 | ((c >> 6) & 0x3F)); o += (char)(0x80 | (c & 0x3F)); }
}

std::string decode(const char* p, const char* e)
{
    std::string o;
    while (p < e)
    {
        const char* semi = (*p == '&') ? (const char*)memchr(p, ';', e - p) : nullptr;
        if (!semi) { o += *p++; continue; }
        std::string ent(p + 1, semi);
        if (ent == "lt") o += '<';
        else if (ent == "gt") o += '>';
        else if (ent == "amp") o += '&';
        else if (ent == "quot") o += '"';
        else if (ent == "apos") o += '\'';
        else if (ent.size() > 1 && ent[0] == '#')
            appendUtf8(o, ent[1] == 'x' ? strtoul(ent.c_str() + 2, nullptr, 16) : strtoul(ent.c_str() + 1, nullptr, 10));
        else o.append(p, semi + 1);
        p = semi + 1;
    }
    return o;
}

bool startsWith(const char* p, const char* e, const char* s)
{
    size_t n = strlen(s);
    return (size_t)(e - p) >= n && memcmp(p, s, n) == 0;
}

// Skips declarations, comments and white space before an element.
void skipMisc(const char*& p, const char* e)
{
    for (;;)
    {
        while (p < e && isspace((unsigned char)*p)) p++;
        const char* close = nullptr;
        if (startsWith(p, e, "<?")) close = strstr(p, "?>");
        else if (startsWith(p, e, "<!--")) close = strstr(p, "-->");
        else if (startsWith(p, e, "<!")) close = strchr(p, '>');
        else return;
        p = close ? close + (close[0] == '>' ? 1 : (close[0] == '?' ? 2 : 3)) : e;
    }
}

// Reads one element with its children; attributes are skipped and prefixes dropped.
bool parseElement(const char*& p, const char* e, Node& n)
{
    if (p >= e || *p != '<') return false;
    const char* s = ++p;
    while (p < e && !isspace((unsigned char)*p) && *p != '/' && *p != '>') p++;
    n.name.assign(s, p);
    size_t colon = n.name.find(':');
    if (colon != std::string::npos) n.name.erase(0, colon + 1);
    char quote = 0;
    while (p < e && (quote || *p != '>'))
    {
        if (quote) { if (*p == quote) quote = 0; }
        else if (*p == '"' || *p == '\'') quote = *p;
        p++;
    }
    if (p >= e) return false;
    bool empty = p[-1] == '/';
    p++;
    if (empty) return true;
    for (;;)
    {
        const char* t = p;
        while (p < e && *p != '<') p++;
        n.text += decode(t, p);
        if (p >= e) return false;
        if (startsWith(p, e, "</"))
        {
            const char* close = (const char*)memchr(p, '>', e - p);
            if (!close) return false;
            p = close + 1;
            size_t a = n.text.find_first_not_of(" \t\r\n"), b = n.text.find_last_not_of(" \t\r\n");
            n.text = a == std::string::npos ? std::string() : n.text.substr(a, b - a + 1);
            return true;
        }
        if (startsWith(p, e, "<![CDATA["))
        {
            const char* close = strstr(p, "]]>");
            if (!close) return false;
            n.text.append(p + 9, close);
            p = close + 3;
        }
        else if (startsWith(p, e, "<!--") || startsWith(p, e, "<?"))
        {
            skipMisc(p, e);
        }
        else
        {
            n.kids.push_back(Node());
            if (!parseElement(p, e, n.kids.back())) return false;
        }
    }
}

std::string escape(const std::string& s)
{
    std::string o;
    for (char c : s)
    {
        if (c == '<') o += "&lt;";
        else if (c == '>') o += "&gt;";
        else if (c == '&') o += "&amp;";
        else o += c;
    }
    return o;
}

void write(const Node& n, std::string& o)
{
    o += "<" + n.name + ">" + escape(n.text);
    for (const Node& k : n.kids) write(k, o);
    o += "</" + n.name + ">";
}

bool loadFile(const std::string& path, std::string& out)
{
    FILE* f = fopen(path.c_str(), "rb");
    if (!f) return false;
    char buf[65536];
    size_t n;
    while ((n = fread(buf, 1, sizeof buf, f)) > 0) out.append(buf, n);
    fclose(f);
    return true;
}

// The data file: BDRMF_DATA, else bdrmf.xml in the folder of this library.
Node loadData()
{
    std::string path;
    const char* env = getenv("BDRMF_DATA");
    if (env && *env) path = env;
    else
    {
        Dl_info info;
        if (dladdr((void*)&loadData, &info) && info.dli_fname)
        {
            path = info.dli_fname;
            size_t slash = path.rfind('/');
            path = (slash == std::string::npos ? std::string() : path.substr(0, slash + 1)) + "bdrmf.xml";
        }
    }
    Node data;
    std::string xml;
    if (!path.empty() && loadFile(path, xml))
    {
        const char* p = xml.c_str();
        const char* e = p + xml.size();
        skipMisc(p, e);
        if (!parseElement(p, e, data)) data = Node();
    }
    return data;
}

// The computer's GUID: the one in the licence cache, else one made from the machine id.
std::string machineGuid(const Node& glc)
{
    const Node* g = glc.child("GUID");
    if (g && !g->value("GUID").empty()) return g->value("GUID");
    std::string id;
    loadFile("/etc/machine-id", id);
    std::string hex;
    for (char c : id) if (isxdigit((unsigned char)c)) hex += c;
    if (hex.size() < 32) return std::string();
    return hex.substr(0, 8) + "-" + hex.substr(8, 4) + "-" + hex.substr(12, 4) + "-" + hex.substr(16, 4) + "-" + hex.substr(20, 12);
}

// The Windows user SID has no Unix twin; a Unix user is named S-1-22-1-<uid>, as Samba does.
std::string userSid()
{
    return "S-1-22-1-" + std::to_string((unsigned long)getuid());
}

unsigned long crc32File(const std::string& path, long& size)
{
    static unsigned long table[256];
    if (!table[1])
        for (unsigned long i = 0; i < 256; i++)
        {
            unsigned long c = i;
            for (int k = 0; k < 8; k++) c = (c & 1) ? 0xEDB88320UL ^ (c >> 1) : c >> 1;
            table[i] = c;
        }
    std::string bytes;
    size = loadFile(path, bytes) ? (long)bytes.size() : -1;
    unsigned long crc = 0xFFFFFFFFUL;
    for (unsigned char b : bytes) crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
    return crc ^ 0xFFFFFFFFUL;
}

// The modules of the data file's update list, for the module asked (all when none); sizes and
// checksums missing in the list are taken from the file in the module's SourceDir.
Node checkUpdate(const Node& data, const Node& action)
{
    Node list;
    list.name = "ModuleUpdateInfo";
    const Node* request = action.child("RequestParameter");
    std::string module = request ? request->value("Module") : std::string();
    const Node* updates = data.child("Updates");
    if (!updates) return list;
    for (const Node& m : updates->kids)
    {
        if (!module.empty() && strcasecmp(m.value("ModuleName").c_str(), module.c_str()) != 0) continue;
        Node info = m;
        std::string dir = info.value("SourceDir");
        for (size_t i = info.kids.size(); i-- > 0;)
            if (info.kids[i].name == "SourceDir" || info.kids[i].name == "PatchSize") info.kids.erase(info.kids.begin() + i);
        Node* files = nullptr;
        for (Node& k : info.kids) if (k.name == "Files") files = &k;
        long total = 0;
        if (files && strcasecmp(action.value("GetFileList").c_str(), "true") != 0)
            files->kids.clear();
        else if (files)
            for (Node& f : files->kids)
            {
                if (f.value("Size").empty() && !dir.empty())
                {
                    long size;
                    char crc[16];
                    snprintf(crc, sizeof crc, "%08lX", crc32File(dir + "/" + f.value("FileName"), size));
                    if (size >= 0) { f.add("CRC32", crc); f.add("Size", std::to_string(size)); }
                }
                total += atol(f.value("Size").c_str());
            }
        info.add("PatchSize", std::to_string(total));
        list.kids.push_back(info);
    }
    return list;
}

const char* const GRANTS[] = {
    "DoActivation", "DoRegistration", "DoUnlock", "DoPremRegistration", "DoUpgrade", "DoTrial",
    "CreateTrial", "HandleRegistration", "DoSaveSerial", "DoPostUpgrade", "DoClientParameter" };

// Answers one action: fills the request result and returns the result code (0 = done).
int answer(const Node& data, const Node& action, Node& result, std::string& text)
{
    std::string type = action.value("Type");
    const Node* cache = data.child("GLC");
    Node glc = cache ? *cache : Node();
    glc.name = "GLC";
    if (action.value("ProgKey").empty()) { text = "No ProgKey given"; return -3; }

    if (type == "GetUserDef")
    {
        Node& user = result.add("User");
        std::string sid = userSid();
        const Node* users = glc.child("Users");
        if (users)
            for (const Node& u : users->kids)
                if (u.value("WinUserSID") == sid)
                {
                    user.add("PostalCode", u.value("PostalCode"));
                    user.add("UserID", u.value("UserID"));
                    user.add("Password", u.value("Password"));
                }
        user.add("WinUserSID", sid);
        return 0;
    }
    if (type == "GetSerial")
    {
        std::string serial = action.value("Serial");
        const Node* items = glc.child("Items");
        if (items)
            for (const Node& item : items->kids)
                if (strcasecmp(item.value("ID").c_str(), action.value("ProductLineID").c_str()) == 0 && !item.value("Serial").empty())
                    serial = item.value("Serial");
        result.add("SerialValid", "false");
        result.add("Serial", serial);
        return 0;
    }
    if (type == "GetGUID")
    {
        std::string guid = machineGuid(glc);
        if (guid.empty()) { text = "No computer GUID available"; return -4; }
        result.add("GetGUID", guid);
        return 0;
    }
    if (type == "GetGLC")
    {
        if (!glc.child("GUID")) glc.add("GUID").add("GUID", machineGuid(glc));
        result.kids.push_back(glc);
        return 0;
    }
    if (type == "CheckUpdate")
    {
        result.add("CheckUpdate").kids.push_back(checkUpdate(data, action));
        return 0;
    }
    if (type == "CheckActivation")
    {
        result.add("CheckActivation", "false");
        return 0;
    }
    if (type == "GetActivation")
    {
        result.add("ShowWBC", "true");
        return 0;
    }
    if (type == "DoCreateActivationRequest")
    {
        text = "Activation refused: this DRM stand-in grants no licence";
        return 1001;
    }
    if (type == "DoInsertActivationKey")
    {
        text = "Activation key refused: this DRM stand-in grants no licence";
        return 1002;
    }
    if (type == "ImportRegistration" || type == "ExportRegistration")
    {
        text = "Registration refused: this DRM stand-in holds and signs no registration";
        return 1003;
    }
    for (const char* grant : GRANTS)
        if (type == grant)
        {
            text = "Refused: this DRM stand-in grants no licence";
            return 1004;
        }
    text = "Unknown action \"" + type + "\"";
    return -2;
}

} // namespace

extern "C" char* bdrmWork(const unsigned char* input, int callbackId, int callback)
{
    (void)callbackId;
    (void)callback;
    // The request comes without its length: it ends with the root's end tag.
    const char* p = (const char*)input;
    const char* e = p;
    const char* endTag = "</Request>";
    while (*e && strncmp(e, endTag, 10) != 0) e++;
    if (*e) e += 10;

    std::string out = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Response>";
    Node request;
    skipMisc(p, e);
    if (!parseElement(p, e, request) || request.name != "Request" || !request.child("Action"))
    {
        out += "<Result>-1</Result><ResultText>Invalid request</ResultText>";
    }
    else
    {
        Node data = loadData();
        for (const Node& action : request.kids)
        {
            if (action.name != "Action") continue;
            Node response;
            response.name = "Action";
            response.add("Type", action.value("Type"));
            Node result;
            result.name = "RequestResult";
            std::string text = "OK";
            int code = answer(data, action, result, text);
            response.add("Result", std::to_string(code));
            response.add("ResultText", text);
            response.kids.push_back(result);
            write(response, out);
        }
    }
    out += "</Response>";
    return strdup(out.c_str());
}

extern "C" void bdrmFree(char* answer)
{
    free(answer);
}
