/*
 * Stand-in for the licence dongle's native libraries (gsecurityx86.dll / gsecurityx64.dll,
 * dogrwx86.dll, Verifier.dll) that ServerCommonLibrary.Dog calls through DllImport.
 * The dongle is a device that this machine does not have: every entry point answers as the
 * libraries do when no key is plugged in. Nothing is found, read, written or verified.
 * The Makefile builds this one file into each library name that the DllImport lines give.
 */
#include <string.h>

#pragma pack(push, 1)
typedef struct { int errorCode; char errorMessage[255]; } TErrorInfo;
typedef struct {
    int size;
    char dogNumber[50], cardNumber[50], areaName[50], cityname[50], companyName[200], serialCode[100];
    int errorCode;
    char errorMsg[255];
} TRegisterResult;
typedef struct {
    int size;
    char productType[30], product[30], dogDataFilePath[255], validateFilePath[255], versionNo[20];
    int errorCode;
    char errorMsg[255];
} TValidateInfo;
typedef struct {
    int size;
    char CardNumber[50], Industry[50], ProductTrade[50], AgentCode[20], CompanyName[100], Provice[20],
         City[20], Address[200], ContactPerson[50], Mobile[50], Tel[50], Tel2[50], Tel3[50], PostCode[50],
         Email[50], SerialCode[50], BuyDate[50], RegUserName[20];
    int RegisterType;
    int errorCode;
    char errorMsg[200];
    /* the rest of the struct is not touched */
} TRegisterInfo;
typedef struct { char data[9 * 255 + 3 * 4]; } TRegisterData;
#pragma pack(pop)

#define NO_KEY_CODE (-1)
#define NO_KEY_MSG "No dongle found (stand-in library)."
#define E_FAIL ((int)0x80004005)

static void no_key(int *code, char *msg, size_t size)
{
    *code = NO_KEY_CODE;
    strncpy(msg, NO_KEY_MSG, size - 1);
    msg[size - 1] = 0;
}

/* gsecurityx86 / gsecurityx64 */
int CreateAction(void **action, int version) { if (action) *action = 0; return E_FAIL; }
int Login(void *productInfo, const char *password) { return 0; }
void Logout(void) { }
int RegisterUser(TRegisterInfo *info) { no_key(&info->errorCode, info->errorMsg, sizeof info->errorMsg); return 0; }
int GetLastRegisterResult(TRegisterResult *r) { no_key(&r->errorCode, r->errorMsg, sizeof r->errorMsg); return 0; }
int TestNetWork(const char *server, int port) { return 0; }
int GetLastRegisterInfo(TRegisterInfo *info) { return 0; }
int SecOp(int code, void *certInfo, TErrorInfo *e, int handle) { no_key(&e->errorCode, e->errorMessage, sizeof e->errorMessage); return 0; }
int GetOfflineValidateInfo(TValidateInfo *v) { no_key(&v->errorCode, v->errorMsg, sizeof v->errorMsg); return 0; }
int ValidateUpgradeCode(TValidateInfo *v) { no_key(&v->errorCode, v->errorMsg, sizeof v->errorMsg); return 0; }

/* dogrwx86 */
int ReadRegisterData2(TRegisterData *data) { return 0; }
int WriteRegisterData2(TRegisterData data) { return 0; }
int CheckUPdateValid(const char *version, int *day) { if (day) *day = 0; return 0; }
int QZUPdateValid(const char *version) { return 0; }

/* Verifier */
int VerifySerialCode(const char *company, const char *area, const char *dogNo, const char *cardNo, const char *regCode) { return 0; }
