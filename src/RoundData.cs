/// <summary>
/// One row of the round table: how many balls, how many colours, and the bomb, item and ice
/// chances in percent.
/// </summary>
public class RoundData {
	public int CountBall;
	public int ColorBall;
	public int OBS_per;
	public int ITEM_per;
	public int ICE_per;
}
