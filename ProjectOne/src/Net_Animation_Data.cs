/*
 * One networked battle animation: its ids, icon, MP cost, effect string, the per-target
 * ActionResults and two int arrays, all serialized with BinaryWriter and BinaryReader.
 * make_targets hands each ActionResult to the battler at its target_id and returns those battlers.
 * ActionResult carries one target's outcome. Each binary_read consumes fields in the same order
 * its binary_write produced them, and lengths are written before elements. A negative length
 * throws InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RPG;

namespace ProjectOne
{
    class Net_Animation_Data : IBinarizable
    {
        public int animation_id;
        public int icon_index;
        public int MPSkillCost;
        /// <summary>
        /// The arrays default to empty so they serialize as length 0. animation_results has no
        /// default, so it must be set before binary_write or make_targets is called.
        /// </summary>
        public int[] effect_icons = new int[0];
        public int[] MPBattlerRecovery = new int[0];
        public string animation_effect;
        public List<ActionResult> animation_results;

        public Net_Animation_Data()
        {
        }
        
        /// <summary>
        /// Uses two passes so that a battler targeted more than once keeps every result. With
        /// target ids 2 and 2, the first pass clears battler 2's queue and adds it twice to the
        /// returned list. The second pass then appends both results to its queue. Clearing inside a
        /// single pass would drop the first result. Ids outside the list's range are skipped in
        /// both passes.
        /// </summary>
        internal List<Game_Battler> make_targets(List<Game_NetBattler> action_battlers)
        {
            var result = new List<Game_Battler> ();

            foreach (var r in animation_results)
            {
                if (r.target_id < 0 || r.target_id >= action_battlers.Count)
                    continue;
                action_battlers [r.target_id].animation_results.Clear ();
                result.Add (action_battlers [r.target_id]);
            }
                
            foreach (var r in animation_results)
            {
                if (r.target_id < 0 || r.target_id >= action_battlers.Count)
                    continue;
                action_battlers [r.target_id].animation_results.Add (r);
            }

            return result;
        }

        /// <summary>
        /// Order: three ints, the effect string, the count and the results, then each array as a
        /// length followed by its values.
        /// </summary>
        public void binary_write(System.IO.BinaryWriter bw)
        {
            bw.Write (animation_id);
            bw.Write (icon_index);
            bw.Write (MPSkillCost);
            bw.Write (animation_effect);

            bw.Write (animation_results.Count);
            foreach (var ar in animation_results)
                ar.binary_write (bw);

            bw.Write (effect_icons.Length);
            for (int j = 0; j < effect_icons.Length; j++)
                bw.Write (effect_icons [j]);

            bw.Write (MPBattlerRecovery.Length);
            for (int j = 0; j < MPBattlerRecovery.Length; j++)
                bw.Write (MPBattlerRecovery [j]);
        }

        /// <summary>
        /// Replaces animation_results with a new list rather than appending to an existing one.
        /// </summary>
        public void binary_read(System.IO.BinaryReader br)
        {
            animation_id = br.ReadInt32 ();
            icon_index = br.ReadInt32 ();
            MPSkillCost = br.ReadInt32 ();
            animation_effect = br.ReadString ();

            int len = br.ReadInt32 ();
            if (len < 0)
                throw new System.IO.InvalidDataException ();
            animation_results = new List<ActionResult> ();
            for (int j = 0; j < len; j++)
            {
                ActionResult obj = new ActionResult ();
                obj.binary_read (br);
                animation_results.Add (obj);
            }

            effect_icons = read_int_array (br);

            MPBattlerRecovery = read_int_array (br);
        }

        /// <summary>
        /// Reads an Int32 length, then that many Int32 values. A length of 0 gives an empty array.
        /// </summary>
        private static int[] read_int_array(System.IO.BinaryReader br)
        {
            int len = br.ReadInt32 ();
            if (len < 0)
                throw new System.IO.InvalidDataException ();
            var values = new List<int> ();
            for (int j = 0; j < len; j++)
                values.Add (br.ReadInt32 ());
            return values.ToArray ();
        }
    }

    /// <summary>
    /// One target's outcome: its skip, evasion, critical, absorb and damage values plus the states
    /// added, removed and kept. target_id is an index into the action battler list that
    /// make_targets receives.
    /// </summary>
    class ActionResult : IBinarizable
    {
        public bool skipped;
        public int evasion_div;
        public int critical_mult;
        public bool absorbed;
        public bool extra_turn;
        public bool guarding;

        public int target_id;
        public int hp_damage;
        public int mp_damage;
        public int[] _added_states = new int[0];
        public int[] _removed_states = new int[0];
        public int[] _remained_states = new int[0];

        public ActionResult()
        {
        }

        /// <summary>
        /// The six flags and multipliers come first, then target_id and the two damage values, then
        /// the three state arrays, each prefixed by its length.
        /// </summary>
        public void binary_write(System.IO.BinaryWriter bw)
        {
            bw.Write (skipped);
            bw.Write (evasion_div);
            bw.Write (critical_mult);
            bw.Write (absorbed);
            bw.Write (extra_turn);
            bw.Write (guarding);

            bw.Write (target_id);
            bw.Write (hp_damage);
            bw.Write (mp_damage);

            bw.Write (_added_states.Length);
            for (int j = 0; j < _added_states.Length; j++)
                bw.Write (_added_states [j]);

            bw.Write (_removed_states.Length);
            for (int j = 0; j < _removed_states.Length; j++)
                bw.Write (_removed_states [j]);

            bw.Write (_remained_states.Length);
            for (int j = 0; j < _remained_states.Length; j++)
                bw.Write (_remained_states [j]);
        }

        public void binary_read(System.IO.BinaryReader br)
        {
            skipped = br.ReadBoolean ();
            evasion_div = br.ReadInt32 ();
            critical_mult = br.ReadInt32 ();
            absorbed = br.ReadBoolean ();
            extra_turn = br.ReadBoolean ();
            guarding = br.ReadBoolean ();

            target_id = br.ReadInt32 ();
            hp_damage = br.ReadInt32 ();
            mp_damage = br.ReadInt32 ();

            _added_states = read_int_array (br);

            _removed_states = read_int_array (br);

            _remained_states = read_int_array (br);
        }

        /// <summary>
        /// Same length-prefixed format as the helper in Net_Animation_Data. A negative length
        /// throws before anything is allocated.
        /// </summary>
        private static int[] read_int_array(System.IO.BinaryReader br)
        {
            int len = br.ReadInt32 ();
            if (len < 0)
                throw new System.IO.InvalidDataException ();
            var values = new List<int> ();
            for (int j = 0; j < len; j++)
                values.Add (br.ReadInt32 ());
            return values.ToArray ();
        }
    }
}
