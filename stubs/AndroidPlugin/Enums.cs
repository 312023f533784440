// Stand-in for the studio Android plug-in's global enums (ad positions, ad types, ad networks, in-app kinds).
using System;

[Flags]
public enum AdPos
{
	CENTER = 0,
	LEFT = 1,
	TOP = 4,
	BOTTOM = 8,
	PO_BOTTOM = 16,
	BOT_LEFT = BOTTOM | LEFT
}

public enum AdType { BANNER, SQUARE }

public enum AdProvider { ADMOB }

public enum InAppType { CONSUMABLE, NON_CONSUMABLE }
