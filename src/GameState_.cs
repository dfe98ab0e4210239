/// <summary>
/// What outlives a game: the last score, and the chance of the reborn offer.
/// </summary>
public class GameState_ {

	// Chance in percent that losing the last life offers a reborn instead of ending the game.
	static public int isChangeRandomAsdEndPer = 50;
	static public int Point;

	public static void DeadEvent( int point ){
		Point = point;
		OpenPage_.op.OpenPage( PageType.DeadPage );
	}
}
