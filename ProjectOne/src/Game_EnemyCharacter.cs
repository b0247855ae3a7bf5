/*
 * Holds three values set by the constructor, plus a point field that starts at Point.Zero until
 * something assigns it.
 */
namespace ProjectOne
{
	public class Game_EnemyCharacter
	{
		public int index;
		public string name;
		public string enemyName;
		public Microsoft.Xna.Framework.Point pointer_hook = Microsoft.Xna.Framework.Point.Zero;

		public Game_EnemyCharacter(string name, int index, string enemyName )
		{
			this.name = name;
			this.index = index;
			this.enemyName = enemyName;
		}
	}
}
