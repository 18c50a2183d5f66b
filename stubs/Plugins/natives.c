/*
 * Stand-in for the native plug-ins and OS calls the scripts reach by DllImport: the Windows open-file dialog
 * (Comdlg32.dll GetOpenFileName) and the iOS plug-ins linked as "__Internal" (photo pickers, the share SDK, the
 * pay SDK). The dialog and the pickers ask the console host for a file (its `pick` command); the pickers put the
 * picture where TakePhotoControl reads it and answer through UnitySendMessage, as the device does. The share SDK
 * prints what it was asked to share; the pay SDK creates nothing and answers unpaid.
 */
#include <stdio.h>
#include <string.h>

typedef void (*send_fn)(const char *target, const char *method, const char *arg);
typedef const char *(*pick_fn)(const char *what);
typedef void (*print_fn)(const char *line);

static send_fn send_message;
static pick_fn pick_file;
static print_fn print_line;
static char photo_folder[1024];

void StandIn_Init(send_fn send, pick_fn pick, print_fn print, const char *persistent_path)
{
    send_message = send;
    pick_file = pick;
    print_line = print;
    snprintf(photo_folder, sizeof photo_folder, "%s", persistent_path);
}

void UnitySendMessage(const char *target, const char *method, const char *arg)
{
    send_message(target, method, arg);
}

/* The Win32 OPENFILENAME layout, as OpenFileName declares it. */
typedef struct {
    int structSize; void *dlgOwner; void *instance;
    char *filter; char *customFilter; int maxCustFilter; int filterIndex;
    char *file; int maxFile; char *fileTitle; int maxFileTitle;
    char *initialDir; char *title; int flags; short fileOffset; short fileExtension;
    char *defExt; void *custData; void *hook; char *templateName;
    void *reservedPtr; int reservedInt; int flagsEx;
} OpenFileName;

int GetOpenFileName(OpenFileName *ofn)
{
    const char *path = pick_file(ofn->title ? ofn->title : "open file");
    if (path == NULL) return 0;
    snprintf(ofn->file, ofn->maxFile, "%s", path);
    const char *name = strrchr(path, '/');
    if (ofn->fileTitle != NULL) snprintf(ofn->fileTitle, ofn->maxFileTitle, "%s", name ? name + 1 : path);
    return 1;
}

/* The device's photo: copied to <persistent>/temp.jpg, where TakePhotoControl reads it. */
static void deliver_photo(const char *what)
{
    const char *path = pick_file(what);
    if (path == NULL) { UnitySendMessage("TakePhoto", "CloseSelectImage", ""); return; }
    char temp[1100];
    snprintf(temp, sizeof temp, "%s/temp.jpg", photo_folder);
    FILE *in = fopen(path, "rb"), *out = fopen(temp, "wb");
    char buffer[65536];
    size_t n;
    while (in && out && (n = fread(buffer, 1, sizeof buffer, in)) > 0) fwrite(buffer, 1, n, out);
    if (in) fclose(in);
    if (out) fclose(out);
    UnitySendMessage("TakePhoto", "ReceiveImage", "");
}

void TakePhoto(int isCrop, float width, float height) { deliver_photo("camera"); }
void SelectFromAlbum(int isCrop, float width, float height) { deliver_photo("album"); }

int PhotoPickerSingle(void)
{
    const char *path = pick_file("photo picker");
    if (path == NULL) UnitySendMessage("TakePhoto", "CloseSelectImage", "");
    else UnitySendMessage("TakePhoto", "ReceiveSingleImage", path);
    return 0;
}

/* Up to count pictures, comma-joined; method 2 answers the feedback page. */
int PhotoPickerMult(int count, int method)
{
    char paths[8192] = "";
    for (int i = 0; i < count; i++) {
        const char *path = pick_file("photo picker");
        if (path == NULL) break;
        if (i > 0) strncat(paths, ",", sizeof paths - strlen(paths) - 1);
        strncat(paths, path, sizeof paths - strlen(paths) - 1);
    }
    if (paths[0] == 0) UnitySendMessage("TakePhoto", "CloseSelectImage", "");
    else UnitySendMessage("TakePhoto", method == 2 ? "ReceiveSuggestionsImage" : "ReceiveMultImage", paths);
    return 0;
}

void RegisterApp(void) { }

void ShareContent(int type, const char *title, const char *content, const char *imagePath, const char *url)
{
    char line[4096];
    snprintf(line, sizeof line, "[share sdk] channel %d: %s | %s | image %s | %s", type,
             title ? title : "", content ? content : "", imagePath ? imagePath : "", url ? url : "");
    print_line(line);
}

void RegisterWeixin(void) { }

int UnifiedOrder(const char *appid, const char *noncestr, const char *package, const char *partnerid,
                 const char *prepayid, const char *timestamp, const char *sign)
{
    print_line("[pay sdk] WeChat order: not paid");
    UnitySendMessage("PopPay", "ReceivePay", "wechat,FAIL");
    return 0;
}

int AliPayOrder(const char *partner, const char *seller, const char *tradeNo, const char *productName,
                const char *productDescription, const char *amount, const char *notifyURL,
                const char *paymentType, const char *inputCharset)
{
    print_line("[pay sdk] Alipay order: not paid");
    UnitySendMessage("PopPay", "ReceivePay", "alipay,FAIL");
    return 0;
}
