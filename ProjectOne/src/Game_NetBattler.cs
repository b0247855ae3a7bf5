/*
 * A battler whose name, base stats and skill list come from the entry in Globals.data_netbattlers
 * at its battle_id, with ids below 4 marked as local units and the rest as remote. attack_effect
 * and skill_effect run the inherited damage and state calculation and copy its outcome into an
 * ActionResult. netattack_effect_part1 and netattack_effect_part2 do the opposite. They take
 * ActionResults queued in animation_results and load them back into the battler's fields. Part1
 * reads the front entry without removing it, and part2 then removes it, so they must be called in
 * that order once per result. Serialization writes four own fields ahead of the base battler
 * state, and reading must keep the same order.
 */
using System;
using System.Collections.Generic;
using RPG;
using System.Linq;
using Microsoft.Xna.Framework;

namespace ProjectOne
{
    class Game_NetBattler : Game_Battler
    {
        // net battler data
        public string character_name;
        public int character_index;
        public int position;
        public int weapon_id;
        /// <summary>
        /// Level is fixed at 0, and the setter discards any value assigned.
        /// </summary>
        public override int level { get { return 0; } set { } }
        /// <summary>
        /// weapon_id is 1-based, so weapon_id 1 reads data_weapons[0]. It must be at least 1
        /// whenever this is read.
        /// </summary>
        public override RPG.Weapon weapon { get { return Globals.data_weapons [weapon_id - 1]; } }
        /// <summary>
        /// Filled by Net_Animation_Data.make_targets and consumed from the front by
        /// netattack_effect_part2.
        /// </summary>
        public List<ActionResult> animation_results = new List<ActionResult> ();

        /// <summary>
        /// The id serves as both battle_id and character_index. battle_id is assigned first because
        /// the netbattler lookup behind the base stat overrides and the skill list indexes the
        /// database by it.
        /// </summary>
        public Game_NetBattler(int id)
        {
            battle_id = id;
            character_index = id;
            character_name = "Actor1";
            position = 0;
            cache_stats ();

            // Ids 0 to 3, and any negative id, give a local unit; 4 and above give a remote one.
            if (id < 4)
            {
                friendly_unit_type = Unit_Type.Local_Unit;
            }
            else
            {
                friendly_unit_type = Unit_Type.Remote_Unit;
            }

            // Replaces whatever skills the base battler holds with the database entry's list.
            skills_id.Clear ();
            skills_id.AddRange (netbattler.skills_id);
        }

        /// <summary>
        /// Leaves fields at their defaults so that binary_read can fill them.
        /// </summary>
        public Game_NetBattler() : base ()
        {
        }

        /// <summary>
        /// Writes character_name, character_index, position and weapon_id, then the base state;
        /// binary_read reads in exactly this order.
        /// </summary>
        public override void binary_write(System.IO.BinaryWriter bw)
        {
            bw.Write (character_name);
            bw.Write (character_index);
            bw.Write (position);
            bw.Write (weapon_id);

            base.binary_write (bw);
        }

        public override void binary_read(System.IO.BinaryReader br)
        {
            character_name = br.ReadString ();
            character_index = br.ReadInt32 ();
            position = br.ReadInt32 ();
            weapon_id = br.ReadInt32 ();

            base.binary_read (br);
        }

        // database
        private NetBattler netbattler { get { return Globals.data_netbattlers [battle_id]; } }

        /// <summary>
        /// This getter and the base stat overrides below read the database entry on every access
        /// rather than storing values.
        /// </summary>
        public override string loc_name
        {
            get { return netbattler.name; }
        }

        internal override int base_mig
        {
            get { return netbattler.mig; }
        }

        internal override int base_luk
        {
            get { return netbattler.luk; }
        }

        internal override int base_cha
        {
            get { return netbattler.cha; }
        }

        internal override int base_ski
        {
            get { return netbattler.ski; }
        }

        internal override int base_hea
        {
            get { return netbattler.hea; }
        }

        internal override int base_cons
        {
            get { return netbattler.cons; }
        }

        internal override int base_rfx
        {
            get { return netbattler.rfx; }
        }

        internal override int base_agi
        {
            get { return netbattler.agi; }
        }

        /// <summary>
        /// Only marks the collapse and plays the sound while in battle and when the battler is
        /// dead.
        /// </summary>
        public override void perform_collapse()
        {
            if (Globals.game_temp.in_battle && dead)
            {
                collapse = true;
                Globals.Sound.play_actor_collapse ();
            }
        }

        /// <summary>
        /// Clears earlier results, computes the attack, then snapshots the outcome into an
        /// ActionResult. The state lists are converted to arrays so the result can be serialized.
        /// </summary>
        public ActionResult attack_effect(Game_Battler attacker)
        {
            clear_action_results ();
            attack_effect_on_battler (attacker);

            var AR = new ActionResult ();
            AR.target_id = battle_id;
            AR.skipped = skipped;
            AR.evasion_div = evasion_div;
            AR.critical_mult = critical_mult;
            AR.absorbed = absorbed;
            AR.hp_damage = hp_damage;
            AR.mp_damage = mp_damage;
            AR._added_states = _added_states.ToArray ();
            AR._removed_states = _removed_states.ToArray ();
            AR._remained_states = _remained_states.ToArray ();            
            return AR;
        }

        /// <summary>
        /// Same snapshot as attack_effect, but the outcome comes from the skill path.
        /// </summary>
        internal ActionResult skill_effect(Game_NetBattler user, Skill skill)
        {
            clear_action_results ();
            skill_effect_on_battler (user, skill);

            var AR = new ActionResult ();
            AR.target_id = battle_id;
            AR.skipped = skipped;
            AR.evasion_div = evasion_div;
            AR.critical_mult = critical_mult;
            AR.absorbed = absorbed;
            AR.hp_damage = hp_damage;
            AR.mp_damage = mp_damage;
            AR._added_states = _added_states.ToArray ();
            AR._removed_states = _removed_states.ToArray ();
            AR._remained_states = _remained_states.ToArray (); 
            return AR;
        }

        /// <summary>
        /// If the attack is ineffective, only skipped is set and nothing else is computed. State
        /// changes are applied only when hp_damage is nonzero. Their factor is critical_mult /
        /// evasion_div: critical_mult 2 and evasion_div 1 give 2.0, while critical_mult 1 and
        /// evasion_div 2 give 0.5.
        /// </summary>
        private void attack_effect_on_battler(Game_Battler attacker)
        {
            if (!attack_effective (attacker))
            {                
                skipped = true;
                return;
            }

            // calculate evasion
            calc_evasion_dividend (attacker, null);

            if (skipped || missed)
                return;

            make_attack_damage_value (attacker);
            execute_damage (attacker);
            
            if (hp_damage == 0)
                return;

            var plus_states = attacker.plus_state_set.CountEach (1.0f * critical_mult / evasion_div);
            var minus_states = attacker.minus_state_set.CountEach (1.0f * critical_mult / evasion_div);

            apply_state_changes (plus_states, minus_states, attacker);
        }

        /// <summary>
        /// Unlike the attack path, this adds the absorb step and applies state changes even when
        /// hp_damage is 0.
        /// </summary>
        private void skill_effect_on_battler(Game_NetBattler user, Skill skill)
        {
            if (!skill_effective (user, skill))
            {
                skipped = true;
                return;
            }

            // calculate evasion
            calc_evasion_dividend (user, skill);

            if (skipped || missed)
                return;

            make_obj_damage_value (user, skill);
            make_obj_absorb_effect (user, skill);
            execute_damage (user);

            // The cast to UsableItem gives access to the skill's plus and minus state sets.
            var plus_states = ((UsableItem)skill).plus_state_set.CountEach (1.0f * critical_mult / evasion_div);
            var minus_states = ((UsableItem)skill).minus_state_set.CountEach (1.0f * critical_mult / evasion_div);

            apply_state_changes (plus_states, minus_states, user);
        }

        /// <summary>
        /// Looks at the front result without removing it. It sets skipped only when that result was
        /// skipped, and otherwise copies its evasion_div. An empty queue leaves the fields
        /// unchanged.
        /// </summary>
        internal void netattack_effect_part1(Game_Battler game_Battler)
        {
            if (animation_results.Count > 0)
            {
                ActionResult ar = animation_results [0];
                if (ar.skipped)
                    skipped = ar.skipped;
                else
                    evasion_div = ar.evasion_div;
            }
        }

        /// <summary>
        /// Removes the front result even when the hit was skipped or missed, so the queue advances
        /// by one on every call. The damage, critical and state fields are overwritten only when
        /// the hit landed.
        /// </summary>
        internal void netattack_effect_part2(Game_Battler game_Battler)
        {
            if (animation_results.Count > 0)
            {
                ActionResult ar = animation_results [0];
                animation_results.RemoveAt (0);

                if (skipped || missed)
                    return;

                critical_mult = ar.critical_mult;
                absorbed = ar.absorbed;
                hp_damage = ar.hp_damage;
                mp_damage = ar.mp_damage;
                _added_states = ar._added_states.ToList ();
                _removed_states = ar._removed_states.ToList ();
                _remained_states = ar._remained_states.ToList ();
            }
        }

        /// <summary>
        /// Both this and tags throw NotSupportedException, so callers must not use them for this
        /// battler type.
        /// </summary>
        internal override Enemy.Action[] all_actions
        {
            get { throw new NotSupportedException (); }
        }

        public override IEnumerable<string> tags
        {
            get { throw new NotSupportedException (); }
        }
    }
}
