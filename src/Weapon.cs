/// <summary>
/// Ordinal values follow declaration order; inserting members shifts later values.
/// </summary>
public enum Weapon {
	//匕首
	Caidao,
	//斧子弹
	FuziDan,
	//双刀
	FuziShuang,
	//剑
	Jian,
	//棒
	Langyabang,
	//古
	Pingdiguo,
	//子弹
	Zidan,
	//炸弹
	ZhaDan
}
