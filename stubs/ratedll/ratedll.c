/*
 * Stand-in for the rate engine Ratedll.dll (src/TorsaVel/RateDll.cs): a plain native library
 * (libratedll.so, dllmap'd in TorsaVel.exe.config) exporting the functions RateDll.cs imports.
 * Postage comes from the price files registered with RegisterRateFileAtPath2015 and from
 * country.dat; nothing is built in, so until a price file is registered every rate is an error.
 *
 * Price file (text, one row a line, '#' starts a comment):
 *   class shape weight price...   class/shape: POSTAGE_CLASS_* / SHAPE_* of RateDll.cs; weight:
 *                                 the band's top in tenths of an ounce; price: thousandths of a
 *                                 dollar, one for all zones or nine for zones (domestic) or price
 *                                 groups (international) 1..9
 *   N class shape surcharge       added when the piece is not machinable
 * country.dat: "code group name" a line, e.g. "CA 1 Canada"; a country is found by code or name.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <time.h>

#define NO_ERRORS 0
#define COUNTRY_NOT_FOUND -1
#define COUNTRY_NO_SERVICE -2
#define EXCEEDS_SERVICE_WEIGHT -3
#define INVALID_ZONE -4
#define RATES_NOTINITIALIZED -6
#define INVALID_SERVICECLASS -7
#define NO_VALID_COUNTRY_FILE -8
#define INVALID_SERVICE -10

typedef struct { int start, end, cls, shape, weight, nprices, price[9]; } Row; /* weight -1: surcharge */
typedef struct { char code[8]; char name[64]; int group; } Country;

static Row *rows; static int nrows;
static Country *countries; static int ncountries;
static int initialized, versionDate;

/* "MM/dd/yyyy" (any separator) to yyyymmdd; 0 when it is no date */
static int ParseDate(const char *s)
{
	int m, d, y;
	if (s == NULL || sscanf(s, "%d%*c%d%*c%d", &m, &d, &y) != 3) return 0;
	return y * 10000 + m * 100 + d;
}

static void FormatDate(int date, char *out)
{
	if (date) sprintf(out, "%02d/%02d/%04d", date / 100 % 100, date % 100, date / 10000);
	else out[0] = 0;
}

static int Today(void)
{
	time_t t = time(NULL);
	struct tm *tm = localtime(&t);
	return (tm->tm_year + 1900) * 10000 + (tm->tm_mon + 1) * 100 + tm->tm_mday;
}

/* The rate for class, shape, weight and zone (or price group) on a date, or an error code. */
static int Lookup(int date, int cls, int shape, int weight, int zone, int machinable, int *postage)
{
	int i, best = -1, inForce = 0, knownClass = 0, knownShape = 0, surcharge = 0;
	if (!initialized) return RATES_NOTINITIALIZED;
	for (i = nrows - 1; i >= 0; i--) {
		Row *r = &rows[i];
		if (date < r->start || date > r->end) continue;
		inForce = 1;
		if (r->cls != cls) continue;
		knownClass = 1;
		if (r->shape != shape) continue;
		if (r->weight < 0) { if (!surcharge) surcharge = r->price[0]; continue; }
		knownShape = 1;
		if (r->weight >= weight && (best < 0 || r->weight < rows[best].weight)) best = i;
	}
	if (!knownClass) return inForce ? INVALID_SERVICECLASS : RATES_NOTINITIALIZED;
	if (!knownShape) return INVALID_SERVICE;
	if (best < 0) return EXCEEDS_SERVICE_WEIGHT;
	if (rows[best].nprices == 1) *postage = rows[best].price[0];
	else if (zone >= 1 && zone <= rows[best].nprices) *postage = rows[best].price[zone - 1];
	else return INVALID_ZONE;
	if (!machinable) *postage += surcharge;
	return NO_ERRORS;
}

static int IntlLookup(const char *country, int cls, int shape, int weight, int machinable, int *postage, int date)
{
	int i, rtn;
	if (ncountries == 0) return NO_VALID_COUNTRY_FILE;
	for (i = 0; i < ncountries; i++)
		if (strcasecmp(country, countries[i].code) == 0 || strcasecmp(country, countries[i].name) == 0) break;
	if (i == ncountries) return COUNTRY_NOT_FOUND;
	rtn = Lookup(date, cls, shape, weight, countries[i].group, machinable, postage);
	return rtn == INVALID_ZONE ? COUNTRY_NO_SERVICE : rtn;
}

int InitializeRE2015(void)
{
	initialized = 1;
	versionDate = Today();
	return NO_ERRORS;
}

void ResetAllRateTablesToDefaults(void)
{
	free(rows);
	rows = NULL;
	nrows = 0;
}

int SetRateVersion2015(const char *postmarkDate)
{
	int date = ParseDate(postmarkDate);
	if (date == 0) return RATES_NOTINITIALIZED;
	versionDate = date;
	return NO_ERRORS;
}

/* The range of the newest registered file in force on the rate version date. */
int GetRateVersion(int *version, int *iRateTable, char *effectiveDate, char *expireDate)
{
	int i;
	*version = 2015;
	*iRateTable = versionDate >= 20170122 ? 22 : versionDate >= 20160410 ? 20 : versionDate >= 20160117 ? 19 : 18;
	effectiveDate[0] = expireDate[0] = 0;
	for (i = nrows - 1; i >= 0; i--)
		if (versionDate >= rows[i].start && versionDate <= rows[i].end) {
			FormatDate(rows[i].start, effectiveDate);
			FormatDate(rows[i].end, expireDate);
			break;
		}
	return initialized ? NO_ERRORS : RATES_NOTINITIALIZED;
}

/* The next date after the rate version date on which registered prices change. */
void GetPriceChangeDate(char *priceChangeDate)
{
	int i, next = 0;
	for (i = 0; i < nrows; i++)
		if (rows[i].start > versionDate && (next == 0 || rows[i].start < next)) next = rows[i].start;
	FormatDate(next, priceChangeDate);
}

unsigned char RegisterRateFileAtPath2015(const char *filePath, const char *startDate, const char *endDate)
{
	char line[512];
	int start = ParseDate(startDate), end = ParseDate(endDate), first = nrows;
	FILE *f = fopen(filePath, "r");
	if (f == NULL || start == 0 || end == 0) { if (f) fclose(f); return 0; }
	while (fgets(line, sizeof line, f)) {
		Row r = { start, end };
		char *p = line, *q;
		int v;
		if ((q = strchr(line, '#')) != NULL) *q = 0;
		while (isspace((unsigned char)*p)) p++;
		if (*p == 0) continue;
		if (*p == 'N') { r.weight = -1; p++; }
		if (sscanf(p, "%d %d%n", &r.cls, &r.shape, &v) != 2) break;
		p += v;
		if (r.weight == 0) { if (sscanf(p, "%d%n", &r.weight, &v) != 1) break; p += v; }
		while (r.nprices < 9 && sscanf(p, "%d%n", &r.price[r.nprices], &v) == 1) { r.nprices++; p += v; }
		if (r.nprices == 0) break;
		rows = realloc(rows, (nrows + 1) * sizeof(Row));
		rows[nrows++] = r;
	}
	if (!feof(f) || nrows == first) { nrows = first; fclose(f); return 0; }
	fclose(f);
	return 1;
}

unsigned char LoadCountryFileAtPath(const char *filePath)
{
	char line[256];
	FILE *f = fopen(filePath, "r");
	if (f == NULL) return 0;
	ncountries = 0;
	while (fgets(line, sizeof line, f)) {
		Country c;
		int n;
		if (line[0] == '#' || sscanf(line, "%7s %d %n", c.code, &c.group, &n) != 2) continue;
		snprintf(c.name, sizeof c.name, "%s", line + n);
		c.name[strcspn(c.name, "\r\n")] = 0;
		countries = realloc(countries, (ncountries + 1) * sizeof(Country));
		countries[ncountries++] = c;
	}
	fclose(f);
	return ncountries > 0;
}

int GetDomesticRate2010(int MailClass, int ShapeType, int Zone, int IntraBMC, int *Weight, int Height, int Width, int Length,
	int *Oversize, int *Machinable, int *Balloon, int *Postage, char *StealthText, char *State, int bEMHolidayOrSundayDelivery,
	int *rateClassification, int *Cubic)
{
	return Lookup(versionDate, MailClass, ShapeType, *Weight, Zone, *Machinable, Postage);
}

int GetDomesticRate2012(int MailClass, int ShapeType, int Zone, int IntraBMC, int *Weight, int Height, int Width, int Length,
	int *Oversize, int *Machinable, int *Balloon, int *Postage, char *StealthText, char *State, int bEMHolidayOrSundayDelivery,
	int *rateClassification, int *Cubic, int bDDU)
{
	return Lookup(versionDate, MailClass, ShapeType, *Weight, Zone, *Machinable, Postage);
}

int GetDomesticRate2016(int MailClass, int ShapeType, int Zone, int IntraBMC, int *Weight, int Height, int Width, int Length,
	int *Oversize, int *Machinable, int *Balloon, int *Postage, char *StealthText, char *State, int bEMHolidayOrSundayDelivery,
	int *rateClassification, int *Cubic, int bDDU, int bRateShop, int meterType, const char *postmarkDate, int firstClassRetailRateShop)
{
	int date = ParseDate(postmarkDate);
	return Lookup(date ? date : versionDate, MailClass, ShapeType, *Weight, Zone, *Machinable, Postage);
}

int GetIntlRate2010(const char *CountryName, int MailClass, int ShapeType, int *Weight, int Height, int Width, int Length,
	int *Machinable, int *rateClassification, int *Postage, char *StealthText)
{
	return IntlLookup(CountryName, MailClass, ShapeType, *Weight, *Machinable, Postage, versionDate);
}

int GetIntlRate2018(const char *CountryName, int MailClass, int ShapeType, int *Weight, int Height, int Width, int Length,
	int *Machinable, int *rateClassification, int *Postage, char *StealthText, int domesticZone, const char *intlPostalCode,
	const char *zipcode, const char *postmarkDate, int documentsOnly)
{
	int date = ParseDate(postmarkDate);
	return IntlLookup(CountryName, MailClass, ShapeType, *Weight, *Machinable, Postage, date ? date : versionDate);
}

/* The service class is the engine's class code, when the class is one it prices. */
int GetServiceClassRE2011(int iClassType, int iShapeType, int Weight, int aiZone, int bIntraBMC, int bOversize,
	int bMachinable, int bBalloon, int rateClassification, int IsAPO, int IsCubic)
{
	int i;
	for (i = 0; i < nrows; i++)
		if (rows[i].cls == iClassType) return iClassType;
	return INVALID_SERVICECLASS;
}

/* The stand-in's Intelligent Mail code is the class code. */
short GetIntelligentMailCode(int iClassType, int iShapeType, int IntraBMC)
{
	return (short)iClassType;
}

/* The mail category is the service class; a negative class has none. */
int GetMailCategory(int serviceClass, int optionalServices)
{
	return serviceClass < 0 ? -1 : serviceClass;
}
