/*
 * One killmail as used for alerts: IDs for the victim and the final-blow attacker, location, two
 * timestamps, a formatted value and display fields. TimeAdded is the local time the kill was
 * received and drives ZKill queue expiry, while Timestamp comes from the killmail itself. Identity
 * is a GUID made in the constructor, so Equals treats two objects for the same kill ID as
 * different; repeated IDs are filtered separately in ZKill.EnqueueZKillAlert.
 */
using System;
using System.Collections.Concurrent;
using Newtonsoft.Json;

namespace Quesadilla.Classes.ZKill
{
    public class ZKillKill : IEquatable<ZKillKill>
    {
        public long ID { get; set; }
        public DateTimeOffset Timestamp { get; set; }
        /// <summary>
        /// Local receive time, which is compared with ExpireZKillSeconds during expiry.
        /// </summary>
        public DateTime TimeAdded { get; set; }
        public bool Expired { get; set; }
        public long SolarSystemId { get; set; }
        public string SolarSystemName { get; set; }
        public String RegionName { get; set; }
        public long VictimAllianceId { get; set; }
        public long VictimCharacterId { get; set; }
        public string VictimCharacterName { get; set; }
        public long VictimCorporationId { get; set; }
        public long VictimShipTypeId { get; set; }
        public string VictimShipName { get; set; }
        public bool NPC { get; set; }
        public long KillerCharacterId { get; set; }
        public long KillerCorporationId { get; set; }
        public long KillerAllianceId { get; set; }
        public long KillerShipTypeId { get; set; }
        public long KillerWeaponTypeId { get; set; }
        /// <summary>
        /// Already formatted by ZKillRedisQ, e.g. "250m", so it is not a number.
        /// </summary>
        public string TotalValue { get; set; }
        public string href { get; set; }

        public string Context { get; set; }

        public System.Guid ZKillGUID { get; set; }

        public bool Alert { get; set; }

        /// <summary>
        /// Builds an HTML fragment that links the kill page and the ship render by ID. TotalValue
        /// is inserted as is, and "{zkillVictim}" stays as literal text because the string is not
        /// interpolated.
        /// </summary>
        public string ToFeedHtml()
        {
            return "<div class=zkill><div class=zkill-ship><a href=https://zkillboard.com/kill/" + this.ID.ToString() + "><img width=98% src=https://images.evetech.net/types/" + this.VictimShipTypeId.ToString() + "/render></a></div><div class=zkill-value>" + this.TotalValue + "</div><div class=zkill-victim>{zkillVictim}</div></div>";            
        }

        public ZKillKill()
        {
            ZKillGUID = System.Guid.NewGuid();
        }

        /// <summary>
        /// A null argument throws NullReferenceException.
        /// </summary>
        public bool Equals(ZKillKill other)
        {
            return this.ZKillGUID.Equals(other.ZKillGUID);
        }
    }
}
