/*
 * Keeps the queue of kills shown as alerts and owns the RedisQ feed that produces them.
 * EnqueueZKillAlert adds a kill once per ID, resolves the victim's name and also attaches the kill
 * to its solar system's Kills list. ExpireZKillQueue later drops kills from the front of the queue
 * once they pass the configured age, and takes them off their system as well. Both go through
 * Program.Universe, so the universe must be loaded first.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Timers;
using Quesadilla.Classes.Events;
using Quesadilla.Classes.ESIData;
using Quesadilla.Classes.SolarSystems;
using Serilog;
using System;
using System.Linq;

namespace Quesadilla.Classes.ZKill
{
    public class ZKill
    {
        public ConcurrentQueue<ZKillKill> ZKillKills { get; set; } 
        public ZKillRedisQ ZKillFeed { get; set; }

        public ZKill()
        {
            ZKillKills = new ConcurrentQueue<ZKillKill>();
            ZKillFeed = new ZKillRedisQ();
        }

        /// <summary>
        /// The duplicate test scans the whole queue by kill ID, not by the GUID used in Equals.
        /// Expiry later finds the system through kill.SolarSystemId, so the system passed in must
        /// be the one with that ID.
        /// </summary>
        public void EnqueueZKillAlert(ConcurrentQueue<ZKillKill> q, ZKillKill kill, SolarSystem system)
        {
            if (q.Where(o => o.ID == kill.ID).Count() == 0)
            {
                // GetCharacterName turns victim ID 0 into "*NO ONE*" and any lookup failure into
                // "**ESIERROR**".
                kill.VictimCharacterName = Program.Universe.GetCharacterName((int)kill.VictimCharacterId);
                if (system.Kills == null)
                {
                    system.Kills = new System.Collections.Generic.List<ZKillKill>();
                }
                system.Kills.Add(kill);
                q.Enqueue(kill);
            }
        }

        public void EnqueueZKillAlert(ZKillKill kill, SolarSystem system)
        {
            EnqueueZKillAlert(this.ZKillKills, kill, system);
        }


        /// <summary>
        /// The queue is in insertion order, so the loop stops at the first kill that is still young
        /// enough, and any older kills behind it stay. With ExpireZKillSeconds 600, a head kill
        /// added 700 s ago is removed, while one added 300 s ago ends the loop. Returns the number
        /// removed.
        /// </summary>
        private int ExpireZKillQueue(ConcurrentQueue<ZKillKill> zq)
        {

            int expiredCount = 0;
            bool keepGoing = true;

            while (zq.Count > 0 & keepGoing)
            {
                // Peeks at the oldest kill without taking it off the queue.
                ZKillKill kill = zq.First();

                if ((System.DateTime.Now - kill.TimeAdded).TotalSeconds > Program.MainConfiguration.ExpireZKillSeconds)
                {
                    // Expire
                    zq.TryDequeue(out ZKillKill deleteKill);
                    // List.Remove matches through ZKillKill.Equals, that is by GUID, so only this
                    // exact kill object leaves the system's list.
                    Program.Universe.SolarSystems[(int)deleteKill.SolarSystemId].Kills.Remove(deleteKill);
                    deleteKill.Expired = true;
                    expiredCount++;
                    keepGoing = true;
                }
                else
                {
                    keepGoing = false;
                }
            }
            return expiredCount;
        }


        public int ExpireZKillQueue()
        {
            return ExpireZKillQueue(this.ZKillKills);
        }



    }
}
