/// <summary>
/// Holds the text shown for each tower in one static jagged array, where each row pairs a tower's
/// name with a short description of its attack.
/// </summary>
public class GameText {
	//string [NAME, EXPLANATION][TOWERNU]
	public static string[][] NEW_TOWER = new string[][]{
		new string[]{"圆珠炮","快速攻击单个敌人"},
		new string[]{"万能胶","攻击单个敌人，使其减速，升级后效果更好"},
		new string[]{"大风车","攻击直线上的多个敌人，有一定减速效果"},
		new string[]{"闪电球","攻击单个敌人，持续造成巨量伤害"},
		new string[]{"","    "},
		new string[]{"冰柱","攻击周围一圈敌人，造成范围减速"},
		new string[]{"火焰贝壳","攻击周围一圈敌人，能造成大量伤害"},
		new string[]{"致命射线","具备强力的直线穿透伤害"}
		};

}
