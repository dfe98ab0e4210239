/// <summary>
/// The six colours in the order mission_ counts them, then the bomb and the three items.
/// </summary>
public enum balltype {
	ball_purple,
	ball_pink,
	ball_blue,
	ball_green,
	ball_orange,
	ball_red,
	ball_Boom,
	ball_AutoClear,
	ball_itemRainBow,
	ball_itemSlow
}

public enum BallCase {
	ball_Normal,
	ball_Obs,
	ball_Item
}
