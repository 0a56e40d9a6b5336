/*
 * Stands in for the AMOS boat and its native link library AMOSLink.dll, neither of which can be
 * had here. It exports the functions that AMOS.cs declares and plays one simulated boat:
 *
 * - The boat's file system is the folder named by the environment variable AMOSLINK_BOAT_DIR. A
 *   remote path starting with '/' lies under that folder; any other lies under the program folder
 *   home/pi/Computer_Programs/RemoteControlTest. Local (PC-side) paths may use backslashes.
 * - boat.txt in the boat folder holds one "name value" pair a line: the start position
 *   (latitude, longitude, heading) and the readings of the sensors the boat has (water_temp,
 *   cpu_temp, ph, voltage, rh_cpu, rh_batt, depth, depth_temp, do2, conductivity).
 * - The Serport_ and Network_ forms act on the same boat. Every call returns 0 for success except
 *   the getters of numbers and DeleteFiles, which answers how many files it deleted. Once
 *   StopRemoteProgram has run, every call fails.
 */
#include <dirent.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_THRUST 10.0f
#define MAX_RUDDER 30.0f
#define MAX_SCRIPT_LINES 1000
#define LINE_LEN 512
#define PATH_LEN 2048
#define PROGRAM_FOLDER "home/pi/Computer_Programs/RemoteControlTest"

/* Sensor names in boat.txt, the label and end marker AMOS.ParseLiveDataVal reads, and the column
   name SensorDataFile.GetInterpHeader gives the type. */
static const struct
{
    const char *name, *label, *format, *column;
} s_sensors[] = {
    {"water_temp", "Water Temp =", " %.2f°C, ", "WaterTemp(degC)"},
    {"cpu_temp", "Temp_CPU =", " %.1f°C, ", "BoatTemp(degC)"},
    {"ph", "pH =", " %.2f, ", "WaterPH"},
    {"voltage", "Voltage:", " %.2fV, ", "Voltage(V)"},
    {"rh_cpu", "RH_CPU =", " %.1f%%, ", "RH_CPU(%)"},
    {"rh_batt", "RH_BATT", " %.1f%%, ", "RH_BATT(%)"},
    {"depth", "Depth =", " %.2fm, ", "Depth(m)"},
    {"depth_temp", "Depth Temp =", " %.1f°C, ", "Temp(degC)"},
    {"do2", "DO2", " %.2f, ", "Dissolved_O2(mg/L)"},
    {"conductivity", "Conductivity =", " %.3f, ", "Conductivity(mS/cm)"},
};
#define NUM_SENSORS (int)(sizeof(s_sensors) / sizeof(s_sensors[0]))

static int s_bStopped = 0;
static int s_bStarted = 0;
static float s_fPower = 0.0f;
static float s_fRudder = 0.0f;
static double s_dLat = 0.0, s_dLong = 0.0, s_dHeading = 0.0, s_dDistTraveled = 0.0;
static long s_lRTKBytes = 0;
static int s_nBytesToDownload = 0, s_nBytesDownloaded = 0;

static char s_sScriptName[LINE_LEN] = "";
static char s_scriptLines[MAX_SCRIPT_LINES][LINE_LEN];
static int s_nScriptLines = 0;
static int s_nScriptStep = 0;

static const char *BoatDir(void)
{
    const char *sDir = getenv("AMOSLINK_BOAT_DIR");
    return (sDir != NULL && sDir[0] != '\0') ? sDir : ".";
}

/* Local path: backslashes become slashes. */
static void LocalPath(char *sOut, const char *sPath)
{
    snprintf(sOut, PATH_LEN, "%s", sPath);
    for (char *p = sOut; *p; p++)
    {
        if (*p == '\\')
            *p = '/';
    }
}

/* Remote path: under the boat folder if absolute, else under its program folder. */
static void RemotePath(char *sOut, const char *sPath)
{
    if (sPath[0] == '/')
    {
        snprintf(sOut, PATH_LEN, "%s%s", BoatDir(), sPath);
        return;
    }
    if (strncmp(sPath, "./", 2) == 0)
        sPath += 2;
    snprintf(sOut, PATH_LEN, "%s/%s/%s", BoatDir(), PROGRAM_FOLDER, sPath);
}

/* Reads one value of boat.txt; 0 when the name is not there. */
static int BoatValue(const char *sName, double *pdValue)
{
    char sPath[PATH_LEN], sLine[LINE_LEN], sKey[LINE_LEN];
    double dValue;
    int bFound = 0;
    snprintf(sPath, sizeof(sPath), "%s/boat.txt", BoatDir());
    FILE *f = fopen(sPath, "r");
    if (f == NULL)
        return 0;
    while (!bFound && fgets(sLine, sizeof(sLine), f) != NULL)
    {
        if (sscanf(sLine, "%511s %lf", sKey, &dValue) == 2 && strcmp(sKey, sName) == 0)
        {
            *pdValue = dValue;
            bFound = 1;
        }
    }
    fclose(f);
    return bFound;
}

/* The boat starts where boat.txt says, on the first call that needs its position. */
static void StartBoat(void)
{
    if (s_bStarted)
        return;
    BoatValue("latitude", &s_dLat);
    BoatValue("longitude", &s_dLong);
    BoatValue("heading", &s_dHeading);
    s_bStarted = 1;
}

static int Put(char *sBuf, int nSize, const char *sText)
{
    if (s_bStopped || sBuf == NULL || nSize <= 0)
        return -1;
    snprintf(sBuf, (size_t)nSize, "%s", sText);
    return 0;
}

/* The live readings text of the sensors boat.txt names. */
static void SensorText(char *sOut, size_t nSize)
{
    size_t nLen = 0;
    double dValue;
    sOut[0] = '\0';
    for (int i = 0; i < NUM_SENSORS; i++)
    {
        if (BoatValue(s_sensors[i].name, &dValue) && nLen < nSize)
        {
            nLen += (size_t)snprintf(sOut + nLen, nSize - nLen, "%s", s_sensors[i].label);
            if (nLen < nSize)
                nLen += (size_t)snprintf(sOut + nLen, nSize - nLen, s_sensors[i].format, dValue);
        }
    }
}

static double DistanceM(double dLat1, double dLong1, double dLat2, double dLong2)
{
    double dNorth = (dLat2 - dLat1) * 111320.0;
    double dEast = (dLong2 - dLong1) * 111320.0 * cos(dLat1 * M_PI / 180.0);
    return sqrt(dNorth * dNorth + dEast * dEast);
}

static int CopyFile(const char *sFrom, const char *sTo, int *pnBytes)
{
    char buf[4096];
    size_t nRead;
    int nBytes = 0;
    FILE *in = fopen(sFrom, "rb");
    if (in == NULL)
        return -1;
    FILE *out = fopen(sTo, "wb");
    if (out == NULL)
    {
        fclose(in);
        return -1;
    }
    while ((nRead = fread(buf, 1, sizeof(buf), in)) > 0)
    {
        fwrite(buf, 1, nRead, out);
        nBytes += (int)nRead;
    }
    fclose(in);
    fclose(out);
    if (pnBytes != NULL)
        *pnBytes = nBytes;
    return 0;
}

static int StopRemoteProgram(void)
{
    if (s_bStopped)
        return -1;
    s_bStopped = 1;
    return 0;
}

/* Each call moves the boat one step, in proportion to the power, along its heading, which the
   rudder turns. */
static int GetGPSData(char *sBuf, int nSize)
{
    char sText[LINE_LEN];
    double dStep = s_fPower * 5.0;
    double dRemaining = 0.0, dWaypointLat, dWaypointLong;
    StartBoat();
    s_dHeading = fmod(s_dHeading + s_fRudder + 360.0, 360.0);
    s_dLat += dStep * cos(s_dHeading * M_PI / 180.0) / 111320.0;
    s_dLong += dStep * sin(s_dHeading * M_PI / 180.0) / (111320.0 * cos(s_dLat * M_PI / 180.0));
    s_dDistTraveled += dStep;
    if (s_nScriptStep > 0 &&
        sscanf(s_scriptLines[s_nScriptStep - 1], " waypoint: %lf, %lf", &dWaypointLat, &dWaypointLong) == 2)
    {
        dRemaining = DistanceM(s_dLat, s_dLong, dWaypointLat, dWaypointLong);
    }
    snprintf(sText, sizeof(sText), "pos = %.6f, %.6f; speed = %.1f kts, dist = %.0fm, rem = %.0fm, ", s_dLat,
             s_dLong, s_fPower * 0.5, s_dDistTraveled, dRemaining);
    return Put(sBuf, nSize, sText);
}

static int GetCompassData(char *sBuf, int nSize)
{
    char sText[LINE_LEN];
    StartBoat();
    snprintf(sText, sizeof(sText), "heading = %.1f deg; pitch = 0.0 deg, roll = 0.0 deg", s_dHeading);
    return Put(sBuf, nSize, sText);
}

static int GetSensorData(char *sBuf, int nSize)
{
    char sText[1024];
    SensorText(sText, sizeof(sText));
    return Put(sBuf, nSize, sText);
}

static int SendThrusterCommand(int nCommand)
{
    if (s_bStopped)
        return -1;
    switch (nCommand)
    {
    case 0: /* forwards */
        s_fPower = (s_fPower + 1.0f > MAX_THRUST) ? MAX_THRUST : s_fPower + 1.0f;
        break;
    case 1: /* left */
        s_fRudder = (s_fRudder - 5.0f < -MAX_RUDDER) ? -MAX_RUDDER : s_fRudder - 5.0f;
        break;
    case 2: /* right */
        s_fRudder = (s_fRudder + 5.0f > MAX_RUDDER) ? MAX_RUDDER : s_fRudder + 5.0f;
        break;
    case 3: /* back */
        s_fPower = (s_fPower - 1.0f < 0.0f) ? 0.0f : s_fPower - 1.0f;
        break;
    case 4: /* request image: the stand-in has no camera */
        break;
    case 5: /* stop */
        s_fPower = 0.0f;
        s_fRudder = 0.0f;
        break;
    default:
        return -1;
    }
    return 0;
}

static int GetRemoteScriptStatus(char *sBuf, int nSize)
{
    char sText[LINE_LEN + 32];
    if (s_nScriptStep <= 0)
        return -1;
    snprintf(sText, sizeof(sText), "%s,%d of %d", s_sScriptName, s_nScriptStep, s_nScriptLines);
    return Put(sBuf, nSize, sText);
}

static int RemoteScriptStepChange(int nStepChange)
{
    if (s_bStopped || s_nScriptStep <= 0)
        return -1;
    s_nScriptStep += nStepChange;
    if (s_nScriptStep < 1)
        s_nScriptStep = 1;
    if (s_nScriptStep > s_nScriptLines)
        s_nScriptStep = s_nScriptLines;
    return 0;
}

/* Lists one folder of the boat; sPrefix goes before each name. */
static int ListFolder(char *sOut, size_t nSize, const char *sFolder, const char *sPrefix, int bScripts)
{
    char sPath[PATH_LEN];
    size_t nLen = strlen(sOut);
    RemotePath(sPath, sFolder);
    DIR *dir = opendir(sPath);
    if (dir == NULL)
        return 0;
    struct dirent *entry;
    while ((entry = readdir(dir)) != NULL)
    {
        const char *sName = entry->d_name;
        size_t nNameLen = strlen(sName);
        if (sName[0] == '.' || entry->d_type == DT_DIR)
            continue;
        if (bScripts && (nNameLen < 4 || strcmp(sName + nNameLen - 4, ".txt") != 0 || strcmp(sName, "prefs.txt") == 0))
            continue;
        if (nLen < nSize)
            nLen += (size_t)snprintf(sOut + nLen, nSize - nLen, "%s%s\n", sPrefix, sName);
    }
    closedir(dir);
    return 0;
}

static int GetRemoteFiles(char *sBuf, int nSize, int nFileType)
{
    static char sList[65536];
    sList[0] = '\0';
    if (nFileType == 0)
        ListFolder(sList, sizeof(sList), ".", "", 1);
    else if (nFileType == 1)
        ListFolder(sList, sizeof(sList), "Data", "Data/", 0);
    else if (nFileType == 2)
        ListFolder(sList, sizeof(sList), "Logs", "Logs/", 0);
    else if (nFileType == 3)
        ListFolder(sList, sizeof(sList), "Images", "", 0);
    else
        return -1;
    return Put(sBuf, nSize, sList);
}

/* Loads a script from the program folder at step 1 of its command lines; size 0 stops it. */
static int UseRemoteScript(const char *sName, int nSize)
{
    char sPath[PATH_LEN], sLine[LINE_LEN];
    if (s_bStopped)
        return -1;
    if (nSize <= 0)
    {
        s_nScriptStep = 0;
        s_nScriptLines = 0;
        s_sScriptName[0] = '\0';
        return 0;
    }
    RemotePath(sPath, sName);
    FILE *f = fopen(sPath, "r");
    if (f == NULL)
        return -1;
    s_nScriptLines = 0;
    while (s_nScriptLines < MAX_SCRIPT_LINES && fgets(sLine, sizeof(sLine), f) != NULL)
    {
        char *p = sLine + strspn(sLine, " \t");
        p[strcspn(p, "\r\n")] = '\0';
        if (*p != '\0' && strncmp(p, "//", 2) != 0)
            snprintf(s_scriptLines[s_nScriptLines++], LINE_LEN, "%s", p);
    }
    fclose(f);
    snprintf(s_sScriptName, sizeof(s_sScriptName), "%s", sName);
    s_nScriptStep = (s_nScriptLines > 0) ? 1 : 0;
    return (s_nScriptStep > 0) ? 0 : -1;
}

static int SendFile(const char *sFilename, const char *sDestPath)
{
    char sFrom[PATH_LEN], sTo[PATH_LEN];
    if (s_bStopped)
        return -1;
    LocalPath(sFrom, sFilename);
    RemotePath(sTo, sDestPath);
    return CopyFile(sFrom, sTo, NULL);
}

static int GetFile(const char *sRemoteFilename, const char *sDestPath)
{
    char sFrom[PATH_LEN], sTo[PATH_LEN];
    int nBytes = 0;
    if (s_bStopped)
        return -1;
    RemotePath(sFrom, sRemoteFilename);
    LocalPath(sTo, sDestPath);
    if (CopyFile(sFrom, sTo, &nBytes) != 0)
        return -1;
    s_nBytesToDownload = nBytes;
    s_nBytesDownloaded = nBytes;
    return 0;
}

static int Succeed(void)
{
    return s_bStopped ? -1 : 0;
}

/* Deletes the newline-separated names; image names are bare, the others lie in the program
   folder as listed. */
static int DeleteFiles(const char *sFiles, int nFileType)
{
    char sNames[65536], sRemote[PATH_LEN], sPath[PATH_LEN];
    int nDeleted = 0;
    if (s_bStopped)
        return -1;
    snprintf(sNames, sizeof(sNames), "%s", sFiles);
    for (char *sName = strtok(sNames, "\r\n"); sName != NULL; sName = strtok(NULL, "\r\n"))
    {
        snprintf(sRemote, sizeof(sRemote), "%s%s", (nFileType == 3) ? "Images/" : "", sName);
        RemotePath(sPath, sRemote);
        if (remove(sPath) == 0)
            nDeleted++;
    }
    return nDeleted;
}

static int ResumeCourse(void)
{
    return (s_bStopped || s_nScriptStep <= 0) ? -1 : 0;
}

static int GetSensorTypes(char *sBuf, int nSize)
{
    char sHeader[1024] = "Date/Time, Latitude(deg), Longitude(deg)";
    double dValue;
    for (int i = 0; i < NUM_SENSORS; i++)
    {
        if (BoatValue(s_sensors[i].name, &dValue))
        {
            strncat(sHeader, ", ", sizeof(sHeader) - strlen(sHeader) - 1);
            strncat(sHeader, s_sensors[i].column, sizeof(sHeader) - strlen(sHeader) - 1);
        }
    }
    return Put(sBuf, nSize, sHeader);
}

/* The exported functions, as AMOS.cs declares them. */

int Serport_StopRemoteProgram(void) { return StopRemoteProgram(); }
int Network_StopRemoteProgram(void) { return StopRemoteProgram(); }
int Serport_GetGPSData(char *sBuf, int nSize) { return GetGPSData(sBuf, nSize); }
int Network_GetGPSData(char *sBuf, int nSize) { return GetGPSData(sBuf, nSize); }
int Serport_GetCompassData(char *sBuf, int nSize) { return GetCompassData(sBuf, nSize); }
int Network_GetCompassData(char *sBuf, int nSize) { return GetCompassData(sBuf, nSize); }
int Serport_GetSensorData(char *sBuf, int nSize) { return GetSensorData(sBuf, nSize); }
int Network_GetSensorData(char *sBuf, int nSize) { return GetSensorData(sBuf, nSize); }
int Serport_SendThrusterCommand(int nCommand) { return SendThrusterCommand(nCommand); }
int Network_SendThrusterCommand(int nCommand) { return SendThrusterCommand(nCommand); }
float Serport_GetRudderAngle(void) { return s_fRudder; }
float Network_GetRudderAngle(void) { return s_fRudder; }
float Serport_GetThrusterPower(void) { return s_fPower; }
float Network_GetThrusterPower(void) { return s_fPower; }
int Serport_GetRemoteScriptStatus(char *sBuf, int nSize) { return GetRemoteScriptStatus(sBuf, nSize); }
int Network_GetRemoteScriptStatus(char *sBuf, int nSize) { return GetRemoteScriptStatus(sBuf, nSize); }
int Serport_RemoteScriptStepChange(int nStepChange) { return RemoteScriptStepChange(nStepChange); }
int Network_RemoteScriptStepChange(int nStepChange) { return RemoteScriptStepChange(nStepChange); }
int Serport_GetRemoteFiles(char *sBuf, int nSize, int nFileType) { return GetRemoteFiles(sBuf, nSize, nFileType); }
int Network_GetRemoteFiles(char *sBuf, int nSize, int nFileType) { return GetRemoteFiles(sBuf, nSize, nFileType); }
int Serport_UseRemoteScript(const char *sName, int nSize) { return UseRemoteScript(sName, nSize); }
int Network_UseRemoteScript(const char *sName, int nSize) { return UseRemoteScript(sName, nSize); }
int Serport_SendFile(const char *sFilename, int nFilenameSize, const char *sDestPath, int nDestPathSize) { return SendFile(sFilename, sDestPath); }
int Network_SendFile(const char *sFilename, int nFilenameSize, const char *sDestPath, int nDestPathSize) { return SendFile(sFilename, sDestPath); }
int Network_GetFile(const char *sRemoteFilename, const char *sDestPath) { return GetFile(sRemoteFilename, sDestPath); }
int Serport_RefreshSettings(int nSettingsType) { return Succeed(); }
int Network_RefreshSettings(int nSettingsType) { return Succeed(); }
int Serport_StopRemoteScript(void) { return UseRemoteScript("", 0); }
int Network_StopRemoteScript(void) { return UseRemoteScript("", 0); }
int Serport_GetBytesToDownload(void) { return s_nBytesToDownload; }
int Serport_GetBytesDownloaded(void) { return s_nBytesDownloaded; }
int Network_DeleteFiles(const char *sFiles, int nSize, int nFileType) { return DeleteFiles(sFiles, nFileType); }
int Serport_DeleteFiles(const char *sFiles, int nSize, int nFileType) { return DeleteFiles(sFiles, nFileType); }
int Serport_ResumeCourse(void) { return ResumeCourse(); }
int Network_ResumeCourse(void) { return ResumeCourse(); }
int Serport_GetSensorTypes(char *sBuf, int nSize) { return GetSensorTypes(sBuf, nSize); }
int Network_GetSensorTypes(char *sBuf, int nSize) { return GetSensorTypes(sBuf, nSize); }

/* The serial form also reports the bytes it copied through its two text buffers (32 chars). */
int Serport_GetFile(const char *sRemoteFilename, const char *sDestPath, char *sBytesDownloaded, char *sBytesToDownload)
{
    int nRet = GetFile(sRemoteFilename, sDestPath);
    if (nRet == 0)
    {
        snprintf(sBytesDownloaded, 32, "%d", s_nBytesDownloaded);
        snprintf(sBytesToDownload, 32, "%d", s_nBytesToDownload);
    }
    return nRet;
}

/* The caller's buffer holds 2048 characters. */
int Serport_SampleAll(char *sData) { return GetSensorData(sData, 2048); }
int Network_SampleAll(char *sData) { return GetSensorData(sData, 2048); }

int Network_SendRTKData(const unsigned char *rtkBuf, int nRTKBufSize)
{
    if (s_bStopped || nRTKBufSize < 0)
        return -1;
    s_lRTKBytes += nRTKBufSize;
    return 0;
}

/* A shift of 13 within printable ASCII (32..126), so the text stays printable; other bytes are
   kept. DecryptStr undoes it. */
static int Shift(char *sDest, const char *sSource, int nSize, int nShift)
{
    int nLen = (int)strlen(sSource);
    if (nLen > nSize)
        nLen = nSize;
    for (int i = 0; i < nLen; i++)
    {
        unsigned char c = (unsigned char)sSource[i];
        sDest[i] = (c >= 32 && c <= 126) ? (char)(32 + (c - 32 + nShift) % 95) : (char)c;
    }
    sDest[nLen] = '\0';
    return 0;
}

int EncryptStr(char *sDest, const char *sSource, int nSize) { return Shift(sDest, sSource, nSize, 13); }
int DecryptStr(char *sDest, const char *sSource, int nSize) { return Shift(sDest, sSource, nSize, 95 - 13); }
