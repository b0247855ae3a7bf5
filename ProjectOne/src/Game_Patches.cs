/*
 * Saves and loads game state as a series of tagged chunks, each an int32 id, an int32 byte length
 * and a payload. binary_write emits every id in known_patches in array order, buffering each
 * payload in a MemoryStream to learn its length. It then re-emits any unknown chunks kept from the
 * last load. binary_read walks the chunks and hands known ids to version_specific_reading, which
 * writes straight into Globals and other static state. The reader uses the length prefix to
 * realign after each chunk, and every read case must match the layout its write_specific case
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using RPG;

namespace ProjectOne
{
    public class Game_patches : IBinarizable
    {
        /// <summary>
        /// Ids written on every save, in this order; each one needs a case in both switches, or the
        /// default case throws InvalidDataException.
        /// </summary>
        int[] known_patches = new int[] { 2190, 2197, 2198, 2330, 2420, 2424, 2480, 2507, 2590, 2820, 2821 };

        /// <summary>
        /// Raw payloads of ids in 2000–3000 that are not in known_patches, kept by id so
        /// binary_write can put them back unchanged; a repeated id keeps the last payload read.
        /// </summary>
        public Dictionary<int, byte[]> vocab_patch_unknown;

        /// <summary>
        /// Id of the last chunk header read by binary_read, including an id that stopped the loop.
        /// </summary>
        public int saved_game_latest_patch;

        public Game_patches()
        {
            init();
        }

        public void init()
        {
            vocab_patch_unknown = new Dictionary<int, byte[]>();
        }

        #region lettura
        /// <summary>
        /// Reads chunks until the stream is within one byte of its end or an id outside 2000–3000
        /// appears. It then runs follow-up work chosen by the last id read.
        /// </summary>
        public void binary_read(BinaryReader br)
        {
            int chunk_id = 0;

            while (br.BaseStream.Position < br.BaseStream.Length - 1)
            {
                chunk_id = br.ReadInt32();
                int chunk_length = br.ReadInt32();

                // Payload start, used to jump to the chunk end however many bytes the handler
                // consumed.
                long startPosition = br.BaseStream.Position + 0;

                if (known_patches.Contains(chunk_id))
                {
                    version_specific_reading(chunk_id, br, chunk_length);
                }
                else if (chunk_id >= 2000 && chunk_id <= 3000)
                    vocab_patch_unknown[chunk_id] = br.ReadBytes(chunk_length);
                else
                {
                    break; //non ci sono più patch da leggere
                }

                // Realigns to the chunk end so a handler that reads fewer or more bytes than the
                // length does not shift the next header; the position is capped at Length - 1.
                // Example: a header at 100 gives a payload start of 108, and with length 20 the
                // next header is read at 128.
                br.BaseStream.Position = Math.Min(startPosition + chunk_length, br.BaseStream.Length - 1);
            }

            // After the loop this holds the id that ended it, either the last chunk read or the id
            // that caused the break.
            this.saved_game_latest_patch = chunk_id;

            // Runs follow-up work only when the final id read is 2190 or 2424.
            switch (this.saved_game_latest_patch) {
                case 2190:
                    var data = Globals.game_actors.data;
                    for (int i = 0; i < data.Length; i++)
                    {
                        Game_Actor item = data[i];
                        item?.RefreshActorGraphics();
                    }  
                    break;

                case 2424:
                    // Falls back to the default perks when the loaded data equipped none.
                    if (!Globals.game_party.perks.has_perk)
                        Globals.game_party.perks.set_to_default();
                    break;

                default:
                    break;
            }
        }

        private static void version_specific_reading(int vers, BinaryReader br, int lung)
        {
            int array_dim = 0;

            switch (vers)
            {
                case 2197:  //load classi
                    // Costume ids are indexed like the class table; values of 0 or less, including
                    // the -1 written for null classes, leave that class costume unchanged.
                    array_dim = br.ReadInt32();
                    for (int i = 0; i < array_dim; i++)
                    {
                        int value = br.ReadInt32();
                        if (value > 0)
                        {
                            Globals.game_classes.data[i].costume_id = value;
                        }
                    }

                    // Actor graphics are refreshed so loaded costumes show at once; null actor
                    // slots are skipped.
                    for (int i = 0; i < Globals.game_actors.data.Count(); i++)
                        if (Globals.game_actors.data[i] != null)
                            Globals.game_actors.data[i].RefreshActorGraphics();
                    break;
                case 2198:
                    ReadActionsFromReader(br);
                    break;
                case 2330:
                    // A fresh mailbox replaces the global one before its own reader fills it.
                    Globals.game_mailbox = new Game_MailBox();
                    Globals.game_mailbox.binary_read(br);
                    break;
                case 2420:
                    array_dim = br.ReadInt32();
                    for (int i = 0; i < array_dim; i++)
                    {
                        int value = br.ReadInt32();
                        // Slot i receives perk id value, in the order write_specific wrote
                        // equipped_perks.
                        Globals.game_party.perks.equipPerk(value, i);
                    }
                    // goto case 2190 lands on the empty case and just leaves the switch, so
                    // defaults are applied only when no perk ended up equipped.
                    if (Globals.game_party.perks.has_perk)
                        goto case 2190;
                    //else, se non c'erano perk salvati...
                    Globals.game_party.perks.set_to_default();
                    break;
                case 2424:  //tattiche battaglia
                    // The static limit comes first because the writer puts it before the
                    // configuration data, and it is set before the new object is constructed and
                    // read.
                    Game_BattleConfigurations.maxConfigNumber = br.ReadInt32();
                    Globals.game_battleConfig = new Game_BattleConfigurations();
                    Globals.game_battleConfig.binary_read(br);
                    break;
                case 2480:
                    // Restores the per-save game id, which write_specific creates at random when
                    // it is 0.
                    Preferences.instance.account.game_id = br.ReadInt32();
                    new Game_Analitics().binary_read_v2480(br);
                    break;
                case 2507:
                    new Game_Analitics().binary_read_v2507(br);
                    break;
                case 2590:
                    Particle_Engine.limit_particle = br.ReadBoolean();
                    break;
                case 2820:
                    {
                        // A false flag means no list was saved; goto case 2190 leaves the switch
                        // and Globals.reptiles keeps its current value.
                        var has_data = br.ReadBoolean();
                        if (has_data == false) goto case 2190;
                        // The layout is a count of lists, then each list as its length followed by
                        // its ints; for example [[4,7],[]] is stored as 2, 2, 4, 7, 0.
                        int reptileslen = br.ReadInt32();
                        Globals.reptiles = new List<int[]>(reptileslen);
                        for (int k = 0; k < reptileslen; k++)
                        {
                            int sublen = br.ReadInt32();
                            int[] sublist = new int[sublen];
                            for (int j = 0; j < sublen; j++)
                                sublist[j] = br.ReadInt32();
                            Globals.reptiles.Add(sublist);
                        }
                        break;
                    }
                case 2821:
                    Globals.game_options.WideBattleCommand = br.ReadBoolean();
                    break;
                case 2190:
                    break;
                default:
                    // Reached only if known_patches lists an id that has no case here.
                    throw new InvalidDataException("versione nota, ma non riconosciuta");
            }
        }

        /// <summary>
        /// Payload of 2198 is a class count, then for each class an action count followed by its
        /// actions. A count of -1 marks a null class and leaves that class untouched.
        /// </summary>
        public static void ReadActionsFromReader(BinaryReader br)
        {
            int length_outer = br.ReadInt32();

            for (int i = 0; i < length_outer; i++)
            {
                int lung = br.ReadInt32();
                if (lung >= 0)
                {
                    List<RPG.Enemy.Action> act = new List<RPG.Enemy.Action>(lung);
                    for (int j = 0; j < lung; j++)
                    {
                        act.Add(new RPG.Enemy.Action(br));
                    }

                    // An empty list still gets one forced-target action, so every restored class
                    // has at least one action.
                    if (act.Count == 0) //should not happen. This is a backup
                        act.Add(new RPG.Enemy.Action() { condition_type_Target = (int)RPG.Enemy.act_target.forced_target });

                    // Index i follows the writer's order over Globals.game_classes.data.
                    Globals.game_classes[i].actions = act;
                }
            }
        }
        #endregion

        #region scrittura
        /// <summary>
        /// Writes the layout ReadActionsFromReader expects, with -1 standing for a null class.
        /// </summary>
        public static void WriteActionsOnWriter(BinaryWriter bw)
        {
            int total_cl = Globals.game_classes.data.Count();
            int lung = 0;

            bw.Write(total_cl);
            for (int i = 0; i < total_cl; i++)
            {
                lung = Globals.game_classes.data[i] == null ? -1 : Globals.game_classes.data[i].actions.Count;
                bw.Write(lung);
                if (lung >= 0)
                    for (int j = 0; j < lung; j++)
                    {
                        // A null action is replaced by a copy of action 0, so exactly lung actions
                        // are written; for example [a, null, c] is stored as a, a, c.
                        if (Globals.game_classes.data[i].actions[j] != null)
                            Globals.game_classes.data[i].actions[j].binary_write(bw);
                        else
                            Globals.game_classes.data[i].actions[0].binary_write(bw);
                    }
            }
        }

        public void binary_write(BinaryWriter bw)
        {
            // Each payload goes through a MemoryStream so its byte length can precede it, which
            // lets the reader skip chunks whose handler reads a different amount.
            foreach (int vers in known_patches)
            {
                bw.Write(vers); //chunk id

                using (MemoryStream ms = new MemoryStream())
                using (BinaryWriter bw2 = new BinaryWriter(ms))
                {
                    write_specific(vers, bw2);

                    byte[] bytes = ms.ToArray();
                    bw.Write(bytes.Length);
                    bw.Write(bytes);
                }
            }

            // Unknown chunks from the loaded file are written back after the known ones, in the
            // same id, length, payload form.
            foreach (var element in vocab_patch_unknown)
            {
                bw.Write(element.Key);
                bw.Write(element.Value.Length);
                bw.Write(element.Value);
            }
        }

        /// <summary>
        /// Writes one known chunk's payload; each case must mirror the matching case of
        /// version_specific_reading.
        /// </summary>
        private void write_specific(int vers, BinaryWriter bw)
        {
            switch (vers)
            {
                case 2197: //patch del 2014/07/15 per salvataggio dei costumi delle classi
                    // One costume for each entry of the class table.
                    int array_dim = Globals.game_classes.data.Count();
                    bw.Write(array_dim);
                    for (int i = 0; i < array_dim; i++)
                    {
                        int valore = Globals.game_classes.data[i] == null ? -1 : Globals.game_classes.data[i].costume_id;
                        bw.Write(valore);
                    }
                    break;

                case 2198:
                    WriteActionsOnWriter(bw);
                    break;
                case 2330:
                    Globals.game_mailbox.binary_write(bw);
                    break;
                case 2420:  //salvataggio perk
                    bw.Write(Globals.game_party.perks.equipped_perks.Length);
                    for (int i = 0; i < Globals.game_party.perks.equipped_perks.Length; i++)
                    {
                        bw.Write(Globals.game_party.perks.equipped_perks[i]);
                    }
                    break;
                case 2424:  //tattiche battaglia
                    bw.Write(Game_BattleConfigurations.maxConfigNumber);
                    Globals.game_battleConfig.binary_write(bw);
                    break;
                case 2480:
                    // A zero id is replaced by a random one on the first save and persists
                    // afterwards through the 2480 read.
                    if (Preferences.instance.account.game_id == 0)
                        Preferences.instance.account.game_id = Globals.rangen.Next();   //segno unico
                    bw.Write(Preferences.instance.account.game_id);
                    new Game_Analitics().binary_write_v2480(bw);        //analitics
                    break;
                case 2507:
                    new Game_Analitics().binary_write_v2507(bw);        //analitics2
                    break;
                case 2590:
                    bw.Write(Particle_Engine.limit_particle);
                    break;
                case 2820:
                    {
                        // A null list is stored as just a false flag, and goto case 2190 ends the
                        // case.
                        bw.Write(Globals.reptiles != null);
                        if (Globals.reptiles == null) goto case 2190;
                        int calc_len = Globals.reptiles.Count;
                        bw.Write(calc_len);
                        for (int i = 0; i < calc_len; i++)
                        {
                            int[] chest = Globals.reptiles[i];
                            int len_chest = chest.Length;
                            bw.Write(len_chest);
                            for (int j = 0; j < len_chest; j++)
                                bw.Write(chest[j]);
                        }
                        break;
                    }
                case 2821:
                    bw.Write(Globals.game_options.WideBattleCommand);
                    break;
                case 2190:
                    break;
                default:
                    throw new InvalidDataException("versione non nota");
            }
        }
        #endregion
    }
}
