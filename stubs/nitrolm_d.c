/*
 * Stand-in for the native licensing library that src/NitroNativeWrapper.cs imports
 * ("nitrolm_d.dll"), and for the licence server behind it, neither of which can be had here.
 * It keeps its local state for real (product keys, proxy, usage counters, user file, manual
 * licence requests) and refuses every licence: the licence server grants none, and every
 * request that only that server answers gets RESPONSE_NO_CONNECT. No key, licence, user or
 * value is ever made up.
 *
 * Built with gcc into a shared library under the file name nitrolm_d.dll (see nitrolm_d.targets).
 */
#include <netdb.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

/* Response codes, as in src/NLMConstants.cs. */
#define RESPONSE_OK 0
#define RESPONSE_MISSINGINPUT 1
#define RESPONSE_INVALID_LICENSE 6
#define RESPONSE_NO_CONNECT 26
#define RESPONSE_INVALID_FILE 32
#define RESPONSE_BAD_MANUAL_REQ 47
#define RESPONSE_CANT_WRITE_FILE 82
#define CONNECT_OK 500
#define CONNECT_FAILED 501
#define CONNECT_NO_PROXY 502
#define CONNECT_BAD_HOST_DNS 504

/* Layouts, as the wrapper reads them. */
typedef struct { char *name; char *value; } NameValue;
typedef struct { int size; NameValue *data; } NameValueList;
typedef struct { char productCode[256]; char productDescription[256]; } Product;

typedef struct Entry {
    char *product;
    unsigned char *key;
    int len;
    int count;
    struct Entry *next;
} Entry;

static Entry *keys;
static Entry *counters;
static char *proxy_host, *proxy_user, *proxy_password;
static int proxy_port;
static int debug;

static int empty(const char *s) { return s == NULL || *s == '\0'; }

static char *copy(const char *s) { return strdup(s ? s : ""); }

static Entry *find(Entry *list, const char *product)
{
    for (; list != NULL; list = list->next)
        if (product != NULL && strcmp(list->product, product) == 0)
            return list;
    return NULL;
}

static Entry *find_or_add(Entry **list, const char *product)
{
    Entry *e = find(*list, product);
    if (e == NULL) {
        e = calloc(1, sizeof(Entry));
        e->product = copy(product);
        e->next = *list;
        *list = e;
    }
    return e;
}

static int answer(const char *call, int code)
{
    if (debug)
        fprintf(stderr, "nitrolm_d stand-in: %s -> %d\n", call, code);
    return code;
}

/* A call that needs a licence: none is ever held here. */
static int no_licence(const char *call, void **out)
{
    if (out != NULL)
        *out = NULL;
    return answer(call, RESPONSE_INVALID_LICENSE);
}

/* A request that only the licence server answers: there is none here. */
static int no_server(const char *call, const char *first, void **out)
{
    if (out != NULL)
        *out = NULL;
    return answer(call, empty(first) ? RESPONSE_MISSINGINPUT : RESPONSE_NO_CONNECT);
}

/* Local work */

void addProductKey(const char *product, const void *key, int len)
{
    if (product == NULL || key == NULL || len < 0)
        return;
    Entry *e = find_or_add(&keys, product);
    free(e->key);
    e->key = malloc(len ? len : 1);
    memcpy(e->key, key, len);
    e->len = len;
}

int hasServerKey(const char *product) { return find(keys, product) != NULL; }

static void clear_proxy_fields(void)
{
    free(proxy_host);
    free(proxy_user);
    free(proxy_password);
    proxy_host = proxy_user = proxy_password = NULL;
    proxy_port = 0;
}

void setProxy(const char *host, int port, const char *user, const char *pwd)
{
    clear_proxy_fields();
    proxy_host = copy(host);
    proxy_port = port;
    proxy_user = copy(user);
    proxy_password = copy(pwd);
}

void clearProxy(void) { clear_proxy_fields(); }

int testConnection2(const char *host, int port, const char *user, const char *password)
{
    struct addrinfo hints = {0}, *found, *a;
    char service[16];
    int result = CONNECT_FAILED;
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    snprintf(service, sizeof service, "%d", port);
    if (getaddrinfo(host, service, &hints, &found) != 0)
        return CONNECT_BAD_HOST_DNS;
    for (a = found; a != NULL && result != CONNECT_OK; a = a->ai_next) {
        int s = socket(a->ai_family, a->ai_socktype, a->ai_protocol);
        if (s < 0)
            continue;
        if (connect(s, a->ai_addr, a->ai_addrlen) == 0)
            result = CONNECT_OK;
        close(s);
    }
    freeaddrinfo(found);
    return result;
}

int testConnection1(int useProxy)
{
    if (!useProxy)
        return CONNECT_FAILED; /* the licence server is not here */
    if (proxy_host == NULL)
        return CONNECT_NO_PROXY;
    return testConnection2(proxy_host, proxy_port, proxy_user, proxy_password);
}

int incUsageCounter(const char *product)
{
    find_or_add(&counters, product)->count++;
    return RESPONSE_OK;
}

int readUsageCounter(const char *product)
{
    Entry *e = find(counters, product);
    return e ? e->count : 0;
}

int setUserFile(const char *product, const char *file)
{
    FILE *f = empty(file) ? NULL : fopen(file, "a");
    if (f == NULL)
        return RESPONSE_INVALID_FILE;
    fclose(f);
    return RESPONSE_OK;
}

int getManualLicense(const char *product, const char *version, const char *market_source,
                     const char *outDirName, const char *outFileName, NameValueList **out)
{
    static const char *names[] = {"product", "version", "market_source", "file"};
    const char *values[4] = {product, version, market_source, NULL};
    char *path, *full;
    FILE *f;
    int i;
    *out = NULL;
    if (empty(product) || empty(outFileName))
        return RESPONSE_MISSINGINPUT;
    path = malloc(strlen(outDirName ? outDirName : "") + strlen(outFileName) + 2);
    sprintf(path, "%s%s%s", empty(outDirName) ? "" : outDirName, empty(outDirName) ? "" : "/", outFileName);
    f = fopen(path, "w");
    if (f == NULL) {
        free(path);
        return RESPONSE_CANT_WRITE_FILE;
    }
    fprintf(f, "product=%s|version=%s|market_source=%s", product, version ? version : "",
            market_source ? market_source : "");
    fclose(f);
    full = realpath(path, NULL);
    values[3] = full ? full : path;

    *out = malloc(sizeof(NameValueList));
    (*out)->size = 4;
    (*out)->data = malloc(4 * sizeof(NameValue));
    for (i = 0; i < 4; i++) {
        (*out)->data[i].name = copy(names[i]);
        (*out)->data[i].value = copy(values[i]);
    }
    free(full);
    free(path);
    return RESPONSE_OK;
}

int applyManualLicense(const char *message)
{
    /* Only the licence server could have issued a response, and it issues none. */
    return empty(message) ? RESPONSE_MISSINGINPUT : RESPONSE_BAD_MANUAL_REQ;
}

void enableDebug(void) { debug = 1; }

void enableBackgroundProcessing(void)
{
    if (debug)
        fprintf(stderr, "nitrolm_d stand-in: enableBackgroundProcessing: no licence server, nothing runs in the background\n");
}

void gracefulShutdown(void)
{
    while (keys != NULL) {
        Entry *next = keys->next;
        free(keys->product);
        free(keys->key);
        free(keys);
        keys = next;
    }
    clear_proxy_fields();
}

void *freeUserValues(NameValueList *list)
{
    int i;
    if (list != NULL) {
        for (i = 0; i < list->size; i++) {
            free(list->data[i].name);
            free(list->data[i].value);
        }
        free(list->data);
        free(list);
    }
    return NULL;
}

/* The stand-in hands out no key, message, external value or licence record: these free what
   they are given, and listLocalLicenses' empty buffer. */
void *freeBuffer(void *p) { free(p); return NULL; }
void *freeKey(void *p) { free(p); return NULL; }
void *freeMessages(void *p) { free(p); return NULL; }
void *freeExternalValues(void *p) { free(p); return NULL; }
void *freeLicenseInfo(void *p) { free(p); return NULL; }

/* No licence is ever held here */

int validate(const char *product, const char *version)
{
    if (empty(product))
        return answer("validate", RESPONSE_MISSINGINPUT);
    return no_licence("validate", NULL);
}

int checkUsageCounter(const char *product) { return no_licence("checkUsageCounter", NULL); }

int renewLicense(const char *product, const char *version, int days)
{
    return no_licence("renewLicense", NULL);
}

int refreshLicense(const char *product, const char *version)
{
    return no_licence("refreshLicense", NULL);
}

int releaseLicense(const char *product, const char *version, int serveronly)
{
    return no_licence("releaseLicense", NULL);
}

int forceAutoRenew(const char *skipProduct) { return no_licence("forceAutoRenew", NULL); }

int setUserVar(const char *product, const char *varname, const char *value, int logOnly)
{
    return no_licence("setUserVar", NULL);
}

int logVariables(const char *product, const char *report, char **varnames, int varcount)
{
    return no_licence("logVariables", NULL);
}

int forceLogSync(const char *product) { return no_licence("forceLogSync", NULL); }

int getUserVariable(const char *product, const char *varname, void **outVals)
{
    return no_licence("getUserVariable", outVals);
}

int getCustomValues(const char *version, const char *product, void **customValues)
{
    return no_licence("getCustomValues", customValues);
}

int getSessionData(const char *version, const char *appid, void **outVals)
{
    return no_licence("getSessionData", outVals);
}

void *getLicenseInfo(const char *product)
{
    no_licence("getLicenseInfo", NULL);
    return NULL;
}

void *getCustomValue(const char *version, const char *product, const char *varname)
{
    no_licence("getCustomValue", NULL);
    return NULL;
}

void *getExternalValues(const char *product)
{
    no_licence("getExternalValues", NULL);
    return NULL;
}

int hasLicenses(void)
{
    no_licence("hasLicenses", NULL);
    return 0;
}

void *listLocalLicenses(int *size)
{
    no_licence("listLocalLicenses", NULL);
    *size = 0;
    return calloc(1, sizeof(Product));
}

/* Requests that only the licence server answers */

int getLicense(const char *email, const char *password, const char *company, const char *product,
               const char *version, const char *type, int days, const char *market_source, int useQueue)
{
    return no_server("getLicense", email, NULL);
}

int getLicenseDefault(const char *email, const char *password, const char *company, const char *product,
                      const char *version, const char *market_source, int useQueue)
{
    return no_server("getLicenseDefault", email, NULL);
}

int getLicenseAppid(const char *appid, const char *product, const char *version,
                    const char *market_source, int useQueue)
{
    return no_server("getLicenseAppid", appid, NULL);
}

int extendProduct(const char *email, const char *company, const char *product, const char *version, int days)
{
    return no_server("extendProduct", email, NULL);
}

int requestKey(const char *product, const char *version, void **retKey)
{
    return no_server("requestKey", product, retKey);
}

int createUser(const char *email, const char *password, const char *firstName, const char *lastName,
               const char *phone, const char *address1, const char *address2, const char *city,
               const char *state, const char *zip, const char *country, const char *user_company,
               const char *market_source, const char *company, const char *version,
               const char *regSource, int mailType, NameValueList *extraData)
{
    return no_server("createUser", email, NULL);
}

int checkUser(const char *email, int checkConfirmed)
{
    return no_server("checkUser", email, NULL);
}

int checkUserGetValues(const char *email, int checkConfirmed, void **outputValues)
{
    return no_server("checkUserGetValues", email, outputValues);
}

int purgeUser(const char *email) { return no_server("purgeUser", email, NULL); }

int changePassword(const char *email, const char *oldpwd, const char *newpwd, const char *newpwd2)
{
    return no_server("changePassword", email, NULL);
}

int sendConfirm(const char *email, const char *code)
{
    return no_server("sendConfirm", email, NULL);
}

int resetPassword(const char *email, const char *market_source)
{
    return no_server("resetPassword", email, NULL);
}

int getAppLogin(const char *email, const char *password, const char *company, const char *product,
                const char *version, void **appValues)
{
    return no_server("getAppLogin", email, appValues);
}

int getMessages(const char *email, const char *version, int days, void **outMsgs)
{
    return no_server("getMessages", email, outMsgs);
}

int getCustomerProducts(const char *company, const char *email, void **outProducts)
{
    return no_server("getCustomerProducts", company, outProducts);
}

int sendSurvey(const char *reseller, NameValueList *data)
{
    return no_server("sendSurvey", reseller, NULL);
}

int emailSupport(const char *version, const char *product, const char *sender, const char *type,
                 const char *message)
{
    return no_server("emailSupport", version, NULL);
}
