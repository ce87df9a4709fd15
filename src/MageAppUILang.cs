// UI languages (lower-case ISO codes); AppSettings.UISettings.langCount counts all 18 values.
public enum MageAppUILang
{
	unknown,
	en,
	ru,
	de,
	fr,
	es,
	it,
	pt,
	nl,
	pl,
	tr,
	uk,
	cs,
	sv,
	ja,
	ko,
	zh,
	ar
}
