using ProjectOne;

namespace ProjectOne.Non_Linked
{
	/// <summary>
	/// Per-stat tables, all with 8 entries; the same index refers to the same stat in each table.
	/// </summary>
	static class D2_Balance_Constants
    {
        internal static int[] actor_base = {15, 5, 100, 5, 100, 5, 5, 15}; //level 1 (sDef, Pdef) di alcune classi
        internal static float[] actor_fattore_stat = {0.1f, 0.02f, 0.3f, 0.02f, 0.3f, 0.03f, 0.02f, 0.075f}; //livello successivo
        internal static int[] actor_stat = {10, 10, 10, 10, 10, 10, 10, 10};
    }
}
