/*
 * Holds one achievement's id, score, name, description and progress counters as public fields; the
 * constructor fills every field except steps, which therefore always starts at zero.
 */
namespace ProjectOne
{
    public class AchievementLocalData
    { 
        public int id;
        public int score;
        public int steps = 0;
        public int steps_max;
        public int completamento = 0;
        public string name;
        public string description;

        public AchievementLocalData(int id, int score, int steps_max, string name, int completamento, string desc)
        {
            this.id = id;
            this.score = score;
            this.steps_max = steps_max;
            this.name = name;
            this.description = desc;
            this.completamento = completamento;
        }
    }
}
