/* Stand-in for msvcrt.dll's _controlfp (the Windows C runtime), for Mono on Linux: the
   rounding mode and the exception masks of the floating-point control word, set through
   <fenv.h>. Precision and infinity control have no counterpart here and are left alone. */
#define _GNU_SOURCE
#include <fenv.h>

#define EM_DENORMAL 0x00080000u
#define MCW_RC 0x00000300u

static const struct { unsigned int cw; int fe; } masks[] = {
	{ 0x10, FE_INVALID }, { 0x08, FE_DIVBYZERO }, { 0x04, FE_OVERFLOW },
	{ 0x02, FE_UNDERFLOW }, { 0x01, FE_INEXACT } };
static const struct { unsigned int cw; int fe; } rounding[] = {
	{ 0x000, FE_TONEAREST }, { 0x100, FE_DOWNWARD }, { 0x200, FE_UPWARD }, { 0x300, FE_TOWARDZERO } };

/* The control word as Windows reports it: a set mask bit means the exception is masked. */
static unsigned int control_word(void)
{
	unsigned int cw = EM_DENORMAL;
	int enabled = fegetexcept(), round = fegetround();
	for (unsigned int i = 0; i < sizeof masks / sizeof masks[0]; i++)
		if (!(enabled & masks[i].fe))
			cw |= masks[i].cw;
	for (unsigned int i = 0; i < sizeof rounding / sizeof rounding[0]; i++)
		if (round == rounding[i].fe)
			cw |= rounding[i].cw;
	return cw;
}

unsigned int _controlfp(unsigned int newControl, unsigned int mask)
{
	unsigned int cw = (control_word() & ~mask) | (newControl & mask);
	for (unsigned int i = 0; i < sizeof masks / sizeof masks[0]; i++)
		if (cw & masks[i].cw)
			fedisableexcept(masks[i].fe);
		else
			feenableexcept(masks[i].fe);
	for (unsigned int i = 0; i < sizeof rounding / sizeof rounding[0]; i++)
		if ((cw & MCW_RC) == rounding[i].cw)
			fesetround(rounding[i].fe);
	return control_word();
}
