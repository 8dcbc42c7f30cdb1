public enum TattooType
{
	NONE,
	INKSLOT,
	ATK,
	DEF,
	STAMINA,
	HP,
	GOLD,
	EXP,
	/// <summary>
	/// Numbers are implicit, and each weapon block has six members in the same order, so KATANA_ATK
	/// is 8, DAGGER_ATK 14, SHIELDSWORD_ATK 32 and POISON 38.
	/// </summary>
	KATANA_ATK,			//Katana
	KATANA_DEF,			//Katana
	KATANA_HP,			//Katana
	KATANA_ST,			//Katana
	KATANA_POWER_ATK,	//Katana
	KATANA_GAUGE,		//Katana
	DAGGER_ATK,			//Dagger
	DAGGER_DEF,			//Dagger
	DAGGER_HP,			//Dagger
	DAGGER_ST,			//Dagger
	DAGGER_POWER_ATK,	//Dagger
	DAGGER_GAUGE,		//Dagger
	GREATSWORD_ATK,		//Greatsword
	GREATSWORD_DEF,		//Greatsword
	GREATSWORD_HP,		//Greatsword
	GREATSWORD_ST,		//Greatsword
	GREATSWORD_POWER_ATK,//Greatsword
	GREATSWORD_GAUGE,	//Greatsword
	TWINAXE_ATK,		//TwinAxes
	TWINAXE_DEF,		//TwinAxes
	TWINAXE_HP,			//TwinAxes
	TWINAXE_ST,			//TwinAxes
	TWINAXE_POWER_ATK,	//TwinAxes
	TWINAXE_GAUGE,		//TwinAxes
	SHIELDSWORD_ATK,	//ShieldSword
	SHIELDSWORD_DEF,	//ShieldSword
	SHIELDSWORD_HP,		//ShieldSword
	SHIELDSWORD_ST,		//ShieldSword
	SHIELDSWORD_POWER_ATK,	//ShieldSword
	SHIELDSWORD_GAUGE,	//ShieldSword

	POISON,
	DEAD_POISON,
	BURN,
	FROST_BITE,
	PARALYSIS,
	SLEEP,
	CURSE,
	HEAT,
	ICE,
	AREA_POISON,
	LAVA,
	STUN,
}
